using System;
using System.Collections.Generic;

/// <summary>
/// One saved slot: a is the item id, b the amount, c is 1 when the slot is locked.
/// </summary>
[Serializable]
public struct AnotherSlot
{
    public int a;
    public int b;
    public int c;
}

/// <summary>
/// The player's node on the game server. dts holds "health!food!water!lvl!xp", dtsm
/// "maxHealth!maxFood!maxWater", uid the device ids each followed by "!", c "1" when muted.
/// </summary>
[Serializable]
public struct PlayerNetworkObject
{
    public string uid;
    public string nm;
    public int m;
    public string dts;
    public string dtsm;
    public string p;
    public string l;
    public int id;
    public List<AnotherSlot> PocketSlots;
    public List<AnotherSlot> QuickSlots;
    public string c;
}

/// <summary>
/// The server's status node: online is 0 while the server is up, v the accepted versions joined by '!'.
/// </summary>
[Serializable]
public class GetOnline
{
    public int online;
    public string v;
}

/// <summary>
/// The accounts node: nicknames[n - 3] and logins[n - 4] hold the taken names of length n, each
/// followed by '!'; id is the next free player id.
/// </summary>
[Serializable]
public class Logins
{
    public string[] logins;
    public string[] nicknames;
    public int id;
}

/// <summary>
/// What Inventory.Save writes to gamedat.json.
/// </summary>
[Serializable]
public struct GameCoreStruct
{
    public string playerName;
    public float money;
    public float xp;
    public int lvl;
    public float hp;
    public float hunger;
    public float water;
    public float hpMax;
    public float hungerMax;
    public float waterMax;
    public AnotherSlot[] PocketSlots;
    public AnotherSlot[] QuickSlots;
}

/// <summary>
/// What Settings writes to settings.json.
/// </summary>
[Serializable]
public struct SettingsStruct
{
    public bool statisticActive;
    public bool fullScreen;
    public int qualityLevel;
    public int fpsLevel;
    public int languageChose;
    public bool vsync;
    public int sensitivity;
    public int levelMap;
}

/// <summary>
/// What a chest writes to chest&lt;ID&gt;.json.
/// </summary>
[Serializable]
public class ChestStruct
{
    public List<Itms> contains;
}

[Serializable]
public class ItemAndAmount
{
    public ItemScriptableObject item;
    public int amount;
}

public enum DropIconType { drop, tree, stone }
public enum ResourceIs { drop, lay, resource }
/// <summary>
/// Colour class of a build piece; BuildingSystem.typeColors holds a colour for each, in this order.
/// </summary>
public enum ColorType { Common, Rare, Epic, Legendary }
