/// <summary>
/// Holds one card number, its selected flag and its row; CardModel skips zero.
/// </summary>
public class Cell
{
    public int Num;
    public bool IsSelected;
    public int LineId;

    public override string ToString()
    {
        return "Cell: " + this.Num + ", IsSelected: " + this.IsSelected + ", LineId: " + this.LineId;
    }
}
