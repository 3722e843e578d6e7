/*
 * Crafting recipe asset type that adds nothing to its recipe base class.
 */
using UnityEngine;
public class CraftItem : CraftScriptableObject
{
   
}
