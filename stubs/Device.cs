// Stand-ins for device plug-ins (no phone here): the share sheet and the vibrator print what they
// are handed.
using System;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public void ShareStoreURL() { Console.WriteLine("share: " + GameManager.instance.androidUrl); }
}

public static class Vibration
{
    public static void Vibrate(long milliseconds) { Console.WriteLine("vibrate: " + milliseconds + " ms"); }
}
