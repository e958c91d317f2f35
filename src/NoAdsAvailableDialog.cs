/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class NoAdsAvailableDialog : MonoBehaviour {
}
