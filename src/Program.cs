/*
 * Drives the game from the console. Main takes an optional --scene argument, defaulting to Splash,
 * registers the screen layouts through Layouts.Register and boots the engine. It then reads one
 * command a line until quit, the end of input or a quit request from the engine. Run splits each
 * line into a command word and its rest and hands control commands to Act. Act finds the first
 * active object whose hierarchy path matches the name and has the wanted component, and the
 * command then runs one frame so the game reacts. Look walks the same active trees and prints what
 * each object shows, followed by the banner state and the scheduled notifications.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.SimpleAndroidNotifications;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the player would: registers the screens' layouts, loads the first screen and
/// runs the frames, played from the console with one typed command a line.
/// </summary>
public static class Program
{
    public const string Help = @"look                  print the screen
click NAME            press the button of the active object NAME (its name, or a path ending ""A/B"")
toggle NAME           switch the toggle NAME on
slide NAME VALUE      set the slider NAME
type NAME TEXT        type TEXT into the input field NAME and end the edit
select NAME INDEX     pick option INDEX of the dropdown NAME
wait SECONDS          let SECONDS of game time pass
key escape            press the back key
pause | resume        send the program to the background, bring it back
quit                  quit (so does the end of the input)";

    public static int Main(string[] args)
    {
        // A trailing --scene with no word after it falls back to Splash: for args {"--scene"},
        // sceneArg is 0 and 0 + 1 < 1 is false.
        int sceneArg = Array.IndexOf(args, "--scene");
        string scene = sceneArg >= 0 && sceneArg + 1 < args.Length ? args[sceneArg + 1] : "Splash";
        Layouts.Register();
        Engine.Boot(scene);
        Console.WriteLine("Screen: " + Engine.ActiveScene + ". Type 'help' for the commands.");
        string line;
        // QuitRequested is tested before reading, so a quit raised by the last frame ends the loop
        // without waiting for another line; a null from ReadLine (end of input) ends it too.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            string answer = Run(line);
            if (answer.Length > 0)
            {
                Console.WriteLine(answer);
            }
        }
        PlayerPrefs.Save(); // as the engine does when the program quits
        return 0;
    }

    /// <summary>Runs one console command, then one frame; returns what the command prints.</summary>
    public static string Run(string line)
    {
        // Splits into at most two pieces, so "type Name hello world" keeps "Name hello world" as
        // the rest for Typed to split again.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        string answer = string.Empty;
        // help, look, wait, usage errors and unknown words return at once without the frame below.
        // Every case that breaks runs exactly one frame, even when Act found no target.
        switch (words[0])
        {
            case "help":
                return Help;
            case "look":
                return Look();
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    return "Usage: wait SECONDS";
                }
                // The frame count is the rounded quotient of seconds by FrameLength: wait 1 runs
                // 30 frames, while wait 0.01 gives 0.3, which rounds to 0 frames. The loop stops
                // early once a frame requests quit.
                for (int i = 0; i < Math.Round(seconds / Engine.FrameLength) && !Engine.QuitRequested; i++)
                {
                    Engine.Frame();
                }
                return string.Empty;
            case "key":
                if (rest != "escape")
                {
                    return "Only the back key: key escape";
                }
                Engine.PressKey(KeyCode.Escape);
                break;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                break;
            case "click":
                answer = Act<Button>(rest, button => button.Click() ? string.Empty : rest + " cannot be pressed now");
                break;
            case "toggle":
                // Only ever sets isOn to true, so this command cannot switch a toggle off.
                answer = Act<Toggle>(rest, toggle => { toggle.isOn = true; return string.Empty; });
                break;
            case "type":
                answer = Typed(rest);
                break;
            case "slide":
            case "select":
                answer = Valued(words[0], rest);
                break;
            default:
                return "Unknown command. Type 'help' for the commands.";
        }
        Engine.Frame();
        return answer;
    }

    static string Typed(string rest)
    {
        // The name ends at the first space, and everything after it is the text; "type Name" with
        // nothing after it types an empty string.
        string[] parts = rest.Split(new[] { ' ' }, 2);
        return Act<InputField>(parts[0], input =>
        {
            input.text = parts.Length > 1 ? parts[1] : string.Empty;
            // Setting text does not end the edit by itself; invoking onEndEdit with the new text
            // runs the listeners that react to a finished entry.
            input.onEndEdit.Invoke(input.text);
            return string.Empty;
        });
    }

    static string Valued(string command, string rest)
    {
        // Exactly two words are required, so "slide Volume" and a name containing spaces both give
        // the usage line.
        string[] parts = rest.Split(' ');
        if (parts.Length != 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
        {
            return "Usage: " + command + " NAME " + (command == "slide" ? "VALUE" : "INDEX");
        }
        if (command == "slide")
        {
            return Act<Slider>(parts[0], slider => { slider.value = value; return string.Empty; });
        }
        // The number is truncated toward zero: "select Level 2.7" picks option 2.
        return Act<Dropdown>(parts[0], dropdown => { dropdown.value = (int)value; return string.Empty; });
    }

    static string Act<T>(string name, Func<T, string> action) where T : Component
    {
        // Roots are searched in engine order, each tree parents first, and the first matching
        // object that also has a T wins; an earlier match without T is passed over rather than
        // reported.
        T target = Engine.Roots().SelectMany(Shown).Where(go => Named(go, name))
            .Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
        return target == null ? "No active " + typeof(T).Name.ToLower() + " named " + name : action(target);
    }

    static bool Named(GameObject go, string name)
    {
        // The suffix match needs a slash boundary: "Play" matches "Canvas/Play" but not
        // "Canvas/AutoPlay", and "Menu/Play" matches any path ending in "/Menu/Play".
        return Path(go) == name || Path(go).EndsWith("/" + name);
    }

    static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        // Names are joined from the root down, e.g. Canvas, Menu, Play gives "Canvas/Menu/Play".
        return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
    }

    /// <summary>The active objects of a tree, parents before their children.</summary>
    static IEnumerable<GameObject> Shown(GameObject go)
    {
        // An inactive object cuts off its whole subtree, because its children are never visited,
        // even those whose own flag is on.
        if (!go.activeSelf)
        {
            yield break;
        }
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            foreach (GameObject child in Shown(go.transform.GetChild(i).gameObject))
            {
                yield return child;
            }
        }
    }

    /// <summary>Every active object that shows something, with what it shows; the banner and notifications.</summary>
    public static string Look()
    {
        var screen = new StringBuilder("Screen: " + Engine.ActiveScene + "\n");
        foreach (GameObject go in Engine.Roots().SelectMany(Shown))
        {
            var shows = new List<string>();
            Text text = go.GetComponent<Text>();
            TMP_Text fancy = go.GetComponent<TMP_Text>();
            Image image = go.GetComponent<Image>();
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            Slider slider = go.GetComponent<Slider>();
            InputField input = go.GetComponent<InputField>();
            Dropdown dropdown = go.GetComponent<Dropdown>();
            if (text != null && !string.IsNullOrEmpty(text.text)) shows.Add("\"" + text.text + "\"");
            if (fancy != null && !string.IsNullOrEmpty(fancy.text)) shows.Add("\"" + fancy.text + "\"");
            // A sprite whose colour has zero alpha is still listed, marked hidden.
            if (image != null && image.sprite != null) shows.Add("[" + image.sprite.name + (image.color.a == 0 ? ", hidden" : "") + "]");
            if (go.GetComponent<UserHandCardSelection>() is UserHandCardSelection card && card.isRaised) shows.Add("(raised)");
            if (button != null) shows.Add(button.enabled && button.interactable ? "(button)" : "(button, disabled)");
            if (toggle != null) shows.Add(toggle.isOn ? "(toggle on)" : "(toggle off)");
            if (slider != null) shows.Add("(slider " + slider.value + " of " + slider.minValue + ".." + slider.maxValue + ")");
            if (input != null) shows.Add("(input \"" + input.text + "\")");
            // A dropdown with no options prints nothing for that control.
            if (dropdown != null && dropdown.options.Count > 0) shows.Add("(dropdown " + dropdown.value + ": " + dropdown.options[dropdown.value].text + ")");
            if (shows.Count > 0)
            {
                screen.Append(Path(go)).Append(": ").Append(string.Join(" ", shows)).Append('\n');
            }
        }
        screen.Append("Banner: " + BannerView.State + "\n");
        foreach (NotificationParams n in NotificationManager.Scheduled)
        {
            screen.Append("Notification " + n.Id + ": \"" + n.Title + "\" / \"" + n.Message + "\" in " + n.Delay.ToString(@"hh\:mm\:ss") + "\n");
        }
        // Drops only the trailing newline, so the result prints without a blank line after it.
        return screen.ToString().TrimEnd('\n');
    }
}
