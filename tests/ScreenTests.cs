/*
 * Drives whole screens through taps and frames and checks what they show: settings on the title,
 * map and level screens, the map's stars and unlock walk, boosters and both shops, the intro story
 * and chapter dialogue, the loading screen, and rules about the last level, refused deductions and
 * button effects. Helpers wrap GameObject.Find with an assert, tap through GameHost.Click and turn
 * seconds into frames from Time.deltaTime. State comes from SceneBuilder logins and server
 * requests plus PlayerPrefs; GameHost.level is read after GameHost.WatchLevels to see which scene
 * a tap loads, -1 meaning none yet.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZalvaNo;

/// <summary>The screens that open views and data by name: settings, map, boosters and shops, story, loading.</summary>
public class ScreenTests
{
    /// <summary>
    /// Fails with the missing path instead of a NullReferenceException further on.
    /// </summary>
    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no " + path);
        return go;
    }

    static void Tap(string path)
    {
        GameHost.Click(path);
    }

    static void TapAndWait(string path, float seconds = 1f)
    {
        Tap(path);
        // Seconds become frames at the current deltaTime; the int cast truncates, so one frame is
        // added to cover the remainder, e.g. about 36 frames plus 1 for 0.6 s at 60 frames a
        // second.
        Loop.Frames((int)(seconds / Time.deltaTime) + 1);
    }

    static bool On(string path)
    {
        // A tap reaches a button only while its collider is enabled.
        return Find(path).GetComponent<Collider>().enabled;
    }

    static string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    // ---- 1. settings ----

    [Fact]
    public void TitleSettingsToggleSoundPageThroughHelpAndOpenAbout()
    {
        SceneBuilder.LoggedIn("title_set");
        Camera camera = Find("Main Camera").GetComponent<Camera>();

        // SetButton opens SetSprite, which holds the sound, help and about buttons tapped next.
        TapAndWait("SetButton", 0.6f);
        Assert.True(Find("SetSprite").activeSelf);
        // Sound off sets both AudioListener.volume and the camera's AudioSource to 0 and swaps the
        // button sprite; the second tap restores 1 and "soundOn".
        TapAndWait("SoundButton");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0f, camera.GetComponent<AudioSource>().volume);
        Assert.Equal("soundOff", Find("SoundButton_bg").GetComponent<UISprite>().spriteName);
        TapAndWait("SoundButton");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("soundOn", Find("SoundButton_bg").GetComponent<UISprite>().spriteName);

        // While help is open Start_Button's collider is off and canSign is false; tapping the four
        // pages in turn closes the panel after the last, restoring both.
        TapAndWait("ExplainButton");
        Assert.False(On("Start_Button"));
        Assert.False(ItemUIManager.canSign);
        foreach (string page in new[] { "one", "two", "three", "four" })
        {
            TapAndWait("explainPanel(Clone)/" + page, 0.6f);
        }
        Assert.Null(GameObject.Find("explainPanel(Clone)"));
        Assert.True(ItemUIManager.canSign);
        Assert.True(On("Start_Button"));

        // The about panel opens under MainPanel at z -200 and blocks SetButton until Back destroys
        // it.
        TapAndWait("BrivaNiaButton");
        Assert.False(On("SetButton"));
        Assert.Equal(new Vector3(0, 0, -200), Find("MainPanel/BrivaNiaPanel(Clone)").transform.localPosition);
        TapAndWait("BrivaNiaPanel(Clone)/Back");
        Assert.Null(GameObject.Find("BrivaNiaPanel(Clone)"));
        Assert.True(On("SetButton"));
    }

    [Fact]
    public void MapSettingsToggleSoundPageThroughHelpOpenAboutAndConfirmQuit()
    {
        SceneBuilder.LoggedIn("map_set");
        SceneBuilder.Map();
        Loop.Frames(260);

        TapAndWait("SetButton", 0.6f);
        TapAndWait("SoundButton");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("soundOff", Find("SoundBg").GetComponent<UISprite>().spriteName);
        TapAndWait("SoundButton");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("soundOn", Find("SoundBg").GetComponent<UISprite>().spriteName);

        TapAndWait("ExplainButton");
        Assert.False(On("Level0"));
        foreach (string page in new[] { "one", "two", "three", "four" })
        {
            TapAndWait("explainPanel(Clone)/" + page, 0.6f);
        }
        Assert.Null(GameObject.Find("explainPanel(Clone)"));
        Assert.True(On("Level0"));

        TapAndWait("BrivaNiaButton");
        Assert.False(On("StoreButton"));
        TapAndWait("BrivaNiaPanel(Clone)/Back");
        Assert.Null(GameObject.Find("BrivaNiaPanel(Clone)"));
        Assert.True(On("StoreButton"));

        // lifePanel opens TimePanel under MainPanel at (0, -55, -150) and blocks StoreButton until
        // OutButton closes it.
        TapAndWait("lifePanel");
        Assert.Equal(new Vector3(0, -55, -150), Find("MainPanel/TimePanel(Clone)").transform.localPosition);
        Assert.False(On("StoreButton"));
        TapAndWait("TimePanel(Clone)/OutButton");
        Assert.Null(GameObject.Find("TimePanel(Clone)"));
        Assert.True(On("lifePanel"));

        // QuitBack hides the quit panel without leaving; ExitButton again and QuitSure then load
        // scene 3 with loadScenes 0, the same pair the intro uses to reach the title.
        Tap("ExitButton");
        Tap("QuitBack");
        Assert.False(Find("GameController").GetComponent<GameController>().quitPanel.activeSelf);
        Tap("ExitButton");
        GameHost.WatchLevels();
        Tap("QuitSure");
        Loop.Frame();
        Assert.Equal(3, GameHost.level);
        Assert.Equal(0, myglobal.loadScenes);
    }

    [Fact]
    public void LevelSettingsPauseTheClockToggleSoundPageHelpOpenAboutAndConfirmQuitting()
    {
        // Opens level 2; s exposes the controller, board and UI objects the asserts read.
        GameScene s = GameScene.Open(2, "level_set");

        TapAndWait("setButton", 0.6f);
        Assert.True(s.gc.setSprite.activeSelf);
        // Pausing stops the MoveNum clock and sets dragflag on every piece; 100 frames later the
        // text is unchanged, and after resuming and 2 s it has moved.
        TapAndWait("stopButton");
        string clock = Text("MoveNum");
        Assert.True(s.Pieces().All(p => p.dragflag));
        Loop.Frames(100);
        Assert.Equal(clock, Text("MoveNum"));
        TapAndWait("stopButton", 2);
        Assert.NotEqual(clock, Text("MoveNum"));

        TapAndWait("soundButton");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("soundOff", s.gc.soundButton_Bg.spriteName);
        TapAndWait("soundButton");
        Assert.Equal(1f, AudioListener.volume);

        // Help sets timeStop false and blocks BombButton; closing the last page sets timeStop true
        // again.
        TapAndWait("explainButton");
        Assert.False(s.board.timeStop);
        Assert.False(On("BombButton"));
        foreach (string page in new[] { "one", "two", "three", "four" })
        {
            TapAndWait("explainPanel(Clone)/" + page, 0.4f);
        }
        Assert.Null(GameObject.Find("explainPanel(Clone)"));
        Assert.True(s.board.timeStop);
        Assert.True(On("BombButton"));

        TapAndWait("BrivaNiaButton");
        Assert.False(On("setButton"));
        TapAndWait("BrivaNiaPanel(Clone)/Back");
        Assert.Null(GameObject.Find("BrivaNiaPanel(Clone)"));
        Assert.True(On("setButton"));

        // The out panel shows level 2 and blocks BombButton. After back_Game closes it exitButton
        // is no longer found, so the settings are opened again to reach OKout.
        TapAndWait("exitButton", 0.5f);
        Assert.Equal("2", Text("OutPanel(Clone)/Level_num"));
        Assert.False(On("BombButton"));
        TapAndWait("OutPanel(Clone)/back_Game", 0.5f);
        Assert.Null(GameObject.Find("OutPanel(Clone)"));
        Assert.True(On("BombButton"));
        Assert.Null(GameObject.Find("exitButton"));
        TapAndWait("setButton", 0.6f);
        TapAndWait("exitButton", 0.5f);
        GameHost.WatchLevels();
        Tap("OutPanel(Clone)/OKout");
        Loop.Frame();
        // Leaving a level loads scene 3 with loadScenes 1, the map.
        Assert.Equal(3, GameHost.level);
        Assert.Equal(1, myglobal.loadScenes);
    }

    // ---- 2. the map ----

    /// <summary>Logged in with these levels passed on the server, then on the map.</summary>
    static void OnMap(string account, params int[] scores)
    {
        SceneBuilder.LoggedIn(account);
        // Score i passes level i + 1 on the server, so {600, 3500} passes levels 1 and 2;
        // INIT_DATA then refreshes the client before the map is built.
        for (int i = 0; i < scores.Length; i++)
        {
            SceneBuilder.Ask(new SeverInfo.MsgData { type = SeverInfo.MsgType.PASS_LEVEL, customs = i + 1, score = scores[i] });
        }
        SceneBuilder.Ask(new SeverInfo.MsgData { type = SeverInfo.MsgType.INIT_DATA });
        SceneBuilder.Map();
    }

    static Vector3 Seat(int slot, float z)
    {
        // _arr holds a position per level slot; the player sits 18 left and 22.5 below it at the
        // given z.
        Vector3 p = Find("player").GetComponent<player_pos>()._arr[slot];
        return new Vector3(p.x - 18, p.y - 22.5f, z);
    }

    static void OpenLevel(string button)
    {
        Tap(button);
        // Waits until the panel shows the number after "Level" in the button name: "Level3" gives
        // "3", "Level10" gives "10".
        Assert.True(Loop.Until(() => Text("LevelNumLabel") == button.Substring(5)), "level panel");
        Loop.Frames(60);
    }

    [Fact]
    public void MapStarsItsButtonsWalksToTheUnlockedLevelAndOpensItsPanelOrOverTime()
    {
        // With levels 1 and 2 passed the marker starts on slot 2, Level1 and Level2 show star
        // sprites set by score, Level3 does not exist yet and Level1 is not yet tappable.
        OnMap("map1", 600, 3500);
        Assert.Equal(Seat(2, -30), Find("player").transform.localPosition);
        Assert.Null(GameObject.Find("Level0/star"));
        Assert.Equal("xing03", Find("Level1/star").GetComponent<UISprite>().spriteName);
        Assert.Equal("xing04", Find("Level2/star").GetComponent<UISprite>().spriteName);
        Assert.Equal("2", Text("Level2/level_NumLabel"));
        Assert.Null(GameObject.Find("Level3"));
        Assert.False(On("Level1"));

        // The map then unlocks Level3, walks the marker to slot 3 at z -33 and saves player_now 3
        // and open_over 1.
        Assert.True(Loop.Until(() => GameObject.Find("Level3") != null && On("Level3")), "unlock");
        Assert.Equal(Seat(3, -33), Find("player").transform.localPosition);
        Assert.Equal(3, PlayerPrefs.GetInt("player_now"));
        Assert.Equal(1, PlayerPrefs.GetInt("open_over"));

        OpenLevel("Level3");
        // Level 3's panel shows target 2500, goals 0/2 and 0/1, and a blank King count with its
        // count sprite.
        Assert.Equal("2500", Text("Score_Label"));
        Assert.Equal("0/2", Text("oneLabel"));
        Assert.Equal("0/1", Text("twoLabel"));
        Assert.Equal("teshu3", Find("one_Sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal(" ", Text("King_num"));
        Assert.Equal("shuzi01", Find("King_num_bg").GetComponent<UISprite>().spriteName);
        Assert.True(On("KingButton") && On("Continue"));
        Assert.False(On("Level1"));

        TapAndWait("OutLevel", 0.6f);
        Assert.True(On("Level1"));
        // A passed level shows its best score and Star_Silver and hides the goal label.
        OpenLevel("Level2");
        Assert.Equal("3500", Text("Score_Label"));
        Assert.True(Find("Star_Silver").activeSelf);
        Assert.False(Find("oneLabel").GetComponent<UILabel>().enabled);
        TapAndWait("OutLevel", 0.6f);

        // With map1life at 0, tapping Level1 opens overTimePanel with a Tear effect instead of the
        // level panel, until OutButton closes it.
        PlayerPrefs.SetInt("map1life", 0);
        Tap("Level1");
        Assert.True(Loop.Until(() => GameObject.Find("MainPanel/overTimePanel(Clone)") != null), "over time");
        Loop.Frames(5);
        Assert.NotNull(GameObject.Find("overTimePanel(Clone)/Tear(Clone)"));
        Assert.Equal("2", Text("LevelNumLabel"));
        TapAndWait("overTimePanel(Clone)/OutButton");
        Assert.Null(GameObject.Find("overTimePanel(Clone)"));
        Assert.True(On("Level1"));
    }

    [Fact]
    public void TheMapOpenedAgainBeforeAWinKeepsTheMarkerOnLevel1()
    {
        OnMap("map2");
        // Before any win, opening the map again after the unlock keeps player_now at 1 and the
        // marker on slot 1.
        Assert.True(Loop.Until(() => SceneBuilder.On("Level1")), "unlock");
        SceneBuilder.Map();
        Loop.Frames(150);
        Assert.Equal(1, PlayerPrefs.GetInt("player_now"));
        Assert.Equal(Seat(1, -30), Find("player").transform.localPosition);
    }

    // ---- 3. boosters and the shops ----

    [Fact]
    public void BoostersAreBoughtInTheStorePanelPickedAndDeductedBeforeTheLevelLoads()
    {
        OnMap("boost1", 600);
        Assert.True(Loop.Until(() => GameObject.Find("Level2") != null && On("Level2")), "unlock");
        OpenLevel("Level2");

        // The King booster costs 5000, more than the coins held, so buying shows coinbuzu_tip and
        // removes buyButton; closing the store panel turns Continue back on.
        TapAndWait("KingButton", 0.8f);
        Assert.Equal("5000", Text("_storePanel(Clone)/buyButton/buyLabel"));
        Assert.False(On("Continue"));
        Tap("_storePanel(Clone)/buyButton");
        Assert.True(Find("_storePanel(Clone)/coinbuzu_tip").activeSelf);
        Assert.Null(GameObject.Find("_storePanel(Clone)/buyButton"));
        TapAndWait("_storePanel(Clone)/OutbuyButton", 0.4f);
        Assert.Null(GameObject.Find("_storePanel(Clone)"));
        Assert.True(On("Continue"));

        TapAndWait("BottledButton", 0.8f);
        // Bottled costs 1000, all the coins held: the count becomes 3, coinNum 0, and the panel
        // closes.
        Assert.Equal("1000", Text("_storePanel(Clone)/buyButton/buyLabel"));
        Tap("_storePanel(Clone)/buyButton");
        Assert.True(Loop.Until(() => PlayerPrefs.GetInt("Bottled_num") == 3), "bought");
        Loop.Frames(20);
        Assert.Equal("3", Text("Bottled_num"));
        Assert.Equal(0, PlayerPrefs.GetInt("coinNum"));
        Assert.Null(GameObject.Find("_storePanel(Clone)"));
        Tap("BottledButton");
        Assert.True(Find("BottledTrue").GetComponent<UISprite>().enabled);

        // Continuing with Bottled picked loads scene 3 with board 2 and loadScenes 2, Tool_arr
        // marking the second tool; after INIT_DATA the stored count is 2, one fewer than bought.
        GameHost.WatchLevels();
        Tap("Continue");
        Assert.True(Loop.Until(() => GameHost.level == 3), "level load");
        Assert.Equal(2, myglobal.loadBoardNum);
        Assert.Equal(2, myglobal.loadScenes);
        Assert.Equal(new[] { 0, 1, 0 }, myglobal.Tool_arr);
        SceneBuilder.Ask(new SeverInfo.MsgData { type = SeverInfo.MsgType.INIT_DATA });
        Assert.Equal(2, PlayerPrefs.GetInt("Bottled_num"));
    }

    static void Swipe(GameObject go, float from, float to)
    {
        // Presses at x = from and releases at x = to, so 300 to 100 is a 200-unit leftward drag.
        Input.mousePosition = new Vector3(from, 0, 0);
        UICamera.Notify(go, "OnPress", true);
        Input.mousePosition = new Vector3(to, 0, 0);
        UICamera.Notify(go, "OnPress", false);
    }

    [Fact]
    public void StoreSwitchesTabsTurnsItsCarouselPagesItsGridsAndBuysWithCoins()
    {
        SceneBuilder.LoggedIn("store1");
        SceneBuilder.Map();
        Loop.Frames(260);
        TapAndWait("StoreButton", 0.1f);
        Assert.False(On("Level0"));
        // A new account holds 1000 coins, the price shown on item1.3.
        Assert.Equal("1000", Text("Store(Clone)/totalCoin"));
        Assert.Equal("1000", Text("item1.3/coin/Label"));

        // Tab3 shows Coins and removes Props; tab sprites switch between their on and off names.
        Tap("Tabs/Tab3");
        Assert.True(Find("Store(Clone)/Coins").activeSelf);
        Assert.Null(GameObject.Find("Store(Clone)/Props"));
        Assert.Equal("tab3_on", Find("Tabs/Tab3").GetComponent<UISprite>().spriteName);
        Assert.Equal("tab1_off", Find("Tabs/Tab1").GetComponent<UISprite>().spriteName);

        Tap("Tabs/Tab2");
        GameObject packs = Find("Store(Clone)/Packs");
        Loop.Frame();
        // A leftward swipe shows ListB; a second leaves ListB with A at x 200 and C scaled 1.5,
        // and a rightward swipe brings back ListA and removes ListB.
        Swipe(packs, 300, 100);
        Assert.True(Find("Packs/ListB").activeSelf);
        Swipe(packs, 300, 100);
        Loop.Frames(20);
        Assert.True(Find("Packs/ListB").activeSelf);
        Assert.Equal(new Vector3(200, 0, 0), Find("Packs/A").transform.localPosition);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), Find("Packs/C").transform.localScale);
        Swipe(packs, 100, 300);
        Assert.True(Find("Packs/ListA").activeSelf);
        Assert.Null(GameObject.Find("Packs/ListB"));

        Tap("Tabs/Tab1");
        GameObject grid = Find("Props/Panel/Grid");
        Loop.Frames(60);
        // The grid starts within 3 units of x -200, and three leftward swipes leave it within 3 of
        // -400.
        Assert.InRange(Find("Props/Panel").transform.localPosition.x, -203f, -197f);
        for (int i = 0; i < 3; i++)
        {
            Swipe(grid, 300, 100);
            Loop.Frames(60);
        }
        Assert.InRange(Find("Props/Panel").transform.localPosition.x, -403f, -397f);

        // item1.2 is refused with BugText2 and Color_num stays 0; item1.3 then spends all 1000
        // coins, Bottled_num reaches 3 and the success view opens.
        Tap("item1.2/coin");
        Assert.True(Loop.Until(() => GameObject.Find("Store(Clone)/BugText2") != null));
        Assert.Equal("金币不足!", Text("BugText2/Label"));
        Assert.Equal(0, PlayerPrefs.GetInt("Color_num"));
        Tap("BugText2/Cancel");
        Tap("item1.3/coin");
        Assert.True(Loop.Until(() => PlayerPrefs.GetInt("Bottled_num") == 3));
        Loop.Frame();
        Assert.Equal("0", Text("Store(Clone)/totalCoin"));
        Assert.True(Find("BugText/succeed").activeSelf);
        Tap("BugText/back");
        Assert.Null(GameObject.Find("Store(Clone)/BugText"));

        // Back closes the store, makes Level0 tappable again and clears Store_open.
        TapAndWait("Store(Clone)/Back", 0.1f);
        Assert.Null(GameObject.Find("Store(Clone)"));
        Assert.True(On("Level0"));
        Assert.False(Find("GameController").GetComponent<GameController>().Store_open);
    }

    [Fact]
    public void TheLevelShopSellsAMissingToolForCoinsOrSaysTheyAreShort()
    {
        GameScene s = GameScene.Open(1, "level_shop");
        GameObject shop = s.ui.buyBomb_Panel;

        // The bomb shop slides in to y 48 and sells a bomb for the 1000 coins held; 45 frames
        // later it is back at y 800.
        TapAndWait("BombButton");
        Assert.Equal(48f, shop.transform.localPosition.y, 2);
        Assert.Equal("1000", Text("buyButtonLabel"));
        Assert.False(On("BombButton"));
        Tap("BuyButton");
        Assert.True(Loop.Until(() => PlayerPrefs.GetInt("Bomb_num") == 3), "bought");
        Assert.Equal(0, PlayerPrefs.GetInt("coinNum"));
        Loop.Frames(45);
        Assert.Equal(800f, shop.transform.localPosition.y, 2);
        Assert.True(On("BombButton"));

        // The exchange tool costs 2000 with 0 coins left, so BuyButton goes, coinbuzu_Label shows
        // and Exchange_num stays 0.
        TapAndWait("EcChangeButton");
        Assert.Equal("2000", Text("buyButtonLabel"));
        Tap("BuyButton");
        Assert.Null(GameObject.Find("BuyButton"));
        Assert.True(s.ui.coinbuzu_Label.activeSelf);
        TapAndWait("outBuyBomb_Panel");
        Assert.Equal(800f, shop.transform.localPosition.y, 2);
        Assert.True(On("EcChangeButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("Exchange_num"));
    }

    // ---- 4. story ----

    static void RunUntil(float seconds)
    {
        // Time.time moves with Loop frames, so this steps frames until the clock reaches seconds.
        while (Time.time < seconds)
        {
            Loop.Frame();
        }
    }

    [Fact]
    public void IntroTypesItsStoryLinesInTurnThroughFiveBackgroundsThenLoadsTheTitle()
    {
        Loop.Reset();
        animation intro = IntroScene.Build();
        // At 10 s the first line shows, at 20 s the second with bg2 in place of bg1, by 90 s the
        // last on bg5, and only after that scene 3 loads with loadScenes 0.
        myglobal.isOneAnimation = true;
        GameHost.WatchLevels();
        float start = Time.time;

        RunUntil(start + 10);
        Assert.Equal("糖果王国里，大家过着甜甜的日子。", Text("Dialogue_Label"));
        RunUntil(start + 20);
        Assert.Equal("一天夜里，贪吃的怪兽闯进了王国。", Text("Dialogue_Label"));
        Assert.False(intro.bg1.activeSelf);
        Assert.True(intro.bg2.activeSelf);
        RunUntil(start + 90);
        Assert.Equal("冒险开始了！", Text("Dialogue_Label"));
        Assert.True(intro.bg5.activeSelf);
        Assert.Equal(-1, GameHost.level);
        RunUntil(start + 120);
        Assert.Equal(3, GameHost.level);
        Assert.Equal(0, myglobal.loadScenes);
    }

    [Fact]
    public void ChapterDialogueAlternatesItsSpeakersByClickOrTimeThenHandsBackTheButtons()
    {
        // level 10 ends a chapter: won, its result hands over to the dialogue
        GameScene s = GameScene.Open(10, "chapter1");
        while (Board.MoveNum > 0) s.Play(s.FindSwap());
        GameObject panel = s.ui.DialoguePanel;
        // Once the moves run out DialoguePanel opens, and the level button stays disabled until
        // the dialogue ends.
        Assert.True(Loop.Until(() => panel.activeSelf), "dialogue");
        Dialogue dialogue = panel.GetComponent<Dialogue>();
        Assert.False(s.ui.levelButton.GetComponent<Collider>().enabled);

        // After 30 frames the first line shows with King at x -88.5; 200 frames on, the speaker
        // changes by time and King is at -412. Each tap moves one line on, and the tap past the
        // last enables the level button before the panel hides 20 frames later.
        Loop.Frames(30);
        Assert.Equal("把糖果还回来！", Text("Dialogue_label"));
        Assert.Equal(-88.5f, dialogue.King_sprite.transform.localPosition.x, 2);
        Loop.Frames(200);
        Assert.Equal("想要糖果？先赢过我们吧！", Text("Dialogue_label"));
        Assert.Equal(-412f, dialogue.King_sprite.transform.localPosition.x, 2);
        Tap("DialoguePanel");
        Assert.Equal("我们走着瞧。", Text("Dialogue_label"));
        Assert.False(s.ui.levelButton.GetComponent<Collider>().enabled);
        Tap("DialoguePanel");
        Assert.True(s.ui.levelButton.GetComponent<Collider>().enabled);
        Loop.Frames(20);
        Assert.False(panel.activeSelf);
    }

    // ---- 5. loading screen ----

    [Fact]
    public void LoadingScreenBouncesTheCandiesThenLoadsTheSceneAsked()
    {
        Loop.Reset();
        Map_loading loading = LoadingScene.Build();
        loading_a candies = Find("Candies").GetComponent<loading_a>();
        // loadScenes 2 names the scene the loading screen will open.
        myglobal.loadScenes = 2;
        GameHost.WatchLevels();

        // At 70 frames nothing is loaded and the panel is fully opaque; by 90 frames scene 2 has
        // loaded and the purple candy is back at y 0.
        Loop.Frames(70);
        Assert.Equal(-1, GameHost.level);
        Assert.Equal(1f, loading.loadingPanel.alpha);
        Loop.Frames(20);
        Assert.Equal(2, GameHost.level);
        Assert.Equal(0f, candies.Purple.transform.localPosition.y, 3);
    }

    // ---- rules those screens rest on ----

    [Fact]
    public void AfterTheLastLevelTheMapKeepsEveryLevelTappableAndNoMore()
    {
        // Ten levels passed at 100 each: LevelOK is 10, the marker sits on slot 10, Level0 to
        // Level10 are all tappable and Level11 does not exist.
        OnMap("map2", Enumerable.Repeat(100, 10).ToArray());
        Loop.Frames(120);
        Assert.Equal(10, PlayerPrefs.GetInt("LevelOK"));
        Assert.Equal(Seat(10, -30), Find("player").transform.localPosition);
        Assert.True(Enumerable.Range(0, 11).All(i => On("Level" + i)));
        Assert.Null(GameObject.Find("Level11"));
    }

    [Fact]
    public void ABoosterTheServerCannotDeductKeepsTheLevelFromStarting()
    {
        OnMap("boost2", 600);
        Assert.True(Loop.Until(() => GameObject.Find("Level2") != null && On("Level2")), "unlock");
        OpenLevel("Level2");
        // The local King count of 1 lets the booster be picked, but Continue brings up the
        // zhadanNum alert and no scene loads.
        PlayerPrefs.SetInt("King_num", 1);
        Tap("KingButton");
        Assert.True(Find("KingTrue").GetComponent<UISprite>().enabled);
        GameHost.WatchLevels();
        Tap("Continue");
        Assert.True(Loop.Until(() => GameObject.Find("MainPanel/zhadanNum") != null), "alert");
        Assert.Contains("道具数量不足", Text("MainPanel/zhadanNum"));
        Loop.Frames(10);
        Assert.Equal(-1, GameHost.level);
    }

    [Fact]
    public void ButtonEffectSpawnsBehindATurnedModel()
    {
        Loop.Reset();
        GameObject model = new GameObject("model");
        model.AddComponent<Animation>();
        // The model is turned 90 degrees about y; after OnMouseDown and 25 frames the effect clone
        // sits at world position (-11.5, 1.2, 0).
        model.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject fx = new GameObject("fx");
        fx.AddComponent<ParticleSystem>();
        Button button = new GameObject("button").AddComponent<Button>();
        button.objectToAnimate = model.transform;
        button.effectToPlay = fx.transform;
        button.SendMessage("OnMouseDown");
        Loop.Frames(25);
        Vector3 at = Find("fx(Clone)").transform.position;
        Assert.Equal(-11.5f, at.x, 3);
        Assert.Equal(1.2f, at.y, 3);
        Assert.Equal(0f, at.z, 3);
    }
}
