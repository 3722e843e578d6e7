/*
 * Saves and loads a chest's contents as a JSON file named after ChestId. The InventorySlot
 * children of panel mirror itemsInChest by index: EmptyChest clears the slots, FullChest copies
 * the list into them, and SaveChest copies them back and writes the file. Awake builds the path,
 * Start loads the file, and ChestOpen calls Empty, Load and Full on opening and Save on closing.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class Itms
{
    /// <summary>
    /// A null item marks an empty slot, and FullChest skips it.
    /// </summary>
    public ItemScriptableObject item;
    public int amount;
}
public class Chest : MonoBehaviour {

    #region Переменные 
    public GameObject panel;
    public List<Itms> itemsInChest;
    public int ChestId;
    
    private string savePath;
    #endregion

    private void Awake()
    {
        // ChestId 3 gives "chest3.json" inside Application.dataPath.
        savePath = Path.Combine(Application.dataPath, "chest" + ChestId + ".json");
        panel.SetActive(true);
    }

    void Start () { 
        LoadChest();
        panel.SetActive(false); 
    }
    #region Открыть | Закрыть сундук
    public void EmptyChest()
    {
        for (int i = 0; i < panel.transform.childCount; i++)
        {
            InventorySlot s = panel.transform.GetChild(i).GetComponent<InventorySlot>();
            s.item = null;
            s.amount = 0;
            s.Empty = true;
            // An alpha of 0 hides the empty slot's icon.
            s.icon.color = new Color(1, 1, 1, 0);
            s.icon.sprite = null;
            s.AmountText.text = "";
        }
    }
    public void FullChest()
    {
        for (int i = 0; i < panel.transform.childCount; i++)
        {
            InventorySlot s = panel.transform.GetChild(i).GetComponent<InventorySlot>();
            // Slots with a null item are left untouched, so EmptyChest has to run first, and
            // itemsInChest needs at least as many entries as the panel has slots.
            if (itemsInChest[i].item)
            {
                s.item = itemsInChest[i].item;
                s.amount = itemsInChest[i].amount;
                s.Empty = false;
                s.icon.color = new Color(1, 1, 1, 1);
                s.icon.sprite = s.item.icon;
                s.AmountText.text = s.amount.ToString();
            }
        }
    }
    #endregion
    #region Сохранить | Загрузить информацию о предметах в сундуке
    public void LoadChest()
    {
        // With no file, the list from the Inspector stays in use.
        if (!File.Exists(savePath))
        {
            Debug.Log("NotFoundChest!");
            return;
        }

        // A read or parse exception is swallowed and leaves itemsInChest unchanged.
        try
        {
            var content = File.ReadAllText(savePath);
            var loadObject = JsonUtility.FromJson<ChestStruct>(content);
            itemsInChest = loadObject.contains;
        }
        catch (System.Exception) { }
    }
    public void SaveChest()
    {
        // Each slot overwrites the list entry at its own index.
        for (int i = 0; i < panel.transform.childCount; i++)
        {
            Itms slot = new Itms();
            slot.item = panel.transform.GetChild(i).GetComponent<InventorySlot>().item;
            slot.amount = panel.transform.GetChild(i).GetComponent<InventorySlot>().amount;
            itemsInChest[i] = slot;
        }

        ChestStruct chs = new ChestStruct()
        {
            contains = itemsInChest
        };

        print(itemsInChest.ToArray());
        print(ChestId);
        // The true argument makes the JSON pretty-printed.
        var contentToFile = JsonUtility.ToJson(chs, true);
        try
        {
            File.WriteAllText(savePath, contentToFile);
        }
        catch (System.Exception) { }
    }
    #endregion
}
