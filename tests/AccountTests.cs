using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Register, log in, resume and save, against the server stand-in.
public class AccountTests : GameTest
{
    /// <summary>
    /// Fills the three fields, presses Settings.Registration and waits half a second before a test
    /// reads the reply. In login mode the Nickname field carries the player id, as the label check
    /// in the login test shows.
    /// </summary>
    void Type(string nickname, string login, string password)
    {
        Run("set UI/Settings/Registration/Nickname InputField.text " + nickname, "set UI/Settings/Registration/Login InputField.text " + login,
            "set UI/Settings/Registration/Password InputField.text " + password, "call UI/Settings Settings.Registration", "wait 0.5");
    }

    string Error { get { return TextOf("UI/Settings/ErrorLogin/Text"); } }

    [Fact]
    public void RegisteringANewPlayerUpdatesTheAccountsAndWritesItsNode()
    {
        Play.Program.Start();
        Run("wait 4");
        // Bob is refused for its length and Hunter as a taken name, while Bobby reaches the
        // confirmation prompt with its Accept button shown.
        Type("Bob", "robert", "secret");
        Assert.Equal(LangsList.GetWord("_errorLengthNickname"), Error);
        Type("Hunter", "robert", "secret");
        Assert.Equal(LangsList.GetWord("_errorNickname"), Error);
        Type("Bobby", "robert", "secret");
        Assert.Equal(LangsList.GetWord("_LoginConfirmation"), Error);
        Assert.True(Find("UI/Settings/ErrorLogin/Accept").activeSelf);

        // Another client registers Alice as id 2 before Bobby is accepted.
        server.Apply("PATCH", "/accounts-db.example/ll.json", "{\"id\": 3, \"nicknames\": [\"\", \"\", \"Alice!\", \"Hunter!\"]}");
        // The patch moved the next free id to 3, so accepting now gives Bobby id 3 and leaves 4 in
        // the node, which shows the id is read again at acceptance.
        Run("call UI/Settings Settings.AcceptLogin", "wait 1");
        Inventory inv = Get<Inventory>("Player");
        Assert.Equal("Bobby#3", TextOf("Player/Canvas/Hud/Nickname"));
        // Starting coins are only checked to lie in 70 to 399, and the player node must carry the
        // same amount.
        Assert.InRange(inv.coins, 70, 399);
        Assert.False(Find("UI/Settings/Registration").activeSelf);
        JToken accounts = Node("/accounts-db.example/ll.json");
        Assert.Equal(4, (int)accounts["id"]);
        // Names and logins are stored with a trailing !, and Bobby is appended to the same entry
        // as Alice.
        Assert.Equal("Alice!Bobby!", (string)accounts["nicknames"][2]);
        Assert.Equal("robert!", (string)accounts["logins"][2]);
        Assert.Equal(3, pps.GetInt("id_"));
        JToken player = Node("/players-db.example/players/3.json");
        Assert.Equal("Bobby", (string)player["nm"]);
        Assert.Equal((int)inv.coins, (int)player["m"]);
        Assert.Equal("device-0001!", (string)player["uid"]);
    }

    [Fact]
    public void LoggingInChecksTheIdPasswordLoginAndDevice()
    {
        // With the right login and password, the foreign device alone is refused with unknDev.
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "other-device");
        Play.Program.Start();
        Run("wait 4", "set UI/Settings/Registration/Switcher/Slider Slider.value 1",
            "call UI/Settings Settings.LoginSliderTurner UI/Settings/Registration/Switcher/Slider");
        Assert.Equal(LangsList.GetWord("_inputfieldID"), TextOf("UI/Settings/Registration/Nickname/Label"));
        // Both abc and an empty field give the length message, while 99 is a number with no
        // account and gives unkn.
        Type("abc", "hunter1", "pass1");
        Assert.Equal(LangsList.GetWord("_errorLengthNickname"), Error);
        Type("99", "hunter1", "pass1");
        Assert.Equal(LangsList.GetWord("unkn"), Error);
        Type("", "hunter1", "pass1");
        Assert.Equal(LangsList.GetWord("_errorLengthNickname"), Error);
        Type("1", "hunter1", "pass1");
        Assert.Equal(LangsList.GetWord("unknDev"), Error);
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
        Type("1", "hunter1", "wrong");
        Assert.Equal(LangsList.GetWord("unknPass"), Error);
        Type("1", "hunter2", "pass1");
        Assert.Equal(LangsList.GetWord("unknLog"), Error);
        Type("1", "hunter1", "pass1");
        Run("wait 1.5");
        Assert.False(Find("UI/Settings/Registration").activeSelf);
        Assert.Equal("Hunter#1", TextOf("Player/Canvas/Hud/Nickname"));
        Assert.Equal(1, pps.GetInt("id_"));
    }

    [Fact]
    public void ALaterStartResumesTheSavedPlayer()
    {
        // The seeded player is expected to come back without the registration form.
        StartAsSeededPlayer();
        Inventory inv = Get<Inventory>("Player");
        Assert.False(Find("UI/Settings/Registration").activeSelf);
        Assert.Equal("Hunter#1", TextOf("Player/Canvas/Hud/Nickname"));
        // The seeded 1234 coins show as 1.23K.
        Assert.Equal("1.23K Đ", TextOf("Player/Canvas/Hud/Coins"));
        Assert.Equal("1", TextOf("Player/Canvas/Hud/Level"));
        Assert.Equal(5f / 24, Get<Image>("Player/Canvas/Hud/Xp").fillAmount, 4);
        Assert.Equal((90f, 60f, 70f), (inv.ind.healthAmount, inv.ind.foodAmount, inv.ind.waterAmount));
        Assert.Equal("_1name", inv.slots[0].item.name_key);
        Assert.Equal(5, inv.slots[0].amount);
        Assert.True(inv.slots[30].Lock && !inv.slots[29].Lock);
        Assert.Equal("lock", inv.slots[30].icon.sprite.name);
        Assert.Equal("_2name", inv.qslots[0].item.name_key);

        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "other-device");
        // A foreign device brings the registration form back even though an id is saved.
        Restart();
        Assert.True(Find("UI/Settings/Registration").activeSelf);
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);

        pps.SetInt("id_", 99);
        // A saved id with no player node leads to the error screen with code 934.
        Restart(5);
        Assert.Equal("Error 934", TextOf("Player/Canvas/Error/Code"));
    }

    [Fact]
    public void SavesGoToThePlayerNodeAndALostServerQuitsTheGame()
    {
        StartAsSeededPlayer();
        // Only the second open-and-close pair of the inventory is expected to bring 4321 to the
        // node; after the first pair it still holds 1234.
        Run("set Player Inventory.coins 4321", "key I", "key I", "wait 0.3");
        Assert.Equal(1234, (int)Node("/players-db.example/players/1.json")["m"]);
        Run("key I", "key I", "wait 0.3");
        JToken player = Node("/players-db.example/players/1.json");
        Assert.Equal(4321, (int)player["m"]);
        // The dts string joins health, food and water with the level and xp values, separated by
        // !.
        Assert.Equal("90.0!60.0!70.0!1!5", (string)player["dts"]);
        Assert.Equal(1, (int)player["PocketSlots"][30]["c"]);
        // Without any key, the new coin count must reach the node within 24 seconds.
        Run("set Player Inventory.coins 5000", "wait 24");
        Assert.Equal(5000, (int)Node("/players-db.example/players/1.json")["m"]);

        Run("call Player Inventory.Save");
        JObject saved = JObject.Parse(File.ReadAllText(Path.Combine(data, "gamedat.json")));
        Assert.Equal("Hunter", (string)saved["playerName"]);
        Assert.Equal(34, ((JArray)saved["PocketSlots"]).Count);

        server.Apply("PATCH", "/status-db.example/.json", "{\"online\": 1}");
        // After the status node changes, the next inventory toggle shows Connection lost, and the
        // game quits only after a further wait.
        Run("key I", "key I", "wait 1");
        Assert.Equal("Connection lost.", TextOf("Player/Canvas/Error/Message"));
        Assert.False(Host.quit);
        Run("wait 3");
        Assert.True(Host.quit);
    }
}
