/*
 * Tests for lives, the coin shop and server failures, run on the scenes SceneBuilder builds and
 * advanced frame by frame through Loop. Each test logs in under its own account, opens the map and
 * waits with Loop.Until until the state it checks appears. The server-down test stops the server
 * through GameHost, so it restarts it in a finally block, and only after that does it send the
 * retry.
 */
using System;
using UnityEngine;
using Xunit;
using ZalvaNo;

/// <summary>Lives and the server's errors, on the screens that show them.</summary>
public class ServerTests
{
    [Fact]
    public void LivesComeBackOverTimeAndALifePackBoughtWithCoinsAddsThree()
    {
        SceneBuilder.LoggedIn("lives1");
        SceneBuilder.Map();
        // A fresh login holds five lives, so two removals leave the three asserted below.
        lifeCtrl.dellife(true);
        lifeCtrl.dellife(true);
        Assert.Equal(3, lifeCtrl.getlife());
        Loop.Frames(60);
        UILabel left = GameObject.Find("leftTime").GetComponent<UILabel>();
        // The label is built as "00:0" plus the whole seconds left, so this comparison only
        // matches while fewer than ten seconds remain.
        Assert.Equal("00:0" + (int)lifeCtrl.getleftTime(), left.text);
        Assert.True(Loop.Until(() => lifeCtrl.getlife() == 4, 30));
        // After the refill to four, the timer starts again near ten seconds for the next life.
        Assert.InRange(lifeCtrl.getleftTime(), 9, 10);

        SceneBuilder.Ask(new SeverInfo.MsgData { type = SeverInfo.MsgType.PROPS_COINSAWARD, num = 5000 });
        // Two more removals take four lives down to two, so a pack adding three reaches the five
        // asserted below.
        lifeCtrl.dellife(true);
        lifeCtrl.dellife(true);
        MsgDispatch.SendMsg((int)MsgType.PROPS_GOLDWIN, "Life", false);
        Assert.True(Loop.Until(() => lifeCtrl.getlife() == 5));
        Assert.Equal(1000, PlayerPrefs.GetInt("coinNum"));
        // At five lives no refill is pending, so the timer reads -1 and the countdown label is
        // cleared.
        Assert.Equal(-1, lifeCtrl.getleftTime());
        Assert.Equal("", left.text);
    }

    [Fact]
    public void WithTheServerDownEachScreenShowsItsErrorAndTheLevelRetries()
    {
        SceneBuilder.LoggedIn("down1");
        GameController map = SceneBuilder.Map();
        Loop.Frames(260);
        GameHost.StopServer();
        try
        {
            // Each request from here on fails because the server is stopped: the map, the store
            // and the level each show their own error panel.
            map.Levels(1);
            Assert.True(Loop.Until(() => map.tipsPanel.activeSelf), "map");
            Assert.Equal("网络异常,请连接网络再试!", map.tipsText.text);

            GameHost.Click("StoreButton");
            Loop.Frames(10);
            UIView2 store = UnityEngine.Object.FindObjectOfType<UIView2>();
            GameHost.Click("item1.3/coin");
            Assert.True(Loop.Until(() => store.networkAnomalyPanel.activeSelf), "store");

            GameScene level = GameScene.Open(1);
            level.ui.Request(SeverInfo.MsgType.PASS_LEVEL);
            Assert.True(Loop.Until(() => level.gc.tipsPanel.activeSelf), "level");
            // Inside a level the error panel's button offers a retry instead of just closing.
            Assert.Equal("重 试", level.gc.btnText.text);
        }
        finally
        {
            // Restarting in finally keeps the server up for later tests even when an assertion
            // above throws.
            GameHost.StartServer();
        }
        // the restarted server has no scores: only the retried PASS_LEVEL puts a row in the ranking
        GameObject.Find("Game").SendMessage("NetWork_sure");
        Assert.False(GameObject.Find("Game").GetComponent<GameController1>().tipsPanel.activeSelf);
        Assert.True(Loop.Until(() => GameObject.Find("MainPanel").GetComponent<UIControllerGame>().rankPerant.childCount > 0), "ranking after the retry");
    }

    [Fact]
    public void TheStoreRestoresABrushTheServerSaysIsOwned()
    {
        SceneBuilder.LoggedIn("restore1");
        SceneBuilder.Map();
        Loop.Frames(260);
        GameHost.Click("StoreButton");
        Loop.Frames(10);
        SceneBuilder.Ask(new SeverInfo.MsgData { type = SeverInfo.MsgType.PROPS_RECOVERY, props_id = SeverInfo.MOSHUSHUA_LIBAO, num = 1 });
        // The queued PROPS_RECOVERY answer tells the store that the brush pack is owned, and the
        // balance stays at 1000 because restoring costs nothing.
        GameHost.Click("Store(Clone)/ReBuy");
        Assert.True(Loop.Until(() => GameObject.Find("Store(Clone)/BugText") != null), "owned notice");
        Assert.Equal(1000, PlayerPrefs.GetInt("coinNum"));
    }
}
