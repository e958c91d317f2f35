/*
 * Splash scene: plays a transition in on the logo object, spins a shine image, and after about
 * four seconds of scaled game time loads the Home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions.Components;


public class SplashScreen : MonoBehaviour {

    public GameObject objectToAnimate;
    public Transform shineImage;
    public TransitionManager transitionManager;
    private float timeLeft;

    // Use this for initialization
    void Start () {
		TransitionHelper.TransitionIn(objectToAnimate, null);
        timeLeft = 4f;
	}
	
	// Update is called once per frame
	void Update () {
        // The shine turns at 50 degrees per second, and timeLeft counts down from 4 with the same
        // scaled frame time.
        shineImage.Rotate(0f, 0f, -50f * Time.deltaTime);
        timeLeft -= Time.deltaTime;
        if (timeLeft < 0f)
        {
            SceneManager.LoadScene("Home");
        }
    }
}
