/*
 * Registers the two scene builders with Host and holds the helpers they share. Register fills
 * Content first, names layers 20 to 24, and passes BuildMap and BuildLocation to Host by scene
 * index. The small makers create GameObjects with their components and parents: Ui adds a
 * RectTransform, and Label, Btn, Field, Slide and Drop build on Ui. BuildCommon makes the parts
 * both scenes use and returns the UI root, the player, the prefab holder, Settings and Inventory
 * in a Common. This lets each scene builder attach its own objects to those same pieces.
 */
using System;
using System.Reflection;
using InventoryChunk;
using SimpleInputNamespace;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The host's part: builds the objects that scenes 0 (the world map) and 1 (a location) would
    /// hold, from the game's real classes, and wires every field the scripts read.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Inventory slots are numbered 1 to 34. Those above 30 carry a lock price of 100 per step
        /// past it, so slot 31 costs 100 and slot 34 costs 400.
        /// </summary>
        public const int SlotCount = 34, LockedFrom = 30;

        public static void Register()
        {
            // Content must exist before any scene is built, because the builders read
            // Content.Items, Recipes and Locations.
            Content.Make();
            string[] layers = { "FoundationConnection", "EdgeConnection", "CeilingConnection", "DoorConnection", "stairConnection" };
            for (int i = 0; i < layers.Length; i++)
                Host.layerNames[20 + i] = layers[i];
            Host.RegisterScene(0, BuildMap);
            Host.RegisterScene(1, BuildLocation);
        }

        // ---- small makers ----
        public static GameObject Go(string name, Transform parent, params Type[] types)
        {
            GameObject go = new GameObject(name, types);
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }
        static GameObject Ui(string name, Transform parent, params Type[] types)
        {
            Type[] all = new Type[types.Length + 1];
            // RectTransform goes first in the list, so the object carries it before the listed UI
            // components are added.
            all[0] = typeof(RectTransform);
            types.CopyTo(all, 1);
            return Go(name, parent, all);
        }
        static Text Label(string name, Transform parent, string key = null)
        {
            Text text = Ui(name, parent, typeof(Text)).GetComponent<Text>();
            // A key adds a TextTranslator with that key. Without a key, the label keeps plain
            // text.
            if (key != null)
                text.gameObject.AddComponent<TextTranslator>().key = key;
            return text;
        }
        static Image Img(string name, Transform parent) { return Ui(name, parent, typeof(Image)).GetComponent<Image>(); }
        static T Add<T>(string name, Transform parent) where T : Component { return Ui(name, parent, typeof(T)).GetComponent<T>(); }
        static Button Btn(string name, Transform parent, string key = null)
        {
            Button b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            Label("Text", b.transform, key);
            return b;
        }
        static InputField Field(string name, Transform parent, string key)
        {
            InputField f = Ui(name, parent, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            Label("Label", f.transform, key);
            return f;
        }
        static Slider Slide(string name, Transform parent, float min, float max)
        {
            Slider s = Add<Slider>(name, parent);
            s.minValue = min;
            s.maxValue = max;
            return s;
        }
        static Dropdown Drop(string name, Transform parent, params string[] options)
        {
            Dropdown d = Ui(name, parent, typeof(Image), typeof(Dropdown)).GetComponent<Dropdown>();
            d.options.AddRange(options);
            return d;
        }
        static T Box<T>(GameObject go, Vector3 size, bool trigger = false) where T : Collider
        {
            T c = go.AddComponent<T>();
            c.size = size;
            c.isTrigger = trigger;
            return c;
        }
        static void SetPrivate(object target, string field, object value)
        {
            // Only instance fields that are not public, declared on the runtime type, are
            // searched. A missing name makes GetField return null and the call throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>A slot: its Image, child 0 the drag handle (Drag) holding the icon, the amount and the weight texts.</summary>
        static InventorySlot Slot(string name, Transform parent, Inventory inv, int index)
        {
            InventorySlot slot = Ui(name, parent, typeof(Image), typeof(InventorySlot)).GetComponent<InventorySlot>();
            // The slot image is semi-transparent, with alpha 0.55, and does not take pointer hits
            // itself.
            slot.GetComponent<Image>().color = new Color(1, 1, 1, 0.55f);
            slot.GetComponent<Image>().raycastTarget = false;
            slot.index = index;
            // The Drag handle is the slot's first child and carries the icon and both texts.
            // oldSlot points it back at its slot.
            Drag drag = Add<Drag>("Handle", slot.transform);
            drag.inventory = inv;
            drag.oldSlot = slot;
            slot.icon = Img("Icon", drag.transform);
            // The icon starts fully transparent, so an empty slot shows no picture.
            slot.icon.color = new Color(1, 1, 1, 0);
            slot.AmountText = Label("Amount", drag.transform);
            slot.weightText = Label("Weight", drag.transform);
            return slot;
        }

        class Common
        {
            public Settings s;
            public Inventory inv;
            public Transform ui, player, prefabs;
        }

        /// <summary>What both scenes hold: the settings, loading screen, registration window, chat, error panel and the inventory UI.</summary>
        static Common BuildCommon(bool map)
        {
            Common c = new Common();
            c.prefabs = Go("Prefabs", null).transform;
            // The Prefabs holder is inactive, so templates made under it, such as the chat message
            // and the drop, stay inactive in the scene.
            c.prefabs.gameObject.SetActive(false);
            c.ui = Go("UI", null, typeof(RectTransform), typeof(Canvas)).transform;
            Canvas graphy = Go("Graphy", null, typeof(Canvas)).GetComponent<Canvas>();

            GameObject player = Go("Player", null);
            c.player = player.transform;
            Inventory inv = c.inv = player.AddComponent<Inventory>();
            inv.ind = player.AddComponent<Indicators>();
            // Model must be the player's first child, because BuildLocation reads it with
            // GetChild(0). The canvas and the light are added later, after it.
            GameObject model = Go("Model", c.player);
            Go("Mesh", model.transform);
            Go("Hands", model.transform);
            Go("Preview", model.transform);

            // Settings: stays active; its panel, loading screen, registration window and console under it.
            Settings s = c.s = Add<Settings>("Settings", c.ui);
            s.inventory = inv;
            s.versionType = "beta";
            s.colors = new[] { Color.red, new Color(1, 0.5f, 0), Color.green, new Color(0, 0.5f, 1) };
            Transform panel = (s.settingGO = Ui("Panel", s.transform)).transform;
            Label("Title", panel, "_settingsTitle");
            s.fullScreenGO = Ui("FullScreen", panel, typeof(Button));
            Img("Mark", s.fullScreenGO.transform);
            s.VSyncButton = Btn("VSync", panel, "_vsync");
            s.vsyncGO = s.VSyncButton.gameObject;
            s.statsButton = Btn("Stats", panel, "_stats");
            // Settings.LoadSettings labels this button while the panel is hidden, so it stands beside the panel.
            s.qualityLvlButton = Btn("Quality", s.transform);
            s.fpsDD = Drop("Fps", panel, "30", "60", "144", "unlimited");
            s.languageDD = Drop("Language", panel, "English", "Русский");
            s.mapQDD = Drop("MapQuality", panel, "0", "1", "2", "3", "4");
            s.minimapqGO = s.mapQDD.gameObject;
            s.sensitivitySlider = Slide("Sensitivity", panel, 1, 10);
            s.sensitivityGO = s.sensitivitySlider.gameObject;
            s.exitButtonGO = Btn("Exit", panel, "_exit").gameObject;
            s.versionText = Label("Version", panel);
            s.devButton = Btn("Dev", panel).gameObject;

            s.loadingScreen = Ui("Loading", s.transform, typeof(Image));
            LoadingTextAnimation loading = Add<LoadingTextAnimation>("Text", s.loadingScreen.transform);
            // One Text component is shared: the loading animation and the settings both hold it.
            loading.LoadingText = s.LoadingText = loading.gameObject.AddComponent<Text>();
            s.loadingBar = Slide("Bar", s.loadingScreen.transform, 0, 100);

            Transform reg = (s.RegistrationWindow = Ui("Registration", s.transform, typeof(Image))).transform;
            Text switcher = Label("Switcher", reg);
            s.loginSliderTurner = Slide("Slider", switcher.transform, 0, 1);
            // Each input field gets a Counter label as a child, and the settings store those
            // counters rather than the fields.
            s.field1 = Label("Counter", Field("Nickname", reg, "_inputfieldNickname").transform);
            s.field2 = Label("Counter", Field("Login", reg, "_inputfieldLogin").transform);
            s.field3 = Label("Counter", Field("Password", reg, "_inputfieldPassword").transform);
            // Find looks for a direct child named Password, so it reaches the field made two
            // statements above.
            reg.Find("Password").GetComponent<InputField>().contentType = InputField.ContentType.Password;
            Btn("Enter", reg, "_enter");
            s.RegistrationWindow.SetActive(false);
            s.ErrorLogin = Ui("ErrorLogin", s.transform, typeof(Image));
            Label("Text", s.ErrorLogin.transform);
            Btn("Accept", s.ErrorLogin.transform, "_accept");
            s.ErrorLogin.SetActive(false);

            s.console = Ui("Console", s.transform);
            s.consoleField = Field("Field", s.console.transform, null);
            s.allItems = Ui("AllItems", s.transform);
            // The Unity object test skips the null at index 0, so only real items get an image.
            foreach (FoodItem item in Content.Items)
                if (item)
                    Img(item.name, s.allItems.transform).sprite = item.icon;
            s.allItems.SetActive(false);
            s.stats = Ui("Stats", c.ui);
            s.minimapGO = Ui("Minimap", c.ui);
            s.minimapIMG = Add<RawImage>("Image", s.minimapGO.transform);
            s.mapError = new Texture { name = "map-error" };

            // Chat: ChatManager on its own object, so its coroutines outlive a hidden chat panel.
            ChatManager chat = Add<ChatManager>("ChatManager", c.ui);
            chat.inventory = inv;
            chat.chat = Ui("Chat", c.ui, typeof(Image));
            Label("Title", chat.chat.transform, "_chat");
            chat.chatContent = Ui("Content", chat.chat.transform);
            chat.chatIF = Field("Input", chat.chat.transform, "_chatHint");
            Btn("Send", chat.chat.transform, "_send");
            chat.MuteGO = Label("Mute", chat.chat.transform, "_muted").gameObject;
            chat.MuteGO.SetActive(false);
            chat.chatTurner = Btn("ChatTurner", c.ui, "_chat").gameObject;
            chat.smsPrefab = Ui("Message", c.prefabs);
            Label("Who", chat.smsPrefab.transform);
            Label("Text", chat.smsPrefab.transform);
            inv.chatManager = chat;

            // The inventory's UI, under the player so that its pointer events reach Inventory.
            Transform canvas = Go("Canvas", c.player, typeof(RectTransform), typeof(Canvas)).transform;
            Transform hud = Ui("Hud", canvas).transform;
            inv.s = s;
            inv.graphy = graphy;
            inv.itemsList = Content.Items;
            inv.LockSprite = Content.LockSprite;
            inv.PickupSprite = Content.PickupSprite;
            inv.GatherTreeSprite = Content.TreeSprite;
            inv.GatherStoneSprite = Content.StoneSprite;
            inv.player = c.player;
            inv.lvlText = Label("Level", hud);
            inv.TextCoins = Label("Coins", hud);
            inv.PlayerNicknameText = Label("Nickname", hud);
            inv.xpBar = Img("Xp", hud);
            inv.TimeToTeleport = Label("Teleport", hud);
            inv.pickup = Ui("Pickup", hud, typeof(Image), typeof(Button));
            inv.pickup_off = Img("PickupOff", hud).gameObject;
            inv.arrow = Img("Arrow", hud).transform;
            inv.mmp = Ui("MapButtons", hud);
            inv.invOn = Btn("InvOn", hud).gameObject;
            inv.devPanel = Ui("Dev", hud);
            inv.IFNickname = Field("NicknameField", hud, null);
            for (int i = 1; i <= 4; i++)
                inv.qslots.Add(Slot("Quick" + i, hud, inv, 0));

            Transform window = (inv.UIBG = Ui("Inventory", canvas, typeof(Image))).transform;
            inv.invPanel = Ui("Slots", window).transform;
            // Each slot's index is its number from 1 to SlotCount. Only these numbered slots go
            // into inv.slots.
            for (int i = 1; i <= SlotCount; i++)
            {
                InventorySlot slot = Slot("Slot" + i, inv.invPanel, inv, i);
                slot.LockSlotprice = i > LockedFrom ? (i - LockedFrom) * 100 : 0;
                inv.slots.Add(slot);
            }
            // The drop slot sits in the same panel as the numbered slots but is not added to
            // inv.slots. Its qindex comes from the inventory's dropIndex.
            Slot("Drop", inv.invPanel, inv, 0).qindex = inv.dropIndex;
            // The window's four quick slots come first: InvTurn copies qslots 4–7 (the screen's) into 0–3 on opening.
            for (int i = 5; i <= 8; i++)
                inv.qslots.Insert(i - 5, Slot("Quick" + i, window, inv, 0));
            // One slot is made per ClothType value. Each is marked special, with slotFor "-1", and
            // its SlotFor set to that cloth type.
            foreach (ClothType cloth in Enum.GetValues(typeof(ClothType)))
            {
                InventorySlot slot = Slot(cloth.ToString(), window, inv, 0);
                slot.spec = true;
                slot.slotFor = "-1";
                slot.SlotFor = cloth;
            }
            InventorySlot special = Slot("Special", window, inv, 0);
            special.spec = true;
            // The special slot's slotFor holds the numeric value of SlotType.Medical_or_Food as
            // text.
            special.slotFor = ((int)SlotType.Medical_or_Food).ToString();
            // slots[0] is Slot1, so the inventory's drag refers to that slot's handle.
            inv.drag = inv.slots[0].GetComponentInChildren<Drag>();

            inv.tooltipObj = Ui("Tooltip", window, typeof(Image));
            Transform tt = inv.tooltipObj.transform;
            inv.ttIcon = Img("Icon", tt);
            inv.ttName = Label("Name", tt);
            inv.ttDescription = Label("Description", tt);
            inv.ttAmount = Label("Amount", tt);
            inv.ttMaxAmount = Label("Max", tt);
            inv.ttRare = Label("Rare", tt);
            inv.ttWeight = Label("Weight", tt);
            inv.ttPrice = Label("Price", tt);
            inv.WeightAllText = Label("Weight", window);
            inv.WeightBar = Img("WeightBar", window);
            inv.weightBarGradient = new Gradient { start = Color.green, end = Color.red };
            inv.SplitButton = Btn("Split", window, "_split").gameObject;
            inv.eatButton = Btn("Eat", window, "_eat").gameObject;
            InvPlayerRot rot = Add<InvPlayerRot>("Preview", window);
            rot.inv = inv;
            inv.CameraGO = Go("PreviewCamera", null, typeof(Camera)).transform;

            inv.errorObj = Ui("Error", canvas, typeof(Image));
            Label("Message", inv.errorObj.transform);
            Label("Code", inv.errorObj.transform);
            Btn("Ok", inv.errorObj.transform, "_ok");
            Btn("Retry", inv.errorObj.transform, "_retry");
            // The error panel, like the registration and login error windows above, starts hidden.
            inv.errorObj.SetActive(false);

            inv.mainlight = Go("Sun", null, typeof(Light)).GetComponent<Light>();
            inv.playerLight = Go("PlayerLight", c.player, typeof(Light)).GetComponent<Light>();
            s.minimapCam = Go("MinimapCamera", null, typeof(Camera)).GetComponent<Camera>();
            // The minimap camera is 20 units up and turned 90 degrees about X, so it faces
            // straight down like the map camera.
            s.minimapCam.transform.position = new Vector3(0, 20, 0);
            s.minimapCam.transform.rotation = Quaternion.Euler(90, 0, 0);
            return c;
        }
    }
}
