/*
 * Runs the player's session state: the inventory, quick bar, level and xp, the build, craft and
 * settings panels, resource gathering, teleports and saving. Awake shows the loading screen and
 * starts NetworkLoad, which checks a status record and the app version, then fetches the player
 * record by the stored id and fills the slots and stats from it. Each frame Update reads hotkeys,
 * runs a teleport countdown when the player stands on a teleport, and starts NetworkSave every 24
 * seconds or on request. Item changes end in WeightCollect, which redraws slot texts and the
 * weight bar. The register and canSave flags gate input and saving, and StopGame sets both to
 * block them after an error.
 */
using System;
using System.Linq;

/// <summary>
/// Also handles pointer enter and exit over the inventory panel, so hovering a filled slot shows
/// its tooltip.
/// </summary>
public class Inventory : global::UnityEngine.MonoBehaviour, global::UnityEngine.EventSystems.IPointerEnterHandler, global::UnityEngine.EventSystems.IPointerExitHandler
{
	[global::UnityEngine.SerializeField]
	public global::InventoryChunk.Drag drag;

	[global::UnityEngine.SerializeField]
	public global::InventoryChunk.Movement movement;

	[global::UnityEngine.SerializeField]
	public global::ChatManager chatManager;

	[global::UnityEngine.SerializeField]
	public global::BuildingSystem bs;

	[global::UnityEngine.SerializeField]
	public global::Settings s;

	[global::UnityEngine.SerializeField]
	public global::CraftManager cm;

	[global::UnityEngine.SerializeField]
	public global::Indicators ind;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Canvas graphy;

	[global::UnityEngine.SerializeField]
	public global::AnotherSlot[] PocketSlots;

	[global::UnityEngine.SerializeField]
	public global::AnotherSlot[] QuickSlots;

	[global::UnityEngine.SerializeField]
	public global::System.Collections.Generic.List<global::InventorySlot> slots;

	[global::UnityEngine.SerializeField]
	public global::System.Collections.Generic.List<global::InventorySlot> qslots;

	[global::UnityEngine.SerializeField]
	public global::System.Collections.Generic.List<global::FoodItem> itemsList;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Sprite PickupSprite;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Sprite GatherTreeSprite;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Sprite GatherStoneSprite;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Sprite LockSprite;

	/// <summary>
	/// Count of trailing invPanel children that are not pocket slots; loops run to childCount minus
	/// this. With the default 1, a panel of 31 children gives 30 slots.
	/// </summary>
	[global::UnityEngine.SerializeField]
	public global::System.Int16 OtherAmount = 1;

	[global::UnityEngine.SerializeField]
	public global::System.Int16 dropIndex = 5;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject tooltipObj;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Image ttIcon;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text ttName;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text ttDescription;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text ttAmount;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text ttPrice;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text ttWeight;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text ttMaxAmount;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text ttRare;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.InputField IFNickname;

	/// <summary>
	/// Carry limit in item-weight units; WeightCollect divides by 1000 for display, so 15000 shows
	/// as "15kg". Pickups allow 35% over this limit.
	/// </summary>
	[global::UnityEngine.SerializeField]
	public global::System.Int32 WeightMaxFloat = 15000;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject UIBG;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject invOn;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject SplitButton;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject eatButton;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject DroppedInGround;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject pickup_off;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject pickup;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject DropPrefab;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject devPanel;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject mmp;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.GameObject errorObj;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text lvlText;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text TextCoins;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text PlayerNicknameText;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text WeightAllText;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Text TimeToTeleport;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Image WeightBar;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.UI.Image xpBar;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Gradient weightBarGradient;

	[global::UnityEngine.SerializeField]
	public global::System.String versionType = "beta";

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Light mainlight;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Light playerLight;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Transform CameraGO;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Transform invPanel;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Transform arrow;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Transform player;

	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Transform playerItems;

	/// <summary>
	/// Current level, used as the index into lvls for the next threshold.
	/// </summary>
	[global::UnityEngine.SerializeField]
	public global::System.Int16 lvl;

	/// <summary>
	/// NetworkSave does nothing on its first call except increment this, so the first save request
	/// after start is skipped.
	/// </summary>
	[global::UnityEngine.SerializeField]
	public global::System.Int16 firstUpdate;

	/// <summary>
	/// Experience left over after level thresholds are subtracted by LvlUping.
	/// </summary>
	[global::UnityEngine.SerializeField]
	public global::System.Single xp;

	[global::UnityEngine.SerializeField]
	public global::System.Single coins;

	[global::UnityEngine.SerializeField]
	public global::System.Single WeightAllFloat;

	/// <summary>
	/// Seconds since the last timed save; Update resets it at 24.
	/// </summary>
	[global::UnityEngine.SerializeField]
	public global::System.Single timeProgress;

	[global::UnityEngine.SerializeField]
	public global::System.Single setsp;

	[global::UnityEngine.SerializeField]
	public global::System.Int32 id;

	[global::UnityEngine.SerializeField]
	public global::System.String PlayerNickname;

	[global::UnityEngine.SerializeField]
	public global::System.String savePath;

	[global::UnityEngine.SerializeField]
	public global::System.String passw;

	[global::UnityEngine.SerializeField]
	public global::System.String logi;

	[global::UnityEngine.SerializeField]
	public global::System.String uid;

	[global::UnityEngine.SerializeField]
	public global::System.String saveFileName = "gamedat.json";

	[global::UnityEngine.SerializeField]
	public global::System.Boolean isOpened;

	[global::UnityEngine.SerializeField]
	public global::System.Boolean teleporting;

	[global::UnityEngine.SerializeField]
	public global::System.Boolean goToTp;

	[global::UnityEngine.SerializeField]
	public global::System.Boolean hitting;

	[global::UnityEngine.SerializeField]
	public global::System.Boolean pickuping;

	/// <summary>
	/// True until a valid login finishes and again after StopGame; while true, hotkeys, pause saves
	/// and quit saves are skipped.
	/// </summary>
	[global::UnityEngine.SerializeField]
	public global::System.Boolean register = true;

	[global::UnityEngine.SerializeField]
	public global::InventorySlot SelectSlot;

	[global::UnityEngine.SerializeField]
	public global::InventorySlot olds;

	/// <summary>
	/// Colliders within 1 unit of the player, refreshed each frame outside the map scene.
	/// </summary>
	[global::UnityEngine.SerializeField]
	public global::UnityEngine.Collider[] coll;

	/// <summary>
	/// Item2 is the xp needed to leave level lvl: level 0 needs 11, level 1 needs 24, level 4 needs
	/// 186.
	/// </summary>
	private (System.Int16, System.Int16)[] lvls = { (1, 11), (2, 24), (3, 39), (4, 98), (5, 186) };

	/// <summary>
	/// Resource trigger currently highlighted; set in OnTriggerStay, cleared in OnTriggerExit and
	/// read by the pickup and hit coroutines after their 2-second wait.
	/// </summary>
	private global::UnityEngine.Collider colliderOld;

	/// <summary>
	/// True when the active scene has build index 0; joystick, lights, teleports and pickup input
	/// are skipped there.
	/// </summary>
	public global::System.Boolean in_map;

	/// <summary>
	/// Enables the 24-second autosave; set only at the end of a successful NetworkLoad.
	/// </summary>
	public global::System.Boolean canSave = false;

	/// <summary>
	/// Other code can set this to request one NetworkSave on the next Update; it is cleared as soon
	/// as the save starts.
	/// </summary>
	public global::System.Boolean MustSave;

	/// <summary>
	/// Teleport found under the player in the current frame's overlap check.
	/// </summary>
	private teleport tp;

	private void Awake()
	{
		this.tooltipObj.SetActive(false);
		// Arrays are sized to the slot lists so Save and NetworkSave can index them before
		// NetworkLoad replaces them with the server's copies.
		this.PocketSlots = new global::AnotherSlot[this.slots.Count];
		this.QuickSlots = new global::AnotherSlot[this.qslots.Count];
		this.in_map = global::UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0;
		// The local save file sits under Application.dataPath.
		this.savePath = global::System.IO.Path.Combine(global::UnityEngine.Application.dataPath, this.saveFileName);
		this.UIBG.SetActive(true);
		this.s.loadingScreen.SetActive(true);
		this.s.loadingScreen.GetComponentInChildren<global::LoadingTextAnimation>().isLoading = true;
		this.s.loadingScreen.GetComponentInChildren<global::LoadingTextAnimation>().StartLoadingAnimation();
		// Loading runs as a coroutine; the loading screen stays up until it finishes or StopGame
		// hides it.
		base.StartCoroutine(this.NetworkLoad());
		// The build system is optional; when present it starts closed.
		if (this.bs)
		{
			this.BuildPanelTurn(false);
		}
	}

	private void Start()
	{
		// Closing on start also copies quick slots 4 to 7 back into 0 to 3 and redraws weights.
		this.InvTurn(false);
	}

	private void Update()
	{
		// Prints the stored player id on Backspace.
		if (global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.Backspace))
		{
			print(global::pps.GetInt("id_"));
		}
		if (this.bs)
		{
			if (this.bs.Opened)
			{
				// Keeps the build camera at a fixed offset of 10 back on x and z and 20 up from
				// the player while build mode is open.
				this.bs._mainCamera.transform.position = new global::UnityEngine.Vector3(this.player.position.x - 10f, 20f, this.player.position.z - 10f);
			}
			this.bs.grid.SetActive(this.bs.Opened);
		}
		if (!this.in_map && this.s.levelMap != 0)
		{
			// Uses the player's y and w quaternion parts as a z rotation, turning the 2D arrow
			// opposite to the player's yaw.
			this.arrow.rotation = new global::UnityEngine.Quaternion(0f, 0f, -this.player.rotation.y, this.player.rotation.w);
		}
		// Hotkeys work only after login and while chat is closed.
		if (!this.register && !this.chatManager.chat.activeSelf)
		{
			if (global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.Escape))
			{
				this.InvTurn(false);
			}
			if (!this.in_map)
			{
				// E gathers when the inventory is closed and eats the selected slot when it is
				// open.
				if (global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.E) && !this.isOpened)
				{
					this.PickUp();
				}
				else if (global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.E) && this.isOpened)
				{
					this.Eat();
				}
				if (global::UnityEngine.Input.GetKeyUp(global::UnityEngine.KeyCode.U))
				{
					this.cm.CPTurn();
				}
			}
			if (global::UnityEngine.Input.GetKeyUp(global::UnityEngine.KeyCode.I))
			{
				this.InvTurn();
			}
			if (global::UnityEngine.Input.GetKeyUp(global::UnityEngine.KeyCode.O))
			{
				this.s.StatsTurn();
			}
			if (global::UnityEngine.Input.GetKeyUp(global::UnityEngine.KeyCode.P))
			{
				this.s.SettingsTurn();
			}
		}
		// Cleared each frame and set only if an overlapping collider is on layer 16. On the map
		// the previous coll contents are reused.
		this.goToTp = false;
		if (!this.in_map)
		{
			this.coll = global::UnityEngine.Physics.OverlapSphere(this.player.position, 1f);
		}
		foreach (global::UnityEngine.Collider collider in this.coll)
		{
			if (collider.gameObject.layer == 16)
			{
				this.goToTp = true;
				this.tp = collider.gameObject.GetComponent<global::teleport>();
				break;
			}
		}
		if (!this.in_map)
		{
			if (!this.goToTp)
			{
				this.teleporting = false;
				this.TimeToTeleport.text = "";
				// Stopping by name works because the countdown is started by name below.
				base.StopCoroutine("TeleportingInvoke");
			}
			else if (!this.teleporting && this.goToTp)
			{
				// The coroutine sets teleporting before its first yield, so this branch starts
				// only one countdown at a time.
				base.StartCoroutine("TeleportingInvoke", this.tp.sceneNumber);
			}
		}
		this.timeProgress += global::UnityEngine.Time.deltaTime;
		// Autosave fires every 24 seconds of frame time, but only once canSave is true.
		if (this.timeProgress >= 24f)
		{
			this.timeProgress = 0f;
			if (this.canSave)
			{
				base.StartCoroutine("NetworkSave");
			}
		}
		if (this.MustSave)
		{
			base.StartCoroutine("NetworkSave");
			this.MustSave = false;
		}
	}

	/// <summary>
	/// Toggles build mode, but only when the inventory, settings and craft panels are all closed.
	/// It swaps between the build camera and the main camera, refreshes the item list on open and
	/// disables the build component on close.
	/// </summary>
	public void BuildPanelTurn()
	{
		if (!this.bs)
		{
			return;
		}
		if (!this.isOpened && !this.s.opened && !this.cm.opened)
		{
			this.bs.Opened = !this.bs.Opened;
			this.bs._mainCamera.enabled = this.bs.Opened;
			this.bs.MainCam.enabled = !this.bs.Opened;
			this.bs.buildPanel.SetActive(this.bs.Opened);
			if (this.bs.Opened)
			{
				this.bs.FillItemData();
			}
			if (!this.bs.Opened)
			{
				this.bs.enabled = false;
			}
		}
	}

	/// <summary>
	/// Same as the toggle, but sets build mode to the given state.
	/// </summary>
	public void BuildPanelTurn(System.Boolean state)
	{
		if (!this.bs)
		{
			return;
		}
		if (!this.isOpened && !this.s.opened && !this.cm.opened)
		{
			this.bs.Opened = state;
			this.bs._mainCamera.enabled = this.bs.Opened;
			this.bs.MainCam.enabled = !this.bs.Opened;
			this.bs.buildPanel.SetActive(this.bs.Opened);
			if (this.bs.Opened)
			{
				this.bs.FillItemData();
			}
			if (!this.bs.Opened)
			{
				this.bs.enabled = false;
			}
		}
	}

	/// <summary>
	/// Keeps one category panel visible at a time, tracked in bs.oldCategoryPanel; picking the
	/// current panel again does nothing. The Image three parents above the panel gets the pressed
	/// color.
	/// </summary>
	public void BuildCategoryManager(global::UnityEngine.GameObject go)
	{
		if (!this.bs)
		{
			return;
		}
		if (this.bs.oldCategoryPanel == go)
		{
			return;
		}
		if (this.bs.oldCategoryPanel)
		{
			this.bs.oldCategoryPanel.SetActive(false);
		}
		go.SetActive(true);
		this.bs.oldCategoryPanel = go;
		go.transform.parent.parent.parent.GetComponent<global::UnityEngine.UI.Image>().color = this.bs.pressedColor;
		if (this.bs.Opened)
		{
			this.bs.FillItemData();
		}
	}

	/// <summary>
	/// The previous button is reset to fully transparent white before the new one takes the pressed
	/// color.
	/// </summary>
	public void BuildCategoryColor(global::UnityEngine.UI.Image btn)
	{
		if (!this.bs)
		{
			return;
		}
		if (this.bs.oldCategoryButton)
		{
			this.bs.oldCategoryButton.color = new global::UnityEngine.Color(1f, 1f, 1f, 0f);
		}
		btn.color = this.bs.pressedColor;
		this.bs.oldCategoryButton = btn;
	}

	public void BuildSystemCancel()
	{
		if (!this.bs)
		{
			return;
		}
		this.bs.pressed = false;
		this.bs.enabled = false;
		this.bs.icon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Turns the block 90 degrees about Y per call, if its data allows rotation. rotateInt cycles 1
	/// to 4; after 4 it wraps to 1, giving identity.
	/// </summary>
	public void RotateBuilding(global::UnityEngine.GameObject go)
	{
		if (!this.bs)
		{
			return;
		}
		if (!go.GetComponent<global::BuildingBlock>().bso.rotate)
		{
			return;
		}
		this.bs.rotateInt++;
		if (this.bs.rotateInt == 5)
		{
			this.bs.rotateInt = 1;
		}
		global::UnityEngine.Quaternion rotation = global::UnityEngine.Quaternion.identity;
		if (this.bs.rotateInt == 1)
		{
			rotation = new global::UnityEngine.Quaternion(0f, 0f, 0f, 1f);
		}
		if (this.bs.rotateInt == 2)
		{
			// 0.7071068 is sin and cos of 45 degrees, so this is a 90-degree turn. Value 3 gives
			// 180 degrees, and value 4 is the same orientation as 270 degrees.
			rotation = new global::UnityEngine.Quaternion(0f, 0.7071068f, 0f, 0.7071068f);
		}
		if (this.bs.rotateInt == 3)
		{
			rotation = new global::UnityEngine.Quaternion(0f, 1f, 0f, 0f);
		}
		if (this.bs.rotateInt == 4)
		{
			rotation = new global::UnityEngine.Quaternion(0f, 0.7071068f, 0f, -0.7071068f);
		}
		go.transform.rotation = rotation;
	}

	/// <summary>
	/// Shows a 3, 2, 1 countdown one second apart, then switches scene. Update stops it early if
	/// the player leaves the teleport.
	/// </summary>
	private global::System.Collections.IEnumerator TeleportingInvoke(System.Int32 sceneNumber)
	{
		this.teleporting = true;
		this.TimeToTeleport.text = "3";
		yield return new global::UnityEngine.WaitForSeconds(1f);
		this.TimeToTeleport.text = "2";
		yield return new global::UnityEngine.WaitForSeconds(1f);
		this.TimeToTeleport.text = "1";
		yield return new global::UnityEngine.WaitForSeconds(1f);
		this.teleporting = false;
		this.s.SwitchScene(sceneNumber);
	}

	/// <summary>
	/// Spends xp on as many levels as it covers and shows the remainder on the bar. Example: lvl 0
	/// and xp 40 gives 40-11=29 at lvl 1, then 29-24=5 at lvl 2; 5 is below 39, so the bar shows
	/// 5/39.
	/// </summary>
	public void LvlUping()
	{
		// At lvl 5 (the table length) it returns at once, leaving the bar and text unchanged.
		if (this.lvl >= this.lvls.Length)
		{
			return;
		}
		while (this.lvl < this.lvls.Length && this.xp >= this.lvls[this.lvl].Item2)
		{
			this.xp -= this.lvls[this.lvl].Item2;
			this.lvl += 1;
		}
		// Clamp for when the loop has just reached the top level: index 4, so the bar is xp/186.
		System.Int32 index = System.Math.Min(this.lvl, this.lvls.Length - 1);
		this.xpBar.fillAmount = this.xp / this.lvls[index].Item2;
		this.lvlText.text = this.lvl.ToString();
	}

	/// <summary>
	/// Writes a local JSON snapshot. Each pocket entry stores a as item id, b as amount and c as 1
	/// when locked; quick entries store only id and amount. The loop bound must not exceed the slot
	/// list or array sizes.
	/// </summary>
	public void Save()
	{
		for (System.Int32 i = 0; i < this.invPanel.childCount - this.OtherAmount; i++)
		{
			this.PocketSlots[i].b = this.slots[i].amount;
			this.PocketSlots[i].a = this.slots[i].id;
			this.PocketSlots[i].c = (this.slots[i].Lock ? 1 : 0);
		}
		for (System.Int32 i = 0; i < this.qslots.Count; i++)
		{
			this.QuickSlots[i].b = this.qslots[i].amount;
			this.QuickSlots[i].a = this.qslots[i].id;
		}
		String data = global::UnityEngine.JsonUtility.ToJson(new global::GameCoreStruct
		{
			playerName = this.PlayerNickname,
			money = this.coins,
			xp = this.xp,
			lvl = this.lvl,
			hp = this.ind.healthAmount,
			hunger = this.ind.foodAmount,
			water = this.ind.waterAmount,
			hpMax = this.ind.MaxHealth,
			hungerMax = this.ind.MaxFood,
			waterMax = this.ind.MaxWater,
			PocketSlots = this.PocketSlots,
			QuickSlots = this.QuickSlots
		}, true);
		// A write failure prints only a code and the game continues.
		try
		{
			global::System.IO.File.WriteAllText(this.savePath, data);
		}
		catch (global::System.Exception)
		{
			print("error 508");
		}
	}

	/// <summary>
	/// Uploads the player record if the status endpoint reports online as 0; any other value ends
	/// the session. It first polls every 0.2 s until the status callback fills online.
	/// </summary>
	public global::System.Collections.IEnumerator NetworkSave()
	{
		if (this.firstUpdate == 0)
		{
			print("first");
			this.firstUpdate += 1;
		}
		else
		{
			Int32 online = -1;
			global::Proyecto26.RestClient.Get<global::GetOnline>("https://status-db.example/.json").Then(delegate(global::GetOnline response)
				{
					online = response.online;
					return response;
				});
			while (online == -1)
			{
				yield return new global::UnityEngine.WaitForSeconds(0.2f);
			}
			if (online == 0)
			{
				for (System.Int32 i = 0; i < this.invPanel.childCount - this.OtherAmount; i++)
				{
					this.PocketSlots[i].b = this.slots[i].amount;
					this.PocketSlots[i].a = this.slots[i].id;
					this.PocketSlots[i].c = (this.slots[i].Lock ? 1 : 0);
				}
				for (System.Int32 i = 0; i < this.qslots.Count; i++)
				{
					this.QuickSlots[i].b = this.qslots[i].amount;
					this.QuickSlots[i].a = this.qslots[i].id;
				}
				// Stats are packed as health!food!water!lvl!xp, with one decimal on the first
				// three. Example: 75, 50.5, 100, level 2, xp 5 gives "75.0!50.5!100.0!2!5".
				// NetworkLoad reads these back by the same positions.
				String dts = string.Format("{0:N1}", this.ind.healthAmount) + "!" + string.Format("{0:N1}", this.ind.foodAmount) + "!" + string.Format("{0:N1}", this.ind.waterAmount) + "!" + this.lvl.ToString() + "!" + this.xp.ToString();
				// Max stats use the same separator, for example "100!100!100".
				String dtsm = this.ind.MaxHealth.ToString() + "!" + this.ind.MaxFood.ToString() + "!" + this.ind.MaxWater.ToString();
				global::PlayerNetworkObject playerData = new global::PlayerNetworkObject
				{
					uid = this.uid,
					nm = this.PlayerNickname,
					m = (System.Int32)this.coins,
					dts = dts,
					dtsm = dtsm,
					p = this.passw,
					l = this.logi,
					id = this.id,
					PocketSlots = this.PocketSlots.ToList<global::AnotherSlot>(),
					QuickSlots = this.QuickSlots.ToList<global::AnotherSlot>(),
					c = (this.chatManager.NotMuted ? "1" : "0")
				};
				try
				{
					// Partial update of the record keyed by the numeric id.
					global::Proyecto26.RestClient.Patch<global::PlayerNetworkObject>("https://players-db.example/players/" + this.id + ".json", playerData);
				}
				catch (global::System.Exception)
				{
					print("error 577");
				}
				yield return null;
			}
			else
			{
				// For any online value other than 0, the game shows the error, waits 3 s and
				// quits.
				this.StopGame("Connection lost.");
				yield return new global::UnityEngine.WaitForSeconds(3f);
				global::UnityEngine.Application.Quit();
			}
		}
	}

	/// <summary>
	/// Startup loader. It checks server status and version, then either opens registration or
	/// restores the player from the server record. Every failure ends in the registration window or
	/// StopGame.
	/// </summary>
	public global::System.Collections.IEnumerator NetworkLoad()
	{
		Int32 online = -1;
		String vers = "";
		Int32 statusTries = 0;
		global::Proyecto26.RestClient.Get<global::GetOnline>("https://status-db.example/.json").Then(delegate(global::GetOnline response)
			{
				online = response.online;
				vers = response.v;
			});
		// Up to 20 polls 0.2 s apart, about 4 s; statusTries below 20 afterwards means the status
		// callback arrived.
		while (online == -1)
		{
			statusTries++;
			yield return new global::UnityEngine.WaitForSeconds(0.2f);
			if (statusTries >= 20)
			{
				break;
			}
		}
		if (statusTries < 20)
		{
			if (online == 0)
			{
				// The server's v field holds '!'-separated accepted versions; the app version must
				// equal one of them exactly.
				String[] versions = vers.Split('!');
				Boolean versionAccepted = false;
				for (System.Int32 i = 0; i < versions.Length; i++)
				{
					if (versions[i] == global::UnityEngine.Application.version)
					{
						versionAccepted = true;
						break;
					}
				}
				if (!versionAccepted)
				{
					print("isOldVersion");
					this.StopGame("Version is old. Please update.");
					yield break;
				}
				this.id = global::pps.GetInt("id_");
				// A stored id of 0 means no account on this device, so the registration window
				// opens and saving stays off.
				if (this.id == 0)
				{
					print("4");
					this.canSave = false;
					this.register = true;
					this.ind.Stopped = true;
					this.s.loadingScreen.SetActive(false);
					this.s.LoginSliderTurner(this.s.loginSliderTurner);
					this.s.RegistrationWindow.SetActive(true);
				}
				else
				{
					global::PlayerNetworkObject playerData = default(global::PlayerNetworkObject);
					Int32 playerTries = 0;
					Single elapsedMs = 0f;
					global::System.DateTime startTime = global::System.DateTime.Now;
					global::Proyecto26.RestClient.Get("https://players-db.example/players/" + this.id + ".json", delegate(global::Proyecto26.RequestException ex, global::Proyecto26.ResponseHelper response)
					{
						if (ex != null)
						{
							UnityEngine.Debug.LogError("Ошибка запроса: " + ex.Message);
						}
						else
						{
							playerData = global::UnityEngine.JsonUtility.FromJson<global::PlayerNetworkObject>(global::System.Text.Encoding.UTF8.GetString(response.Data));
						}
					}, delegate(Single progress)
					{
						elapsedMs += (global::System.Single)(global::System.DateTime.Now - startTime).TotalMilliseconds;
						startTime = global::System.DateTime.Now;
					});
					Single divisor = 3f;
					// uid stays null until the record callback succeeds; on request errors it
					// stays null until the 20 tries run out.
					while (playerData.uid == null)
					{
						playerTries++;
						yield return new global::UnityEngine.WaitForSeconds(0.2f);
						this.s.loadingBar.value += 7f;
						// Each tick adds 7 plus the elapsed time divided by the divisor. If that
						// would reach 100, the divisor grows and the bar is scaled down. Example:
						// 90+7=97, elapsed 30 and divisor 3 gives 107, so the divisor becomes 4
						// and the bar becomes 97/4+30/4=31.75.
						if (this.s.loadingBar.value == 100f || this.s.loadingBar.value + elapsedMs / divisor >= 100f)
						{
							divisor++;
							this.s.loadingBar.value /= divisor;
							this.s.loadingBar.value += elapsedMs / divisor;
						}
						else
						{
							this.s.loadingBar.value += elapsedMs / divisor;
						}
						elapsedMs = 0f;
						if (playerTries >= 20)
						{
							break;
						}
					}
					if (playerTries < 20)
					{
						// The record is accepted only if its uid contains this device's unique
						// identifier followed by '!'.
						if (playerData.uid.Contains(global::UnityEngine.SystemInfo.deviceUniqueIdentifier + "!"))
						{
							this.s.RegistrationWindow.SetActive(false);
							// A record without a login value sends the player to registration
							// instead of loading.
							if (playerData.l != null)
							{
								this.register = false;
								this.uid = playerData.uid;
								this.id = playerData.id;
								this.PlayerNickname = playerData.nm;
								this.logi = playerData.l;
								this.passw = playerData.p;
								// An empty nickname reopens registration, but the rest of the
								// record is still loaded.
								if (this.PlayerNickname == string.Empty)
								{
									this.s.RegistrationWindow.SetActive(true);
								}
								else
								{
									this.PlayerNicknameText.text = playerData.nm + "#" + this.id;
								}
								this.coins = playerData.m;
								// Level and xp come from positions 3 and 4 of dts; LvlUping then
								// converts any surplus xp and refreshes the bar.
								this.lvl = global::System.Int16.Parse(playerData.dts.Split('!')[3]);
								this.xp = global::System.Single.Parse(playerData.dts.Split('!')[4]);
								this.LvlUping();
								this.chatManager.NotMuted = (playerData.c != "0");
								this.ind.MaxHealth = global::System.Single.Parse(playerData.dtsm.Split('!')[0]);
								this.ind.MaxFood = global::System.Single.Parse(playerData.dtsm.Split('!')[1]);
								this.ind.MaxWater = global::System.Single.Parse(playerData.dtsm.Split('!')[2]);
								this.ind.healthAmount = global::System.Single.Parse(playerData.dts.Split('!')[0]);
								// Loaded current stats are clamped so they never exceed the loaded
								// maximums.
								if (this.ind.healthAmount > this.ind.MaxHealth)
								{
									this.ind.healthAmount = this.ind.MaxHealth;
								}
								this.ind.foodAmount = global::System.Single.Parse(playerData.dts.Split('!')[1]);
								if (this.ind.foodAmount > this.ind.MaxFood)
								{
									this.ind.foodAmount = this.ind.MaxFood;
								}
								this.ind.waterAmount = global::System.Single.Parse(playerData.dts.Split('!')[2]);
								if (this.ind.waterAmount > this.ind.MaxWater)
								{
									this.ind.waterAmount = this.ind.MaxWater;
								}
								this.PocketSlots = playerData.PocketSlots.ToArray();
								this.QuickSlots = playerData.QuickSlots.ToArray();
								for (System.Int32 i = 0; i < this.slots.Count; i++)
								{
									// Pocket slots are read as invPanel children in order, so
									// child order must match the slots list and the stored array.
									global::InventorySlot slot = this.invPanel.GetChild(i).GetComponent<global::InventorySlot>();
									slot.Lock = (this.PocketSlots[i].c == 1);
									// A locked slot shows the lock sprite and its unlock price in
									// the weight text.
									if (slot.Lock)
									{
										slot.icon.color = new global::UnityEngine.Color(1f, 1f, 1f, 1f);
										slot.icon.sprite = this.LockSprite;
										slot.weightText.text = slot.LockSlotprice.ToString();
									}
									else
									{
										slot.icon.color = new global::UnityEngine.Color(1f, 1f, 1f, 0f);
										slot.icon.sprite = null;
									}
									// Item id 0 means empty. Otherwise itemsList is indexed by the
									// id, so list positions must equal item ids.
									if (this.PocketSlots[i].a != 0)
									{
										slot.Empty = false;
										slot.id = this.PocketSlots[i].a;
										slot.amount = this.PocketSlots[i].b;
										slot.item = this.itemsList[slot.id];
										slot.SetIcon();
									}
								}
								for (System.Int32 i = 0; i < this.qslots.Count; i++)
								{
									global::InventorySlot slot = this.qslots[i].GetComponent<global::InventorySlot>();
									if (this.QuickSlots[i].a != 0)
									{
										slot.Empty = false;
										slot.id = this.QuickSlots[i].a;
										slot.amount = this.QuickSlots[i].b;
										slot.item = this.itemsList[slot.id];
										slot.SetIcon();
									}
								}
								this.TextCoins.text = global::FormatNumbers.FormatNum(this.coins) + " Đ";
								this.WeightCollect();
								// A half-second pause before enabling saves and hiding the loading
								// screen.
								yield return new global::UnityEngine.WaitForSeconds(0.5f);
								this.canSave = true;
								this.s.loadingScreen.GetComponentInChildren<global::LoadingTextAnimation>().isLoading = false;
								this.s.loadingScreen.SetActive(false);
								this.s.loadingBar.value = 0f;
							}
							else
							{
								print("3");
								this.canSave = false;
								this.register = true;
								this.ind.Stopped = true;
								this.s.loadingScreen.SetActive(false);
								this.s.RegistrationWindow.SetActive(true);
							}
						}
						else
						{
							this.canSave = false;
							this.register = true;
							this.ind.Stopped = true;
							this.s.loadingScreen.SetActive(false);
							this.s.RegistrationWindow.SetActive(true);
						}
					}
					else
					{
						print("2");
						this.ind.Stopped = true;
						this.register = true;
						this.canSave = false;
						this.s.loadingScreen.SetActive(false);
						this.s.RegistrationWindow.SetActive(true);
						this.StopGame("Error 934", "Your id - " + global::pps.GetInt("id_") + " not found in player list (report this)");
					}
				}
				// Runs after every branch where the server was online and the version accepted,
				// including registration and the not-found error.
				this.s.LoadSettings();
			}
			else
			{
				this.StopGame("Connection lost.");
			}
		}
		else
		{
			print("1");
			// No status reply within the 20 polls counts as no connection.
			this.StopGame("No internet connection / server timeout");
		}
	}

	/// <summary>
	/// Stops play, input and saving, and shows the error panel: child 0 gets the message, child 1
	/// is cleared and child 3 is hidden.
	/// </summary>
	private void StopGame(System.String error)
	{
		this.ind.Stopped = true;
		this.register = true;
		this.canSave = false;
		this.errorObj.SetActive(true);
		this.errorObj.transform.GetChild(3).gameObject.SetActive(false);
		this.s.loadingScreen.SetActive(false);
		this.errorObj.transform.GetChild(0).GetComponent<global::UnityEngine.UI.Text>().text = error;
		this.errorObj.transform.GetChild(1).GetComponent<global::UnityEngine.UI.Text>().text = "";
	}

	/// <summary>
	/// Same as the one-argument form, but child 1 shows the given code.
	/// </summary>
	private void StopGame(System.String code, System.String error)
	{
		this.ind.Stopped = true;
		this.register = true;
		this.canSave = false;
		this.errorObj.SetActive(true);
		this.errorObj.transform.GetChild(3).gameObject.SetActive(false);
		this.s.loadingScreen.SetActive(false);
		this.errorObj.transform.GetChild(0).GetComponent<global::UnityEngine.UI.Text>().text = error;
		this.errorObj.transform.GetChild(1).GetComponent<global::UnityEngine.UI.Text>().text = code;
	}

	public void OnPointerEnter(global::UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (this.isOpened)
		{
			// The InventorySlot is looked for two levels above the object under the pointer, which
			// is a part nested inside a slot.
			global::UnityEngine.GameObject hit = eventData != null ? eventData.pointerCurrentRaycast.gameObject : null;
			global::UnityEngine.Transform hitParent = hit != null ? hit.transform.parent : null;
			global::UnityEngine.Transform parent = hitParent != null ? hitParent.parent : null;
			if (parent)
			{
				global::InventorySlot slot = parent.GetComponent<global::InventorySlot>();
				if (slot.Empty)
				{
					return;
				}
				this.tooltipObj.SetActive(true);
				this.ttName.text = global::LangsList.GetWord(slot.item.name_key);
				this.ttIcon.sprite = slot.item.icon;
				this.ttDescription.text = global::LangsList.GetWord(slot.item.descr_key);
				this.ttAmount.text = slot.amount.ToString();
				this.ttMaxAmount.text = slot.item.max.ToString();
				this.ttRare.text = global::LangsList.GetWord("_rareText") + " " + global::LangsList.GetWord(slot.item.rare.ToString());
				this.ttWeight.text = slot.weightFloat.ToString() + global::LangsList.GetWord("_weightUnit");
				this.ttPrice.text = global::FormatNumbers.FormatNum(slot.item.price) + " Đ ";
			}
		}
	}

	/// <summary>
	/// Recomputes every slot's weight and the carried total, then redraws the texts and the weight
	/// bar. Locked pocket slots are skipped entirely, and empty ones get their texts and icon
	/// cleared.
	/// </summary>
	public void WeightCollect()
	{
		this.WeightAllFloat = 0f;
		foreach (global::InventorySlot inventorySlot in this.slots)
		{
			if (!inventorySlot.Lock)
			{
				if (!inventorySlot.Empty)
				{
					inventorySlot.AmountText.text = inventorySlot.amount.ToString();
					inventorySlot.weightFloat = (System.Single)inventorySlot.amount * inventorySlot.item.weight;
					inventorySlot.weightText.text = inventorySlot.weightFloat.ToString();
					this.WeightAllFloat += inventorySlot.weightFloat;
				}
				else
				{
					inventorySlot.AmountText.text = "";
					inventorySlot.icon.sprite = null;
					inventorySlot.weightFloat = 0;
					inventorySlot.weightText.text = "";
				}
			}
		}
		foreach (global::InventorySlot quickSlot in this.qslots)
		{
			if (!quickSlot.Empty)
			{
				quickSlot.AmountText.text = quickSlot.amount.ToString();
				quickSlot.weightFloat = (System.Single)quickSlot.amount * quickSlot.item.weight;
				quickSlot.weightText.text = quickSlot.weightFloat.ToString();
				// Only quick slots 0 to 3 count toward the total. Slots 4 to 7 mirror them while
				// the inventory is open, so counting both would double the weight.
				if (this.qslots.IndexOf(quickSlot) < 4)
				{
					this.WeightAllFloat += quickSlot.weightFloat;
				}
			}
			else
			{
				quickSlot.AmountText.text = "";
				quickSlot.icon.sprite = null;
				quickSlot.weightFloat = 0;
				quickSlot.weightText.text = "";
			}
		}
		// Example: a total of 3500 shows "3.5kg / 15kg". The max uses integer division, so 15500
		// would also show "15kg".
		this.WeightAllText.text = this.WeightAllFloat / 1000f + "kg / " + this.WeightMaxFloat / 1000 + "kg";
		// The bar fill is capped at 1 when over the limit, and the gradient color is taken at that
		// fill.
		if (this.WeightAllFloat / this.WeightMaxFloat >= 1f)
		{
			this.WeightBar.fillAmount = 1f;
		}
		else
		{
			this.WeightBar.fillAmount = this.WeightAllFloat / this.WeightMaxFloat;
		}
		this.WeightBar.color = this.weightBarGradient.Evaluate(this.WeightBar.fillAmount);
	}

	/// <summary>
	/// Same as WeightCollect, except empty slots keep their icon sprite and amount text; only their
	/// weight is cleared.
	/// </summary>
	public void WeightCollect(System.Boolean safe)
	{
		this.WeightAllFloat = 0f;
		foreach (global::InventorySlot inventorySlot in this.slots)
		{
			if (!inventorySlot.Lock)
			{
				if (!inventorySlot.Empty)
				{
					inventorySlot.AmountText.text = inventorySlot.amount.ToString();
					inventorySlot.weightFloat = (System.Single)inventorySlot.amount * inventorySlot.item.weight;
					inventorySlot.weightText.text = inventorySlot.weightFloat.ToString();
					this.WeightAllFloat += inventorySlot.weightFloat;
				}
				else
				{
					inventorySlot.weightFloat = 0;
					inventorySlot.weightText.text = "";
				}
			}
		}
		foreach (global::InventorySlot quickSlot in this.qslots)
		{
			if (!quickSlot.Empty)
			{
				quickSlot.AmountText.text = quickSlot.amount.ToString();
				quickSlot.weightFloat = (System.Single)quickSlot.amount * quickSlot.item.weight;
				quickSlot.weightText.text = quickSlot.weightFloat.ToString();
				if (this.qslots.IndexOf(quickSlot) < 4)
				{
					this.WeightAllFloat += quickSlot.weightFloat;
				}
			}
			else
			{
				quickSlot.weightFloat = 0;
				quickSlot.weightText.text = "";
			}
		}
		this.WeightAllText.text = this.WeightAllFloat / 1000f + "kg / " + this.WeightMaxFloat / 1000 + "kg";
		if (this.WeightAllFloat / this.WeightMaxFloat >= 1f)
		{
			this.WeightBar.fillAmount = 1f;
		}
		else
		{
			this.WeightBar.fillAmount = this.WeightAllFloat / this.WeightMaxFloat;
		}
		this.WeightBar.color = this.weightBarGradient.Evaluate(this.WeightBar.fillAmount);
	}

	/// <summary>
	/// Opens or closes the inventory to the given state without a save. The graphy canvas goes to
	/// sorting order 0 when open and 30000 when closed. The joystick is zeroed, lights are dimmed
	/// while open, and the minimap is hidden on the map scene.
	/// </summary>
	public void InvTurn(System.Boolean open)
	{
		this.isOpened = open;
		this.graphy.sortingOrder = (open ? 0 : 30000);
		if (!this.in_map)
		{
			this.movement._joyctick.xAxis.value = 0f;
		}
		if (!this.in_map)
		{
			this.movement._joyctick.yAxis.value = 0f;
		}
		if (this.in_map)
		{
			this.mmp.SetActive(!this.isOpened);
		}
		this.UIBG.SetActive(this.isOpened);
		this.chatManager.chat.SetActive(false);
		if (open)
		{
			if (!this.in_map)
			{
				this.mainlight.intensity = 0.3f;
			}
			if (!this.in_map)
			{
				this.playerLight.intensity = 1f;
			}
			// Opening copies quick slots 0 to 3 into 4 to 7; closing copies them back, so edits
			// made in the open inventory reach the bar.
			for (System.Int32 i = 0; i < 4; i++)
			{
				this.TransportData(this.qslots[i], this.qslots[i + 4]);
			}
		}
		else
		{
			if (!this.in_map)
			{
				this.mainlight.intensity = 0.9f;
			}
			if (!this.in_map)
			{
				this.playerLight.intensity = 0f;
			}
			for (System.Int32 i = 0; i < 4; i++)
			{
				this.TransportData(this.qslots[i + 4], this.qslots[i]);
			}
		}
		this.WeightCollect();
	}

	/// <summary>
	/// Toggles the inventory unless settings are open, or the craft panel is open outside the map.
	/// Closing also starts a network save.
	/// </summary>
	public void InvTurn()
	{
		if (this.s.opened)
		{
			return;
		}
		if (!this.in_map && this.cm.opened)
		{
			return;
		}
		if (!this.in_map)
		{
			this.movement._joyctick.xAxis.value = 0f;
		}
		if (!this.in_map)
		{
			this.movement._joyctick.yAxis.value = 0f;
		}
		if (this.in_map)
		{
			// Runs before the flip, so the minimap ends up visible exactly when the inventory is
			// closed.
			this.mmp.SetActive(this.isOpened);
		}
		this.isOpened = !this.isOpened;
		this.graphy.sortingOrder = (this.isOpened ? 0 : 30000);
		this.chatManager.chat.SetActive(false);
		this.UIBG.SetActive(this.isOpened);
		if (this.isOpened)
		{
			if (!this.in_map)
			{
				this.mainlight.intensity = 0.3f;
			}
			if (!this.in_map)
			{
				this.playerLight.intensity = 1f;
			}
			for (System.Int32 i = 0; i < 4; i++)
			{
				this.TransportData(this.qslots[i], this.qslots[i + 4]);
			}
		}
		else
		{
			if (!this.in_map)
			{
				this.mainlight.intensity = 0.9f;
			}
			if (!this.in_map)
			{
				this.playerLight.intensity = 0f;
			}
			for (System.Int32 i = 0; i < 4; i++)
			{
				this.TransportData(this.qslots[i + 4], this.qslots[i]);
			}
		}
		this.WeightCollect();
		if (!this.isOpened)
		{
			base.StartCoroutine(this.NetworkSave());
		}
	}

	/// <summary>
	/// Uses one unit of the selected item only if at least one stat it changes would still be below
	/// its max. Food and water allow 2 over and health allows 1. Example: food 95 of 100 with
	/// hungerAmount 10 gives 95+10-2=103, so that stat does not count.
	/// </summary>
	public void Eat()
	{
		if (!this.SelectSlot || this.SelectSlot.Empty)
		{
			return;
		}
		System.Int32 statsRaised = 0;
		if (this.SelectSlot.item.hungerAmount != 0 && this.ind.foodAmount + this.SelectSlot.item.hungerAmount - 2f < this.ind.MaxFood)
		{
			statsRaised++;
		}
		if (this.SelectSlot.item.waterAmount != 0 && this.ind.waterAmount + this.SelectSlot.item.waterAmount - 2f < this.ind.MaxWater)
		{
			statsRaised++;
		}
		if (this.SelectSlot.item.healAmount != 0 && this.ind.healthAmount + this.SelectSlot.item.healAmount - 1f < this.ind.MaxHealth)
		{
			statsRaised++;
		}
		// Once any stat qualifies, all three changes are applied, including ones that go past the
		// max.
		if (statsRaised > 0)
		{
			this.SelectSlot.amount--;
			this.ind.ChangeHealthAmount(this.SelectSlot.item.healAmount);
			this.ind.ChangeFoodAmount(this.SelectSlot.item.hungerAmount);
			this.ind.ChangeWaterAmount(this.SelectSlot.item.waterAmount);
			// Below 2 units there is nothing left to split; at 0 the slot is cleared and the eat
			// button is hidden.
			if (this.SelectSlot.amount < 2)
			{
				this.SplitButton.SetActive(false);
			}
			if (this.SelectSlot.amount < 1)
			{
				this.drag.NullifySlotData(this.SelectSlot);
				this.eatButton.SetActive(false);
			}
			this.WeightCollect();
		}
	}

	/// <summary>
	/// Moves half the selected stack into the first unlocked empty pocket slot. The selected slot
	/// keeps the larger half: 7 becomes 4 here and 3 there. Slots with index 0 and single items are
	/// not split, and with no free slot nothing moves.
	/// </summary>
	public void Split()
	{
		if (this.SelectSlot.amount > 1 && this.SelectSlot.index != 0)
		{
			for (System.Int32 i = 0; i < this.invPanel.childCount - this.OtherAmount; i++)
			{
				global::InventorySlot inventorySlot = this.invPanel.GetChild(i).GetComponent<global::InventorySlot>();
				if (!inventorySlot.Lock && inventorySlot.Empty)
				{
					if (this.SelectSlot.amount % 2 == 0)
					{
						this.SelectSlot.amount /= 2;
						inventorySlot.amount = this.SelectSlot.amount;
					}
					else
					{
						this.SelectSlot.amount /= 2;
						inventorySlot.amount = this.SelectSlot.amount;
						this.SelectSlot.amount++;
					}
					this.SelectSlot.AmountText.text = this.SelectSlot.amount.ToString();
					inventorySlot.Empty = false;
					inventorySlot.item = this.SelectSlot.item;
					inventorySlot.SetIcon();
					print(inventorySlot.name);
					break;
				}
			}
			this.WeightCollect();
		}
	}

	/// <summary>
	/// Plays the pickup animation, and after 2 s moves the highlighted resource into the inventory.
	/// The weight cap is WeightMaxFloat*1.35, 20250 for the default. givesXp adds the resource's xp
	/// even when only part was taken.
	/// </summary>
	private global::System.Collections.IEnumerator AnimPickuping(System.Boolean givesXp)
	{
		if (this.pickuping)
		{
			// A second call while one is running does nothing.
			yield break;
		}
		this.pickuping = true;
		this.movement.playerAnimator.SetTrigger("pickuping");
		yield return new global::UnityEngine.WaitForSeconds(2f);
		this.movement.playerAnimator.ResetTrigger("pickuping");
		this.pickuping = false;
		if (this.colliderOld)
		{
			global::ResourceNew re = this.colliderOld.GetComponent<global::ResourceNew>();
			if (this.WeightAllFloat + re.item.weight * (System.Single)re.amount <= this.WeightMaxFloat + this.WeightMaxFloat * 0.35)
			{
				this.AddItem(re.item, re.amount);
				global::UnityEngine.Object.Destroy(this.colliderOld.gameObject);
				this.pickup_off.SetActive(true);
				this.pickup.SetActive(false);
			}
			else
			{
				// When the whole stack does not fit, units are added one at a time. AddItem
				// refreshes WeightAllFloat on each add, and the check comes before adding, so the
				// last unit can pass the cap. The rest stays on the ground with a reduced amount.
				while (this.WeightAllFloat <= this.WeightMaxFloat + this.WeightMaxFloat * 0.35 && re.amount > 0)
				{
					this.AddItem(re.item, 1);
					re.amount--;
				}
				if (re.amount <= 0)
				{
					global::UnityEngine.Object.Destroy(this.colliderOld.gameObject);
					this.pickup_off.SetActive(true);
					this.pickup.SetActive(false);
				}
			}
			if (givesXp)
			{
				this.xp += re.xp;
				this.LvlUping();
			}
		}
	}

	/// <summary>
	/// Plays the hit animation, then after 2 s applies a hit to whatever resource is highlighted at
	/// that moment. With ignoreHit the hitting flag stays false, so further calls are not blocked.
	/// </summary>
	private global::System.Collections.IEnumerator AnimHit(System.Boolean ignoreHit)
	{
		if (this.hitting)
		{
			yield break;
		}
		this.hitting = !ignoreHit;
		this.movement.playerAnimator.SetTrigger("hit");
		yield return new global::UnityEngine.WaitForSeconds(2f);
		this.movement.playerAnimator.ResetTrigger("hit");
		this.hitting = false;
		if (this.colliderOld && this.colliderOld.GetComponent<global::ResourceNew>())
		{
			global::ResourceNew re = this.colliderOld.GetComponent<global::ResourceNew>();
			// Resource types lose 1 hp per hit and pay out at exactly 0. Lay types pay out on the
			// first hit, and drop types are not affected here.
			if (re.resourceIs == global::ResourceIs.resource)
			{
				re.hp--;
				if (re.hp == 0)
				{
					this.AddItem(re.item, re.amount);
					this.xp += re.xp;
					this.LvlUping();
					base.StartCoroutine(this.DestroyTree(re.gameObject));
					this.pickup_off.SetActive(true);
					this.pickup.SetActive(false);
				}
			}
			else if (re.resourceIs == global::ResourceIs.lay)
			{
				this.AddItem(re.item, re.amount);
				this.xp += re.xp;
				this.LvlUping();
				global::UnityEngine.Object.Destroy(re.gameObject);
				this.pickup_off.SetActive(true);
				this.pickup.SetActive(false);
			}
		}
	}

	/// <summary>
	/// E-key action. While moving, or with no resource highlighted, it only plays the hit
	/// animation. Otherwise the player turns to face the resource, and the resource type picks the
	/// coroutine.
	/// </summary>
	public void PickUp()
	{
		if (this.movement.x != 0f || this.movement.y != 0f)
		{
			base.StartCoroutine("AnimHit", true);
			return;
		}
		if (!this.colliderOld || !this.colliderOld.GetComponent<global::ResourceNew>())
		{
			base.StartCoroutine("AnimHit", true);
			return;
		}
		global::ResourceNew re = this.colliderOld.GetComponent<global::ResourceNew>();
		global::UnityEngine.Vector3 targetDir = new global::UnityEngine.Vector3(re.transform.position.x - this.player.position.x, 0f, re.transform.position.z - this.player.position.z);
		// Direction is flattened to the ground plane. A step of 90 radians exceeds a half turn, so
		// the player faces the target in one step.
		global::UnityEngine.Vector3 newDir = global::UnityEngine.Vector3.RotateTowards(this.player.forward, targetDir, 90f, 0f);
		this.player.rotation = global::UnityEngine.Quaternion.LookRotation(newDir);
		switch (re.resourceIs)
		{
			case global::ResourceIs.drop:
				base.StartCoroutine("AnimPickuping", false);
				break;
			case global::ResourceIs.lay:
				base.StartCoroutine("AnimPickuping", true);
				break;
			case global::ResourceIs.resource:
				base.StartCoroutine("AnimHit", false);
				break;
		}
	}

	/// <summary>
	/// Removes the rigidbody constraints so the tree falls, moves it to layer 11, then destroys it
	/// after 5 s.
	/// </summary>
	private global::System.Collections.IEnumerator DestroyTree(global::UnityEngine.GameObject go)
	{
		go.GetComponent<global::UnityEngine.Rigidbody>().constraints = global::UnityEngine.RigidbodyConstraints.None;
		go.layer = 11;
		yield return new global::UnityEngine.WaitForSeconds(5f);
		global::UnityEngine.Object.Destroy(go);
	}

	private void OnTriggerStay(global::UnityEngine.Collider other)
	{
		// Teleport triggers are handled by the overlap check in Update, not here.
		if (other.GetComponent<global::teleport>())
		{
			return;
		}
		// Matches by object name, so the same trigger is not re-highlighted every physics step;
		// another object with the same name is treated as the same one too.
		if (this.colliderOld != null && this.colliderOld.gameObject.name == other.gameObject.name)
		{
			return;
		}
		if (this.colliderOld)
		{
			this.colliderOld.transform.GetChild(0).gameObject.SetActive(false);
		}
		// Child 0 of the resource is its highlight marker. The other collider must carry a
		// ResourceNew, which sets the action icon below.
		other.transform.GetChild(0).gameObject.SetActive(true);
		this.colliderOld = other;
		this.pickup_off.SetActive(false);
		this.pickup.SetActive(true);
		global::ResourceNew re = other.GetComponent<global::ResourceNew>();
		if (re.iconType == global::DropIconType.tree)
		{
			this.pickup.GetComponent<global::UnityEngine.UI.Image>().sprite = this.GatherTreeSprite;
		}
		else if (re.iconType == global::DropIconType.drop)
		{
			this.pickup.GetComponent<global::UnityEngine.UI.Image>().sprite = this.PickupSprite;
		}
		else
		{
			this.pickup.GetComponent<global::UnityEngine.UI.Image>().sprite = this.GatherStoneSprite;
		}
	}

	private void OnTriggerExit(global::UnityEngine.Collider other)
	{
		if (other.GetComponent<global::teleport>())
		{
			return;
		}
		// Clears the highlight on any non-teleport exit, even if another resource is still in
		// range.
		this.colliderOld = null;
		other.transform.GetChild(0).gameObject.SetActive(false);
		this.pickup.gameObject.SetActive(false);
		this.pickup_off.gameObject.SetActive(true);
	}

	private void OnApplicationPause(System.Boolean pauseStatus)
	{
		// On Android, going to background while logged in closes the panels and uploads the
		// player.
		if (global::UnityEngine.Application.platform == global::UnityEngine.RuntimePlatform.Android && pauseStatus && !this.register)
		{
			this.InvTurn(false);
			this.cm.CPTurn(false);
			base.StartCoroutine(this.NetworkSave());
		}
	}

	/// <summary>
	/// Sums amounts over pocket slots holding this item; quick slots are not counted.
	/// </summary>
	public System.Int32 FindItemInPocket(global::ItemScriptableObject item)
	{
		System.Int32 count = 0;
		foreach (global::InventorySlot inventorySlot in this.slots)
		{
			if (inventorySlot.item == item)
			{
				count += inventorySlot.amount;
			}
		}
		return count;
	}

	/// <summary>
	/// Tops up unlocked stacks of the same item to their max in list order. Upon hitting the slot
	/// with index 30 (unless it holds a matching stack and items remain), it fills empty unlocked
	/// slots with new stacks. Example: max 10, a stack of 7, add 8 gives 10 there and 5 left for an
	/// empty slot.
	/// </summary>
	public void AddItem(global::ItemScriptableObject _item, System.Int32 amount)
	{
		foreach (global::InventorySlot inventorySlot in this.slots)
		{
			if (!inventorySlot.Lock)
			{
				if (inventorySlot.item == _item && amount > 0)
				{
					if (inventorySlot.amount + amount <= _item.max)
					{
						inventorySlot.amount += amount;
						amount = 0;
						break;
					}
					amount -= _item.max - inventorySlot.amount;
					inventorySlot.amount = _item.max;
				}
				else if (inventorySlot.index == 30)
				{
					foreach (global::InventorySlot slot in this.slots)
					{
						if (!slot.Lock && slot.Empty)
						{
							slot.item = _item;
							if (amount > _item.max)
							{
								slot.amount = _item.max;
								amount -= _item.max;
							}
							else if (amount <= _item.max)
							{
								slot.amount = amount;
								amount = 0;
							}
							slot.id = slot.item.id;
							slot.Empty = false;
							slot.SetIcon();
							if (amount < 1)
							{
								break;
							}
						}
					}
				}
			}
		}
		System.Boolean noFreeSlot = true;
		System.Boolean freeSlotFound = false;
		foreach (global::InventorySlot slot in this.slots)
		{
			if (slot.Empty && !slot.Lock && !freeSlotFound)
			{
				noFreeSlot = false;
				freeSlotFound = true;
			}
		}
		// Leftover units drop to the ground only when no empty unlocked pocket slot remains.
		if (noFreeSlot && amount > 0)
		{
			this.SpawnItem(_item, amount);
		}
		this.WeightCollect();
	}

	/// <summary>
	/// Removes up to _amount from matching pocket slots in list order, clearing slots it empties.
	/// Example: stacks 3 and 5 with 4 requested give 0 and 4. Asking for more than is held removes
	/// all of it.
	/// </summary>
	public void RemoveItems(global::ItemScriptableObject _item, System.Int32 _amount)
	{
		System.Int32 remaining = _amount;
		foreach (global::InventorySlot inventorySlot in this.slots)
		{
			if (!inventorySlot.Empty && inventorySlot.item == _item && remaining > 0)
			{
				if (inventorySlot.amount > remaining)
				{
					inventorySlot.amount -= remaining;
					remaining = 0;
					break;
				}
				remaining -= inventorySlot.amount;
				this.drag.NullifySlotData(inventorySlot);
			}
		}
		this.WeightCollect();
	}

	public void SpawnToConsole()
	{
		// Random.Range with ints excludes the upper bound, so the index runs from 1 to Count-1 and
		// the amount from 1 to max-1.
		System.Int32 index = global::UnityEngine.Random.Range(1, this.itemsList.Count);
		System.Int32 amount = global::UnityEngine.Random.Range(1, this.itemsList[index].max);
		this.SpawnItem(this.itemsList[index], amount);
	}

	/// <summary>
	/// Drops the item at the player's x and z, 1.3 above ground, as a pickable resource under
	/// DroppedInGround.
	/// </summary>
	public void SpawnItem(global::ItemScriptableObject _item, System.Int32 _amount)
	{
		global::UnityEngine.Vector3 posicion = new global::UnityEngine.Vector3(this.player.position.x, 1.3f, this.player.position.z);
		global::UnityEngine.GameObject gameObject = global::UnityEngine.Object.Instantiate<global::UnityEngine.GameObject>(this.DropPrefab, posicion, global::UnityEngine.Quaternion.identity);
		gameObject.GetComponent<global::ResourceNew>().icon.sprite = _item.icon;
		gameObject.GetComponent<global::ResourceNew>().item = _item;
		gameObject.GetComponent<global::ResourceNew>().amount = _amount;
		gameObject.transform.SetParent(this.DroppedInGround.transform);
	}

	/// <summary>
	/// Copies item, amount and the filled state from oslot into nslot, or clears nslot when oslot
	/// is empty.
	/// </summary>
	private void TransportData(global::InventorySlot nslot, global::InventorySlot oslot)
	{
		if (!oslot.Empty)
		{
			nslot.item = oslot.item;
			nslot.amount = oslot.amount;
			nslot.Empty = false;
			nslot.SetIcon();
		}
		else
		{
			this.drag.NullifySlotData(nslot);
		}
	}

	private void OnApplicationQuit()
	{
		// Starts a final upload on quit if logged in.
		if (!this.register)
		{
			base.StartCoroutine(this.NetworkSave());
		}
	}

	/// <summary>
	/// Plays the hit animation without blocking later hits.
	/// </summary>
	public void PickUpOff()
	{
		base.StartCoroutine("AnimHit", true);
	}

	public void OnPointerExit(global::UnityEngine.EventSystems.PointerEventData eventData)
	{
		this.tooltipObj.SetActive(false);
	}

	/// <summary>
	/// Only activates the object; nothing here deactivates it.
	/// </summary>
	public void TurnObj(global::UnityEngine.GameObject turned)
	{
		turned.SetActive(true);
	}

	public void OpenDiscordServer(System.String url)
	{
		global::UnityEngine.Application.OpenURL(url);
	}
}
