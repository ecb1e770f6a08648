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
        lifeCtrl.dellife(true);
        lifeCtrl.dellife(true);
        Assert.Equal(3, lifeCtrl.getlife());
        Loop.Frames(60);
        UILabel left = GameObject.Find("leftTime").GetComponent<UILabel>();
        Assert.Equal("00:0" + (int)lifeCtrl.getleftTime(), left.text);
        Assert.True(Loop.Until(() => lifeCtrl.getlife() == 4, 30));
        Assert.InRange(lifeCtrl.getleftTime(), 9, 10);

        SceneBuilder.Ask(new SeverInfo.MsgData { type = SeverInfo.MsgType.PROPS_COINSAWARD, num = 5000 });
        lifeCtrl.dellife(true);
        lifeCtrl.dellife(true);
        MsgDispatch.SendMsg((int)MsgType.PROPS_GOLDWIN, "Life", false);
        Assert.True(Loop.Until(() => lifeCtrl.getlife() == 5));
        Assert.Equal(1000, PlayerPrefs.GetInt("coinNum"));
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
            map.Levels(1);
            Assert.True(Loop.Until(() => map.tipsPanel.activeSelf), "map");
            Assert.Equal("网络异常,请连接网络再试!", map.tipsText.text);

            GameHost.Click("StoreButton");
            Loop.Frames(10);
            UIView2 store = UnityEngine.Object.FindObjectOfType<UIView2>();
            GameHost.Click("item1.3/coin");
            Assert.True(Loop.Until(() => store.networkAnomalyPanel.activeSelf), "store");

            GameScene level = GameScene.Open(1);
            level.ui.Request(SeverInfo.MsgType.LEVEL_RANK);
            Assert.True(Loop.Until(() => level.gc.tipsPanel.activeSelf), "level");
            Assert.Equal("重 试", level.gc.btnText.text);
        }
        finally
        {
            GameHost.StartServer();
        }
        SceneBuilder.Ask(new SeverInfo.MsgData { type = SeverInfo.MsgType.PASS_LEVEL, customs = 1, score = 100 });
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
        GameHost.Click("Store(Clone)/ReBuy");
        Assert.True(Loop.Until(() => GameObject.Find("Store(Clone)/BugText") != null), "owned notice");
        Assert.Equal(1000, PlayerPrefs.GetInt("coinNum"));
    }

    [Fact]
    public void WhileAPurchaseIsConfirmedTheStoreTabsWaitUntilItsResultCloses()
    {
        SceneBuilder.LoggedIn("confirm1");
        SceneBuilder.Map();
        Loop.Frames(260);
        GameHost.Click("StoreButton");
        Loop.Frames(10);
        UIView2 store = UnityEngine.Object.FindObjectOfType<UIView2>();
        StoreKitEventListener.propTag = "bugCoin";
        StoreKitEventListener.ID = "coinNum6";
        store.buy.gameObject.SetActive(true);
        store.buy.ShowLabel();
        Assert.Equal("是否购买 \"12000金币\"", store.buy.lable.text);
        GameHost.Click("Buying/Buy");
        Assert.Equal(6, StoreKitEventListener.Stata);
        GameHost.Click("Tabs/Tab3");
        Assert.NotEqual("tab3_on", GameObject.Find("Tabs/Tab3").GetComponent<UISprite>().spriteName);

        store.bugText.gameObject.SetActive(true);
        store.bugText.Show(2);
        store.bugText.SendMessage("Hide");
        Assert.Equal(0, StoreKitEventListener.Stata);
        GameHost.Click("Tabs/Tab3");
        Assert.Equal("tab3_on", GameObject.Find("Tabs/Tab3").GetComponent<UISprite>().spriteName);
    }
}
