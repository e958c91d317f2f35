/*
 * On Start, begins endless punch-eased LeanTween scale tweens on the X and Y axes, one style for a
 * collect button and one for a card image, chosen by two flags that may both be set.
 */
using System;
using UnityEngine;

public class ImageTransition : MonoBehaviour {

    public bool CollectButton;
    public bool CardImage;

	// Use this for initialization
	void Start () {
        if (CollectButton)
            AnimateCollectButton();

        if (CardImage)
            AnimateCardImage();
	}

    private void AnimateCollectButton()
    {
        // A target between 0.5 and 1 is drawn separately for each axis, once only. The duration is
        // the frame time at Start × 50, for example about 0.83 s at 60 fps, and setRepeat(-1)
        // repeats it forever.
        LeanTween.scaleX(transform.gameObject, UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Time.deltaTime * 50).setEase(LeanTweenType.punch).setRepeat(-1);
        LeanTween.scaleY(transform.gameObject, UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Time.deltaTime * 50).setEase(LeanTweenType.punch).setRepeat(-1);
    }

    private void AnimateCardImage()
    {
        // Both axes punch toward 1.08. The duration is the frame time × 100, about 1.67 s at 60
        // fps.
        LeanTween.scaleX(transform.gameObject, 1.08f, Time.deltaTime * 100).setRepeat(-1).setEase(LeanTweenType.punch);
        LeanTween.scaleY(transform.gameObject, 1.08f, Time.deltaTime * 100).setRepeat(-1).setEase(LeanTweenType.punch);
    }
}
