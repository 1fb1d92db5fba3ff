/*
 * Builds the menu and game scenes object by object and registers the two builders with
 * SceneManager under the names "MainMenu" and "Game". Each builder first creates the scene's
 * AudioManager and stores it in the static audio field, because every Button made afterwards takes
 * its PlayUIClick listener from that field. Make creates and parents an object, and Label adds a
 * Text, plus a LocalizeText only when fixed texts are given. Control and Button add labelled
 * controls, while Settings and Phone build sub-trees shared by the builders. Panels that start
 * hidden are created active and then switched off by Make.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes in code, as Unity would load them from their scene files: every field a
/// script reads is set and every button wired. Art and sounds are named blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The current scene's AudioManager; replaced at the start of each builder and read by every
    /// Button call, so it must be set before any button is made.
    /// </summary>
    static AudioManager audio;

    public static void Register()
    {
        // The keys are the scene names passed to SceneManager.LoadScene.
        SceneManager.builders["MainMenu"] = MainMenu;
        SceneManager.builders["Game"] = Game;
    }

    static void MainMenu()
    {
        audio = Audio();
        // Every menu panel hangs under this root object, which carries the MainMenuManager.
        var menu = Make("Menu", null).AddComponent<MainMenuManager>();
        var root = menu.transform;
        Label("Title", root, "ГЛАВНОЕ МЕНЮ", "MAIN MENU");

        menu.mainPanel = Make("MainPanel", root);
        var main = menu.mainPanel.transform;
        // Assigned further down. The Play lambda captures the variable rather than its value, so
        // by the time the button is clicked it refers to the TutorialManager.
        TutorialManager tutorial = null;
        Button("Play", main, "ИГРАТЬ", "PLAY", () => { menu.PlayGame(); tutorial.OpenDesc0(); });
        menu.endlessButton = Button("Endless", main, "БЕСКОНЕЧНЫЙ РЕЖИМ", "ENDLESS MODE", menu.PlayEndless).gameObject;
        Button("Settings", main, "НАСТРОЙКИ", "SETTINGS", menu.OpenSettings);
        Button("Credits", main, "АВТОРЫ", "CREDITS", menu.OpenCredits);
        Button("Quit", main, "ВЫХОД", "QUIT", menu.QuitGame);

        // Hidden at start; Play is what leads into it.
        menu.tutorialPanel = Make("TutorialPanel", root, false);
        tutorial = menu.tutorialPanel.AddComponent<TutorialManager>();
        // Parallel to pagesEN: index i holds the same page in both languages.
        string[] pagesRU =
        {
            "Escape ставит игру на паузу и открывает меню.",
            "На экране всплывают задачи: нажимайте на них, пока они не исчезли.",
            "Сверху показаны деньги и стресс.",
            "Аренда каждую секунду съедает деньги. Ниже $0 - банкротство.",
            "Работа платит, но добавляет стресс. Слоты на телефоне снимают его.",
            "При стрессе 100% наступает выгорание.",
            "Ставки и магазин тоже на телефоне. Левый клик поднимает его, правый опускает.",
        };
        string[] pagesEN =
        {
            "Escape pauses the game and opens the menu.",
            "Tasks pop up on the screen: click them before they vanish.",
            "Money and stress are shown at the top.",
            "Rent eats your money every second. Below $0 you go bankrupt.",
            "Work pays but adds stress. The slots on the phone ease it.",
            "At 100% stress you burn out.",
            "Betting and the shop are on the phone too. Left click raises it, right click lowers it.",
        };
        // Page i's Next button calls next[i]. Pages 0 to 5 open the following page, and the last
        // opens the final tutorial choice. This array, both text arrays and the loop below all
        // need exactly seven entries.
        Action[] next = { tutorial.OpenDesc1, tutorial.OpenDesc2, tutorial.OpenDesc3, tutorial.OpenDesc4, tutorial.OpenDesc5, tutorial.OpenDesc6, tutorial.OpenFinalSelectTUTORIAL };
        var pages = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // Only Desc0 starts active, so the tutorial opens on its first page.
            pages[i] = Make("Desc" + i, menu.tutorialPanel.transform, i == 0);
            Label("Text", pages[i].transform, pagesRU[i], pagesEN[i]);
            Button("Next", pages[i].transform, "ДАЛЕЕ", "NEXT", next[i]);
        }
        tutorial.desc0 = pages[0];
        tutorial.desc1 = pages[1];
        tutorial.desc2 = pages[2];
        tutorial.desc3 = pages[3];
        tutorial.desc4 = pages[4];
        tutorial.desc5 = pages[5];
        tutorial.desc6 = pages[6];
        // Skip hangs on the tutorial panel itself rather than on a page, so it is reachable from
        // every page.
        Button("Skip", menu.tutorialPanel.transform, "ПРОПУСТИТЬ", "SKIP", tutorial.OpenFinalSelectSKIP);
        tutorial.finalSelectSKIP = FinalChoice("FinalSelectSkip", menu, "Пропустить обучение?", "Skip the tutorial?");
        tutorial.finalSelectTUTORIAL = FinalChoice("FinalSelectTutorial", menu, "Обучение пройдено. Начинаем?", "Tutorial done. Ready?");

        menu.goalPanel = Make("GoalPanel", root, false);
        Label("Text", menu.goalPanel.transform, "ВЫБЕРИТЕ ЦЕЛЬ", "CHOOSE YOUR GOAL");
        // Each pass of foreach has its own amount, so the buttons Goal5000, Goal10000 and
        // Goal20000 each start the game with their own goal. The same "$" text is used for both
        // languages.
        foreach (int amount in new[] { 5000, 10000, 20000 })
        {
            Button("Goal" + amount, menu.goalPanel.transform, "$" + amount, "$" + amount, () => menu.StartGameWithGoal(amount));
        }

        menu.settingsPanel = Make("SettingsPanel", root, false);
        Settings(menu.settingsPanel.transform, menu.CloseSettings);

        menu.creditsPanel = Make("CreditsPanel", root, false);
        Label("Text", menu.creditsPanel.transform, "Игра о клерке, аренде и стрессе.", "A game about a clerk, rent and stress.");
        Button("Back", menu.creditsPanel.transform, "НАЗАД", "BACK", menu.CloseCredits);
    }

    static GameObject FinalChoice(string name, MainMenuManager menu, string textRU, string textEN)
    {
        // Both final choices are hidden children of the tutorial panel. From either one the player
        // goes on to goal selection or back to the menu.
        var panel = Make(name, menu.tutorialPanel.transform, false);
        Label("Text", panel.transform, textRU, textEN);
        Button("ToGoals", panel.transform, "К ВЫБОРУ ЦЕЛИ", "CHOOSE A GOAL", menu.NextToGoalSelection);
        Button("ToMenu", panel.transform, "В МЕНЮ", "TO MENU", menu.CloseTutorial);
        return panel;
    }

    static void Game()
    {
        // Must come first: Phone puts a filter on audio.musicSource, and every Button reads audio.
        audio = Audio();
        var camera = Make("Main Camera", null);
        camera.transform.position = new Vector3(0, 1.6f, -2f);
        camera.AddComponent<Camera>();
        var sway = camera.AddComponent<CameraSway>();

        var gm = Make("GameManager", null).AddComponent<GameManager>();
        var work = Make("WorkMiniGame", null).AddComponent<WorkMiniGame>();
        // Wired both ways: gm reaches the mini-game through workMiniGame, and the sway and the
        // mini-game reach back through gameManager.
        sway.gameManager = gm;
        gm.workMiniGame = work;
        work.gameManager = gm;

        gm.mainPanel = Make("MainPanel", null);
        var main = gm.mainPanel.transform;
        // No texts are given, so these labels get no LocalizeText and show whatever the scripts
        // write into them.
        gm.moneyText = Label("Money", main, null, null);
        gm.stressText = Label("Stress", main, null, null);
        work.taskButtons = new List<GameObject>();
        // Four buttons, Task1 to Task4. Passing null to Button leaves the task listener to be
        // added once WorkTask exists, so a click plays the UI sound first and then calls
        // OnTaskClicked.
        for (int i = 1; i <= 4; i++)
        {
            var button = Button("Task" + i, main, null, null, null);
            var task = button.gameObject.AddComponent<WorkTask>();
            button.onClick.AddListener(task.OnTaskClicked);
            task.gameManager = gm;
            // The placeholder sprites differ only by name.
            task.normalSprite = new Sprite { name = "task" };
            task.fakeSprite = new Sprite { name = "fake task" };
            task.hardSprite = new Sprite { name = "hard task" };
            task.counterText = Label("Counter", button.transform, null, null);
            // Tasks start hidden and are reached through work.taskButtons.
            button.gameObject.SetActive(false);
            work.taskButtons.Add(button.gameObject);
        }

        Phone(gm);

        gm.pauseMenu = Make("PauseMenu", null, false);
        var pause = gm.pauseMenu.transform;
        Label("Title", pause, "ПАУЗА", "PAUSED");
        Button("Resume", pause, "ПРОДОЛЖИТЬ", "RESUME", gm.ResumeGame);
        Button("Settings", pause, "НАСТРОЙКИ", "SETTINGS", gm.OpenSettings);
        Button("Menu", pause, "ГЛАВНОЕ МЕНЮ", "MAIN MENU", gm.GoToMainMenu);
        // A child of the pause menu, so it can only be active in hierarchy while the pause menu is
        // shown.
        gm.settingsMenu = Make("SettingsMenu", pause, false);
        Settings(gm.settingsMenu.transform, gm.CloseSettings);

        gm.gameOverPanel = Make("GameOverPanel", null, false);
        gm.gameOverReasonText = Label("Reason", gm.gameOverPanel.transform, null, null);
        Button("Restart", gm.gameOverPanel.transform, "ЗАНОВО", "RESTART", gm.RestartGame);
        Button("Menu", gm.gameOverPanel.transform, "ГЛАВНОЕ МЕНЮ", "MAIN MENU", gm.GoToMainMenu);

        gm.winPanel = Make("WinPanel", null, false);
        gm.winAmountText = Label("Text", gm.winPanel.transform, null, null);
        // Continue gets no text from Button, so its Label child is made here and kept as
        // continueButtonText. Because texts are given, that label also gets a LocalizeText.
        var next = Button("Continue", gm.winPanel.transform, null, null, gm.ContinueToNextPhase);
        gm.continueButtonText = Label("Label", next.transform, "ПРОДОЛЖИТЬ", "CONTINUE");
        Button("Menu", gm.winPanel.transform, "ГЛАВНОЕ МЕНЮ", "MAIN MENU", gm.GoToMainMenu);
    }

    // The phone lies on the table; its collider covers x 1500..1800, y 100..600 of the screen.
    static void Phone(GameManager gm)
    {
        // Two empty anchors give the controller its table pose, tilted 80 degrees about x, and its
        // face pose.
        var table = Make("PhoneTablePos", null).transform;
        table.position = new Vector3(0.5f, 0.8f, 0f);
        table.rotation = Quaternion.Euler(80, 0, 0);
        var face = Make("PhoneFacePos", null).transform;
        face.position = new Vector3(0f, 1.5f, -1.5f);

        gm.phoneObject = Make("Phone", null);
        var controller = gm.phoneObject.AddComponent<PhoneController>();
        controller.tablePos = table;
        controller.facePos = face;
        // The low-pass filter goes on this scene's music source, which Audio() has already
        // created; its starting cutoff is 1500.
        controller.audioFilter = audio.musicSource.gameObject.AddComponent<AudioLowPassFilter>();
        controller.audioFilter.cutoffFrequency = 1500f;
        // The phone starts at the table pose.
        gm.phoneObject.transform.position = table.position;
        gm.phoneObject.transform.rotation = table.rotation;
        // A screen-space rectangle in pixels, 300 wide and 500 high.
        var screen = gm.phoneObject.AddComponent<Collider>();
        screen.min = new Vector2(1500, 100);
        screen.max = new Vector2(1800, 600);

        var os = gm.phoneObject.AddComponent<PhoneOS>();
        var phone = gm.phoneObject.transform;
        os.homeScreen = Make("HomeScreen", phone);
        Button("Slots", os.homeScreen.transform, "СЛОТЫ", "SLOTS", os.OpenSlots);
        Button("Betting", os.homeScreen.transform, "СТАВКИ", "BETTING", os.OpenBetting);
        Button("Shop", os.homeScreen.transform, "МАГАЗИН", "SHOP", os.OpenShop);

        os.slotsApp = Make("SlotsApp", phone);
        // One SlotsManager is shared by gm and by the shop.
        var slots = gm.slotsManager = os.slotsApp.AddComponent<SlotsManager>();
        var app = os.slotsApp.transform;
        slots.gameManager = gm;
        slots.slotsText = new[] { Label("Reel1", app, null, null), Label("Reel2", app, null, null), Label("Reel3", app, null, null) };
        slots.infoText = Label("Info", app, null, null);
        // Spin gets no text from Button; its Label child is made next without a LocalizeText and
        // kept as spinButtonText for the slots script.
        slots.spinButton = Button("Spin", app, null, null, slots.Spin);
        slots.spinButtonText = Label("Label", slots.spinButton.transform, null, null);
        slots.homeButton = Button("Home", app, "ДОМОЙ", "HOME", os.GoToHome);

        os.bettingApp = Make("BettingApp", phone);
        var betting = os.bettingApp.AddComponent<BettingManager>();
        app = os.bettingApp.transform;
        betting.gameManager = gm;
        betting.balanceText = Label("Balance", app, null, null);
        betting.chartText = Label("Chart", app, null, null);
        betting.betButton = Button("Bet", app, null, null, betting.OnBetButtonPressed);
        betting.betButtonText = Label("Label", betting.betButton.transform, null, null);
        betting.homeButton = Button("Home", app, "ДОМОЙ", "HOME", os.GoToHome);

        os.shopApp = Make("ShopApp", phone);
        var shop = os.shopApp.AddComponent<ShopManager>();
        app = os.shopApp.transform;
        shop.gameManager = gm;
        shop.slotsManager = slots;
        shop.bettingManager = betting;
        // Each upgrade button gets a Label with no texts, so the shop script writes it and no
        // LocalizeText is attached.
        shop.upg1Text = Label("Label", Button("Upgrade1", app, null, null, shop.BuyUpgrade1).transform, null, null);
        shop.upg2Text = Label("Label", Button("Upgrade2", app, null, null, shop.BuyUpgrade2).transform, null, null);
        shop.upg3Text = Label("Label", Button("Upgrade3", app, null, null, shop.BuyUpgrade3).transform, null, null);
        shop.upg4Text = Label("Label", Button("Upgrade4", app, null, null, shop.BuyUpgrade4).transform, null, null);
        Button("Home", app, "ДОМОЙ", "HOME", os.GoToHome);
    }

    // The controls sit on the panel; the manager on an object always active, so the saved settings
    // apply as the scene starts.
    static void Settings(Transform panel, Action back)
    {
        // MainMenu and Game each call Settings once, so each scene gets one SettingsManager at its
        // root.
        var settings = Make("SettingsManager", null).AddComponent<SettingsManager>();
        settings.volumeSlider = Control<Slider>("Volume", panel, "ГРОМКОСТЬ", "VOLUME");
        settings.volumeSlider.onValueChanged.AddListener(settings.SetVolume);

        settings.qualityDropdown = Control<Dropdown>("Quality", panel, "КАЧЕСТВО", "QUALITY");
        var localize = settings.qualityDropdown.gameObject.AddComponent<LocalizeDropdown>();
        localize.optionsRU = new List<string> { "Низкое", "Среднее", "Высокое" };
        localize.optionsEN = new List<string> { "Low", "Medium", "High" };
        // The dropdown starts with the Russian names. LocalizeDropdown keeps both lists index for
        // index: 0 Low, 1 Medium, 2 High.
        settings.qualityDropdown.AddOptions(localize.optionsRU);
        settings.qualityDropdown.onValueChanged.AddListener(settings.SetQuality);

        settings.fullscreenToggle = Control<Toggle>("Fullscreen", panel, "ПОЛНЫЙ ЭКРАН", "FULLSCREEN");
        settings.fullscreenToggle.onValueChanged.AddListener(settings.SetFullscreen);

        settings.languageDropdown = Control<Dropdown>("Language", panel, "ЯЗЫК", "LANGUAGE");
        // Index 0 is Russian and 1 is English, the value that SetLanguage receives.
        settings.languageDropdown.AddOptions(new List<string> { "Русский", "English" });
        settings.languageDropdown.onValueChanged.AddListener(settings.SetLanguage);

        // The caller supplies what Back does: CloseSettings of the menu or of the game.
        Button("Back", panel, "НАЗАД", "BACK", back);
    }

    // One AudioManager a scene: two sources and a placeholder clip for each clip field.
    static AudioManager Audio()
    {
        var manager = Make("AudioManager", null).AddComponent<AudioManager>();
        manager.sfxSource = Make("SFX", manager.transform).AddComponent<AudioSource>();
        manager.musicSource = Make("Music", manager.transform).AddComponent<AudioSource>();
        // GetFields() with no flags returns only public fields, so a non-public AudioClip field
        // stays null. Each public AudioClip field gets a clip named after that field.
        foreach (var field in typeof(AudioManager).GetFields())
        {
            if (field.FieldType == typeof(AudioClip)) field.SetValue(manager, new AudioClip { name = field.Name });
        }
        return manager;
    }

    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent makes the object a scene root.
        go.transform.SetParent(parent);
        // Hidden objects are created active and then switched off here.
        go.SetActive(active);
        return go;
    }

    // A fixed label carries a LocalizeText; a label the scripts write (no texts given) does not.
    static Text Label(string name, Transform parent, string textRU, string textEN)
    {
        var text = Make(name, parent).AddComponent<Text>();
        // A null Russian text marks a label the scripts write: no LocalizeText is added and textEN
        // is ignored.
        if (textRU == null) return text;
        var localize = text.gameObject.AddComponent<LocalizeText>();
        localize.textRU = textRU;
        localize.textEN = textEN;
        return text;
    }

    // A settings control with its label.
    static T Control<T>(string name, Transform parent, string textRU, string textEN) where T : Component, new()
    {
        var go = Make(name, parent);
        Label("Label", go.transform, textRU, textEN);
        // The component sits on the named object and its label on a child, so "set Volume 0.5"
        // finds the slider by the control's name.
        return go.AddComponent<T>();
    }

    // Every button also plays the UI click.
    static Button Button(string name, Transform parent, string textRU, string textEN, Action onClick)
    {
        var go = Make(name, parent);
        // Every button gets an Image; an Image with no sprite prints nothing extra in show.
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // Added before the caller's listener, so the click sound plays first. It is read from
        // audio at this point, so the field must already hold this scene's AudioManager.
        button.onClick.AddListener(audio.PlayUIClick);
        if (onClick != null) button.onClick.AddListener(onClick);
        if (textRU != null) Label("Label", go.transform, textRU, textEN);
        return button;
    }
}
