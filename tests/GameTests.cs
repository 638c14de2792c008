/*
 * Plays the game end to end by sending text commands (click, drag, type, wait, switch) to
 * Host.Run, then checks the scene through GameObject.Find and the lines the game writes to the
 * console. The constructor clears static state held in Engine, IAPScript and the GameData
 * singleton, then captures console output before Host.Open so startup lines are recorded. The
 * helpers build on each other: PathOf turns scene objects into paths for drag commands, SolveBoard
 * uses it to fill a puzzle, and PlayThreeBoards and VisitHome chain whole play sessions that the
 * tests start from.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game from the Start scene through the example's host, as a player would.
public class GameTests
{
    /// <summary>
    /// Each test gets a fresh writer because xUnit creates a new instance per test; Count and
    /// Logged read only what reaches Console.Out.
    /// </summary>
    StringWriter log = new StringWriter();

    public GameTests()
    {
        Engine.Reset();
        IAPScript.paid = false;
        IAPScript.switches.Clear();
        // Sets the private static _instance to null so GameData.Instance holds none of the
        // previous test's coins or choices; if the field name stops matching, GetField returns
        // null and the SetValue call throws.
        typeof(GameData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Invariant culture makes the home screen use its English labels; the Chinese test sets
        // zh-CN before it reopens home.
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        // Must come before Host.Open, since the first test expects the music and ad lines written
        // at startup.
        Console.SetOut(log);
        Host.Open();
    }

    static GameObject Find(string path) { return GameObject.Find(path); }
    static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }
    static string SpriteOf(Transform t) { return t.GetComponent<Image>().sprite.name; }
    /// <summary>
    /// Trims the end so lines ending in "\r\n" still match, and compares whole lines, so "ad:
    /// native icon" is not counted as "ad: native icon icon".
    /// </summary>
    int Count(string line) { return log.ToString().Split('\n').Count(l => l.TrimEnd() == line); }
    bool Logged(string text) { return log.ToString().Contains(text); }

    static void Play(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    static Transform Board()
    {
        // The puzzle prefab is instantiated as the first child of Canvas/main, for example
        // Game5x5(Clone).
        return Find("Canvas/main").transform.GetChild(0);
    }

    static string PathOf(Transform t)
    {
        // Builds the full slash path from the root, such as Canvas/main/Game5x5(Clone)/drags/2,
        // which is the form drag commands take.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // Drags to each empty cell the food that belongs there.
    static void SolveBoard()
    {
        // A cell whose main child is inactive is empty but its hidden sprite still names the
        // answer; ToArray takes the list before any drag changes activeSelf.
        foreach (Transform cell in Board().Find("board").Cast<Transform>().Where(c => !c.Find("main").gameObject.activeSelf).ToArray())
        {
            // First throws if no draggable food shares the cell's sprite name.
            Transform food = Board().Find("drags").Cast<Transform>().First(d => SpriteOf(d.Find("main")) == SpriteOf(cell.Find("main")));
            Play("drag " + PathOf(food) + " " + PathOf(cell));
        }
    }

    static void PlayThreeBoards()
    {
        // The wait covers the shop intro so the choose button exists before it is clicked.
        Play("click Canvas/btn_easy", "wait 2.5", "click Canvas/btn/btn_choose");
        for (int i = 0; i < 3; i++)
        {
            // Gives the board time to come in, and the 5.5 second wait below covers the pause
            // before the next board.
            Play("wait 1.5");
            SolveBoard();
            Play("wait 5.5");
        }
    }

    static void VisitHome(int times)
    {
        // Each round trip through a shop and back counts as one more return home for the rate
        // prompt.
        for (int i = 0; i < times; i++) Play("click Canvas/btn_easy", "click Canvas/btn_quit");
    }

    static void PassGate(bool rightAnswer)
    {
        // Keeps only words made entirely of digits, so for a question "3 + 4 = ?" terms is [3, 4];
        // a number joined to punctuation, like "4?", is dropped.
        int[] terms = TextOf("Canvas/ParentalGate/txt_question").Split(' ').Where(w => w.All(char.IsDigit)).Select(int.Parse).ToArray();
        // Typing the sum plus one gives a wrong answer, 8 instead of 7 in that example.
        Play("type Canvas/ParentalGate/InputField " + (terms.Sum() + (rightAnswer ? 0 : 1)), "click Canvas/ParentalGate/btn_confirm");
    }

    [Fact]
    public void HomeOpensWithItsLabelsLogoMusicAndAdsAndRestartsTheLogoEverySixSeconds()
    {
        Assert.Equal("easy", TextOf("Canvas/btn_easy/txt"));
        Assert.Equal("Rate Us", TextOf("Canvas/btn_evalute/txt_evalute"));
        Assert.Equal("logo_en", SpriteOf(Find("Canvas/sign").transform));
        Assert.True(Logged("sound: bgm_ui (loop)") && Logged("ad: banner main") && Logged("ad: native icon"));
        // The restart falls between 5.5 and 6.1 seconds, which brackets a six second period.
        Play("wait 5.5");
        Assert.False(Logged("sign: animation restarts"));
        Play("wait 0.6");
        Assert.True(Logged("sign: animation restarts"));
    }

    [Fact]
    public void HomeSpeaksChineseOnAChineseSystem()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        VisitHome(1);
        Assert.Equal("简单", TextOf("Canvas/btn_easy/txt"));
        Assert.Equal("logo_cn", SpriteOf(Find("Canvas/sign").transform));
    }

    [Fact]
    public void TheIconAdRepeatsOnlyWhileHomeIsOpen()
    {
        Play("wait 30");
        // Thirty seconds on home gives two icon lines; the sixty seconds spent in a shop below add
        // none.
        Assert.Equal(2, Count("ad: native icon icon"));
        Play("click Canvas/btn_easy", "wait 60");
        Assert.Equal(2, Count("ad: native icon icon"));
    }

    [Fact]
    public void AShopOpensWithTheDinosaurAskingChooseStartsItsPuzzleAndQuitGoesHome()
    {
        Play("click Canvas/btn_easy", "wait 2.5");
        Assert.Equal("cake", GameData.Instance.gameType);
        Assert.NotNull(Find("Canvas/demand"));
        Play("click Canvas/btn_quit");
        Assert.NotNull(Find("Canvas/btn_easy"));
        Play("click Canvas/btn_normal", "wait 2.5", "click Canvas/btn/btn_choose");
        Assert.Equal("Game5x5(Clone)", Board().name);
        Assert.Equal(25, Board().Find("board").childCount);
        // The normal shop deals a 5x5 board with 6 empty cells.
        Assert.Equal(6, Board().Find("board").Cast<Transform>().Count(c => !c.Find("main").gameObject.activeSelf));
    }

    [Fact]
    public void AWrongFoodGoesBackAndTheClashingFoodInItsRowAndColumnIsHighlighted()
    {
        Play("click Canvas/btn_easy", "wait 2.5", "click Canvas/btn/btn_choose", "wait 1.5");
        Transform cell = Board().Find("board").Cast<Transform>().First(c => !c.Find("main").gameObject.activeSelf);
        Transform food = Board().Find("drags").Cast<Transform>().First(d => SpriteOf(d.Find("main")) != SpriteOf(cell.Find("main")));
        Vector3 start = food.position;
        Play("drag " + PathOf(food) + " " + PathOf(cell), "wait 0.3");
        Assert.False(cell.Find("main").gameObject.activeSelf);
        Assert.Equal(start, food.position);
        // The easy board is 4 by 4 and each cell is named by its index, so index 6 is row 1,
        // column 2, and cell 2 clashes through the column.
        int n = 4, index = int.Parse(cell.name);
        Transform[] clashing = Board().Find("board").Cast<Transform>().Where(c => SpriteOf(c.Find("main")) == SpriteOf(food.Find("main"))
            && (int.Parse(c.name) / n == index / n || int.Parse(c.name) % n == index % n)).ToArray();
        Assert.NotEmpty(clashing);
        // A clashing cell is scaled up; every other cell must stay at exactly 1.
        Assert.All(clashing, c => Assert.True(c.Find("main").localScale.x > 1));
        Assert.All(Board().Find("board").Cast<Transform>().Except(clashing), c => Assert.Equal(1, c.Find("main").localScale.x));
    }

    [Fact]
    public void ThreeFullBoardsSendThePlayerBackToTheShopWithThreeDishes()
    {
        PlayThreeBoards();
        Assert.NotNull(Find("Canvas/drgon"));
        Assert.Null(Find("Canvas/btn"));
        Assert.All(new[] { "1", "2", "3" }, i => Assert.Equal("food", SpriteOf(Find("Canvas/dishes/" + i + "/main").transform)));
    }

    [Fact]
    public void EachDishFedToTheMouthGivesACoinAndAfterThreeTheNextDinosaurComes()
    {
        PlayThreeBoards();
        Vector3 start = Find("Canvas/dishes/1/main").transform.position;
        // A dish dropped anywhere other than the mouth returns to where it was.
        Play("drag Canvas/dishes/1/main Canvas/desk");
        Assert.Equal(start, Find("Canvas/dishes/1/main").transform.position);
        for (int i = 1; i < 4; i++)
        {
            Play("drag Canvas/dishes/" + i + "/main Canvas/drgon/Animation/mouth", "wait 1.5");
            Assert.Null(Find("Canvas/dishes/" + i + "/main"));
            Assert.Equal(i.ToString(), TextOf("Canvas/gold/txt_goldnum"));
        }
        // The next dinosaur has not come yet right after the third dish; it changes during the
        // following 4.5 seconds.
        Assert.Equal("rex", GameData.Instance.drgonName);
        Play("wait 4.5");
        Assert.Equal("coco", GameData.Instance.drgonName);
        Assert.Null(Find("Canvas/dishes/1"));
        Assert.Equal(3, GameData.Instance.GetGoldNum());
    }

    [Fact]
    public void CoinsEarnedByFeedingBuyAnEggThatHatchesAndTooFewBuyNothing()
    {
        // Three coins cost egg1 exactly but are not enough for egg2, whose click leaves the count
        // at 3.
        GameData.Instance.AddGoldNum(3);
        Play("click Canvas/btn_machine");
        Assert.Equal("3", TextOf("Canvas/gold/txt_goldnum"));
        Play("click Canvas/eggs/egg2/egg");
        Assert.Equal("3", TextOf("Canvas/gold/txt_goldnum"));
        Play("click Canvas/eggs/egg1/egg");
        Assert.Equal("0", TextOf("Canvas/gold/txt_goldnum"));
        GameData.Instance.AddGoldNum(3);
        // A second click on egg1 while it hatches charges nothing and adds no second light.
        Play("click Canvas/eggs/egg1/egg");
        Assert.Equal(3, GameData.Instance.GetGoldNum());
        Assert.Equal(1, Find("Canvas/lightparent").transform.childCount);
        // After 2.1 seconds the egg is gone, the hatched main shows and the light is removed.
        Play("wait 2.1");
        Assert.NotNull(Find("Canvas/eggs/egg1/main"));
        Assert.Null(Find("Canvas/eggs/egg1/egg"));
        Assert.Null(Find("Canvas/eggs/egg2/main"));
        Assert.Equal(0, Find("Canvas/lightparent").transform.childCount);
    }

    [Fact]
    public void TheRatePromptComesOnTheFourthVisitHomeAndNoMoreOnceRated()
    {
        // Opening home is the first visit, so two round trips reach only the third and no prompt
        // shows.
        VisitHome(2);
        Assert.Null(Find("Canvas/LorroFen_Evalute"));
        VisitHome(1);
        Play("click Canvas/LorroFen_Evalute/btn_yes");
        Assert.Null(Find("Canvas/LorroFen_Evalute"));
        Assert.Equal(1, PlayerPrefs.GetInt("Evalute"));
        // Backdating by two days leaves only the rated flag to keep the prompt away.
        PlayerPrefs.SetString("EvaluteTime", DateTime.Now.AddDays(-2).ToString("yyyy/MM/dd HH:mm:ss"));
        VisitHome(4);
        Assert.Null(Find("Canvas/LorroFen_Evalute"));
    }

    [Fact]
    public void TheRatePromptWaitsAFullDayFromTheTimeItWasShown()
    {
        VisitHome(3);
        // The stored format, for example "yyyy/MM/dd HH:mm:ss", parses under the invariant culture
        // set in the constructor.
        DateTime shown = DateTime.Parse(PlayerPrefs.GetString("EvaluteTime"));
        Assert.True(Math.Abs((DateTime.Now - shown).TotalMinutes) < 1);
        Play("click Canvas/LorroFen_Evalute/btn_quit");
        // Twenty three hours is inside the one day wait and twenty five hours is past it.
        PlayerPrefs.SetString("EvaluteTime", DateTime.Now.AddHours(-23).ToString("yyyy/MM/dd HH:mm:ss"));
        VisitHome(4);
        Assert.Null(Find("Canvas/LorroFen_Evalute"));
        PlayerPrefs.SetString("EvaluteTime", DateTime.Now.AddHours(-25).ToString("yyyy/MM/dd HH:mm:ss"));
        VisitHome(4);
        Assert.NotNull(Find("Canvas/LorroFen_Evalute"));
    }

    [Fact]
    public void RatingByTheLockOrTheHomeButtonMarksItAndTheRatingLockGoes()
    {
        Play("switch showMarket on");
        VisitHome(1);
        Assert.NotNull(Find("Canvas/locks/evalute"));
        Play("click Canvas/btn_normal");
        Assert.Null(Find("Canvas/locks/evalute"));
        Assert.Equal(1, PlayerPrefs.GetInt("Evalute"));
        // Clearing prefs behaves as a fresh install, so the rated flag must be set again by the
        // home button.
        Engine.Prefs.Clear();
        VisitHome(1);
        Play("click Canvas/btn_evalute");
        Assert.Equal(1, PlayerPrefs.GetInt("Evalute"));
        VisitHome(1);
        Assert.Null(Find("Canvas/locks/evalute"));
    }

    [Fact]
    public void ATapOnALockOpensTheShopThatTheSwitchesPickOrSaysComingSoon()
    {
        Play("click Canvas/btn_hard");
        Assert.True(Logged("toast: 即将开放，敬请期待"));
        // Moving the Canvas off the origin means a zero localPosition cannot match merely because
        // world and local positions coincide.
        Find("Canvas").transform.position = new Vector3(6.4f, 3.6f, 0);
        // Both switches on give the normal shop, only incentive_ad_2 gives the reward ad, only
        // pay_estimate gives the full-version shop, and neither gives the coming-soon toast.
        Play("switch pay_estimate on", "switch incentive_ad_2 on", "click Canvas/btn_hard");
        Assert.Equal(Vector3.zero, Find("Canvas/UI_normalshop").transform.localPosition);
        Play("click Canvas/UI_normalshop/btn_quit", "switch pay_estimate off", "click Canvas/btn_hard");
        Assert.NotNull(Find("Canvas/RewardAD"));
        Play("click Canvas/RewardAD/btn_quit", "switch pay_estimate on", "switch incentive_ad_2 off", "click Canvas/btn_hard");
        Assert.NotNull(Find("Canvas/UI_shop3"));
        Assert.Null(Find("Canvas/UI_normalshop"));
        Assert.NotNull(Find("Canvas/btn_easy"));
    }

    [Fact]
    public void TheFullVersionIsBoughtBehindTheGateAndOpensTheLockOnlyWhenBillingIsPaid()
    {
        Play("switch pay_estimate on", "click Canvas/btn_hard", "click Canvas/UI_shop3/btn_buyall");
        // A wrong answer closes the gate without any billing call.
        PassGate(false);
        Assert.Null(Find("Canvas/ParentalGate"));
        Assert.False(Logged("billing:"));
        Play("click Canvas/UI_shop3/btn_buyall");
        PassGate(true);
        // With billing unpaid the purchase is logged but the lock and the shop both stay.
        Assert.True(Logged("billing: buy 1 for 6, not paid"));
        Assert.NotNull(Find("Canvas/locks/lock"));
        Assert.NotNull(Find("Canvas/UI_shop3"));
        IAPScript.paid = true;
        Play("click Canvas/UI_shop3/btn_buyall");
        PassGate(true);
        Assert.Null(Find("Canvas/locks/lock"));
        Assert.Null(Find("Canvas/UI_shop3"));
        Assert.True(Logged("analytics: payProp 1 for 6"));
        Play("click Canvas/btn_hard");
        Assert.Equal("ice", GameData.Instance.gameType);
    }

    [Fact]
    public void WatchingTheRewardAdOpensTheTappedLock()
    {
        Play("switch pay_estimate on", "switch incentive_ad_2 on", "click Canvas/btn_hard", "click Canvas/UI_normalshop/btn_ad");
        Assert.Null(Find("Canvas/locks/lock"));
        Assert.Null(Find("Canvas/UI_normalshop"));
        Play("click Canvas/btn_hard");
        Assert.Equal("ice", GameData.Instance.gameType);
    }

    [Fact]
    public void TheParentsPageRestoresRedeemsAndShowsAboutUs()
    {
        // Nothing has been bought, so restore finds no purchases and the lock stays.
        Play("click Canvas/btn_parent", "click Canvas/GameSetting/main/btn_restore");
        Assert.True(Logged("billing: restore 0 purchases"));
        Assert.NotNull(Find("Canvas/locks/lock"));
        Play("click Canvas/GameSetting/main/btn_exchange", "type Canvas/GameSetting/UI_Exchange/InputField GIFT2026", "click Canvas/GameSetting/UI_Exchange/btn_confirm");
        Assert.True(Logged("billing: redemption code GIFT2026 refused"));
        Play("click Canvas/GameSetting/UI_Exchange/btn_quit", "switch wechat on", "click Canvas/GameSetting/main/btn_about");
        Play("click Canvas/GameSetting/UI_AboutUs/btn_wechat");
        // The about page copies its contact name to the clipboard when that button is pressed.
        Assert.Equal("LorroFen-Game", IAPScript.clipboard);
        Play("click Canvas/GameSetting/UI_AboutUs/bg1/btn_confirm", "click Canvas/GameSetting/UI_AboutUs/btn_phone");
        Assert.True(Logged("open URL: weixin://") && Logged("open URL: tel://0000-00000000"));
        Assert.Null(Find("Canvas/GameSetting/UI_AboutUs/bg1"));
        Play("click Canvas/GameSetting/UI_AboutUs/btn_quit", "click Canvas/GameSetting/main/btn_close");
        Assert.Null(Find("Canvas/GameSetting"));
        VisitHome(1);
        Play("click Canvas/btn_parent");
        Assert.NotNull(Find("Canvas/GameSetting/main"));
    }

    [Fact]
    public void RestoringOnAFreshInstallOpensTheLocksThatWereBought()
    {
        IAPScript.paid = true;
        Play("switch pay_estimate on", "click Canvas/btn_hard", "click Canvas/UI_shop3/btn_buyall");
        PassGate(true);
        // The purchase succeeded, then prefs are wiped, so the lock shows again until restore
        // runs.
        Engine.Prefs.Clear();
        VisitHome(1);
        Assert.NotNull(Find("Canvas/locks/lock"));
        Play("click Canvas/btn_parent", "click Canvas/GameSetting/main/btn_restore");
        Assert.Null(Find("Canvas/locks/lock"));
    }
}
