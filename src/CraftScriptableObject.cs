/*
 * Data assets for crafting recipes. Each recipe names the item it produces, the amount crafted, a
 * required level and a list of ingredient entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftScriptableObject : ScriptableObject
{
    public ItemScriptableObject craftedItem;
    public int craftAmount;
    public int requiredLvl;
    public List<Craft> craftResources = new List<Craft>();
   
}

[System.Serializable]
public class Craft
{
    public ItemScriptableObject craftObject;
    public int amount;
    /// <summary>
    /// Serialized with the recipe asset, next to the required amount.
    /// </summary>
    public int amountinplayer;
}
