/*
 * Plays out one set of a three-seat card game between the user and two AI players, then scores it.
 * Start lays out the table and, after a delay, hands the turn to the seat left of the dealer. AI
 * turns run through EliminateHandCards and moveAICard; the user's turn runs through RaiseHand,
 * OnRaisedHandClicked and moveUserCard. Each throw fills the shared handThrows array, and the
 * third throw triggers ShowCurrentHandResult, which scores the round and flies the cards to the
 * winner. When that animation ends, moveCard advances currentHandIndex and lets the round winner
 * lead; after the last hand it either starts the next set or settles the table.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameResultInteraction : MonoBehaviour
{
	/// <summary>
	/// Working alias for whichever AI card list EliminateHandCards is dealing from. It is assigned
	/// the list itself, so removing from it also shrinks ai_1_cards or ai_2_cards.
	/// </summary>
	List<Image> aiCards = new List<Image>();

	// AI cards
	public List<Image> ai_1_cards;
	/// <summary>
	/// Start cuts both AI lists down to the cards in play. After that they are consumed from the
	/// front, three images per throw, as hands are played.
	/// </summary>
	public List<Image> ai_2_cards;

	// User Hands List
	public List<GameObject> User_Hands;

	public HorizontalLayoutGroup UserHorizontalLayout;

	// throw point hands
	public GameObject Ai_1_hand;
	/// <summary>
	/// Each throw slot holds three child images, one per card of the hand on the table.
	/// HighLightWinner hides them all once a round is decided.
	/// </summary>
	public GameObject Ai_2_hand;
	public GameObject User_hand;

	/// <summary>
	/// Targets the round's cards fly to in HighLightWinner, chosen by who won the round; moveCard
	/// destroys each card when it arrives.
	/// </summary>
	public GameObject AI_1_DestructionPoint;
	public GameObject AI_2_DestructionPoint;
	public GameObject User_DestructionPoint;

	public GameObject CurrentSetWinnerDialog;
	public GameObject ContinueToNextSet;
	public GameObject gameEndDialog;
	public GameObject quitGameDialogPrefab;

	// Score BgBord
	public Image Ai_1_Bg_Board;
	public Image Ai_2_Bg_Board;
	public Image User_Bg_Board;

	/// <summary>
	/// HighLightWinner gives the round winner's score board the Glow_Bg_Board sprite.
	/// </summary>
	public Sprite Glow_Bg_Board;
	public Sprite No_Glow_Bg_Board;

	// Current Set Point Text
	public Text Ai_1_Current_Set_Points;
	public Text Ai_2_Current_Set_Points;
	public Text User_Current_Set_Points;

	// Table Point Text
	public Text Ai_1_Table_Points;
	public Text Ai_2_Table_Points;
	public Text User_Table_Points;

	// Player and AI image and name
	public Text playerNameText;
	public Image playerAvatar;

	/// <summary>
	/// Zero-based index of the hand being played in this set. It runs from 0 up to maxHands, and
	/// reaching maxHands marks the set as finished.
	/// </summary>
	int currentHandIndex;

	/// <summary>
	/// Hand wins in the current set per player, kept apart from the table totals stored on the
	/// Player objects. The bonus counters only grow in the 17-card game.
	/// </summary>
	private int ai1HandPointForSet;
	private int ai2HandPointForSet;
	private int userHandPointForSet;
	private int ai1HandBonusPointForSet;
	private int ai2HandBonusPointForSet;
	private int userHandBonusPointForSet;
	/// <summary>
	/// The user's hands in play order; UnloadScene clears it.
	/// </summary>
	private List<Hand> FinalHandsList;
	/// <summary>
	/// Hands of the current round in throw order, at most three. It is null between rounds, so the
	/// next throw allocates a fresh array. Index 0 is the first thrower, which
	/// ShowCurrentHandResult maps back to a seat through GetPlayerLeft and GetPlayerRight of the
	/// third thrower.
	/// </summary>
	private Hand[] handThrows;
	/// <summary>
	/// Every AI card image moved to the table this set. HighLightWinner re-shows the ones still
	/// alive and flies them away; destroyed ones then compare equal to null and are skipped.
	/// </summary>
	private List<Image> disabled_Ai_Cards;
	/// <summary>
	/// Slot object of the hand the user threw this round, flown to the round winner together with
	/// the AI cards.
	/// </summary>
	GameObject disable_User_Hand;

	/// <summary>
	/// Winner of the last round. ShowCurrentHandResult sets it and SetNextPlayer reads it to give
	/// that player the lead. Because it is static, every instance of this component shares it.
	/// </summary>
	static Player currentWinnerOfTheHand;
	/// <summary>
	/// Set in HighLightWinner so that only the first moveCard coroutine to finish runs the
	/// end-of-round work; that coroutine then clears it.
	/// </summary>
	private bool HasUserCardSetToDestruction = false;

	/// <summary>
	/// Number of hands each player plays per set.
	/// </summary>
	int maxHands;

	public Image ai_1_avatar;
	public Image ai_2_avatar;
	public Text ai_1_nameText;
	public Text ai_2_nameText;
	public TMPro.TextMeshProUGUI setNumber;

	public GameObject user_dealerImage;
	public GameObject ai_1_dealerImage;
	public GameObject ai_2_dealerImage;

	public Image tableImage;
	public Sprite Table_9_Card_Image;
	public Text chipAmount;
	private InterstitialAd interstitial;

	/// <summary>
	/// Limits the four-card bonus to one award per player for as long as this component lives.
	/// </summary>
	bool user_FourCardBonusGiven;
	bool ai1_FourCardBonusGiven;
	bool ai2_FourCardBonusGiven;

	//Animations
	GameObject destructionPoint;
	/// <summary>
	/// Reused objects for the floating bonus, the chip animation and the dialogs. Each is created
	/// on first use and created again after it has been destroyed.
	/// </summary>
	GameObject bonus;
	GameObject animObj;
	GameObject dialog;
	GameObject quitGameDialog;
	GameObject settingsDialog;

	/// <summary>
	/// Frees unused assets and destroys any interstitial held by the GoogleAd object when this
	/// component stops.
	/// </summary>
	void OnDisable()
	{
		Resources.UnloadUnusedAssets();
		GoogleAd gad = FindObjectOfType<GoogleAd>();
		if (gad != null) { if (gad.interstitial != null) { gad.interstitial.Destroy(); } }
	}

	/// <summary>
	/// Reacts only when the scene named UserHands unloads. It removes itself from the event so the
	/// reset runs once, then empties the round state.
	/// </summary>
	void UnloadScene(Scene s)
	{
		if (s.name == "UserHands")
		{
			SceneManager.sceneUnloaded -= UnloadScene;
			FinalHandsList.Clear();
			handThrows = null;
			if (disabled_Ai_Cards != null) { disabled_Ai_Cards.Clear(); }
			disable_User_Hand = null;
		}
	}

	void Awake()
	{
		// Paired with the removal inside UnloadScene.
		SceneManager.sceneUnloaded += UnloadScene;
	}

	// Use this for initialization
	void Start()
	{
		// Any card count other than 17 is treated as the 9-card game, which has its own table art
		// and hand layout.
		if (GameManager.numberOfCardInGame != 17)
		{
			tableImage.sprite = Table_9_Card_Image;
		}

		// Throw slots stay hidden until a card lands in them.
		Ai_1_hand.SetActive(false);
		Ai_2_hand.SetActive(false);
		User_hand.SetActive(false);

		CurrentSetWinnerDialog.SetActive(false);

		// The chip label is first filled from the saved chips, then overwritten with the user
		// object's own chips when a user exists.
		chipAmount.text = GameManager.instance.GetPlayerChips().ToString();

		if (GameManager.instance.user != null)
		{
			playerNameText.text = GameManager.instance.user.name;
			SetPlayerProfilePicture(GameManager.instance.user.avatar);
			chipAmount.text = GameManager.instance.user.chips.ToString();
		}

		if (setNumber != null)
		{
			setNumber.SetText("Set : " + GameManager.instance.Set);
			TransitionHelper.TransitionIn(setNumber.transform.parent.gameObject);
		}

		if (GameManager.instance.ai1 != null)
		{
			ai_1_nameText.text = GameManager.instance.ai1.name;
			SetAI_1_ProfilePicture(GameManager.instance.ai1.avatar);
		}
		if (GameManager.instance.ai2 != null)
		{
			ai_2_nameText.text = GameManager.instance.ai2.name;
			SetAI_2_ProfilePicture(GameManager.instance.ai2.avatar);
		}

		// Integer division: 17 cards give 5 hands and 9 cards give 3.
		maxHands = GameManager.numberOfCardInGame / 3;
		currentHandIndex = 0;
		HasUserCardSetToDestruction = false;

		// Image slots past the number of cards in play are hidden and then dropped from the lists,
		// so Arrange only fans the dealt cards.
		for (int i = GameManager.numberOfCardInGame; i < ai_1_cards.Count; i++)
		{
			ai_1_cards[i].gameObject.SetActive(false);
		}

		for (int i = GameManager.numberOfCardInGame; i < ai_2_cards.Count; i++)
		{
			ai_2_cards[i].gameObject.SetActive(false);
		}

		ai_1_cards = ai_1_cards.FindAll(x => x.gameObject.activeInHierarchy);
		ai_2_cards = ai_2_cards.FindAll(x => x.gameObject.activeInHierarchy);

		Arrange(ai_1_cards);
		Arrange(ai_2_cards);

		// Sorting by ascending hand type, then descending weight, puts the strongest hands first,
		// because the game treats the lower type value as stronger. OnRaisedHandClicked reads this
		// list by currentHandIndex, and DisplayUserHands sorts by the same key, so slot i shows
		// hand i.
		GameManager.instance.user.finalHand = GameManager.instance.user.finalHand.OrderBy(x => (int)x.typeOfHand).ThenByDescending(x => x.GetHandWeight()).ToList();

		// This is the user's finalHand list object itself until DisplayUserHands replaces it with
		// a sorted copy.
		FinalHandsList = GameManager.instance.user.finalHand;

		if (GameManager.numberOfCardInGame != 17)
		{
			ArrangeUserHandsFor9Card();
		}

		DisplayUserHands();

		// Set counters restart at zero here, while table points on the Player objects carry over
		// between sets.
		ai1HandPointForSet = 0;
		ai2HandPointForSet = 0;
		userHandPointForSet = 0;
		ai1HandBonusPointForSet = 0;
		ai2HandBonusPointForSet = 0;
		userHandBonusPointForSet = 0;

		DisplayTablePoints();
		DisplaySetPoints();

		// Shows the dealer marker on the seat that matches the dealer. If no seat matches, the
		// markers keep whatever state the scene gave them.
		if (GameManager.instance.Dealer == GameManager.instance.ai1)
		{
			user_dealerImage.SetActive(false);
			ai_1_dealerImage.SetActive(true);
			ai_2_dealerImage.SetActive(false);
		}
		else if (GameManager.instance.Dealer == GameManager.instance.ai2)
		{
			user_dealerImage.SetActive(false);
			ai_1_dealerImage.SetActive(false);
			ai_2_dealerImage.SetActive(true);
		}
		else if (GameManager.instance.Dealer == GameManager.instance.user)
		{
			user_dealerImage.SetActive(true);
			ai_1_dealerImage.SetActive(false);
			ai_2_dealerImage.SetActive(false);
		}


		// The first turn starts after 1.5 seconds and goes to the seat left of the dealer: ai1
		// leads to ai2, ai2 to the user, and anyone else to ai1.
		StartCoroutine(WaitAndSetTurn(1.5f));
	}


	IEnumerator WaitAndSetTurn(float time)
	{
		yield return new WaitForSeconds(time);
		SetTurn(GetPlayerLeft(GameManager.instance.Dealer));
	}


	/// <summary>
	/// Keeps the current avatar when no sprite is given; the two AI versions below do the same.
	/// </summary>
	public void SetPlayerProfilePicture(Sprite profilePic)
	{
		if (profilePic != null)
		{
			playerAvatar.sprite = profilePic;
		}

	}

	public void SetAI_1_ProfilePicture(Sprite profilePic)
	{
		if (profilePic != null)
		{
			ai_1_avatar.sprite = profilePic;
		}

	}

	public void SetAI_2_ProfilePicture(Sprite profilePic)
	{
		if (profilePic != null)
		{
			ai_2_avatar.sprite = profilePic;
		}

	}



	/// <summary>
	/// Locks every user hand button during an AI turn, so no user hand can be thrown out of turn.
	/// </summary>
	void DisableHandInteraction()
	{
		if (User_Hands != null && User_Hands.Count > 0)
		{
			for (int i = 0; i < User_Hands.Count; i++)
			{
				if (User_Hands[i] != null)
				{
					User_Hands[i].GetComponent<Button>().interactable = false;
				}
			}
		}
	}

	/// <summary>
	/// Fans a list of card images across 160 degrees around the middle card. The step is 160
	/// divided by the count (integer division), and card i turns by (count/2 − i) × step. With 9
	/// cards the step is 17, so card 0 turns 68°, card 4 stays at 0° and card 8 turns −68°. An
	/// empty list only triggers the asset unload.
	/// </summary>
	void Arrange(List<Image> items)
	{
		if (items.Count > 0)
		{
			int mid = items.Count / 2;
			int angleParCard = 160;

			int angleParCardLayout = angleParCard / items.Count;

			for (int i = 0; i < items.Count; i++)
			{
				Image currentItem = items[i];

				int index = items.IndexOf(currentItem);

				int angle = index != mid ? (mid - index) * angleParCardLayout : 0;


				currentItem.gameObject.transform.localRotation = Quaternion.Euler(0, 0, angle);
			}
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Repacks the user's hand slots when there are 3 hands. Slots from index 3 on are hidden. Slot
	/// 0 moves halfway between the old slots 0 and 1, slot 1 takes slot 2's place, and slot 2 moves
	/// halfway between slots 3 and 4 at slot 3's height. Slots 0 to 4 are read, so at least five
	/// slots must exist. Example: x0 = −400 and x1 = −200 put slot 0 at −300.
	/// </summary>
	void ArrangeUserHandsFor9Card()
	{
		if (User_Hands.Count > maxHands && maxHands == 3)
		{
			for (int i = maxHands; i < User_Hands.Count; i++)
			{
				User_Hands[i].SetActive(false);
			}

			Vector2 pos1 = User_Hands[1].GetComponent<RectTransform>().anchoredPosition;
			pos1.x -= ((User_Hands[1].GetComponent<RectTransform>().anchoredPosition.x - User_Hands[0].GetComponent<RectTransform>().anchoredPosition.x) / 2);
			User_Hands[0].GetComponent<RectTransform>().anchoredPosition = pos1;
			User_Hands[1].GetComponent<RectTransform>().anchoredPosition = User_Hands[2].GetComponent<RectTransform>().anchoredPosition;

			Vector2 pos3 = User_Hands[3].GetComponent<RectTransform>().anchoredPosition;
			pos3.x += ((User_Hands[4].GetComponent<RectTransform>().anchoredPosition.x - User_Hands[3].GetComponent<RectTransform>().anchoredPosition.x) / 2);
			User_Hands[2].GetComponent<RectTransform>().anchoredPosition = pos3;
		}
	}

	/// <summary>
	/// Plays an AI seat's throw. It takes that AI's hand at currentHandIndex, records it in the
	/// next free handThrows entry, and flies three card images from the AI's fan to that AI's throw
	/// slot. The user's seat returns at once, and nothing happens once every hand of the set has
	/// been played.
	/// </summary>
	void EliminateHandCards(Player player)
	{
		if (player == GameManager.instance.user)
		{
			return;
		}

		if (currentHandIndex < maxHands)
		{
			Hand hand = null;
			GameObject hand_obj = null;


			if (player == GameManager.instance.ai1)
			{
				aiCards = ai_1_cards;

				hand = GameManager.instance.ai1.finalHand[currentHandIndex];

				hand_obj = Ai_1_hand;
			}
			else if (player == GameManager.instance.ai2)
			{
				aiCards = ai_2_cards;
				hand = GameManager.instance.ai2.finalHand[currentHandIndex];

				hand_obj = Ai_2_hand;
			}

			// The first thrower of a round allocates the array; the chain of null checks then
			// fills the entries in throw order.
			if (handThrows == null) { handThrows = new Hand[3]; }


			if (handThrows[0] == null) { handThrows[0] = hand; } else if (handThrows[1] == null) { handThrows[1] = hand; } else if (handThrows[2] == null) { handThrows[2] = hand; }




			// Cards are only thrown while the remaining fan holds a positive multiple of three,
			// for example 9, then 6, then 3 in the 9-card game.
			if (aiCards.Count > 0 && aiCards.Count % 3 == 0)
			{
				for (int i = 0; i < 3; i++)
				{
					if (disabled_Ai_Cards == null) { disabled_Ai_Cards = new List<Image>(); }

					// This is always the front card, because it is removed at the end of each
					// pass. Its face sprite is loaded from Resources by the card's text form, and
					// the fan is re-spread after each removal.
					disabled_Ai_Cards.Add(aiCards[0]);
					aiCards[0].GetComponent<Image>().sprite = Resources.Load("Cards/" + hand.handCards[i].ToString(), typeof(Sprite)) as Sprite;
					StartCoroutine(moveAICard(aiCards[0].transform, hand_obj.transform.GetChild(i), 1, player, i, hand));

					aiCards.RemoveAt(0);
					Arrange(aiCards);
				}
			}
		}
	}


	/// <summary>
	/// Flies one AI card to its table slot over time seconds. Position is lerped from the current
	/// position each frame, so the card eases in. Rotation reaches the slot's rotation halfway
	/// through, because Slerp clamps t*2 at 1. After landing and a 0.3 s pause, the slot shows the
	/// card's sprite and the flying card is hidden, ready for HighLightWinner. Only the coroutine
	/// for the third card (index 2) moves the game on.
	/// </summary>
	IEnumerator moveAICard(Transform origin, Transform destination, float time, Player player, int index, Hand hand)
	{
		float t = 0;
		while (t < 1)
		{
			t += Time.deltaTime / time;
			origin.transform.rotation = Quaternion.Slerp(Quaternion.Euler(Vector3.zero), destination.rotation, t * 2);
			origin.transform.position = Vector3.Lerp(origin.position, destination.position, t);
			yield return null;
		}

		if (index == 2)
		{
			SoundManager.instance.PlaceHandSound();
		}

		yield return new WaitForSeconds(0.3f);

		// Skips the copy when either transform was destroyed during the flight.
		if (destination != null && origin != null)
		{
			destination.transform.parent.gameObject.SetActive(true);
			destination.GetComponent<Image>().sprite = origin.GetComponent<Image>().sprite;
			origin.gameObject.SetActive(false);
		}

		if (index == 2)
		{
			// Three recorded throws end the round, while fewer pass the turn on. handThrows is
			// reset so the next round starts empty.
			if (handThrows != null && handThrows[0] != null && handThrows[1] != null && handThrows[2] != null && currentHandIndex < maxHands)
			{
				ShowCurrentHandResult(handThrows[0], handThrows[1], handThrows[2], player);
				handThrows = null;
			}
			else
			{
				SetNextPlayer(player);
			}
		}
	}

	/// <summary>
	/// With no pending round winner, play passes ai1 → ai2 → user → ai1. When a round winner is
	/// pending, only a call for that same player does anything: it gives that player the lead and
	/// clears the pending winner. Calls for anyone else do nothing.
	/// </summary>
	void SetNextPlayer(Player player)
	{
		if (currentWinnerOfTheHand == null)
		{
			if (player == GameManager.instance.ai1)
			{
				SetTurn(GameManager.instance.ai2);
			}
			else if (player == GameManager.instance.ai2)
			{
				SetTurn(GameManager.instance.user);
			}
			else if (player == GameManager.instance.user)
			{
				SetTurn(GameManager.instance.ai1);
			}
		}
		else if (currentWinnerOfTheHand == player)
		{
			SetTurn(player);
			currentWinnerOfTheHand = null;
		}
	}

	/// <summary>
	/// Starts a player's throw. AIs throw automatically with the user's buttons locked, while the
	/// user gets the current hand raised. A player that matches no seat is ignored.
	/// </summary>
	void SetTurn(Player player)
	{
		if (player == GameManager.instance.ai1)
		{
			EliminateHandCards(player);
			DisableHandInteraction();
		}
		else if (player == GameManager.instance.ai2)
		{
			EliminateHandCards(player);
			DisableHandInteraction();
		}
		else if (player == GameManager.instance.user)
		{
			RaiseHand(currentHandIndex);
		}
	}

	/// <summary>
	/// Hides the user's throw slot, then raises the slot for the current hand to y = −25 and
	/// enables its button and animator. It does nothing once the index reaches maxHands, which is
	/// how the last SetTurn of a set ends quietly.
	/// </summary>
	void RaiseHand(int index)
	{
		User_hand.SetActive(false);


		if (index < maxHands)
		{
			Vibration.Vibrate(90);
			if (User_Hands[index] != null)
			{
				Vector2 temp = User_Hands[index].GetComponent<RectTransform>().anchoredPosition;

				temp.y = -25;

				User_Hands[index].GetComponent<RectTransform>().anchoredPosition = temp;

				User_Hands[index].GetComponent<Button>().interactable = true;

				User_Hands[index].GetComponent<Animator>().enabled = true;
			}

		}
	}

	/// <summary>
	/// Receives the raised slot when the user throws it. The animator is stopped and the button
	/// disabled so the hand can't be thrown twice, and the slot's own image is made fully
	/// transparent. The hand at currentHandIndex of the user's sorted finalHand is then recorded in
	/// the next free throw entry.
	/// </summary>
	public void OnRaisedHandClicked(GameObject currentUserHandSelected)
	{
		currentUserHandSelected.GetComponent<Animator>().enabled = false;
		currentUserHandSelected.GetComponent<Image>().color = new Color32(245, 174, 61, 0);
		currentUserHandSelected.GetComponent<Button>().interactable = false;

		if (handThrows == null) { handThrows = new Hand[3]; }
		Hand hand = GameManager.instance.user.finalHand[currentHandIndex];
		if (handThrows[0] == null) { handThrows[0] = hand; } else if (handThrows[1] == null) { handThrows[1] = hand; } else if (handThrows[2] == null) { handThrows[2] = hand; }


		// Kept so HighLightWinner can fly this slot to the round winner.
		disable_User_Hand = currentUserHandSelected;
		StartCoroutine(moveUserCard(currentUserHandSelected.transform, User_hand.transform, 1));
	}

	/// <summary>
	/// Moves the user's whole hand slot onto the user's throw slot, copies its three card sprites
	/// there and hides the original. After one second it either scores the round or passes the
	/// turn, the same way the end of moveAICard does.
	/// </summary>
	IEnumerator moveUserCard(Transform origin, Transform destination, float time)
	{
		float t = 0;

		while (t < 1)
		{
			t += Time.deltaTime / time;
			origin.transform.position = Vector3.Lerp(origin.position, destination.position, t);
			origin.transform.rotation = Quaternion.Lerp(Quaternion.Euler(Vector3.zero), destination.rotation, t * 2);
			yield return null;
		}

		SoundManager.instance.PlaceHandSound();

		if (destination != null && origin != null)
		{
			for (int i = 0; i < 3; i++)
			{
				destination.transform.GetChild(i).GetComponent<Image>().sprite = origin.transform.GetChild(i).GetComponent<Image>().sprite;
			}
			destination.gameObject.SetActive(true);
			origin.gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(1f);

		if (handThrows[0] != null && handThrows[1] != null && handThrows[2] != null && currentHandIndex < maxHands)
		{
			ShowCurrentHandResult(handThrows[0], handThrows[1], handThrows[2], GameManager.instance.user);
			handThrows = null;
		}
		else
		{
			SetNextPlayer(GameManager.instance.user);
		}
	}

	/// <summary>
	/// Seat order used throughout: ai1's left is ai2, ai2's left is the user, and anyone else's
	/// left is ai1; GetPlayerRight goes the other way. From the third thrower of a round, left is
	/// the first thrower and right is the second.
	/// </summary>
	Player GetPlayerLeft(Player PreviousWinner)
	{
		if (PreviousWinner == GameManager.instance.ai1)
		{
			return GameManager.instance.ai2;
		}
		else if (PreviousWinner == GameManager.instance.ai2)
		{
			return GameManager.instance.user;
		}
		else
		{
			return GameManager.instance.ai1;
		}
	}

	Player GetPlayerRight(Player PreviousWinner)
	{
		if (PreviousWinner == GameManager.instance.ai1)
		{
			return GameManager.instance.user;
		}
		else if (PreviousWinner == GameManager.instance.ai2)
		{
			return GameManager.instance.ai1;
		}
		else
		{
			return GameManager.instance.ai2;
		}
	}

	/// <summary>
	/// Compares two hands of the same Flush, PairOfTwos or HighCards type by weight; on equal
	/// weight it picks SecondThrow, so ties go to the later thrower. It returns null when the types
	/// differ or are any other type, and callers only pass matching hands of these three types.
	/// </summary>
	Hand GetWinningHand(Hand FirstThrow, Hand SecondThrow)
	{
		Hand Winner = null;

		if (FirstThrow.typeOfHand == SecondThrow.typeOfHand)
		{
			HandType handType = SecondThrow.typeOfHand;
			if (handType == HandType.Flush || handType == HandType.PairOfTwos || handType == HandType.HighCards)
			{

				if (FirstThrow.GetHandWeight() > SecondThrow.GetHandWeight())
				{
					Winner = FirstThrow;
				}
				else if (SecondThrow.GetHandWeight() > FirstThrow.GetHandWeight())
				{
					Winner = SecondThrow;
				}
				else if (SecondThrow.GetHandWeight() == FirstThrow.GetHandWeight())
				{
					Winner = SecondThrow;
				}

				if (Winner != null)
				{
					return Winner;
				}
				else
				{
					return SecondThrow;
				}
			}
		}
		return Winner;
	}


	/// <summary>
	/// Decides a round from the three throws: FirstThrow is the seat left of currentPlayer,
	/// SecondThrow the seat right of it, and ThirdThrow currentPlayer. A lower type value wins
	/// outright. Players sharing the best type are compared by weight, and equal weights go to the
	/// later thrower. Example: types 3, 3, 1 let the third thrower win; if the first two share the
	/// best type with weights 9 and 9, the second thrower wins.
	/// </summary>
	void ShowCurrentHandResult(Hand FirstThrow, Hand SecondThrow, Hand ThirdThrow, Player currentPlayer)
	{
		Player Winner = null;

		/***1111***/
		if (IsSameTypeOfHand(FirstThrow, SecondThrow) && IsSameTypeOfHand(SecondThrow, ThirdThrow))
		{
			Winner = GetWinnerFromSameTypeofHands(FirstThrow, SecondThrow, ThirdThrow, currentPlayer);
		}
		/***1122 and 1212 and 1221***/
		else if (IsSameTypeOfHand(FirstThrow, SecondThrow) && !IsSameTypeOfHand(SecondThrow, ThirdThrow))
		{
			// First and second match and third differs. The third thrower wins if it has the
			// stronger type; otherwise first and second are compared, and a tie in weight goes to
			// the second.
			HandType higherTypeOfHand = GetHigherType(FirstThrow.typeOfHand, ThirdThrow.typeOfHand);

			if (ThirdThrow.typeOfHand == higherTypeOfHand)
			{
				Winner = currentPlayer;
			}
			else if (FirstThrow.typeOfHand != HandType.Flush && FirstThrow.typeOfHand != HandType.PairOfTwos && FirstThrow.typeOfHand != HandType.HighCards)
			{
				if (FirstThrow.GetHandWeight() > SecondThrow.GetHandWeight())
				{
					Winner = GetPlayerLeft(currentPlayer);
				}
				else if (FirstThrow.GetHandWeight() <= SecondThrow.GetHandWeight())
				{
					Winner = GetPlayerRight(currentPlayer);
				}
			}
			else
			{
				Hand win = GetWinningHand(FirstThrow, SecondThrow);

				if (win == FirstThrow)
				{
					Winner = GetPlayerLeft(currentPlayer);
				}
				else
				{
					Winner = GetPlayerRight(currentPlayer);
				}
			}



		}
		/***2211 and 2121 and 2112***/
		else if (!IsSameTypeOfHand(FirstThrow, SecondThrow) && IsSameTypeOfHand(SecondThrow, ThirdThrow))
		{
			// First differs and second and third match. The first thrower wins if it has the
			// stronger type; otherwise the matching pair is compared with ties to the later one.
			// Comparing first with third here works because third shares second's type.
			HandType higherTypeOfHand = GetHigherType(FirstThrow.typeOfHand, ThirdThrow.typeOfHand);

			if (FirstThrow.typeOfHand == higherTypeOfHand)
			{
				Winner = GetPlayerLeft(currentPlayer);
			}
			else if (SecondThrow.typeOfHand != HandType.Flush && SecondThrow.typeOfHand != HandType.PairOfTwos && SecondThrow.typeOfHand != HandType.HighCards)
			{
				if (SecondThrow.GetHandWeight() > ThirdThrow.GetHandWeight())
				{
					Winner = GetPlayerRight(currentPlayer);
				}
				else if (SecondThrow.GetHandWeight() <= ThirdThrow.GetHandWeight())
				{
					Winner = currentPlayer;
				}
			}
			else
			{
				Hand win = GetWinningHand(SecondThrow, ThirdThrow);

				if (win == SecondThrow)
				{
					Winner = GetPlayerRight(currentPlayer);
				}
				else
				{
					Winner = currentPlayer;
				}
			}
		}
		/***1212***/
		else if (!IsSameTypeOfHand(FirstThrow, SecondThrow) && IsSameTypeOfHand(FirstThrow, ThirdThrow))
		{
			// First and third match and second differs. A stronger second type wins for the seat
			// on the right; otherwise first and third are compared, with ties going to the third
			// thrower.
			HandType higherTypeOfHand = (HandType)Mathf.Min((int)FirstThrow.typeOfHand, (int)SecondThrow.typeOfHand);

			if (SecondThrow.typeOfHand == higherTypeOfHand)
			{
				Winner = GetPlayerRight(currentPlayer);
			}
			else if (FirstThrow.typeOfHand != HandType.Flush && FirstThrow.typeOfHand != HandType.PairOfTwos && FirstThrow.typeOfHand != HandType.HighCards)
			{
				if (FirstThrow.GetHandWeight() > ThirdThrow.GetHandWeight())
				{
					Winner = GetPlayerLeft(currentPlayer);
				}
				else if (FirstThrow.GetHandWeight() <= ThirdThrow.GetHandWeight())
				{
					Winner = currentPlayer;
				}
			}
			else
			{
				Hand win = GetWinningHand(FirstThrow, ThirdThrow);

				if (win == FirstThrow)
				{
					Winner = GetPlayerLeft(currentPlayer);
				}
				else
				{
					Winner = currentPlayer;
				}
			}
		}
		/***1233***/
		else if (!IsSameTypeOfHand(FirstThrow, SecondThrow) && !IsSameTypeOfHand(SecondThrow, ThirdThrow))
		{
			// All three types differ, so the smallest type value alone decides the winner.
			HandType higherTypeOfHand = (HandType)Mathf.Min((int)FirstThrow.typeOfHand, (int)SecondThrow.typeOfHand, (int)ThirdThrow.typeOfHand);

			if (FirstThrow.typeOfHand == higherTypeOfHand)
			{
				Winner = GetPlayerLeft(currentPlayer);
			}
			else if (SecondThrow.typeOfHand == higherTypeOfHand)
			{
				Winner = GetPlayerRight(currentPlayer);
			}
			else if (ThirdThrow.typeOfHand == higherTypeOfHand)
			{
				Winner = currentPlayer;
			}
		}
		// Stored for SetNextPlayer so the winner leads the next round.
		currentWinnerOfTheHand = Winner;
		SetWinnerData(Winner);
	}

	/// <summary>
	/// Gives the round winner one table point and one set point, and plays the user's win sound or
	/// the loss sound. It then checks the four-card bonus and starts the end-of-round animation.
	/// </summary>
	private void SetWinnerData(Player CurrentWinner)
	{
		if (CurrentWinner == GameManager.instance.user)
		{
			SoundManager.instance.HandWinSound();
			GameManager.instance.user.currentTablePoints += 1;
			userHandPointForSet += 1;
		}
		else if (CurrentWinner == GameManager.instance.ai1)
		{
			SoundManager.instance.HandLostSound();
			GameManager.instance.ai1.currentTablePoints += 1;
			ai1HandPointForSet += 1;
		}
		else if (CurrentWinner == GameManager.instance.ai2)
		{
			SoundManager.instance.HandLostSound();
			GameManager.instance.ai2.currentTablePoints += 1;
			ai2HandPointForSet += 1;
		}

		CheckForFourCardBonus(CurrentWinner);
		HighLightWinner(currentHandIndex, CurrentWinner);
	}

	/// <summary>
	/// Runs once per set. It appends the set's hand points to each player's history, plus the bonus
	/// as a separate entry in the 17-card game, so each set adds one entry per player in the 9-card
	/// game and two in the 17-card game. It then adds the set total to totalPoints and saves it
	/// through GameManager.
	/// </summary>
	private void SetTableData()
	{
		int ai1 = ai1HandPointForSet;
		int ai2 = ai2HandPointForSet;
		int user = userHandPointForSet;

		GameManager.instance.ai_1_points_till_now.Add(ai1HandPointForSet);
		GameManager.instance.ai_2_points_till_now.Add(ai2HandPointForSet);
		GameManager.instance.user_points_till_now.Add(userHandPointForSet);

		if (GameManager.numberOfCardInGame == 17)
		{
			ai1 += ai1HandBonusPointForSet;
			ai2 += ai2HandBonusPointForSet;
			user += userHandBonusPointForSet;

			GameManager.instance.ai_1_points_till_now.Add(ai1HandBonusPointForSet);
			GameManager.instance.ai_2_points_till_now.Add(ai2HandBonusPointForSet);
			GameManager.instance.user_points_till_now.Add(userHandBonusPointForSet);
		}

		GameManager.instance.ai1.totalPoints += ai1;
		GameManager.instance.ai2.totalPoints += ai2;
		GameManager.instance.user.totalPoints += user;

		GameManager.instance.SetAi1Points(GameManager.instance.ai1.totalPoints);
		GameManager.instance.SetAi2Points(GameManager.instance.ai2.totalPoints);
		GameManager.instance.SetPlayerPoints(GameManager.instance.user.totalPoints);
	}


	/// <summary>
	/// Lights up the winner's score board and hides the throw slots. It then flies every live AI
	/// card of this set, plus the user's thrown slot, to the winner's destruction point.
	/// </summary>
	void HighLightWinner(int currentHand, Player player)
	{
		Image characterImg = null;
		if (player == GameManager.instance.ai1)
		{
			characterImg = Ai_1_Bg_Board;
			destructionPoint = AI_1_DestructionPoint;
		}
		else if (player == GameManager.instance.ai2)
		{
			characterImg = Ai_2_Bg_Board;
			destructionPoint = AI_2_DestructionPoint;
		}
		else if (player == GameManager.instance.user)
		{
			characterImg = User_Bg_Board;
			destructionPoint = User_DestructionPoint;
		}


		characterImg.sprite = Glow_Bg_Board;

		Ai_1_hand.SetActive(false);
		Ai_2_hand.SetActive(false);
		User_hand.SetActive(false);

		for (int i = 0; i < disabled_Ai_Cards.Count; i++)
		{
			Image card = disabled_Ai_Cards[i];

			if (card != null)
			{
				card.gameObject.SetActive(true);
				StartCoroutine(moveCard(card.transform, destructionPoint.transform, 1, player));
			}
		}

		// Raised before the flights start. The first moveCard to land consumes it, so the
		// end-of-round steps run once even though several cards are flying.
		HasUserCardSetToDestruction = true;

		if (disable_User_Hand != null && destructionPoint != null)
		{
			StartCoroutine(moveCard(disable_User_Hand.transform, destructionPoint.transform, 1, player));
		}
	}


	/// <summary>
	/// Flies one card to the winner and destroys it. The coroutine that finds
	/// HasUserCardSetToDestruction set refreshes the score labels and advances to the next hand
	/// with the round winner leading. On the set's last hand it also applies the all-hands bonus
	/// (17-card game only), stores the set scores, and then either starts the next set or settles
	/// the table.
	/// </summary>
	IEnumerator moveCard(Transform origin, Transform destination, float time, Player player)
	{
		float t = 0;

		while (t < 1)
		{
			t += Time.deltaTime / time;
			origin.transform.rotation = Quaternion.Slerp(Quaternion.Euler(Vector3.zero), destination.rotation, t * 2);
			origin.transform.position = Vector3.Lerp(origin.position, destination.position, t);
			yield return null;
		}

		Destroy(origin.gameObject);

		if (HasUserCardSetToDestruction)
		{
			DisplayTablePoints();
			DisplaySetPoints();
			// The index is raised before IsFinalHand is checked. On the last hand, the winner's
			// SetTurn finds the index at maxHands and does nothing.
			SetCurrentHandIndex();
			HasUserCardSetToDestruction = false;

			if (IsFinalHand())
			{
				if (GameManager.numberOfCardInGame == 17)
				{
					CheckForAllHandBonus();
				}

				SetTableData();

				// Next set: the dealer marker passes one seat to the left, and the set result
				// dialog follows the ad step.
				if (!HasAnyTableWinner())
				{
					GameManager.instance.Set += 1;
					GameManager.instance.Dealer = GetPlayerLeft(GameManager.instance.Dealer);
					ShowAd();
				}
				else
				{
					ShowTableWinner();
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Shows a loaded interstitial when ads are on, then the set result dialog. The finally block
	/// runs on every path, including after Show. It drops the interstitial, asks GoogleAd for a new
	/// one, and schedules DisplayCurrentSetWinner in one second unless the dialog is already
	/// showing or a call is pending. Without ads, or without an interstitial, the dialog is
	/// scheduled directly.
	/// </summary>
	void ShowAd()
	{
		if (GameManager.instance.ShowAds())
		{
			Debug.LogWarning("1");
			interstitial = FindObjectOfType<GoogleAd>().interstitial;
			if (interstitial != null)
			{
				Debug.LogWarning("2");
				try
				{
					if (interstitial.IsLoaded())
					{
						interstitial.OnAdClosed += OnAdClosed;
						interstitial.Show();
						Debug.LogWarning("3");
					}
					else
					{
						Debug.LogWarning("4");
						// This 0.1 s call is already pending when the finally block checks
						// IsInvoking, so the dialog is not scheduled twice.
						Invoke("DisplayCurrentSetWinner", 0.1f);
					}
				}
				finally
				{
					Debug.LogWarning("5");
					interstitial.Destroy();
					FindObjectOfType<GoogleAd>().RequestInterstitial();

					if (!CurrentSetWinnerDialog.activeInHierarchy && !IsInvoking("DisplayCurrentSetWinner"))
					{
						Debug.LogWarning("6");
						Invoke("DisplayCurrentSetWinner", 1f);
					}
				}
			}
			else
				Invoke("DisplayCurrentSetWinner", 1f);
		}
		else
			Invoke("DisplayCurrentSetWinner", 1f);
	}


	/// <summary>
	/// Unsubscribes itself so a later interstitial won't call it again, then schedules the set
	/// result dialog.
	/// </summary>
	void OnAdClosed(object sender, System.EventArgs args)
	{
		interstitial.OnAdClosed -= OnAdClosed;
		Invoke("DisplayCurrentSetWinner", 1f);
	}

	/// <summary>
	/// Advances to the next hand and gives the turn to the stored round winner through
	/// SetNextPlayer.
	/// </summary>
	void SetCurrentHandIndex()
	{
		currentHandIndex += 1;
		SetNextPlayer(currentWinnerOfTheHand);
	}

	/// <summary>
	/// Returns whichever type has the smaller underlying value, which the game treats as the
	/// stronger type. Despite the parameter names, it works for any two types.
	/// </summary>
	HandType GetHigherType(HandType FirstThrow, HandType ThirdThrow)
	{
		return (HandType)Mathf.Min((int)FirstThrow, (int)ThirdThrow);
	}

	bool IsSameTypeOfHand(Hand FirstThrow, Hand SecondThrow)
	{
		if (FirstThrow.typeOfHand == SecondThrow.typeOfHand)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Picks the winner when all three throws share a type. PreviousWinner is the third thrower,
	/// and the seats left and right of it threw first and second.
	/// </summary>
	Player GetWinnerFromSameTypeofHands(Hand FirstThrow, Hand SecondThrow, Hand ThirdThrow, Player PreviousWinner)
	{
		HandType handType = FirstThrow.typeOfHand;

		if (FirstThrow.typeOfHand == SecondThrow.typeOfHand && SecondThrow.typeOfHand == ThirdThrow.typeOfHand)
		{
			handType = FirstThrow.typeOfHand;
		}

		// For types other than Flush, PairOfTwos and HighCards, the highest weight wins and ties
		// go to the later of the tied throws. Weights 7, 7, 5 give the second thrower; 5, 7, 7 and
		// 7, 7, 7 give the third.
		if (handType != HandType.Flush && handType != HandType.PairOfTwos && handType != HandType.HighCards)
		{
			Player PlayerLeft = GetPlayerLeft(PreviousWinner);
			Player PlayerRight = GetPlayerRight(PreviousWinner);

			int maxWeight = Mathf.Max(FirstThrow.GetHandWeight(), SecondThrow.GetHandWeight(), ThirdThrow.GetHandWeight());

			if (maxWeight == FirstThrow.GetHandWeight() && maxWeight == SecondThrow.GetHandWeight() && maxWeight == ThirdThrow.GetHandWeight())
			{
				return PreviousWinner;
			}
			else if (maxWeight == FirstThrow.GetHandWeight() && maxWeight == SecondThrow.GetHandWeight())
			{
				return PlayerRight;
			}
			else if (maxWeight == FirstThrow.GetHandWeight() && maxWeight == ThirdThrow.GetHandWeight())
			{
				return PreviousWinner;
			}
			else if (maxWeight == SecondThrow.GetHandWeight() && maxWeight == ThirdThrow.GetHandWeight())
			{
				return PreviousWinner;
			}
			else if (maxWeight == FirstThrow.GetHandWeight())
			{
				return PlayerLeft;

			}
			else if (maxWeight == SecondThrow.GetHandWeight())
			{
				return PlayerRight;

			}
			else if (maxWeight == ThirdThrow.GetHandWeight())
			{
				return PreviousWinner;

			}
			else
			{
				return null;
			}
		}
		else
		{
			// For these three types the hands are reduced pairwise: first against second, then the
			// survivor against third, with ties again going to the later hand.
			Hand WinHand = GetWinningHand(FirstThrow, SecondThrow);
			WinHand = GetWinningHand(WinHand, ThirdThrow);

			Player PlayerLeft = GetPlayerLeft(PreviousWinner);
			Player PlayerRight = GetPlayerRight(PreviousWinner);

			if (WinHand == FirstThrow)
			{
				return PlayerLeft;
			}
			else if (WinHand == SecondThrow)
			{
				return PlayerRight;
			}
			else
			{
				return PreviousWinner;
			}
		}
	}

	/// <summary>
	/// True once currentHandIndex has been advanced past the last hand of the set.
	/// </summary>
	bool IsFinalHand()
	{
		if (currentHandIndex == maxHands)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Hides slots beyond maxHands and keeps only the active slots. Only when exactly maxHands
	/// remain does it show each hand's three card faces, in the order the user will throw them.
	/// </summary>
	void DisplayUserHands()
	{
		if (User_Hands.Count > maxHands)
		{
			for (int i = maxHands; i < User_Hands.Count; i++)
			{
				User_Hands[i].SetActive(false);
			}
		}

		// FindAll builds a new list of only the active slots, so later indexes into User_Hands
		// line up with hand indexes.
		User_Hands = User_Hands.FindAll(x => x.activeInHierarchy);

		if (User_Hands != null && User_Hands.Count == maxHands)
		{
			FinalHandsList = FinalHandsList.OrderBy(x => (int)x.typeOfHand).ThenByDescending(x => x.GetHandWeight()).ToList();

			// A six-hand list loses its last, weakest-sorted hand, so the count can match the five
			// hands of the 17-card game.
			if (FinalHandsList.Count == 6)
			{
				FinalHandsList.Remove(FinalHandsList.Last());
			}

			if (FinalHandsList.Count == maxHands)
			{
				for (int i = 0; i < FinalHandsList.Count; i++)
				{
					Sprite sprite = Resources.Load("Cards/" + FinalHandsList[i].handCards[0].ToString(), typeof(Sprite)) as Sprite;
					User_Hands[i].transform.GetChild(0).GetComponent<Image>().sprite = sprite;

					sprite = Resources.Load("Cards/" + FinalHandsList[i].handCards[1].ToString(), typeof(Sprite)) as Sprite;
					User_Hands[i].transform.GetChild(1).GetComponent<Image>().sprite = sprite;

					sprite = Resources.Load("Cards/" + FinalHandsList[i].handCards[2].ToString(), typeof(Sprite)) as Sprite;
					User_Hands[i].transform.GetChild(2).GetComponent<Image>().sprite = sprite;
				}
			}
		}
	}

	/// <summary>
	/// Sets the face sprites of an AI's card fan from its hands, in the same strongest-first order.
	/// Each loop pass fills three consecutive images for one hand: the body advances i twice and
	/// the for loop once, so the fan is read in groups of three.
	/// </summary>
	void DisplayAICards(Player player)
	{
		if (player == GameManager.instance.user)
		{
			return;
		}

		List<Hand> unSortedHand = new List<Hand>();
		List<Image> displayCards = new List<Image>();


		if (player == GameManager.instance.ai1)
		{
			unSortedHand.AddRange(GameManager.instance.ai1.finalHand);
			displayCards.AddRange(ai_1_cards);
		}
		else if (player == GameManager.instance.ai2)
		{
			unSortedHand.AddRange(GameManager.instance.ai2.finalHand);
			displayCards.AddRange(ai_2_cards);
		}

		unSortedHand = unSortedHand.OrderBy(x => (int)x.typeOfHand).ThenByDescending(x => x.GetHandWeight()).ToList();


		if (unSortedHand.Count == 6)
		{
			unSortedHand.Remove(unSortedHand.Last());
		}

		int currentHand = 0;


		if (unSortedHand.Count == maxHands)
		{
			for (int i = 0; i < displayCards.Count; i++)
			{
				displayCards[i].sprite = Resources.Load("Cards/" + unSortedHand[currentHand].handCards[0].ToString(), typeof(Sprite)) as Sprite;
				i += 1;

				displayCards[i].sprite = Resources.Load("Cards/" + unSortedHand[currentHand].handCards[1].ToString(), typeof(Sprite)) as Sprite;
				i += 1;

				displayCards[i].sprite = Resources.Load("Cards/" + unSortedHand[currentHand].handCards[2].ToString(), typeof(Sprite)) as Sprite;
				currentHand += 1;

			}
		}

		unSortedHand.Clear();
		displayCards.Clear();

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Shows each player's table score against the target as "points/target", adding bonus points
	/// in the 17-card game.
	/// </summary>
	void DisplayTablePoints()
	{

		if (GameManager.instance.ai1.currentTablePoints >= 0)
		{
			int ai1 = GameManager.instance.ai1.currentTablePoints;

			if (GameManager.numberOfCardInGame == 17)
			{
				ai1 += GameManager.instance.ai1.currentTableBonusPoints;
			}

			Ai_1_Table_Points.text = ai1.ToString() + "/" + GameManager.instance.CurrentTablePoints.ToString();
		}

		if (GameManager.instance.ai2.currentTablePoints >= 0)
		{
			int ai2 = GameManager.instance.ai2.currentTablePoints;
			if (GameManager.numberOfCardInGame == 17)
			{
				ai2 += GameManager.instance.ai2.currentTableBonusPoints;
			}
			Ai_2_Table_Points.text = ai2.ToString() + "/" + GameManager.instance.CurrentTablePoints.ToString();
		}

		if (GameManager.instance.user.currentTablePoints >= 0)
		{
			int user = GameManager.instance.user.currentTablePoints;
			if (GameManager.numberOfCardInGame == 17)
			{
				user += GameManager.instance.user.currentTableBonusPoints;
			}
			User_Table_Points.text = user.ToString() + "/" + GameManager.instance.CurrentTablePoints.ToString();
		}
	}

	/// <summary>
	/// Shows set points including bonus. In the 9-card game the bonus counters stay zero, because
	/// bonuses are only awarded in the 17-card game.
	/// </summary>
	void DisplaySetPoints()
	{
		if (ai1HandPointForSet >= 0)
		{
			Ai_1_Current_Set_Points.text = (ai1HandPointForSet  + ai1HandBonusPointForSet).ToString();
		}

		if (GameManager.instance.ai2.currentTablePoints >= 0)
		{
			Ai_2_Current_Set_Points.text = (ai2HandPointForSet + ai2HandBonusPointForSet ).ToString();
		}

		if (GameManager.instance.user.currentTablePoints >= 0)
		{
			User_Current_Set_Points.text = (userHandPointForSet  + userHandBonusPointForSet).ToString();
		}
	}

	/// <summary>
	/// Fills the set result dialog with names, hand points, bonus points and their sums. On a
	/// three-way tie, the winner part of the text is empty.
	/// </summary>
	void DisplayCurrentSetWinner()
	{
		CurrentSetWinnerDialog.SetActive(true);
		SoundManager.instance.CurrentSetResultSound();

		CurrentSetWinnerDialog dialog = CurrentSetWinnerDialog.GetComponent<CurrentSetWinnerDialog>();

		dialog.SetWinningText(GetCurrentSetWinner() + " won the set");

		dialog.SetNames(GameManager.instance.user.name, GameManager.instance.ai1.name, GameManager.instance.ai2.name);

		dialog.SetCurrentSetPoints(userHandPointForSet.ToString(), ai1HandPointForSet.ToString(), ai2HandPointForSet.ToString());

		dialog.SetCurrentSetBonusPoints(userHandBonusPointForSet.ToString(), ai1HandBonusPointForSet.ToString(), ai2HandBonusPointForSet.ToString());

		int user = userHandPointForSet + userHandBonusPointForSet;
		int ai_1 = ai1HandPointForSet + ai1HandBonusPointForSet;
		int ai_2 = ai2HandPointForSet + ai2HandBonusPointForSet;

		dialog.SetCurrentSetTotalPoints(user.ToString(), ai_1.ToString(), ai_2.ToString());

	}

	/// <summary>
	/// Gives one bonus point, with a floating +1, to any player who won every hand of the set, for
	/// example 5 of 5 in the 17-card game. moveCard calls it before SetTableData, so the bonus is
	/// counted in the set's totals.
	/// </summary>
	void CheckForAllHandBonus()
	{
		if (GameManager.numberOfCardInGame == 17)
		{
			Vector3 origin = Vector3.zero;

			if (userHandPointForSet == maxHands)
			{
				GameManager.instance.user.currentTableBonusPoints += 1;
				userHandBonusPointForSet += 1;

				origin = User_Table_Points.transform.position;

				StartCoroutine(BonusTransition(origin, 1));


			}
			if (ai1HandPointForSet == maxHands)
			{
				GameManager.instance.ai1.currentTableBonusPoints += 1;
				ai1HandBonusPointForSet += 1;
				origin = Ai_1_Table_Points.transform.position;

				StartCoroutine(BonusTransition(origin, 1));
			}
			if (ai2HandPointForSet == maxHands)
			{
				GameManager.instance.ai2.currentTableBonusPoints += 1;
				ai2HandBonusPointForSet += 1;
				origin = Ai_2_Table_Points.transform.position;

				StartCoroutine(BonusTransition(origin, 1));
			}
		}

	}

	/// <summary>
	/// Gives a round winner whose hand holds fours numberOfFourCards() bonus points, both on the
	/// table and for the set, with a floating label. Each player's flag limits this to their first
	/// such win.
	/// </summary>
	void CheckForFourCardBonus(Player winner)
	{
		if (GameManager.numberOfCardInGame == 17)
		{
			Vector3 origin = Vector3.zero;
			int pt = 0;

			if (winner == GameManager.instance.user)
			{
				if (GameManager.instance.user.HasFour() && !user_FourCardBonusGiven)
				{
					user_FourCardBonusGiven = true;
					GameManager.instance.user.currentTableBonusPoints += GameManager.instance.user.numberOfFourCards();
					userHandBonusPointForSet += GameManager.instance.user.numberOfFourCards();
					origin = User_Table_Points.transform.position;
					pt = GameManager.instance.user.numberOfFourCards();

					StartCoroutine(BonusTransition(origin, pt));
				}
			}

			else if (winner == GameManager.instance.ai1)
			{
				if (GameManager.instance.ai1.HasFour() && !ai1_FourCardBonusGiven)
				{
					ai1_FourCardBonusGiven = true;
					GameManager.instance.ai1.currentTableBonusPoints += GameManager.instance.ai1.numberOfFourCards();
					ai1HandBonusPointForSet += GameManager.instance.ai1.numberOfFourCards();

					origin = Ai_1_Table_Points.transform.position;
					pt = GameManager.instance.ai1.numberOfFourCards();

					StartCoroutine(BonusTransition(origin, pt));
				}
			}

			else if (winner == GameManager.instance.ai2)
			{
				if (GameManager.instance.ai2.HasFour() && !ai2_FourCardBonusGiven)
				{
					ai2_FourCardBonusGiven = true;
					GameManager.instance.ai2.currentTableBonusPoints += GameManager.instance.ai2.numberOfFourCards();
					ai2HandBonusPointForSet += GameManager.instance.ai2.numberOfFourCards();

					origin = Ai_2_Table_Points.transform.position;
					pt = GameManager.instance.ai2.numberOfFourCards();

					StartCoroutine(BonusTransition(origin, pt));
				}
			}
		}

	}

	/// <summary>
	/// Shows the points above origin in a BonusPoint object, raises it one world unit over one
	/// second, destroys it and refreshes the set labels. The object is kept in a field and is
	/// created again on the next call once destroyed.
	/// </summary>
	IEnumerator BonusTransition(Vector3 origin, int points)
	{
		if (bonus == null)
		{
			bonus = Instantiate(Resources.Load("BonusPoint")) as GameObject;
		}

		bonus.transform.SetParent(transform);

		bonus.transform.position = origin;
		bonus.transform.localScale = Vector3.one;
		Transform child = bonus.transform.Find("BonusValue");
		if (child != null)
		{
			child.GetComponent<Text>().text = "+" + points;
		}

		Vector3 destination = origin;

		destination.y += 1;

		float t = 0;
		float time = 1;
		while (t < 1)
		{
			t += Time.deltaTime / time;
			bonus.transform.position = Vector3.Lerp(origin, destination, t);
			yield return null;
		}

		Destroy(bonus.gameObject);
		DisplaySetPoints();
		yield return new WaitForSeconds(0.2f);

	}

	/// <summary>
	/// Names the set winner from set points, plus bonus in the 17-card game. A single top score
	/// gives that name, two tied top scores give "A and B", and a three-way tie gives an empty
	/// string. Example: user 2, ai1 2, ai2 1 gives the user's and ai1's names joined by "and".
	/// </summary>
	string GetCurrentSetWinner()
	{
		int user = userHandPointForSet;
		int ai_1 = ai1HandPointForSet;
		int ai_2 = ai2HandPointForSet;

		if (GameManager.numberOfCardInGame == 17)
		{
			user += userHandBonusPointForSet;
			ai_1 += ai1HandBonusPointForSet;
			ai_2 += ai2HandBonusPointForSet;
		}

		string result = string.Empty;
		List<int> Scores = new List<int>() { user, ai_1, ai_2 };
		int winningScore = Mathf.Max(Scores.ToArray());


		if (Scores.FindAll(x => x == winningScore).Count == 1)
		{
			if (winningScore == user)
			{
				result = GameManager.instance.user.name;
			}
			else if (winningScore == ai_1)
			{
				result = GameManager.instance.ai1.name;
			}
			else if (winningScore == ai_2)
			{
				result = GameManager.instance.ai2.name;
			}
		}
		else
		{
			if (winningScore == user)
			{
				if (winningScore == ai_1 && winningScore == ai_2)
				{
					result = string.Empty;
				}
				else if (winningScore == ai_1)
				{
					result = GameManager.instance.user.name + " and " + GameManager.instance.ai1.name;
				}
				else if (winningScore == ai_2)
				{
					result = GameManager.instance.user.name + " and " + GameManager.instance.ai2.name;
				}
			}
			else
			{
				if (winningScore == ai_1)
				{
					if (winningScore == ai_2)
					{
						result = GameManager.instance.ai1.name + " and " + GameManager.instance.ai2.name;
					}
				}
			}
		}
		Scores.Clear();

		return result;
	}

	/// <summary>
	/// True as soon as any player's table points, with bonus in the 17-card game, reach
	/// CurrentTablePoints.
	/// </summary>
	bool HasAnyTableWinner()
	{
		int side_ai1 = GameManager.instance.ai1.currentTablePoints;
		int side_ai2 = GameManager.instance.ai2.currentTablePoints;
		int side_user = GameManager.instance.user.currentTablePoints;

		if (GameManager.numberOfCardInGame == 17)
		{
			side_ai1 += GameManager.instance.ai1.currentTableBonusPoints;
			side_ai2 += GameManager.instance.ai2.currentTableBonusPoints;
			side_user += GameManager.instance.user.currentTableBonusPoints;
		}

		if (side_ai1 >= GameManager.instance.CurrentTablePoints ||
			side_ai2 >= GameManager.instance.CurrentTablePoints ||
			side_user >= GameManager.instance.CurrentTablePoints)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Waits in real time, so the object is destroyed even while timeScale is zero.
	/// </summary>
	IEnumerator wait(float length, GameObject obj)
	{
		yield return new WaitForSecondsRealtime(length);
		Destroy(obj);
	}

	/// <summary>
	/// Plays the +chips animation on a reused object, triggering only while its animator is still
	/// disabled. The object is destroyed one second after the ChipAmountAnimation clip ends, or
	/// after one second when that clip isn't found.
	/// </summary>
	void AnimateChipsWon(int chips)
	{
		if (animObj == null)
		{
			animObj = Instantiate(Resources.Load("ChipAmountAnimation")) as GameObject;
		}

		animObj.name = "ChipAmountAnimation";
		animObj.transform.SetParent(transform, false);
		animObj.GetComponent<Text>().text = "+" + chips;
		var animator = animObj.GetComponent<Animator>();

		if (!animator.enabled)
		{
			animator.enabled = true;
			var ac = animator.runtimeAnimatorController;
			var index = ac.animationClips.ToList().FindIndex(x => x.name == "ChipAmountAnimation");
			var time = (index >= 0 && index < ac.animationClips.Length) ? ac.animationClips[index].length : 0;
			animator.SetTrigger("Add");
			StartCoroutine(wait(time + 1, animObj));
		}
	}

	/// <summary>
	/// Settles the table once someone reaches CurrentTablePoints. With base = CurrentTablePoints ×
	/// CurrentTableChips, the user gets base when all three reach it, each of two winners gets
	/// base/2 + base, and a sole winner gets 3 × base. With base 100 that is 100, 150 and 300. The
	/// chip label and chip animation only change when the user gains chips.
	/// </summary>
	void ShowTableWinner()
	{
		int side_ai1 = GameManager.instance.ai1.currentTablePoints;
		int side_ai2 = GameManager.instance.ai2.currentTablePoints;
		int side_u = GameManager.instance.user.currentTablePoints;

		if (GameManager.numberOfCardInGame == 17)
		{
			side_ai1 += GameManager.instance.ai1.currentTableBonusPoints;
			side_ai2 += GameManager.instance.ai2.currentTableBonusPoints;
			side_u += GameManager.instance.user.currentTableBonusPoints;
		}

		// The end dialog is created once and reused.
		if (dialog == null)
		{
			dialog = Instantiate(gameEndDialog);
		}

		dialog.transform.SetParent(gameObject.transform, false);
		dialog.transform.localScale = Vector3.one;

		GameEndDialog win = dialog.GetComponent<GameEndDialog>();

		// If all three reach the maximum Table Point then all of them are winners
		if ((side_ai1 >= GameManager.instance.CurrentTablePoints) && (side_ai2 >= GameManager.instance.CurrentTablePoints) && (side_u >= GameManager.instance.CurrentTablePoints))
		{
			SoundManager.instance.TableWinResultSound();
			int chipWon = GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips;

			win.SetData(new Player[] { GameManager.instance.ai1, GameManager.instance.ai2, GameManager.instance.user }, chipWon);

			GameManager.instance.user.chips += chipWon;
			GameManager.instance.SetPlayerChips(GameManager.instance.user.chips);
			chipAmount.text = GameManager.instance.GetPlayerChips().ToString();

			AnimateChipsWon(chipWon);
		}
		// If ai1 and ai2 reaches the maximum Table Point then both AI_1 and AI_2 are the winners and both User is the looser
		else if ((side_ai1 >= GameManager.instance.CurrentTablePoints) && (side_ai2 >= GameManager.instance.CurrentTablePoints))
		{
			SoundManager.instance.TableLossResultSound();
			int chipWon = (((GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips) / 2) + (GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips));

			win.SetData(new Player[] { GameManager.instance.ai1, GameManager.instance.ai2 }, 0);

			GameManager.instance.ai1.chips += chipWon;
			GameManager.instance.SetAi1Chips(GameManager.instance.ai1.chips);

			GameManager.instance.ai2.chips += chipWon;
			GameManager.instance.SetAi2Chips(GameManager.instance.ai2.chips);
		}
		// If ai1 and user reaches the maximum Table Point then both AI_1 and User are the winners and both AI_2 is the looser
		else if ((side_ai1 >= GameManager.instance.CurrentTablePoints) && (side_u >= GameManager.instance.CurrentTablePoints))
		{
			SoundManager.instance.TableWinResultSound();
			int chipWon = (((GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips) / 2) + (GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips));

			GameManager.instance.ai1.chips += chipWon;
			GameManager.instance.SetAi1Chips(GameManager.instance.ai1.chips);

			GameManager.instance.user.chips += chipWon;
			GameManager.instance.SetPlayerChips(GameManager.instance.user.chips);
			chipAmount.text = GameManager.instance.GetPlayerChips().ToString();

			win.SetData(new Player[] { GameManager.instance.ai1, GameManager.instance.user }, chipWon);

			AnimateChipsWon(chipWon);
		}
		// If ai2 and user reaches the maximum Table Point then both AI_2 and User are the winners and both AI_1 is the looser
		else if ((side_ai2 >= GameManager.instance.CurrentTablePoints) && (side_u >= GameManager.instance.CurrentTablePoints))
		{
			SoundManager.instance.TableWinResultSound();
			int chipWon = (((GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips) / 2) + (GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips));

			GameManager.instance.ai2.chips += chipWon;
			GameManager.instance.SetAi2Chips(GameManager.instance.ai2.chips);

			GameManager.instance.user.chips += chipWon;
			GameManager.instance.SetPlayerChips(GameManager.instance.user.chips);
			chipAmount.text = GameManager.instance.GetPlayerChips().ToString();

			win.SetData(new Player[] { GameManager.instance.ai2, GameManager.instance.user }, chipWon);

			AnimateChipsWon(chipWon);
		}
		// If ai1 only reaches the maximum Table Point then AI_1 is the winner and both AI_2 and User are the looser
		else if (side_ai1 >= GameManager.instance.CurrentTablePoints)
		{
			SoundManager.instance.TableLossResultSound();
			int chipWon = ((GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips) * 3);

			win.SetData(new Player[] { GameManager.instance.ai1 }, 0);

			GameManager.instance.ai1.chips += chipWon;
			GameManager.instance.SetAi1Chips(GameManager.instance.ai1.chips);
		}
		// If ai2 only reaches the maximum Table Point then AI_2 is the winner and both AI_1 and User are the looser
		else if (side_ai2 >= GameManager.instance.CurrentTablePoints)
		{
			SoundManager.instance.TableLossResultSound();
			int chipWon = ((GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips) * 3);

			win.SetData(new Player[] { GameManager.instance.ai2 }, 0);

			GameManager.instance.ai2.chips += chipWon;
			GameManager.instance.SetAi2Chips(GameManager.instance.ai2.chips);
		}
		// If User only reaches the maximum Table Point then User is the winner and both AI_1 and AI_2 are the looser
		else if (side_u >= GameManager.instance.CurrentTablePoints)
		{
			SoundManager.instance.TableWinResultSound();
			int chipWon = GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips * 3;

			win.SetData(new Player[] { GameManager.instance.user }, chipWon);

			GameManager.instance.user.chips += chipWon;
			GameManager.instance.SetPlayerChips(GameManager.instance.user.chips);
			chipAmount.text = GameManager.instance.GetPlayerChips().ToString();

			AnimateChipsWon(chipWon);
		}

		else // If no one reaches the maximum table point
		{
			// Reached only when no one has hit the target. It starts the next set the same way
			// moveCard does and also clears each player's old data.
			GameManager.instance.Set += 1;
			GameManager.instance.Dealer = GetPlayerLeft(GameManager.instance.Dealer);
			ShowAd();
			Debug.Log("Clear old data");
			GameManager.instance.ai1.ClearOldData();
			GameManager.instance.ai2.ClearOldData();
			GameManager.instance.user.ClearOldData();
		}
	}

	/// <summary>
	/// Escape closes or advances the top dialog tagged Dialog, sets time running again and plays
	/// the dialog's closing animation. With no such dialog, it opens the quit dialog unless an
	/// active one named QuitGameDialog already exists.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject d = GameObject.FindGameObjectWithTag("Dialog");
			if (d != null)
			{
				Time.timeScale = 1;
				if (d.GetComponent<GameEndDialog>() != null)
				{
					d.GetComponent<GameEndDialog>().Close();
				}
				else if (d.GetComponent<CurrentSetWinnerDialog>() != null)
				{
					d.GetComponent<CurrentSetWinnerDialog>().OnContinueToNextSet();
				}
				GameObject.FindGameObjectWithTag("Dialog").GetComponent<Dialog>().PlayReverseAnimation("DialogAnimation");
			}
			else if (GameObject.Find("QuitGameDialog") == null)
			{
				OnHome();
			}
		}
	}

	/// <summary>
	/// Reuses the quit dialog after it is first created. The name set here is what Update looks
	/// for, so Escape won't open the dialog twice.
	/// </summary>
	public void OnHome()
	{
		SoundManager.instance.ButtonClickSound();
		if (quitGameDialog == null)
		{
			quitGameDialog = Instantiate(quitGameDialogPrefab);
		}
		else
		{
			quitGameDialog.SetActive(true);
		}
		quitGameDialog.name = "QuitGameDialog";
		quitGameDialog.transform.SetParent(transform, false);
		quitGameDialog.transform.localScale = Vector3.one;
		quitGameDialog.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Same reuse pattern as OnHome, for the settings dialog loaded from Resources.
	/// </summary>
	public void Settings()
	{
		SoundManager.instance.ButtonClickSound();
		if (settingsDialog == null)
		{
			settingsDialog = Instantiate(Resources.Load("DialogBoxes/SettingsDialog", typeof(GameObject))) as GameObject;
		}
		else
		{
			settingsDialog.SetActive(true);
		}
		settingsDialog.name = "SettingsDialog";
		settingsDialog.transform.SetParent(transform, false);
		settingsDialog.transform.localPosition = Vector3.zero;
		settingsDialog.transform.localScale = Vector3.one;
	}
}
