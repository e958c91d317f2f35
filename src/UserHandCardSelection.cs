/*
 * A Unity UI component for one card in the user's hand. A click toggles the card between raised
 * and lowered by playing the "RaiseCard" clip forward or in reverse, and reports the change
 * through static events that all instances share. MoveCard clones the card's object, strips the
 * clone of this component and starts a coroutine that slides the clone onto a target before
 * raising onCardPlaced. Each mover subscribes DestroyObject to that event, which removes the clone
 * only when the placed card is its own. A static flag, set on enable during the user's first game,
 * drives a tutorial sequence of pointer objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UserHandCardSelection : MonoBehaviour
{

    /// <summary>
    /// The events are static, so a subscriber hears about cards from every instance, not just one.
    /// </summary>
    public delegate void UserHandCardSelectionEvents(Card card);
    public static event UserHandCardSelectionEvents onCardSelected;
    public static event UserHandCardSelectionEvents onCardDropped;
    public static event UserHandCardSelectionEvents onCardPlaced;

    /// <summary>
    /// Shared by all instances: once any card enables during a first game, it stays true until
    /// ChangePosTutorial receives click 4.
    /// </summary>
    private static bool showHand = false;
    public Card card;

    public bool isRaised, isHidden;


    private Animation animationComponent;
    private Image currentImage;
    private Button currentButton;
    /// <summary>
    /// Holds only the latest clone; calling MoveCard again before the first move ends replaces the
    /// reference.
    /// </summary>
    private GameObject duplicate;

    //Card hand
    public GameObject Hand_1;
    public GameObject Hand_2;
    public GameObject Hand_3;
    public GameObject Hand_Confirm;

    private void OnEnable()
    {
        // Components are cached and the raised and hidden state is reset each time the object is
        // enabled, not once at creation.
        currentImage = GetComponent<Image>();
        currentButton = GetComponent<Button>();
        isRaised = false;
        isHidden = false;
        animationComponent = GetComponent<Animation>();
        SetCardImage(card);
        if (GameManager.isUserPlayingFirstTime)
        {
            showHand = true;
        }
    }

    public void SetCardImage(Card card)
    {
        if (card != null)
        {
            // The sprite is looked up by the card's ToString under a Cards resource folder; a null
            // card or a missing sprite leaves the current image unchanged.
            Sprite cardImage = Resources.Load("Cards/" + card.ToString(), typeof(Sprite)) as Sprite;
            if (cardImage != null)
            {
                currentImage.sprite = cardImage;
            }
        }
    }

    public void RaiseCard()
    {
        SoundManager.instance.RaiseCardSound();
        isRaised = true;
        animationComponent["RaiseCard"].speed = 1;
        animationComponent.Play("RaiseCard");
    }

    public void DropCard()
    {
        SoundManager.instance.RaiseCardSound();
        isRaised = false;
        // Reverse playback starts from the clip's end, so the card travels back down over the full
        // length of the rise.
        animationComponent["RaiseCard"].speed = -1;
        animationComponent["RaiseCard"].time = animationComponent["RaiseCard"].length;
        animationComponent.Play("RaiseCard");
    }
    public void OnClick()
    {
        // Every click flips the state, so selected and dropped events alternate for the same card.
        if (!isRaised)
        {
            RaiseCard();

            if (onCardSelected != null)
            {
                onCardSelected(card);
            }
        }
        else
        {
            DropCard();
            if (onCardDropped != null)
            {
                onCardDropped(card);
            }
        }
    }

    public void DisableButtonComponent()
    {
        currentButton.enabled = false;
    }

    public void EnableButtonComponent()
    {
        currentButton.enabled = true;
    }

    public void HideCard()
    {
        isHidden = true;
        // A transparent colour hides the card while raycastTarget is false, so clicks fall through
        // to whatever lies beneath it.
        currentImage.color = new Color32(255, 255, 255, 0);
        currentImage.raycastTarget = false;
        currentButton.interactable = false;
    }
    public void ShowCard()
    {
        isHidden = false;
        currentImage.color = new Color32(255, 255, 255, 255);
        currentImage.raycastTarget = true;
        currentButton.interactable = true;
    }
    public void MoveCard(Transform origin, Transform destination)
    {
        // The clone starts under the original's parent at the same local position, so it appears
        // exactly over the card it copies.
        duplicate = Instantiate(origin.gameObject);
        duplicate.transform.SetParent(origin.parent);
        duplicate.name = "selectedCard";
        duplicate.transform.SetParent(origin.parent);
        duplicate.transform.localPosition = origin.localPosition;
        duplicate.transform.localScale = Vector3.one;
        duplicate.tag = "Untagged";
        // Removing the copied component keeps the clone from acting as a clickable hand card.
        if (duplicate.GetComponent<UserHandCardSelection>() != null)
        {
            Destroy(duplicate.GetComponent<UserHandCardSelection>());
        }
        // Each call adds another handler. DestroyObject removes one handler again once this card's
        // placement is reported.
        onCardPlaced += DestroyObject;
        StartCoroutine(Move(duplicate.transform, destination, 0.2f));
    }


    public void MoveCard(Transform origin, Transform destination, bool showDestination, int index = -1)
    {
        duplicate = Instantiate(origin.gameObject);
        duplicate.transform.SetParent(origin.parent);
        duplicate.name = "selectedCard";
        duplicate.transform.SetParent(origin.parent);
        duplicate.transform.localPosition = origin.localPosition;
        duplicate.transform.localScale = Vector3.one;
        duplicate.tag = "Untagged";
        // The clone is moved under the destination's parent, optionally at a given sibling index,
        // so it is drawn in that container's order.
        if (showDestination)
        {
            duplicate.transform.SetParent(destination.parent);
            if (index >= 0)
            {
                duplicate.transform.SetSiblingIndex(index);
            }
        }
        if (duplicate.GetComponent<UserHandCardSelection>() != null)
        {
            Destroy(duplicate.GetComponent<UserHandCardSelection>());
        }
        onCardPlaced += DestroyObject;
        if (!showDestination)
        {
            StartCoroutine(Move(duplicate.transform, destination, 0.2f));
        }
        else
        {
            StartCoroutine(Move(duplicate.transform, destination, 0.2f, showDestination));
        }
    }

    /// <summary>
    /// Each frame t grows by deltaTime/time; at 60 fps with time 0.2 that is about 0.083, so the
    /// move ends after roughly 12 frames. Lerp runs from the current position, so the motion eases
    /// out and lands exactly once t reaches 1.
    /// </summary>
    IEnumerator Move(Transform origin, Transform destination, float time)
    {
        float t = 0;

        while (t < 1)
        {
            t += Time.deltaTime / time;
            origin.transform.position = Vector3.Lerp(origin.position, destination.position, t);
            yield return null;
        }
        // On arrival the destination's container is switched on and takes the clone's sprite
        // before the event fires with this instance's card.
        destination.parent.gameObject.SetActive(true);
        destination.GetComponent<Image>().sprite = origin.GetComponent<Image>().sprite;
        if (onCardPlaced != null)
        {
            onCardPlaced(card);
        }
    }
    IEnumerator Move(Transform origin, Transform destination, float time, bool showdestination)
    {
        float t = 0;

        while (t < 1)
        {
            t += Time.deltaTime / time;
            origin.transform.position = Vector3.Lerp(origin.position, destination.position, t);
            yield return null;
        }
        if (showdestination)
        {
            destination.gameObject.SetActive(true);
            // When the target is this card itself, it becomes visible again and the event is held
            // back 0.2 seconds, so the clone briefly stays on top.
            if (destination.gameObject == gameObject)
            {
                ShowCard();
                yield return new WaitForSeconds(0.2f);
            }
        }
        if (onCardPlaced != null)
        {
            onCardPlaced(card);
        }
    }

    // Each moving card handles the end of its own move only
    private void DestroyObject(Card card)
    {
        // Every subscribed instance receives each placement, so a card ignores any placement that
        // is not its own.
        if (card != this.card)
        {
            return;
        }
        onCardPlaced -= DestroyObject;
        if (card != null && duplicate != null)
        {
            Destroy(duplicate);
        }
    }

    /// <summary>
    /// ///// To change the hand position based on the click, currently only when the game starts.
    /// </summary>

    public void ChangePosTutorial(int clickno)
    {
        // Click numbers other than 2, 3 or 4 change nothing; click 4 clears the shared flag and
        // ends the tutorial for all cards.
        if (showHand)
        {
            if (clickno == 2)
            {
                Hand_1.SetActive(false);
                Hand_2.SetActive(true);
                Hand_3.SetActive(false);
                Hand_Confirm.SetActive(false);
            }
            else if (clickno == 3)
            {
                Hand_1.SetActive(false);
                Hand_2.SetActive(false);
                Hand_3.SetActive(true);
                Hand_Confirm.SetActive(false);
            }
            else if (clickno == 4)
            {
                Hand_1.SetActive(false);
                Hand_2.SetActive(false);
                Hand_3.SetActive(false);
                Hand_Confirm.SetActive(true);
                showHand = false;
            }
        }
    }



    void OnDestroy()
    {
        // Stopping the coroutines keeps an unfinished move from raising the event later.
        // Unsubscribing keeps the static event from holding on to the destroyed instance.
        StopAllCoroutines();
        onCardPlaced -= DestroyObject;
    }
}
