/*
 * Holds one shop slot's item, icon image, price, quantity, index and text labels. SetIcon shows a
 * given sprite in the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

    public class ShopSlot : MonoBehaviour
    {
        public ItemScriptableObject item;
        public Image iconGO;
        public float priceInSlot;
        
        public Text amountText;
        public Text priceText;
        
        public int amount = 1;
        public int index;
        
        public void SetIcon(Sprite icon)
        {
            //---------------- Select item icon and show it into item slots ----------------

            iconGO.color = new Color(1, 1, 1, 1);
            // The colour is set to opaque white just before this, so an image hidden by a
            // transparent colour becomes visible in the sprite's own colours.
            iconGO.sprite = icon;

        }
    }
