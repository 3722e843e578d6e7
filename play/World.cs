/*
 * Builds the rest of a location from code: BuildWorld places three resources, a chest with six
 * empty slots, the build-mode objects, a house, a car, an animal, a rock spawner over the ground,
 * and a water volume with a buoy. It reads the shared Common for the inventory, the player's
 * Canvas and MainCamera children, the UI root and the prefab parent. The small helpers build the
 * car's axles and wheels, the build pieces, the house blocks and their connection slots.
 * BuildBuilding stores the BuildingSystem in c.inv.bs as it goes.
 */
using System.Collections.Generic;
using InventoryChunk;
using SimpleInputNamespace;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Play
{
    /// <summary>The rest of a location: resources, a chest, building, a house, a car, an animal, a spawner and water.</summary>
    public static partial class Scenes
    {
        static void BuildWorld(Common c)
        {
            // The same inventory backs the chest's slots and the animal.
            Inventory inv = c.inv;
            Resource("DroppedApple", null, ResourceIs.drop, DropIconType.drop, Content.Items[1], 3).transform.position = new Vector3(5, 0, 5);
            Resource("Stone", null, ResourceIs.lay, DropIconType.stone, Content.Items[5], 2, 0, 6).transform.position = new Vector3(5, 0, -5);
            GameObject tree = Resource("Tree", null, ResourceIs.resource, DropIconType.tree, Content.Items[4], 4, 3, 20);
            tree.transform.position = new Vector3(-5, 0, 5);
            // FreezeAll keeps the tree's Rigidbody from moving or turning under physics.
            tree.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

            // The chest stands a few steps in front of the player's start, out of ChestOpen's reach until walked up to.
            GameObject chestGo = Go("Chest", null);
            chestGo.transform.position = new Vector3(0, 1, 8);
            Box<BoxCollider>(chestGo, new Vector3(1, 1, 2.4f), true);
            Go("Highlight", chestGo.transform).SetActive(false);
            Chest chest = chestGo.AddComponent<Chest>();
            chest.ChestId = 1;
            chest.panel = Ui("Chest", c.player.Find("Canvas"), typeof(Image));
            // Each pass adds one slot under the chest panel and one empty Itms entry to
            // itemsInChest, so six of each are added.
            for (int i = 1; i <= 6; i++)
            {
                Slot("ChestSlot" + i, chest.panel.transform, inv, 0);
                chest.itemsInChest.Add(new Itms());
            }

            BuildBuilding(c);
            BuildHouse();

            SimpleCarController car = Go("Car", null, typeof(Rigidbody), typeof(SimpleCarController)).GetComponent<SimpleCarController>();
            car.transform.position = new Vector3(-20, 0, -20);
            // The body is the Rigidbody that was requested from Go on the car object itself.
            car.body = car.GetComponent<Rigidbody>();
            car.js = Ui("CarJoystick", c.ui, typeof(Image), typeof(Joystick)).GetComponent<Joystick>();
            car.maxMotorTorque = 400;
            car.maxSteeringAngle = 30;
            car.BreakForce = 1000;
            // The front axle steers but has no motor, and the rear axle is driven but doesn't
            // steer. AxleInfo.CalculateAndApplySteering takes the first axle that doesn't steer as
            // its fixed axle, so at unit scale the wheelbase is 2.5 and the track is 1.6. With
            // input 1 and a maxAngle of 30, the turn radius is 2.5/tan30 ≈ 4.33. That gives the
            // inner wheel atan(2.5/3.53) ≈ 35.3° and the outer wheel atan(2.5/5.13) ≈ 26.0°.
            car.axleInfos.Add(Axle(car.transform, "Front", 1.25f, false, true));
            car.axleInfos.Add(Axle(car.transform, "Rear", -1.25f, true, false));

            GameObject animal = Go("Animal", null, typeof(NavMeshAgent), typeof(Animator), typeof(AiAnimal));
            animal.transform.position = new Vector3(-10, 0, 10);
            AiAnimal ai = animal.GetComponent<AiAnimal>();
            ai.inv = inv;
            ai.nmg = animal.GetComponent<NavMeshAgent>();
            ai.animator = animal.GetComponent<Animator>();

            GameObject ground = Go("Ground", null);
            ground.transform.position = new Vector3(0, -0.05f, 0);
            Spawner spawner = Go("Spawner", null, typeof(Spawner)).GetComponent<Spawner>();
            spawner._plane = Box<MeshCollider>(ground, new Vector3(40, 0.1f, 40));
            spawner.go = Go("Rock", c.prefabs);
            Box<BoxCollider>(spawner.go, Vector3.one);
            spawner.parent = Go("Rocks", null).transform;
            spawner.HowManySpawn = 3;
            spawner.number = 1;
            spawner.y = 0.5f;
            spawner.scale = new Vector3(0.5f, 0.5f, 0.5f);

            GameObject water = Go("Water", null);
            // Layer 4 is Unity's built-in Water layer.
            water.layer = 4;
            water.transform.position = new Vector3(-20, 0, 10);
            Box<BoxCollider>(water, new Vector3(6, 2, 6), true);
            GameObject buoy = Go("Buoy", null, typeof(Rigidbody), typeof(MyFloater));
            // The buoy starts inside the 6×2×6 water box, half a unit below the water object's
            // origin.
            buoy.transform.position = new Vector3(-20, -0.5f, 10);
            Box<BoxCollider>(buoy, new Vector3(0.5f, 0.5f, 0.5f));
        }

        static AxleInfo Axle(Transform car, string name, float z, bool motor, bool steering)
        {
            AxleInfo axle = new AxleInfo { motor = motor, steering = steering };
            // The wheels sit 0.8 either side of the centre line, so the track between them is 1.6.
            axle.leftWheel = Wheel(car, name + "Left", new Vector3(-0.8f, 0.5f, z));
            axle.rightWheel = Wheel(car, name + "Right", new Vector3(0.8f, 0.5f, z));
            return axle;
        }

        static WheelCollider Wheel(Transform car, string name, Vector3 at)
        {
            WheelCollider wheel = Go(name, car, typeof(WheelCollider)).GetComponent<WheelCollider>();
            wheel.transform.localPosition = at;
            // ApplyLocalPositionToVisuals moves a wheel's first child, so this Visual object must
            // stay the wheel's first child.
            Go("Visual", wheel.transform);
            return wheel;
        }

        static BuildScriptableObject Piece(string name, ColorType type, bool rotate)
        {
            BuildScriptableObject piece = ScriptableObject.CreateInstance<BuildScriptableObject>();
            piece.name = name;
            // FillItemData shows LangsList.GetWord of this key. A key with no word, such as
            // "_bWall", is shown as the key itself.
            piece.NameKey = "_b" + name;
            // FillItemData indexes typeColors by (int)type, so Rare picks typeColors[1].
            piece.type = type;
            piece.rotate = rotate;
            piece.icon = Content.Blank("build-" + name.ToLower());
            return piece;
        }

        /// <summary>Build mode: its camera, the panel with category panels of BuildSlots, the grid and a piece to turn.</summary>
        static void BuildBuilding(Common c)
        {
            // The chained assignment stores one BuildingSystem both in the inventory and in bs.
            BuildingSystem bs = c.inv.bs = Go("BuildingSystem", null, typeof(BuildingSystem)).GetComponent<BuildingSystem>();
            bs._mainCamera = Go("BuildCamera", null, typeof(Camera)).GetComponent<Camera>();
            bs.MainCam = c.player.Find("MainCamera").GetComponent<Camera>();
            bs.grid = Go("Grid", null);
            // There is one colour per ColorType, in enum order: Common white, Rare blue, Epic
            // purple and Legendary orange.
            bs.typeColors = new[] { Color.white, new Color(0.2f, 0.4f, 1), new Color(0.6f, 0.2f, 0.8f), new Color(1, 0.6f, 0) };
            bs.buildPanel = Ui("Build", c.ui, typeof(Image));
            bs.icon = Img("Icon", bs.buildPanel.transform);
            // A scroll view: Categories (its Image) > Viewport > Scroll (the content) > the category panels.
            Transform scroll = Ui("Scroll", Ui("Viewport", Ui("Categories", bs.buildPanel.transform, typeof(Image)).transform).transform).transform;
            Transform buttons = Ui("Buttons", bs.buildPanel.transform).transform;
            string[] categories = { "Floors", "Walls" };
            BuildScriptableObject[][] pieces =
            {
                new[] { Piece("Foundation", ColorType.Common, false), Piece("Ceiling", ColorType.Epic, false) },
                new[] { Piece("Wall", ColorType.Rare, true), Piece("Stairs", ColorType.Legendary, true), Piece("Door", ColorType.Rare, true) }
            };
            // Row i of pieces belongs to categories[i], so a new category needs a matching row.
            // Each category gets a transparent button image and a panel of the same name that
            // starts hidden.
            for (int i = 0; i < categories.Length; i++)
            {
                Img(categories[i], buttons).color = new Color(1, 1, 1, 0);
                GameObject panel = Ui(categories[i], scroll);
                // oldCategoryPanel isn't set here, so FillItemData returns at once until a panel
                // is picked.
                panel.SetActive(false);
                foreach (BuildScriptableObject piece in pieces[i])
                {
                    BuildSlot slot = Add<BuildSlot>(piece.name, panel.transform);
                    slot.buildItem = piece;
                    // FillItemData writes the name text, the icon sprite and the colour of every
                    // slot, so all three fields must be set.
                    slot.itemName = Label("Name", slot.transform);
                    slot.icon = Img("Icon", slot.transform);
                    slot.rareColor = Img("Color", slot.transform);
                }
            }
            // Only the first piece of each category, Foundation and Wall, gets a preview object.
            foreach (BuildScriptableObject piece in new[] { pieces[0][0], pieces[1][0] })
                Go(piece.name + "Preview", null, typeof(BuildingBlock)).GetComponent<BuildingBlock>().bso = piece;
        }

        static GameObject Block<T>(string name, Transform house, Vector3 at, Vector3 size) where T : BuildingBlock
        {
            GameObject go = Go(name, house, typeof(T));
            go.transform.position = at;
            Box<BoxCollider>(go, size);
            return go;
        }

        /// <summary>
        /// Each offset becomes one small slot box, named after the layer with a running index, such
        /// as "FoundationConnection0". The layer name must exist in the project's layers.
        /// BuildingBlock.CheckConnection leaves these connection layers out of its overlap test, so
        /// slot boxes never mark a slot as taken.
        /// </summary>
        static List<GameObject> Connections(GameObject block, string layer, params Vector3[] offsets)
        {
            List<GameObject> slots = new List<GameObject>();
            foreach (Vector3 offset in offsets)
            {
                GameObject slot = Go(layer + slots.Count, block.transform);
                slot.layer = LayerMask.NameToLayer(layer);
                slot.transform.localPosition = offset;
                Box<BoxCollider>(slot, new Vector3(0.3f, 0.3f, 0.3f));
                slots.Add(slot);
            }
            return slots;
        }

        /// <summary>A house: two foundations side by side, a wall on the first one's north edge, a ceiling over it, stairs and a door.</summary>
        static void BuildHouse()
        {
            Transform house = Go("House", null, typeof(HouseManager)).transform;
            // Sides are 3 apart, the foundation's width, so a side slot lands where a neighbour's
            // centre would be. For example, (3,0,0) from x 30 is x 33, the second foundation.
            // Edges sit at half that width and 1.5 up.
            Vector3[] sides = { new Vector3(0, 0, 3), new Vector3(3, 0, 0), new Vector3(0, 0, -3), new Vector3(-3, 0, 0) };
            Vector3[] edges = { new Vector3(0, 1.5f, 1.5f), new Vector3(1.5f, 1.5f, 0), new Vector3(0, 1.5f, -1.5f), new Vector3(-1.5f, 1.5f, 0) };
            foreach (Vector3 at in new[] { new Vector3(30, 0, 0), new Vector3(33, 0, 0) })
            {
                GameObject f = Block<Foundation>("Foundation" + at.x, house, at, new Vector3(3, 0.5f, 3));
                f.GetComponent<Foundation>().foundationConnections = Connections(f, "FoundationConnection", sides);
                f.GetComponent<Foundation>().edgeConnections = Connections(f, "EdgeConnection", edges);
            }
            // (30, 1.5, 1.5) is the first foundation's edge slot (0, 1.5, 1.5) added to its centre
            // (30, 0, 0).
            GameObject wall = Block<EdgeBlock>("Wall", house, new Vector3(30, 1.5f, 1.5f), new Vector3(3, 3, 0.2f));
            // The two slots sit 1.6 above the wall's centre, just over its 1.5 half-height, one on
            // each side of the wall.
            wall.GetComponent<EdgeBlock>().ceilingConnections = Connections(wall, "CeilingConnection", new Vector3(0, 1.6f, -1.5f), new Vector3(0, 1.6f, 1.5f));
            // 3.1 is the wall's top (1.5 + 3/2) plus half the ceiling's 0.2 height.
            GameObject ceiling = Block<Ceiling>("Ceiling", house, new Vector3(30, 3.1f, 0), new Vector3(3, 0.2f, 3));
            ceiling.GetComponent<Ceiling>().ceilingConnections = Connections(ceiling, "CeilingConnection", sides);

            // The stairs stand on the second foundation, at x 33.
            GameObject stairs = Block<Stairs>("Stairs", house, new Vector3(33, 1, 0), new Vector3(1, 1.5f, 2.5f));
            Go("Steps", stairs.transform).transform.localPosition = new Vector3(0, 0.5f, 0);
            List<MeshCollider> doorColliders = new List<MeshCollider>();
            for (int i = 0; i < 2; i++)
            {
                // Both door-frame colliders start disabled.
                MeshCollider door = Box<MeshCollider>(Go("DoorFrame" + i, stairs.transform), new Vector3(0.2f, 2, 1));
                door.enabled = false;
                doorColliders.Add(door);
            }
            // The field is named by a string, so renaming it in Stairs isn't caught here when
            // compiling.
            SetPrivate(stairs.GetComponent<Stairs>(), "_doorMeshColliders", doorColliders);

            GameObject doorGo = Go("Door", house, typeof(Door));
            doorGo.transform.position = new Vector3(27, 1, 0);
            Transform leaf = Go("Leaf", doorGo.transform).transform;
            Box<BoxCollider>(leaf.gameObject, new Vector3(0.2f, 2, 1));
            // InvertDoorState turns this leaf, not the Door object, by openAngle about its local
            // up axis.
            doorGo.GetComponent<Door>().leaf = leaf;
        }
    }
}
