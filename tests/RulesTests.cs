/*
 * Pins down the numeric rules by calling Inventory and CraftManager directly and through commands.
 * It covers how stacks fill and empty, where overflow goes and the carry limit on pickup. It also
 * covers buying locked slots, merges capped at an item's maximum, the level table and the bounds
 * of a craft batch. Begin enters the location scene and keeps the player's Inventory for the
 * direct calls.
 */
using Play;
using UnityEngine;
using Xunit;

// The rules the location jobs rest on: stacking, removing, the weight limit, lock order, merging, levels and craft batches.
public class RulesTests : GameTest
{
    /// <summary>
    /// Set by Begin, which every test calls first.
    /// </summary>
    Inventory inv;

    void Begin()
    {
        StartInLocation();
        inv = Get<Inventory>("Player");
    }

    [Fact]
    public void AddItemFillsStacksThenEmptySlotsAndRemoveItemsTakesAcrossStacks()
    {
        Begin();
        // 17 apples top Slot1 up from 5 to 10, then go to the first empty slots: 10 to Slot5 and 2
        // to Slot6.
        inv.AddItem(Content.Items[1], 17);
        Assert.Equal((10, 10, 2), (Slot("Slot1").amount, Slot("Slot5").amount, Slot("Slot6").amount));
        Assert.Equal("Apple", Slot("Slot6").item.name);
        // Removing 13 takes all 10 from Slot1 first, then 3 from Slot5, leaving 7 + 2 = 9.
        inv.RemoveItems(Content.Items[1], 13);
        Assert.True(Slot("Slot1").Empty);
        Assert.Equal((7, 2), (Slot("Slot5").amount, Slot("Slot6").amount));
        Assert.Equal((9, 5), (inv.FindItemInPocket(Content.Items[1]), inv.FindItemInPocket(Content.Items[4])));

        // What no free slot takes lies on the ground.
        inv.AddItem(Content.Items[4], 1000);
        // The overflow is the last child of DroppedInGround, so the pocket plus that child's
        // amount equals the 5 held plus 1000.
        Transform ground = inv.DroppedInGround.transform;
        Assert.Equal(1005, inv.FindItemInPocket(Content.Items[4]) + ground.GetChild(ground.childCount - 1).GetComponent<ResourceNew>().amount);
    }

    [Fact]
    public void PickUpTakesOnlyWhatFitsUnder135PercentOfTheLimit()
    {
        Begin();
        // Slot2 at 17 makes the weight 20100, refreshed by closing and reopening. The pickup then
        // takes only 1 of the pile's 3 apples, leaving 2.
        Run("set " + Slots + "Slot2 InventorySlot.amount 17", "key I", "key I");
        Assert.Equal(20100, inv.WeightAllFloat);
        Run("set Player Transform.position 5,0,5", "wait 0.1", "key E", "wait 2.1");
        Assert.Equal(6, Slot("Slot1").amount);
        Assert.Equal(2, Get<ResourceNew>("DroppedApple").amount);
    }

    [Fact]
    public void LockedSlotsAreBoughtInOrderWithEnoughCoins()
    {
        Begin();
        Run("key I");
        // Slot33 cannot be bought before the slots ahead of it, so it stays locked.
        DragItem(Slots + "Slot1", Slots + "Slot33");
        Assert.True(Slot("Slot33").Lock);
        // Buying Slot31 unlocks it and leaves 1134 coins; Slot33 is still locked because Slot32
        // comes first.
        DragItem(Slots + "Slot1", Slots + "Slot31");
        DragItem(Slots + "Slot1", Slots + "Slot33");
        Assert.Equal((false, true, 1134f), (Slot("Slot31").Lock, Slot("Slot33").Lock, inv.coins));
        // Slot32 is bought next. With coins set to 250, Slot33 stays locked and the 250 is not
        // touched.
        DragItem(Slots + "Slot1", Slots + "Slot32");
        Run("set Player Inventory.coins 250");
        DragItem(Slots + "Slot1", Slots + "Slot33");
        Assert.Equal((false, true, 250f), (Slot("Slot32").Lock, Slot("Slot33").Lock, inv.coins));
    }

    [Fact]
    public void MergingStopsAtTheItemsMaxAndLeavesTheRest()
    {
        Begin();
        // 8 more apples go 5 to Slot1 and 3 to Slot5, and both amounts are then set to 6 and 7.
        inv.AddItem(Content.Items[1], 8);
        Run("key I", "set " + Slots + "Slot1 InventorySlot.amount 6", "set " + Slots + "Slot5 InventorySlot.amount 7");
        // Merging 7 onto 6 fills Slot1 to the maximum of 10 and leaves 3 behind.
        DragItem(Slots + "Slot5", Slots + "Slot1");
        Assert.Equal((10, 3), (Slot("Slot1").amount, Slot("Slot5").amount));
        // The 3 are moved out and back, then merged onto 4, giving 7 and an empty source.
        DragItem(Slots + "Slot5", Slots + "Slot2");
        DragItem(Slots + "Slot2", Slots + "Slot5");
        Run("set " + Slots + "Slot1 InventorySlot.amount 4");
        DragItem(Slots + "Slot5", Slots + "Slot1");
        Assert.Equal(7, Slot("Slot1").amount);
        Assert.True(Slot("Slot5").Empty);
    }

    [Fact]
    public void LevelsFollowTheTableAndStopAtFive()
    {
        Begin();
        // From level 0 with 300 xp, one LvlUping call climbs to level 4 with 128 left, and the bar
        // shows 128 of 186.
        Run("set Player Inventory.lvl 0", "set Player Inventory.xp 300", "call Player Inventory.LvlUping");
        Assert.Equal((4, 128f), ((int)inv.lvl, inv.xp));
        Assert.Equal(128f / 186, Get<UnityEngine.UI.Image>("Player/Canvas/Hud/Xp").fillAmount, 4);
        // With 1000 xp, two calls stop at level 5 and take only 186, leaving 814.
        Run("set Player Inventory.xp 1000", "call Player Inventory.LvlUping", "call Player Inventory.LvlUping");
        Assert.Equal((5, 814f), ((int)inv.lvl, inv.xp));
        Assert.Equal("5", TextOf("Player/Canvas/Hud/Level"));
    }

    [Fact]
    public void CraftBatchesStayWithinOneAndTheItemsMaxAndTheLevel()
    {
        Begin();
        CraftManager cm = Get<CraftManager>("UI/Craft");
        // MinusOne keeps the batch at 1; six PlusOne presses stop at 5 and turn the plus button
        // red.
        Run("key U", "click UI/Craft/CraftPanel/List/OtherPanel/Rope", "call UI/Craft CraftManager.MinusOneButton");
        Assert.Equal(1, cm.craftAmt);
        for (int i = 0; i < 6; i++)
            Run("call UI/Craft CraftManager.PlusOneButton");
        Assert.Equal(5, cm.craftAmt);
        Assert.Equal(Color.red, cm.plus.color);
        inv.AddItem(Content.Items[5], 10);
        // Selecting the iron suit resets the batch to 1.
        Run("call UI/Craft CraftManager.CraftPanelManager UI/Craft/CraftPanel/List/ClothesPanel", "click UI/Craft/CraftPanel/List/ClothesPanel/IronSuit");
        Assert.Equal(1, cm.craftAmt);
        // At the seeded level the craft is refused and the 10 of item 5 stay. At level 5 it uses
        // all 10 and yields one item 8.
        Run("call UI/Craft CraftManager.CraftButton");
        Assert.Equal(10, inv.FindItemInPocket(Content.Items[5]));
        Assert.Equal(Color.red, cm.craft.color);
        Run("set Player Inventory.lvl 5", "call UI/Craft CraftManager.CraftButton");
        Assert.Equal(0, inv.FindItemInPocket(Content.Items[5]));
        Assert.Equal(1, inv.FindItemInPocket(Content.Items[8]));
    }
}
