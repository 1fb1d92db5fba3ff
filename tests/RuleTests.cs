/*
 * Checks the rules the jobs rest on: which loss is reported, rent scaling, escape handling, shop
 * prices, slot payouts, trade endings and work tasks. Each test starts from the main menu that
 * Play loads, and most then open Game. The slot and trade tests steer chance by searching seeds. A
 * helper draws the numbers it expects the game to draw and keeps the first seed that gives the
 * wanted outcome. It then resets to that seed before the game draws, so the game sees the same
 * numbers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on, grouped by the part that keeps them.
/// </summary>
public class RuleTests : Play
{
    // GameManager

    [Fact]
    public void BankruptcyIsShownBeforeBurnout()
    {
        var gm = StartGame();
        // With both losses at once, bankruptcy is the reason shown.
        gm.money = -1;
        gm.stress = 100;
        Do("wait 0.1");
        Assert.Equal("БАНКРОТСТВО", Text("Reason"));
    }

    [Fact]
    public void PhaseRentMultipliersApplyOverTheShopsRentCut()
    {
        var gm = StartGame();
        gm.money = 400;
        // $400 buys the rent cut, which turns rent to -2.
        Do("press Shop", "press Upgrade2");
        Assert.Equal(-2f, gm.rentPerSecond);
        foreach (int goal in new[] { 10000, 50000, 1000000 })
        {
            gm.money = goal + 1;
            Do("wait 0.1", "press Continue");
        }
        // The three phase changes take the -2 to -12, six times over. They scale the rent as it
        // stands rather than reset it.
        Assert.Equal(-12f, gm.rentPerSecond);
    }

    [Fact]
    public void EscapeWithSettingsOpenClosesThemFirst()
    {
        var gm = StartGame();
        // The first escape after opening settings only closes them. A second escape resumes play.
        Do("key escape", "press PauseMenu/Settings", "key escape");
        Assert.True(gm.isPaused);
        Assert.False(Shown("SettingsMenu"));
        Do("key escape");
        Assert.False(gm.isPaused);
    }

    // ShopManager

    [Fact]
    public void PricesGrowByHalfWithHalvesRoundedToEven()
    {
        var gm = StartGame();
        gm.money = 5000;
        Do("press Shop");
        var betting = Get<ShopManager>().bettingManager;
        Assert.Contains("($100)", Text("Upgrade1/Label"));
        // Each purchase multiplies Upgrade1's price and the bet by 1.5 and rounds halves to even.
        // So 112.5 becomes 112 and 337.5 becomes 338.
        foreach (var (cost, bet) in new[] { (150, 75), (225, 112), (338, 168) })
        {
            Do("press Upgrade1");
            Assert.Contains("($" + cost + ")", Text("Upgrade1/Label"));
            Assert.Equal(bet, betting.betAmount);
        }
    }

    // SlotsManager: the first three random numbers of a spin are its reels.

    static void SpinWith(Func<int, int, int, bool> wanted)
    {
        // The loop has no upper bound. It ends at the first seed whose three draws satisfy wanted.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (!wanted(UnityEngine.Random.Range(0, 9), UnityEngine.Random.Range(0, 9), UnityEngine.Random.Range(0, 9))) continue;
            // Resetting to the same seed makes the spin's three reels repeat the draws just
            // checked. A 2.5 s wait covers the last reel stop at 1.8 s and the settle after it.
            UnityEngine.Random.InitState(seed);
            Do("press Spin", "wait 2.5");
            return;
        }
    }

    static GameManager StartSlots()
    {
        var gm = StartGame();
        // With the work game off, no tasks spawn, so no other draws come before the reels. With no
        // rent, money changes only through spins.
        gm.workMiniGame.gameObject.SetActive(false);
        gm.money = 1000;
        gm.rentPerSecond = 0;
        Do("press Slots");
        return gm;
    }

    [Fact]
    public void JackpotPaysTenTimesResetsStressAndAddsAddiction()
    {
        var gm = StartSlots();
        gm.stress = 80;
        SpinWith((a, b, c) => a == b && b == c);
        // A jackpot pays ten times the cost of 10, giving 1000 - 10 + 100. It also clears stress
        // and raises stress per click from 2 to 3.
        Assert.Equal(1000 - 10 + 100, gm.money);
        Assert.Equal(0f, gm.stress);
        Assert.Equal(3f, gm.stressPerClick);
        Assert.Equal("ДЖЕКПОТ! +$100", Text("Info"));
    }

    [Fact]
    public void EveryTenthMatchAddsStressPerClick()
    {
        var gm = StartSlots();
        for (int match = 1; match <= 10; match++)
        {
            Assert.Equal(2f, gm.stressPerClick);
            // Matching outer reels with a different middle reel pay 20, so each match nets 10.
            // Stress per click stays 2 until the tenth match.
            SpinWith((a, b, c) => a == c && b != a);
            Assert.Equal(1000 + match * 10, gm.money);
        }
        Assert.Equal(3f, gm.stressPerClick);
        Assert.Equal("СОВПАДЕНИЕ! +$20", Text("Info"));
    }

    [Fact]
    public void LossPaysNothing()
    {
        var gm = StartSlots();
        SpinWith((a, b, c) => a != b && b != c && a != c);
        // A loss pays nothing, so only the cost comes off: 1000 - 10 = 990.
        Assert.Equal(990f, gm.money);
        Assert.Equal(2f, gm.stressPerClick);
        Assert.Equal("ПРОИГРЫШ...", Text("Info"));
    }

    // BettingManager: with no tasks spawning, a trade's ticks are the only random numbers drawn.

    static BettingManager StartTrade(Func<int[], bool> wanted)
    {
        var gm = StartGame();
        gm.workMiniGame.gameObject.SetActive(false);
        gm.rentPerSecond = 0;
        gm.money = 50;
        Do("press Betting");
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            // Ten ticks are drawn, each from -15 to 24, because the integer Range leaves out its
            // maximum.
            var ticks = Enumerable.Range(0, 10).Select(i => UnityEngine.Random.Range(-15, 25)).ToArray();
            if (!wanted(ticks)) continue;
            UnityEngine.Random.InitState(seed);
            Do("press Bet");
            return Get<BettingManager>();
        }
    }

    /// <summary>
    /// Runs the trade's value up from the stake of 50 and returns true once the value reaches zero
    /// or less. For ticks -15, -15, -15, -10 it goes 35, 20, 5, -5.
    /// </summary>
    static bool Liquidates(int[] ticks)
    {
        int value = 50;
        return ticks.Any(change => (value += change) <= 0);
    }

    [Fact]
    public void TradeLiquidatedAtZeroLosesTheStake()
    {
        var betting = StartTrade(Liquidates);
        Do("wait 5");
        // The whole $50 stake is lost: money stays 0, and home and the bet label come back.
        Assert.Equal(0f, betting.gameManager.money);
        Assert.Equal("ЛИКВИДАЦИЯ!", Text("Chart"));
        Assert.Equal("-$0-", Text("Balance"));
        Assert.True(betting.homeButton.interactable);
        Assert.Equal("СТАВКА ($50)", Text("Bet/Label"));
    }

    [Fact]
    public void TradeIsPaidOnceWhenCashedOutDuringTheLastWait()
    {
        var betting = StartTrade(ticks => !Liquidates(ticks));
        // Money was 0 after the stake and rent is 0, so after cashing out at 4.7 s money equals
        // the payout shown. The extra second checks that the trade does not pay again.
        Do("wait 4.7", "press Bet");
        float money = betting.gameManager.money;
        Assert.Equal(money, int.Parse(Text("Balance").Split('$')[1]));
        Do("wait 1");
        Assert.Equal(money, betting.gameManager.money);
        Assert.Equal("СДЕЛКА ЗАКРЫТА", Text("Chart"));
    }

    [Fact]
    public void TradeEndsInAPayoutAfterFiveSeconds()
    {
        var betting = StartTrade(ticks => !Liquidates(ticks));
        Do("wait 5.1");
        // Left to finish, the trade pays out by itself and money again equals the payout. Stress
        // is expected at 10.
        Assert.Equal(betting.gameManager.money, int.Parse(Text("Balance").Split('$')[1]));
        Assert.Equal(10f, betting.gameManager.stress);
    }

    // WorkMiniGame and WorkTask: one task spawns at 1.5 s, the next not before 11.5 s.

    static (GameManager, GameObject) SpawnTask(float fakeChance, float hardChance)
    {
        var gm = StartGame();
        gm.workMiniGame.timeBetweenTasks = 10;
        // Chances of 0 or 1 make the task's kind certain, and rent 0 keeps money at 50.
        gm.workMiniGame.fakeChance = fakeChance;
        gm.workMiniGame.hardChance = hardChance;
        gm.rentPerSecond = 0;
        gm.money = 50;
        Do("wait 1.6");
        return (gm, gm.workMiniGame.taskButtons.Single(button => button.activeSelf));
    }

    [Fact]
    public void HardTaskPaysFiveTimesOnlyOnItsFifthClick()
    {
        var (gm, task) = SpawnTask(0f, 1f);
        // A hard task's counter starts at 5 and counts down with each click. It pays nothing until
        // the fifth click, which pays 25, five times the usual 5.
        Assert.Equal("5", Text(task.name + "/Counter"));
        for (int click = 1; click < 5; click++) Do("press " + task.name);
        Assert.Equal("1", Text(task.name + "/Counter"));
        Assert.Equal(50f, gm.money);
        Do("press " + task.name);
        Assert.Equal(75f, gm.money);
        Assert.Equal(4f, gm.stress);
    }

    [Fact]
    public void FakeTaskClickAddsTwentyStress()
    {
        var (gm, task) = SpawnTask(1f, 0f);
        Assert.Equal("fake task", task.GetComponent<Image>().sprite.name);
        Do("press " + task.name);
        // A click on a fake task adds 20 stress and pays nothing.
        Assert.Equal(20f, gm.stress);
        Assert.Equal(50f, gm.money);
    }

    [Fact]
    public void MissedTaskAddsItsStressAndAMissedFakeNone()
    {
        var (gm, task) = SpawnTask(0f, 0f);
        // Two seconds outlast a task. A missed real task adds 5 stress and a missed fake adds
        // none.
        Do("wait 2");
        Assert.False(task.activeSelf);
        Assert.Equal(5f, gm.stress);

        (gm, task) = SpawnTask(1f, 0f);
        Do("wait 2");
        Assert.False(task.activeSelf);
        Assert.Equal(0f, gm.stress);
    }

    [Fact]
    public void NoFakeTaskInPhaseOneAndFakesFromPhaseTwoOn()
    {
        var gm = StartGame();
        var work = gm.workMiniGame;
        // Tasks every 0.5 s, no stress for missed ones and $5000 of money keep the game from
        // ending during the twenty-second samples.
        work.timeBetweenTasks = 0.5f;
        work.missedTaskStress = 0;
        gm.money = 5000;
        // Counts over forty half-second waits. A fake that is still up at several samples is
        // counted once for each.
        Func<int> fakesIn20Seconds = () => Enumerable.Range(0, 40).Sum(i =>
        {
            Do("wait 0.5");
            return work.taskButtons.Count(button => button.activeSelf && button.GetComponent<Image>().sprite.name == "fake task");
        });
        Assert.Equal(0, fakesIn20Seconds());
        gm.money = 10001;
        // This moves the game to phase two, where fake tasks may appear.
        Do("wait 0.1", "press Continue");
        // The win panel stopped the lifetimes of the tasks that were up: they wait for their clicks.
        foreach (var button in work.taskButtons.Where(button => button.activeSelf).ToList())
        {
            while (button.activeSelf) Do("press " + button.name, "wait 0.2");
        }
        Assert.True(fakesIn20Seconds() > 0);
    }
}
