using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The inventory screen, drag and drop, split and eat.
public class InventoryTests : GameTest
{
    [Fact]
    public void InventoryOpensWithLightsQuickSlotsWeightAndTooltip()
    {
        StartInLocation();
        Run("key I");
        Assert.True(Get<Inventory>("Player").isOpened && Find("Player/Canvas/Inventory").activeSelf);
        // Opening sets the sun to 0.3 and the player light to 1; closing puts the sun back to 0.9.
        Assert.Equal((0.3f, 1f), (Get<Light>("Sun").intensity, Get<Light>("Player/PlayerLight").intensity));
        Assert.Equal("8.1kg / 15kg", TextOf("Player/Canvas/Inventory/Weight"));
        // The fill is the weight ratio, 8.1 / 15 = 0.54, checked to three decimals.
        Assert.Equal(0.54f, Get<Image>("Player/Canvas/Inventory/WeightBar").fillAmount, 3);
        Assert.Equal("Water", Slot("Player/Canvas/Inventory/Quick5").item.name);
        Run("hover " + Slots + "Slot1/Handle/Icon");
        // Fields are matched in the order of the names list and exactly, including the trailing
        // space after the price.
        Assert.Equal(new[] { "Яблоко", "Свежее яблоко.", "5", "10", "Редкость: Обычный", "1000 г", "5 Đ " },
            new[] { "Name", "Description", "Amount", "Max", "Rare", "Weight", "Price" }.Select(n => TextOf("Player/Canvas/Inventory/Tooltip/" + n)));
        Run("leave " + Slots + "Slot1/Handle/Icon", "key Escape");
        Assert.False(Find("Player/Canvas/Inventory/Tooltip").activeSelf);
        Assert.False(Get<Inventory>("Player").isOpened);
        Assert.Equal(0.9f, Get<Light>("Sun").intensity);
        Run("key I");
        DragItem("Player/Canvas/Inventory/Quick5", Slots + "Slot5");
        // Closing and reopening refreshes the quick slots. The quick item must then be gone from
        // both the inventory quick slot and its HUD copy, while the weight is still 8.1 kg.
        Run("key I", "key I");
        Assert.True(Slot("Player/Canvas/Inventory/Quick5").Empty && Slot("Player/Canvas/Hud/Quick1").Empty);
        Assert.Equal("8.1kg / 15kg", TextOf("Player/Canvas/Inventory/Weight"));
    }

    [Fact]
    public void DragMovesSwapsDressesDropsAndBuysSlots()
    {
        StartInLocation();
        Run("key I");
        // Dropping on an empty slot moves the whole stack, all 5 apples.
        DragItem(Slots + "Slot1", Slots + "Slot10");
        Assert.True(Slot("Slot1").Empty);
        Assert.Equal(("Apple", 5), (Slot("Slot10").item.name, Slot("Slot10").amount));
        // Dropping on an occupied slot swaps the two stacks.
        DragItem(Slots + "Slot10", Slots + "Slot2");
        Assert.Equal(("Wood", "Apple"), (Slot("Slot10").item.name, Slot("Slot2").item.name));
        // Equipment slots take only their own kind: Slot4's item is refused by ironSuit and
        // accepted by helmet. Likewise Special refuses the apples and accepts the bandage.
        DragItem(Slots + "Slot4", "Player/Canvas/Inventory/ironSuit");
        Assert.True(Slot("Player/Canvas/Inventory/ironSuit").Empty);
        DragItem(Slots + "Slot4", "Player/Canvas/Inventory/helmet");
        Assert.Equal("Helmet", Slot("Player/Canvas/Inventory/helmet").item.name);
        DragItem(Slots + "Slot10", "Player/Canvas/Inventory/Special");
        Assert.True(Slot("Player/Canvas/Inventory/Special").Empty);
        DragItem(Slots + "Slot3", "Player/Canvas/Inventory/Special");
        Assert.Equal("Bandage", Slot("Player/Canvas/Inventory/Special").item.name);
        // The drop target empties the slot and creates a ResourceNew under Dropped with the same
        // item and amount.
        DragItem(Slots + "Slot2", Slots + "Drop");
        Assert.True(Slot("Slot2").Empty);
        ResourceNew dropped = Find("Dropped").GetComponentInChildren<ResourceNew>();
        Assert.Equal(("Apple", 5), (dropped.item.name, dropped.amount));
    }

    [Fact]
    public void SplitHalvesAStackAndEatFeedsUntilFull()
    {
        StartInLocation();
        // Clicking selects Slot1 first. Split then turns its 5 apples into 3 kept in place and 2
        // in the first free slot, Slot5.
        Run("key I", "click " + Slots + "Slot1/Handle/Icon", "call Player Inventory.Split");
        Assert.Equal((3, 2), (Slot("Slot1").amount, Slot("Slot5").amount));
        // E eats one apple from the selected stack: food becomes 70, water 75, and the stack goes
        // from 3 to 2.
        Run("key E");
        Indicators ind = Get<Indicators>("Player");
        Assert.Equal((70f, 75f, 2), (ind.foodAmount, ind.waterAmount, Slot("Slot1").amount));
        // With food and water both at 100, eating is refused and the stack stays at 2.
        Run("set Player Indicators.foodAmount 100", "set Player Indicators.waterAmount 100", "key E");
        Assert.Equal(2, Slot("Slot1").amount);
        // Two more eats use the last two apples. The emptied slot also drops its item reference,
        // and the Eat button hides.
        Run("set Player Indicators.foodAmount 10", "key E", "key E");
        Assert.True(Slot("Slot1").Empty && Slot("Slot1").item == null);
        Assert.False(Find("Player/Canvas/Inventory/Eat").activeSelf);
    }
}
