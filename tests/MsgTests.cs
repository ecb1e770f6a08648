/*
 * Covers the messaging layer: MsgDispatch with numeric ids that are queued to the next frame or
 * sent at once, MsgModule queues with insert and clear, Engine's single init, and EventSystem with
 * one delegate type per id, removal during a trigger, pruning of destroyed listeners and logging
 * of handler exceptions. The assembly attribute turns off parallel test runs, so these tests and
 * those of the other files run one at a time over the shared static dispatch state and frame loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZalvaNo;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MsgTests
{
    [Fact]
    public void QueuedMessagesArriveNextFrameInOrderWithTheirFollowUps()
    {
        var got = new List<string>();
        Action<object> a = p =>
        {
            got.Add("a" + p);
            // When a gets 1 it sends 9002 with 3 from inside dispatch; the expected a1, b2, b3
            // shows that follow-up is delivered in the same frame, after the already queued b2.
            if ((int)p == 1) MsgDispatch.SendMsg(9002, 3);
        };
        Action<object> b = p => got.Add("b" + p);
        MsgDispatch.AddListener(9001, a);
        MsgDispatch.AddListener(9002, b);
        MsgDispatch.SendMsg(9001, 1);
        // The long id 9002L reaches the same listener as int 9002.
        MsgDispatch.SendMsg(9002L, 2);
        Assert.Empty(got);
        Loop.Frame();
        Assert.Equal(new[] { "a1", "b2", "b3" }, got);

        // The third argument true delivers at once, without waiting for a frame.
        MsgDispatch.SendMsg(9002, 4, true);
        Assert.Equal("b4", got[got.Count - 1]);

        MsgDispatch.RemoveListener(9002L, b);
        // After removal an immediate send reaches no one, so the count stays at 4.
        MsgDispatch.SendMsg(9002, 5, true);
        MsgDispatch.RemoveListener(9001, a);
        Assert.Equal(4, got.Count);
    }

    [Fact]
    public void ModuleInsertsAheadAndClearDropsQueueAndListeners()
    {
        MsgModule module = MsgModule.Create("Msgs");
        var got = new List<object>();
        module.AddListener("id", p => got.Add(p));
        module.SendMsg("id", "second");
        // InsertMsg puts its message ahead of the one already queued.
        module.InsertMsg("id", "first");
        Loop.Frame();
        Assert.Equal(new object[] { "first", "second" }, got);

        module.SendMsg("id", "dropped");
        // Clear drops the queued "dropped" message and the listener on "id", so the later send to
        // "id" reaches no one.
        module.Clear();
        module.AddListener("other", p => got.Add(p));
        module.SendMsg("id", "unheard");
        Loop.Frame();
        Assert.Equal(2, got.Count);
        MsgModule.Destroy(module);
    }

    [Fact]
    public void EngineInitsOnce()
    {
        // a second Init keeps the engine's object, whose module carries the messages
        object got = null;
        Action<object> listener = p => got = p;
        MsgDispatch.AddListener(9100, listener);
        GameObject first = Engine.Instance.GetGameObject();
        Engine.Instance.Init();
        Assert.Same(first, Engine.Instance.GetGameObject());
        // Sending with true delivers at once, so got is set before the listener is removed.
        Engine.Instance.GetGameObject().GetComponent<MsgModule>().SendMsg(9100, "heard", true);
        MsgDispatch.RemoveListener(9100, listener);
        Assert.Equal("heard", got);
    }
}

public class EventSystemTests
{
    [Fact]
    public void OneDelegateTypePerId()
    {
        var events = new EventSystem<int>();
        events.AddListener<int>(1, i => { });
        // Id 1 already holds an Action<int>; adding an Action<string> to it throws.
        Assert.Throws<Exception>(() => events.AddListener<string>(1, s => { }));
    }

    [Fact]
    public void RemovalDuringTriggerIsAppliedAfterIt()
    {
        var events = new EventSystem<int>();
        var got = new List<string>();
        Action<int> second = i => got.Add("second");
        // first removes second during the trigger; second still runs this time and is gone on the
        // next trigger.
        events.AddListener<int>(1, i => { got.Add("first"); events.RemoveListener(1, second); });
        events.AddListener(1, second);
        events.Trigger(1, 0);
        Assert.Equal(new[] { "first", "second" }, got);
        events.Trigger(1, 0);
        Assert.Equal(new[] { "first", "second", "first" }, got);
    }

    class Holder : MonoBehaviour
    {
        public int calls;
        public void On(int i) { calls++; }
    }

    [Fact]
    public void DestroyedListenerIsSkippedAndDropped()
    {
        var events = new EventSystem<int>();
        Holder holder = new GameObject("holder").AddComponent<Holder>();
        events.AddListener<int>(1, holder.On);
        events.Trigger(1, 0);
        // Unity destroys objects at the end of the frame, so one frame runs before the next
        // trigger.
        UnityEngine.Object.Destroy(holder.gameObject);
        Loop.Frame();
        events.Trigger(1, 0);
        Assert.Equal(1, holder.calls);
        // dropped: the id has no listener left, so one of another type is taken
        events.AddListener<string>(1, s => { });
    }

    [Fact]
    public void ThrowingHandlerIsLoggedAndTheRestRun()
    {
        var events = new EventSystem<int>();
        var logged = new List<string>();
        // logger is static, so it is set back to null right after the trigger.
        EventSystem<int>.logger = logged.Add;
        bool ran = false;
        events.AddListener<int>(1, i => { throw new InvalidOperationException("boom"); });
        events.AddListener<int>(1, i => ran = true);
        // The first handler throws; the second still runs and the exception's message reaches the
        // logger.
        events.Trigger(1, 0);
        EventSystem<int>.logger = null;
        Assert.True(ran);
        Assert.Contains("boom", logged[0]);
    }
}
