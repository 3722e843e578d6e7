/*
 * Enums and the asset type for inventory items. An item asset holds its icon, localization keys,
 * slot and equipment category, rarity, weight, price, stack limit, id, the amounts it restores,
 * clothing stats and slot count. A context-menu command derives the localization keys from the id
 * and registers them in the shared language word list.
 */
using UnityEngine;

public enum SlotType { Bag, Cloth, Tool, Used, Medical_or_Food }
public enum ToolType { none,Drill,Axe }
public enum ClothType { ironSuit, helmet }
public enum Rare {Common, Rare, Epic, Legendary }
public class ItemScriptableObject : ScriptableObject
{
public Sprite icon;
public string name_key;
public string descr_key;
public SlotType type;
public ClothType clothIs;
public ToolType toolIs;
public Rare rare;
public int weight;
public int price;
public int max;
public int id;
public int healAmount;
public int waterAmount;
public int hungerAmount;
public float ClothDefence;
public float ClothDurability;
public int slotes;

[ContextMenu("Updatee")]
private void Updatee()
    {
        // Keys follow the id, so an item with id 12 gets "_12name" and "_12descr".
        name_key = "_" + id.ToString()+"name";
        descr_key = "_" + id.ToString() + "descr";
        WordKey nameKey = new WordKey();
        WordKey descrKey = new WordKey();
        nameKey.key = name_key;
        nameKey.hide = false;
        descrKey.key = descr_key;
        descrKey.hide = false;
        Debug.Log(nameKey + " " + descrKey);
        
        
        // Both inserts go to index 0, so the description key ends up ahead of the name key at the
        // front of the list. Running the command again adds duplicate entries.
        LangsList.langs.translates.words.Insert(0, nameKey);
        LangsList.langs.translates.words.Insert(0, descrKey);
       
    }
}
