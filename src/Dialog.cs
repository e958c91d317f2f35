/*
 * Base behaviour for animated popups. Start pauses the game (timeScale 0) and plays the open
 * animation; PlayReverseAnimation closes the popup by running the animation backward or firing the
 * Animator's "close" trigger, then waits the clip length and raises the static onAnimationOver
 * event. DestroyGameObject, subscribed just before that wait, destroys the popup when the event
 * names an open/close clip, and OnDestroy restores time and unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dialog : MonoBehaviour {

    public delegate void AnimationEvents(string animtionName);
    /// <summary>
    /// Static, so every live Dialog that has subscribed receives each animation-over name, not only
    /// the one that started the wait.
    /// </summary>
    public static event AnimationEvents onAnimationOver;

    public Animator anim;
    public Animation animationComponent;

    private void Start()
    {
        SoundManager.instance.DialogOpenClose();
        if(anim == null)
        {
            anim = GetComponent<Animator>();
        }
        animationComponent = GetComponent<Animation>();

        Time.timeScale = 0f;
        //Play open dialog animation
        if (anim != null)
        {
            anim.Play("DialogOpenAnimation");
        }
    }

    public void PlayReverseAnimation(string animationName)
    {
        float animationLength = 0;
        if (animationComponent != null)
        {
            // Legacy Animation path: speed -1 with time set to the clip's length plays the clip
            // from its end back to its start, e.g. a 0.5 s clip starts at 0.5 and runs down to 0.
            animationLength = animationComponent[animationName].length;

            animationComponent[animationName].speed = -1;
            animationComponent[animationName].time = animationLength;
            animationComponent.Play(animationName);

            onAnimationOver += DestroyGameObject;
            StartCoroutine(WaitForAnimationEnd(animationLength, animationName));
        }
        else if (anim != null)
        {
            // if close button is clicked queue new animation as per name which will eventually Destroy Gameobject
            if (animationName == "DialogAnimation")
            {
                // With an Animator the open clip is looked up under its own name, so the wait
                // length and the name passed to DestroyGameObject both match
                // "DialogOpenAnimation".
                animationName = "DialogOpenAnimation";
            }
            AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;

            // Lookup through current running animation and get its current length
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i].name == animationName)
                {
                    // If no clip matches, animationLength stays 0 and the wait ends almost at
                    // once.
                    animationLength = clips[i].length;
                }
            }

            //Queue new animation
            anim.SetTrigger("close");

            //Delete Dialog after dialog animation is over.
            onAnimationOver += DestroyGameObject;
            StartCoroutine(WaitForAnimationEnd(animationLength, animationName));
        }
   }

    public void DestroyGameObject(string animationName)
    {
        if (!String.IsNullOrEmpty(animationName))
        {
            // Only the two open/close clip names trigger destruction; other names raised on the
            // shared event are ignored by this handler.
            if (animationName == "DialogAnimation" || animationName == "DialogOpenAnimation")
            {
                // Unsubscribing before Destroy keeps the static event from holding a delegate to a
                // destroyed object.
                onAnimationOver -= DestroyGameObject;
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    //wait for the animation to be over
    public static IEnumerator WaitForAnimationEnd(float animationLength, string animtionName)
    {
        yield return new WaitForSeconds(animationLength);
        onAnimationOver?.Invoke(animtionName);
    }

    private void OnDestroy()
    {
        // Undoes the pause set in Start, whichever path destroyed the dialog.
        Time.timeScale = 1f;
        SoundManager.instance.DialogOpenClose();
        onAnimationOver -= DestroyGameObject;
        StopAllCoroutines();
    }
}
