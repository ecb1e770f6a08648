using System;
using UnityEngine;
using Xunit;
using ZalvaNo;

/// <summary>
/// What the screen tests open: a login on the title screen, a server request answered, and the map as
/// the start builds it (examples/Game builds every scene; scene files are not written).
/// </summary>
static class SceneBuilder
{
    /// <summary>Logged in on the title screen: the SDK's sign-in and the init from the server are done.</summary>
    internal static void LoggedIn(string account)
    {
        GameHost.Title(account);
        Assert.True(Loop.Until(() => myglobal.isInitSuccess), "init");
        myglobal.openNext = myglobal.openNext_2 = false;
    }

    /// <summary>Sends a request to RequestServer, as the screens do, and runs frames until its reply is in.</summary>
    internal static void Ask(SeverInfo.MsgData request)
    {
        bool answered = false;
        Action<object> reply = p => answered |= ((SeverInfo.SeverData)p).type == request.type;
        MsgDispatch.AddListener(SeverInfo.RECIEVE_LOCAL_MSG, reply);
        MsgDispatch.SendMsg((int)SeverInfo.MsgType.NETWORK, request, false);
        Assert.True(Loop.Until(() => answered), "reply to " + request.type);
        MsgDispatch.RemoveListener(SeverInfo.RECIEVE_LOCAL_MSG, reply);
    }

    /// <summary>Whether the button is there and its collider on, so that a tap reaches it.</summary>
    internal static bool On(string name)
    {
        GameObject go = GameObject.Find(name);
        return go != null && go.GetComponent<Collider>().enabled;
    }

    /// <summary>The map (scene 1), built as the start builds it.</summary>
    internal static GameController Map()
    {
        Loop.Reset();
        return MapScene.Build();
    }
}
