/*
 * Builds the game's data once per run and keeps it in static fields that the scene builders and
 * the command runner read. Make fills Items through Item, which gives each new item the list's
 * current count as its id. The order of the Item calls therefore fixes every id that the recipes
 * and locations later look up by index, so Recipe and Location can only run after the items exist.
 * A second call to Make returns at once and leaves the existing instances in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The game's content, made once a run in code as plainly as it can be: items (an item's id is
    /// its index in Inventory.itemsList, index 0 unused), recipes and locations. Art is blank
    /// placeholders with names.
    /// </summary>
    public static class Content
    {
        public static List<FoodItem> Items;
        public static List<CraftScriptableObject> Recipes;
        public static LocationScriptableObject[] Locations;
        public static Sprite LockSprite, PickupSprite, TreeSprite, StoneSprite;

        public static Sprite Blank(string name) { return new Sprite { name = name }; }

        public static void Make()
        {
            // A non-null Items means Make has already run. Returning here keeps every caller on
            // the same objects instead of building a second set.
            if (Items != null)
                return;
            // The leading null takes index 0, so the first Item call gets id 1: Apple 1, Water 2,
            // Bandage 3, Wood 4, Stone 5, Axe 6, Helmet 7, IronSuit 8, Rope 9.
            Items = new List<FoodItem> { null };
            Item("Apple", SlotType.Medical_or_Food, Rare.Common, 200, 5, 10, hunger: 10, water: 5);
            Item("Water", SlotType.Medical_or_Food, Rare.Common, 500, 8, 5, water: 25);
            Item("Bandage", SlotType.Medical_or_Food, Rare.Rare, 50, 20, 10, heal: 20);
            Item("Wood", SlotType.Used, Rare.Common, 1000, 2, 20);
            Item("Stone", SlotType.Used, Rare.Common, 1500, 3, 20);
            // Item returns the instance it has just added, so the tool or cloth kind can be set in
            // the same statement.
            Item("Axe", SlotType.Tool, Rare.Epic, 2000, 150, 1).toolIs = ToolType.Axe;
            Item("Helmet", SlotType.Cloth, Rare.Rare, 1000, 120, 1).clothIs = ClothType.helmet;
            Item("IronSuit", SlotType.Cloth, Rare.Legendary, 5000, 900, 1).clothIs = ClothType.ironSuit;
            Item("Rope", SlotType.Used, Rare.Common, 300, 10, 10);
            // Indices follow the Item order above. The first recipe makes one Axe from 3 Wood and
            // 2 Stone at level 1, the second makes 2 Rope from 2 Wood at level 0, and the third
            // makes one IronSuit from 10 Stone at level 5.
            Recipes = new List<CraftScriptableObject>
            {
                Recipe(Items[6], 1, 1, (Items[4], 3), (Items[5], 2)),
                Recipe(Items[9], 2, 0, (Items[4], 2)),
                Recipe(Items[8], 1, 5, (Items[5], 10))
            };
            // The trailing ints are item ids: Base lists Apple and Wood, Forest lists Wood and
            // Rope, and Mountains lists Stone and is flagged as coming soon. All three use scene
            // 1.
            Locations = new[] { Location("Base", 1, false, 1, 4), Location("Forest", 1, false, 4, 9), Location("Mountains", 1, true, 5) };
            LockSprite = Blank("lock");
            PickupSprite = Blank("pickup");
            TreeSprite = Blank("tree");
            StoneSprite = Blank("stone");
        }

        static FoodItem Item(string name, SlotType type, Rare rare, int weight, int price, int max, int hunger = 0, int water = 0, int heal = 0)
        {
            FoodItem item = ScriptableObject.CreateInstance<FoodItem>();
            item.name = name;
            // Count is read before the Add below, so the id equals the item's index once it is
            // added. For example, Bandage gets id 3 and the keys "_3name" and "_3descr".
            item.id = Items.Count;
            item.name_key = "_" + item.id + "name";
            item.descr_key = "_" + item.id + "descr";
            item.icon = Blank(name.ToLower());
            item.type = type;
            item.rare = rare;
            item.weight = weight;
            item.price = price;
            item.max = max;
            item.hungerAmount = hunger;
            item.waterAmount = water;
            item.healAmount = heal;
            Items.Add(item);
            return item;
        }

        static CraftScriptableObject Recipe(ItemScriptableObject result, int amount, int level, params (FoodItem item, int amount)[] resources)
        {
            CraftItem recipe = ScriptableObject.CreateInstance<CraftItem>();
            // The recipe takes the result's name, and BuildCrafting uses that name for the
            // recipe's slot object.
            recipe.name = result.name;
            recipe.craftedItem = result;
            recipe.craftAmount = amount;
            recipe.requiredLvl = level;
            // Each tuple becomes one Craft entry, in the order given.
            foreach (var r in resources)
                recipe.craftResources.Add(new Craft { craftObject = r.item, amount = r.amount });
            return recipe;
        }

        static LocationScriptableObject Location(string name, int scene, bool soon, params int[] items)
        {
            LocationScriptableObject location = ScriptableObject.CreateInstance<LocationScriptableObject>();
            location.name = name;
            // The keys come from the name, for example "_Forest_name" and "_Forest_desc".
            location.NameKey = "_" + name + "_name";
            location.descriptionKey = "_" + name + "_desc";
            location.scene = scene;
            location.ComingSoon = soon;
            location.dangerLVL = Blank("danger-" + name.ToLower());
            foreach (int i in items)
                location.itemsInLocation.Add(Items[i]);
            return location;
        }
    }
}
