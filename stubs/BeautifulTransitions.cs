// Stand-in for the Beautiful Transitions plug-in: TransitionIn shows the object and calls the
// callback, TransitionOut hides it.
using System;
using UnityEngine;

namespace FlipWebApps.BeautifulTransitions.Scripts.Transitions
{
    public static class TransitionHelper
    {
        public static void TransitionIn(GameObject gameObject, Action onTransitionComplete = null)
        {
            gameObject.SetActive(true);
            onTransitionComplete?.Invoke();
        }

        public static void TransitionOut(GameObject gameObject) { gameObject.SetActive(false); }
    }
}

namespace FlipWebApps.BeautifulTransitions.Scripts.Transitions.Components
{
    public class TransitionManager : MonoBehaviour { }
}
