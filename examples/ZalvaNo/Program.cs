// ZalvaNo's example: a listener gets a message on the next frame, then Loader fetches the URL given
// on the command line (http://... or file://...) and prints what comes back.
using System;
using System.IO;
using UnityEngine;
using ZalvaNo;

static class Program
{
    const int HELLO = 1;

    static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: dotnet run --project examples/ZalvaNo -- <url>");
            return 2;
        }
        MsgDispatch.AddListener(HELLO, param => Console.WriteLine("message: " + param));
        MsgDispatch.SendMsg(HELLO, "hello from ZalvaNo");
        Loop.Frame();

        Loader.Instance.Init(Path.Combine(Path.GetTempPath(), "zalvano-cache"));
        object result = null;
        bool done = false;
        Loader.Instance.Load(new LoadInfo(args[0], WWWEnum.TEXT, (obj, param) =>
        {
            result = obj;
            done = true;
        }, "example"));
        Loop.Until(() => done, 30f);
        Console.WriteLine(result == null ? "load failed: " + args[0] : "loaded: " + result);
        return result == null ? 1 : 0;
    }
}
