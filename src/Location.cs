/*
 * Attaches a LocationScriptableObject to a GameObject through a public field.
 */
using UnityEngine;

public class Location : MonoBehaviour
{
    public LocationScriptableObject location;
}
