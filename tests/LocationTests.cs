/*
 * Exercises the location scene as the seeded player. It covers picking up and gathering with timed
 * actions, experience and levels, and the craft panel. It also covers the chest, whose contents go
 * to a file in the data folder, and movement by keys and joystick. The player is moved by setting
 * its transform, then a short wait lets proximity checks run before the next key. Amounts, xp and
 * speeds all follow from the seeded items and the scene's fixed resources.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Gathering, crafting, the chest and movement.
public class LocationTests : GameTest
{
    [Fact]
    public void PickingUpAndGatheringAddItemsXpAndLevels()
    {
        StartInLocation();
        Inventory inv = Get<Inventory>("Player");
        // Standing at 5,0,5 puts the player by the dropped apple, so the HUD icon becomes pickup
        // and its highlight shows.
        Run("set Player Transform.position 5,0,5", "wait 0.1");
        Assert.Equal("pickup", Get<Image>("Player/Canvas/Hud/Pickup").sprite.name);
        Assert.True(Find("DroppedApple/Highlight").activeSelf);
        // Pickup runs over time. After 1 s Slot1 holds 5; after 1.1 s more it holds 8 (3 picked
        // up), the pile object is gone and xp is 5.
        Run("key E", "wait 1");
        Assert.Equal(5, Slot("Slot1").amount);
        Run("wait 1.1");
        Assert.Equal(8, Slot("Slot1").amount);
        Assert.Null(Find("DroppedApple"));
        Assert.Equal(5, inv.xp);

        // Gathering stone puts 2 into Slot5 and raises xp from 5 to 11.
        Run("set Player Transform.position 5,0,-5", "wait 0.1", "key E", "wait 2.1");
        Assert.Equal(("Stone", 2, 11f), (Slot("Slot5").item.name, Slot("Slot5").amount, inv.xp));
        Run("set Player Transform.position -5,0,5", "wait 0.1");
        Assert.Equal("tree", Get<Image>("Player/Canvas/Hud/Pickup").sprite.name);
        // The tree needs several actions; after the first its hp is 2.
        Run("key E", "wait 2.1");
        Assert.Equal(2, Get<ResourceNew>("Tree").hp);
        // After two more actions Slot2 wood reaches 9. The xp gained lifts the level to 2 with 7
        // xp left, and the bar shows 7 of the 39 needed next.
        Run("key E", "wait 2.1", "key E", "wait 2.1");
        Assert.Equal(9, Slot("Slot2").amount);
        Assert.Equal((2, 7f), ((int)inv.lvl, inv.xp));
        Assert.Equal("2", TextOf("Player/Canvas/Hud/Level"));
        Assert.Equal(7f / 39, Get<Image>("Player/Canvas/Hud/Xp").fillAmount, 4);
        // A felled tree has its rigidbody constraints cleared, and the object is gone 5 s later.
        Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("Tree").constraints);
        Run("wait 5");
        Assert.Null(Find("Tree"));
    }

    [Fact]
    public void CraftingTakesResourcesWithinLevelAndBatchLimits()
    {
        StartInLocation();
        Run("key I", "key U");
        Assert.False(Find("UI/Craft/CraftPanel").activeSelf);
        Run("key I", "key U", "call UI/Craft CraftManager.CraftPanelManager UI/Craft/CraftPanel/List/OtherPanel");
        // Choosing a category tints the list with that category's colour held on CraftManager.
        Assert.Equal(Get<CraftManager>("UI/Craft").otherC, Get<Image>("UI/Craft/CraftPanel/List").color);
        // The axe's cost rows read 3 wood and 2 stone, and its craft button is red.
        Run("click UI/Craft/CraftPanel/List/ToolsPanel/Axe");
        Assert.Equal(("Дерево", "3", "Камень", "2"), (TextOf("UI/Craft/CraftPanel/Resources/Row1/Name"), TextOf("UI/Craft/CraftPanel/Resources/Row1/Amount/Need"),
            TextOf("UI/Craft/CraftPanel/Resources/Row2/Name"), TextOf("UI/Craft/CraftPanel/Resources/Row2/Amount/Need")));
        Assert.Equal(("Топор", "axe"), (TextOf("UI/Craft/CraftPanel/ItemName"), Get<Image>("UI/Craft/CraftPanel/ItemIcon").sprite.name));
        Assert.Equal(Color.red, Get<Image>("UI/Craft/CraftPanel/Craft").color);
        Run("call UI/Craft CraftManager.CraftButton");
        Assert.Equal(5, Slot("Slot2").amount);

        // Two PlusOne presses show an amount of 6 and a red button. After one MinusOne the craft
        // goes ahead: wood in Slot2 drops from 5 to 1 and Slot5 holds 4 rope.
        Run("click UI/Craft/CraftPanel/List/OtherPanel/Rope", "call UI/Craft CraftManager.PlusOneButton", "call UI/Craft CraftManager.PlusOneButton");
        Assert.Equal("Количество: 6", TextOf("UI/Craft/CraftPanel/Amount"));
        Assert.Equal(Color.red, Get<Image>("UI/Craft/CraftPanel/Craft").color);
        Run("call UI/Craft CraftManager.MinusOneButton", "call UI/Craft CraftManager.CraftButton");
        Assert.Equal(1, Slot("Slot2").amount);
        Assert.Equal(("Rope", 4), (Slot("Slot5").item.name, Slot("Slot5").amount));
        // With two each of items 4 and 5 added, reselecting the axe turns its button green.
        Get<Inventory>("Player").AddItem(Play.Content.Items[4], 2);
        Get<Inventory>("Player").AddItem(Play.Content.Items[5], 2);
        Run("click UI/Craft/CraftPanel/List/ToolsPanel/Axe");
        Assert.Equal(Color.green, Get<Image>("UI/Craft/CraftPanel/Craft").color);
        // With item 5 removed again, the button is red and CraftButton makes no item 6.
        Get<Inventory>("Player").RemoveItems(Play.Content.Items[5], 2);
        Run("click UI/Craft/CraftPanel/List/ToolsPanel/Axe", "call UI/Craft CraftManager.CraftButton");
        Assert.Equal(Color.red, Get<Image>("UI/Craft/CraftPanel/Craft").color);
        Assert.Equal(0, Get<Inventory>("Player").FindItemInPocket(Play.Content.Items[6]));
        // The button was green when the axe was selected, but the items are removed while the
        // panel is shut and reopened with U. CraftButton still makes nothing, so it checks
        // resources at press time and not the earlier colour.
        Get<Inventory>("Player").AddItem(Play.Content.Items[5], 2);
        Run("click UI/Craft/CraftPanel/List/ToolsPanel/Axe", "key U");
        Get<Inventory>("Player").RemoveItems(Play.Content.Items[5], 2);
        Run("key U", "call UI/Craft CraftManager.CraftButton");
        Assert.Equal(0, Get<Inventory>("Player").FindItemInPocket(Play.Content.Items[6]));
    }

    [Fact]
    public void ChestKeepsWhatIsPutInAcrossRuns()
    {
        StartInLocation();
        // Pressing E away from the chest leaves it shut; at 0,0,6.5, E opens it.
        Run("key E");
        Assert.False(Find("Player/Canvas/Chest").activeSelf);
        Run("set Player Transform.position 0,0,6.5", "wait 0.1", "key E");
        Assert.True(Find("Player/Canvas/Chest").activeSelf);
        Run("key I");
        // Moving the 5 apples in and closing the chest writes chest1.json in the data folder with
        // that amount.
        DragItem(Slots + "Slot1", "Player/Canvas/Chest/ChestSlot1");
        Run("key I", "key E");
        Assert.False(Find("Player/Canvas/Chest").activeSelf);
        Assert.Contains("\"amount\": 5", File.ReadAllText(Path.Combine(data, "chest1.json")));

        // Restart keeps the same data folder, so the chest is filled from chest1.json; the player
        // steps to the chest, away and back before opening it.
        Restart();
        Run("set UI/Settings/Console/Field InputField.text movto 1", "call UI/Settings Settings.Field", "wait 3");
        Run("set Player Transform.position 0,0,6.5", "wait 0.1", "set Player Transform.position 0,0,-3", "wait 0.1");
        Run("set Player Transform.position 0,0,6.5", "wait 0.1", "key E");
        // Both the slot data and its amount label show the reloaded 5 apples.
        Assert.Equal(("Apple", 5), (Slot("Player/Canvas/Chest/ChestSlot1").item.name, Slot("Player/Canvas/Chest/ChestSlot1").amount));
        Assert.Equal("5", TextOf("Player/Canvas/Chest/ChestSlot1/Handle/Amount"));
        Run("key I");
        // Taking the apples back and walking away closes the chest and rewrites the file without
        // that amount.
        DragItem("Player/Canvas/Chest/ChestSlot1", Slots + "Slot1");
        Run("key I", "set Player Transform.position 0,0,-3", "wait 0.1");
        Assert.False(Find("Player/Canvas/Chest").activeSelf);
        Assert.DoesNotContain("\"amount\": 5", File.ReadAllText(Path.Combine(data, "chest1.json")));
    }

    [Fact]
    public void MovementFollowsKeysAndJoystickSlowedByWeight()
    {
        StartInLocation();
        // Holding W for 0.5 s moves along +x only, with z exactly 0. It raises the animator speed
        // above 0.08, and the minimap camera follows x to one decimal.
        Run("hold W", "wait 0.5");
        Assert.True(Get<Animator>("Player/Model").GetFloat("speed") > 0.08f);
        Vector3 walked = Find("Player").transform.position;
        Assert.True(walked.x > 1 && walked.z == 0, walked.ToString());
        Assert.Equal(walked.x, Find("MinimapCamera").transform.position.x, 1);
        Run("release W");
        // A joystick drag of 75 to the right moves the player toward -z and turns it to face -z.
        Run("down UI/Joystick", "move 75 0", "wait 0.5");
        Assert.True(Find("Player").transform.position.z < -2);
        Assert.True(Find("Player").transform.forward.z < -0.99f);
        Run("up UI/Joystick", "wait 1");
        Assert.Equal(0, Get<Animator>("Player/Model").GetFloat("speed"));

        // With the inventory open, holding D leaves the position at 1 s equal to that at 0.5 s.
        Run("key I", "hold D", "wait 0.5");
        Vector3 still = Find("Player").transform.position;
        Run("wait 0.5", "release D", "key I");
        Assert.Equal(still, Find("Player").transform.position);

        // maxSpeed comes from the carried weight and is recomputed when the inventory is closed
        // and reopened. It is 5.928 with the seeded load, 2.5 with 12 in Slot2 and 0.01 with 20.
        InventoryChunk.Movement movement = Get<InventoryChunk.Movement>("Player");
        Assert.Equal(5.928f, movement.maxSpeed, 3);
        Run("set Player/Canvas/Inventory/Slots/Slot2 InventorySlot.amount 12", "key I", "key I");
        Assert.Equal(2.5f, movement.maxSpeed);
        Run("set Player/Canvas/Inventory/Slots/Slot2 InventorySlot.amount 20", "key I", "key I");
        Assert.Equal(0.01f, movement.maxSpeed);
    }
}
