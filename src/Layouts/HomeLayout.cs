/*
 * Builds the home screen and the objects it sets up once: the keeper managers, the purchase
 * component with its product lists, the home menu with its dialogs, and the store panel. Home
 * calls Keepers first and then builds the dialogs in an order that makes each one exist before it
 * is passed to another. The reward dialog comes before the not-enough-chips dialog, and that one
 * before the play dialog. The chipPacks table feeds both the purchaser's product lists and the
 * store's buy buttons, so adding a pack there adds it to both. Buttons are wired to their handlers
 * by target and method name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layouts
{
    /// <summary>
    /// The one subscription product. It fills both stores' subscription lists and the store's "No
    /// Ads 1 Month" item.
    /// </summary>
    public const string NoAdsProductId = "com.quarenorgames.casinokittytiptophit.no_ads_1_month";

    /// <summary>
    /// Each pack's price field holds its chip count, and StorePanel shows it as a label, for
    /// example "100000 Chips".
    /// </summary>
    static readonly StoreIds[] chipPacks =
    {
        new StoreIds { Id = "com.quarenorgames.casinokittytiptophit.chips_100000", price = 100000 },
        new StoreIds { Id = "com.quarenorgames.casinokittytiptophit.chips_500000", price = 500000 },
        new StoreIds { Id = "com.quarenorgames.casinokittytiptophit.chips_1000000", price = 1000000 },
    };

    /// <summary>Home: the keepers that live on across screens, the home menu and its dialogs, and the store.</summary>
    static void Home()
    {
        Keepers();
        var ads = Node<GoogleAd>("GoogleAd", null);
        var purchaser = Node<AppPurchaser>("AppPurchaser", null);
        // Both stores get the same three consumable packs. The subscription entries set only an Id
        // and leave price unset.
        purchaser.ConsumablePlayStoreIds = new List<StoreIds>(chipPacks);
        purchaser.ConsumableAppStoreIds = new List<StoreIds>(chipPacks);
        purchaser.SubscriptionsPlayStoreIds = new List<StoreIds> { new StoreIds { Id = NoAdsProductId } };
        purchaser.SubscriptionsAppStoreIds = new List<StoreIds> { new StoreIds { Id = NoAdsProductId } };

        GameObject canvas = Node("HomeCanvas");
        var home = canvas.AddComponent<HomeMenuUI>();
        // The Background button is created before the other children, so in UI draw order it sits
        // behind them.
        Press("Background", canvas, home, "OnBackgroundClick");
        home.chipsAmountText = Label("Chips", canvas);
        home.playerName = Label("PlayerName", canvas);
        home.profilePicture = Picture("Avatar", canvas);
        Wire(home.profilePicture.gameObject.AddComponent<Button>(), home, "OnProfilePictureClick");
        home.DailyBonus = Press("DailyBonus", canvas, home, "OnDailyBonus");
        // The time-remaining and collect-reward panels both start hidden under the DailyBonus
        // button, and only the collect panel gets its text here.
        home.TimeRemainingPanel = Node("TimeRemaining", home.DailyBonus.gameObject, false);
        home.timeRemainingText = Label("TimeRemainingText", home.TimeRemainingPanel);
        home.CollectRewardPanel = Node("CollectReward", home.DailyBonus.gameObject, false);
        Label("CollectText", home.CollectRewardPanel, "Collect");
        Button play = Press("Play", canvas, home, "Play");
        Button nineCards = Press("9CardGame", canvas, home, "On9CardGame");
        // Only the Play and 9-card buttons are listed for the shimmer, and each gets an Animation
        // component with no clip set here.
        home.ShimmerObjects = new[] { play.gameObject, nineCards.gameObject };
        play.gameObject.AddComponent<Animation>();
        nineCards.gameObject.AddComponent<Animation>();
        Press("HowToPlay", canvas, home, "HowToPlay");
        Press("Settings", canvas, home, "Settings");

        // Passing false keeps this in-scene settings dialog hidden, unlike the prefab copy built
        // in Register.
        home.SettingsDialog = SettingsBox(canvas, false).gameObject;
        home.PlayProfileDialog = ProfileBox(canvas).gameObject;
        // The reward dialog has no field on the home script and is reached only through the
        // not-enough-chips dialog, which in turn is handed to the play dialog.
        GameObject rewardDialog = RewardBox(canvas).gameObject;
        home.NotenoughchipsDialog = NotEnoughChipsBox(canvas, rewardDialog).gameObject;
        home.PlayDialog = PlayBox(canvas, home.NotenoughchipsDialog).gameObject;
        home.DailyBonusDialog = DailyBonusBox(canvas).gameObject;
        home.HowToPlayDialog = HowToPlayBox(canvas).gameObject;
        // The exit dialog is built inline with a fixed message, a Cancel button and a Confirm
        // button.
        var exit = DialogBox<ExitApplicationDialog>("ExitAppDialog", canvas);
        Label("Message", exit.gameObject, "Do you want to exit?");
        Press("Cancel", exit.gameObject, exit, "Cancel");
        Press("Confirm", exit.gameObject, exit, "Confirm");
        home.ExitAppDialog = exit.gameObject;
        // The store panel belongs to the purchaser, not the home script, and starts hidden.
        purchaser.inAppUi = StorePanel(canvas, purchaser).gameObject;
    }

    /// <summary>GameManager, SoundManager, MusicManager and the push service, kept across screens.</summary>
    static void Keepers()
    {
        var manager = Node<GameManager>("GameManager", null);
        // Avatars is inclusive at both ends, so the male set is avatars 1 to 4 and the female set
        // is 5 to 8.
        manager.maleAvatar = Avatars(1, 4);
        manager.femaleAvatar = Avatars(5, 8);

        GameObject soundObject = Node("SoundManager");
        // The SoundManager object gets an AudioSource, but it is not stored in a field, unlike
        // MusicManager's, which is assigned on the lines below.
        soundObject.AddComponent<AudioSource>();
        var sound = soundObject.AddComponent<SoundManager>();
        sound.shuffleSound = Sound("Shuffle");
        sound.raiseCardSound = Sound("RaiseCard");
        sound.buttonClickSound = Sound("ButtonClick");
        sound.confirmHandSound = Sound("ConfirmHand");
        sound.placeHandSound = Sound("PlaceHand");
        sound.dailyBonusSound = Sound("DailyBonus");
        sound.rewardSound = Sound("Reward");
        sound.handLostSound = Sound("HandLost");
        sound.handWinSound = Sound("HandWin");
        sound.currentSetResultSound = Sound("CurrentSetResult");
        sound.tableWinResultSound = Sound("TableWin");
        sound.tableLossResultSound = Sound("TableLoss");
        sound.dialogOpenCloseSound = Sound("DialogOpenClose");
        sound.localNotificationSound = Sound("LocalNotification");
        sound.setWinSound = Sound("SetWin");
        sound.startAnimationSoundForAllPlayerCardsSound = Sound("CardsAppear");

        GameObject musicObject = Node("MusicManager");
        var music = musicObject.AddComponent<MusicManager>();
        music.audioSource = musicObject.AddComponent<AudioSource>();
        music.music = Sound("Music");

        // The push service component sits on its own root object with nothing else set.
        Node<OneSignalScript>("OneSignal", null);
    }

    /// <summary>
    /// The active flag decides whether the box starts shown: false for the Home screen, true for
    /// the registered prefab.
    /// </summary>
    static SettingsDialog SettingsBox(GameObject parent, bool active)
    {
        var settings = DialogBox<SettingsDialog>("SettingsDialog", parent, active);
        GameObject box = settings.gameObject;
        // A NativeShare component sits on the dialog next to the Share button.
        box.AddComponent<NativeShare>();
        settings.MusicOn = Toggled("MusicOn", box, settings, "OnMusicOn");
        settings.MusicOff = Toggled("MusicOff", box, settings, "OnMusicOff");
        settings.SoundOn = Toggled("SoundOn", box, settings, "OnSoundOn");
        settings.SoundOff = Toggled("SoundOff", box, settings, "OnSoundOff");
        // The on and off buttons of each pair start both active, because only their clicks switch
        // them.
        Pair(settings.MusicOn, settings.MusicOff);
        Pair(settings.SoundOn, settings.SoundOff);
        Press("RateUs", box, settings, "OnRateUs");
        Press("Share", box, settings, "OnShare");
        Press("Privacy", box, settings, "OnPrivacyPolicy");
        Press("Close", box, settings, "Close");
        return settings;
    }

    /// <summary>
    /// Builds a button with a label made from its name: "MusicOn" becomes "Music on" and "SoundOff"
    /// becomes "Sound off".
    /// </summary>
    static GameObject Toggled(string name, GameObject parent, Object target, string method)
    {
        Button button = Press(name, parent, target, method);
        Label(name + "Text", button.gameObject, name.Replace("On", " on").Replace("Off", " off"));
        return button.gameObject;
    }

    /// <summary>Pressing one of an on/off pair shows the other in its place.</summary>
    static void Pair(GameObject on, GameObject off)
    {
        // Each button gets two listeners, one that hides itself and one that shows its partner.
        // The settings handler wired earlier in Toggled still runs too.
        Wire(on.GetComponent<Button>(), on, "SetActive", false);
        Wire(on.GetComponent<Button>(), off, "SetActive", true);
        Wire(off.GetComponent<Button>(), off, "SetActive", false);
        Wire(off.GetComponent<Button>(), on, "SetActive", true);
    }

    static PlayerProfileDialog ProfileBox(GameObject parent)
    {
        var profile = DialogBox<PlayerProfileDialog>("PlayerProfileDialog", parent);
        GameObject box = profile.gameObject;
        Press("Background", box, profile, "OnBackgroundClick");
        // The default picture is the sprite of avatar 1.
        profile.defaultProfilePic = Art("Avatar/avatar 1");
        profile.profilePic = Picture("ProfilePic", box);
        Wire(profile.profilePic.gameObject.AddComponent<Button>(), profile, "EditPlayerAvatar");
        profile.playerName = Node<InputField>("PlayerNameInput", box);
        // The name is handed to EditPlayerNameComplete when editing ends, not on every keystroke.
        profile.playerName.onEndEdit.AddPersistentListener(profile, "EditPlayerNameComplete");
        profile.winsAmount = Label("Wins", box);
        profile.lostAmount = Label("Lost", box);
        profile.gamesAmount = Label("Games", box);
        profile.chipsAmount = Label("ProfileChips", box);
        profile.pointsAmount = Label("Points", box);
        profile.selectAvatar = Node("SelectAvatar", box, false);
        // selectAvatar and selectAvatarObject are the same hidden object.
        profile.selectAvatarObject = profile.selectAvatar;
        // Builds eight avatar choices, avatar 1 to avatar 8. Each button passes its own Image to
        // OnAvatarSelected, so one handler learns which one was picked.
        for (int i = 1; i <= 8; i++)
        {
            Image avatar = Picture("avatar " + i, profile.selectAvatar, "Avatar/avatar " + i);
            Wire(avatar.gameObject.AddComponent<Button>(), profile, "OnAvatarSelected", avatar);
        }
        Press("Close", box, profile, "Close");
        return profile;
    }

    static RewardDialog RewardBox(GameObject parent)
    {
        var reward = DialogBox<RewardDialog>("RewardDialog", parent);
        reward.rewardText = Label("RewardText", reward.gameObject);
        Press("Okay", reward.gameObject, reward, "Okay");
        Press("Close", reward.gameObject, reward, "Close");
        return reward;
    }

    static NotEnoughChipsDialog NotEnoughChipsBox(GameObject parent, GameObject rewardDialog)
    {
        var dialog = DialogBox<NotEnoughChipsDialog>("NotEnoughChipsDialog", parent);
        // The reward dialog from RewardBox is stored in a field named as a prefab, though here it
        // is an object already in the scene.
        dialog.RewardDialogPrefab = rewardDialog;
        Label("Message", dialog.gameObject, "You do not have enough chips to play.");
        Press("WatchAd", dialog.gameObject, dialog, "WatchAdvt");
        Press("Purchase", dialog.gameObject, dialog, "PurchaseChips");
        Press("Close", dialog.gameObject, dialog, "Close");
        return dialog;
    }

    static PlayDialog PlayBox(GameObject parent, GameObject notEnoughChips)
    {
        var play = DialogBox<PlayDialog>("PlayDialog", parent);
        GameObject box = play.gameObject;
        play.NotenoughchipsDialog = notEnoughChips;
        play.PointAmountText = Label("PointAmount", box);
        play.ChipAmountText = Label("ChipAmount", box);
        play.totalBetText = Label("TotalBet", box);
        play.pointToggleGroup = Node<ToggleGroup>("Points", box);
        // There are three point choices in one ToggleGroup, and only "11" starts on. Each toggle
        // passes itself to SetPointAmountText, so the handler can read which one changed.
        foreach (string points in new[] { "11", "15", "21" })
        {
            var toggle = Node<Toggle>(points, play.pointToggleGroup.gameObject);
            play.pointToggleGroup.RegisterToggle(toggle);
            toggle.SetInitial(points == "11");
            toggle.onValueChanged.AddPersistentListener(play, "SetPointAmountText", toggle);
        }
        play.ChipAmountSlider = Node<Slider>("ChipSlider", box);
        // The slider passes itself to SetChipAmountText, so the handler reads its value from the
        // slider.
        play.ChipAmountSlider.onValueChanged.AddPersistentListener(play, "SetChipAmountText", play.ChipAmountSlider);
        play.playButton = Press("PlayNow", box, play, "PlayNow");
        play.closeButton = Press("Close", box, play, "Close");
        return play;
    }

    static DailyBonusDialog DailyBonusBox(GameObject parent)
    {
        var bonus = DialogBox<DailyBonusDialog>("DailyBonusDialog", parent);
        bonus.Description = Label("Description", bonus.gameObject);
        Press("Okay", bonus.gameObject, bonus, "Okay");
        Press("Close", bonus.gameObject, bonus, "Close");
        return bonus;
    }

    static HowToPlayDialog HowToPlayBox(GameObject parent)
    {
        var howTo = DialogBox<HowToPlayDialog>("HowToPlayDialog", parent);
        GameObject box = howTo.gameObject;
        howTo.cards = Node("Pages", box);
        // The four pages become labels "Page 1" to "Page 4" under the Pages object.
        string[] pages =
        {
            "Each player gets 17 cards; the holder of the 2 of Spade takes the 52nd.",
            "Make 5 hands of 3 cards each.",
            "Hands rank: Trio, Straight Flush, Straight, Flush, Pair, High Cards.",
            "Each trick won is a point; the first to the table's points wins the chips."
        };
        for (int i = 0; i < pages.Length; i++)
        {
            Label("Page " + (i + 1), howTo.cards, pages[i]);
        }
        howTo.finishButton = Press("Finish", box, howTo, "OnFinish");
        howTo.nextButton = Press("Next", box, howTo, "OnNext");
        howTo.previousButton = Press("Previous", box, howTo, "OnPrevious");
        // The Rules, Steps and Ranks fields hold button objects that the dialog treats as panels.
        howTo.RulesPanel = Press("Rules", box, howTo, "OnRules").gameObject;
        howTo.StepsPanel = Press("Steps", box, howTo, "OnSteps").gameObject;
        howTo.RanksPanel = Press("Ranks", box, howTo, "OnRanks").gameObject;
        Press("Close", box, howTo, "OnClose");
        return howTo;
    }

    static InAppUIManager StorePanel(GameObject parent, AppPurchaser purchaser)
    {
        // The store starts hidden. CloseStore calls SetActive(false) on the panel itself, with no
        // handler script involved.
        var store = Node<InAppUIManager>("Store", parent, false);
        GameObject panel = store.gameObject;
        store.coinText = Label("StoreChips", panel);
        foreach (StoreIds pack in chipPacks)
        {
            StoreItem(panel, pack.price + " Chips", pack.Id);
        }
        StoreItem(panel, "No Ads 1 Month", NoAdsProductId);
        Press("RestorePurchases", panel, purchaser, "RestorePurchases");
        Press("CloseStore", panel, panel, "SetActive", false);
        // The progress dialog lives inside the store panel and, as a DialogBox, starts inactive.
        // Its OK button calls the dialog's Close.
        store.dialog = DialogBox<ProgressDialog>("ProgressDialog", panel);
        store.progressDialog = store.dialog.gameObject;
        store.dialog.progressText = Label("ProgressText", store.progressDialog);
        store.dialog.okayButton = Press("OK", store.progressDialog, store.dialog, "Close");
        return store;
    }

    /// <summary>
    /// Adds one buy entry whose object name is its display text. Its IAPBuyer holds the product id,
    /// and the item's button calls BuyProduct.
    /// </summary>
    static void StoreItem(GameObject panel, string name, string productId)
    {
        GameObject item = Node(name, panel);
        var buyer = item.AddComponent<IAPBuyer>();
        buyer.ProductId = productId;
        buyer.priceText = Label("Price", item);
        Wire(item.AddComponent<Button>(), buyer, "BuyProduct");
    }
}
