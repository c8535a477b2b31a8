/*
 * Keeps one button of the group highlighted: each button's state becomes whether its Id matches,
 * so an unknown id unhighlights all.
 */
using UnityEngine;

public class ToggleGroup : MonoBehaviour {


    public ToggleButtonScript[] buttons;

    public void handler_buttonClick(string id) 
    {
        foreach (ToggleButtonScript b in buttons)
        {
            b.SetState(b.Id == id);
        }
    }

    /// <summary>
    /// Same effect as handler_buttonClick.
    /// </summary>
    public void SelectButton(string id)
    {
        foreach (ToggleButtonScript b in buttons)
        {
            b.SetState(b.Id == id);
        }
    }
}
