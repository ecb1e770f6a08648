using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalvaNo;
using static SceneBuilder;

/// <summary>
/// The game scene (a level) as the start builds it (LevelScene): Open plays the level's intro, the
/// goal banner, a tap, the pieces sliding in; then a finger's drags play it.
/// </summary>
class GameScene
{
    internal Board board;
    internal UIControllerGame ui;
    internal GameController1 gc;

    /// <summary>
    /// Level n for the account, with no boosters picked; with an account it first signs in on the
    /// title screen, as the game does.
    /// </summary>
    internal static GameScene Open(int level, string account = null, int seed = 1)
    {
        if (account != null)
        {
            LoggedIn(account);
        }
        Loop.Reset();
        UnityEngine.Random.InitState(seed);
        myglobal.loadBoardNum = level;
        myglobal.Tool_arr = null;
        GameScene s = new GameScene();
        s.gc = LevelScene.Build();
        s.board = s.gc.board;
        s.ui = s.gc.UIController_Game;
        Assert.True(Loop.Until(() => s.ui.BarShowOver), "banner");
        LevelScene.Tap();
        Assert.True(Loop.Until(() => Board.PlayerCanMove && s.board.slideDownFlag == 0), "pieces in");
        Loop.Frames(2);
        return s;
    }

    /// <summary>A finger drags the piece of (x, y) one cell towards (x + dx, y + dy); then the board settles.</summary>
    internal void Drag(int x, int y, int dx, int dy, bool settle = true)
    {
        LevelScene.Drag(x, y, dx, dy);
        if (settle) Settle();
    }

    internal void Settle()
    {
        Assert.True(Loop.Until(() => board.openEffectNum == 0 && !board.CanSetclear_Bool && !OnTouchPiece.isMoveIng
            && !board.useExchange && Pieces().All(p => p.GetComponent<iTween>() == null)), "settle");
        Loop.Frame();
    }

    internal PieceScript[] Pieces()
    {
        return board.GameTransform.GetComponentsInChildren<PieceScript>();
    }

    /// <summary>The piece on cell (x, y), by where it stands.</summary>
    internal PieceScript At(int x, int y)
    {
        return LevelScene.At(x, y);
    }

    /// <summary>The first swap (right or down) the board takes for a line, as PieceScript.finish asks it.</summary>
    internal int[] FindSwap(Func<int, int, bool> where = null)
    {
        for (int y = 0; y < Board.rows; y++)
        for (int x = 0; x < Board.columns; x++)
        {
            for (int d = 0; d < 2; d++)
            {
                int x2 = x + 1 - d, y2 = y + d;
                if (x2 >= Board.columns || y2 >= Board.rows || At(x, y) == null || At(x2, y2) == null || (where != null && !where(x, y))) continue;
                Board b = Board.Instance;
                if (b.CheckTileMatchX(x, y, x2, y2, 1) || b.CheckTileMatchX(x2, y2, x, y, 1) || b.CheckTileMatchY(x, y, x2, y2, 1) || b.CheckTileMatchY(x2, y2, x, y, 1))
                {
                    return new[] { x, y, 1 - d, d };
                }
            }
        }
        return null;
    }

    internal void Play(int[] swap)
    {
        Drag(swap[0], swap[1], swap[2], swap[3]);
    }

    internal static int Ice()
    {
        int n = 0;
        foreach (int g in Board.gdesc) if (g >= 6) n++;
        return n;
    }
    /// <summary>Writes level n (the board's data format) beside the game's levels, for a test's own board.</summary>
    internal static void Level(int n, string cells, string pieces, int moves = 20, LevelType type = LevelType.steppass, string target = "9000;9500;9900")
    {
        Func<string, string> rows = g => string.Concat(g.Split(' ').Select(r => "<row>" + r + "</row>"));
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", n + ".xml"),
            "<datas><level type=\"" + (int)type + "\" targetscore=\"" + target + "\" collect=\"0\" moves=\"" + moves + "\" colours=\"5\"/>"
            + "<cells>" + rows(cells) + "</cells><pieces>" + rows(pieces) + "</pieces></datas>");
    }

    /// <summary>Asks the server stand-in through RequestServer, as the screens do, and waits for the answer.</summary>
    internal static void Ask(SeverInfo.MsgType type, int prop, int num)
    {
        SceneBuilder.Ask(new SeverInfo.MsgData { type = type, props_id = prop, num = num });
        Loop.Frame();
    }

    /// <summary>Every piece by cell, to tell what a move took away.</summary>
    internal PieceScript[,] Snapshot()
    {
        PieceScript[,] all = new PieceScript[Board.columns, Board.rows];
        for (int y = 0; y < Board.rows; y++)
            for (int x = 0; x < Board.columns; x++)
                all[x, y] = At(x, y);
        return all;
    }

    /// <summary>The cells whose piece of the snapshot is gone.</summary>
    internal static HashSet<(int, int)> Gone(PieceScript[,] before)
    {
        HashSet<(int, int)> gone = new HashSet<(int, int)>();
        for (int y = 0; y < before.GetLength(1); y++)
            for (int x = 0; x < before.GetLength(0); x++)
                if (!ReferenceEquals(before[x, y], null) && before[x, y] == null) gone.Add((x, y));
        return gone;
    }
}

public class BoardTests
{
    // Level 41: a board of its own with a line of 5 (drag (2,5) down), of 4 (drag (2,2) down), two
    // crossing (drag (6,0) down) and of 3 down column 5 (drag (6,4) left).
    const string Cells = "0000000 0000000 0000000 0000000 0000000 0000000 0000000";
    const string Pieces = "0010314 1401441 4123134 2232424 0012123 4401033 0010034";

    static GameScene Special(int seed = 1)
    {
        GameScene.Level(41, Cells, Pieces);
        return GameScene.Open(41, null, seed);
    }

    [Fact]
    public void PlayALevelSwapClearsScoresFallsRefillsAndTakesAMove()
    {
        GameScene s = GameScene.Open(1);
        Assert.Equal(6, Board.MoveNum);
        Assert.Equal(49, s.Pieces().Length);
        PieceScript[] column = Enumerable.Range(0, 4).Select(y => s.At(5, y)).ToArray();

        // (0,6) and (1,6) make no line: they go back, no move is taken
        PieceScript a = s.At(0, 6);
        s.Drag(0, 6, 1, 0);
        Assert.Same(a, s.At(0, 6));
        Assert.Equal(6, Board.MoveNum);
        Assert.Equal(0, ScoresManager.CurrentPoints);

        // the first taught swap: (4,4) goes right into a line down column 5
        PieceScript moved = s.At(4, 4);
        s.Drag(4, 4, 1, 0, false);
        Assert.True(Loop.Until(() => s.board.openEffectNum > 0 && s.board.maxCount > 0 && !Board.PlayerCanMove), "falling");
        s.Settle();
        Assert.Equal(0, s.board.openEffectNum + s.board.maxCount + s.board.slideDownFlag);
        Assert.True(Board.PlayerCanMove);
        Assert.Equal(5, Board.MoveNum);
        Assert.Equal(60, ScoresManager.CurrentPoints);
        Assert.True(moved == null, "the piece swapped into the line is gone");
        for (int y = 0; y < 4; y++) Assert.Same(column[y], s.At(5, y + 3));
        Assert.Equal(49, s.Pieces().Length);
        Assert.All(Enumerable.Range(0, 49), i => Assert.NotNull(s.At(i % 7, i / 7)));
    }

    [Fact]
    public void FourFiveAndCrossingLinesMakeSpecialsAndTwoSpecialsCombine()
    {
        // the swapped piece becomes the special one
        GameScene s = Special();
        PieceScript four = s.At(2, 2);
        s.Drag(2, 2, 0, 1);
        Assert.Equal(spclType.spTypeXstriped, four.spcl_type);
        Assert.Equal(PieceColour.Orange, four._color);
        Assert.Same(four, s.At(2, 3));

        s = Special();
        PieceScript cross = s.At(6, 0);
        s.Drag(6, 0, 0, 1);
        Assert.Equal(spclType.spTypewrapped, cross.spcl_type);
        Assert.Same(cross, s.At(6, 3));

        // five make a colour piece; swapped with a green one it takes every green piece
        s = Special();
        s.Drag(2, 5, 0, 1);
        PieceScript colour = s.At(2, 6);
        Assert.Equal(spclType.spTypecolor, colour.spcl_type);
        Assert.Equal(PieceColour.Special, colour._color);
        PieceScript[] greens = s.Pieces().Where(p => p._color == PieceColour.Green).ToArray();
        Assert.Equal(PieceColour.Green, s.At(3, 6)._color);
        int moves = Board.MoveNum;
        s.Drag(2, 6, 1, 0);
        Assert.True(colour == null);
        Assert.All(greens, p => Assert.True(p == null));
        Assert.Equal(moves - 1, Board.MoveNum);

        // two striped pieces swapped together clear the row and the column of the dragged one
        s = Special();
        s.At(0, 0).spcl_type = spclType.spTypeXstriped;
        s.At(1, 0).spcl_type = spclType.spTypeYstriped;
        PieceScript[,] before = s.Snapshot();
        s.Drag(0, 0, 1, 0);
        HashSet<(int, int)> gone = GameScene.Gone(before);
        Assert.All(Enumerable.Range(0, 7), i => Assert.Contains((i, 0), gone));
        Assert.All(Enumerable.Range(0, 7), i => Assert.Contains((0, i), gone));
        Assert.Equal(19, Board.MoveNum);
    }

    [Fact]
    public void GoalsIceBreaksHexapodsAreCollectedTimeRunsOut()
    {
        // a line on the ice takes a layer off each of its cells
        GameScene s = GameScene.Open(4, null, 3);
        Assert.Equal(21, s.board.IceNum);
        int layers = Board.gdesc.Cast<int>().Where(g => g >= 6).Sum(g => g - 5);
        s.Play(s.FindSwap((x, y) => y >= 4));
        Assert.True(Board.gdesc.Cast<int>().Where(g => g >= 6).Sum(g => g - 5) < layers);

        // the line under the hexapod of the first goal goes: it falls to the bottom, a new one comes
        s = GameScene.Open(3);
        Assert.Equal(2, s.board.hexapod_oneNum);
        Assert.Equal(1, s.board.hexapod_twoNum);
        PieceScript hexapod = s.At(2, 5);
        s.Drag(2, 6, 1, 0);
        Assert.True(hexapod == null, "fell to the bottom and was collected");
        Assert.Equal(1, s.board.hexapod_oneNum);
        Assert.Equal(2, s.Pieces().Count(p => p._color == PieceColour.hexapodPiece));
        Assert.Equal("1/2", string.Format(s.board.hex_oneStr, s.board.hexapod_one_start - s.board.hexapod_oneNum));

        // the clock stands while the game is paused, then runs out: time's up, then the result
        s = GameScene.Open(2);
        UILabel clock = GameObject.Find("MoveNum").GetComponent<UILabel>();
        Loop.Frames(60);
        Assert.Equal("29", clock.text);
        s.gc.stop_Click();
        Loop.Frames(100);
        Assert.Equal("29", clock.text);
        s.gc.stop_Click();
        Assert.True(Loop.Until(() => Board.TimeOut, 30), "time out");
        Loop.Frame();
        Assert.Equal("0", clock.text);
        Assert.True(Loop.Until(() => GameObject.Find("HexLosePanel(Clone)") != null), "result");
        Assert.True(s.board.showTimeOverBo);
    }

    [Fact]
    public void ResultWinIsSavedAndSentOutOfMovesOffersFiveMoreGivingUpLoses()
    {
        GameScene s = GameScene.Open(1, "board4");
        string life = "board4life";
        Assert.Equal(5, PlayerPrefs.GetInt(life));
        s.Drag(4, 4, 1, 0);
        Assert.Equal(4, PlayerPrefs.GetInt(life));
        s.Drag(2, 1, 0, -1);
        s.Drag(3, 4, 0, 1);
        PlayerPrefs.SetInt("open_wenhao", 1);
        while (Board.MoveNum > 0) s.Play(s.FindSwap());
        Assert.Equal(4, PlayerPrefs.GetInt(life));
        Assert.True(Loop.Until(() => s.ui.levelButton.GetComponent<Collider>().enabled && s.ui.rankPerant.childCount > 0), "win panel");
        int score = ScoresManager.CurrentPoints, stars = score > 800 ? 3 : score > 500 ? 2 : 1;
        Assert.True(s.ui.result_Panel.activeSelf);
        Assert.Equal(score.ToString(), s.ui.over_Score.GetComponent<UILabel>().text);
        Assert.Equal(new[] { true, stars > 1, stars > 2 }, new[] { s.ui.Star_Copper, s.ui.Star_Gold, s.ui.Star_Silver }.Select(g => g.activeSelf));
        Assert.Equal(score, PlayerPrefs.GetInt("1"));
        Assert.Equal(stars, PlayerPrefs.GetInt("1_star"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelOK"));
        // PASS_LEVEL reached the server before LEVEL_RANK: the ranking has this score
        ItemHandler row = s.ui.rankPerant.GetComponentsInChildren<ItemHandler>().Single(r => r.IDObj.GetComponent<UILabel>().text == "board4");
        Assert.Equal(score.ToString(), row.scoreObj.GetComponent<UILabel>().text);

        // out of moves: +5 from the server's add-move prop, then +5 from the advert, then give up
        s = GameScene.Open(4, null, 5);
        GameScene.Ask(SeverInfo.MsgType.PROPS_RECOVERY, 2101706, 1);
        PlayerPrefs.SetInt("addMove_num", 1);
        foreach (string button in new[] { "ContinueButton", "watchAdvertButton", "stopGameButton" })
        {
            while (Board.MoveNum > 0) s.Play(s.FindSwap());
            Assert.True(Loop.Until(() => GameObject.Find("MoveOverPanel") != null), "out of moves");
            Assert.False(s.board.win2);
            Loop.Frames(2);
            GameHost.Click("MoveOverPanel/" + button);
            if (button != "stopGameButton")
            {
                Assert.True(Loop.Until(() => Board.MoveNum == 5 && GameObject.Find("MoveOverPanel") == null), "+5 moves");
                Assert.True(s.board.win2);
                s.Settle();
            }
        }
        Assert.Equal(0, PlayerPrefs.GetInt("addMove_num"));
        Assert.True(Loop.Until(() => GameObject.Find("HexLosePanel(Clone)") != null), "lose panel");
        Assert.False(s.gc.Win);
        Assert.False(s.ui.result_Panel.activeSelf);
        // the lose panel lists the level's goals: its score and the ice broken; back goes to the map
        Loop.Frame();
        Func<string, string> text = name => GameObject.Find(name).GetComponent<UILabel>().text;
        Assert.Equal("4", text("HexLosePanel(Clone)/LevelLabel"));
        Assert.Equal(ScoresManager.CurrentPoints + "/1000", text("hex_one_Label"));
        Assert.Equal((21 - GameScene.Ice()) + "/21", text("hex_two_Label"));
        Assert.Null(GameObject.Find("hex_three_Label"));
        GameHost.WatchLevels();
        GameHost.Click("HexLosePanel(Clone)/Out_Button");
        Assert.True(Loop.Until(() => GameHost.level == 3), "map load");
        Assert.Equal(1, myglobal.loadScenes);
    }

    [Fact]
    public void ToolsWorkAfterTheServersYesAndChangeNothingOnItsNo()
    {
        GameScene s = GameScene.Open(1, "board5");
        Action<string> click = name => { GameHost.Click(name); Loop.Frames(15); };
        Action<int, int, string> touch = (x, y, message) => { s.At(x, y).SendMessage(message); Loop.Frame(); };
        int replies = 0;
        Action<object> count = p => replies++;
        MsgDispatch.AddListener(SeverInfo.RECIEVE_LOCAL_MSG, count);
        Action use = () =>
        {
            int n = replies;
            click("start_toolButton");
            Assert.True(Loop.Until(() => replies > n), "server's answer");
            s.Settle();
        };
        PieceScript[,] before;

        // brush: the server has none, then it has one
        PlayerPrefs.SetInt("Brush_num", 1);
        for (int i = 0; i < 2; i++)
        {
            if (i == 1)
            {
                // the refusal set the local count to the server's 0: the brush is bought, the tool closed
                Assert.Equal(0, PlayerPrefs.GetInt("Brush_num"));
                GameScene.Ask(SeverInfo.MsgType.PROPS_RECOVERY, 2101708, 1);
                PlayerPrefs.SetInt("Brush_num", 1);
                click("BrushButton");
            }
            click("BrushButton");
            Assert.True(GameController1.openBrush);
            before = s.Snapshot();
            touch(3, 3, "OnMouseEnter");
            touch(3, 3, "OnMouseExit");
            use();
            Assert.Equal(i == 1, s.At(3, 3).spcl_type != spclType.spTypenull);
            Assert.Equal(i == 1, s.board.useBrush);
            Assert.Empty(GameScene.Gone(before));
        }

        // exchange: two neighbours picked, refused, then swapped
        PlayerPrefs.SetInt("Exchange_num", 1);
        for (int i = 0; i < 2; i++)
        {
            if (i == 1)
            {
                click("EcChangeButton");
                GameScene.Ask(SeverInfo.MsgType.PROPS_RECOVERY, 2101707, 1);
            }
            click("EcChangeButton");
            PieceScript a = s.At(0, 6), b = s.At(1, 6);
            touch(0, 6, "OnMouseEnter");
            touch(0, 6, "OnMouseUp");
            touch(1, 6, "OnMouseEnter");
            touch(1, 6, "OnMouseUp");
            Assert.True(s.board.Exchange_Ready);
            use();
            Assert.Same(i == 1 ? b : a, s.At(0, 6));
            Assert.Same(i == 1 ? a : b, s.At(1, 6));
        }
        Assert.Equal(6, Board.MoveNum);

        // bomb: the server has one, then none left
        PlayerPrefs.SetInt("Bomb_num", 1);
        GameScene.Ask(SeverInfo.MsgType.PROPS_RECOVERY, 2101703, 1);
        for (int i = 0; i < 2; i++)
        {
            PlayerPrefs.SetInt("Bomb_num", 1);
            int score = ScoresManager.CurrentPoints;
            click("BombButton");
            Assert.True(Board.BombOpen);
            before = s.Snapshot();
            touch(3, 3, "OnMouseEnter");
            touch(3, 3, "OnMouseExit");
            use();
            HashSet<(int, int)> gone = GameScene.Gone(before);
            if (i == 0)
            {
                Assert.True(new[] { 2, 3, 4 }.All(x => new[] { 2, 3, 4 }.All(y => gone.Contains((x, y)))));
                Assert.True(ScoresManager.CurrentPoints > score);
                Assert.Equal(0, PlayerPrefs.GetInt("Bomb_num"));
            }
            else
            {
                Assert.Empty(gone);
                Assert.Equal(score, ScoresManager.CurrentPoints);
                Assert.True(Board.BombOpen);
            }
        }
        Assert.Equal(6, Board.MoveNum);
        MsgDispatch.RemoveListener(SeverInfo.RECIEVE_LOCAL_MSG, count);
    }

    [Theory]
    [InlineData(spclType.spTypeXstriped, "0,5 1,5 2,5 3,5 4,5 5,5 6,5 6,4 5,6")]
    [InlineData(spclType.spTypeYstriped, "5,0 5,1 5,2 5,3 5,5 5,6 6,4")]
    [InlineData(spclType.spTypewrapped, "4,4 5,4 6,4 4,5 5,5 6,5 4,6 5,6 6,6")]
    public void ASpecialPieceInALineClearsItsShape(spclType kind, string cells)
    {
        // the line of 3 down column 5, with (5,5) made special
        GameScene s = Special();
        s.At(5, 5).spcl_type = kind;
        PieceScript[,] before = s.Snapshot();
        s.Drag(6, 4, -1, 0, false);
        Assert.True(Loop.Until(() => GameScene.Gone(before).Count > 0));
        HashSet<(int, int)> expected = new HashSet<(int, int)>(cells.Split(' ').Select(c => (int.Parse(c.Split(',')[0]), int.Parse(c.Split(',')[1]))));
        Assert.Equal(expected.OrderBy(c => c), GameScene.Gone(before).OrderBy(c => c));
        s.Settle();
        Assert.Equal(49, s.Pieces().Length);
    }

    [Fact]
    public void MatchesAreFoundOnlyWhereASwapMakesALineAndNeverAtTheStart()
    {
        GameScene s = Special();
        Board b = Board.Instance;
        Assert.True(b.CheckTileMatchY(6, 4, 5, 4, 1));
        Assert.False(b.CheckTileMatchX(6, 4, 5, 4, 1) || b.CheckTileMatchY(5, 4, 6, 4, 1) || b.CheckTileMatchX(5, 4, 6, 4, 1));
        Assert.False(b.CheckTileMatchY4(6, 4, 5, 4, 1));
        Assert.True(b.CheckTileMatchX(2, 2, 2, 3, 1) && b.CheckTileMatchX4(2, 2, 2, 3, 1));
        Assert.False(b.CheckTileMatchY(2, 2, 2, 3, 1));

        // a random level starts with no line of 3 anywhere
        s = GameScene.Open(2, null, 2);
        for (int y = 0; y < Board.rows; y++)
            for (int x = 0; x < Board.columns; x++)
                foreach ((int dx, int dy) in new[] { (1, 0), (0, 1) })
                {
                    PieceScript[] run = Enumerable.Range(0, 3).Select(i => s.At(x + dx * i, y + dy * i)).ToArray();
                    Assert.False(run.All(p => p != null && p._color == run[0]._color && p._color <= PieceColour.Yellow), "line at " + x + "," + y);
                }
    }

    [Fact]
    public void AScorePointResetForANewGroupSpansOnlyTheNewCells()
    {
        scorePoint group = new scorePoint();
        group.countNum(2, 5);
        group.countNum(4, 5);
        group.reset();
        group.countNum(1, 1);
        group.countNum(1, 2);
        Assert.Equal((1, 2), (group.xNum, group.yNum));
    }

    [Fact]
    public void PiecesFallOverAHoleAndNewOnesFillFromTheTop()
    {
        GameScene.Level(42, "0000000 0000000 00000-0 0000000 0000000 0000000 0000000", Pieces);
        GameScene s = GameScene.Open(42);
        PieceScript[,] before = s.Snapshot();
        Assert.Null(before[5, 2]);
        s.Drag(6, 4, -1, 0);
        Assert.Same(before[5, 3], s.At(5, 6));
        Assert.Same(before[5, 1], s.At(5, 5));
        Assert.Same(before[5, 0], s.At(5, 4));
        Assert.Null(s.At(5, 2));
        PieceScript[] fresh = { s.At(5, 3), s.At(5, 1), s.At(5, 0) };
        Assert.All(fresh, p => Assert.True(p != null && !before.Cast<PieceScript>().Contains(p)));
        Assert.Equal(48, s.Pieces().Length);
    }

    [Fact]
    public void AGoalMetEarlyTurnsTheMovesLeftIntoBonusThenWins()
    {
        // one ice cell, on the line of 3 down column 5
        GameScene.Level(43, "0000000 0000000 0000000 0000000 0000000 0000060 0000000", Pieces, 5, LevelType.deletepass, "50;5000;9000");
        GameScene s = GameScene.Open(43);
        Assert.Equal(1, s.board.IceNum);
        s.Drag(6, 4, -1, 0, false);
        Assert.True(Loop.Until(() => s.board.reward.state == 1), "bonus");
        int score = ScoresManager.CurrentPoints;
        Assert.Equal(0, GameScene.Ice());
        Assert.Equal(4, s.board.reward.MoveNumber);
        Assert.True(Loop.Until(() => s.ui.result_Panel.activeSelf), "result");
        Assert.Equal(score + 4 * Reward.MOVE_POINTS, ScoresManager.CurrentPoints);
        Assert.Equal(0, Board.MoveNum);
        Assert.True(s.gc.Win);
        Assert.True(s.ui.Star_Copper.activeSelf);
        Assert.Equal("1/1", s.ui.result_Panel.transform.Find("two_Label").GetComponent<UILabel>().text);
    }
}
