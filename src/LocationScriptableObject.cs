/*
 * Data asset for a map location. It holds the scene index, a coming-soon flag, a danger-level
 * sprite, localization keys and the food items found there. A context-menu command derives the
 * keys from the asset's name and registers them in the shared language word list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationScriptableObject : ScriptableObject
{
    public int scene;
    public bool ComingSoon;
    public Sprite dangerLVL;
  

    public string NameKey;
    public string descriptionKey;
    public List<FoodItem> itemsInLocation;

    [ContextMenu("AddToLang")]
    public void Addword()
    {
        // The asset's own name is used, so an asset called Forest gets "_Forest_name" and
        // "_Forest_desc". Repeated runs add duplicate entries at the front of the list.
        NameKey = "_" + name + "_name";
        descriptionKey = "_" + name + "_desc";
        WordKey nameKey = new WordKey();
        WordKey descrKey = new WordKey();
        nameKey.key = NameKey;
        nameKey.hide = false;
        descrKey.key = descriptionKey;
        descrKey.hide = false;
        LangsList.langs.translates.words.Insert(0, nameKey);
        LangsList.langs.translates.words.Insert(0, descrKey);
    }
}
