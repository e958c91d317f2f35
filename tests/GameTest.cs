using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as the console does: the real layouts on the stand-in engine, commands typed
/// through Program.Run, with a fresh folder for the saved prefs in each test.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "cardgame-tests", Guid.NewGuid().ToString("N"));
    readonly TextWriter consoleOut = Console.Out;
    readonly TextWriter consoleError = Console.Error;
    protected readonly StringWriter printed = new StringWriter();
    readonly StringWriter logged = new StringWriter();

    protected GameTest()
    {
        Layouts.Register();
        Engine.Reset(dataPath);
        NotificationManager.CancelAll();
        UnityPurchasing.paid = false;
        typeof(GameResultInteraction).GetField("currentWinnerOfTheHand", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Console.SetOut(printed);
        Console.SetError(logged);
    }

    /// <summary>No script callback threw on the way (the player logs and counts each one).</summary>
    protected void NoExceptions()
    {
        Assert.True(Engine.ExceptionCount == 0, logged.ToString());
    }

    public void Dispose()
    {
        Console.SetOut(consoleOut);
        Console.SetError(consoleError);
        Engine.Reset(dataPath);
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }

    /// <summary>Starts the program on a screen with these saved prefs ("key=value"), and runs its first frame.</summary>
    protected void Start(string scene, params string[] prefs)
    {
        foreach (string pref in prefs)
        {
            string[] pair = pref.Split('=', 2);
            PlayerPrefs.SetString(pair[0], pair[1]);
        }
        PlayerPrefs.Save();
        Engine.Boot(scene);
    }

    /// <summary>Quits and starts the program again on the same saved prefs.</summary>
    protected void Restart(string scene)
    {
        Engine.Reset(dataPath);
        Start(scene);
    }

    protected string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(Program.Run));
    }

    protected static T Find<T>(string name) where T : Component
    {
        GameObject found = GameObject.Find(name);
        return found == null ? null : found.GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        Text text = Find<Text>(name);
        return text != null ? text.text : Find<TMPro.TMP_Text>(name)?.text;
    }

    protected static bool Shown(string name) { return GameObject.Find(name) != null; }

    protected static bool Pressable(string name)
    {
        Button button = Find<Button>(name);
        return button != null && button.enabled && button.interactable;
    }

    protected static string Saved(string key) { return PlayerPrefs.GetString(key, null); }

    protected static GameManager Game { get { return GameManager.instance; } }

    protected static object Call(object target, string method, params object[] args)
    {
        MethodInfo found = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .First(m => m.Name == method && m.GetParameters().Length == args.Length);
        try
        {
            return found.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    protected static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>From home: opens the play dialog, picks the points toggle and chips slider, plays, and waits for the deal.</summary>
    protected void StartTable(string points = "11", int chipsStep = 0, string button = "Play")
    {
        Run("wait 3", "click " + button, "toggle " + points, "slide ChipSlider " + chipsStep, "click PlayNow", "wait 1.5");
        Assert.Equal("GamePlay", Engine.ActiveScene);
        Run("wait 8");
    }

    /// <summary>On the make-hands screen: confirms hands of the cards in order, three at a time.</summary>
    protected void MakeHands(int count)
    {
        for (int hand = 0; hand < count; hand++)
        {
            for (int card = 3 * hand; card < 3 * hand + 3; card++)
            {
                Run("click Cards/" + card);
            }
            Run("click Confirm", "wait 1");
        }
    }

    /// <summary>On the results: throws the player's hand whenever it is raised, until the condition holds.</summary>
    protected void PlayUntil(Func<bool> done, double seconds = 90)
    {
        for (double t = 0; t < seconds && !done(); t += 0.5)
        {
            for (int hand = 1; hand <= 5; hand++)
            {
                if (Pressable("UserHand " + hand))
                {
                    Run("click UserHand " + hand);
                }
            }
            Run("wait 0.5");
        }
        Assert.True(done());
    }

    /// <summary>A new table from home through the deal and the hands to the results of the first set.</summary>
    protected void PlayFirstSet(string points = "11", string button = "Play", int hands = 5)
    {
        StartTable(points, 0, button);
        Run("click MakeHands", "wait 1");
        MakeHands(hands);
        Run("click Continue");
        PlayUntil(() => Shown("SetWinnerDialog") || Shown("GameEndDialog(Clone)"));
    }
}
