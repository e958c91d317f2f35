/*
 * Shows a reward message formatted by SetRewardText. Close and Okay behave the same, restoring
 * time, playing a click and hiding the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDialog : MonoBehaviour {
    
    public Text rewardText;
    
    // Use this for initialization
    void Start()
    {
        // Start runs once per object, so the reward sound plays only on the first activation, not
        // on later reopenings.
        SoundManager.instance.RewardSound();
    }

    public void SetRewardText(int value)
    {
        rewardText.text = "You received " + value + " chips !!";
    }

    public void Close()
    {
        Time.timeScale = 1;
         SoundManager.instance.ButtonClickSound();
        gameObject.SetActive(false);
    }

    public void Okay()
    {
        Time.timeScale = 1;
        SoundManager.instance.ButtonClickSound();
        gameObject.SetActive(false);
    }

}
