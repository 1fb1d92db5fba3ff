/*
 * Plays the game through the main menu, tutorial, goal choice, phone apps, shop, pause, game over
 * and phase changes. Each test starts from the freshly loaded main menu that Play sets up. It then
 * sends typed commands such as press, wait, mouse, click and key, and reads which objects are
 * shown, their Text, PlayerPrefs and fields of the game's managers. Several expected figures
 * follow from the starting state: $50 of money, a $10000 target when Game is loaded directly, a
 * task click worth 5 and a spin cost of 10.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, in the order of JOBS.md.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void MenuShowsEndlessButtonOnlyOnceTheGameIsBeaten()
    {
        Assert.True(Shown("MainPanel/Play"));
        Assert.False(Shown("Endless"));
        PlayerPrefs.SetInt("GameBeaten", 1);
        // Setting the pref alone does not show Endless. The menu has to be loaded again before it
        // reads GameBeaten.
        Load("MainMenu");
        Assert.True(Shown("Endless"));
    }

    [Fact]
    public void TutorialShowsOnePanelAtATime()
    {
        string[] panels = { "Desc0", "Desc1", "Desc2", "Desc3", "Desc4", "Desc5", "Desc6", "FinalSelectTutorial", "FinalSelectSkip" };
        // The key is set to 1 first so the assert below can tell that Play wrote 0. Had the key
        // been left at 1 or deleted, GetInt with a default of 1 would return 1.
        PlayerPrefs.SetInt("StartEndless", 1);
        Do("press Play");
        Assert.Equal(0, PlayerPrefs.GetInt("StartEndless", 1));
        Assert.False(Shown("MainPanel"));
        // There are eight pages, Desc0 to Desc6 and FinalSelectTutorial, and each must be the only
        // panel shown. Next is pressed on the first seven only.
        for (int page = 0; page < 8; page++)
        {
            Assert.Equal(new[] { panels[page] }, panels.Where(Shown));
            if (page < 7) Do("press Desc" + page + "/Next");
        }
        // Skip, pressed from the last tutorial page, jumps to the skip ending, and that ending
        // leads back to the menu with the tutorial closed.
        Do("press Skip");
        Assert.Equal(new[] { "FinalSelectSkip" }, panels.Where(Shown));
        Do("press FinalSelectSkip/ToMenu");
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("TutorialPanel"));
    }

    [Fact]
    public void ChosenGoalIsPhaseOnesTarget()
    {
        Do("press Play", "press Skip", "press ToGoals");
        Assert.True(Shown("GoalPanel"));
        Assert.False(Shown("TutorialPanel"));
        // The goal button loads Game with 5000 as phase one's target. Money just above it brings
        // up the win panel after one short wait.
        Do("press Goal5000");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal("$50 / $5000", Text("Money"));
        Get<GameManager>().money = 5001;
        Do("wait 0.1");
        Assert.True(Shown("WinPanel"));
    }

    [Fact]
    public void EndlessModeStartsInPhaseFour()
    {
        PlayerPrefs.SetInt("GameBeaten", 1);
        Load("MainMenu");
        // A direct endless start shows no target in the money text and uses the phase-four values:
        // rent 9 per second and a fake-task chance of 0.4.
        Do("press Endless");
        var gm = Get<GameManager>();
        Assert.Equal("$50", Text("Money"));
        Assert.Equal(9f, gm.rentPerSecond);
        Assert.Equal(0.4f, gm.workMiniGame.fakeChance);
    }

    [Fact]
    public void CreditsOpenAndCloseAndQuitSavesPrefs()
    {
        Do("press Credits");
        Assert.True(Shown("CreditsPanel"));
        Assert.False(Shown("MainPanel"));
        Do("press Back");
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("CreditsPanel"));

        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed again because Application.quitting is a static event and would
        // otherwise stay attached for later tests.
        Application.quitting += onQuit;
        PlayerPrefs.SetInt("GameBeaten", 1);
        Do("press Quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
        // Quit saves before it raises quitting, so the file already holds the pref that was set
        // just before pressing Quit.
        Assert.Contains("GameBeaten=1", File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void SettingsApplyAndLoadOnTheNextStart()
    {
        Do("press Settings", "set Volume 0.3", "set Quality 0", "set Fullscreen off");
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);

        // The engine values are put back to their defaults by hand. The asserts after the reload
        // can then pass only if the menu applies the saved settings on load and shows them in its
        // controls.
        AudioListener.volume = 1f;
        QualitySettings.SetQualityLevel(2);
        Screen.fullScreen = true;
        Load("MainMenu");
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);
        var settings = Get<SettingsManager>();
        Assert.Equal(0.3f, settings.volumeSlider.value);
        Assert.Equal(0, settings.qualityDropdown.value);
        Assert.False(settings.fullscreenToggle.isOn);
    }

    [Fact]
    public void LanguageSwitchesEveryTextAtOnce()
    {
        // Russian is the default language. Choosing 1 must change texts already on screen, the
        // quality dropdown's captions, and the texts of later screens and of the Game scene.
        Assert.Equal("ГЛАВНОЕ МЕНЮ", Text("Title"));
        Do("press Settings", "set Language 1");
        Assert.Equal("MAIN MENU", Text("Title"));
        Assert.Equal("BACK", Text("SettingsPanel/Back/Label"));
        var quality = Get<SettingsManager>().qualityDropdown;
        Assert.Equal("High", quality.options[quality.value].text);
        Do("press Back", "press Play");
        Assert.Equal("NEXT", Text("Desc0/Next/Label"));
        StartGame();
        Assert.Equal("STRESS: 0%", Text("Stress"));
    }

    [Fact]
    public void HudDrainsRentAndRelievesStress()
    {
        var gm = StartGame();
        gm.stress = 10;
        gm.stressReliefPerSecond = 2;
        Do("wait 1");
        // One second of rent takes $50 down to 46.95, which the HUD shows rounded as $47. Stress
        // 10 less a relief of 2 shows as 8%.
        Assert.Equal(46.95f, gm.money, 0.01f);
        Assert.Equal("$47 / $10000", Text("Money"));
        Assert.Equal("СТРЕСС: 8%", Text("Stress"));
    }

    [Fact]
    public void TasksPopUpAndPayWhenClicked()
    {
        var gm = StartGame();
        // With hard tasks off, the task that appears at 1.5 s is a plain one-click task.
        gm.workMiniGame.hardChance = 0f;
        Do("wait 1.6");
        var task = gm.workMiniGame.taskButtons.Single(button => button.activeSelf);
        Assert.Equal("task", task.GetComponent<Image>().sprite.name);
        float money = gm.money;
        Do("press " + task.name);
        // The expected change is the task's pay of 5 less 0.05 of rent. One paid click adds 2
        // stress.
        Assert.Equal(money + 5f - 0.05f, gm.money, 0.001f);
        Assert.Equal(2f, gm.stress);
        // A second click before it hides does not pay again.
        Do("press " + task.name);
        Assert.Equal(2f, gm.stress);
        // A finished task hides within 0.2 s.
        Do("wait 0.2");
        Assert.False(task.activeSelf);
    }

    [Fact]
    public void PhoneRisesOnLeftClickOverItAndLowersOnRightClick()
    {
        StartGame();
        var phone = Get<PhoneController>();
        // A click at (100, 100) misses the phone's collider, so the sound stays muffled at a 1500
        // Hz cutoff. A click at (1650, 350) is over the phone: it raises the phone to y 1.5 and
        // opens the filter to about 22000 Hz.
        Do("mouse 100 100", "click left", "wait 1");
        Assert.Equal(1500f, phone.audioFilter.cutoffFrequency);
        Do("mouse 1650 350", "click left", "wait 1");
        Assert.Equal(22000f, phone.audioFilter.cutoffFrequency, 10f);
        Assert.Equal(1.5f, phone.transform.position.y, 0.01f);
        // This right click comes between two escapes, so it lands while the game is paused and
        // must not lower the phone.
        Do("key escape", "click right", "key escape", "wait 1");
        Assert.Equal(22000f, phone.audioFilter.cutoffFrequency, 10f);
        Do("click right", "wait 1");
        Assert.Equal(1500f, phone.audioFilter.cutoffFrequency, 10f);
        Assert.Equal(0.8f, phone.transform.position.y, 0.01f);
    }

    [Fact]
    public void PhoneHomeOpensEachAppWithAWayHome()
    {
        StartGame();
        // Each app's Home button brings back HomeScreen, so every app in the loop opens from the
        // home screen.
        foreach (var (button, app) in new[] { ("Slots", "SlotsApp"), ("Betting", "BettingApp"), ("Shop", "ShopApp") })
        {
            Do("press " + button);
            Assert.True(Shown(app));
            Assert.False(Shown("HomeScreen"));
            Do("press " + app + "/Home");
            Assert.True(Shown("HomeScreen"));
            Assert.False(Shown(app));
        }
    }

    [Fact]
    public void SlotsSpinRelievesStressStopsReelsOneByOneAndSettles()
    {
        var gm = StartGame();
        var slots = gm.slotsManager;
        gm.stress = 30;
        Do("press Slots");
        float money = gm.money;
        // The spin costs 10, and 0.05 of rent also drains. Stress is expected to go from 30 to 15.
        // While the reels run, the spin and home buttons are locked, so a second press finds no
        // active button.
        Do("press Spin");
        Assert.Equal(15f, gm.stress);
        Assert.Equal(money - 10f - 0.05f, gm.money, 0.001f);
        Assert.False(slots.spinButton.interactable);
        Assert.False(slots.homeButton.interactable);
        Assert.Contains("no such active button", Output("press Spin"));
        // A reel that stops plays the click: one by 0.6 s, two by 1.2 s, three by 1.8 s.
        var stops = new[] { Output("wait 0.65"), Output("wait 0.6"), Output("wait 0.6") };
        Assert.Equal(new[] { 1, 1, 1 }, stops.Select(o => o.Split("sound: uiClick").Length - 1));
        // Half a second after the third stop the spin settles and both buttons unlock. The
        // result's first word must be one of the three outcomes, because the reels here are
        // random.
        Do("wait 0.5");
        Assert.True(slots.spinButton.interactable);
        Assert.True(slots.homeButton.interactable);
        Assert.Contains(Text("Info").Split(' ')[0], new[] { "ДЖЕКПОТ!", "СОВПАДЕНИЕ!", "ПРОИГРЫШ..." });

        // $5 is below the spin cost of 10, so the spin is refused with a message and the spin
        // button stays usable.
        gm.money = 5;
        Do("press Spin");
        Assert.Equal("НЕТ ДЕНЕГ", Text("Info"));
        Assert.True(slots.spinButton.interactable);
    }

    [Fact]
    public void BettingTicksThenCashesOut()
    {
        var gm = StartGame();
        gm.money = 100;
        Do("press Betting", "press Bet");
        var betting = Get<BettingManager>();
        // While a trade runs, the bet button turns into the cash-out button and home is locked.
        Assert.Equal("<color=green>ВЫВЕСТИ</color>", Text("Bet/Label"));
        Assert.False(betting.homeButton.interactable);
        // Ten ticks span a five-second trade (see RuleTests). After 0.6 s the Chart text is
        // expected to be two characters long and stress to be 2.
        Do("wait 0.6");
        Assert.Equal(2, Text("Chart").Length);
        Assert.Equal(2f, gm.stress);
        float money = gm.money;
        Do("press Bet");
        Assert.Equal("СДЕЛКА ЗАКРЫТА", Text("Chart"));
        // The payout is the number after '$' in Balance. It must be added to money, less 0.05 of
        // rent.
        int payout = int.Parse(Text("Balance").Split('$')[1]);
        Assert.Equal(money + payout - 0.05f, gm.money, 0.001f);
        Assert.True(betting.homeButton.interactable);
        Assert.Equal("СТАВКА ($50)", Text("Bet/Label"));

        // A new bet within the closed trade's tick wait ticks alone.
        Do("press Bet", "wait 0.4");
        Assert.Equal(1, Text("Chart").Length);
        Assert.Equal(3f, gm.stress);
        Do("press Bet");

        // $10 cannot cover the $50 stake, so the bet is refused.
        gm.money = 10;
        Do("press Bet");
        Assert.Equal("НЕТ ДЕНЕГ!", Text("Balance"));
    }

    [Fact]
    public void ShopUpgradesEachRaiseTheirPriceAndTheCasinos()
    {
        var gm = StartGame();
        gm.money = 5000;
        Do("press Shop", "press Upgrade1", "press Upgrade2", "press Upgrade3", "press Upgrade4");
        Assert.Equal(15f, gm.moneyPerClick);
        Assert.Equal(-2f, gm.rentPerSecond);
        Assert.Equal(1.5f, gm.slotsManager.spinSpeedMultiplier);
        Assert.Equal(1f, gm.stressReliefPerSecond);
        // One purchase raises Upgrade1's price from $100 to $150 and Upgrade4's to $2250.
        Assert.Equal("ОПЫТ ($150)\n +Доход за клик", Text("Upgrade1/Label"));
        Assert.Equal("АНТИСТРЕСС ($2250)\n -Стресс в секунду", Text("Upgrade4/Label"));
        // Each of the four purchases also raises the casino costs by half, rounding halves to
        // even. The spin goes 10, 15, 22, 33, 50 and the bet goes 50, 75, 112, 168, 252.
        Assert.Equal(50, gm.slotsManager.spinCost);
        Assert.Equal(252, Get<ShopManager>().bettingManager.betAmount);
    }

    [Fact]
    public void EscapePausesAndResumesWithSettingsInThePauseMenu()
    {
        var gm = StartGame();
        Do("key escape");
        Assert.True(gm.isPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PauseMenu"));
        float money = gm.money;
        // A time scale of 0 makes this one-second wait leave money unchanged.
        Do("wait 1");
        Assert.Equal(money, gm.money);
        // Settings opened from the pause menu close back to the pause menu, which stays open until
        // escape resumes play.
        Do("press PauseMenu/Settings");
        Assert.True(Shown("SettingsMenu"));
        Do("press SettingsMenu/Back");
        Assert.False(Shown("SettingsMenu"));
        Assert.True(Shown("PauseMenu"));
        Do("key escape");
        Assert.False(gm.isPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("PauseMenu"));
    }

    [Fact]
    public void GameOverOnBankruptcyOrBurnoutThenRestartOrMenu()
    {
        var gm = StartGame();
        // Money below zero ends the game on the next frame, hides the menu and the phone, and
        // stops time.
        gm.money = -1;
        Do("wait 0.1");
        Assert.Equal("БАНКРОТСТВО", Text("Reason"));
        Assert.False(Shown("MainPanel"));
        Assert.False(Shown("Phone"));
        Assert.Equal(0f, Time.timeScale);

        // Restart builds a new Game scene with a new GameManager and time running again. In that
        // new scene, full stress ends the game as burnout.
        Do("press Restart");
        var again = Get<GameManager>();
        Assert.NotSame(gm, again);
        Assert.Equal(1f, Time.timeScale);
        again.stress = 100;
        Do("wait 0.1");
        Assert.Equal("ВЫГОРАНИЕ", Text("Reason"));
        Do("press GameOverPanel/Menu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PhasesLeadThroughTheEndingIntoEndlessMode()
    {
        var gm = StartGame();
        // Money just above each target brings up the win panel. Continue then moves to the next
        // phase, which has a larger target.
        gm.money = 10001;
        Do("wait 0.1");
        Assert.Equal("ЦЕЛЬ ДОСТИГНУТА!\nЗАБРАТЬ ДЕНЬГИ ИЛИ РИСКНУТЬ?", Text("WinPanel/Text"));
        Do("press Continue");
        Assert.EndsWith("/ $50000", Text("Money"));
        Assert.Equal(0.15f, gm.workMiniGame.fakeChance);

        gm.money = 50001;
        Do("wait 0.1", "press Continue");
        Assert.EndsWith("/ $1000000", Text("Money"));
        Assert.Equal(6f, gm.rentPerSecond);
        // Reaching phase three does not mark the game beaten. Only the million does, and it sets
        // the pref before Continue is pressed.
        Assert.Equal(0, PlayerPrefs.GetInt("GameBeaten", 0));

        gm.money = 1000001;
        Do("wait 0.1");
        Assert.StartsWith("ПОЗДРАВЛЯЮ С МИЛЛИОНОМ!", Text("WinPanel/Text"));
        Assert.Equal("БЕСКОНЕЧНЫЙ РЕЖИМ", Text("Continue/Label"));
        Assert.Equal(1, PlayerPrefs.GetInt("GameBeaten", 0));
        // Continue on the ending starts endless mode in the same scene: the money text loses its
        // target and rent becomes 18.
        Do("press Continue");
        Assert.DoesNotContain("/", Text("Money"));
        Assert.Equal(18f, gm.rentPerSecond);

        // Back on the menu, the Endless button shows because GameBeaten is now set.
        Do("key escape", "press PauseMenu/Menu");
        Assert.True(Shown("Endless"));
    }

    [Fact]
    public void CameraTiltsTowardThePointerAndShakesUnderStress()
    {
        var gm = StartGame();
        var camera = Camera.main.transform;
        var start = camera.position;
        // With the pointer at the right edge, the camera's y rotation is expected to be positive.
        // At the top edge its x rotation is expected to be negative.
        Do("mouse 1920 540", "wait 1");
        Assert.True(camera.rotation.y > 0.01f);
        Do("mouse 960 1080", "wait 1");
        Assert.True(camera.rotation.x < -0.01f);
        // Stress 80 moves the camera off its start. At 40 the camera must be back exactly at the
        // start, so the shake leaves no lasting offset.
        gm.stress = 80;
        Do("wait 0.1");
        Assert.NotEqual(start, camera.position);
        gm.stress = 40;
        Do("wait 0.1");
        Assert.Equal(start, camera.position);
    }

    [Fact]
    public void EachSceneHasOneAudioManagerAndButtonsClick()
    {
        // Each scene has its own AudioManager. The menu's instance is the one
        // AudioManager.instance names, and loading Game replaces it.
        var menuAudio = AudioManager.instance;
        Assert.Same(Get<AudioManager>(), menuAudio);
        Assert.Contains("sound: uiClick", Output("press Credits"));
        StartGame();
        Assert.NotSame(menuAudio, AudioManager.instance);
        Assert.Same(Get<AudioManager>(), AudioManager.instance);
        Assert.Contains("sound: uiClick", Output("press Slots"));
    }
}
