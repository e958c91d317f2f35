/*
 * Component whose Start does nothing; it holds no state or behavior.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class SubscribeProduct : MonoBehaviour
{
    void Start()
    {

    }

}
