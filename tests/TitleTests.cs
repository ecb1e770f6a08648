/*
 * Tests for the title screen as the start builds it. The LoggedIn helper logs an account in
 * through SceneBuilder and lets frames run, and AlertText reads the newest alert label. The tests
 * check the values init loads from the server, how Start and the test-account button refuse, the
 * sign-in rewards and calendar, the week helpers, locale-safe map positions, the reminders set on
 * pause and the purchase and token-login answers. GameHost.WatchLevels lets a test see which level
 * a click loads, because GameHost.level stays -1 until one loads.
 */
using System;
using System.IO;
using System.Linq;
using com.brivania.library;
using UnityEngine;
using Xunit;
using ZalvaNo;

/// <summary>The title screen as the start builds it: login, init from the server, sign-in, purchases.</summary>
public class TitleTests
{
    static void LoggedIn(string account)
    {
        SceneBuilder.LoggedIn(account);
        // Two frames let the title react to the login before a test reads state.
        Loop.Frames(2);
    }

    static string AlertText()
    {
        // Alerts are siblings under MainPanel that share a name, so taking the last one in child
        // order reads the most recent message.
        return GameObject.Find("MainPanel").transform.Cast<Transform>().Last(t => t.name == "zhadanNum").GetComponent<UILabel>().text;
    }

    [Fact]
    public void SdkLoginInitialisesFromTheServerAndStartOpensSignIn()
    {
        LoggedIn("login1");
        Assert.Equal("login1", myglobal.Account);
        // These are the values a fresh account gets from the server's init: 1000 coins, five
        // lives, level 1 unlocked and a level cap of 10.
        Assert.Equal(1000, PlayerPrefs.GetInt("coinNum"));
        Assert.Equal(5, PlayerPrefs.GetInt("login1life"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelOK"));
        Assert.Equal(0, PlayerPrefs.GetInt("player_now"));
        Assert.Equal(10, myglobal.maxLevel);
        Assert.False(myglobal.isSign);

        GameHost.WatchLevels();
        GameHost.Click("Start_Button");
        Loop.Frames(30);
        Assert.True(SignLogicController.hasShow);
        // Because today is not signed yet, Start opens the sign-in panel and loads no level.
        Assert.Equal(-1, GameHost.level);
    }

    [Fact]
    public void StartIsRefusedUntilInitSucceeds()
    {
        // An empty account means no login happens, so init never succeeds.
        GameHost.Title("");
        Loop.Frames(5);
        Assert.False(myglobal.isInitSuccess);
        GameHost.WatchLevels();
        GameHost.Click("Start_Button");
        Assert.Contains("初始化中", AlertText());
        Loop.Frames(30);
        Assert.False(SignLogicController.hasShow);
        Assert.Equal(-1, GameHost.level);
    }

    [Fact]
    public void TestAccountIsRefusedWhenEmptyOrIllegalAndOtherwiseLogsIn()
    {
        GameHost.Title("");
        Loop.Frames(5);
        GameHost.Click("TestButton");
        Assert.Contains("不能为空", AlertText());
        Loop.Frame();
        // Typing goes through UICamera's OnInput notification, the way a player's input arrives.
        UICamera.Notify(GameObject.Find("TestInput"), "OnInput", "bad name!");
        GameHost.Click("TestButton");
        Assert.Contains("非法字符", AlertText());
        // With the name refused, init does not succeed within the short wait of 2.
        Assert.False(Loop.Until(() => myglobal.isInitSuccess, 2), "login");

        GameObject.Find("TestInput").GetComponent<UIInput>().text = "tester_1";
        GameHost.Click("TestButton");
        Assert.True(Loop.Until(() => myglobal.isInitSuccess));
        Assert.Equal("tester_1", myglobal.Account);
        Assert.Equal(5, PlayerPrefs.GetInt("tester_1life"));
    }

    [Fact]
    public void SigningTodayGrantsCoinsAndALifeOnceAndTheAdDoublesTheCoins()
    {
        LoggedIn("sign1");
        // Setting lives to three makes the life granted by sign-in show up as four.
        PlayerPrefs.SetInt("sign1life", 3);
        GameHost.Click("Start_Button");
        Loop.Frames(30);
        GameHost.Click("SignButton(Clone)");
        Assert.True(Loop.Until(() => myglobal.isSign));
        // Signing adds 500 coins to the starting 1000, and watching the ad adds another 500, for
        // 2000.
        Assert.Equal(1500, PlayerPrefs.GetInt("coinNum"));
        Assert.Equal(4, lifeCtrl.getlife());
        Assert.Equal(1, myglobal.success_sign);

        Assert.True(Loop.Until(() => GameObject.Find("DoubleAutoButton") != null));
        GameHost.WatchLevels();
        GameHost.Click("DoubleAutoButton");
        Assert.True(Loop.Until(() => PlayerPrefs.GetInt("coinNum") == 2000));
        Assert.True(Loop.Until(() => GameHost.level >= 0));
        // After doubling, the game loads scene 3, the loading screen.
        Assert.Equal(3, GameHost.level);

        LoggedIn("sign1");
        // A second login on the same day keeps the sign flag, so Start skips the panel and loads
        // scene 3 directly.
        Assert.True(myglobal.isSign);
        GameHost.WatchLevels();
        GameHost.Click("Start_Button");
        Loop.Frames(3);
        Assert.False(SignLogicController.hasShow);
        Assert.Equal(3, GameHost.level);
    }

    [Fact]
    public void CalendarMarksSignedAndMissedDaysBeforeToday()
    {
        LoggedIn("calendar1");
        // noon of the 4th in local time: the calendar, like the server stand-in, counts days in the machine's time zone
        myglobal.severTime = (int)new DateTimeOffset(new DateTime(2026, 3, 4, 12, 0, 0)).ToUnixTimeSeconds();
        // Days 1 to 3 of the month: signed, missed, signed.
        myglobal.signList[0] = 1;
        myglobal.signList[1] = 0;
        myglobal.signList[2] = 1;
        // INIT_LOCAL_MSG rebuilds the calendar from severTime and signList.
        MsgDispatch.SendMsg(SeverInfo.INIT_LOCAL_MSG, null, true);
        Loop.Frame();
        ItemUIManager items = UnityEngine.Object.FindObjectOfType<ItemUIManager>();
        // The first of the month sits at the weekday offset, so cell start+3 is today, the 4th,
        // which stays inactive, and cell start+4 shows 5.
        int start = myglobal.GetDayOfWeek;
        Assert.Equal("Yes(Clone)", CloneAt(items, start));
        Assert.Equal("No(Clone)", CloneAt(items, start + 1));
        Assert.Equal("Yes(Clone)", CloneAt(items, start + 2));
        Assert.Equal("5", items.datePosArr[start + 4].GetComponent<UILabel>().text);
        Assert.False(items.datePosArr[start + 3].activeSelf);
    }

    [Fact]
    public void CalendarPageSlidesAcrossZero()
    {
        LoggedIn("calendar2");
        ItemUIManager items = UnityEngine.Object.FindObjectOfType<ItemUIManager>();
        items.transform.localPosition = new Vector3(-90, 0, 0);
        GameHost.Click("LeftArrow");
        Loop.Frames(60);
        // The page slides from x = -90 to about +90, crossing zero on the way.
        Assert.InRange(items.transform.localPosition.x, 89f, 91f);
    }

    [Fact]
    public void WeeksRunMondayToSundayAndCountPartialWeeks()
    {
        DateTime start, end;
        // 1 January 2023 is a Sunday, so its week runs from Monday 26 December 2022 to that
        // Sunday.
        DateHelper.GetWeek(2023, 1, out start, out end);
        Assert.Equal(new DateTime(2022, 12, 26), start);
        Assert.Equal(new DateTime(2023, 1, 1), end);
        // Partial weeks at either end of the year count, which gives 2019 53 weeks.
        Assert.Equal(53, DateHelper.GetYearWeekCount(2019));
    }

    [Fact]
    public void MapPositionsReadAlikeInACommaLocale()
    {
        var old = System.Globalization.CultureInfo.CurrentCulture;
        try
        {
            // German formatting uses a comma as the decimal mark, yet the positions must parse as
            // if a dot were used.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            GameHost.Title("locale1");
            Assert.Equal(-392.83f, myglobal.posList[0].x);
            Assert.Equal(-632.88f, myglobal.posList[0].y);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = old;
        }
    }

    static string CloneAt(ItemUIManager items, int cell)
    {
        // A marker clone counts as belonging to a cell when it shares the cell's world position,
        // and First throws when no clone is there.
        Vector3 at = items.datePosArr[cell].transform.position;
        return items.datePosArr[cell].transform.parent.Cast<Transform>()
            .First(t => t.name.EndsWith("(Clone)") && t.position == at).name;
    }

    [Fact]
    public void PauseSchedulesLifeAndDailyRemindersAndResumeCancelsTheDaily()
    {
        LoggedIn("notify1");
        PlayerPrefs.SetInt("notify1life", 0);
        // With no lives and the next one due seven seconds after server time, pausing schedules
        // one-shot reminders at 7 and 47 seconds and one daily repeat of 86400 seconds.
        PlayerPrefs.SetInt("notify1lifetime", myglobal.severTime + 7);
        ELANManager.scheduled.Clear();
        Loop.Pause(true);
        Assert.Equal(new long[] { 7, 47 }, ELANManager.scheduled.Where(n => n.repeat == 0).Select(n => n.delay));
        Assert.Single(ELANManager.scheduled, n => n.repeat == 86400);
        Loop.Pause(false);
        // Resuming cancels every repeating reminder.
        Assert.DoesNotContain(ELANManager.scheduled, n => n.repeat > 0);
    }

    [Fact]
    public void RealMoneyPurchaseIsUnpaidAndResyncsWithoutGranting()
    {
        LoggedIn("buyer1");
        PlayerPrefs.SetInt("coinNum", 7);
        // The balance is set to 7 first, so returning to 1000 shows it was resynced from the
        // server, and the empty CHARGE_MONEY value shows nothing was granted.
        MsgDispatch.SendMsg(SeverInfo.RECHARGE_LOCAL_MSG, "coinNum6");
        Assert.True(Loop.Until(() => PlayerPrefs.GetInt("coinNum") == 1000));
        Assert.Equal("", AFSDK.globalGetValue(GameMiniData.CHARGE_MONEY));
    }

    [Fact]
    public void UpdateCheckAndTokenLoginAnswerFromTheServer()
    {
        var log = new StringWriter();
        TextWriter old = Console.Out;
        // Console output is captured because the update check only shows up as a logged
        // A_CheckUpdate line.
        Console.SetOut(log);
        try
        {
            LoggedIn("token1");
            Loop.Until(() => log.ToString().Contains("A_CheckUpdate"));
            Assert.Contains("A_CheckUpdate 1.0", log.ToString());

            GameObject recieve = GameObject.Find("AF_Recieve");
            // The login message holds app, uid and token on separate lines, and here the server
            // accepts the token.
            recieve.SendMessage("U3D_TryLogin", "app\nuid7\ntoken");
            Assert.True(Loop.Until(() => Recieve.Instance.uid == "uid7"));

            // a token the SDK's server refuses switches the account, as an answer the game can't read does
            GameHost.WatchLevels();
            recieve.SendMessage("U3D_TryLogin", "app\nuid8\n");
            Assert.True(Loop.Until(() => GameHost.level >= 0), "refused token");
            Assert.Equal("", Recieve.account);
            Assert.True(myglobal.isSwitchAccount);

            LoggedIn("token1");
            recieve = GameObject.Find("AF_Recieve");
            GameHost.WatchLevels();
            // A message that is not in that format ends the same way as a refused token: the
            // account is cleared and the game switches accounts.
            recieve.SendMessage("U3D_TryLogin", "broken");
            Assert.True(Loop.Until(() => GameHost.level >= 0));
            Assert.Equal("", Recieve.account);
            Assert.True(myglobal.isSwitchAccount);
        }
        finally
        {
            // Restoring the console writer keeps the capture from affecting other tests.
            Console.SetOut(old);
        }
    }
}
