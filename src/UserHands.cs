/*
 * Drives the scene where the player splits their dealt cards into three-card hands. Start finds
 * the card objects tagged "Card", sorts them by numeric name, binds them to the GameManager user's
 * cards and lays them out. The static selection events from UserHandCardSelection feed
 * AddCardToSelection and RemoveCardFromSelection, which keep the static cardsSelected list at
 * three cards or fewer and switch the confirm button on and off. OnConfirm turns the three
 * selected cards into a Hand in the static hands list and animates them into the next free hand
 * slot. Once hands reaches maxHands, the hands are stored on the user and Continue is enabled.
 * Cancel, reset, sort and remaining-card buttons rework that shared state, and a first-time
 * tutorial path limits which cards can be clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene controller for hand building. The first instance is published in the static instance field
/// so the event handlers can reach its buttons.
/// </summary>
public class UserHands : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only when no instance exists yet. AddCardToSelection, RemoveCardFromSelection,
    /// DropAllSelectedCards, OnConfirm and OnReset change button states through it rather than
    /// through this.
    /// </summary>
    public static UserHands instance;
    /// <summary>
    /// Filled in Start by tag search and sorted by numeric object name, so object i lines up with
    /// card i in userCardList. Objects past the card count are deactivated.
    /// </summary>
    public GameObject[] userCardsGameObject;
    /// <summary>
    /// Working order of the player's cards. It starts as the very list held by GameManager's user,
    /// is replaced by a sorted list in OnSortCards, and is extended by OnRemainingCard.
    /// </summary>
    private List<Card> userCardList;
    /// <summary>
    /// Cards currently raised for the next hand, three at most. It is static so the static enable
    /// and disable helpers can read it. It stays null until a selection, drop, reset or confirm
    /// creates it.
    /// </summary>
    public static List<Card> cardsSelected;
    /// <summary>
    /// Confirmed hands in confirmation order, null until the first AddHand or OnReset. Its count
    /// compared with maxHands decides when hand building is finished.
    /// </summary>
    private static List<Hand> hands;
    /// <summary>
    /// Number of hands to build, taken from the game's card count by integer division. For example,
    /// 12 cards gives 4 hands and 13 cards also gives 4.
    /// </summary>
    private int maxHands;
    /// <summary>
    /// Slot for GameManager's extra remainingCard. It is hidden when there is none, and tapping it
    /// moves that card into the player's row.
    /// </summary>
    public GameObject RemainingCard;
    public GameObject confirmButton;
    public GameObject continueButton;
    public GameObject ResultCanvas;
    public GameObject UserHandCanvas;
    /// <summary>
    /// Display slots for confirmed hands. Their children without a Button hold the card images, and
    /// a slot is filled in order as hands are confirmed.
    /// </summary>
    public GameObject[] handsObjects;
    public GameObject Hand_Confirm;
    public GameObject Hand_Continue;
    public GameObject sortButton;
    public GameObject tutorial_Hand;
    public GameObject Hand_Cancel;
    public GameObject ResetButton;
    /// <summary>
    /// Row objects the tutorial has pointed at so far. Its count, from 0 to 3, is the current
    /// tutorial step.
    /// </summary>
    private List<GameObject> tutorialCards = new List<GameObject>();
    /// <summary>
    /// Dialog instances are created on first open and re-shown on later opens.
    /// </summary>
    private GameObject quitGameDialog;
    private GameObject settingsDialog;
    /// <summary>
    /// Stays false while the first-time tutorial still limits clicks. It becomes true after the
    /// first hand cancel, or at once for a returning player.
    /// </summary>
    private bool cardTutorialOver;

#region Unity Engine methods

    /// <summary>
    /// Subscribes to the card selection events while active. OnDisable removes the same handlers so
    /// the static events stop calling into this object.
    /// </summary>
    private void OnEnable()
    {

        RegisterEvents();
    }

    private void OnDisable()
    {
        // Asks Unity to free assets loaded through Resources, such as card sprites and dialogs,
        // that nothing references any more.
        Resources.UnloadUnusedAssets();
        UnRegisterEvents();
    }

    /// <summary>
    /// Keeps the first instance as the shared one and hooks the scene-unloaded callback that clears
    /// the static lists.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }

        SceneManager.sceneUnloaded += UnloadScene;
    }

    // Update is called once per frame
    private void Update()
    {
        // In Unity, Escape is also the Android back key; either one opens the quit dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHome();
        }
    }

    /// <summary>
    /// Runs for every unloaded scene but acts only on this one. It empties the lists so static
    /// state from this round does not carry into the next load of the scene.
    /// </summary>
    private void UnloadScene(Scene s)
    {
        if (s.name == GameScene.UserHands.ToString())
        {
            // Unsubscribing keeps the static sceneUnloaded event from calling into this component
            // after the scene is gone. Awake subscribes again on the next load.
            SceneManager.sceneUnloaded -= UnloadScene;
            if (userCardList.Count > 0)
            {
                // userCardList can be the same list object as the GameManager user's cardList, in
                // which case that list is emptied too.
                userCardList.Clear();
            }

            if (hands != null)
            {
                // hands is the same list object handed to the user as finalHand in OnFinalHand, so
                // clearing it also empties that reference's contents.
                hands.Clear();
            }

            if (cardsSelected != null)
            {
                cardsSelected.Clear();
            }

            if (tutorialCards.Count > 0 || tutorialCards != null)
            {
                tutorialCards.Clear();
            }
        }
    }

#endregion

    /// <summary>
    /// Raised cards are added to cardsSelected and dropped cards are removed from it.
    /// </summary>
    private void RegisterEvents()
    {
        UserHandCardSelection.onCardSelected += AddCardToSelection;
        UserHandCardSelection.onCardDropped += RemoveCardFromSelection;
    }

    /// <summary>
    /// The order matters. Static lists are reset first, then card objects are found and sorted,
    /// cards are bound and laid out, and finally the remaining card, button states and tutorial are
    /// set up.
    /// </summary>
    private void Start()
    {
        // Static fields keep their values from any earlier load of this scene, so they are reset
        // before any card event can arrive.
        hands = null;
        cardsSelected = null;
       // FindGameObjectsWithTag returns only active objects. The sort that follows orders them
       // numerically by name, so "2" comes before "10". A name that is not an integer makes
       // Int32.Parse throw FormatException.
       userCardsGameObject = GameObject.FindGameObjectsWithTag("Card");
       
        // sort userCardsGameObject
        Array.Sort(userCardsGameObject, (x, y) => Int32.Parse(x.name).CompareTo(Int32.Parse(y.name)));
        // Worked example: 12 cards in the game gives maxHands = 12 / 3 = 4.
        maxHands = GameManager.numberOfCardInGame / 3;
        if (userCardsGameObject != null && userCardsGameObject.Length > 0)
        {
            // If the user or their card list is missing, userCardList stays unset, and the
            // assignment below does nothing because it tests userCardList.
            if (GameManager.instance.user != null && GameManager.instance.user.cardList != null)
            {
                userCardList = GameManager.instance.user.cardList;
            }

            AssignCardToEachUserCards(userCardList);
        }

        SetRemainingCard();
        // Both buttons start locked: confirm waits for three selected cards, and continue waits
        // for all hands.
        ContinueButtonInteractable(false);
        ConfirmButtonInteractable(false);
        cardTutorialOver = false;
        FirstTimePlayerTutorial();
        
    }

    #region Card GameObject
    /// <summary>
    /// Spreads cards evenly over the parent panel, centred on the middle card. When checkActive is
    /// false only active objects are placed; when it is true all of them are. The list needs at
    /// least one element, because First throws on an empty list. Example: a 550-wide panel leaves
    /// 500; with 10 cards the spacing is 50 and midIndex is 5, so card 0 lands at x = -250 and card
    /// 9 at x = 200.
    /// </summary>
    private void ArrangeUserCards(bool checkActive=false)
    {
        List<GameObject> cardObjects = userCardsGameObject.ToList();
        if (!checkActive)
        {
            cardObjects = cardObjects.FindAll(c => c.activeInHierarchy);
        }

        float panelWidth = cardObjects.First().transform.parent.GetComponent<RectTransform>().rect.width - 50f;
        float spacing = panelWidth / cardObjects.Count;
        float 
            initialXposition = 0; // user cards container position
        // Rows of more than 17 cards are shifted 30 units to the right.
        if (cardObjects.Count > 17)
        {
            initialXposition+=30;
        }
        int midIndex = cardObjects.Count / 2;
        
        for (int i = 0; i < cardObjects.Count; i++)
        {
           RectTransform rectTrans = cardObjects[i].transform.GetComponent<RectTransform>();
           Vector2 pos = rectTrans.anchoredPosition;
           pos.x = (initialXposition) + (midIndex - i) * -spacing;
           rectTrans.anchoredPosition = pos;

        }
        cardObjects.Clear();
    }

    /// <summary>
    /// Assign Card to each user card game object
    /// </summary>
    /// <param name="list"></param>
    private void AssignCardToEachUserCards(List<Card> list)
    {
        if (userCardList != null && userCardList.Count > 0)
        {
            DisableExcessCardGameObject(userCardsGameObject, userCardList);
            ArrangeUserCards();
            

            for (int i = 0; i < userCardsGameObject.Length; i++)
            {
                
                // The activity test runs first. After DisableExcessCardGameObject, every active
                // object has an index below userCardList.Count, so the list read stays in range.
                if (userCardsGameObject[i].activeInHierarchy && userCardList[i] != null)
                {
                   AssignCardToCardGameObject(userCardsGameObject[i], userCardList[i]);
                   
                }
            }
        }
    }

    /// <summary>
    /// Used to Show all user card that are active to true.
    /// Used when cancel button is pressed, then the card in the cancelledHand objects will be replace back to original position.
    /// </summary>
    /// <param name="list"></param>
    private void ShowAllUserCardGameObject(List<Card> list)
    {
        
        if (userCardList != null && userCardList.Count > 0)
        {
            DisableExcessCardGameObject(userCardsGameObject, userCardList);
        
            for (int i = 0; i < userCardsGameObject.Length; i++)
            {
                if (userCardsGameObject[i].activeInHierarchy && userCardList[i] != null)
                {
                    var userHandCardSelect = userCardsGameObject[i].GetComponent<UserHandCardSelection>();
                    if (userHandCardSelect != null)
                    {
                        userHandCardSelect.ShowCard();
                        // DropCard is called only for raised cards, but isRaised is set to false
                        // in every case.
                        if (userHandCardSelect.isRaised)
                        {
                            userHandCardSelect.DropCard();
                        }

                        userHandCardSelect.isRaised = false;
                    }
                
                    
                }
            }
        }
    }
    
    /// <summary>
    /// Used to Disable all excess card gameObject that are not in use.
    /// </summary>
    /// <param name="gameObjectList"></param>
    /// <param name="list"></param>
    private void DisableExcessCardGameObject(GameObject[] gameObjectList, List<Card> list)
    {
        if (gameObjectList.Length > list.Count)
        {
            for (int i = list.Count; i < gameObjectList.Length; i++)
            {
                gameObjectList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Used to Assign card to card gameObject
    /// </summary>
    /// <param name="cardGameObject"></param>
    /// <param name="card"></param>
    private void AssignCardToCardGameObject(GameObject cardGameObject, Card card)
    {
        UserHandCardSelection cardSelectScript = cardGameObject.GetComponent<UserHandCardSelection>();
        if (cardSelectScript != null)
        {
            cardSelectScript.card = card;
            cardSelectScript.isRaised = false;
            cardSelectScript.SetCardImage(card);
        }
    }

    /// <summary>
    /// Used to replace all selected cards in the user cards objects into their original sibling index position.
    /// </summary>
    private void DropAllSelectedCards()
    {
        if (cardsSelected == null)
        {
            cardsSelected = new List<Card>();
        }
        if (cardsSelected != null)
        {
            for (int i = 0; i < cardsSelected.Count; i++)
            {
                Card selectedCard = cardsSelected[i];
                GameObject card = userCardsGameObject.ToList().Find(x =>
                    x.GetComponent<UserHandCardSelection>().card == selectedCard);

                if (card != null)
                {
                    if (card.GetComponent<UserHandCardSelection>().isRaised)
                    {
                        card.GetComponent<UserHandCardSelection>().DropCard();
                    }
                }
            }
        }
        // reset cardsSelected back to original by creating new List of Card.
        cardsSelected = new List<Card>();

        // The list was just replaced with an empty one, so this branch always runs and confirm
        // always ends locked.
        if (cardsSelected.Count<3)
        {
            instance.ConfirmButtonInteractable(false);
        }
    }

    /// <summary>
    /// Used to assign card in which the card is not in the hand to the card game object.
    /// This is used when sort button is performed or tapped.
    /// </summary>
    private void DisplayNonFinalCards()
    {
        DisableExcessCardGameObject(userCardsGameObject,userCardList);
        
        for (int i = 0; i < userCardList.Count; i++)
        {
            // The index comes from userCardList, so this expects at least as many row objects as
            // cards.
            if (userCardsGameObject[i] != null)
            {
                AssignCardToCardGameObject(userCardsGameObject[i], userCardList[i]);
                
                UserHandCardSelection userHandCardSelect = userCardsGameObject[i].GetComponent<UserHandCardSelection>();
                if (hands != null && hands.Any(hand => hand.handCards.Contains(userCardList[i])))
                {
                    userHandCardSelect.HideCard();
                }
                else
                {
                    userHandCardSelect.ShowCard();
                }
            }
        }
    }
    #endregion

#region Dialog popup
    /// <summary>
    /// Clones the prefab under this object at the local origin and unit scale, and keeps the clone
    /// in settingsDialog so OnSettings can re-show it. A null prefab leaves settingsDialog
    /// unchanged.
    /// </summary>
    public void InstantiateDialog(GameObject dialog)
    {
        if (dialog != null)
        {
            settingsDialog = Instantiate(dialog);
            // Copying the prefab name drops the "(Clone)" suffix that Unity adds to instantiated
            // objects.
            settingsDialog.name = dialog.name;
            settingsDialog.transform.SetParent(this.transform, false);
            settingsDialog.transform.localPosition = Vector3.zero;
            settingsDialog.transform.localScale = Vector3.one;
        }
    }
#endregion
#region Hand GameObject
    /// <summary>
    /// Used to transition the confirmed card from user cards game object into display hand.
    /// The confirmed cards will move in the hand based on their rank.
    /// </summary>
    /// <param name="list"></param>
    private void StartTransition(List<Card> list)
    {
        if (list != null && list.Count == 3)
        {
            GameObject emptyPositionHandsObjects = GetEmptyPositionHandsObjects();
            List<GameObject> cardsToTransition = new List<GameObject>();

            for (int i = 0; i < userCardsGameObject.Length; i++)
            {
                if (userCardsGameObject[i].GetComponent<UserHandCardSelection>() != null)
                {
                    UserHandCardSelection userHandCardSelect = userCardsGameObject[i].GetComponent<UserHandCardSelection>();
                    if (userHandCardSelect.isRaised && list.Contains(userHandCardSelect.card))
                    {
                        cardsToTransition.Add(userCardsGameObject[i]);
                    }
                }
            }
            // transitional animation from card selection into hand
            if (cardsToTransition.Count == 3)
            {

                // Function to sort the list of card based on rank
                cardsToTransition.Sort((x, y) => x.GetComponent<UserHandCardSelection>().card.Rank.CompareTo(y.GetComponent<UserHandCardSelection>().card.Rank));
                for (int i = 0; i < cardsToTransition.Count; i++)
                {
                    UserHandCardSelection userHandCardSelect = cardsToTransition[i].GetComponent<UserHandCardSelection>();
                    userHandCardSelect.MoveCard(cardsToTransition[i].transform, emptyPositionHandsObjects.transform.GetChild(i));
                    userHandCardSelect.HideCard();
                    userHandCardSelect.DropCard();
                }
            }
        }
        else
        {
            Debug.Log((list != null) ? (list.Count == 3) ? "list.count==3" : "list.count: "+list.Count : "list: null");
        }
    }

    /// <summary>
    /// Used to get the empty hand display object.
    /// Competes (3) cards are display in a display object.
    /// </summary>
    /// <returns></returns>
    private GameObject GetEmptyPositionHandsObjects()
    {
        if (hands != null && hands.Count>0)
        {
            for (int i = 0; i < hands.Count; i++)
            {
                int activeHand = handsObjects.ToList().FindAll(h => h.activeInHierarchy).Count;
                if (activeHand<hands.Count && hands.Count <= handsObjects.Length && !handsObjects[i].activeInHierarchy)
                {
                    return handsObjects[i];
                }
            }
        }

        return null;
    }
#endregion

    /// <summary>
    /// Tests patterns from trio down to high cards and returns the first match. A hand that passes
    /// several tests therefore takes the earliest one; for example, a straight flush is never
    /// reported as a straight.
    /// </summary>
    private HandType GetHandType(Hand hand)
    {
        if (hand.IsTrio())
        {
            return HandType.Trio;
        }
        else if (hand.IsStraightFlush())
        {
            
            return HandType.StraightFlush;
        }
        else if (hand.IsStraight())
        {
            
            return HandType.Straight;
        }
        else if (hand.IsFlush())
        {
            return HandType.Flush;
        }
        else if (hand.IsPairOfTwo())
        {
            return HandType.PairOfTwos;
        }
        else
        {
            return HandType.HighCards;
        }
    }

    /// <summary>
    /// Scans every active UserHandCardSelection in the scene and disables clicks on those that are
    /// neither raised nor selected. Cards already in hands get locked too. cardsSelected must be
    /// non-null when this runs.
    /// </summary>
    public static void DisableNonSelectedCards()
    {
        UserHandCardSelection[] selectableCards = FindObjectsOfType<UserHandCardSelection>();
        foreach (var selectableCard in selectableCards)
        {
            if (!selectableCard.isRaised && !cardsSelected.Contains(selectableCard.card))
            {
                selectableCard.DisableButtonComponent();
            }
        }
    }

    /// <summary>
    /// Re-enables clicks only on cards that are lowered, not selected and not in any confirmed
    /// hand. When hands is null, every card counts as outside a hand. Raised cards keep their
    /// current state.
    /// </summary>
    public static void EnableNonSelectedCards()
    {
        UserHandCardSelection[] selectableCards = FindObjectsOfType<UserHandCardSelection>();
        for (var i = 0; i < selectableCards.Length; i++)
        {
            var selectableCard = selectableCards[i];
            bool isCardNotRaised = !selectableCard.isRaised;
            bool isCardNotOnCardSelected = !cardsSelected.Contains(selectableCard.card);
            bool isCardNotOnHands = hands != null
                ? !hands.Any(h => h.handCards.Contains(selectableCard.card))
                : true;

            if (isCardNotRaised)
            {
                if (isCardNotOnCardSelected && isCardNotOnHands)
                {
                    selectableCard.EnableButtonComponent();
                }
            }

        }
        
    }

    /// <summary>
    /// Loads the sprite named after the remaining card's ToString from Resources/Cards, then makes
    /// the slot fully opaque and clickable. Without a remaining card the slot is hidden.
    /// </summary>
    private void SetRemainingCard()
    {
        if (GameManager.instance.remainingCard != null)
        {
            // enable Remaining Card
            Image img = RemainingCard.GetComponent<Image>();
            img.sprite = Resources.Load("Cards/"+GameManager.instance.remainingCard.ToString(), typeof(Sprite)) as Sprite;
            img.color = new Color32(255,255,255,255);
            img.raycastTarget = true;
            RemainingCard.GetComponent<Button>().interactable = true;
        }
        else
        {
            RemainingCard.SetActive(false);
        }
        
    }

#region Continue Button
    /// <summary>
    /// When no continue button is assigned, this does nothing.
    /// </summary>
    public void ContinueButtonInteractable(bool value)
    {
        if (continueButton != null)
        {
            continueButton.GetComponent<Button>().interactable = value;
        }
    }
#endregion

#region change Non selected Cards Color
    /// <summary>
    /// Change the card color of non-selected cards. And set them not-clickable
    /// </summary>
    private void ChangeNonSelectedCardsColor()
    {
        UserHandCardSelection[] selectableCards = FindObjectsOfType<UserHandCardSelection>();
        foreach (var selectableCard in selectableCards)
        {
            if (!selectableCard.isRaised && cardsSelected != null && !cardsSelected.Contains(selectableCard.card) && hands != null && !hands.Any(h => h.handCards.Contains(selectableCard.card)))
            {
                selectableCard.DisableButtonComponent();
                (selectableCard.gameObject.GetComponent<Image>()).color = new Color32(200,200,200,255);
            }
        }

        if (RemainingCard.activeInHierarchy)
        {
            RemainingCard.GetComponent<Button>().enabled = false;
            RemainingCard.GetComponent<Image>().color = new Color32(200,200,200,255);
        }
        
    }

    /// <summary>
    /// Set back the color of non-selected cards to original. And set them clickable
    /// </summary>
    private void SetOriginalColorOfNonSelectedCard()
    {
        UserHandCardSelection[] selectableCards = FindObjectsOfType<UserHandCardSelection>();
        foreach (var selectableCard in selectableCards)
        {
            if (!selectableCard.isRaised && cardsSelected != null && !cardsSelected.Contains(selectableCard.card) && hands != null && !hands.Any(h => h.handCards.Contains(selectableCard.card)))
            {
                selectableCard.EnableButtonComponent();
                (selectableCard.gameObject.GetComponent<Image>()).color = new Color32(255,255,255,255);
            }
        }

        if (RemainingCard.activeInHierarchy)
        {
            RemainingCard.GetComponent<Button>().enabled = true;
            RemainingCard.GetComponent<Image>().color = new Color32(255,255,255,255);
        }
    }
#endregion

#region Confirm Button Interactable
    /// <summary>
    /// When no confirm button is assigned, this does nothing.
    /// </summary>
    public void ConfirmButtonInteractable(bool value)
    {
        if (confirmButton != null)
        {
            confirmButton.GetComponent<Button>().interactable = value;
        }
    }
#endregion

#region EventSystem
    /// <summary>
    /// Handler for onCardSelected. A card is added only while fewer than three are selected.
    /// Reaching three locks the other cards and enables confirm, and a fourth selection is ignored.
    /// </summary>
    private void AddCardToSelection(Card card)
    {
        if (cardsSelected == null)
        {
            cardsSelected = new List<Card>();
        }
        if (cardsSelected != null && cardsSelected.Count < 3)
        {
            cardsSelected.Add(card);
            if (cardsSelected.Count == 3)
            {
                DisableNonSelectedCards();
                if (instance != null)
                {
                    instance.ConfirmButtonInteractable(true);
                }
                else
                {
                    instance.ConfirmButtonInteractable(false);
                }
            }
        }

        // The tutorial advances on every selection event; this is how it moves from one
        // highlighted card to the next.
        FirstTimePlayerTutorial();
    }
    
    /// <summary>
    /// Handler for onCardDropped. It removes a card only if it is in the selection. With fewer than
    /// three left, it unlocks the free cards and locks confirm.
    /// </summary>
    private void RemoveCardFromSelection(Card card)
    {
        if (cardsSelected == null)
        {
            cardsSelected = new List<Card>();
        }

        if (cardsSelected != null && cardsSelected.Count > 0 && cardsSelected.Contains(card))
        {
            cardsSelected.Remove(card);
            if (cardsSelected.Count < 3)
            {
                EnableNonSelectedCards();
                instance.ConfirmButtonInteractable(false);
            }
            
        }
    }

    private void UnRegisterEvents()
    {
        UserHandCardSelection.onCardSelected -= AddCardToSelection;
        UserHandCardSelection.onCardDropped -= RemoveCardFromSelection;
    }

#endregion

    #region Event methods

        /// <summary>
         /// Used to get the card from user card gameObject based on sprite passed in 
         /// </summary>
         /// <param name="spr"></param>
         /// <returns></returns>
        private Card GetCardFromUserObjects(Sprite spr)
        {
            List<GameObject> userCgo = userCardsGameObject.ToList();
            
            List<GameObject> checkIfCardIsHidden = 
                userCgo.FindAll(x => x.GetComponent<UserHandCardSelection>().isHidden);
            GameObject c = checkIfCardIsHidden.Find(x => x.GetComponent<Image>().sprite == spr);
            
            if (c != null)
            {
                return c.GetComponent<UserHandCardSelection>().card;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Matches text made of the rank, a space and the suit against userCardList, and returns
        /// null when nothing matches.
        /// </summary>
        private Card GetCardByName(string cardName)
        {
            return userCardList.Find(x => x.Rank+" "+x.Suit == cardName);
        }

        /// <summary>
        /// Builds a Hand from the cards, classifies it, stores it and animates it into a slot. It
        /// is ignored once maxHands hands exist. The last hand triggers OnFinalHand; otherwise free
        /// cards are unlocked and continue stays locked.
        /// </summary>
        private void AddHand(List<Card> handCards)
        {
            if (hands == null)
            {
                hands = new List<Hand>();
            }
            if (hands != null && hands.Count<maxHands)
            {
                Hand tmpHand = new Hand(handCards);
                tmpHand.typeOfHand = GetHandType(tmpHand);
                hands.Add(tmpHand);
                StartTransition(handCards);
                if (IsFinalHand())
                {
                    OnFinalHand();
                }
                else
                {
                    EnableNonSelectedCards();
                    ContinueButtonInteractable(false);
                }
            }
            
        }

        /// <summary>
        /// Removes the first stored hand whose cards all appear in handCards. hands must be
        /// non-null whenever handCards is non-null.
        /// </summary>
        private void RemoveHand(List<Card> handCards)
        {
            Hand hand = null;
            if (handCards!=null)
            {
                foreach (var item in hands)
                {
                    if (IsSameHand(handCards, item))
                    {
                        hand = item;
                        break;
                    }
                }

                if (hand != null)
                {
                    hands.Remove(hand);
                }

                // Once the count is below maxHands the round is no longer complete, so continue is
                // locked and the free cards regain colour and clicks.
                if (hands.Count<maxHands)
                {
                    continueButton.GetComponent<Button>().interactable = false;
                    SetOriginalColorOfNonSelectedCard();
                }
            }
        }

        /// <summary>
        /// Writes each hand's card sprites into the children of the matching slot, but only when
        /// the slot's child count equals the hand's card count. The loop runs over every slot and
        /// reads hands[i], so it expects one hand per slot.
        /// </summary>
        private void ShowAllHands(List<Hand> hands)
        {
            if (hands != null && hands.Count > 0 && hands.Count <= handsObjects.Count() )
            {
                for (int i = 0; i < handsObjects.Count(); i++)
                {
                    Hand hand = hands[i];
                    if (hand.handCards.Count == handsObjects[i].transform.childCount)
                    {
                        for (int ii = 0; ii < hand.handCards.Count; ii++)
                        {
                            Sprite img = Resources.Load("Cards/"+hand.handCards[ii].ToString(), typeof(Sprite)) as Sprite;
                            handsObjects[i].transform.GetChild(ii).GetComponent<Image>().sprite = img;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets every card image in every slot (children without a Button) to the deck-back sprite,
        /// then hides the slot. OnReset uses it to clear the display.
        /// </summary>
        private void HideAllHands()
        {
            if (handsObjects != null)
            {
                for (int i = 0; i < handsObjects.Count(); i++)
                {
                    for (int ii = 0; ii < handsObjects[i].transform.childCount; ii++)
                    {
                        GameObject card = handsObjects[i].transform.GetChild(ii).gameObject;
                        if (card.GetComponent<Button>() == null && card.GetComponent<Image>() != null)
                        {

                            Sprite img = Resources.Load("Cards/Deck Back", typeof(Sprite)) as Sprite;
                            card.GetComponent<Image>().sprite = img; // turn to image of back of card deck

                        }
                    }
                    handsObjects[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// True when every card of the stored hand appears in handCards; order and extra cards are
        /// ignored. Example: stored {A,B,C} against given {C,A,B,D} is true, while stored {A,B,C}
        /// against {A,B} is false.
        /// </summary>
        private bool IsSameHand(List<Card> handCards, Hand hand)
        {
            List<Card> cards = hand.handCards;
            foreach (var card in cards)
            {
                if (handCards.Contains(card) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For each cancelled card, finds its row object and the slot child showing it, hides the
        /// slot, and animates the card back into the row. The target index is the row object's
        /// index plus the card's position in the list; for example, row index 5 for the second card
        /// gives 6. A target outside the array falls back to the move without an index.
        /// </summary>
        private void MoveCardFromCancelledPositionToUserCardPosition(List<Card> handCards, GameObject cancelledHandObject)
        {
            int increment = 0;
            for (int i = 0; i < handCards.Count; i++)
            {
                Card card = handCards[i];
                GameObject userCardPosition = GetUserCardPosition(card);
                int indexOfDestinationObject = GetUserCardSiblingIndex(userCardPosition);
                indexOfDestinationObject += increment;
                GameObject cardPosition = GetCancelledCardPosition(card, cancelledHandObject);
                
                if(cardPosition != null && userCardPosition != null)
                {
                    // The slot is hidden on the first matched card; calling SetActive again for
                    // the later cards changes nothing.
                    cancelledHandObject.SetActive(false);
                    if (indexOfDestinationObject >= 0 && indexOfDestinationObject < userCardsGameObject.Length)
                    {
                        userCardPosition.GetComponent<UserHandCardSelection>().MoveCard(cardPosition.transform, userCardPosition.transform,true,indexOfDestinationObject);
                    }
                    else
                    {
                        Debug.Log("indexOfDestinationObject: "+indexOfDestinationObject);
                        userCardPosition.GetComponent<UserHandCardSelection>().MoveCard(cardPosition.transform, userCardPosition.transform,true);
                    }
                }
                // The offset grows for every card, including cards that found no match.
                increment++;
            }
        }

        /// <summary>
        /// Returns the row object holding this card by reference, or null.
        /// </summary>
        private GameObject GetUserCardPosition(Card card)
        {
            List<GameObject> userCardGo = userCardsGameObject.ToList();
            GameObject cardPosition = userCardGo.Find(x => x.GetComponent<UserHandCardSelection>().card == card);
            if (cardPosition != null)
            {
                return cardPosition;
            }

            return null;
        }

        /// <summary>
        /// Returns the array index in userCardsGameObject, or -1 when absent. Callers pass this
        /// array index as the target sibling index.
        /// </summary>
        private int GetUserCardSiblingIndex(GameObject destinationObject)
        {
            return userCardsGameObject.ToList().FindIndex(x => x == destinationObject);
        }

        /// <summary>
        /// Finds the slot child whose sprite name equals the card's ToString, the same name used to
        /// load card sprites from Resources/Cards. Children with a Button are skipped.
        /// </summary>
        private GameObject GetCancelledCardPosition(Card card, GameObject cancelledHandObject)
        {
            if (card != null && cancelledHandObject != null)
            {
                for (int i = 0; i < cancelledHandObject.transform.childCount; i++)
                {
                    GameObject childCard = cancelledHandObject.transform.GetChild(i).gameObject;
                    if (childCard.GetComponent<Button>() == null && childCard.GetComponent<Image>() != null)
                    {
                        if (card.ToString() == childCard.GetComponent<Image>().sprite.name)
                        {
                            return childCard;
                        }

                    }
                }
            }

            return null;
        }


        /// <summary>
        /// True only when exactly maxHands hands exist.
        /// </summary>
        private bool IsFinalHand()
        {
            if (hands != null && hands.Count == maxHands)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// this is used to check the type of hand of each hand
        /// </summary>
        private void OnFinalHand()
        {
            SetFinalHandType();
            DisableNonSelectedCards();
            ContinueButtonInteractable(true);
            GameManager.instance.user.finalHand = hands;

            ChangeNonSelectedCardsColor();
            if (GameManager.isUserPlayingFirstTime)
            {
                Hand_Continue.SetActive(true);
            }

            sortButton.GetComponent<Button>().interactable = false;
        }
        
        /// <summary>
        /// Used to set the type of hand of each hands
        /// </summary>
        private void SetFinalHandType()
        {
            for (int i = 0; i < hands.Count; i++)
            {
                Hand hand = hands[i];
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

    #endregion

    #region OnButtonTapEvents

        /// <summary>
        /// Takes the extra card into the player's cards. Both lists are checked separately because
        /// they can be different list objects after a sort. The first inactive row object is
        /// activated for the card, the row is laid out again, and the card is animated in from the
        /// slot. A card is added only if an inactive row object is left, since First throws
        /// otherwise.
        /// </summary>
        public void OnRemainingCard()
        {
            // The slot button is disabled first so the extra card cannot be taken twice.
            RemainingCard.GetComponent<Button>().enabled = false;

            if (GameManager.instance.remainingCard != null)
            {
                if (!userCardList.Contains(GameManager.instance.remainingCard))
                {
                    userCardList.Add(GameManager.instance.remainingCard);
                }

                if (!GameManager.instance.user.cardList.Contains(GameManager.instance.remainingCard))
                {
                    GameManager.instance.user.cardList.Add(GameManager.instance.remainingCard);
                }

                // assign sprite to remainingCard
                // set RemainingCard to active false
                GameObject card = userCardsGameObject.First(x => !x.activeInHierarchy);
                card.GetComponent<Image>().sprite = RemainingCard.GetComponent<Image>().sprite;
                card.SetActive(true);
                // Layout runs after activation so the new card is placed among the active ones.
                ArrangeUserCards();
                AssignCardToCardGameObject(card, GameManager.instance.remainingCard);
                UserHandCardSelection userHandCardSelect = card.GetComponent<UserHandCardSelection>();
                if (card != null && userHandCardSelect!=null)
                {
                    int indexOfCard = GetUserCardSiblingIndex(card);
                    RemainingCard.SetActive(false);
                    // With three cards already selected, the new card starts locked like the other
                    // free cards.
                    if (cardsSelected != null && cardsSelected.Count == 3)
                    {
                        userHandCardSelect.DisableButtonComponent();
                    }

                    if (indexOfCard >= 0)
                    {
                        userHandCardSelect.MoveCard(RemainingCard.transform, card.transform, true,indexOfCard);
                    }
                    else
                    {
                        userHandCardSelect.MoveCard(RemainingCard.transform, card.transform, true);
                    }
                }
                
            }
        }

        /// <summary>
        /// Returns to the start of hand building. It lowers selected cards, re-shows the whole row,
        /// empties hands and the selection, unlocks cards, locks confirm and continue, re-enables
        /// sorting, and turns every slot face-down and hidden.
        /// </summary>
        public void OnReset()
        {
            // This must run before cardsSelected is replaced, because it finds the raised objects
            // through that list.
            DropAllSelectedCards();
            ShowAllUserCardGameObject(userCardList);
            hands = new List<Hand>();
            cardsSelected = new List<Card>();
            if (cardsSelected.Count<3)
            {
                EnableNonSelectedCards();
                instance.ConfirmButtonInteractable(false);
            }


            // hands was just emptied, so this is true unless maxHands is 0.
            if (!IsFinalHand())
            {
                instance.ContinueButtonInteractable(false);
            }

            sortButton.GetComponent<Button>().interactable = true;

            HideAllHands();

            if (GameManager.isUserPlayingFirstTime)
            {
                if (Hand_Confirm.activeInHierarchy)
                {
                    Hand_Confirm.SetActive(false);
                }
                
                if (Hand_Continue.activeInHierarchy)
                {
                    Hand_Continue.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Switches to the result canvas and records that the first play is finished, both in
        /// GameManager and through PlayerPrefsUtility. PlayerPrefs.Save writes it to storage at
        /// once.
        /// </summary>
        public void OnContinue()
        {
            ResultCanvas.SetActive(true);
            UserHandCanvas.SetActive(false);
            
            
            Hand_Continue.SetActive(false);
            GameManager.isUserPlayingFirstTime = false;
            PlayerPrefsUtility.SetEncryptedString("player_playing_firsttime", "false");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Loads and instantiates the quit dialog under this object on first use. Later calls
        /// re-show the cached instance.
        /// </summary>
        public void OnHome()
        {
            SoundManager.instance.ButtonClickSound();
            if (quitGameDialog == null)
            {
                quitGameDialog = Resources.Load("DialogBoxes/QuitGameDialog", typeof(GameObject)) as GameObject;
                if (quitGameDialog != null)
                {
                    quitGameDialog = Instantiate(quitGameDialog);
                    quitGameDialog.name = quitGameDialog.name;
                    quitGameDialog.transform.SetParent(this.transform, false);
                    quitGameDialog.transform.localPosition = Vector3.zero;
                    quitGameDialog.transform.localScale = Vector3.one;
                }
            }
            else
            {
                quitGameDialog.SetActive(true);
            }
        }

        /// <summary>
        /// settingsDialog first holds the loaded prefab, then InstantiateDialog replaces it with
        /// the clone. If loading fails it stays null, and the next tap tries again.
        /// </summary>
        public void OnSettings()
        {
            SoundManager.instance.ButtonClickSound();
            if (settingsDialog == null)
            {
                settingsDialog = Resources.Load("DialogBoxes/SettingsDialog", typeof(GameObject)) as GameObject;
                InstantiateDialog(settingsDialog);
            }
            else
            {
                settingsDialog.SetActive(true);
            }
        }

        /// <summary>
        /// Replaces userCardList with the user's sorted cards, clears any selection and rebinds
        /// every row object in the new order, keeping hand cards hidden. When all hands are already
        /// built, free cards stay locked.
        /// </summary>
        public void OnSortCards()
        {
            SoundManager.instance.ButtonClickSound();
            // sort cards
            userCardList = GameManager.instance.user.sortedUserCardsBasedOnRankAndSuit();
            DropAllSelectedCards();
            DisplayNonFinalCards();
            if (IsFinalHand())
            {
                // make it noninteractable
                DisableNonSelectedCards();
            }
            else
            {
                EnableNonSelectedCards();
            }
        }

        /// <summary>
        /// With exactly three selected cards, the selection list object is passed to AddHand and a
        /// fresh empty list takes its place. In the first-time tutorial, confirming hides the
        /// confirm pointer and waits for the next placed card to show the cancel pointer.
        /// </summary>
        public void OnConfirm()
        {
            SoundManager.instance.ConfirmHandSound();
            ConfirmButtonInteractable(false);
            if (cardsSelected != null && cardsSelected.Count == 3)
            {
                AddHand(cardsSelected);
                cardsSelected = new List<Card>();
            }
            
            if (cardsSelected.Count<3)
            {
                instance.ConfirmButtonInteractable(false);
            }

            if (GameManager.isUserPlayingFirstTime)
            {
                Hand_Confirm.SetActive(false);
                if (!cardTutorialOver)
                {
                    // ShowCancelButtonHand removes this subscription itself the first time it
                    // runs.
                    UserHandCardSelection.onCardPlaced += ShowCancelButtonHand;
                }
            }
        }

        /// <summary>
        /// Recovers the hand's cards by matching each slot image sprite against hidden row objects,
        /// skipping the child named "Cancel". It then removes that hand, animates its cards back
        /// into the row, re-enables sorting, and unlocks or locks free cards depending on the
        /// selection size.
        /// </summary>
        public void OnCancelHand(GameObject finalHandObject)
        {
            List<Card> cardList = new List<Card>();
            for (int i = 0; i < finalHandObject.transform.childCount; i++)
            {
                Transform childTrans = finalHandObject.transform.GetChild(i);
                
                if (childTrans.name != "Cancel" && childTrans.GetComponent<Image>() != null && childTrans.GetComponent<Image>().sprite != null)
                {
                    if (GetCardFromUserObjects(childTrans.GetComponent<Image>().sprite) != null)
                    {
                        cardList.Add(GetCardFromUserObjects(childTrans.GetComponent<Image>().sprite));
                    }
                }

                
            }
            RemoveHand(cardList);
            MoveCardFromCancelledPositionToUserCardPosition(cardList, finalHandObject);
            
            sortButton.GetComponent<Button>().interactable = true;
            // cardsSelected is non-null here because OnConfirm always leaves a list in place
            // before a hand can exist.
            if (cardsSelected.Count<3)
            {
                EnableNonSelectedCards();
            }
            else
            {
                DisableNonSelectedCards();
            }
            if (GameManager.isUserPlayingFirstTime)
            {
                Hand_Cancel.SetActive(false);
                // Disable cancel, enable rest of the cards.
                if (!cardTutorialOver)
                {
                    EnableAllCards();
                    cardTutorialOver = true;
                    sortButton.GetComponent<Button>().interactable = true;
                    ResetButton.GetComponent<Button>().interactable = true;
                }
                
                if (Hand_Continue.activeInHierarchy)
                {
                    Hand_Continue.SetActive(false);
                }
            }
        }
    #endregion

    /// <summary>
    /// Steps the tutorial by the size of tutorialCards. At counts 0, 1 and 2, the pointer moves to
    /// row objects 4, 7 and 2 of the sorted array, and every other card is locked. At count 3, the
    /// pointer hides, the confirm pointer shows and the whole row is locked. It is called from
    /// Start and after each selection, so each pick advances one step, and it needs at least eight
    /// row objects.
    /// </summary>
    private void FirstTimePlayerTutorial()
    {
        if (GameManager.isUserPlayingFirstTime)
        {
            if (!cardTutorialOver)
            {
                // Sort and reset stay locked until the cancel step of the tutorial is done.
                sortButton.GetComponent<Button>().interactable = false;
                ResetButton.GetComponent<Button>().interactable = false;
            }
            if (tutorialCards != null)
            {
                if (tutorialCards.Count < 3)
                {
                    GameObject selectCard = null;
                    if (tutorialCards.Count == 0)
                    {
                        selectCard = userCardsGameObject[4];
                    }
                    else if (tutorialCards.Count == 1)
                    {
                        selectCard = userCardsGameObject[7];
                    }
                    else if (tutorialCards.Count == 2)
                    {
                        selectCard = userCardsGameObject[2];
                    }

                    if (!tutorialCards.Contains(selectCard))
                    {
                        tutorialCards.Add(selectCard);
                        DisableRestOfTheCard(selectCard);
                        tutorial_Hand.SetActive(true);
                        tutorial_Hand.transform.position = selectCard.transform.position;

                    }
                }
                else if(tutorialCards.Count == 3 && !cardTutorialOver)
                {
                    tutorial_Hand.SetActive(false);
                    Hand_Confirm.SetActive(true);
                    DisableRestOfTheCard(null);
                }
            }
        }
        else
        {
            // Returning players skip the tutorial entirely.
            cardTutorialOver = true;
        }
    }

    /// <summary>
    /// Locks every row object except cardObj and greys it out; cardObj itself is unlocked and shown
    /// in full white. Passing null locks all of them. The remaining-card slot is locked whenever a
    /// remaining card exists.
    /// </summary>
    private void DisableRestOfTheCard(GameObject cardObj)
    {
        for (int i = 0; i < userCardsGameObject.Length; i++)
        {
            GameObject obj = userCardsGameObject[i];
            if (cardObj != null)
            {
                if (cardObj != obj)
                {
                    obj.GetComponent<Button>().enabled = false;
                    obj.GetComponent<Image>().color = new Color32(200,200,200,255);
                    
                }
                else
                {
                    obj.GetComponent<Button>().enabled = true;
                    obj.GetComponent<Image>().color = new Color32(255,255,255,255);
                }
            }
            else
            {
                obj.GetComponent<Button>().enabled = false;
                obj.GetComponent<Image>().color = new Color32(200,200,200,255);
                
            }
            
            if (GameManager.instance.remainingCard != null)
            {
                RemainingCard.GetComponent<Button>().enabled = false;
                RemainingCard.GetComponent<Image>().color = new Color32(200,200,200,255);
            }
        }
    }

    /// <summary>
    /// Unlocks every row object and the remaining-card slot and sets them to full white, including
    /// cards already hidden in hands.
    /// </summary>
    private void EnableAllCards()
    {
        for (int i = 0; i < userCardsGameObject.Length; i++)
        {
            GameObject obj = userCardsGameObject[i];
            obj.GetComponent<Button>().enabled = true;
            obj.GetComponent<Image>().color = new Color32(255,255,255,255);
        }
        if (GameManager.instance.remainingCard != null)
        {
            RemainingCard.GetComponent<Button>().enabled = true;
            RemainingCard.GetComponent<Image>().color = new Color32(255,255,255,255);
        }
        
    }

    /// <summary>
    /// Handler for onCardPlaced during the tutorial. On its first call it unsubscribes itself,
    /// shows the cancel pointer and locks all free cards.
    /// </summary>
    private void ShowCancelButtonHand(Card card)
    {
        if (!cardTutorialOver)
        {
            UserHandCardSelection.onCardPlaced -= ShowCancelButtonHand;
            Hand_Cancel.SetActive(true);
            DisableAllCards();
        }
    }

    /// <summary>
    /// Locks and greys out every row object whose card is not in a confirmed hand, plus the
    /// remaining-card slot. hands must be non-null, which holds once a hand has been confirmed.
    /// </summary>
    private void DisableAllCards()
    {
        for (int i = 0; i < userCardsGameObject.Length; i++)
        {
            GameObject obj = userCardsGameObject[i];
            if (!hands.Any(h => h.handCards.Contains(obj.GetComponent<UserHandCardSelection>().card)))
            {
                obj.GetComponent<Button>().enabled = false;
                obj.GetComponent<Image>().color = new Color32(200,200,200,255);
            }
        }

        if (GameManager.instance.remainingCard != null)
        {
            RemainingCard.GetComponent<Button>().enabled = false;
            RemainingCard.GetComponent<Image>().color = new Color32(200,200,200,255);
        }
    }
}
