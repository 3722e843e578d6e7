/*
 * Stores one inventory slot's state: the item, its count, lock and slot-type settings, and the UI
 * widgets that show it. SetIcon pushes the item's sprite, amount and id into the slot unless
 * ignore is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour
{
    public int id;
    public int index;
    public int qindex;
    public ItemScriptableObject item;
    public int amount;
    public bool Lock;
    public bool spec;
    public bool ignore;
    public int LockSlotprice;
    public string slotFor;
    public ClothType SlotFor;
    public Image icon;
    public Text AmountText;
    public Text weightText;
    public float weightFloat;

    public void SetIcon()
    {
        // When ignore is true, icon, text and id are left unchanged.
        if (ignore)
            return;

        // Sets the icon to opaque white so the sprite shows untinted.
        icon.color = new Color(1, 1, 1, 1);
        // item must be assigned first, or this line throws.
        icon.sprite = item.icon;
        AmountText.text = amount.ToString();
        id = item.id;
    }

    public bool Empty = true;



}
