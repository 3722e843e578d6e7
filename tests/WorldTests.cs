/*
 * Runs a loaded scene through GameTest's script commands and checks the world objects. Each test
 * first calls StartInLocation. It then uses Run to call component methods, set fields, press keys,
 * drag the joystick or wait game time, and reads the results through Find, Get and TextOf. The
 * waits give Update and physics time to react before the asserts. Covered are the build menu and
 * piece rotation, the house's connection and door colliders, the car's wheel forces, animal
 * wandering and stopping, rock spawning and the buoy's drag.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Building, the house, the car, the animal, the spawner and the floater.
public class WorldTests : GameTest
{
    [Fact]
    public void BuildMenuSwitchesCameraFillsSlotsAndTurnsPieces()
    {
        StartInLocation();
        Assert.False(Find("UI/Build").activeSelf || Find("Grid").activeSelf);
        // BuildPanelTurn is a toggle: this first call shows the panel and the grid and switches to
        // the build camera, and the second call near the end undoes both.
        Run("call Player Inventory.BuildPanelTurn");
        Assert.True(Find("UI/Build").activeSelf && Find("Grid").activeSelf);
        Assert.True(Get<Camera>("BuildCamera").enabled && !Get<Camera>("Player/MainCamera").enabled);
        Assert.Equal(new Vector3(-10, 20, -10), Find("BuildCamera").transform.position);
        Run("call Player Inventory.BuildCategoryManager UI/Build/Categories/Viewport/Scroll/Walls", "call Player Inventory.BuildCategoryColor UI/Build/Buttons/Walls");
        Assert.Equal(("Стена", "build-wall"), (TextOf("UI/Build/Categories/Viewport/Scroll/Walls/Wall/Name"), Get<Image>("UI/Build/Categories/Viewport/Scroll/Walls/Wall/Icon").sprite.name));
        // The Stairs slot's colour square shows the Legendary entry of typeColors.
        Assert.Equal(Get<BuildingSystem>("BuildingSystem").typeColors[(int)ColorType.Legendary], Get<Image>("UI/Build/Categories/Viewport/Scroll/Walls/Stairs/Color").color);
        Assert.Equal(Color.green, Get<Image>("UI/Build/Buttons/Walls").color);
        Assert.Equal((Color.green, Color.white), (Get<Image>("UI/Build/Categories").color, Get<Image>("UI/Build").color));
        Run("call Player Inventory.BuildCategoryManager UI/Build/Categories/Viewport/Scroll/Floors");
        // Picking Floors hides the Walls list, so only one category list is visible at a time.
        Assert.False(Find("UI/Build/Categories/Viewport/Scroll/Walls").activeSelf);
        Assert.Equal("Фундамент", TextOf("UI/Build/Categories/Viewport/Scroll/Floors/Foundation/Name"));

        Run("call Player Inventory.RotateBuilding WallPreview");
        // Each call turns a wall 90 degrees. Euler angles are floats, so they are compared to two
        // decimals.
        Assert.Equal(90, Find("WallPreview").transform.rotation.eulerAngles.y, 2);
        Run("call Player Inventory.RotateBuilding WallPreview", "call Player Inventory.RotateBuilding WallPreview", "call Player Inventory.RotateBuilding WallPreview");
        // Four turns in all come to 360, which reads back as 0.
        Assert.Equal(0, Find("WallPreview").transform.rotation.eulerAngles.y, 2);
        Run("call Player Inventory.RotateBuilding FoundationPreview");
        // A foundation keeps its identity rotation when turned.
        Assert.Equal(Quaternion.identity, Find("FoundationPreview").transform.rotation);
        Run("call Player Inventory.BuildSystemCancel");
        Assert.False(Find("UI/Build/Icon").activeSelf);
        Run("call Player Inventory.BuildPanelTurn");
        Assert.False(Find("UI/Build").activeSelf || Find("Grid").activeSelf);
        Assert.True(Get<Camera>("Player/MainCamera").enabled);
    }

    [Fact]
    public void HouseSwitchesOffTakenConnectionsAndDoorsFollowThePlayer()
    {
        StartInLocation();
        // UpdateBuildingBlocks switches off the connection objects that already have a piece
        // attached.
        Run("call House HouseManager.UpdateBuildingBlocks");
        string[] off = { "Foundation30/FoundationConnection1", "Foundation30/EdgeConnection0", "Foundation33/FoundationConnection3", "Wall/CeilingConnection0" };
        foreach (string path in off)
            Assert.False(Find("House/" + path).activeSelf, path);
        // Of the 22 colliders on layer 20 or above, the 4 switched-off connections drop out,
        // leaving 18.
        Assert.Equal(22 - off.Length, Find("House").GetComponentsInChildren<BoxCollider>().Count(c => c.gameObject.layer >= 20));
        Assert.Equal(5, Get<HouseManager>("House").buildingBlocks.Count);

        Run("call House/Stairs Stairs.CheckColliders");
        Assert.Equal(new[] { "Stairs" }, Get<Stairs>("House/Stairs").detectedColliders.Select(c => c.name));
        // DoorFrame1's collider stays off after CheckColliders, until TurnOnSeparateDoorColliders
        // switches on both frames.
        Assert.False(Get<MeshCollider>("House/Stairs/DoorFrame1").enabled);
        Run("call House/Stairs Stairs.TurnOnSeparateDoorColliders");
        Assert.True(Get<MeshCollider>("House/Stairs/DoorFrame0").enabled && Get<MeshCollider>("House/Stairs/DoorFrame1").enabled);

        // With the player at x 25 the door leaf swings to 90 degrees. Moving back to x 15 returns
        // it to identity.
        Run("set Player Transform.position 25,0,0", "wait 0.1");
        Assert.Equal(90, Find("House/Door/Leaf").transform.localRotation.eulerAngles.y, 2);
        Run("set Player Transform.position 15,0,0", "wait 0.1");
        Assert.Equal(Quaternion.identity, Find("House/Door/Leaf").transform.localRotation);
    }

    [Fact]
    public void CarDrivesSteersAndBrakesFromItsJoystick()
    {
        StartInLocation();
        // Pushing the joystick straight up drives only the rear wheels, with 200 torque each.
        Run("down UI/CarJoystick", "move 0 37.5", "wait 0.1");
        Assert.Equal((200f, 200f), (Get<WheelCollider>("Car/RearLeft").motorTorque, Get<WheelCollider>("Car/RearRight").motorTorque));
        Assert.Equal(0, Get<WheelCollider>("Car/FrontLeft").motorTorque);
        Run("move 75 -37.5", "wait 0.1");
        WheelCollider left = Get<WheelCollider>("Car/FrontLeft"), right = Get<WheelCollider>("Car/FrontRight");
        // Steering one way turns the right front wheel past 30 degrees and the left one to a
        // smaller positive angle, while the rear wheels do not steer.
        Assert.True(right.steerAngle > 30 && left.steerAngle < 30 && left.steerAngle > 0);
        Assert.Equal(0, Get<WheelCollider>("Car/RearLeft").steerAngle);
        // The wheel's visual mesh is turned to the same yaw as its collider.
        Assert.Equal(right.steerAngle, Find("Car/FrontRight/Visual").transform.rotation.eulerAngles.y, 2);
        Run("hold Space");
        // Space puts 1000 brake torque on the rear wheels only.
        Assert.Equal(1000, Get<WheelCollider>("Car/RearRight").brakeTorque);
        Assert.Equal(0, Get<WheelCollider>("Car/FrontRight").brakeTorque);
        Run("release Space", "up UI/CarJoystick", "wait 0.1");
        // Letting go of Space and the joystick sets brake, motor torque and steering back to 0.
        Assert.Equal((0f, 0f, 0f), (Get<WheelCollider>("Car/RearRight").brakeTorque, Get<WheelCollider>("Car/RearLeft").motorTorque, left.steerAngle));
    }

    [Fact]
    public void AnimalWandersUnlessStoppedAndSpawnerAndFloaterWork()
    {
        // A fixed seed makes the animal's random destinations the same on every run.
        UnityEngine.Random.InitState(5);
        StartInLocation();
        Vector3 start = Find("Animal").transform.position, destination = Get<UnityEngine.AI.NavMeshAgent>("Animal").destination;
        Run("wait 2.2");
        Assert.NotEqual(destination, Get<UnityEngine.AI.NavMeshAgent>("Animal").destination);
        Assert.True(Get<Animator>("Animal").GetFloat("Speed") > 0.9f);
        Run("wait 1");
        Assert.NotEqual(start, Find("Animal").transform.position);
        // Setting Stopped on the player's Indicators halts the animal. The first 10 seconds let it
        // come to rest, and it must then stay still for 5 more.
        Run("set Player Indicators.Stopped true", "wait 10");
        Vector3 stopped = Find("Animal").transform.position;
        Run("wait 5");
        Assert.Equal(stopped, Find("Animal").transform.position);

        Run("set Spawner Spawner.spawn true", "wait 0.1");
        Transform rocks = Find("Rocks").transform;
        Assert.Equal(3, rocks.childCount);
        Vector3 last = rocks.GetChild(2).position;
        // Each rock lands within 20 of the origin on x and z, at a height of 0.5.
        Assert.True(Mathf.Abs(last.x) <= 20 && Mathf.Abs(last.z) <= 20 && last.y == 0.5f);
        Run("set Spawner Spawner.respawn true", "wait 0.1");
        Assert.NotEqual(last, rocks.GetChild(2).position);
        // Both flags read false again afterwards.
        Assert.False(Get<Spawner>("Spawner").spawn || Get<Spawner>("Spawner").respawn);

        Rigidbody buoy = Get<Rigidbody>("Buoy");
        // At rest the buoy floats above -0.5 with a drag of 0.99.
        Assert.True(buoy.transform.position.y > -0.5f && buoy.drag == 0.99f, buoy.transform.position + " " + buoy.drag);
        // Lifting the buoy to y 5 sets its drag and angular drag to 0.
        Run("set Buoy Transform.position -20,5,10", "wait 0.1");
        Assert.Equal((0f, 0f), (buoy.drag, buoy.angularDrag));
    }
}
