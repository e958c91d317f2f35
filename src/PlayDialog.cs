/*
 * Lets the player choose a table: a point value times a chip value gives the bet. Start sorts the
 * configured arrays, or defaults when they are empty, and maps the chip slider's range onto array
 * indexes. Slider and toggle handlers keep the amounts and the total label in step. PlayNow checks
 * that the user can pay, stores the table in GameManager, resets the user and both AI players, and
 * deducts the bet from each. It then shows a floating "-bet" label and loads GamePlay after that
 * label's clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayDialog : MonoBehaviour {
    
    [Header("JORDAN")]
    public GameObject NotenoughchipsDialog;
    public GameObject NotEnoughChipsDialogPrefab;
    public Text ChipAmountText;
    public Text PointAmountText;
    public Slider ChipAmountSlider;
    public Slider PointAmountSlider;

    /// <summary>
    /// Sorted ascending in Start, so index 0 is the smallest, and slider values are used as
    /// indexes.
    /// </summary>
    public int[] tablePoints;
    public int[] tableChips;

    public Text totalBetText;

    public ToggleGroup pointToggleGroup;
    public Button playButton;
    public Button closeButton;
    private int ChipAmount;
    private int PointAmount;
    
    /// <summary>
    /// PlayNow disables both buttons, so each opening re-enables them.
    /// </summary>
    private void OnEnable()
    {
        playButton.interactable = true;
        closeButton.interactable = true;
    }

    // Use this for initialization
    void Start()
    {
        if (tablePoints == null || tablePoints.Length == 0)
        {
            tablePoints = new int[] { 11, 15, 21 };
        }

        Array.Sort(tablePoints);
        // PointAmount starts at the smallest point value, while the label shows the active
        // toggle's name. SetPointAmountText(Toggle) later reads the value from the toggle's name.
        PointAmount = tablePoints[0];
        PointAmountText.text = pointToggleGroup.ActiveToggles().FirstOrDefault().name;

        if (tableChips == null || tableChips.Length == 0)
        {
            tableChips = new int[] { 500, 1000, 2500, 5000, 10000, 25000, 50000, 100000 };
        }

        Array.Sort(tableChips);

        ChipAmountSlider.minValue = 0;
        // The slider spans 0 to Length-1, one step per entry. With the 8 defaults, value 3 selects
        // 5000.
        ChipAmountSlider.maxValue = tableChips.Length - 1;
        ChipAmountSlider.value = 0;
        ChipAmount = tableChips[(int)ChipAmountSlider.value];
        ChipAmountText.text = ChipAmount.ToString();

        // With the defaults the opening total is 11 × 500 = 5500.
        totalBetText.text = (ChipAmount * PointAmount).ToString();
    }

    /// <summary>
    /// Returns tablePoints[sliderValue] when the value is a valid index, otherwise
    /// GameManager.minPointAmount. With the defaults, 2 gives 21 and 5 gives the fallback.
    /// </summary>
    private int GetPointsFromSliderValue(int sliderValue)
    {
        if (tablePoints != null)
        {
            for (int i = 0; i < tablePoints.Length; ++i)
            {
                if (sliderValue == i)
                {
                    return tablePoints[i];
                }
            }
        }
        else
            return GameManager.minPointAmount;

        return GameManager.minPointAmount;
    }

    /// <summary>
    /// Same index mapping over tableChips, with the same GameManager.minPointAmount fallback as
    /// GetPointsFromSliderValue.
    /// </summary>
    private int GetChipsFromSliderValue(int sliderValue)
    {
        if (tableChips != null)
        {
            for (int i = 0; i < tableChips.Length; ++i)
            {
                if (sliderValue == i)
                {
                    return tableChips[i];
                }
            }
        }
        else
            return GameManager.minPointAmount;

        return GameManager.minPointAmount;
    }

    public void PlayNow()
    {
        // Disabled before anything else, so a second tap cannot deduct the bet twice while the
        // animation runs.
        playButton.interactable = false;
        closeButton.interactable = false;
        SoundManager.instance.ButtonClickSound();
        int bet = PointAmount * ChipAmount;
        // A remaining balance of exactly zero is allowed. For example, 6000 chips against a 5500
        // bet leaves 500 and proceeds.
        if ((GameManager.instance.user.chips - bet) >= 0)
        {
            GameManager.instance.CurrentTableChips = ChipAmount;
            GameManager.instance.CurrentTablePoints = PointAmount;
            GameManager.instance.Set = 1;
            // All three players are cleared before any chips are deducted.
            if (GameManager.instance.ai1 != null)
                GameManager.instance.ai1.clearForNewGame();
            if (GameManager.instance.ai2 != null)
                GameManager.instance.ai2.clearForNewGame();
            if (GameManager.instance.user != null)
                GameManager.instance.user.clearForNewGame();

            GameManager.instance.user.SubtractChips(bet);
            GameManager.instance.SetPlayerChips(GameManager.instance.user.chips);

            // Each AI pays the same bet, and its new balance is saved.
            if (GameManager.instance.ai1 != null)
            {
                GameManager.instance.ai1.SubtractChips(bet);
                GameManager.instance.SetAi1Chips(GameManager.instance.ai1.chips);
            }
            if (GameManager.instance.ai2 != null)
            {
                GameManager.instance.ai2.SubtractChips(bet);
                GameManager.instance.SetAi2Chips(GameManager.instance.ai2.chips);
            }

            // The label is loaded from Resources by name and parented with worldPositionStays
            // false, so it keeps its local layout inside this dialog.
            GameObject ChipAmountSubtractTextObj = Instantiate(Resources.Load("ChipAmountAnimation")) as GameObject;
            ChipAmountSubtractTextObj.name = "ChipAmountAnimation";
            ChipAmountSubtractTextObj.transform.SetParent(transform, false);
            ChipAmountSubtractTextObj.GetComponent<Text>().text = "-" + bet;
            Animator anim = ChipAmountSubtractTextObj.GetComponent<Animator>();
            // GamePlay is scheduled to load only in this branch, that is, when the loaded Animator
            // starts out disabled.
            if (!anim.enabled)
            {
                anim.enabled = true;
                RuntimeAnimatorController ac = anim.runtimeAnimatorController;
                float animationClipDuration = 0;
                // If no clip has this name, the duration stays 0 and the wait is just the extra 1
                // s.
                for (int i = 0; i < ac.animationClips.Length; i++)
                {
                    if (ac.animationClips[i].name == "ReverseChipAmountAnimation")
                    {
                        animationClipDuration = ac.animationClips[i].length;
                        break;
                    }
                }
                anim.SetTrigger("Subtract");

                // For example, a 0.5 s clip gives a 1.5 s wait before the label is destroyed and
                // the scene changes.
                StartCoroutine(wait(animationClipDuration + 1.0f, ChipAmountSubtractTextObj));
            }
        }
        else
        {
            // Opens the chips dialog and closes this one; OnEnable re-enables the buttons the next
            // time it opens.
            NotenoughchipsDialog.SetActive(true);
            Close();
        }
    }

    /// <summary>
    /// Uses real time, so the wait finishes even if Time.timeScale is 0.
    /// </summary>
    IEnumerator wait(float length, GameObject obj)
    {
        yield return new WaitForSecondsRealtime(length);
        Destroy(obj);
        SceneManager.LoadScene("GamePlay");
    }


    /// <summary>
    /// Reads the ChipAmountSlider field, not the slider passed in.
    /// </summary>
    public void SetChipAmountText(Slider chipSlider)
    {
        ChipAmount = GetChipsFromSliderValue((int)ChipAmountSlider.value);
        ChipAmountText.text = ChipAmount.ToString();
        totalBetText.text = (ChipAmount * PointAmount).ToString();
    }

    public void SetPointAmountText(Slider pointSlider)
    {
        PointAmount = GetPointsFromSliderValue((int)PointAmountSlider.value);
        PointAmountText.text = PointAmount.ToString();
        totalBetText.text = (ChipAmount * PointAmount).ToString();
    }

    /// <summary>
    /// The toggle's name must be an integer string, because Int32.Parse throws otherwise. A toggle
    /// named "15" sets PointAmount to 15.
    /// </summary>
    public void SetPointAmountText(Toggle pointToggle)
    {
        SoundManager.instance.ButtonClickSound();
        PointAmount = Int32.Parse(pointToggle.name);
        PointAmountText.text = PointAmount.ToString();
        totalBetText.text = (ChipAmount * PointAmount).ToString();
    }

    public void Close()
    {
        Time.timeScale = 1;
        SoundManager.instance.ButtonClickSound();
        gameObject.SetActive(false);
    }
}
