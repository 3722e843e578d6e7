/*
 * Checks the settings panel, language choice and console commands as the seeded player. Widget
 * values are set first and the matching Settings method is then called with that widget. The
 * effects are checked on screen, on the affected objects and in settings.json in the data folder.
 * Restart starts the program again over the same folder to show that the saved values are applied.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Settings, language and the console.
public class SettingsTests : GameTest
{
    [Fact]
    public void SettingsToggleCycleAndAreRestoredOnTheNextStart()
    {
        StartAsSeededPlayer();
        Run("key P");
        Assert.True(Find("UI/Settings/Panel").activeSelf);
        // Each Settings call that takes a widget path reads the value set on that widget just
        // before it.
        Run("call UI/Settings Settings.VSyncTurn", "call UI/Settings Settings.SetFullScreen", "call UI/Settings Settings.StatsTurn",
            "call UI/Settings Settings.SetGameResolution", "call UI/Settings Settings.SetGameResolution",
            "set UI/Settings/Panel/Fps Dropdown.value 1", "call UI/Settings Settings.SetMaxFps UI/Settings/Panel/Fps",
            "set UI/Settings/Panel/Sensitivity Slider.value 7", "call UI/Settings Settings.SetSensitivity UI/Settings/Panel/Sensitivity");
        Assert.Equal(Color.green, Get<Image>("UI/Settings/Panel/VSync").color);
        Assert.Equal(Color.red, Get<Image>("UI/Settings/Panel/FullScreen/Mark").color);
        Assert.False(Find("UI/Stats").activeSelf);
        // After two SetGameResolution calls the quality shows 3; two more calls show 2.
        Assert.Equal("3", TextOf("UI/Settings/Quality/Text"));
        // Fps index 1 gives a target frame rate of 60, and sensitivity 7 becomes the map camera
        // speed.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(7, Get<CameraMove>("UI/Map").speed);
        // Both sides are turned into strings before comparing, so a JSON boolean and a C# bool
        // both read True.
        Assert.Equal(new object[] { true, false, false, 3, 1, 7 }.Select(v => v.ToString()),
            new[] { "vsync", "fullScreen", "statisticActive", "qualityLevel", "fpsLevel", "sensitivity" }.Select(k => SettingsFile[k].ToString()));
        Run("call UI/Settings Settings.SetGameResolution", "call UI/Settings Settings.SetGameResolution");
        Assert.Equal("2", TextOf("UI/Settings/Quality/Text"));
        Run("key P");
        Assert.False(Find("UI/Settings/Panel").activeSelf);

        // After Restart, the saved sensitivity, vsync, stats visibility and fps choice are applied
        // again.
        Restart();
        Assert.Equal(7, Get<CameraMove>("UI/Map").speed);
        Assert.Equal(Color.green, Get<Image>("UI/Settings/Panel/VSync").color);
        Assert.False(Find("UI/Stats").activeSelf);
        Assert.Equal(1, Get<Dropdown>("UI/Settings/Panel/Fps").value);
    }

    [Fact]
    public void SettingsStayShutWhileTheInventoryIsOpenAndMapQualityWorksInALocation()
    {
        StartAsSeededPlayer();
        // P is ignored while the inventory is open.
        Run("key I", "key P");
        Assert.False(Find("UI/Settings/Panel").activeSelf);
        Run("key I");
        Run("set UI/Settings/Console/Field InputField.text movto 1", "call UI/Settings Settings.Field", "wait 3");
        // Map quality 2 gives a 512-wide render texture and an active minimap camera. Quality 0
        // swaps in the map-error texture, turns the camera off and saves levelMap 0.
        Run("set UI/Settings/Panel/MapQuality Dropdown.value 2", "call UI/Settings Settings.SetMapQuality UI/Settings/Panel/MapQuality");
        Assert.Equal(512, ((RenderTexture)Get<RawImage>("UI/Minimap/Image").texture).width);
        Assert.True(Find("MinimapCamera").activeSelf);
        Run("set UI/Settings/Panel/MapQuality Dropdown.value 0", "call UI/Settings Settings.SetMapQuality UI/Settings/Panel/MapQuality");
        Assert.Equal("map-error", Get<RawImage>("UI/Minimap/Image").texture.name);
        Assert.False(Find("MinimapCamera").activeSelf);
        Assert.Equal(0, (int)SettingsFile["levelMap"]);
    }

    [Fact]
    public void LanguageSwitchesEveryTextAndKeepsTheSwitcherMark()
    {
        // No player id is stored here, so the registration screen is shown after 4 s.
        Play.Program.Start();
        // Slider value 1 selects the login side, whose word is the one marked in red in the
        // switcher text.
        Run("wait 4", "set UI/Settings/Registration/Switcher/Slider Slider.value 1",
            "call UI/Settings Settings.LoginSliderTurner UI/Settings/Registration/Switcher/Slider");
        Assert.Equal("Регистрация  / <color=#DE0000> Вход</color>", TextOf("UI/Settings/Registration/Switcher"));
        Assert.Equal("Логин", TextOf("UI/Settings/Registration/Login/Label"));
        // Language index 0 rewrites each shown text, keeps the mark on the login side and saves
        // languageChose 0.
        Run("set UI/Settings/Panel/Language Dropdown.value 0", "call UI/Settings Settings.LanguageSet UI/Settings/Panel/Language");
        Assert.Equal("Registration  / <color=#DE0000> Login</color>", TextOf("UI/Settings/Registration/Switcher"));
        Assert.Equal("ID", TextOf("UI/Settings/Registration/Nickname/Label"));
        Assert.Equal("Login", TextOf("UI/Settings/Registration/Login/Label"));
        Assert.Equal(0, (int)SettingsFile["languageChose"]);
    }

    [Fact]
    public void ConsoleCommandsGiveCoinsSpeedItemsAndScenes()
    {
        StartAsSeededPlayer();
        Run("key BackQuote");
        Assert.True(Find("UI/Settings/Console").activeSelf);
        // Each command is typed into the console field and submitted with Field. gvmny 100 brings
        // coins to 1334, sppd 9 sets the map speed and lltms opens the item list.
        foreach (string command in new[] { "gvmny 100", "sppd 9", "lltms" })
            Run("set UI/Settings/Console/Field InputField.text " + command, "call UI/Settings Settings.Field");
        Assert.Equal(1334, Get<Inventory>("Player").coins);
        Assert.Equal(9, Get<CameraMove>("UI/Map").speed);
        Assert.True(Find("UI/Settings/AllItems").activeSelf);
        // movto 1 enters the location so in_map is false, and sprditm then drops an item of amount
        // at least 1 under DroppedInGround.
        Run("set UI/Settings/Console/Field InputField.text movto 1", "call UI/Settings Settings.Field", "wait 3", "key BackQuote");
        Assert.False(Get<Inventory>("Player").in_map);
        Run("set UI/Settings/Console/Field InputField.text sprditm", "call UI/Settings Settings.Field");
        ResourceNew dropped = Find("Player").GetComponent<Inventory>().DroppedInGround.GetComponentInChildren<ResourceNew>();
        Assert.True(dropped.item && dropped.amount >= 1);
    }
}
