/*
 * Maps screen and prefab names to the methods that build them, and builds the splash screen and
 * two test screens that check hand ranking and sorting. The test screens create a rank and a suit
 * dropdown per card and assign them to the screen script's fields by reflection, matching each
 * dropdown's object name to a field name. The prefab paths registered here are the same ones the
 * other layouts pass to Prefab.
 */
using System.Collections.Generic;
using System.Linq;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions.Components;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layouts
{
    /// <summary>Registers a layout for each screen and each prefab that the scripts load.</summary>
    public static void Register()
    {
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("GamePlay", GamePlay);
        Engine.RegisterScene("UserHands", UserHands);
        Engine.RegisterScene("AlgorithmCheck", AlgorithmCheckScreen);
        Engine.RegisterScene("SortCheck", SortCheckScreen);
        // Benchmark03 is registered inline as a single root object carrying that component.
        Engine.RegisterScene("Benchmark03", () => Node<Benchmark03>("Benchmark03", null));
        // The settings prefab is built active and with no parent, unlike the hidden copy on the
        // Home screen.
        Engine.RegisterPrefab("DialogBoxes/SettingsDialog", () => SettingsBox(null, true).gameObject);
        Engine.RegisterPrefab("DialogBoxes/QuitGameDialog", QuitGamePrefab);
        Engine.RegisterPrefab("DialogBoxes/GameEndDialog", GameEndPrefab);
        Engine.RegisterPrefab("DialogBoxes/NotEnoughChipsToPlayAgainDialog", NotEnoughChipsToPlayAgainPrefab);
        Engine.RegisterPrefab("BonusPoint", BonusPointPrefab);
        Engine.RegisterPrefab("ChipAmountAnimation", ChipAmountAnimationPrefab);
    }

    static void Splash()
    {
        var splash = Node<SplashScreen>("SplashScreen", null);
        splash.objectToAnimate = Picture("Logo", splash.gameObject, "Splash/Logo", false).gameObject;
        splash.shineImage = Picture("Shine", splash.gameObject, "Splash/Shine").transform;
        splash.transitionManager = splash.gameObject.AddComponent<TransitionManager>();
    }

    /// <summary>
    /// The list is "-", "Ace", "2" to "10" (Range(2, 9) yields 2 to 10), then "Jack", "Queen" and
    /// "King": 14 entries, so index 1 is Ace, index 13 is King and index 0 is the blank choice.
    /// </summary>
    static readonly List<Dropdown.OptionData> rankOptions = new[] { "-", "Ace" }
        .Concat(Enumerable.Range(2, 9).Select(r => r.ToString()))
        .Concat(new[] { "Jack", "Queen", "King" })
        .Select(text => new Dropdown.OptionData(text)).ToList();

    /// <summary>A rank and a suit dropdown per card; the rank's index is the card's rank.</summary>
    static Dropdown[] CardPicker(GameObject parent, string name, string[] suits)
    {
        var rank = Node<Dropdown>(name + "_Rank", parent);
        // Each dropdown gets its own copy of the shared option list.
        rank.options = new List<Dropdown.OptionData>(rankOptions);
        var suit = Node<Dropdown>(name + "_Suit", parent);
        suit.options = suits.Select(s => new Dropdown.OptionData(s)).ToList();
        return new[] { rank, suit };
    }

    /// <summary>The hand check screen; its seats are GameManager's players.</summary>
    static void AlgorithmCheckScreen()
    {
        Keepers();
        var check = Node<AlgorithmCheck>("AlgorithmCheck", null);
        // The suit names come from the check script's own getSuit for 0 to 3, in that order.
        string[] suits = Enumerable.Range(0, 4).Select(check.getSuit).ToArray();
        var pickers = new List<Dropdown>();
        // Three throws times three cards times two dropdowns gives 18 pickers, named like
        // "FirstThrow_Card_1_Rank".
        foreach (string throwName in new[] { "FirstThrow", "SecondThrow", "ThirdThrow" })
            for (int card = 1; card <= 3; card++)
                pickers.AddRange(CardPicker(check.gameObject, throwName + "_Card_" + card, suits));
        foreach (Dropdown picker in pickers)
            typeof(AlgorithmCheck).GetField(picker.name).SetValue(check, picker);
        check.Winner = Label("Winner", check.gameObject);
        Press("Check", check.gameObject, check, "check");
    }

    static void SortCheckScreen()
    {
        var sort = Node<SortCheck>("SortCheck", null);
        string[] suits = Enumerable.Range(0, 4).Select(sort.getSuit).ToArray();
        sort.numberOfHands = Node<Dropdown>("numberOfHands", sort.gameObject);
        // The options run from "1" to "5", so the selected index is one less than the hand count.
        sort.numberOfHands.options = Enumerable.Range(1, 5).Select(n => new Dropdown.OptionData(n.ToString())).ToList();
        // Five hands times three cards times two gives 30 dropdowns, each assigned to its field as
        // soon as it is made.
        for (int hand = 1; hand <= 5; hand++)
            for (int card = 1; card <= 3; card++)
                foreach (Dropdown picker in CardPicker(sort.gameObject, "Hand" + hand + "_Card_" + card, suits))
                    typeof(SortCheck).GetField(picker.name).SetValue(sort, picker);
        sort.Hands = Enumerable.Range(1, 5).Select(n => Label("Hand " + n + " Result", sort.gameObject)).ToArray();
        Press("Sort", sort.gameObject, sort, "OnSort");
    }
}
