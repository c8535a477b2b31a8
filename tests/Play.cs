using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the program does and taps through it as a person would.
/// </summary>
static class Play
{
    static StringWriter log;

    /// <summary>
    /// Static state outlives a scene, as in the engine: it is set back as at a new start of the
    /// program, then the scene is built and loaded and its first frame runs.
    /// </summary>
    public static void Start(string lang = "EN", string prefsFile = null, bool sameAccount = false)
    {
        foreach (Type type in new[] { typeof(GameScript), typeof(Host) }.Select(t => t.Assembly).Distinct().SelectMany(a => a.GetTypes()))
        {
            // The sign-in service keeps what an account reported across starts.
            if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute)) || sameAccount && type == typeof(Social))
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
            RunStaticInitializer(type);
        }
        PlayerPrefs.FilePath = prefsFile;
        if (lang != null)
        {
            PlayerPrefs.SetString("lang", lang);
        }
        log = new StringWriter();
        Console.SetOut(log);
        Host.Load(Scene.Build());
        Host.Frame();
    }

    /// <summary>
    /// Runs the field initializers of the type again; reflection runs a type initializer once only.
    /// </summary>
    static unsafe void RunStaticInitializer(Type type)
    {
        if (type.TypeInitializer != null)
        {
            ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
    }

    /// <summary>
    /// What the game printed since the last call.
    /// </summary>
    public static string Log()
    {
        string text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }

    public static void Click(string name, int index = 0)
    {
        Assert.True(Device.Click(name, index), "no button " + name);
        Host.Frame();
    }

    public static WindowTag Top()
    {
        return UIController.Instance.GetLastWindow().WindowTag;
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static string Text(string id)
    {
        return GameLanguage.GetText(id);
    }

    /// <summary>
    /// Opens the pre-game screen, sets the game and starts it.
    /// </summary>
    public static GameWindow Game(GameType type, int players = 3, int cards = 1)
    {
        GameScript.GameType = type;
        GameScript.PlayersAmount = players;
        GameScript.CardsAmount = cards;
        Click("NewGame");
        Click("Play");
        Assert.Equal(WindowTag.Game, Top());
        return Find<GameWindow>();
    }

    public static CardRenderer[] Cards(GameWindow game)
    {
        return game.CardsList.Cast<Transform>().Select(t => t.GetComponent<CardRenderer>()).ToArray();
    }

    public static Enemy[] Opponents(GameWindow game)
    {
        return game.PlayersList.Cast<Transform>().Select(t => t.GetComponent<PlayerRenderer>().Enemy).ToArray();
    }

    public static int[] Line(CardModel card, int line)
    {
        return Enumerable.Range((line - 1) * 9, 9).Select(i => card.GetCellById(i).Num).Where(n => n != 0).ToArray();
    }

    public static int[] Numbers(CardModel card)
    {
        return Enumerable.Range(1, 3).SelectMany(line => Line(card, line)).ToArray();
    }

    /// <summary>
    /// Draws the numbers of one line of the player's card and taps them.
    /// </summary>
    public static void CloseLine(GameWindow game, CardRenderer card, int line)
    {
        Draw(game, Line(card.CardModel, line));
        Mark(card, Line(card.CardModel, line));
    }

    /// <summary>
    /// Counts the numbers as drawn, as the game's own list of shown kegs holds them.
    /// </summary>
    public static void Draw(GameWindow game, params int[] numbers)
    {
        game.ShownKegs.AddRange(numbers.Except(game.ShownKegs));
    }

    /// <summary>
    /// Taps the cells of these numbers on the card.
    /// </summary>
    public static void Mark(CardRenderer card, params int[] numbers)
    {
        foreach (int number in numbers)
        {
            Device.Tap(card.cells.First(c => c.Cell.Num == number).gameObject);
            Host.Frame();
        }
    }

    /// <summary>
    /// Runs until the next keg has been drawn.
    /// </summary>
    public static void NextKeg(GameWindow game)
    {
        int drawn = game.ShownKegs.Count;
        for (int i = 0; i < 500 && game.ShownKegs.Count == drawn; i++)
        {
            Host.Frame();
        }
    }

    public static bool Selected(string toggle)
    {
        Color32 color = Device.Find(toggle).GetComponent<ToggleButtonScript>().text.color;
        return color.r == 200;
    }

    public static StandartMessageScreen Message()
    {
        return Find<StandartMessageScreen>();
    }
}
