using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZalvaNo;

/// <summary>The message ids and the GameSeed helpers the game's screens are built on.</summary>
public class GameSeedTests
{
    [Fact]
    public void EverySenderReachesItsListener()
    {
        // (as the sender writes it, as the listener writes it)
        var pairs = new object[,]
        {
            { (int)Define.MSG_ID.REQUEST_SERVER, (int)SeverInfo.MsgType.INIT_DATA },
            { (int)SeverInfo.MsgType.NETWORK, (int)SeverInfo.MsgType.INIT_DATA },
            { MsgDispatch.ManagerName.NetWork, (int)SeverInfo.MsgType.INIT_DATA },
            { (int)MsgField.LOGIC, (int)SeverInfo.MsgType.INIT_DATA },
            { (int)MsgHandleId.LOGIC, (int)SeverInfo.MsgType.INIT_DATA },
            { (int)ZalvaNo.MsgID.SEND_TO_SEVER, (int)SeverInfo.MsgType.INIT_DATA },
            { MsgEnum.SHOW_UI_TIPS, (int)SeverInfo.MsgType.INIT_DATA },
            { SeverInfo.RECIEVE_LOCAL_MSG, (int)MsgType.PROPS_DEDUCT },
            { SeverInfo.RECIEVE_LOCAL_MSG, MsgEnum.ET_HttpRequestOnIxdaNix },
            { SeverInfo.RECIEVE_LOCAL_MSG, (int)MsgHandleId.NETWORK },
            { SeverInfo.RECIEVE_LOCAL_MSG, (int)SeverInfo.MsgType.USER_GOLD },
            { SeverInfo.INIT_LOCAL_MSG, (int)ZalvaNo.MsgID.INIT_DATA },
            { SeverInfo.NETWORK_ANOMALY_LOCAL_MSG, (int)MsgType.MSG_NETWOEK_ANOMALY },
            { SeverInfo.NETWORK_ANOMALY_LOCAL_MSG, MsgEnum.MSG_NETWORK_ANOMALY },
            { SeverInfo.NETWORK_ANOMALY_LOCAL_MSG, (int)ZalvaNo.MsgID.NETWORK_ANOMALY },
            { (int)Define.MSG_ID.LOGIN_RET, (int)SeverInfo.MsgType.SDK_LOGIN_SUCCESS },
            { (int)ZalvaNo.MsgID.CLICK_BACK_UP, (int)MsgType.PROPS_GOLDWIN },
            { (int)ZalvaNo.MsgID.CLICK_GIVE_UP, SeverInfo.BUYPROP_LOCAL_MSG },
            { (int)ZalvaNo.MsgID.NEW_EXCHANGE, SeverInfo.BUYPROP_IN_SCENE_LOCAL_MSG },
            { (int)ZalvaNo.MsgID.BUG_COIN, SeverInfo.RECHARGE_LOCAL_MSG },
            { (int)MsgField.UI, (int)GameMsgs.tools_num_change },
            { MsgEnum.ET_HttpRequestOnIxdaNix_setlife, (int)SeverInfo.MsgType.UPDATE_TOOL },
            { SeverInfo.CALL_RECHARGE_MSG, (int)Define.EVENT_ID.RECHARGE },
        };
        for (int i = 0; i < pairs.GetLength(0); i++)
        {
            object got = null;
            System.Action<object> listener = p => got = p;
            MsgDispatch.AddListener(pairs[i, 1], listener);
            MsgDispatch.SendMsg(pairs[i, 0], i, true);
            MsgDispatch.RemoveListener(pairs[i, 1], listener);
            Assert.True(i.Equals(got), "pair " + i);
        }
    }

    class Receiver : MonoBehaviour
    {
        public List<string> got = new List<string>();
        void Ping(object p) { got.Add(name + ":" + p + ":" + this.GetSender().name); }
        void OnHPChange() { got.Add("HP=" + this.GetProp<int>("HP")); }
    }

    static Receiver Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<Receiver>();
    }

    [Fact]
    public void SendReachesSelfAncestorsOrChildren()
    {
        Receiver root = Make("root", null);
        Receiver mid = Make("mid", root.transform);
        Receiver leaf = Make("leaf", mid.transform);
        mid.Send("Ping", GSSendType.Self, 1);
        mid.Send("Ping", GSSendType.Upwards, 2);
        mid.Send("Ping", GSSendType.Broadcast, 3);
        Assert.Equal(new[] { "root:2:mid" }, root.got);
        Assert.Equal(new[] { "mid:1:mid", "mid:2:mid", "mid:3:mid" }, mid.got);
        Assert.Equal(new[] { "leaf:3:mid" }, leaf.got);
        Object.Destroy(root.gameObject);
    }

    [Fact]
    public void SendRWaitsRepeatsAndCancels()
    {
        Receiver r = Make("timed", null);
        r.SendR("Ping", GSSendType.Self, "once", 0.11f);
        GSSenderR repeat = r.SendR("Ping", GSSendType.Self, "again", 0.11f, 0.1f);
        Loop.Frames(4);
        Assert.Empty(r.got);
        Loop.Frames(8);
        Assert.Equal(3, r.got.Count);
        repeat.CancelRepeatSend();
        Loop.Frames(20);
        Assert.Equal(new[] { "timed:once:timed", "timed:again:timed", "timed:again:timed" }, r.got);
        Object.Destroy(r.gameObject);
    }

    [Fact]
    public void SetPropStoresAndNotifies()
    {
        Receiver r = Make("props", null);
        r.SetProp("HP", 5);
        r.SetProp("HP", 7);
        Assert.Equal(new[] { "HP=5", "HP=7" }, r.got);
        Assert.Equal(0, r.GetProp<int>("MP"));
        Assert.False(r.IsProp("MP"));
        Object.Destroy(r.gameObject);
    }

    class Done : MonoBehaviour
    {
        public bool done;
        void Finished() { done = true; }
    }

    [Fact]
    public void MoveToTweensLocallyAndCallsBack()
    {
        GameObject parent = new GameObject("parent");
        parent.transform.position = new Vector3(100, 0, 0);
        Done child = new GameObject("child").AddComponent<Done>();
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.gameObject.MoveTo("position", new Vector3(10, 20, 0), "time", 0.5f, "oncomplete", "Finished");
        Loop.Frames(10);
        Assert.InRange(child.transform.localPosition.x, 0.1f, 9.9f);
        Loop.Frames(30);
        Assert.Equal(new Vector3(10, 20, 0), child.transform.localPosition);
        Assert.True(child.done);
        Assert.Empty(GSTweenExtends.ConvertArgs("time", 1f, "odd"));
        Object.Destroy(parent);
    }
}
