/*
 * Runs the table scene of a three-player card game. On start it fills in names, avatars, points
 * and the dealer marker from GameManager.instance. A coroutine then plays the set-number banner
 * and the deck animation before StartThePlay reveals and fans out the card slots and calls Play.
 * Play shuffles a fresh deck and deals one of two ways: seventeen cards each, with the held-back
 * card going to whoever holds a chosen two, or GameManager.numberOfCardInGame cards each. It then
 * builds the AI players' hands from their dealt cards. The card display arrays, cardDeck and the
 * players' card lists are shared state that dealing, the last-card move and ResetTable all change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class GamePlayUI : MonoBehaviour
{
		public enum Difficultytype
		{
				Easy,
				Hard,
		}

		#region Declared Variables

		/// <summary>
		/// Card slot images indexed by deal position, so user slot i shows cardDeck[i].
		/// OnRemainingCardClicked appends a cloned slot, so this array can grow by one, and
		/// ResetTable trims it again when its length is 18.
		/// </summary>
		public Image[] userCardsDisplay;
		public Image[] ai1CardsDisplay;
		public Image[] ai2CardsDisplay;

		/// <summary>
		/// Deck for the current deal, rebuilt and reshuffled by every Play. In seventeen-card mode
		/// its last card is the one held back.
		/// </summary>
		public List<Card> cardDeck;

		public Text Ai_1_Points_Text;
		public Text Ai_2_Points_Text;
		public Text User_Points_Text;

		public Text Set_Text;

		public GameObject RemainingCard;

		public Button MakeUserHandsButton;

		public GameObject quitGameDialogPrefab;

		/// <summary>
		/// Position of RemainingCard captured in Start, before any move animates it, so ResetTable
		/// can put it back.
		/// </summary>
		Vector3 RemainingCardOriginalPos;

		/// <summary>
		/// Handle of the running last-card move, set by AllotLastCardToAI and
		/// OnRemainingCardClicked.
		/// </summary>
		private Coroutine lastCoroutine;

		/// <summary>
		/// Objects activated by StartThePlay once the deck animation has finished.
		/// </summary>
		public List<GameObject> ThingsToHideBeforeShuffling;

		public GameObject DeckObject;
		public Animation Ai_1_Animation;
		public Animation Ai_2_Animation;
		public Animation User_Animation;

		public Button playButton;

		public Text playerNameText, ai_1_NameText, ai_2_NameText;
		public Image playerAvatar, ai_1_Avatat, ai_2_Avatat;

		public Image tableImage;
		public Sprite Table_9_Card_Image;

		public GameObject setNumberToAnimate;
		public GameObject SetNumberObject;

		public GameObject user_dealerImage, ai_1_dealerImage, ai_2_dealerImage;

		public Button SettingsButton;

		public Text chipAmount;

		public Animator glow;
		public GameObject Hand_1;
		/// <summary>
		/// Both dialogs are created on first use and only reactivated afterwards.
		/// </summary>
		private GameObject quitGameDialog;
		private GameObject settingsDialog;
		#endregion

		/// <summary>
		/// Deals the card to all three players.
		/// </summary>
		public void Play ()
		{
				if (SoundManager.instance != null) {
						SoundManager.instance.ButtonClickSound ();
				}
				// The deck is rebuilt and reshuffled on each call, so card order from an earlier
				// deal is never reused.
				cardDeck = new List<Card> ();
				cardDeck.Clear ();
				cardDeck = Deck.Shuffle (Deck.GetCardDeck ());

				// Seventeen-card mode deals three hands of seventeen and holds one card back.
				// Other counts deal equal blocks and enable hand building straight away.
				// StartGlowing and StartTutorial are invoked by name after two seconds, so
				// renaming either method breaks these calls without a compile error.
				if (GameManager.numberOfCardInGame == 17) {
						SeventeenCardsInGame ();
				} else {
						MakeUserHandsButton.gameObject.SetActive (true);
						TransitionHelper.TransitionIn (MakeUserHandsButton.gameObject);
						MakeUserHandsButton.interactable = true;
						Invoke ("StartGlowing", 2);
						Invoke ("StartTutorial", 2);
						SettingsButton.interactable = true;
						VaryingNumberOfCardsInGame ();
				}

				// Dealing must come first because the AI hand computation below reads each AI's
				// cardList. In seventeen-card mode AllotLastCardToAI adds the held-back card to
				// that list at once, before its animation, so it is counted too.
				GameManager.instance.ai1.finalHand.Clear ();
				GameManager.instance.ai2.finalHand.Clear ();

				// CheckDifficulties sets Hard, so HardShuffleAICards is the branch taken with the
				// code as it stands.
				CheckDifficulties ();
				if (difficultyType == Difficultytype.Easy) {
						EasyShuffleAICards ();
				} else {
						HardShuffleAICards ();
				}
		}

		/// <summary>
		/// Collects the cards of each final hand as text.
		/// (Just for the purpose of testing)
		/// </summary>
		/// <param name="handsList">Hands list.</param>
		public void ShowFinalHands (List<Hand> handsList)
		{
				if (handsList.Count > 0) {
						for (int i = 0; i < handsList.Count; i++) {
								string cards = string.Empty;
								handsList [i].handCards.ForEach (card => {
										cards += card.Rank + " " + card.Suit + ", ";
								});
						}
				}
		}

		public void ShowRemainingCards (List<Card> cardList)
		{

		}

		public void ShowAllCards (List<Card> cardList)
		{

		}

		// Use this for initialization
		void Start ()
		{
				// The chip label is first filled from GetPlayerChips and then overwritten with the
				// user's own chips when a user exists.
				chipAmount.text = GameManager.instance.GetPlayerChips ().ToString ();
				SettingsButton.interactable = true;
				glow.gameObject.SetActive (false);
				MakeUserHandsButton.gameObject.SetActive (false);
				// Any card count other than 17 switches the table to the nine-card sprite.
				if (GameManager.numberOfCardInGame != 17) {
						tableImage.sprite = Table_9_Card_Image;
				}
				SetNumberObject.SetActive (false);
				this.playerNameText.text = "Guest";
				this.ai_1_NameText.text = "AI 1";
				this.ai_2_NameText.text = "AI 2";
				if (GameManager.instance.user != null) {
						this.playerNameText.text = GameManager.instance.user.name;
						this.SetPlayerAvatar (GameManager.instance.user.avatar);
						this.chipAmount.text = GameManager.instance.user.chips.ToString ();
				}

				if (GameManager.instance.ai1 != null) {
						this.ai_1_NameText.text = GameManager.instance.ai1.name;
						this.Set_AI_1_Avatar (GameManager.instance.ai1.avatar);
				}

				if (GameManager.instance.ai2 != null) {
						this.ai_2_NameText.text = GameManager.instance.ai2.name;
						this.Set_AI_2_Avatar (GameManager.instance.ai2.avatar);
				}

				playButton.interactable = false;
				GameManager.instance.remainingCard = null;
				RemainingCardOriginalPos = RemainingCard.transform.position;
				// Each points label shows table points plus bonus over the table total; for
				// example, 12 points and 3 bonus with a total of 50 reads "15/50".
				if ((Ai_1_Points_Text != null) && (GameManager.instance.ai1 != null)) {
						Ai_1_Points_Text.text = (GameManager.instance.ai1.currentTablePoints + GameManager.instance.ai1.currentTableBonusPoints) + "/" + GameManager.instance.CurrentTablePoints;
				}

				if ((Ai_2_Points_Text != null) && (GameManager.instance.ai2 != null)) {
						Ai_2_Points_Text.text = (GameManager.instance.ai2.currentTablePoints + GameManager.instance.ai2.currentTableBonusPoints) + "/" + GameManager.instance.CurrentTablePoints;
				}

				if ((User_Points_Text != null) && (GameManager.instance.user != null)) {
						User_Points_Text.text = (GameManager.instance.user.currentTablePoints + GameManager.instance.user.currentTableBonusPoints) + "/" + GameManager.instance.CurrentTablePoints;
				}
				// The coroutine runs the intro and then deals, while Start returns at once, so the
				// dealer markers below are set before any card appears.
				StartCoroutine (WaitForEndOfAnim ());

				// If Dealer matches none of the three players, the markers keep their scene state.
				if (GameManager.instance.Dealer == GameManager.instance.ai1) {
						user_dealerImage.SetActive (false);
						ai_1_dealerImage.SetActive (true);
						ai_2_dealerImage.SetActive (false);
				} else if (GameManager.instance.Dealer == GameManager.instance.ai2) {
						user_dealerImage.SetActive (false);
						ai_1_dealerImage.SetActive (false);
						ai_2_dealerImage.SetActive (true);
				} else if (GameManager.instance.Dealer == GameManager.instance.user) {
						user_dealerImage.SetActive (true);
						ai_1_dealerImage.SetActive (false);
						ai_2_dealerImage.SetActive (false);
				}
		}

		void OnDisable ()
		{
				// Frees assets that are no longer referenced, including card sprites loaded
				// through Resources.Load while the scene ran.
				Resources.UnloadUnusedAssets ();
		}
		// Update is called once per frame
		void Update ()
		{
				// Escape opens the quit dialog instead of leaving the scene directly.
				if (Input.GetKeyDown (KeyCode.Escape)) {
						BackToHome ();
				}
		}

		private void SetPlayerAvatar (Sprite sprite)
		{
				// A null sprite keeps the player's existing avatar, whereas the AI setters assign
				// whatever they are given, null included.
				if (sprite != null) {
						playerAvatar.sprite = sprite;
				}
		}

		private void Set_AI_1_Avatar (Sprite sprite)
		{
				ai_1_Avatat.sprite = sprite;
		}

		private void Set_AI_2_Avatar (Sprite sprite)
		{
				ai_2_Avatat.sprite = sprite;
		}
		private IEnumerator WaitForEndOfAnim ()
		{
				// The timing runs as follows: banner in, wait 2 s, banner out, wait 0.5 s, set
				// label in, wait 1 s, deck animation, then deal. Dealing therefore starts 3.5 s
				// plus the deck wait after Start.
				string setNum = GameManager.instance.Set.ToString ();
				TextMeshProUGUI textMeshPro = setNumberToAnimate.GetComponentInChildren<TextMeshProUGUI> ();
				if (textMeshPro != null) {
						textMeshPro.SetText ("Set : " + setNum);
				}
				TransitionHelper.TransitionIn (setNumberToAnimate);
				yield return new WaitForSeconds (2f);
				TransitionHelper.TransitionOut (setNumberToAnimate);
				yield return new WaitForSeconds (0.5f);
				if (Set_Text != null) {
						Set_Text.text = "Set : " + setNum;
				}
				SetNumberObject.SetActive (true);
				TransitionHelper.TransitionIn (SetNumberObject);
				yield return new WaitForSeconds (1f);
				Animation decAnimation = DeckObject.GetComponent<Animation> ();
				decAnimation.Play ("CardDistributionIndividually");
				if (SoundManager.instance != null) {
						SoundManager.instance.ShuffleCardSound ();
				}
				// The deck animation is held for five lengths of its clip; a 0.4 s clip, for
				// example, runs 2 s before it is stopped and the deck hidden.
				float waitingTime = decAnimation ["CardDistributionIndividually"].length * 5f;
				yield return new WaitForSeconds (waitingTime);
				decAnimation.Stop ("CardDistributionIndividually");
				if (SoundManager.instance != null) {
						SoundManager.instance.StopSound ();
				}
				DeckObject.SetActive (false);
				StartThePlay ();
		}

		void StartThePlay ()
		{
				foreach (GameObject obj in ThingsToHideBeforeShuffling) {
						obj.SetActive (true);
				}
				if (SoundManager.instance != null) {
						SoundManager.instance.StartAnimationSoundForAllPlayerCardsSound ();
				}
				User_Animation.Play ("UserCardAppear");
				Ai_1_Animation.Play ("Ai1CardAppear");
				Ai_2_Animation.Play ("Ai2CardAppear");
				playButton.interactable = true;
				// Slots past the dealt count are hidden; with 9 cards each, slots 9 and up go
				// dark. In seventeen-card mode, slots from index 17 on stay hidden until a
				// last-card move activates one.
				for (int i = GameManager.numberOfCardInGame; i < userCardsDisplay.Length; i++) {
						userCardsDisplay [i].gameObject.SetActive (false);
				}
				for (int i = GameManager.numberOfCardInGame; i < ai1CardsDisplay.Length; i++) {
						ai1CardsDisplay [i].gameObject.SetActive (false);
				}
				for (int i = GameManager.numberOfCardInGame; i < ai2CardsDisplay.Length; i++) {
						ai2CardsDisplay [i].gameObject.SetActive (false);
				}
				// Outside seventeen-card mode there is no held-back card, so RemainingCard is
				// hidden. Each AI holder is tilted by -10 or +10 degrees, moved to x -20 or +20,
				// and has its y position negated.
				if (GameManager.numberOfCardInGame != 17) {
						RemainingCard.SetActive (false);

						RectTransform ai1CardParentRectTransform = ai1CardsDisplay.First ().transform.parent.GetComponent<RectTransform> ();
						ai1CardParentRectTransform.gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, -10f);
						Vector2 ai1NewAnchoredPos = ai1CardParentRectTransform.anchoredPosition;
						ai1NewAnchoredPos.x = -20f;
						ai1NewAnchoredPos.y = -ai1NewAnchoredPos.y;
						ai1CardParentRectTransform.anchoredPosition = ai1NewAnchoredPos;

						RectTransform ai2CardParentRectTransform = ai2CardsDisplay.First ().transform.parent.GetComponent<RectTransform> ();
						ai2CardParentRectTransform.gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, 10f);
						Vector2 ai2NewAnchoredPos = ai2CardParentRectTransform.anchoredPosition;
						ai2NewAnchoredPos.x = 20f;
						ai2NewAnchoredPos.y = -ai2NewAnchoredPos.y;
						ai2CardParentRectTransform.anchoredPosition = ai2NewAnchoredPos;

						// Only active slots are fanned, so the arc centres on the dealt cards
						// rather than on the whole array.
						Arrange (ai1CardsDisplay.ToList ().FindAll (x => x.gameObject.activeInHierarchy), true);
						Arrange (ai2CardsDisplay.ToList ().FindAll (x => x.gameObject.activeInHierarchy));
				} else {
						ArrangeAICards (ai1CardsDisplay.ToList (), true);
						ArrangeAICards (ai2CardsDisplay.ToList ());
				}
				// Play runs only after the slots are shown and placed, so the sprites it assigns
				// land on visible, positioned images.
				ArrangeUserCards (userCardsDisplay.ToList ().FindAll (x => x.gameObject.activeInHierarchy));
				Play ();
		}

		/// <summary>
		/// Rotates each card by an angle that falls linearly with its index, centred on Count/2
		/// (integer division); Quaternion.Euler reads the result as degrees. For 17 cards the
		/// centre is 8: card 0 gets 8*2.5π+π/4+90 ≈ 153.6 and card 8 gets ≈ 90.8. ai1 adds 180 (≈
		/// 333.6 and 270.8), while ai2 uses 180 minus the angle (≈ 26.4 and 89.2).
		/// </summary>
		private void ArrangeAICards (List<Image> items, bool ai1Cards = false)
		{
				if (items.Count > 0) {
						var centreOfArc = items.Count / 2;

						for (var i = 0; i < items.Count; i++) {
								Image cardItem = items [i];
								var cardIndex = items.IndexOf (cardItem);

								float arc = 2.5f;
								float startfrom = Mathf.PI / 4f;
								var finalAngle = ((centreOfArc - cardIndex) * arc * Mathf.PI) + startfrom + 90f;

								if (ai1Cards) {
										cardItem.gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, finalAngle + 180f);
								} else {
										cardItem.gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, -(finalAngle - 180f));
								}
						}
				}
		}

		/// <summary>
		/// Uses the same fan as ArrangeAICards with a 3π step and a π/8 offset, for the partial
		/// hands outside seventeen-card mode. For example, with 9 visible cards the centre is 4 and
		/// card 0 gets 4*3π+π/8+90 ≈ 128.1.
		/// </summary>
		private void Arrange (List<Image> items, bool ai1Cards = false)
		{
				if (items.Count > 0) {
						var centreOfArc = items.Count / 2;

						for (var i = 0; i < items.Count; i++) {
								Image cardItem = items [i];
								var cardIndex = items.IndexOf (cardItem);

								float arc = 3f;
								float startfrom = Mathf.PI / 8f;
								var finalAngle = ((centreOfArc - cardIndex) * arc * Mathf.PI) + startfrom + 90f;

								if (ai1Cards) {
										cardItem.gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, finalAngle + 180f);
								} else {
										cardItem.gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, -(finalAngle - 180f));
								}
						}
				}
		}

		/// <summary>
		/// Spreads the user's cards evenly across the parent width minus 110, with x = (i - mid) *
		/// spacing and y left unchanged. For example, width 1000 and 9 cards give spacing 890/9 ≈
		/// 98.9 and mid 4, so card 0 sits at ≈ -395.6 and card 8 at ≈ +395.6. The list must not be
		/// empty, because First() throws on an empty list.
		/// </summary>
		private void ArrangeUserCards (List<Image> list)
		{
				float width = list.First ().transform.parent.GetComponent<RectTransform> ().rect.width - 110;
				float cardDistance = width / list.Count;
				int mid = list.Count / 2;

				for (int i = 0; i < list.Count; i++) {
						Vector2 newCardPos = list [i].transform.GetComponent<RectTransform> ().anchoredPosition;
						newCardPos.x = (mid - i) * -cardDistance;
						list [i].transform.GetComponent<RectTransform> ().anchoredPosition = newCardPos;
				}
		}

		/// <summary>
		/// Deals each player a consecutive block of the shuffled deck; with 9 cards, the user gets
		/// indices 0-8, ai1 9-17 and ai2 18-26. The deck must hold at least three times
		/// numberOfCardInGame cards. Only user slots get face sprites, loaded from "Cards/" plus
		/// the card's ToString(), and the AI slots keep their current sprite.
		/// </summary>
		void VaryingNumberOfCardsInGame ()
		{
				GameManager.instance.user.cardList.Clear ();
				GameManager.instance.ai1.cardList.Clear ();
				GameManager.instance.ai2.cardList.Clear ();

				for (int i = 0; i < GameManager.numberOfCardInGame; i++) {
						GameManager.instance.user.cardList.Add (cardDeck [i]);
						Sprite cardImage = Resources.Load ("Cards/" + cardDeck [i].ToString (), typeof(Sprite)) as Sprite;
						userCardsDisplay [i].sprite = cardImage;
				}
				for (int i = GameManager.numberOfCardInGame; i < (GameManager.numberOfCardInGame * 2); i++) {
						GameManager.instance.ai1.cardList.Add (cardDeck [i]);
				}
				for (int i = (GameManager.numberOfCardInGame * 2); i < (GameManager.numberOfCardInGame * 3); i++) {
						GameManager.instance.ai2.cardList.Add (cardDeck [i]);
				}
		}

		/// <summary>
		/// Picks the two of Spade as the key card, or the two of Club when the Spade two is the
		/// held-back last card, so the key card is always dealt to someone. If it lands in an AI
		/// block, it is swapped to that block's end (index 33 or 50) and becomes the AI's slot 16.
		/// For example, at index 20 it trades with index 33 and shows face up in ai1 slot 16, while
		/// a key card at indices 0-16 stays where it is.
		/// </summary>
		void SeventeenCardsInGame ()
		{
				int checkCardRank = 2;
				string checkCardSuit = "Spade";
				if (cardDeck.Last ().Rank == checkCardRank && cardDeck.Last ().Suit == checkCardSuit) {
						checkCardRank = 2;
						checkCardSuit = "Club";
				}
				int index = cardDeck.FindIndex (c => c.Rank == checkCardRank && c.Suit == checkCardSuit);
				if (index >= 17 && index < 34) {
						Card temp = cardDeck [33];
						cardDeck [33] = cardDeck [index];
						cardDeck [index] = temp;
				} else if (index >= 34 && index < 51) {
						Card temp = cardDeck [50];
						cardDeck [50] = cardDeck [index];
						cardDeck [index] = temp;
				}

				// The user is dealt indices 0-16, ai1 17-33 and ai2 34-50. Among the AI cards,
				// only the key card gets a face sprite.
				if (GameManager.instance.user != null) {
						GameManager.instance.user.cardList.Clear ();
						for (int i = 0; i < 17; i++) {
								GameManager.instance.user.cardList.Add (cardDeck [i]);
								Sprite cardImage = Resources.Load ("Cards/" + cardDeck [i].ToString (), typeof(Sprite)) as Sprite;
								userCardsDisplay [i].sprite = cardImage;
						}
				}
				if (GameManager.instance.ai1 != null) {
						GameManager.instance.ai1.cardList.Clear ();
						for (int i = 17; i < 34; i++) {
								GameManager.instance.ai1.cardList.Add (cardDeck [i]);
								if (cardDeck [i].Rank == checkCardRank && cardDeck [i].Suit == checkCardSuit) {
										Sprite cardImage = Resources.Load ("Cards/" + cardDeck [i].ToString (), typeof(Sprite)) as Sprite;
										ai1CardsDisplay [i - 17].sprite = cardImage;
								}
						}
				}
				if (GameManager.instance.ai2 != null) {
						GameManager.instance.ai2.cardList.Clear ();
						for (int i = 34; i < 51; i++) {
								GameManager.instance.ai2.cardList.Add (cardDeck [i]);
								if (cardDeck [i].Rank == checkCardRank && cardDeck [i].Suit == checkCardSuit) {
										Sprite cardImage = Resources.Load ("Cards/" + cardDeck [i].ToString (), typeof(Sprite)) as Sprite;
										ai2CardsDisplay [i - 34].sprite = cardImage;
								}
						}
				}
				// Whoever holds the key card, as found by CheckForCardInAllPlayers, receives the
				// held-back last card.
				GameManager.instance.remainingCard = cardDeck.Last ();
				var cardHolder = CheckForCardInAllPlayers (checkCardRank, checkCardSuit);

				// An AI holder gets the held-back card at once and sees it animate across, and a
				// null holder moves nothing. When the user holds the key card, RemainingCard
				// becomes clickable and the user takes it through OnRemainingCardClicked.
				if (cardHolder != GameManager.instance.user) {
						ShowRemainingCard ();
						AllotLastCardToAI (cardHolder);
				} else {
						ShowRemainingCard ();
						RemainingCard.GetComponent<Button> ().interactable = true;
						MakeUserHandsButton.gameObject.SetActive (true);
						TransitionHelper.TransitionIn (MakeUserHandsButton.gameObject);
						MakeUserHandsButton.interactable = true;
						Invoke ("StartGlowing", 2);
						SettingsButton.interactable = true;
				}
		}

		/// <summary>
		/// The card joins the AI's list before the move starts, so Play's hand computation, which
		/// runs right after dealing, already includes it.
		/// </summary>
		private void AllotLastCardToAI (Player AIPlayer)
		{
				if (AIPlayer == GameManager.instance.ai1) {
						GameManager.instance.ai1.cardList.Add (cardDeck.Last ());
						Image lastObj = ai1CardsDisplay.Last ();
						lastCoroutine = StartCoroutine (moveLastCardPositionWithRotation (RemainingCard.transform, lastObj.transform, 1f, lastObj));
				} else if (AIPlayer == GameManager.instance.ai2) {
						GameManager.instance.ai2.cardList.Add (cardDeck.Last ());
						Image lastObj = ai2CardsDisplay.Last ();
						lastCoroutine = StartCoroutine (moveLastCardPositionWithRotation (RemainingCard.transform, lastObj.transform, 1f, lastObj));
				}
		}

		/// <summary>
		/// A hidden clone of slot 0 named "17" is placed 40 units right of the current last slot
		/// and appended, so 17 slots become 18, the length ResetTable checks for. The button is
		/// then disabled so the card cannot be taken twice.
		/// </summary>
		public void OnRemainingCardClicked ()
		{
				glow.gameObject.SetActive (false);
				MakeUserHandsButton.interactable = false;
				SettingsButton.interactable = false;
				if (GameManager.instance.user != null) {
						GameManager.instance.user.cardList.Add (cardDeck.Last ());
				}
				GameObject instantiateObj = Instantiate (userCardsDisplay [0].gameObject);
				instantiateObj.name = "17";
				instantiateObj.transform.SetParent (userCardsDisplay [0].transform.parent, false);
				instantiateObj.transform.localPosition = new Vector3 ((userCardsDisplay.Last ().transform.localPosition.x) + 40, userCardsDisplay.Last ().transform.localPosition.y, 0f);
				instantiateObj.SetActive (false);
				Array.Resize (ref userCardsDisplay, userCardsDisplay.Length + 1);
				userCardsDisplay [userCardsDisplay.Length - 1] = instantiateObj.GetComponent<Image> ();
				lastCoroutine = StartCoroutine (moveLastCardPositionWithRotation (RemainingCard.transform, instantiateObj.transform, 1f, instantiateObj.GetComponent<Image> ()));
				RemainingCard.GetComponent<Button> ().interactable = false;
		}

		/// <summary>
		/// Waits one second, then moves RemainingCard from origin to destination over time seconds,
		/// turning it from zero rotation to the destination's. On the last frame i passes 1, which
		/// Vector3.Lerp and Quaternion.Lerp clamp.
		/// </summary>
		private IEnumerator moveLastCardPositionWithRotation (Transform origin, Transform destination, float time, Image lastCard)
		{
				yield return new WaitForSeconds (1f);
				float i = 0.0f;
				while (i < 1.0f) {
						i += Time.deltaTime / time;
						RemainingCard.transform.position = Vector3.Lerp (origin.position, destination.position, i);
						RemainingCard.transform.rotation = Quaternion.Lerp (Quaternion.Euler (Vector3.zero), destination.rotation, i);
						yield return null;
				}
				// A destination outside the user's card holder is an AI slot, so it shows the card
				// back; a user slot instead takes the face sprite RemainingCard already carries.
				if (destination.parent != userCardsDisplay [0].transform.parent) {
						lastCard.sprite = Resources.Load ("Cards/Deck Back", typeof(Sprite)) as Sprite;
				} else {
						lastCard.sprite = RemainingCard.GetComponent<Image> ().sprite;
				}
				// Once the move finishes, the slot appears, RemainingCard hides, remainingCard is
				// cleared and hand building is re-enabled.
				lastCard.gameObject.SetActive (true);
				RemainingCard.gameObject.SetActive (false);
				GameManager.instance.remainingCard = null;
				MakeUserHandsButton.gameObject.SetActive (true);
				TransitionHelper.TransitionIn (MakeUserHandsButton.gameObject);
				Invoke ("StartGlowing", 2);
				MakeUserHandsButton.interactable = true;
				SettingsButton.interactable = true;
				Invoke ("StartTutorial", 2);
				if (RemainingCard.transform.position == destination.position && RemainingCard.transform.rotation == destination.rotation) {
						StopCoroutine (lastCoroutine);
				}
		}

		void ShowRemainingCard ()
		{
				Sprite cardImage = Resources.Load ("Cards/" + cardDeck.Last ().ToString (), typeof(Sprite)) as Sprite;
				RemainingCard.GetComponent<Image> ().sprite = cardImage;
		}

		/// <summary>
		/// Checks the user, then ai1, then ai2, returning the first whose cardList holds the card,
		/// or null when none does or the player is null.
		/// </summary>
		Player CheckForCardInAllPlayers (int rank, string suit)
		{
				if (GameManager.instance.user != null && GameManager.instance.user.cardList.Any (x => x.Rank == rank && x.Suit == suit)) {
						return GameManager.instance.user;
				} else if (GameManager.instance.ai1 != null && GameManager.instance.ai1.cardList.Any (x => x.Rank == rank && x.Suit == suit)) {
						return GameManager.instance.ai1;
				} else if (GameManager.instance.ai2 != null && GameManager.instance.ai2.cardList.Any (x => x.Rank == rank && x.Suit == suit)) {
						return GameManager.instance.ai2;
				}
				return null;
		}

		/// <summary>
		/// Leaves this scene for "UserHands"; the dealt cards are kept on GameManager.instance's
		/// players rather than here.
		/// </summary>
		public void MakeUserHands ()
		{
				SoundManager.instance.ButtonClickSound ();
				SceneManager.LoadScene ("UserHands");
		}

		/// <summary>
		/// Stops all coroutines first so no running card move can overwrite the reset. It then
		/// turns every slot and RemainingCard to the card back and returns RemainingCard to where
		/// Start found it.
		/// </summary>
		public void ResetTable ()
		{
				if (SoundManager.instance != null) {
						SoundManager.instance.ButtonClickSound ();
				}
				StopAllCoroutines ();
				if (cardDeck != null) {
						cardDeck.ForEach (card => {
								card.isInHand = false;
						});
				}
				Sprite cardImage = Resources.Load ("Cards/Deck Back", typeof(Sprite)) as Sprite;
				for (int i = 0; i < userCardsDisplay.Length; i++) {
						userCardsDisplay [i].sprite = cardImage;
				}
				for (int i = 0; i < ai1CardsDisplay.Length; i++) {
						ai1CardsDisplay [i].sprite = cardImage;
				}
				for (int i = 0; i < ai2CardsDisplay.Length; i++) {
						ai2CardsDisplay [i].sprite = cardImage;
				}
				RemainingCard.transform.position = RemainingCardOriginalPos;
				RemainingCard.transform.rotation = Quaternion.Euler (Vector3.zero);
				RemainingCard.SetActive (true);
				RemainingCard.GetComponent<Image> ().sprite = cardImage;

				// Acts only on the first array found with 18 slots. The user's extra slot was
				// cloned at runtime, so it is destroyed and trimmed off the array, while an AI's
				// eighteenth slot is only hidden because the array still holds it.
				if ((userCardsDisplay.Length == 18)) {
						Image lastCardObj = userCardsDisplay.Last ();
						Destroy (lastCardObj.gameObject);
						userCardsDisplay = userCardsDisplay.Take (userCardsDisplay.Count () - 1).ToArray ();
				} else if ((ai1CardsDisplay.Length == 18)) {
						Image lastCardObj = ai1CardsDisplay.Last ();
						lastCardObj.gameObject.SetActive (false);
				} else if ((ai2CardsDisplay.Length == 18)) {
						Image lastCardObj = ai2CardsDisplay.Last ();
						lastCardObj.gameObject.SetActive (false);
				}
		}

		/// <summary>
		/// Creates the quit dialog on first use and reactivates it later. Each time it is
		/// reparented under this object with unit scale and zero local position.
		/// </summary>
		public void BackToHome ()
		{
				SoundManager.instance.ButtonClickSound ();
				if (quitGameDialog == null) {
						quitGameDialog = Instantiate (quitGameDialogPrefab);
				} else {
						quitGameDialog.SetActive (true);
				}
				quitGameDialog.name = "QuitGameDialog";
				quitGameDialog.transform.SetParent (transform, false);
				quitGameDialog.transform.localScale = Vector3.one;
				quitGameDialog.transform.localPosition = Vector3.zero;
		}

		public void Settings ()
		{
				SoundManager.instance.ButtonClickSound ();
				if (settingsDialog == null) {
						// Loaded from Resources only on first use; later calls just reactivate the
						// cached instance.
						settingsDialog = Instantiate (Resources.Load ("DialogBoxes/SettingsDialog", typeof(GameObject))) as GameObject;
						settingsDialog.name = "SettingsDialog";
						settingsDialog.transform.SetParent (transform, false);
						settingsDialog.transform.localPosition = Vector3.zero;
						settingsDialog.transform.localScale = Vector3.one;
				} else {
						settingsDialog.SetActive (true);
				}
		}

		/// <summary>
		/// Invoked by name after a two-second delay; OnRemainingCardClicked hides the glow again.
		/// </summary>
		void StartGlowing ()
		{
				glow.gameObject.SetActive (true);
				glow.enabled = true;
		}

		/// <summary>
		/// Assigned only by CheckDifficulties.
		/// </summary>
		private Difficultytype difficultyType;

		void CheckDifficulties ()
		{
				difficultyType = Difficultytype.Hard;
		}

		/// <summary>
		/// Both shuffle methods give each AI that exists a new finalHand, built by a fresh
		/// AIHandsManager from that AI's dealt cardList. They differ only in which AIHandsManager
		/// method they call.
		/// </summary>
		void EasyShuffleAICards ()
		{
				if (GameManager.instance.ai1 != null) {
						GameManager.instance.ai1.finalHand = new AIHandsManager ().GetReshuffleAIHands (GameManager.instance.ai1.cardList);
				}
				if (GameManager.instance.ai2 != null) {
						GameManager.instance.ai2.finalHand = new AIHandsManager ().GetReshuffleAIHands (GameManager.instance.ai2.cardList);
				}
		}

		void HardShuffleAICards ()
		{
				if (GameManager.instance.ai1 != null) {
						GameManager.instance.ai1.finalHand = new AIHandsManager ().GetAIHands (GameManager.instance.ai1.cardList);
				}
				if (GameManager.instance.ai2 != null) {
						GameManager.instance.ai2.finalHand = new AIHandsManager ().GetAIHands (GameManager.instance.ai2.cardList);
				}
		}

		/// <summary>
		/// Shows the Hand_1 hint only for a first-time player; it is invoked by name two seconds
		/// after dealing or after the last-card move.
		/// </summary>
		public void StartTutorial ()
		{
				if (GameManager.isUserPlayingFirstTime) {
						Hand_1.SetActive (true);
				}
		}
}
