/*
 * Data asset for one buildable block: key, rotation flag, icon, colour type, prefab and item cost.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildScriptableObject : ScriptableObject
{
    public string NameKey = "_bblock";
    public bool rotate;
    public Sprite icon;
    public ColorType type;
    public GameObject prefab;
    public List<ItemAndAmount> requiredItems;
}
