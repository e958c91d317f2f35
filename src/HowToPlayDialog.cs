/*
 * Shows a paged tutorial: each child of cards is a page, only the page at currentCard is active,
 * and Next and Previous step through the pages and update the buttons' interactable state. Each
 * time the dialog is enabled, it shows the scene's GoogleAd interstitial when one is loaded and
 * ads are allowed, then requests another. Finish hands closing to the Dialog component's reverse
 * animation, while Close deactivates the dialog directly; both first restore Time.timeScale to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class HowToPlayDialog : MonoBehaviour {

    public GameObject cards;

    public Button finishButton;
    public Button nextButton;
    public Button previousButton;
    public GameObject RulesPanel;
    public GameObject StepsPanel;
    public GameObject RanksPanel;
    int currentCard;
	/// <summary>
	/// Taken from the scene's GoogleAd on each enable and cleared in OnDisable.
	/// </summary>
	public InterstitialAd interstitial;

	private void OnEnable()
	{
		// Expects a GoogleAd in the scene, because ad is dereferenced without a check.
		GoogleAd ad = GameObject.FindObjectOfType<GoogleAd>();
		interstitial = ad.interstitial;
	
		if (interstitial != null && interstitial.IsLoaded() && GameManager.instance.ShowAds ()) {
			interstitial.Show ();
			// The new request comes after Show, so a later opening can find a loaded interstitial.
			ad.RequestInterstitial ();
		}
	}
	private void OnDisable()
	{
		if (interstitial != null) 
		{
			interstitial = null;
		}

	}

    void Start()
    {
        // Start runs only on the first activation, so reopening the dialog keeps whichever page
        // was showing last.
        currentCard = 0;
        for (int i = 0; i < cards.transform.childCount; ++i)
        {
            if (i != currentCard)
                cards.transform.GetChild(i).gameObject.SetActive(false);
        }

        // The first page is showing, so there is nothing to go back to.
        previousButton.interactable = false;
        finishButton.gameObject.SetActive(false);
    }

    #region Button Actions
    public void OnNext()
    {
        SoundManager.instance.ButtonClickSound();

        // With 5 pages the index runs from 0 to 4; at 4 this guard makes Next do nothing.
        if (currentCard + 1 < cards.transform.childCount)
        {
            cards.transform.GetChild(currentCard).gameObject.SetActive(false);
            currentCard += 1;
            cards.transform.GetChild(currentCard).gameObject.SetActive(true);
            previousButton.interactable = true;

            // Disables Next on the last page. For example, with 3 pages, moving from index 1 to 2
            // gives 2 + 1 == 3.
            if (currentCard + 1 == cards.transform.childCount)
                nextButton.interactable = false;
        }
    }

    public void OnPrevious()
    {
        SoundManager.instance.ButtonClickSound();

        if (currentCard - 1 >= 0)
        {
            cards.transform.GetChild(currentCard).gameObject.SetActive(false);
            currentCard -= 1;
            cards.transform.GetChild(currentCard).gameObject.SetActive(true);

            // Going back always leaves a later page, so Next is shown and enabled again.
            nextButton.gameObject.SetActive(true);
            nextButton.interactable = true;

            // Returning to page 0 disables Previous.
            if (currentCard - 1 < 0)
                previousButton.interactable = false;
        }
    }
    #endregion

    public void OnFinish()
    {
        // Restores normal time before the reverse animation, in case the game was paused.
        Time.timeScale = 1;
        SoundManager.instance.ButtonClickSound();
        GetComponent<Dialog>().PlayReverseAnimation("DialogAnimation");
    }

    public void OnClose()
    {
        Time.timeScale = 1;
        SoundManager.instance.ButtonClickSound();
        gameObject.SetActive(false);
    }

    public void OnRules()
    {
        SoundManager.instance.ButtonClickSound();
    }

    public void OnSteps()
    {
        SoundManager.instance.ButtonClickSound();
    }

    public void OnRanks()
    {
        SoundManager.instance.ButtonClickSound();
    }
}
