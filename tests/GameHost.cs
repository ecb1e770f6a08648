using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// What the tests' host sets up before anything runs: PlayerPrefs in a temp folder and the game's
/// server stand-in, which the game's fixed hosts reach through http_proxy.
/// </summary>
static class GameHost
{
    internal static GameServer.Server server;
    static int port;

    [ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "aot-tests-" + Guid.NewGuid().ToString("N")));
        server = GameServer.Server.Start(0);
        port = server.Port;
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
        // Kept across scenes, as the game's Recieve keeps it once it runs.
        ZalvaNo.Engine.Instance.Init();
        UnityEngine.Object.DontDestroyOnLoad(ZalvaNo.Engine.Instance.GetGameObject());
    }

    internal static void StopServer()
    {
        server.Stop();
    }

    internal static void StartServer()
    {
        server = GameServer.Server.Start(port);
    }

    /// <summary>A new title screen for a new account: the scene, the kept SDK receiver and notifier and the saved state go.</summary>
    internal static void Title(string account)
    {
        Loop.Reset();
        foreach (string kept in new[] { "AF_Recieve", "AndroidNotification" })
        {
            for (GameObject go = GameObject.Find(kept); go != null; go = GameObject.Find(kept))
            {
                UnityEngine.Object.DestroyImmediate(go);
            }
        }
        ZalvaNo.Engine.Instance.GetGameObject().GetComponent<ZalvaNo.MsgModule>()?.ClearMsg();
        PlayerPrefs.DeleteAll();
        Recieve.isFirstLogin = true;
        myglobal.isInitSuccess = false;
        myglobal.isSwitchAccount = false;
        myglobal.isSign = false;
        myglobal.success_sign = 0;
        lifeCtrl.initflag = false;
        Environment.SetEnvironmentVariable("AFSDK_ACCOUNT", account);
        TitleScene.Build();
    }

    internal static int level = -1;

    /// <summary>From now on, level holds the level the game asks to load (-1: none yet).</summary>
    internal static void WatchLevels()
    {
        level = -1;
        Application.levelLoaded = n => level = n;
    }

    internal static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object " + name);
        UICamera.Click(go);
    }
}
