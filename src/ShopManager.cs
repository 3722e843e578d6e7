/*
 * Holds shop state for the UI: the linked inventory, shop panels, shop level and XP, an in-shop
 * flag, a price discount factor and the list of shop slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ShopManager : MonoBehaviour
{
    public Inventory inventory;
    public GameObject ShopBg;
    public Transform ShopBuy;
    public float Shoplevel;
    public float ShopXP;
    public bool InShop;
    public float discountPriceInShop = 1f;
    public int ss;
    //---------------- Your slot item manager ----------------
    public List<ShopSlot> ShopSlotList = new List<ShopSlot>();
}
