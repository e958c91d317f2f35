/*
 * Builds the object trees for the deal table and the hand-making screen, plus the dialog and small
 * prefabs those screens load, out of the LayoutKit helpers. GamePlay and UserHands each create a
 * root canvas, attach the screen's script and fill its fields with the images, labels and buttons
 * it drives. Buttons are wired to that script by method name as a string, so renaming a handler
 * means renaming the string here too. UserHands also builds the hidden Results panel, which builds
 * the set-winner box with SetWinnerBox and the three-card groups with ThreeCards. The prefab
 * builders make their dialog roots active and with no parent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layouts
{
    /// <summary>The game table: the deal, the three players' cards and the remaining card.</summary>
    static void GamePlay()
    {
        // The ad object goes at the root with no parent, outside the canvas, as it also does on
        // the UserHands and Home screens.
        Node<GoogleAd>("GoogleAd", null);
        GameObject canvas = Node("GamePlayCanvas");
        var ui = canvas.AddComponent<GamePlayUI>();
        // The table starts with the 17-card art. The 9-card art is only loaded into a sprite field
        // and gets no object of its own.
        ui.tableImage = Picture("Table", canvas, "Table/Table 17 Cards");
        ui.Table_9_Card_Image = Art("Table/Table 9 Cards");
        ui.chipAmount = Label("Chips", canvas);
        ui.playerNameText = Label("PlayerName", canvas);
        ui.ai_1_NameText = Label("Ai1Name", canvas);
        ui.ai_2_NameText = Label("Ai2Name", canvas);
        ui.playerAvatar = Picture("PlayerAvatar", canvas);
        ui.ai_1_Avatat = Picture("Ai1Avatar", canvas);
        ui.ai_2_Avatat = Picture("Ai2Avatar", canvas);
        ui.User_Points_Text = Label("UserPoints", canvas);
        ui.Ai_1_Points_Text = Label("Ai1Points", canvas);
        ui.Ai_2_Points_Text = Label("Ai2Points", canvas);
        // The three dealer markers share one sprite and are stored as GameObjects rather than
        // Images.
        ui.user_dealerImage = Picture("UserDealer", canvas, "Table/Dealer").gameObject;
        ui.ai_1_dealerImage = Picture("Ai1Dealer", canvas, "Table/Dealer").gameObject;
        ui.ai_2_dealerImage = Picture("Ai2Dealer", canvas, "Table/Dealer").gameObject;
        // The set banner gets a TextMeshPro label, while the set number below uses a plain Text
        // label.
        ui.setNumberToAnimate = Node("SetBanner", canvas);
        FancyLabel("SetBannerText", ui.setNumberToAnimate);
        ui.SetNumberObject = Node("SetNumber", canvas);
        ui.Set_Text = Label("SetText", ui.SetNumberObject);
        // The deck image gets an Animation component, but no clip is assigned here.
        ui.DeckObject = Picture("Deck", canvas, "Cards/Deck Back").gameObject;
        ui.DeckObject.AddComponent<Animation>();

        // CardPanel builds each panel inactive. The user's row is a wide 1200 by 160 strip at y
        // -300, and each AI gets a tall 160 by 600 column at x -500 or 500.
        GameObject userCards = CardPanel("UserCards", canvas, new Vector2(1200, 160), new Vector3(0, -300, 0));
        ui.User_Animation = userCards.AddComponent<Animation>();
        // Cards(name, parent, 17, 17) gives the user 17 images, all active. The AIs get 18 with
        // shown 17, so only the 18th image, index 17, starts hidden.
        ui.userCardsDisplay = Cards("UserCard", userCards, 17, 17);
        GameObject ai1Cards = CardPanel("Ai1Cards", canvas, new Vector2(160, 600), new Vector3(-500, 50, 0));
        ui.Ai_1_Animation = ai1Cards.AddComponent<Animation>();
        ui.ai1CardsDisplay = Cards("Ai1Card", ai1Cards, 18, 17);
        GameObject ai2Cards = CardPanel("Ai2Cards", canvas, new Vector2(160, 600), new Vector3(500, 50, 0));
        ui.Ai_2_Animation = ai2Cards.AddComponent<Animation>();
        ui.ai2CardsDisplay = Cards("Ai2Card", ai2Cards, 18, 17);
        // The remaining card starts both hidden and with its button non-interactable, even though
        // the button is already wired to OnRemainingCardClicked.
        ui.RemainingCard = Picture("RemainingCard", canvas, "Cards/Deck Back", false).gameObject;
        Wire(ui.RemainingCard.AddComponent<Button>(), ui, "OnRemainingCardClicked").interactable = false;
        // Groups the three card panels and the remaining card, so the script gets them as one list
        // instead of four fields.
        ui.ThingsToHideBeforeShuffling = new List<GameObject> { userCards, ai1Cards, ai2Cards, ui.RemainingCard };

        ui.MakeUserHandsButton = Press("MakeHands", canvas, ui, "MakeUserHands");
        // The glow Animator is a child of the make-hands button, so it is hidden whenever that
        // button's object is inactive.
        ui.glow = Node<Animator>("Glow", ui.MakeUserHandsButton.gameObject);
        ui.Hand_1 = Picture("TutorialHand", canvas, "Tutorial/Hand", false).gameObject;
        ui.playButton = Press("Deal", canvas, ui, "Play");
        ui.SettingsButton = Press("Settings", canvas, ui, "Settings");
        Press("Home", canvas, ui, "BackToHome");
        Press("ResetTable", canvas, ui, "ResetTable");
        // Loaded from the same Resources path that Register maps to QuitGamePrefab.
        ui.quitGameDialogPrefab = Prefab("DialogBoxes/QuitGameDialog");
    }

    /// <summary>
    /// The panel comes back inactive, and callers that need it shown at once call SetActive(true)
    /// themselves. The position is local to the parent, because Node parents with
    /// worldPositionStays false.
    /// </summary>
    static GameObject CardPanel(string name, GameObject parent, Vector2 size, Vector3 position)
    {
        GameObject panel = Node(name, parent, false);
        ((RectTransform)panel.transform).sizeDelta = size;
        panel.transform.localPosition = position;
        return panel;
    }

    /// <summary>Making hands (UserHands), with the results panel where the hands are played.</summary>
    static void UserHands()
    {
        Node<GoogleAd>("GoogleAd", null);
        GameObject canvas = Node("UserHandsCanvas");
        GameObject panel = Node("MakeHandsPanel", canvas);
        var hands = panel.AddComponent<UserHands>();
        hands.UserHandCanvas = panel;
        // Unlike the GamePlay panels, this cards panel is switched on straight away.
        GameObject cards = CardPanel("Cards", panel, new Vector2(1200, 160), new Vector3(0, -300, 0));
        cards.SetActive(true);
        // Builds eighteen card images named "0" to "17", so each object's name is its index. Each
        // is tagged "Card" and has its own selection component, and its button calls that
        // component's OnClick.
        for (int i = 0; i < 18; i++)
        {
            Image card = Picture(i.ToString(), cards, "Cards/Deck Back");
            card.gameObject.tag = "Card";
            card.gameObject.AddComponent<Animation>();
            var selection = card.gameObject.AddComponent<UserHandCardSelection>();
            Wire(card.gameObject.AddComponent<Button>(), selection, "OnClick");
        }
        // This remaining card is active and its button is interactable from the start, unlike the
        // one on the table screen.
        hands.RemainingCard = Picture("RemainingCard", panel, "Cards/Deck Back").gameObject;
        Wire(hands.RemainingCard.AddComponent<Button>(), hands, "OnRemainingCard");
        hands.handsObjects = new GameObject[5];
        // Five hidden hand slots at x = -400 + 200 * i, so i from 0 to 4 gives -400, -200, 0, 200
        // and 400, all at y 100. Inside a slot the three card images sit at x 0, 30 and 60.
        for (int i = 0; i < 5; i++)
        {
            GameObject slot = Node("Hand " + (i + 1), panel, false);
            slot.transform.localPosition = new Vector3(-400 + 200 * i, 100, 0);
            for (int c = 0; c < 3; c++)
            {
                Picture("Card " + (c + 1), slot, "Cards/Deck Back").transform.localPosition = new Vector3(30 * c, 0, 0);
            }
            // The Cancel button passes its own slot as the argument, so one OnCancelHand handler
            // serves all five slots.
            Press("Cancel", slot, hands, "OnCancelHand", slot);
            hands.handsObjects[i] = slot;
        }
        hands.confirmButton = Press("Confirm", panel, hands, "OnConfirm").gameObject;
        hands.continueButton = Press("Continue", panel, hands, "OnContinue").gameObject;
        hands.sortButton = Press("Sort", panel, hands, "OnSortCards").gameObject;
        hands.ResetButton = Press("Reset", panel, hands, "OnReset").gameObject;
        Press("Home", panel, hands, "OnHome");
        Press("Settings", panel, hands, "OnSettings");
        // The four tutorial pointers share one sprite and all start hidden.
        hands.tutorial_Hand = Picture("TutorialHand", panel, "Tutorial/Hand", false).gameObject;
        hands.Hand_Confirm = Picture("TutorialConfirm", panel, "Tutorial/Hand", false).gameObject;
        hands.Hand_Continue = Picture("TutorialContinue", panel, "Tutorial/Hand", false).gameObject;
        hands.Hand_Cancel = Picture("TutorialCancel", panel, "Tutorial/Hand", false).gameObject;
        // The results panel hangs under the canvas as a sibling of the make-hands panel, so hiding
        // that panel does not hide the results.
        hands.ResultCanvas = Results(canvas);
    }

    /// <summary>
    /// Builds the inactive panel where the hands are played. It repeats the table header from
    /// GamePlay and adds a board with set and table point labels for each player, card columns,
    /// spots for thrown hands and piles.
    /// </summary>
    static GameObject Results(GameObject parent)
    {
        GameObject panel = Node("Results", parent, false);
        var result = panel.AddComponent<GameResultInteraction>();
        result.tableImage = Picture("Table", panel, "Table/Table 17 Cards");
        result.Table_9_Card_Image = Art("Table/Table 9 Cards");
        result.chipAmount = Label("Chips", panel);
        result.playerNameText = Label("PlayerName", panel);
        result.ai_1_nameText = Label("Ai1Name", panel);
        result.ai_2_nameText = Label("Ai2Name", panel);
        result.playerAvatar = Picture("PlayerAvatar", panel);
        result.ai_1_avatar = Picture("Ai1Avatar", panel);
        result.ai_2_avatar = Picture("Ai2Avatar", panel);
        result.setNumber = FancyLabel("SetNumberText", Node("SetNumber", panel, false));
        result.user_dealerImage = Picture("UserDealer", panel, "Table/Dealer").gameObject;
        result.ai_1_dealerImage = Picture("Ai1Dealer", panel, "Table/Dealer").gameObject;
        result.ai_2_dealerImage = Picture("Ai2Dealer", panel, "Table/Dealer").gameObject;
        // The glow and plain board art are loaded as spare sprites. All three boards start with
        // the plain one.
        result.Glow_Bg_Board = Art("Table/Glow Board");
        result.No_Glow_Bg_Board = Art("Table/Board");
        result.User_Bg_Board = Picture("UserBoard", panel, "Table/Board");
        result.Ai_1_Bg_Board = Picture("Ai1Board", panel, "Table/Board");
        result.Ai_2_Bg_Board = Picture("Ai2Board", panel, "Table/Board");
        result.User_Current_Set_Points = Label("UserSetPoints", result.User_Bg_Board.gameObject);
        result.Ai_1_Current_Set_Points = Label("Ai1SetPoints", result.Ai_1_Bg_Board.gameObject);
        result.Ai_2_Current_Set_Points = Label("Ai2SetPoints", result.Ai_2_Bg_Board.gameObject);
        result.User_Table_Points = Label("UserTablePoints", result.User_Bg_Board.gameObject);
        result.Ai_1_Table_Points = Label("Ai1TablePoints", result.Ai_1_Bg_Board.gameObject);
        result.Ai_2_Table_Points = Label("Ai2TablePoints", result.Ai_2_Bg_Board.gameObject);

        // Each AI column here holds 15 images with shown 15, so all of them start active.
        result.ai_1_cards = Cards("Ai1Card", CardPanel("Ai1Cards", panel, new Vector2(160, 600), new Vector3(-500, 50, 0)), 15, 15).ToList();
        result.ai_2_cards = Cards("Ai2Card", CardPanel("Ai2Cards", panel, new Vector2(160, 600), new Vector3(500, 50, 0)), 15, 15).ToList();
        // CardPanel built the columns inactive, and the first card's parent is the column itself,
        // so this shows the whole column. It needs at least one card in the list.
        result.ai_1_cards[0].transform.parent.gameObject.SetActive(true);
        result.ai_2_cards[0].transform.parent.gameObject.SetActive(true);
        GameObject userHands = Node("UserHands", panel);
        result.UserHorizontalLayout = userHands.AddComponent<HorizontalLayoutGroup>();
        result.User_Hands = new List<GameObject>();
        // Builds five user hands at x -400 to 400 in steps of 200, at y -300. Each starts with its
        // Animator disabled and its button non-interactable, and the button passes the hand's own
        // object to OnRaisedHandClicked.
        for (int i = 0; i < 5; i++)
        {
            Image hand = Picture("UserHand " + (i + 1), userHands);
            hand.transform.localPosition = new Vector3(-400 + 200 * i, -300, 0);
            hand.gameObject.AddComponent<Animator>().enabled = false;
            Wire(hand.gameObject.AddComponent<Button>(), result, "OnRaisedHandClicked", hand.gameObject).interactable = false;
            ThreeCards(hand.gameObject);
            result.User_Hands.Add(hand.gameObject);
        }
        // ThreeCards returns the node it fills, so each spot is created, filled with three cards
        // and stored in one line.
        result.Ai_1_hand = ThreeCards(Node("Ai1Throw", panel));
        result.Ai_2_hand = ThreeCards(Node("Ai2Throw", panel));
        result.User_hand = ThreeCards(Node("UserThrow", panel));
        // The thrown hands meet near the centre: AI 1 to the left, AI 2 to the right and the user
        // below.
        result.Ai_1_hand.transform.localPosition = new Vector3(-150, 50, 0);
        result.Ai_2_hand.transform.localPosition = new Vector3(150, 50, 0);
        result.User_hand.transform.localPosition = new Vector3(0, -100, 0);
        result.AI_1_DestructionPoint = Node("Ai1Pile", panel);
        result.AI_2_DestructionPoint = Node("Ai2Pile", panel);
        result.User_DestructionPoint = Node("UserPile", panel);
        // The piles sit off toward the corners and the bottom edge: AI 1 top left, AI 2 top right,
        // the user bottom centre.
        result.AI_1_DestructionPoint.transform.localPosition = new Vector3(-600, 300, 0);
        result.AI_2_DestructionPoint.transform.localPosition = new Vector3(600, 300, 0);
        result.User_DestructionPoint.transform.localPosition = new Vector3(0, -500, 0);

        result.CurrentSetWinnerDialog = SetWinnerBox(panel);
        // Transform.Find looks only at direct children by name. If "ContinueNextSet" ever differs
        // from the Press name in SetWinnerBox, Find returns null and reading .gameObject throws.
        result.ContinueToNextSet = result.CurrentSetWinnerDialog.transform.Find("ContinueNextSet").gameObject;
        result.gameEndDialog = Prefab("DialogBoxes/GameEndDialog");
        result.quitGameDialogPrefab = Prefab("DialogBoxes/QuitGameDialog");
        Press("Home", panel, result, "OnHome");
        Press("Settings", panel, result, "Settings");
        return panel;
    }

    /// <summary>
    /// Adds three overlapping card images at x 0, 30 and 60, then returns the same parent so the
    /// call can be nested in an assignment.
    /// </summary>
    static GameObject ThreeCards(GameObject parent)
    {
        for (int c = 0; c < 3; c++)
        {
            Picture("Card " + (c + 1), parent, "Cards/Deck Back").transform.localPosition = new Vector3(30 * c, 0, 0);
        }
        return parent;
    }

    /// <summary>
    /// DialogBox leaves this box inactive. It holds user, AI 1 and AI 2 rows of points, bonus and
    /// total labels, and a Home button beside the continue button.
    /// </summary>
    static GameObject SetWinnerBox(GameObject parent)
    {
        var dialog = DialogBox<CurrentSetWinnerDialog>("SetWinnerDialog", parent);
        GameObject box = dialog.gameObject;
        dialog.winningText = Label("WinningText", box);
        dialog.player_Name = Label("UserName", box);
        dialog.Ai_1_Name = Label("Ai1Name", box);
        dialog.Ai_2_Name = Label("Ai2Name", box);
        dialog.player_Point = Label("UserPoints", box);
        dialog.Ai_1_Point = Label("Ai1Points", box);
        dialog.Ai_2_Point = Label("Ai2Points", box);
        dialog.player_Bonus_Point = Label("UserBonus", box);
        dialog.Ai_1_Bonus_Point = Label("Ai1Bonus", box);
        dialog.Ai_2_Bonus_Point = Label("Ai2Bonus", box);
        dialog.player_Total_Point = Label("UserTotal", box);
        dialog.Ai_1_Total_Point = Label("Ai1Total", box);
        dialog.Ai_2_Total_Point = Label("Ai2Total", box);
        Press("ContinueNextSet", box, dialog, "OnContinueToNextSet");
        Press("Home", box, dialog, "OnHome");
        return box;
    }

    // ---- Prefabs ----

    static GameObject QuitGamePrefab()
    {
        // The prefab dialogs pass active true, so their root is already shown when the object is
        // built, unlike the in-scene dialogs.
        var dialog = DialogBox<QuitGameDialog>("QuitGameDialog", null, true);
        Label("Message", dialog.gameObject, "Do you want to quit the game?");
        Press("Cancel", dialog.gameObject, dialog, "Cancel");
        Press("Confirm", dialog.gameObject, dialog, "Confirm");
        return dialog.gameObject;
    }

    static GameObject GameEndPrefab()
    {
        var dialog = DialogBox<GameEndDialog>("GameEndDialog", null, true);
        GameObject box = dialog.gameObject;
        dialog.shineImage = Picture("Shine", box, "Table/Shine").transform;
        dialog.rewardImage = Picture("Reward", box);
        dialog.winImage = Art("Table/Win");
        dialog.loseImage = Art("Table/Lose");
        dialog.congratulationsText = FancyLabel("Congratulations", box);
        dialog.chipsWonText = FancyLabel("ChipsWon", box);
        dialog.winnerText = Label("Winner", box);
        dialog.playerNameText = Label("UserName", box);
        dialog.ai_1_NameText = Label("Ai1Name", box);
        dialog.ai_2_NameText = Label("Ai2Name", box);
        dialog.UserPointsText = Label("UserPoints", box);
        dialog.UserBonusPointText = Label("UserBonus", box);
        dialog.UserTotalText = Label("UserTotal", box);
        dialog.UserChipsText = Label("UserChips", box);
        dialog.ai1_PointsText = Label("Ai1Points", box);
        dialog.ai1_BonusPointText = Label("Ai1Bonus", box);
        dialog.ai1_TotalText = Label("Ai1Total", box);
        dialog.ai1_ChipsText = Label("Ai1Chips", box);
        dialog.ai2_PointsText = Label("Ai2Points", box);
        dialog.ai2_BonusPointText = Label("Ai2Bonus", box);
        dialog.ai2_TotalText = Label("Ai2Total", box);
        dialog.ai2_ChipsText = Label("Ai2Chips", box);
        dialog.NotEnoughChipsToPlayAgainDialogPrefab = Prefab("DialogBoxes/NotEnoughChipsToPlayAgainDialog");
        Press("PlayAgain", box, dialog, "PlayAgain");
        Press("Close", box, dialog, "Close");
        return box;
    }

    static GameObject NotEnoughChipsToPlayAgainPrefab()
    {
        var dialog = DialogBox<NotEnoughChipsToPlayAgainDialog>("NotEnoughChipsToPlayAgainDialog", null, true);
        Label("Message", dialog.gameObject, "You do not have enough chips to play again.");
        Press("Close", dialog.gameObject, dialog, "Close");
        return dialog.gameObject;
    }

    static GameObject BonusPointPrefab()
    {
        // A bare root object with one empty value label, active and with no parent.
        GameObject bonus = Node("BonusPoint");
        Label("BonusValue", bonus);
        return bonus;
    }

    static GameObject ChipAmountAnimationPrefab()
    {
        // With a null parent the label becomes a root object. Its Animator is added but left
        // disabled.
        Text text = Label("ChipAmountAnimation", null);
        text.gameObject.AddComponent<Animator>().enabled = false;
        return text.gameObject;
    }
}
