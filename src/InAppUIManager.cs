/*
 * Runs the purchase screen, keeping one static instance that AppPurchaser calls to update the
 * progress dialog and chip count; each time it is enabled it locks the dialog's okay button,
 * refreshes chips, and may show a loaded interstitial ad.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class InAppUIManager : MonoBehaviour
{
    public static InAppUIManager Instance;
    public Text coinText;
    public GameObject progressDialog;
    public ProgressDialog dialog;
    public InterstitialAd interstitial;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnDisable()
    {
        if (interstitial != null)
        {
            interstitial = null;
        }
    }
    void OnEnable()
    {
        dialog.okayButton.interactable = false;
        SetUserChipsString();
        GoogleAd ad = FindObjectOfType<GoogleAd>();
        interstitial = ad.interstitial;
        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                // The interstitial shows only when loaded and ShowAds allows it; a new one is
                // requested right after showing.
                if (GameManager.instance.ShowAds())
                {
                    interstitial.Show();
                    ad.RequestInterstitial();
                }
            }
        }
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }
    }

    public void SetUserChipsString()
    {
        coinText.text = GameManager.instance.GetPlayerChips().ToString();
    }

    public void OnChangeProgressText(string s)
    {
        dialog.OnChangeProgressText(s);
    }
}
