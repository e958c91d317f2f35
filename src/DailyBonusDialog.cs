/*
 * Grants the daily chip bonus as soon as the dialog becomes active, saves the new chip count and
 * the receipt time, and shows the amount. Close and Okay both resume time, refresh the home menu's
 * chip display if one was found, and hide the dialog; they differ only in the sound played.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyBonusDialog : MonoBehaviour {

    public Text Description;
    private int bonusAmount;
    private HomeMenuUI homeMenuUI;
    // Use this for initialization
    void OnEnable () {
        SoundManager.instance.DailyBonusSound();
        homeMenuUI = FindObjectOfType<HomeMenuUI>();
        // This runs on every enable, so each activation adds another bonus and updates the stored
        // gift time.
        bonusAmount = GameManager.GetDailyBonus();
        GameManager.instance.user.AddChips(bonusAmount);
        GameManager.instance.SetPlayerChips(GameManager.instance.user.chips);
        Description.text = "You received " + bonusAmount.ToString() + " chips !!";
        GameManager.instance.giftReceived = true;
        GameManager.instance.SetGiftReceived(DateTime.Now);
    }

    private void OnDisable()
    {
        homeMenuUI = null;
    }
    //Close the dialog box and back to game
    public void Close()
    {
        Time.timeScale = 1f;
        SoundManager.instance.ButtonClickSound();
        if (homeMenuUI != null)
        {
            homeMenuUI.ShowChips();
        }
        this.gameObject.SetActive(false);
    }

    public void Okay()
    {
        Time.timeScale = 1f;
        SoundManager.instance.DailyBonusSound();
        if (homeMenuUI != null)
        {
            homeMenuUI.ShowChips();
        }
        this.gameObject.SetActive(false);
    }
}
