/*
 * Builds the objects of scene 0 and scene 1 from GameObjects and the game's components. Each scene
 * starts from the shared part that BuildCommon returns and then wires its own objects into the
 * fields of those components. BuildMap adds a downward-looking camera, the map's CameraMove with
 * its location panel, a marker carrying the entry collider, and one tagged object per Content
 * location. BuildLocation gives the player a body, movement, a camera and interaction components,
 * calls BuildCrafting and then BuildWorld, and attaches the smaller UI and input helpers. Resource
 * makes pickup objects, including the drop prefab kept under the inactive prefab holder.
 */
using InventoryChunk;
using SimpleInputNamespace;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Scene 0, the world map: a camera looking down, the locations and the walking marker.</summary>
        static void BuildMap()
        {
            Common c = BuildCommon(true);
            Camera cam = Go("MapCamera", null, typeof(Camera)).GetComponent<Camera>();
            // The camera sits 50 units up and is turned 90 degrees about X, so it faces down the Y
            // axis onto the XZ plane where the places below lie.
            cam.transform.position = new Vector3(0, 50, 0);
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            cam.orthographicSize = 50;

            CameraMove move = Ui("Map", c.ui, typeof(Image), typeof(CameraMove)).GetComponent<CameraMove>();
            move.s = c.s;
            // The link runs both ways: CameraMove gets the Settings instance, and that Settings
            // instance gets the CameraMove back.
            c.s.camMove = move;
            move.cam = cam;
            // Both axes get the bounds -100 and 100. The three places below sit between x -50 and
            // 30 and between z 0 and 40, which keeps them inside these bounds.
            move.maxX = new Vector2(-100, 100);
            move.maxZ = new Vector2(-100, 100);
            move.line = Go("Route", null, typeof(LineRenderer)).GetComponent<LineRenderer>();
            // The assignment inside the parentheses stores the panel object on CameraMove and also
            // yields it, so its transform becomes the parent of the labels below.
            Transform panel = (move.panelForLoc = Ui("LocationPanel", c.ui, typeof(Image))).transform;
            move.locName = Label("Name", panel);
            move.locDescription = Label("Description", panel);
            move.locDangerLvl = Img("Danger", panel);
            move.locItems = Ui("Items", panel).transform;
            // Four item holders are made, each with an Icon image. The Content locations list at
            // most two item ids each, so there are always spare holders.
            for (int i = 1; i <= 4; i++)
                Img("Icon", Ui("Item" + i, move.locItems).transform);
            move.inDevelopmentGO = Label("ComingSoon", panel, "_comingSoon").gameObject;
            move.movingButton = Btn("Move", panel);
            move.move = new RuntimeAnimatorController { name = "walk" };
            move.idle = new RuntimeAnimatorController { name = "idle" };

            GameObject marker = Go("Marker", null, typeof(Animator));
            marker.GetComponent<Animator>().runtimeAnimatorController = move.idle;
            move.playerInMoving = marker.transform;
            // The Enter child is tagged "locbutton" and raised 2 units above the marker. It
            // carries a 3x1x3 solid box, because Box defaults to a non-trigger collider.
            GameObject enter = Go("Enter", marker.transform);
            enter.tag = "locbutton";
            enter.transform.localPosition = new Vector3(0, 2, 0);
            Box<BoxCollider>(enter, new Vector3(3, 1, 3));

            Transform locations = Go("Locations", null).transform;
            // Position i goes with Content.Locations[i], so this array must not be longer than
            // Locations. Both hold three entries here.
            Vector3[] places = { Vector3.zero, new Vector3(30, 0, 40), new Vector3(-50, 0, 20) };
            for (int i = 0; i < places.Length; i++)
            {
                GameObject go = Go(Content.Locations[i].name, locations);
                go.tag = "locgo";
                go.transform.position = places[i];
                go.AddComponent<Location>().location = Content.Locations[i];
                Box<BoxCollider>(go, new Vector3(6, 1, 6));
                // Only the first place, Base, starts with its "Here" child active, matching the
                // location set on the next statement.
                Go("Here", go.transform).SetActive(i == 0);
            }
            // The current and the previous location both start as Base, which is child 0 of the
            // Locations holder.
            move.location = move.previousLocation = locations.GetChild(0).GetComponent<Location>();
        }

        /// <summary>Scene 1, a location: the player's body and controls, crafting, the teleport and the small components.</summary>
        static void BuildLocation()
        {
            Common c = BuildCommon(false);
            Inventory inv = c.inv;
            Settings s = c.s;
            GameObject player = c.player.gameObject;
            // Child 0 is the Model object, because BuildCommon creates Model before anything else
            // under the player.
            Transform model = c.player.GetChild(0);
            Rigidbody body = player.AddComponent<Rigidbody>();
            body.drag = 5;
            // The collider is on the model rather than on the player root. Its 1x2x1 box with the
            // center raised by 1 spans y 0 to 2 from the model's origin.
            Box<BoxCollider>(model.gameObject, new Vector3(1, 2, 1)).center = new Vector3(0, 1, 0);

            // The same Movement instance is stored on Inventory and kept locally for the wiring
            // that follows.
            Movement movement = inv.movement = player.AddComponent<Movement>();
            movement.inventory = inv;
            movement._rb = body;
            movement.playerAnimator = model.gameObject.AddComponent<Animator>();
            movement._joyctick = Ui("Joystick", c.ui, typeof(Image), typeof(Joystick)).GetComponent<Joystick>();
            // The main camera is a child of the player at height 1.5, so it moves with the body.
            // ChestOpen receives this camera and a reach of 3.
            Camera view = Go("MainCamera", c.player, typeof(Camera)).GetComponent<Camera>();
            view.transform.localPosition = new Vector3(0, 1.5f, 0);
            player.AddComponent<ChestOpen>().mainCamera = view;
            player.GetComponent<ChestOpen>().reachDistance = 3;
            player.AddComponent<DoorOpener>().inv = inv;

            GameObject teleportZone = Go("Teleport", null, typeof(teleport));
            teleportZone.layer = 16;
            teleportZone.transform.position = new Vector3(20, 1, 0);
            // The teleport zone is a 3x2x3 trigger at (20, 1, 0) on layer 16.
            Box<BoxCollider>(teleportZone, new Vector3(3, 2, 3), true);

            BuildCrafting(c);
            inv.DroppedInGround = Go("Dropped", null);
            // The drop prefab is built under the inactive Prefabs holder with no item, so its icon
            // sprite stays unset, and an amount of 1.
            inv.DropPrefab = Resource("Drop", c.prefabs, ResourceIs.drop, DropIconType.drop, null, 1);
            BuildWorld(c);

            // The two frame-rate labels go under the Stats object that BuildCommon created for the
            // settings.
            Text fps = Label("Fps", s.stats.transform);
            fps.gameObject.AddComponent<FpsMeter>().FpsText = fps;
            Text moveFps = Label("MoveFps", s.stats.transform);
            moveFps.gameObject.AddComponent<Move>().FpsText = moveFps;
            Text version = Label("Version", c.ui);
            VersionController vc = version.gameObject.AddComponent<VersionController>();
            vc.vText = version;
            vc.vType = "b";
            audio sound = Ui("Audio", c.ui, typeof(AudioSource), typeof(audio)).GetComponent<audio>();
            sound.MyFx = sound.GetComponent<AudioSource>();
            sound.hoverFx = new AudioClip { name = "hover" };
            sound.clickFx = new AudioClip { name = "click" };
            Label("Scaled", c.ui).gameObject.AddComponent<scaler>();
            Go("Keep", null, typeof(NotDestroy));
            ShopManager shop = Add<ShopManager>("Shop", c.ui);
            shop.inventory = inv;
            shop.ShopBg = shop.gameObject;
            shop.ShopBuy = Ui("Buy", shop.transform).transform;
            ShopSlot shopSlot = Add<ShopSlot>("Slot", shop.ShopBuy);
            shopSlot.iconGO = Img("Icon", shopSlot.transform);
            // The slot's icon starts fully transparent, with alpha 0. The slot is bound to
            // Content.Items[1], which is Apple.
            shopSlot.iconGO.color = new Color(1, 1, 1, 0);
            shopSlot.amountText = Label("Amount", shopSlot.transform);
            shopSlot.priceText = Label("Price", shopSlot.transform);
            shopSlot.item = Content.Items[1];
            shop.ShopSlotList.Add(shopSlot);
            Add<LangManager>("LangManager", c.ui);

            Ui("TouchArea", c.ui, typeof(Image), typeof(AxisInputPinchGesture), typeof(AxisInputSwipeGesture));
            GameObject keys = Go("Axes", c.ui, typeof(AxisInputKeyboard), typeof(AxisInputMouse));
            // The key field is non-public, so it is set through reflection. If that field name is
            // missing, GetField returns null and the call throws.
            SetPrivate(keys.GetComponent<AxisInputKeyboard>(), "key", KeyCode.Q);
        }

        /// <summary>A resource to pick up or gather: a trigger, child 0 its highlight, child 1 its icon.</summary>
        static GameObject Resource(string name, Transform parent, ResourceIs kind, DropIconType icon, FoodItem item, int amount, int hp = 0, int xp = 0)
        {
            GameObject go = Go(name, parent);
            // The resource is a 1.5x2x1.5 trigger. The inactive Highlight child is made first so
            // that it becomes child 0, and the Icon becomes child 1.
            Box<BoxCollider>(go, new Vector3(1.5f, 2, 1.5f), true);
            Go("Highlight", go.transform).SetActive(false);
            ResourceNew re = go.AddComponent<ResourceNew>();
            re.icon = Go("Icon", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            re.resourceIs = kind;
            re.iconType = icon;
            re.item = item;
            re.amount = amount;
            re.hp = hp;
            re.xp = xp;
            // The Unity object test is false for null, so the drop prefab, built with no item,
            // keeps an empty icon.
            if (item)
                re.icon.sprite = item.icon;
            return go;
        }

        /// <summary>The crafting screen: category panels of recipe slots, resource rows, the chosen item and the buttons.</summary>
        static void BuildCrafting(Common c)
        {
            // The new CraftManager is stored on the inventory and kept in cm in a single
            // assignment.
            CraftManager cm = c.inv.cm = Add<CraftManager>("Craft", c.ui);
            cm.inv = c.inv;
            cm.toolsC = new Color(0.8f, 0.6f, 0.4f);
            cm.clothesC = new Color(0.4f, 0.6f, 0.8f);
            cm.medicalC = new Color(0.9f, 0.3f, 0.3f);
            cm.foodC = new Color(0.4f, 0.8f, 0.4f);
            cm.otherC = new Color(0.6f, 0.6f, 0.6f);
            Transform panel = (cm.CraftPanel = Ui("CraftPanel", cm.transform, typeof(Image))).transform;
            cm.itemsPanel = Img("List", panel);
            string[] categories = { "ToolsPanel", "ClothesPanel", "MedicalPanel", "FoodPanel", "OtherPanel" };
            foreach (string category in categories)
                Ui(category, cm.itemsPanel.transform).SetActive(category == "ToolsPanel");
            cm.oldPanel = cm.SelectPanel = cm.itemsPanel.transform.GetChild(0).gameObject;
            // This maps each recipe index to a category child. The Axe goes to 0 (Tools), Rope to
            // 4 (Other) and the IronSuit to 1 (Clothes). It needs one entry per recipe, or the
            // loop indexes past its end.
            int[] placeOf = { 0, 4, 1 };
            for (int i = 0; i < Content.Recipes.Count; i++)
            {
                CraftSlot slot = Ui(Content.Recipes[i].name, cm.itemsPanel.transform.GetChild(placeOf[i]), typeof(Image), typeof(CraftSlot)).GetComponent<CraftSlot>();
                slot.itemInSlot = Content.Recipes[i];
                slot.GetComponent<Image>().sprite = Content.Recipes[i].craftedItem.icon;
            }
            cm.itemsPanelForCraft = Ui("Resources", panel);
            // Three resource rows are made, each with a name, an icon and an Amount image holding
            // a Need label. Every Content recipe uses at most two resources.
            for (int i = 1; i <= 3; i++)
            {
                Transform row = Ui("Row" + i, cm.itemsPanelForCraft.transform).transform;
                Label("Name", row);
                Img("Icon", row);
                Label("Need", Img("Amount", row).transform);
            }
            cm.ItemIcon = Img("ItemIcon", panel);
            cm.ItemName = Label("ItemName", panel);
            cm.ItemDescription = Label("ItemDescription", panel);
            cm.RequiredLvl = Label("Level", panel);
            cm.CraftAmount = Label("Amount", panel);
            // The Craft, Plus and Minus buttons are stored through their Image components, not
            // their Button components.
            cm.craft = Btn("Craft", panel, "_craft").GetComponent<Image>();
            cm.plus = Btn("Plus", panel).GetComponent<Image>();
            cm.minus = Btn("Minus", panel).GetComponent<Image>();
        }
    }
}
