using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FyberPlugin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The phone's part: a person's taps on the buttons of the open windows, and what the screen
/// shows.
/// </summary>
public static class Device
{
    /// <summary>
    /// Pointer down and up on the button's handlers, then its onClick. Without an index the
    /// topmost match is tapped; with one, the index-th in the order that Show prints.
    /// </summary>
    public static bool Click(string name, int index = 0)
    {
        GameObject button = Find(name, index);
        if (button != null)
        {
            Tap(button);
        }
        return button != null;
    }

    public static void Tap(GameObject button)
    {
        Press(button);
        Release(button);
        button.GetComponent<Button>().onClick.Invoke();
    }

    public static void Press(GameObject button)
    {
        foreach (IPointerDownHandler handler in button.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(new PointerEventData());
        }
    }

    public static void Release(GameObject button)
    {
        foreach (IPointerUpHandler handler in button.GetComponents<IPointerUpHandler>())
        {
            handler.OnPointerUp(new PointerEventData());
        }
    }

    /// <summary>
    /// The active button whose object name or label is name.
    /// </summary>
    public static GameObject Find(string name, int index = 0)
    {
        List<GameObject> found = Windows().SelectMany(Buttons)
            .Where(b => string.Equals(b.name, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Label(b), name, StringComparison.OrdinalIgnoreCase))
            .ToList();
        if (index > 0)
        {
            return index <= found.Count ? found[index - 1] : null;
        }
        return found.LastOrDefault();
    }

    /// <summary>
    /// The open windows, top last: their active objects, texts and buttons. A marked cell or a
    /// selected toggle shows a *, a lit frame its name in brackets.
    /// </summary>
    public static string Show()
    {
        var screen = new StringBuilder();
        if (BannerAd.Shown != null)
        {
            screen.AppendLine("(banner)");
        }
        foreach (GameObject window in Windows())
        {
            screen.AppendLine("== " + window.name.Replace("(Clone)", string.Empty));
            Print(window, 1, screen);
        }
        return screen.ToString();
    }

    static IEnumerable<GameObject> Windows()
    {
        return Host.Roots.Where(root => root.activeSelf && root.GetComponent<MyWindow>() != null).ToList();
    }

    static IEnumerable<GameObject> Buttons(GameObject go)
    {
        if (go.GetComponent<Button>() != null)
        {
            yield return go;
        }
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
            {
                foreach (GameObject button in Buttons(child.gameObject))
                {
                    yield return button;
                }
            }
        }
    }

    static string Label(GameObject button)
    {
        Text label = button.GetComponentInChildren<Text>();
        return label != null ? label.text : string.Empty;
    }

    /// <summary>
    /// Leaves (buttons and objects without children) stand side by side on one line; an object
    /// with a script of the game heads its children, indented under it.
    /// </summary>
    static void Print(GameObject go, int depth, StringBuilder screen)
    {
        var line = new List<string>();
        string indent = new string(' ', depth * 2);
        foreach (Transform child in go.transform)
        {
            GameObject inner = child.gameObject;
            if (!inner.activeSelf)
            {
                continue;
            }
            string token = Token(inner);
            if (inner.GetComponent<Button>() != null || inner.transform.childCount == 0)
            {
                if (token != null)
                {
                    line.Add(token);
                }
                continue;
            }
            Flush(line, indent, screen);
            bool heads = token != null || inner.GetComponents<MonoBehaviour>().Any(script => script.GetType().Assembly != typeof(Host).Assembly);
            if (heads)
            {
                screen.AppendLine(indent + (token ?? inner.name.Replace("(Clone)", string.Empty) + ":"));
            }
            Print(inner, heads ? depth + 1 : depth, screen);
        }
        Flush(line, indent, screen);
    }

    static void Flush(List<string> line, string indent, StringBuilder screen)
    {
        if (line.Count > 0)
        {
            screen.AppendLine(indent + string.Join("  ", line));
            line.Clear();
        }
    }

    static string Token(GameObject go)
    {
        var image = go.GetComponent<Image>();
        var text = go.GetComponent<Text>();
        var scroll = go.GetComponent<ScrollRect>();
        if (go.GetComponent<Button>() != null)
        {
            string label = Label(go);
            string mark = IsRed(image) || IsRed(go.GetComponentInChildren<Text>()) ? "*" : string.Empty;
            if (go.name.Length == 0)
            {
                return "[" + (label.Length == 0 ? "  " : label) + mark + "]";
            }
            return "[" + go.name + (label.Length > 0 && label != go.name ? ": " + label : string.Empty) + mark + "]";
        }
        if (text != null)
        {
            return text.text.Length > 0 ? text.text : null;
        }
        if (scroll != null)
        {
            return "(scrolled " + scroll.horizontalNormalizedPosition.ToString("0.00") + ")";
        }
        if (image != null && go.transform.childCount == 0)
        {
            return "(" + (image.sprite != null ? image.sprite.name : go.name) + (IsRed(image) ? "*" : string.Empty) + ")";
        }
        return null;
    }

    static bool IsRed(Graphic graphic)
    {
        if (graphic == null || !graphic.enabled)
        {
            return false;
        }
        Color32 color = graphic.color;
        return color.r == 200 && color.g == 91 && color.b == 94;
    }
}
