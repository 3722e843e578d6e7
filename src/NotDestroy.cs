/*
 * Keeps this object alive across scene loads, starting from Start.
 */
using UnityEngine;


public class NotDestroy : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this);
    }
}
