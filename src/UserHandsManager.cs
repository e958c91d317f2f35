/*
 * Runs the screen where the player sorts their dealt cards into three-card hands. Start takes the
 * player's cards from GameManager, fills and lays out the card buttons, and each click goes
 * through AddSelectedCard, which raises or lowers a card in currentSelection (at most three) and
 * switches the confirm button. MoveSelectedCardsToHandPosition clones the three chosen images and
 * animates them into a free hand slot with moveCard. When the third finishes, DisplayAllHands
 * fills that slot from finalHands and DisplayUserCards blanks the used cards. CancelHand returns a
 * hand's cards, and the other moveCard overload adds the leftover card to the last slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

public class UserHandsManager : MonoBehaviour
{
	Card currentHandCardSelected;
	/// <summary>
	/// Holds the same list object as GameManager.instance.user.cardList, not a copy, so clearing it
	/// in UnloadScene empties the player's list too. Index i matches userCardsGameObject[i].
	/// </summary>
	List<Card> userCardList;
	/// <summary>
	/// Cards that are raised now. AddSelectedCard keeps this at three or fewer and matches cards by
	/// Rank and Suit.
	/// </summary>
	List<Card> currentSelection;
	/// <summary>
	/// Static, so every instance shares it and it outlives the scene. Start gives it a new list and
	/// UnloadScene clears it.
	/// </summary>
	static List<Hand> finalHands;
	/// <summary>
	/// Cards already placed in confirmed hands. The display and enable methods skip these, and
	/// CancelHand removes a hand's cards by Rank and Suit.
	/// </summary>
	List<Card> cardsSelectedForHands;
	/// <summary>
	/// Card slots in display order. SetCards shows card i in slot i, and the remaining-card
	/// coroutine reuses the last slot.
	/// </summary>
	public GameObject[] userCardsGameObject;
	public GameObject[] cardsOfHand;
	/// <summary>
	/// Slots for confirmed hands, each with three card-image children and a child named "Cancel".
	/// </summary>
	public GameObject[] hands;
	public GameObject ConfirmHandButton;
	public GameObject ContinueButton;
	public GameObject GameResultCanvas;
	public GameObject RemainingCard;
	public GameObject quitGameDialogPrefab;
	public Button SortButton;
	public GameObject Hand_Confirm;
	/// <summary>
	/// One click delegate per card slot. They are kept so ResetCardsCalls can pass the same
	/// instances to RemoveListener, which only removes a matching delegate.
	/// </summary>
	UnityEngine.Events.UnityAction[] action;
	/// <summary>
	/// Integer division, so 12 cards give 4 hands and 13 also give 4.
	/// </summary>
	int maxHands;
	/// <summary>
	/// True while a moveCard coroutine runs. AddSelectedCard ignores every click until it clears.
	/// </summary>
	bool cardMoving;

	// Use this for initialization
	void Start()
	{
		cardMoving = false;
		// UnloadScene unsubscribes itself when this scene unloads, so handlers do not pile up over
		// repeated visits.
		SceneManager.sceneUnloaded += UnloadScene;

		if (GameManager.instance.user != null && GameManager.instance.user.cardList != null)
		{
			userCardList = GameManager.instance.user.cardList;
		}

		// SetCards only runs when there is at least one card, so an empty or missing list leaves
		// the slots as they were set in the editor.
		if (userCardList != null && userCardList.Count > 0)
		{
			SetCards(userCardList);
		}

		// Runs after SetCards has deactivated the surplus slots, so only slots holding cards are
		// spaced out.
		ArrangeUserCards(false);

		ConfirmHandButton.GetComponent<Button>().interactable = false;
		EnableUserCards();
		ContinueButton.GetComponent<Button>().interactable = false;
		GameResultCanvas.SetActive(false);
		finalHands = new List<Hand>();

		maxHands = GameManager.numberOfCardInGame/3;
	}

	void UnloadScene(Scene s)
	{
		// sceneUnloaded fires for every scene, so only the unload of "UserHands" clears state.
		if (s.name == "UserHands")
		{
			SceneManager.sceneUnloaded -= UnloadScene;
			userCardList.Clear();
			currentSelection.Clear();
			finalHands.Clear();
			cardsSelectedForHands.Clear();
			action = null;
		}
	}

	private void OnDisable()
	{
		System.GC.Collect();
	}

	// Update is called once per frame
	void Update()
	{
		// Escape first closes any open dialog, setting Time.timeScale back to 1. With no dialog it
		// calls OnHome, unless a quit dialog already exists.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (GameObject.FindGameObjectWithTag("Dialog") != null)
			{
				Time.timeScale = 1;
				Destroy(GameObject.FindGameObjectWithTag("Dialog"));
			}
			else if (GameObject.Find("QuitGameDialog") == null)
			{
				OnHome();
			}
		}
	}

	/// <summary>
	/// With checkActive false only active slots are placed. With true every slot is placed,
	/// including the inactive last one, so it has a position before it is shown. At least one slot
	/// must be in the list, since First() needs it.
	/// </summary>
	void ArrangeUserCards(bool checkActive = false)
	{
		List<GameObject> visibleUserCardsGameObject = userCardsGameObject.ToList();

		if (!checkActive)
		{
			visibleUserCardsGameObject = visibleUserCardsGameObject.FindAll(c => c.activeInHierarchy);
		}

		float parentWidth = visibleUserCardsGameObject.First().transform.parent.GetComponent<RectTransform>().rect.width - 100;
		// Worked example: parent width 1100 gives 1000, and with 10 cards spacing is 100 and index
		// is 5. Card 0 goes to (5-0)*-100 = -500 and card 9 to 400, roughly centred on zero. Above
		// 17 cards the row shifts 30 to the right.
		float component_x_value = parentWidth / visibleUserCardsGameObject.Count;
		float offset_hor = 0;

		if (visibleUserCardsGameObject.Count > 17)
		{
			offset_hor = 30;
		}

		int index = (visibleUserCardsGameObject.Count / 2);
		for (int i = 0; i < visibleUserCardsGameObject.Count; i++)
		{
			Vector2 anchoredPosition = visibleUserCardsGameObject[i].transform.GetComponent<RectTransform>().anchoredPosition;
			anchoredPosition.x = offset_hor + (index - i) * -component_x_value;
			visibleUserCardsGameObject[i].transform.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		}
	}

	void SetCards(List<Card> list)
	{
		// Slots beyond the number of cards are hidden, so ArrangeUserCards(false) leaves them out.
		if (userCardsGameObject.Length > list.Count)
		{
			for (int i = list.Count;i< userCardsGameObject.Length;i++)
			{
				userCardsGameObject[i].SetActive(false);
			}
		}

		if(currentSelection == null)
		{
			currentSelection = new List<Card>();
		}

		
			action = new UnityEngine.Events.UnityAction[list.Count];

		for (int i = 0; i < list.Count; i++)
		{
			Card tmp = list[i];
			// Copies of the loop variable, so each click delegate keeps its own slot and card
			// instead of sharing the final value of i.
			int index = i;
			if (i < userCardsGameObject.Length)
			{
				// Each sprite is loaded by Card.ToString(). Other methods map a slot back to its
				// card by comparing sprite.name with ToString(), so these names must match.
				userCardsGameObject[i].GetComponent<Image>().sprite = Resources.Load("Cards/" + list[i].ToString(), typeof(Sprite)) as Sprite;
				userCardsGameObject[i].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
				userCardsGameObject[i].GetComponent<Image>().raycastTarget = true;
				userCardsGameObject[i].GetComponent<Button>().interactable = true;
					
				action[index] = (() => {
					AddSelectedCard(tmp, userCardsGameObject[index].GetComponent<Animation>());
				});

				userCardsGameObject[i].GetComponent<Button>().onClick.AddListener(action[index]);
			}
		}

		// Without a leftover card in GameManager, the remaining-card button is hidden.
		if (GameManager.instance.remainingCard != null)
		{
			RemainingCard.GetComponent<Image>().sprite = Resources.Load("Cards/" + GameManager.instance.remainingCard.ToString(), typeof(Sprite)) as Sprite;
			RemainingCard.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			RemainingCard.GetComponent<Image>().raycastTarget = true;
			RemainingCard.GetComponent<Button>().interactable = true;
		}
		else
		{
			RemainingCard.SetActive(false);
		}
	}

	/// <summary>
	/// Redraws each slot by list index. Cards that are neither selected nor in a hand are shown and
	/// clickable. Selected or used cards are blanked, made unclickable and lowered.
	/// </summary>
	void DisplayUserCards()
	{
		if(cardsSelectedForHands == null)
		{
			cardsSelectedForHands = new List<Card>();
		}

		for (int i = 0; i < userCardList.Count; i++)
		{
			Card tmp = userCardList[i];

			bool currentlySelected = currentSelection.Contains(tmp);
			bool selectedInFinalHand = cardsSelectedForHands.Contains(tmp);

			if (i < userCardsGameObject.Length)
			{
				if (!currentlySelected && !selectedInFinalHand)
				{
					userCardsGameObject[i].GetComponent<Image>().sprite = Resources.Load("Cards/" + userCardList[i].ToString(), typeof(Sprite)) as Sprite;
					userCardsGameObject[i].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
					userCardsGameObject[i].GetComponent<Image>().raycastTarget = true;
					userCardsGameObject[i].GetComponent<Button>().interactable = true;
				}
				else
				{
					userCardsGameObject[i].GetComponent<Image>().sprite = null;
					userCardsGameObject[i].GetComponent<Image>().color = new Color32(255, 255, 255, 0);
					userCardsGameObject[i].GetComponent<Image>().raycastTarget = false;
					userCardsGameObject[i].GetComponent<Button>().interactable = false;
					userCardList[i].isInHand = false;
					// Speed -1 with time set to the clip length plays RaiseCard backwards from its
					// end, lowering a raised card.
					userCardsGameObject[i].GetComponent<Animation>()["RaiseCard"].speed = -1;
					userCardsGameObject[i].GetComponent<Animation>()["RaiseCard"].time = userCardsGameObject[i].GetComponent<Animation>()["RaiseCard"].length;
					userCardsGameObject[i].GetComponent<Animation>().Play("RaiseCard");
				}
			}
		}
	}

	/// <summary>
	/// Like the overload above, except that showCardSelected true leaves selected and used slots
	/// untouched. CancelHandDisplay uses this so freed cards reappear while the current selection
	/// stays as it is.
	/// </summary>
	void DisplayUserCards(bool showCardSelected)
	{
		if (cardsSelectedForHands == null)
		{
			cardsSelectedForHands = new List<Card>();
		}

		for (int i = 0; i < userCardList.Count; i++)
		{
			Card tmp = userCardList[i];

			bool currentlySelected = currentSelection.Contains(tmp);
			bool selectedInFinalHand = cardsSelectedForHands.Contains(tmp);

			if (i < userCardsGameObject.Length)
			{
				if (!currentlySelected && !selectedInFinalHand)
				{
					userCardsGameObject[i].GetComponent<Image>().sprite = Resources.Load("Cards/" + userCardList[i].ToString(), typeof(Sprite)) as Sprite;
					userCardsGameObject[i].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
					userCardsGameObject[i].GetComponent<Image>().raycastTarget = true;
					userCardsGameObject[i].GetComponent<Button>().interactable = true;
				}
				else if(!showCardSelected)
				{
					userCardsGameObject[i].GetComponent<Image>().sprite = null;
					userCardsGameObject[i].GetComponent<Image>().color = new Color32(255, 255, 255, 0);
					userCardsGameObject[i].GetComponent<Image>().raycastTarget = false;
					userCardsGameObject[i].GetComponent<Button>().interactable = false;
					userCardList[i].isInHand = false;
					userCardsGameObject[i].GetComponent<Animation>()["RaiseCard"].speed = -1;
					userCardsGameObject[i].GetComponent<Animation>()["RaiseCard"].time = userCardsGameObject[i].GetComponent<Animation>()["RaiseCard"].length;
					userCardsGameObject[i].GetComponent<Animation>().Play("RaiseCard");
				}
			}
		}
	}

	/// <summary>
	/// Called once three cards are selected. It turns off the Button component of every visible
	/// card that is neither selected nor in a hand, so only the raised three can be clicked to
	/// lower them. Blanked slots (null sprite) are skipped.
	/// </summary>
	void DisableUserCards()
	{
		if (cardsSelectedForHands == null)
		{
			cardsSelectedForHands = new List<Card>();
		}

		for (int i = 0; i < userCardsGameObject.Length; i++)
		{
			if (userCardsGameObject[i].GetComponent<Image>().sprite != null)
			{
				string cardName = userCardsGameObject[i].GetComponent<Image>().sprite.name;

				var tmp = userCardList.Find(x => x.ToString() == cardName);
				if (tmp != null)
				{
					bool currentlySelected = currentSelection.Contains(tmp);
					bool selectedInFinalHand = cardsSelectedForHands.Contains(tmp);

					if (i < userCardsGameObject.Length && !currentlySelected && !selectedInFinalHand && userCardsGameObject[i].GetComponent<Button>() != null)
					{
						userCardsGameObject[i].GetComponent<Button>().enabled = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Reverses DisableUserCards with the same filters, turning the Button component back on.
	/// </summary>
	void EnableUserCards()
	{
		if (cardsSelectedForHands == null)
		{
			cardsSelectedForHands = new List<Card>();
		}

		for (int i = 0; i < userCardsGameObject.Length; i++)
		{
			if (userCardsGameObject[i].GetComponent<Image>().sprite != null)
			{
				string cardName = userCardsGameObject[i].GetComponent<Image>().sprite.name;

				var tmp = userCardList.Find(x => x.ToString() == cardName);
				if (tmp != null)
				{
					bool currentlySelected = currentSelection.Contains(tmp);
					bool selectedInFinalHand = cardsSelectedForHands.Contains(tmp);

					if (i < userCardsGameObject.Length && !currentlySelected && !selectedInFinalHand && userCardsGameObject[i].GetComponent<Button>() != null)
					{
						userCardsGameObject[i].GetComponent<Button>().enabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills the preview slots when the hand has between one card and the number of slots. An empty
	/// hand shows the Border image everywhere, and a longer hand changes nothing.
	/// </summary>
	void DisplayHand(List<Card> hand)
	{
		if (hand.Count > 0 && hand.Count <= cardsOfHand.Length)
		{
			for (var i = 0; i < hand.Count; i++)
			{
				cardsOfHand[i].GetComponent<Image>().sprite = Resources.Load("Cards/" + hand[i].ToString(), typeof(Sprite)) as Sprite;
			}
		}
		else if (hand.Count == 0)
		{
			for (var i = 0; i < cardsOfHand.Length; i++)
			{
				cardsOfHand[i].GetComponent<Image>().sprite = Resources.Load("Cards/Border", typeof(Sprite)) as Sprite;
			}
		}
	}

	/// <summary>
	/// Toggles a card, comparing by Rank and Suit. Selecting the third enables confirm and locks
	/// the other cards, and lowering any card re-enables them. Callers must pass the card's
	/// Animation, as both click delegates do.
	/// </summary>
	void AddSelectedCard(Card card,Animation animationComponent = null)
	{
		if (!cardMoving)
		{
			if (currentSelection == null)
			{
				currentSelection = new List<Card>();
			}

			if (!currentSelection.Any(c => c.Rank == card.Rank && c.Suit == card.Suit))
			{
				// Guards the limit even if a fourth click gets through, though the confirm button
				// state is still set below.
				if (currentSelection.Count < 3)
				{
					currentSelection.Add(card);
					card.isInHand = true;
					animationComponent["RaiseCard"].speed = 1;
					animationComponent.Play("RaiseCard");
					SoundManager.instance.RaiseCardSound();
				}

				if (currentSelection.Count == 3)
				{
					ConfirmHandButton.GetComponent<Button>().interactable = true;
					DisableUserCards();
				}
				else {
					ConfirmHandButton.GetComponent<Button>().interactable = false;
					EnableUserCards();
				}
			}
			else
			{
				int index = currentSelection.FindIndex(c => c.Rank == card.Rank && c.Suit == card.Suit);
				currentSelection.RemoveAt(index);
				card.isInHand = false;
				animationComponent["RaiseCard"].speed = -1;
				animationComponent["RaiseCard"].time = animationComponent["RaiseCard"].length;
				animationComponent.Play("RaiseCard");
				SoundManager.instance.RaiseCardSound();

				if (currentSelection.Count < 3)
				{
					ConfirmHandButton.GetComponent<Button>().interactable = false;
					EnableUserCards();
				}
			}
		}
	}

	void DestroySelectedSprite()
	{
		List<GameObject> selectedCardSprites = userCardsGameObject.ToList().FindAll(x => x.transform.childCount > 0);

		selectedCardSprites.AddRange(cardsOfHand.ToList().FindAll(x => x.transform.childCount > 0));
	}

	public void Reset()
	{

	}

	/// <summary>
	/// Each frame the clone moves the fraction t of the remaining distance, so motion slows near
	/// the end and stops once t reaches 1, after about time seconds. The clone is then destroyed.
	/// </summary>
	IEnumerator moveCard(Transform origin, Transform destination, float time, int index)
	{
		cardMoving = true;
		float t = 0.0f;
		while (t < 1.0f)
		{
			t += Time.deltaTime / time;
			origin.transform.position = Vector3.Lerp(origin.position, destination.position, t);
			yield return null;
		}
		SoundManager.instance.PlaceHandSound();
		Destroy(origin.gameObject);

		// All three clones use the same time and are started in order, so the one with index 2
		// finishes the hand. It redraws before replacing currentSelection because DisplayUserCards
		// reads the old selection to blank those cards.
		if(index == 2)
		{
			cardMoving = false;
			DisplayAllHands();
			DisplayUserCards();
			currentSelection = new List<Card>();

			if(finalHands.Count == maxHands)
			{
				DisableRemainingCards();
			}
		}
	}

	IEnumerator moveCard(Transform origin, Transform destination, float time, Card card)
	{
		cardMoving = true;
		// The last slot is still inactive, so the layout includes it to give the card its final
		// destination.
		ArrangeUserCards(true);

		float t = 0.0f;
		while (t < 1.0f)
		{
			t += Time.deltaTime / time;
			origin.transform.position = Vector3.Lerp(origin.position, destination.position, t);
			// Rotation uses t*2, so it finishes turning halfway through the move.
			origin.transform.rotation = Quaternion.Lerp(origin.rotation, destination.rotation, t*2);
			yield return null;
		}

		RemainingCard.GetComponent<Button>().interactable = false;

		userCardsGameObject.Last().SetActive(true);
		userCardsGameObject.Last().GetComponent<Image>().sprite = RemainingCard.GetComponent<Image>().sprite;
		userCardsGameObject.Last().GetComponent<Button>().interactable = true;

		// Grows the delegate array by one so the new click handler is stored like the others.
		Array.Resize(ref action, action.Length + 1);
		Debug.Log("RemainingCard card: " + card.ToString());
		action[action.Length - 1] = (() =>
		{
			AddSelectedCard(card, userCardsGameObject.Last().GetComponent<Animation>());
		});

		userCardsGameObject.Last().GetComponent<Button>().onClick.AddListener(action[action.Length - 1]);

		RemainingCard.SetActive(false);
		// Cleared so that SetCards will not show the leftover card again.
		GameManager.instance.remainingCard = null;
		cardMoving = false;
	}

	void MoveSelectedCardsToHandPosition()
	{
		GameObject handGo = null;
		Hand handTaken = null;

		if (finalHands != null && finalHands.Count > 0)
		{
			for (int i = 0; i < finalHands.Count; i++)
			{
				// The count of active hand slots is the index of the first hand not yet shown.
				// Example: two slots shown and three hands give index 2, and the first inactive
				// slot receives finalHands[2]. This expects the new Hand to be in finalHands
				// already.
				int index = hands.ToList().FindAll(h => h.activeInHierarchy).Count;

				if(index < finalHands.Count && finalHands.Count <= hands.Length && hands[i].activeInHierarchy == false)
				{
					handGo = hands[i];
					handTaken = finalHands[index];
					break;
				}
			}
		}

		List<Card> tmp = currentSelection.OrderBy(x => x.Rank).ToList();

		if (tmp != null)
		{
			List<GameObject> gos = userCardsGameObject.ToList().FindAll(x => tmp.Any(y => x.GetComponent<Image>() != null && x.GetComponent<Image>().sprite != null && y.ToString() == x.GetComponent<Image>().sprite.name));
			// Orders slots by the number before the first space in their sprite names. Card names
			// must start with an integer for this parse.
			gos = gos.OrderBy(x => int.Parse(x.GetComponent<Image>().sprite.name.Split(new char[] { ' ' })[0])).ToList();

			// Swaps slots so that gos[i] shows handTaken.handCards[i]. Each clone then flies to
			// child i, which DisplayAllHands later fills with that same card.
			for (int i = 0; i < handTaken.handCards.Count; i++)
			{
				if (handTaken.handCards[i].ToString() != gos[i].GetComponent<Image>().sprite.name)
				{
					int index = gos.FindIndex(x => x.GetComponent<Image>().sprite.name == handTaken.handCards[i].ToString());

					if(index >= 0 && index < gos.Count)
					{
						var tmp1 = gos[index];
						var tmp2 = gos[i];

						gos[i] = tmp1;
						gos[index] = tmp2;
					}
				}
			}

			if (gos.Count == 3)
			{
				for (int i = 0; i < gos.Count; i++)
				{
					GameObject ob = gos[i];
					// A clone placed over the original does the flying, while the original slot is
					// blanked and made unclickable at once.
					GameObject dupli = Instantiate(ob);
					dupli.name = "selectedCard" + i;
					dupli.transform.SetParent(ob.transform.parent);
					dupli.transform.localPosition = ob.transform.localPosition;
					dupli.transform.localScale = Vector3.one;
					ob.GetComponent<Image>().sprite = null;
					ob.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
					ob.GetComponent<Image>().raycastTarget = false;
					ob.GetComponent<Button>().interactable = false;
					StartCoroutine(moveCard(dupli.transform, handGo.transform.GetChild(i), 0.5f,i));
				}
			}
		}
	}

	public void ConfirmHandSelected()
	{
	}

	/// <summary>
	/// After the last hand, every card not committed to a hand is made unclickable, and so is the
	/// leftover card.
	/// </summary>
	void DisableRemainingCards()
	{
		for(int i=0;i< userCardList.Except(cardsSelectedForHands).ToList().Count;i++)
		{
			var card = userCardList.Except(cardsSelectedForHands).ToList()[i];
			var uiCards = userCardsGameObject.ToList().Find(go => go.GetComponent<Image>() != null && go.GetComponent<Image>().sprite != null && go.GetComponent<Image>().sprite.name == card.ToString());
			uiCards.GetComponent<Button>().interactable = false;
		}

		RemainingCard.GetComponent<Button>().interactable = false;
	}

	void DisplayAllHands()
	{
		if (finalHands != null && finalHands.Count > 0)
		{
			for (int i = 0; i < finalHands.Count; i++)
			{
				// Uses the same slot-matching rule as MoveSelectedCardsToHandPosition, so the slot
				// the cards flew to is the one filled here.
				int index = hands.ToList().FindAll(h => h.activeInHierarchy).Count;

				if (index < finalHands.Count && finalHands.Count <= hands.Length && hands[i].activeInHierarchy == false)
				{
					hands[i].SetActive(true);
					var cancelButton = hands[i].transform.Find("Cancel").gameObject;
					Hand tmp = finalHands[index];
					GameObject go = hands[i];
					// Listeners are cleared first because hand slots are reused after a cancel,
					// and handlers would otherwise stack.
					cancelButton.GetComponent<Button>().onClick.RemoveAllListeners();
					cancelButton.GetComponent<Button>().onClick.AddListener(() =>
					{
						CancelHand(tmp,go);
					});
					// Only the first three children without a Button get card images, so the
					// Cancel button is never overwritten.
					for (int j = 0; j < 3; j++)
					{
						if (hands[i].transform.GetChild(j).GetComponent<Button>() == null)
						{
							hands[i].transform.GetChild(j).GetComponent<Image>().sprite = Resources.Load("Cards/" + tmp.handCards[j].ToString(), typeof(Sprite)) as Sprite;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets the slot's card images to Border, hides it, and redraws the freed cards without
	/// touching the current selection.
	/// </summary>
	void CancelHandDisplay(GameObject handGo)
	{
		SoundManager.instance.ButtonClickSound();
		for (int j = 0; j < 3; j++)
		{
			if (handGo.transform.GetChild(j).GetComponent<Button>() == null)
			{
				handGo.transform.GetChild(j).GetComponent<Image>().sprite = Resources.Load("Cards/Border", typeof(Sprite)) as Sprite;
			}
		}
		handGo.SetActive(false);
		DisplayUserCards(true);
		ContinueButton.GetComponent<Button>().interactable = false;
		SortButton.interactable = true;
	}

	void CancelHand(Hand hand,GameObject handGo)
	{
		if (finalHands.Contains(hand))
		{
			EnableUserCards();
			int index = finalHands.FindIndex(h => h == hand);
			// The cards leave cardsSelectedForHands before CancelHandDisplay runs, so its redraw
			// shows them again.
			cardsSelectedForHands.RemoveAll(card => hand.handCards.Any(x => x.Rank == card.Rank && x.Suit == card.Suit));
			finalHands.RemoveAt(index);
			CancelHandDisplay(hands.ToList().Find(go => go == handGo));
		}
	}

	public void Continue()
	{
	}

	void SetFinalHandType()
	{
		// Order sets priority. A hand that is both a straight and a flush becomes StraightFlush,
		// because that check comes before Straight and Flush.
		foreach (Hand hand in finalHands)
		{
			if (hand.IsTrio())
			{
				hand.typeOfHand = HandType.Trio;
			}
			else if (hand.IsStraightFlush())
			{
				hand.typeOfHand = HandType.StraightFlush;
			}
			else if (hand.IsStraight())
			{
				hand.typeOfHand = HandType.Straight;
			}
			else if (hand.IsFlush())
			{
				hand.typeOfHand = HandType.Flush;
			}
			else if (hand.IsPairOfTwo())
			{
				hand.typeOfHand = HandType.PairOfTwos;
			}
			else
			{
				hand.typeOfHand = HandType.HighCards;
			}
		}
	}

	/// <summary>
	/// Returns the live static list, not a copy, so changes by the caller are seen here.
	/// </summary>
	public List<Hand> GetUserHands()
	{
		return finalHands;
	}

	public void OnRemainingCardClick()
	{
	}

	void ResetCardsCalls()
    {
		// Removes each stored delegate from the slot with the same index, skipping entries with no
		// slot.
		for (int i = 0; i < action.Length; i++)
		{
			int index = i;
			if (i < userCardsGameObject.Length)
			{
				userCardsGameObject[i].GetComponent<Button>().onClick.RemoveListener(action[index]);
			}
		}
	}

	public void OnSortCards()
    {
	}

    public void OnBackgroundClick()
    {
    }
    public void OnHome()
	{
	}
	public void Settings()
	{
    }
}
