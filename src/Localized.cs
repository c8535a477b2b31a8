using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Binds text to an optional UI Text and wraps it with prefix and postfix. SetText raises OnSetText
/// with the raw text, then stores it and writes the wrapped form to the control.
/// </summary>
public class Localized
{
    [SerializeField]
    string text;

    public event Action<string> OnSetText;
    public string prefix;
    public string postfix;

    public Localized()
    {
        control = null;
    }

    public Localized(Text _control)
    {
        control = _control;
    }

    public string Text
    {
        get
        {
            return string.Format("{0}{1}{2}", prefix, text, postfix);
        }
    }
    public Text control { get; set; }

    public void SetText(string _text)
    {
        if (OnSetText != null)
            OnSetText(_text);
        text = _text;

        if (control != null)
            control.text = Text;
    }

    public override bool Equals(object obj)
    {
        if (obj != null && obj is Localized)
        {
            return Equals((Localized)obj);
        }
        return base.Equals(obj);
    }

    public bool Equals(Localized obj)
    {
        // base.Equals is reference equality, so two separate instances are never equal even with
        // the same control and text.
        return
            base.Equals(obj) &&
            control == obj.control &&
            Text == obj.Text;
    }

    public override string ToString()
    {
        return (string)this;
    }

    public override int GetHashCode()
    {
        return ((string)this).GetHashCode();
    }

    public static explicit operator string(Localized l)
    {
        if (l == null)
            return string.Empty;

        // With a control bound, its current text is used rather than the stored one.
        return l.control != null ? l.control.text : l.Text;
    }
}
