/*
 * Covers the program start on scene 0. It checks the loading screen and its dots, the registration
 * screen with default settings and the chat for a new player. It also checks the error messages
 * shown when the server is down or its version and status data change. StartErrorTests builds its
 * server stopped, starts it partway through and edits its data with Apply before each new Start.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start on scene 0, and its error paths.
public class StartTests : GameTest
{
    [Fact]
    public void FirstStartShowsLoadingThenRegistrationDefaultSettingsAndTheChat()
    {
        // Start returns with loading already shown and the status request logged into the
        // redirected console.
        Play.Program.Start();
        Assert.True(Find("UI/Settings/Loading").activeSelf);
        Assert.Equal("Loading", TextOf("UI/Settings/Loading/Text"));
        Assert.True(Get<Inventory>("Player").in_map);
        Assert.Contains("[server] GET /status-db.example/.json", Output);

        // After 4 s a player with no stored id gets registration, and the defaults, quality 4 and
        // language 1, are written to settings.json.
        Run("wait 4");
        Assert.True(Find("UI/Settings/Registration").activeSelf);
        Assert.False(Find("UI/Settings/Loading").activeSelf);
        Assert.Equal(4, (int)SettingsFile["qualityLevel"]);
        Assert.Equal(1, (int)SettingsFile["languageChose"]);
        Transform chat = Find("UI/Chat/Content").transform;
        // The chat holds three messages, the third showing sender and time in its first child, and
        // the chat panel stays hidden.
        Assert.Equal(3, chat.childCount);
        Assert.Equal("Trader#7 10:02:45", chat.GetChild(2).GetChild(0).GetComponent<Text>().text);
        Assert.False(Find("UI/Chat").activeSelf);
    }
}

public class LoadingTests : GameTest
{
    [Fact]
    public void LoadingDotsAnimateWhileThePlayerLoads()
    {
        // StartAsSeededPlayer would wait 3 s, past the checks at 0.45 s and 0.65 s, so the id is
        // stored here directly.
        pps.SetInt("id_", 1);
        Play.Program.Start();
        Run("wait 0.45");
        Assert.Equal("Loading.", TextOf("UI/Settings/Loading/Text"));
        Run("wait 0.2");
        Assert.Equal("Loading..", TextOf("UI/Settings/Loading/Text"));
    }
}

public class StartErrorTests : GameTest
{
    public StartErrorTests() : base(serverUp: false) { }

    [Fact]
    public void NoServerAndAnOldVersionStopTheGameWithTheirMessage()
    {
        Play.Program.Start();
        // With no server, the message shows after 5 s and registration stays hidden; a
        // registration attempt shows the same text.
        Run("wait 5");
        Assert.Equal("No internet connection / server timeout", TextOf("Player/Canvas/Error/Message"));
        Assert.False(Find("UI/Settings/Registration").activeSelf);
        Run("set UI/Settings/Registration/Nickname InputField.text Bobby", "set UI/Settings/Registration/Login InputField.text robert",
            "set UI/Settings/Registration/Password InputField.text secret", "call UI/Settings Settings.Registration", "wait 0.5");
        Assert.Equal("No internet connection / server timeout", TextOf("UI/Settings/ErrorLogin/Text"));

        // The chat asks again once the server answers; a message missing on it is left out.
        server.Start();
        // After the server starts, the chat list is patched and ChatTurn asks again; 6 s later
        // there are three entries.
        server.Apply("PATCH", "/chat-db.example/as.json", "{\"sms\":\"9,0,1,2\"}");
        Run("call UI/ChatManager ChatManager.ChatTurn", "wait 6");
        Assert.Equal(3, Find("UI/Chat/Content").transform.childCount);
        // With the version entry changed, a new Start shows the old-version message while the
        // player is still flagged as registered.
        server.Apply("PUT", "/status-db.example/v.json", "\"0.9!1.0.2\"");
        Play.Program.Start();
        Run("wait 2");
        Assert.Equal("Version is old. Please update.", TextOf("Player/Canvas/Error/Message"));
        Assert.True(Get<Inventory>("Player").register);

        // With the status patched to online 1 and version 1.0.3, the next Start shows Connection
        // lost.
        server.Apply("PATCH", "/status-db.example/.json", "{\"online\": 1, \"v\": \"1.0.3\"}");
        Play.Program.Start();
        Run("wait 2");
        Assert.Equal("Connection lost.", TextOf("Player/Canvas/Error/Message"));
    }
}
