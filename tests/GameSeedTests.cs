/*
 * Exercises the ZalvaNo helpers the screens build on: sending a method call by name through a
 * GameObject hierarchy, delayed and repeating sends, per-object properties that notify on change,
 * tooltip forwarding, and XML and string serialization. Each test builds its own Receiver objects
 * with Make, advances time through Loop, and destroys its root afterwards. Receiver writes every
 * call it gets as a string, so the assertions compare exact order and content.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZalvaNo;

/// <summary>The GameSeed helpers the game's screens are built on.</summary>
public class GameSeedTests
{
    class Receiver : MonoBehaviour
    {
        public List<string> got = new List<string>();
        /// <summary>
        /// Records the receiver's name, the parameter and the name of the object GetSender returns,
        /// so "leaf:3:mid" means leaf got 3 from a send made on mid.
        /// </summary>
        void Ping(object p) { got.Add(name + ":" + p + ":" + this.GetSender().name); }
        /// <summary>
        /// Reached after SetProp("HP", ...); reading HP back inside the callback shows the new
        /// value is already stored when the notification arrives.
        /// </summary>
        void OnHPChange() { got.Add("HP=" + this.GetProp<int>("HP")); }
    }

    /// <summary>
    /// Parent null makes a root object; the hierarchy matters to the Upwards and Broadcast send
    /// types.
    /// </summary>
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
        // Self reaches only mid, Upwards reaches mid and root, and Broadcast reaches mid and leaf.
        mid.Send("Ping", GSSendType.Self, 1);
        mid.Send("Ping", GSSendType.Upwards, 2);
        mid.Send("Ping", GSSendType.Broadcast, 3);
        Assert.Equal(new[] { "root:2:mid" }, root.got);
        Assert.Equal(new[] { "mid:1:mid", "mid:2:mid", "mid:3:mid" }, mid.got);
        Assert.Equal(new[] { "leaf:3:mid" }, leaf.got);
        // Destroying root also removes mid and leaf, which are its children.
        Object.Destroy(root.gameObject);
    }

    [Fact]
    public void SendRWaitsRepeatsAndCancels()
    {
        Receiver r = Make("timed", null);
        // The asserts pin the timing: nothing after 4 frames, then three calls after 12, which are
        // the single send, the repeating send's first call and one repeat.
        r.SendR("Ping", GSSendType.Self, "once", 0.11f);
        GSSenderR repeat = r.SendR("Ping", GSSendType.Self, "again", 0.11f, 0.1f);
        Loop.Frames(4);
        Assert.Empty(r.got);
        Loop.Frames(8);
        Assert.Equal(3, r.got.Count);
        // After cancelling, the 20 further frames add no call, so the list stays at three.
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
        // An unset property reads as 0 for int, and IsProp reports it absent.
        Assert.Equal(0, r.GetProp<int>("MP"));
        Assert.False(r.IsProp("MP"));
        Object.Destroy(r.gameObject);
    }

    [Fact]
    public void TooltipForwardsTheShowFlag()
    {
        Receiver r = Make("tip", null);
        GSUITooltip tip = r.gameObject.AddComponent<GSUITooltip>();
        tip.MethodName = "Ping";
        // Raises NGUI's tooltip event; GSUITooltip passes the bool on to the method named in
        // MethodName.
        UICamera.Notify(r.gameObject, "OnTooltip", true);
        Assert.Equal(new[] { "tip:True:tip" }, r.got);
        Object.Destroy(r.gameObject);
    }

    public class Save { public object Value; }

    [Fact]
    public void XmlSavesAndStringsRoundTrip()
    {
        Assert.Equal(new List<int> { 1, 2 }, new List<int> { 1, 2 }.Serialize().Deserialize<List<int>>());
        GSPrefs.SaveXML("util.xml", new Save { Value = 1 });
        // The rejected save comes after a good one, and the load still returns 1, so the failed
        // save leaves the earlier file readable.
        Assert.Throws<System.InvalidOperationException>(() => GSPrefs.SaveXML("util.xml", new Save { Value = new List<string>() }));
        Assert.Equal(1, GSPrefs.LoadXML<Save>("util.xml").Value);
    }
}
