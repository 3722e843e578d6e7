/*
 * Holds the recipe that CraftManager reads when the slot is clicked.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class CraftSlot : MonoBehaviour
{
    public CraftScriptableObject itemInSlot;
}
