using UnityEngine;
using Xunit;

/// <summary>A clear against the panels' lock and the tools' score; the boosters picked on the map, in the level.</summary>
public class BoostTests
{
    [Fact]
    public void AClearKeepsAPanelsLockAndAToolsClearCountsItsOwnCascade()
    {
        GameScene s = GameScene.Open(1, "boost1");
        GameHost.Click("setButton");
        Loop.Frames(30);

        // paused as the first taught swap's line goes: all pieces, those that fall in too, stay locked till it goes on
        PieceScript moved = s.At(4, 4);
        s.Drag(4, 4, 1, 0, false);
        Assert.True(Loop.Until(() => moved == null), "cleared");
        GameHost.Click("stopButton");
        s.Settle();
        Assert.All(s.Pieces(), p => Assert.True(p.dragflag));
        s.Drag(2, 1, 0, -1);
        Assert.Equal(5, Board.MoveNum);
        GameHost.Click("stopButton");
        s.Drag(2, 1, 0, -1);
        Assert.Equal(4, Board.MoveNum);

        // after those moves the bomb's clear scores its 9 pieces at 20 each, as a first clear
        GameScene.Ask(SeverInfo.MsgType.PROPS_RECOVERY, 2101703, 1);
        PlayerPrefs.SetInt("Bomb_num", 1);
        GameHost.Click("BombButton");
        Loop.Frames(15);
        s.At(3, 3).SendMessage("OnMouseEnter");
        s.At(3, 3).SendMessage("OnMouseExit");
        int score = ScoresManager.CurrentPoints;
        PieceScript[,] before = s.Snapshot();
        GameHost.Click("start_toolButton");
        Assert.True(Loop.Until(() => GameScene.Gone(before).Count > 0), "bomb");
        Assert.Equal(score + 9 * 20, ScoresManager.CurrentPoints);
    }

    [Fact]
    public void BoostersPickedOnTheLevelPanelAreOnTheBoardOnce()
    {
        SceneBuilder.LoggedIn("boost2");
        foreach (int prop in new[] { 2101704, 2101705, 2101701 })
        {
            GameScene.Ask(SeverInfo.MsgType.PROPS_RECOVERY, prop, 1);
        }
        // level 1 offers no boosters: level 2, once level 1 is passed
        SceneBuilder.Ask(new SeverInfo.MsgData { type = SeverInfo.MsgType.PASS_LEVEL, customs = 1, score = 600 });
        SceneBuilder.Ask(new SeverInfo.MsgData { type = SeverInfo.MsgType.INIT_DATA });
        SceneBuilder.Map();
        Assert.True(Loop.Until(() => SceneBuilder.On("Level2")), "map");
        GameHost.Click("Level2");
        Assert.True(Loop.Until(() => GameObject.Find("LevelNumLabel").GetComponent<UILabel>().text == "2"), "level panel");
        Loop.Frames(60);
        foreach (string booster in new[] { "ColorButton", "BottledButton", "KingButton" })
        {
            Assert.True(SceneBuilder.On(booster), booster);
            GameHost.Click(booster);
        }
        // the start builds the loading screen, then the level, as the game asks for them
        Application.levelLoaded = Program.Build;
        try
        {
            GameHost.Click("Continue");
            Assert.True(Loop.Until(() => Pieces().Length > 0), "level 2");
            PieceScript[] pieces = Pieces();
            Assert.Single(pieces, p => p.spcl_type == spclType.spTypecolor && p._color == PieceColour.Special);
            Assert.Single(pieces, p => p.spcl_type != spclType.spTypenull && p.spcl_type != spclType.spTypecolor);
            Assert.Single(pieces, p => p.isKing && p.spcl_type == spclType.spTypenull && p._color <= PieceColour.Yellow);

            // used once: a retry starts without them
            Application.LoadLevelAsync(2);
            Loop.Frame();
            Assert.True(Loop.Until(() => Pieces().Length > 0), "retry");
            Assert.All(Pieces(), p => Assert.False(p.isKing || p.spcl_type != spclType.spTypenull));
        }
        finally
        {
            Application.levelLoaded = null;
        }
    }

    /// <summary>The pieces of the level the start built (none before it is in).</summary>
    static PieceScript[] Pieces()
    {
        return Board.Instance == null ? new PieceScript[0] : Board.Instance.GameTransform.GetComponentsInChildren<PieceScript>();
    }
}
