/*
 * Moves an inventory item icon with the pointer and, on release, decides what the drop means for
 * the slot under the pointer. Pointer-down lifts the icon out of its slot, raises it in the
 * hierarchy and turns off its raycast so the release can see what lies beneath, and drag then
 * moves it. Pointer-up always snaps the icon back into oldSlot first and only then changes slot
 * data. The shared state lives on the Inventory: the highlighted slot olds, the selected slot,
 * coins, buttons and carried weight, which is recounted after each change.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
namespace InventoryChunk
{
    public class Drag : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        public Inventory inventory;
        /// <summary>
        /// Slot whose contents this icon shows; every exchange below treats it as the source.
        /// </summary>
        public InventorySlot oldSlot;
        
        public void OnDrag(PointerEventData eventData)
        {
            // Empty slots have nothing to carry, so the icon stays put.
            if(oldSlot.Empty)
                return;
            // Adds this frame's screen-space pointer movement to the icon position, so the icon
            // follows the pointer without jumping to it.
            transform.GetComponent<RectTransform>().position += new Vector3(eventData.delta.x, eventData.delta.y);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Releasing over no UI object keeps the current highlight.
            if (eventData.pointerCurrentRaycast.gameObject == null)
                return;
            // Dims the previous highlight, then records the slot two levels above the hit object;
            // the null-conditional steps leave olds null when there is no such ancestor.
            if(inventory.olds != null)
                inventory.olds.GetComponent<Image>().color = new Color(255, 255, 255, 0.55f);
            inventory.olds = eventData.pointerCurrentRaycast.gameObject.transform.parent?.parent?.GetComponent<InventorySlot>();
            
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if(eventData.pointerCurrentRaycast.gameObject == null)
                return;
            // A press on a CraftSlot changes neither the highlight nor the icon.
            if (eventData.pointerCurrentRaycast.gameObject.transform.GetComponent<CraftSlot>() != null)
                return;
            if(inventory.olds != null)
                inventory.olds.GetComponent<Image>().color = new Color(255, 255, 255, 0.55f);
            // The pressed slot becomes the highlighted one even when it is empty.
            inventory.olds = eventData.pointerCurrentRaycast.gameObject.transform.parent.parent.GetComponent<InventorySlot>();
            if(oldSlot.Empty)
                return;
            // The icon stops catching raycasts while lifted, so the pointer-up raycast hits the
            // slot underneath. The source slot's own image becomes hit-able in its place, so a
            // drop back onto it still registers.
            GetComponentInChildren<Image>().raycastTarget = false;
            oldSlot.GetComponent<Image>().raycastTarget = true;
            // Reparents the icon to a higher ancestor so it draws above the other slots: four
            // levels up when that object is named Canvas, otherwise three.
            if (transform.parent.parent.parent.parent.name == "Canvas")
                transform.SetParent(transform.parent.parent.parent.parent);
            else
                transform.SetParent(transform.parent.parent.parent);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Snapping back and restoring the raycast flags come before any early return, so a
            // cancelled or rejected drop leaves the icon in its slot.
            transform.SetParent(oldSlot.transform);
            transform.position = oldSlot.transform.position;
            GetComponentInChildren<Image>().raycastTarget = true;
            oldSlot.GetComponent<Image>().raycastTarget = false;
            if (eventData.pointerCurrentRaycast.gameObject == null)
                return;
            if (eventData.pointerCurrentRaycast.gameObject.transform.GetComponent<CraftSlot>() != null)
                return;
            // The hit may be the slot itself or an object two levels inside it.
            var slotScript = eventData.pointerCurrentRaycast.gameObject.GetComponent<InventorySlot>();
            if (slotScript == null)
                slotScript = eventData.pointerCurrentRaycast.gameObject.transform.parent?.parent?.GetComponent<InventorySlot>();
            if (slotScript == null)
                return;
            if (oldSlot.Empty)
                return;
            // Slots with a nonzero qindex accept no items. Only the one matching dropIndex acts,
            // spawning the whole stack into the world and emptying the source.
            if (slotScript.qindex != 0)
            {
                if (slotScript.qindex == inventory.dropIndex)
                {
                    inventory.SpawnItem(oldSlot.item, oldSlot.amount);
                    NullifySlotData(oldSlot);
                    oldSlot.GetComponent<Image>().color = new Color(255, 255, 255, 0.55f);
                    inventory.SplitButton.SetActive(false);
                    inventory.WeightCollect();
                }

                return;
            }
            // Slots are told apart by name, so a drop on the source slot never swaps or merges.
            bool isOtherSlot = slotScript.name != oldSlot.name;
            inventory.SelectSlot = slotScript;
            if (slotScript.Lock)
            {
                // A locked target tries to buy a slot. With index 5 it checks that child 3 is
                // unlocked and then buys child 4, so slots open in order; index 0 is first raised
                // to 1. Coins are charged only when they cover LockSlotprice and slots[4] is still
                // locked, and the lock overlay image is then cleared.
                var index = slotScript.index;
                if (index == 0)
                    index++;
                index -= 2;
                if (inventory.invPanel.GetChild(index).GetComponent<InventorySlot>().Lock == false)
                {
                    index++;
                    var slot = inventory.invPanel.GetChild(index).GetComponent<InventorySlot>();
                    if (inventory.coins - slot.LockSlotprice >= 0 && inventory.slots[index].Lock)
                    {
                        inventory.coins -= slot.LockSlotprice;
                        slot.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = null;
                        slot.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
                        slot.Lock = false;
                    }
                }
            }
            else if ((slotScript.spec == false) && isOtherSlot && slotScript.qindex != inventory.dropIndex)
                ExchangeSlotData(slotScript); // swap
            else if (slotScript.spec)
            {
                // cloth
                if (slotScript.slotFor == "-1")
                {
                    // A slotFor of "-1" marks an equipment slot that takes only cloth whose
                    // clothIs matches its SlotFor.
                    if (oldSlot.item.type == SlotType.Cloth)
                    {
                        if (slotScript.SlotFor == oldSlot.item.clothIs)
                        {
                            ExchangeSlotAndClothData (slotScript);
                        }
                    }
                }
                else if ((slotScript.slotFor.Contains(((int)oldSlot.item.type).ToString())))
                {
                    // Other special slots list the item types they accept as digits in slotFor,
                    // and the item's numeric type must appear in that text.
                    ExchangeSlotData(slotScript); // swap
                }
            }

            // Runs after any swap, so it merges only when both slots now hold the same item and
            // the target does not set ignore. With max 10, target 6 plus source 3 gives 9 and
            // empties the source; target 6 plus source 7 moves 4, leaving 10 and 3.
            if (slotScript.item == oldSlot.item && isOtherSlot && !slotScript.ignore)
            {
                if (slotScript.amount + oldSlot.amount <= oldSlot.item.max)
                {
                    slotScript.amount += oldSlot.amount;
                    slotScript.AmountText.text = slotScript.amount.ToString();
                    NullifySlotData(oldSlot);
                }
                else if (slotScript.item.max - slotScript.amount < oldSlot.amount)
                {
                    var offset = slotScript.item.max - slotScript.amount;
                    slotScript.amount += offset;
                    oldSlot.amount -= offset;
                    slotScript.AmountText.text = slotScript.amount.ToString();
                    oldSlot.AmountText.text = oldSlot.amount.ToString();
                }
                else if (slotScript.item.max - slotScript.amount > oldSlot.amount)
                {
                    slotScript.amount += oldSlot.amount;
                    NullifySlotData(oldSlot);
                }
            }

            // The target becomes the highlighted slot. Split shows only for stacks above 1, and
            // eat only for Medical_or_Food items.
            slotScript.GetComponent<Image>().color = new Color(1, 1, 1, 0.75f);
            inventory.SplitButton.SetActive(slotScript.amount > 1);
            inventory.eatButton.SetActive(false);
            if (slotScript.item)
                inventory.eatButton.SetActive(slotScript.item.type == SlotType.Medical_or_Food);
            inventory.WeightCollect();
            
        }

        /// <summary>
        /// Resets a slot to the empty state, including its id, icon and both texts; both callers
        /// recount weight afterwards.
        /// </summary>
        public void NullifySlotData(InventorySlot slot)
        {
            slot.id = 0;
            slot.item = null;
            slot.amount = 0;
            slot.Empty = true;
            slot.icon.color = new Color(1, 1, 1, 0);
            slot.icon.sprite = null;
            slot.AmountText.text = "";
            slot.weightText.text = "";
        }

        /// <summary>
        /// Swaps item, amount and Empty between newSlot and oldSlot, reading newSlot's values first
        /// so they survive the overwrite. SetIcon redraws only a slot that receives a non-empty
        /// stack. When oldSlot receives an empty one, its icon, amount text and id are cleared by
        /// hand. Weight is recounted at the end.
        /// </summary>
        public void ExchangeSlotData(InventorySlot newSlot)
        {
            var item = newSlot.item;
            var amount = newSlot.amount;
            var empty = newSlot.Empty;
            newSlot.item = oldSlot.item;
            newSlot.amount = oldSlot.amount;
            if(oldSlot.Empty == false)
                    newSlot.SetIcon();
            newSlot.Empty = oldSlot.Empty;
            oldSlot.item = item;
            oldSlot.amount = amount;
            if (empty == false)
                    oldSlot.SetIcon();
            else
            {
                oldSlot.icon.color = new Color(1, 1, 1, 0);
                oldSlot.icon.sprite = null;
                oldSlot.AmountText.text = "";
                oldSlot.id = 0;
            }

            oldSlot.Empty = empty;
            inventory.WeightCollect();
        }

        /// <summary>
        /// Runs the same swap sequence as ExchangeSlotData and is the one used for cloth slots.
        /// </summary>
        public void ExchangeSlotAndClothData(InventorySlot newSlot)
        {
            var item = newSlot.item;
            var amount = newSlot.amount;
            var empty = newSlot.Empty;
            newSlot.item = oldSlot.item;
            newSlot.amount = oldSlot.amount;
            if(oldSlot.Empty == false)
                    newSlot.SetIcon();
            newSlot.Empty = oldSlot.Empty;
            oldSlot.item = item;
            oldSlot.amount = amount;
            if (empty == false)
                    oldSlot.SetIcon();
            else
            {
                oldSlot.icon.color = new Color(1, 1, 1, 0);
                oldSlot.icon.sprite = null;
                oldSlot.AmountText.text = "";
                oldSlot.id = 0;
            }

            oldSlot.Empty = empty;
            inventory.WeightCollect();
        }
    }
}
