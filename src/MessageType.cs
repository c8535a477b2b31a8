/// <summary>
/// Undefined is the default; the other names are kept as they stand.
/// </summary>
public enum MessageType
{
    Undefined,              
    WrongDeclare,           //When player try set rate less costs
    AcquireRate,   
    ConfirmLeaveGame,      
    SuccesedPrchase,       //When player payment be completed normally
    ErrorWhilePurchase,
    GeneralError,
    GameWin,
    ErrorWhileInitBank,
    NoMoneyError,
    NetworkGame,
    FyberCurrncyAchieved
}
