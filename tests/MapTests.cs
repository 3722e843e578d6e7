/*
 * Tests the world map and scene changes. It drags the map camera within its bounds, clicks a
 * location to open its panel, walks the marker there and enters it. In a location it runs the
 * teleport countdown and MoveLevel. Clicks are at screen coordinates set with the mouse command,
 * against the 1920 by 1080 resolution GameTest sets.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The world map, the teleport and scene switches.
public class MapTests : GameTest
{
    [Fact]
    public void MapPansWithinBoundsShowsALocationWalksThereAndEntersIt()
    {
        StartAsSeededPlayer();
        // A click where no location lies leaves the panel hidden.
        Run("mouse 987 540", "click UI/Map");
        Assert.False(Find("UI/LocationPanel").activeSelf);
        // A drag of 100,50 puts the camera at -40,50,-20; a far larger drag stops at the bound,
        // -100,50,100.
        Run("down UI/Map", "move 100 50", "up UI/Map");
        Assert.Equal(new Vector3(-40, 50, -20), Find("MapCamera").transform.position);
        Run("down UI/Map", "move 5000 -5000", "up UI/Map");
        Assert.Equal(new Vector3(-100, 50, 100), Find("MapCamera").transform.position);

        // With the camera back at the origin, 1284,972 falls on the forest location.
        Run("set MapCamera Transform.position 0,50,0", "mouse 1284 972", "click UI/Map");
        Assert.True(Find("UI/LocationPanel").activeSelf);
        Assert.Equal("Лес", TextOf("UI/LocationPanel/Name"));
        Assert.Equal("danger-forest", Get<Image>("UI/LocationPanel/Danger").sprite.name);
        Assert.Equal("rope", Get<Image>("UI/LocationPanel/Items/Item2/Icon").sprite.name);
        // Only as many item rows show as the location has: row 2 is filled and row 3 hidden.
        Assert.False(Find("UI/LocationPanel/Items/Item3").activeSelf);
        Assert.False(Find("UI/LocationPanel/ComingSoon").activeSelf);
        Assert.Equal("Идти: 3 с", TextOf("UI/LocationPanel/Move/Text"));

        // MoveToLocation plays the walk animation on the marker. The current location changes only
        // when the walk ends, after about the 3 s the panel showed.
        Run("call UI/Map CameraMove.MoveToLocation", "wait 1");
        Assert.Equal("walk", Get<Animator>("Marker").runtimeAnimatorController.name);
        Assert.Equal("Base", Get<CameraMove>("UI/Map").location.name);
        Run("wait 2.5");
        Assert.Equal("Forest", Get<CameraMove>("UI/Map").location.name);
        Assert.True(Find("Locations/Forest/Here").activeSelf && !Find("Locations/Base/Here").activeSelf);

        // The location at 420,756 shows the coming-soon mark.
        Run("mouse 420 756", "click UI/Map");
        Assert.True(Find("UI/LocationPanel/ComingSoon").activeSelf);

        // Clicking the reached location again starts loading with the bar at 0.9 and in_map still
        // true; it is false 1 s later.
        Run("mouse 1284 972", "click UI/Map");
        Assert.Equal((true, 0.9f, true), (Find("UI/Settings/Loading").activeSelf, Get<Slider>("UI/Settings/Loading/Bar").value, Get<Inventory>("Player").in_map));
        Run("wait 1");
        Assert.False(Get<Inventory>("Player").in_map);
    }

    [Fact]
    public void TeleportCountsDownUnlessLeftAndMoveLevelLoadsAScene()
    {
        StartAsSeededPlayer();
        Run("set UI/Settings/Console/Field InputField.text movto 1", "call UI/Settings Settings.Field", "wait 3");
        // Standing at 20,0,0 starts a countdown on the HUD that reads 2 after 1.1 s.
        Run("set Player Transform.position 20,0,0", "wait 1.1");
        Assert.Equal("2", TextOf("Player/Canvas/Hud/Teleport"));
        // Stepping back to the origin cancels it: the text is empty and the player stays out of
        // the map.
        Run("set Player Transform.position 0,0,0", "wait 3");
        Assert.Equal("", TextOf("Player/Canvas/Hud/Teleport"));
        Assert.False(Get<Inventory>("Player").in_map);
        // Staying 3.04 s completes it. Loading shows at 0.9 with in_map still false, and in_map
        // turns true 0.5 s later.
        Run("set Player Transform.position 20,0,0", "wait 3.04");
        Assert.Equal((true, 0.9f, false), (Find("UI/Settings/Loading").activeSelf, Get<Slider>("UI/Settings/Loading/Bar").value, Get<Inventory>("Player").in_map));
        Run("wait 0.5");
        Assert.True(Get<Inventory>("Player").in_map);
        // Switching to scene 1 and then calling MoveLevel 0 still leaves in_map true.
        Run("call UI/Settings Settings.SwitchScene 1", "wait 1", "call UI/Stats/MoveFps Move.MoveLevel 0", "wait 0.1");
        Assert.True(Get<Inventory>("Player").in_map);
    }
}
