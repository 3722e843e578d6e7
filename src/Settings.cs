/*
 * Runs the game's settings panel and its account screen. Settings are applied to the screen,
 * quality, frame rate, language, sensitivity and minimap, and kept as JSON in settings.json beside
 * the game data. The flip and UI overloads apply a change and then save the file. The value
 * overloads only apply a value, and LoadSettings uses them to restore the saved state.
 * Registration checks the input field lengths and then starts one of two coroutines. Registering
 * checks the nickname and login against lists fetched from the accounts database and may offer a
 * confirmation. LoggingIn checks a player record fetched by numeric id.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Proyecto26;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Most fields are set in the Inspector. The ones commented below hold state that several methods
/// share and depend on.
/// </summary>
public class Settings : MonoBehaviour
{
    /// <summary>
    /// Indexed by the resolution level minus one, so the array needs at least four entries for
    /// levels 1 to 4.
    /// </summary>
    public Color[] colors;
    public Inventory inventory;
    public CameraMove camMove;
    public Slider loadingBar;
    public Slider sensitivitySlider;
    public Slider loginSliderTurner;
    public InputField consoleField;
    public Dropdown fpsDD;
    public Dropdown languageDD;
    public Dropdown mapQDD;
    public Text field1;
    public Text field2;
    public Text field3;
    public Text versionText;
    public Text LoadingText;

    /// <summary>
    /// True while the settings panel is shown. SettingsTurn flips it.
    /// </summary>
    public bool opened = false;
    /// <summary>
    /// Set by SwitchScene. FixedUpdate clears it once the scene load may activate, and that also
    /// ends LoadingAnimation.
    /// </summary>
    public bool isLoad = false;
    public bool statsActive = true;
    public bool FullScreen = true;
    public bool vsync = true;
    public string versionType;
    public string savePath;

    public Button qualityLvlButton;
    public Button statsButton;
    public Button VSyncButton;
    
    /// <summary>
    /// Screen size multiplier from 1 to 4, applied to the quarter-screen size. Level 4 gives back
    /// the size captured in Awake.
    /// </summary>
    public int levelResolution;
    public int levelFPS;
    public int language;
    /// <summary>
    /// Minimap level read from the file. SaveSettings writes it back in scenes where the minimap
    /// dropdown is hidden.
    /// </summary>
    public int mapQ;
    /// <summary>
    /// A quarter of the screen height and width, captured in Awake. A zero here is filled again
    /// before use.
    /// </summary>
    public int heightScreen;
    public int widthScreen;
    public int pointRepeat;
    /// <summary>
    /// Current minimap level. Zero means the minimap camera is off and the arrow spins at random.
    /// </summary>
    public int levelMap;

    public GameObject ErrorLogin;
    public GameObject RegistrationWindow;
    public GameObject settingGO;
    public GameObject loadingScreen;
    public GameObject stats;
    public GameObject fullScreenGO;
    public GameObject exitButtonGO;
    public GameObject vsyncGO;
    public GameObject sensitivityGO;
    public GameObject minimapqGO;
    public GameObject console;
    public GameObject allItems;
    public GameObject devButton;

    public GameObject minimapGO;
    public RenderTexture minimapTexture;
    public RawImage minimapIMG;
    public Texture mapError;
    public Camera minimapCam;
    private AsyncOperation LoadingSceneOperation;

    private Quaternion qRandom;
    private Quaternion qArrow;

    /// <summary>
    /// Counts FixedUpdate steps so that the arrow is moved only every tenth step.
    /// </summary>
    private int frame;
    /// <summary>
    /// True when the quality level is not 0, which Awake makes true only in build scene 0. When it
    /// is true, the minimap calls return early and the login switcher is active.
    /// </summary>
    private bool ismap;
    public bool accepted = false;
    /// <summary>
    /// False for registration and true for login by numeric id. LoginSliderTurner sets it.
    /// </summary>
    public bool RegOrLog = false;
    /// <summary>
    /// Cached account lists. Each entry holds names of one length, joined with '!'. The list is
    /// fetched only when its logins array is empty.
    /// </summary>
    public Logins datas;
    private PlayerNetworkObject playerObj;
    /// <summary>
    /// Nickname, login and password saved by Registration for Registering and AcceptingLogin.
    /// AcceptingLogin sets it back to null.
    /// </summary>
    private string[] fields;

    private void Awake()
    {
        // With a 1920x1080 screen this gives 480x270, so a level of 2 later sets 960x540.
        heightScreen = Screen.height / 4;
        widthScreen = Screen.width / 4;
        savePath = Path.Combine(Application.dataPath, "settings.json");
        console.SetActive(false);
        // The quality level is set by scene before ismap is derived from it, so the next lines
        // decide which settings rows are shown.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            QualitySettings.SetQualityLevel(1);
        }
        else
        {
            QualitySettings.SetQualityLevel(0);
        }
        ismap = QualitySettings.GetQualityLevel() != 0;
        // In scene 0 the sensitivity row is shown and the minimap quality row is hidden. Other
        // scenes show the opposite.
        sensitivityGO.SetActive(ismap);
        minimapqGO.SetActive(!ismap);
        versionText.text = Application.version + " " + versionType;
        devButton.SetActive(false);
    }

    private void Start()
    {
        settingGO.SetActive(false);
    }


    /// <summary>
    /// Flips full screen, colours the toggle green for on and red for off, and saves.
    /// </summary>
    public void SetFullScreen()
    {
        FullScreen = !FullScreen;
        fullScreenGO.transform.GetChild(0).GetComponent<Image>().color = FullScreen ? Color.green : Color.red;
        Screen.fullScreen = FullScreen;
        SaveSettings();
    }
    /// <summary>
    /// Applies a given state without saving, as LoadSettings needs.
    /// </summary>
    public void SetFullScreen(bool value)
    {
        FullScreen = value;
        fullScreenGO.transform.GetChild(0).GetComponent<Image>().color = FullScreen ? Color.green : Color.red;
        Screen.fullScreen = FullScreen;
    }

    /// <summary>
    /// Each dropdown step adds 256 pixels per side, so a value of 2 makes a 512x512 target. Zero
    /// shows the error texture and turns the camera off.
    /// </summary>
    public void SetMapQuality(Dropdown dd)
    {
        if (ismap)
        {
            return;
        }
        if (dd.value == 0)
        {
            levelMap = dd.value;
            minimapIMG.texture = mapError; minimapCam.gameObject.SetActive(false);
        }
        else
        {
            minimapCam.gameObject.SetActive(true);
            int level = dd.value * 256;
            levelMap = dd.value;
            // The old render texture is released before it is replaced, so its GPU memory is
            // freed.
            if (minimapTexture) minimapTexture.Release();
            minimapTexture = new RenderTexture(level, level, 32);
            minimapCam.targetTexture = minimapTexture;
            minimapIMG.texture = minimapTexture;
        }
        SaveSettings();
    }
    /// <summary>
    /// The same as the dropdown overload, but it caps the level at 4 (1024x1024) and does not save.
    /// The capped value is then written back to the dropdown.
    /// </summary>
    public void SetMapQuality(int dd)
    {
        if (ismap)
        {
            return;
        }
        if (dd == 0)
        {
            levelMap = dd;
            minimapIMG.texture = mapError;
            minimapCam.gameObject.SetActive(false);
        }
        else
        {
            minimapCam.gameObject.SetActive(true);
            dd = dd > 4 ? 4 : dd;
            int level = dd * 256;
            levelMap = dd;
            if (minimapTexture) minimapTexture.Release();
            minimapTexture = new RenderTexture(level, level, 32);
            minimapCam.targetTexture = minimapTexture;
            minimapIMG.texture = minimapTexture;
        }
        mapQDD.value = dd;
    }
    /// <summary>
    /// Keeps only the z and w parts of a random rotation, so the arrow turns to a random heading
    /// about its Z axis while the minimap is off.
    /// </summary>
    private void MapArrowError()
    {
        if (ismap)
        {
            return;
        }
        qRandom = UnityEngine.Random.rotation;
        qArrow = new Quaternion(0, 0, qRandom.z, qRandom.w);
        inventory.arrow.rotation = qArrow;
    }

    /// <summary>
    /// In scene 0 the minimap dropdown is hidden, so the value that was loaded (mapQ) is stored
    /// instead of the dropdown's value, which keeps the saved level. A failed write is caught and
    /// only printed.
    /// </summary>
    public void SaveSettings()
    {
        SettingsStruct settings;
        if (ismap)
        {
            settings = new SettingsStruct()
            {
                statisticActive = statsActive,
                fullScreen = FullScreen,
                qualityLevel = levelResolution,
                fpsLevel = fpsDD.value,
                languageChose = languageDD.value,
                vsync = vsync,
                sensitivity = (int)sensitivitySlider.value,
                levelMap = mapQ
            };
        }
        else
        {
            settings = new SettingsStruct()
            {
                statisticActive = statsActive,
                fullScreen = FullScreen,
                qualityLevel = levelResolution,
                fpsLevel = fpsDD.value,
                languageChose = languageDD.value,
                vsync = vsync,
                sensitivity = (int)sensitivitySlider.value,
                levelMap = mapQDD.value
            };
        }
        string json = JsonUtility.ToJson(settings, true);
        try {File.WriteAllText(savePath, json);} 
        catch (Exception) {print("error 543");}
    }

    /// <summary>
    /// When no file exists, defaults are applied and saved at once. Otherwise each saved value is
    /// applied through the overloads that do not save. A parse or apply error is caught and
    /// printed, and whatever was applied before it stays in place.
    /// </summary>
    public void LoadSettings()
    {
        if (!File.Exists(savePath))
        {
            Debug.Log("[gc] - 657!");
            levelResolution = 4;
            FullScreen = true;
            // StatsTurn below flips this, so the first run ends with the stats shown.
            statsActive = false;
            vsync = false;
            levelFPS = 0;
            language = 1;
            // The dropdowns are set before LanguageSet and SaveSettings, because those read the
            // dropdowns and the language field.
            fpsDD.value = levelFPS;
            languageDD.value = language;
            levelMap = 1;
            // Outside scene 0 this sets levelMap back to 0 and turns the minimap off. In scene 0
            // it returns early and levelMap stays 1.
            SetMapQuality(0);
            SetSensitivity(4);
            SetFullScreen(FullScreen);
            LanguageSet(); SetMaxFps(levelFPS);
            SetGameResolution(levelResolution);
            StatsTurn(); VSyncTurn(vsync);
            SaveSettings();
            return;
        }
        try
        {
            Debug.Log("[gc] - 656!");
            SettingsStruct settings = JsonUtility.FromJson<SettingsStruct>(File.ReadAllText(savePath));
            FullScreen = settings.fullScreen;
            // Stored inverted because StatsTurn flips it back to the saved value and also updates
            // the panel and the button colour.
            statsActive = !settings.statisticActive;
            vsync = settings.vsync;
            levelResolution = settings.qualityLevel;
            levelFPS = settings.fpsLevel;
            language = settings.languageChose;
            fpsDD.value= levelFPS;
            languageDD.value = language;
            mapQ = settings.levelMap;
            SetMapQuality(settings.levelMap);
            SetSensitivity(settings.sensitivity);
            SetFullScreen(FullScreen);
            LanguageSet(); SetMaxFps(levelFPS);
            SetGameResolution(levelResolution);
            VSyncTurn(vsync);
            StatsTurn();
            // Redraws the login switcher for the language that was just set. This only matters in
            // scene 0.
            if (ismap) { LoginSliderTurner(loginSliderTurner); }
        }
        catch (Exception error) { print("error 509 - " + error.Message); }
        
    }

    /// <summary>
    /// Input, the loading bar and the arrow timer are all handled in the fixed step, not once per
    /// frame.
    /// </summary>
    void FixedUpdate()
    {
        if (isLoad)
        {
            loadingBar.value = LoadingSceneOperation.progress;
            // Unity stops reporting progress at 0.9 while activation is held back, so the load is
            // allowed to finish once progress passes 0.8.
            if (loadingBar.value >= 0.8)
            {
                LoadingSceneOperation.allowSceneActivation = true;
                isLoad = false;
            }
        }
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            console.SetActive(!console.activeSelf);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SettingsTurn(false);
        }

        frame++;
        // Ten fixed steps last 0.2 s at Unity's default timestep.
        if (frame >= 10)
        {
            frame = 0; 
            if (levelMap == 0 && inventory!=null) MapArrowError();
        }
    }
    
    public void SetSensitivity(Slider slider)
    {
        // camMove can be null in scenes that do not have it, and then only the saved value
        // changes.
        if (camMove != null) camMove.speed = slider.value;
        SaveSettings();
    }
    public void SetSensitivity(int value)
    {
        if (camMove != null) camMove.speed = value;
        sensitivitySlider.value = value;
    }
    /// <summary>
    /// Flips vsync between one sync per frame and none, colours the button, and saves.
    /// </summary>
    public void VSyncTurn()
    {
        vsync = !vsync;
        QualitySettings.vSyncCount = vsync ? 1 : 0;
        VSyncButton.GetComponent <Image>().color = vsync ? Color.green : Color.red;
        SaveSettings();
    }
    /// <summary>
    /// Applies the given state to the quality settings and the button without changing the field or
    /// saving.
    /// </summary>
    public void VSyncTurn(bool value)
    {
        QualitySettings.vSyncCount = value ? 1 : 0;
        VSyncButton.GetComponent<Image>().color = value ? Color.green : Color.red;
    }
    /// <summary>
    /// Flips the stats overlay and the button colour, then saves. LoadSettings depends on this
    /// flip, as noted above.
    /// </summary>
    public void StatsTurn()
    {
        statsActive = !statsActive;
        stats.SetActive(statsActive);
        statsButton.GetComponent<Image>().color = statsActive ? Color.green : Color.red;
        SaveSettings();
    }
    /// <summary>
    /// Cycles the level 2, 3, 4, 2 and so on. A level of 1 is never reached by cycling. Each step
    /// resizes to the quarter size times the level, in full screen.
    /// </summary>
    public void SetGameResolution()
    {
        levelResolution++;
        if (levelResolution>4)
        {
            levelResolution = 2;
        }
        qualityLvlButton.GetComponentInChildren<Text>().text = levelResolution.ToString();
        qualityLvlButton.GetComponent<Image>().color = colors[levelResolution-1]; 
        if (heightScreen == 0 || widthScreen == 0) { heightScreen = Screen.height / 4; widthScreen = Screen.width / 4; }
        Screen.SetResolution(widthScreen * levelResolution, heightScreen * levelResolution, true);
        print(levelResolution);
        SaveSettings();
    }
    /// <summary>
    /// A level of 0 is raised to 1, so that colors[level - 1] stays in range. Nothing is saved.
    /// </summary>
    public void SetGameResolution(int level)
    {
        if (level == 0) { level++; }
        qualityLvlButton.GetComponentInChildren<Text>().text = level.ToString();
        qualityLvlButton.GetComponent<Image>().color = colors[level - 1];
        if (heightScreen == 0 || widthScreen == 0) { heightScreen = Screen.height / 4; widthScreen = Screen.width / 4; }
        Screen.SetResolution(widthScreen * level, heightScreen * level, true);
    }

    /// <summary>
    /// Switches between a hidden and a plain password. Changing the text and putting it back makes
    /// the field redraw under the new content type.
    /// </summary>
    public void ShowPassword(InputField inputField)
    {
        inputField.contentType = inputField.contentType == InputField.ContentType.Password ? InputField.ContentType.Standard : InputField.ContentType.Password;
        string text = inputField.text; inputField.text += "1"; inputField.text = text;
    }

    /// <summary>
    /// Caps the nickname at 13 characters and drops the last character if any '!' is present,
    /// because the stored lists use '!' between names. The counter turns green at 4 or more
    /// characters, which matches Registration's bounds.
    /// </summary>
    public void RegisterField1Controller(InputField field)
    {
        if (field.text.Length >= 14) { field.text = field.text.Substring(0, 13); }
        if (field.text.Contains('!')) { field.text = field.text.Substring(0, field.text.Length-1); }
        field1.GetComponent<Text>().color = field.text.Length <= 3 ? Color.red : Color.green;
        field1.text = field.text.Length+"/13";
    }
    /// <summary>
    /// Login field: capped at 9 characters and green from 5. These are the same bounds Registration
    /// checks.
    /// </summary>
    public void RegisterField2Controller(InputField field)
    {
        if (field.text.Length >= 10) { field.text = field.text.Substring(0, 9); }
        if (field.text.Contains('!')) { field.text = field.text.Substring(0, field.text.Length - 1); }
        field2.GetComponent<Text>().color = field.text.Length <= 4 ? Color.red : Color.green;
        field2.text = field.text.Length + "/9";
    }
    /// <summary>
    /// Password field: capped at 11 characters and green from 1.
    /// </summary>
    public void RegisterField3Controller(InputField field)
    {
        if (field.text.Length >= 12) { field.text = field.text.Substring(0, 11); }
        if (field.text.Contains('!')) { field.text = field.text.Substring(0, field.text.Length - 1); }
        field3.GetComponent<Text>().color = field.text.Length <= 1 ? Color.red : Color.green;
        field3.text = field.text.Length + "/11";
    }

    /// <summary>
    /// Hides the confirmation child, then checks the three fields. The first failing check shows
    /// its message and stops. For login the first field must parse to a nonzero id. A parse failure
    /// leaves the id at 0, so it shows the nickname-length message.
    /// </summary>
    public void Registration()
    {
        ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
        print(RegOrLog ? "loging" : "Register");
        if (RegOrLog)
        {
            var idField = RegistrationWindow.transform.GetChild(1).GetComponent<InputField>();
            int pId = 0;
            try { pId = int.Parse(idField.text); } catch (Exception) { }
            if (pId == 0)
            {
                ErrorLogin.SetActive(true);
                ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_errorLengthNickname");
                ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
                return;
            }
            var loginField = RegistrationWindow.transform.GetChild(2).GetComponent<InputField>();
            int loginLength = loginField.text.Length;
            if (loginLength <= 4 || loginLength >= 10)
            {
                ErrorLogin.SetActive(true);
                ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_errorLengthLogin");
                ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
                return;
            }
            var passwField = RegistrationWindow.transform.GetChild(3).GetComponent<InputField>();
            int passwLength = passwField.text.Length;
            if (passwLength == 0 || passwLength >= 12)
            {
                ErrorLogin.SetActive(true);
                ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_errorLengthPassword");
                ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
                return;
            }

            // Started by name with the three field texts. By this point the id text is known to
            // parse, so the int.Parse calls in LoggingIn do not throw.
            StartCoroutine("LoggingIn", new string[] { idField.text, loginField.text, passwField.text });
        }
        else
        {
            var nickField = RegistrationWindow.transform.GetChild(1).GetComponent<InputField>();
            int nickLength = nickField.text.Length;
            if (nickLength <= 3 || nickLength >= 14)
            {
                ErrorLogin.SetActive(true);
                ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_errorLengthNickname");
                ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
                return;
            }
            var loginField = RegistrationWindow.transform.GetChild(2).GetComponent<InputField>();
            int loginLength = loginField.text.Length;
            if (loginLength <= 4 || loginLength >= 10)
            {
                ErrorLogin.SetActive(true);
                ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_errorLengthLogin");
                ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
                return;
            }
            var passwField = RegistrationWindow.transform.GetChild(3).GetComponent<InputField>();
            int passwLength = passwField.text.Length;
            if (passwLength == 0 || passwLength >= 12)
            {
                ErrorLogin.SetActive(true);
                ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_errorLengthPassword");
                ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
                return;
            }

           
            // Kept in a field because Registering and later AcceptingLogin both read these values.
            fields = new string[] { nickField.text, loginField.text, passwField.text };
            StartCoroutine(Registering());
        }
    }
    
    /// <summary>
    /// Only runs in scene 0. A slider value other than 0 selects login by id. The first field is
    /// cleared, changed to integers only, and relabelled; its label translator may be the first
    /// child or the second.
    /// </summary>
    public void LoginSliderTurner(Slider slider)
    {
        if (!ismap) { return; }
        RegOrLog = slider.value != 0;
        field1.transform.parent.GetComponent<InputField>().contentType = !RegOrLog ?  InputField.ContentType.Standard : InputField.ContentType.IntegerNumber;
        field1.transform.parent.GetComponent<InputField>().text = "";
        var labelTranslator = field1.transform.parent.GetChild(0).GetComponent<TextTranslator>();
        if (!labelTranslator) { labelTranslator = field1.transform.parent.GetChild(1).GetComponent<TextTranslator>(); }
        labelTranslator.key = !RegOrLog ?  "_inputfieldNickname" : "_inputfieldID";
        labelTranslator.ReTranslate();
        var dualText = LangsList.GetWord("_loginSwitcher");
        // The translated word must contain a '/'. The part before it names registration and the
        // part after names login, and the active part is shown in red.
        slider.transform.parent.GetComponent<Text>().text = !RegOrLog ? "<color=#DE0000>" + dualText.Split('/')[0] + "</color> / " + dualText.Split('/')[1] : dualText.Split('/')[0] + " / <color=#DE0000>" + dualText.Split('/')[1] + "</color>";
    }

    /// <summary>
    /// Fetches the account lists if none are cached. It polls every 0.2 s until nicknames arrive or
    /// the request fails. Each list is indexed by length, so a 4-letter nickname is looked up in
    /// nicknames[1] and a 5-letter login in logins[1].
    /// </summary>
    private IEnumerator Registering()
    {
        bool canName = false;
        bool canLogin = false;
        if (datas.logins.Length == 0)
        {
            print("TAKING USER DATAS");
            bool failed = false;
            RestClient.Get<Logins>("https://accounts-db.example/ll/.json").Then(
            response =>
            {
                datas = response;
            }).Catch(error => failed = true);
            while (datas.nicknames.Length == 0 && !failed) { yield return new WaitForSeconds(0.2f); }
            if (failed)
            {
                ErrorLogin.SetActive(true);
                ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = "No internet connection / server timeout";
                yield break;
            }
        }
        else { print("USER DATAS IS ALREADY TAKED"); }
        print("registering");
        // Registration's bounds keep these indexes at 1 to 10 for nicknames and 1 to 5 for logins.
        string[] nicks = datas.nicknames[fields[0].Length-3].Split('!');
        string[] logins = datas.logins[fields[1].Length - 4].Split('!');
        for (int i = 0; i < nicks.Length; i++)
        {
            if (nicks[i] == fields[0]) { canName = true; print("onr"); break; }
        }
        for (int i = 0; i < logins.Length; i++)
        {
            if (logins[i] == fields[1]) { canLogin = true; print("tow"); break; }
        }
        ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
        // An existing login is checked against the inventory's password. A match closes the
        // window.
        if (canLogin)
        {
            if (inventory.passw != fields[2])
            {
                ErrorLogin.SetActive(true);
                ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_errorLoginOrPassword");
                ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
            } else
            {
                RegistrationWindow.SetActive(false);
            }
        }
        // Login free but nickname taken: the nickname error is shown.
        if ((!canLogin)&(canName))
        {
            ErrorLogin.SetActive(true);
            ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_errorNickname");
            ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
        }
        // Both are free: the message with the confirmation child is shown. Its button leads to
        // AcceptLogin.
        if ((!canLogin)&(!canName))
        {
            ErrorLogin.SetActive(true);
            ErrorLogin.transform.GetChild(1).gameObject.SetActive(true);
            ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("_LoginConfirmation");
            // Turning the object off and on again runs its OnDisable and OnEnable handlers.
            ErrorLogin.SetActive(false); ErrorLogin.SetActive(true);
        }
        yield return null;
    }

    private IEnumerator LoggingIn(string[] field)
    {
        // The player record is fetched again only when none is cached or the cached id differs
        // from the one typed. The callback sets answered on success and on error, so the wait
        // always ends once the request completes.
        if (playerObj.dts == null || playerObj.id != int.Parse(field[0])) 
        { 
            playerObj.dts = null; 
            print("TAKING USER DATA for " + int.Parse(field[0])); print(field[0]+" "+field[1]);
            bool answered = false;
            RestClient.Get("https://players-db.example/players/" + int.Parse(field[0]) + ".json",
            (error, response) =>
            {
                answered = true;
                if (error != null)
                {
                    // Обработка ошибки запроса
                    Debug.LogError("Ошибка запроса: " + error.Message);
                    return;
                }
                // Разбираем JSON вручную
                string data = System.Text.Encoding.UTF8.GetString(response.Data);
                playerObj = JsonUtility.FromJson<PlayerNetworkObject>(data);
            },
            progress =>
            {
            });
            // A failed request or an id the server lacks ends in "unkn" below.
            while (!answered) { yield return new WaitForSeconds(0.2f); }
        }
        else { print("USER DATA IS ALREADY TAKED " + playerObj.id + " " +int.Parse(field[0])); }
        ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
        ErrorLogin.SetActive(false);
        // The checks run in order: id, then this device's identifier followed by '!', then l
        // against the login, then p against the password. Each failing step shows its own message.
        if (playerObj.id == int.Parse(field[0]))
        {
            if (playerObj.uid.Contains(SystemInfo.deviceUniqueIdentifier+"!"))
            {
                if (playerObj.l == field[1])
                {
                    if (playerObj.p == field[2])
                    {
                        RegistrationWindow.SetActive(false);
                        // On success the id is stored under the key id_ and the inventory's
                        // network load is started.
                        pps.SetInt("id_", playerObj.id);
                        StartCoroutine(inventory.NetworkLoad());
                    }
                    else
                    {
                        ErrorLogin.SetActive(true);
                        ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
                        ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("unknPass");
                    }
                }
                else
                {
                    ErrorLogin.SetActive(true);
                    ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
                    ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("unknLog");
                }
            }
            else
            {
                ErrorLogin.SetActive(true);
                ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
                ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("unknDev");
            }
        }
        else
        {
            ErrorLogin.SetActive(true);
            ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
            ErrorLogin.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord("unkn");
        }
        yield return null;
    }

    /// <summary>
    /// Started by name, so the coroutine can wait on the network.
    /// </summary>
    public void AcceptLogin()
    {
        StartCoroutine("AcceptingLogin");
    }
    private IEnumerator AcceptingLogin()
    {
        ErrorLogin.transform.GetChild(1).gameObject.SetActive(false);
        ErrorLogin.SetActive(false);
        // The accounts are taken again so that a registration made since the check is kept.
        bool fresh = false;
        // The Catch also sets fresh, so a failed fetch goes on with the cached lists.
        RestClient.Get<Logins>("https://accounts-db.example/ll/.json").Then(response => { datas = response; fresh = true; }).Catch(error => fresh = true);
        while (!fresh) { yield return new WaitForSeconds(0.2f); }
        inventory.PlayerNickname = fields[0];
        inventory.PlayerNicknameText.text = fields[0] + "#" + datas.id;

        // The new names go into their length buckets, each ended by '!' so a later Split finds
        // them.
        datas.nicknames[fields[0].Length - 3] += fields[0] + "!";
        datas.logins[fields[1].Length - 4] += fields[1] + "!";

        // The current counter becomes the player's id. It is then increased, so the next
        // registration gets the next number before the lists are written back.
        pps.SetInt("id_", datas.id);
        inventory.id = datas.id;
        datas.id++;
        inventory.logi = fields[1];
        inventory.passw = fields[2];
        // The integer Range excludes its maximum, so coins are 70 to 399, xp 1 to 105, and the
        // maximum stats 90 to 109 or 90 to 119. The float ranges include their maximum.
        inventory.coins = UnityEngine.Random.Range(70, 400);
        inventory.xp = UnityEngine.Random.Range(1, 106);
        inventory.LvlUping();
        inventory.ind.MaxHealth = UnityEngine.Random.Range(90, 110);
        inventory.ind.MaxFood = UnityEngine.Random.Range(90, 120);
        inventory.ind.MaxWater = UnityEngine.Random.Range(90, 120);
        inventory.ind.healthAmount = UnityEngine.Random.Range(80f, inventory.ind.MaxHealth);
        inventory.ind.foodAmount = UnityEngine.Random.Range(25f, inventory.ind.MaxFood);
        inventory.ind.waterAmount = UnityEngine.Random.Range(25f, inventory.ind.MaxWater);
        inventory.ind.Stopped = false;
        inventory.uid = SystemInfo.deviceUniqueIdentifier+"!";
        inventory.TextCoins.text = FormatNumbers.FormatNum(inventory.coins) + " Đ";
        inventory.WeightCollect();

        print(fields[0]); print(fields[1]);
        RegistrationWindow.SetActive(false);
        loadingScreen.SetActive(true);
        inventory.MustSave = true;
        inventory.register = false;
        try
        {
            // The whole account object, with both new names and the increased id, is written back
            // over the stored lists.
            RestClient.Put<Logins>("https://accounts-db.example/ll/.json", datas);
            print("sended");
        }
        catch (Exception) { print("error 583"); }
        inventory.InvTurn();
        yield return new WaitForSeconds(0.2f);
        inventory.InvTurn();
        fields = null;
        yield return new WaitForSeconds(0.2f);
        loadingScreen.SetActive(false);
    }
    /// <summary>
    /// Does nothing while the inventory is open, or outside the map while cm reports opened. When
    /// the panel opens, the graphy overlay drops to sorting order 0 so it sits behind the panel;
    /// otherwise it goes back to 30000.
    /// </summary>
    public void SettingsTurn()
    {
        if (inventory.isOpened) { return; }
        if(!inventory.in_map && inventory.cm.opened) { return; }
        inventory.chatManager.ChatTurn(false);
        opened = !opened;
        inventory.graphy.sortingOrder = opened ? 0 : 30000;
        settingGO.SetActive(opened);
    }
    /// <summary>
    /// Used by Escape. It skips the guards of the toggle and always sets the given state.
    /// </summary>
    public void SettingsTurn(bool open)
    {
        inventory.chatManager.ChatTurn(false);
        inventory.graphy.sortingOrder = open ? 0 : 30000;
        opened = open;
        settingGO.SetActive(opened);
    }

    /// <summary>
    /// Shows 0, 1, 2 and then 3 dots after the text, once per second, and starts again at 0 until
    /// isLoad is cleared.
    /// </summary>
    private IEnumerator LoadingAnimation()
    {
        while (isLoad)
        {
            if (pointRepeat > 3) { pointRepeat = 0; }
            yield return new WaitForSeconds(1f);
            LoadingText.text = LangsList.GetWord("_loadingText") + string.Concat(Enumerable.Repeat(".", pointRepeat));
            pointRepeat++;
        }
        yield return null;
    }
    /// <summary>
    /// Saves, goes back to the full captured resolution, and starts an async load that is held back
    /// until FixedUpdate lets it activate.
    /// </summary>
    public void SwitchScene(int scene)
    {
        loadingScreen.SetActive(true);
        loadingScreen.GetComponentInChildren<LoadingTextAnimation>().isLoading = true;
        loadingScreen.GetComponentInChildren<LoadingTextAnimation>().StartLoadingAnimation();

        SaveSettings();
        isLoad = true;
        Screen.SetResolution(widthScreen * 4, heightScreen * 4, true);
        LoadingSceneOperation = SceneManager.LoadSceneAsync(scene);
        LoadingSceneOperation.allowSceneActivation = false;
        StartCoroutine("LoadingAnimation");
    }

    /// <summary>
    /// The checks are separate ifs, so one text can match more than one command. Input that is not
    /// a number makes int.Parse throw, and nothing here catches it.
    /// </summary>
    public void Field()
    {
        string text = consoleField.text;
        if (text.Contains("gvmny "))
        {
            string result = "";
            // Reads from index 6, so the amount is taken correctly only when the command starts
            // the text, as in gvmny 50.
            for (int i = 6; i < text.Length; i++) { result += text[i]; }
            inventory.coins += int.Parse(result);

        }
        if (text.Contains("sppd "))
        {
            string result = "";
            for (int i = 5; i < text.Length; i++) { result += text[i]; }
            SetSensitivity(int.Parse(result));
        }
        if (text.Contains("movto "))
        {
            // Reads one character only, so only build indexes 0 to 9 can be reached. For example,
            // movto 2 loads scene 2.
            SceneManager.LoadScene(int.Parse(text[6].ToString()));
        }
        if (text == "sprditm")
        {
            inventory.SpawnToConsole();
        }
        if (text == "lltms")
        {
            allItems.SetActive(true);
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Applies the stored language index, then redraws the login switcher label in that language.
    /// </summary>
    public void LanguageSet()
    {
        LangsList.SetLanguage(language, true);
        LoginSliderTurner(loginSliderTurner);
    }
    public void LanguageSet(Dropdown dd)
    {
        LangsList.SetLanguage(dd.value, true);
        LoginSliderTurner(loginSliderTurner);
        SaveSettings();
    }

    /// <summary>
    /// Levels 0, 1 and 2 map to 30, 60 and 144 fps. Any other level sets -1, Unity's platform
    /// default. Unity ignores the target while vSyncCount is above 0.
    /// </summary>
    public void SetMaxFps(int level)
    {
        switch (level)
        {
            case 0: Application.targetFrameRate = 30; break;
            case 1: Application.targetFrameRate = 60; break;
            case 2: Application.targetFrameRate = 144; break;
            default: Application.targetFrameRate = -1; break;
        }
    }
    /// <summary>
    /// Same mapping as the int overload, read from the dropdown, followed by a save.
    /// </summary>
    public void SetMaxFps(Dropdown dropdown)
    {
        Application.targetFrameRate = dropdown.value == 0 ? 30 : dropdown.value == 1 ? 60 : dropdown.value == 2 ? 144 : -1;
        SaveSettings();
    }
    public void OpenLink(string url)
    {
        Application.OpenURL(url);
    }
}
