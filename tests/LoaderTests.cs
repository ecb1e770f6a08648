/*
 * Runs Loader against a local HTTP server. FileServer serves byte payloads under names and counts
 * requests per name, so a test can prove a URL was fetched once. LoaderTests shares one FileServer
 * through the class fixture and one Loader, initialised in the static constructor with a fresh
 * temp save folder. Each test uses its own queue category, so pausing or clearing one test's queue
 * leaves the others alone. answers collects each callback's result and param in arrival order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using ZalvaNo;

/// <summary>Serves /name as the bytes put under that name, 404 otherwise, and counts the hits.</summary>
public sealed class FileServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    /// <summary>
    /// Keyed by the path without its leading slash, such as "dir/saved.txt"; concurrent because Put
    /// runs on the test thread while Serve reads on a pool thread.
    /// </summary>
    public readonly ConcurrentDictionary<string, byte[]> files = new ConcurrentDictionary<string, byte[]>();
    /// <summary>
    /// Counted for every request, 404s included, before the response is written.
    /// </summary>
    public readonly ConcurrentDictionary<string, int> hits = new ConcurrentDictionary<string, int>();
    public readonly string root;

    public FileServer()
    {
        // Binding port 0 lets the OS pick a free port; the probe is stopped so HttpListener can
        // bind that number.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        root = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(root);
        listener.Start();
        // Serve runs in the background without being awaited; closing the listener in Dispose ends
        // it.
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            // GetContextAsync throws once the listener is closed, which is how the loop ends after
            // Dispose.
            try { ctx = await listener.GetContextAsync(); } catch { return; }
            string name = ctx.Request.Url.AbsolutePath.TrimStart('/');
            hits.AddOrUpdate(name, 1, (k, v) => v + 1);
            byte[] body;
            if (!files.TryGetValue(name, out body))
            {
                ctx.Response.StatusCode = 404;
                body = new byte[0];
            }
            // A client that gave up (a download paused in flight) must not stop the server.
            try { ctx.Response.OutputStream.Write(body, 0, body.Length); ctx.Response.Close(); } catch { }
        }
    }

    public string Put(string name, string text)
    {
        files[name] = Encoding.UTF8.GetBytes(text);
        // Returns the full URL, ready to pass to Loader.
        return root + name;
    }

    public void Dispose()
    {
        listener.Close();
    }
}

public class LoaderTests : IClassFixture<FileServer>
{
    /// <summary>
    /// Static and unique per run, so the cache folder starts empty and a download can't be answered
    /// from files left by an earlier run.
    /// </summary>
    static readonly string savePath = Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid().ToString("N"));
    readonly FileServer server;
    /// <summary>
    /// Filled by Answer in the order Loader calls back; tests index it by arrival.
    /// </summary>
    readonly List<KeyValuePair<object, object>> answers = new List<KeyValuePair<object, object>>();

    static LoaderTests()
    {
        // Runs once, before the first instance is built, for all tests that share Loader.Instance.
        Loader.Instance.Init(savePath);
    }

    public LoaderTests(FileServer server)
    {
        this.server = server;
    }

    void Answer(object obj, object param)
    {
        answers.Add(new KeyValuePair<object, object>(obj, param));
    }

    LoadInfo Info(string url, WWWEnum type, int category, object param = null)
    {
        return new LoadInfo(url, type, Answer, param, category);
    }

    /// <summary>
    /// Runs frames until count answers are in; on timeout the message shows how many arrived.
    /// </summary>
    void WaitFor(int count)
    {
        Assert.True(Loop.Until(() => answers.Count >= count), "answers: " + answers.Count);
    }

    [Fact]
    public void LoadsTextAndBytesFromHttpAndFileWithTheParam()
    {
        Loader.Instance.Load(Info(server.Put("a.txt", "hello"), WWWEnum.TEXT, 1, "p1"));
        string file = Path.Combine(savePath, "local.bin");
        Directory.CreateDirectory(savePath);
        File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
        Loader.Instance.Load(Info("file://" + file, WWWEnum.BYTES, 1, "p2"));
        WaitFor(2);
        Assert.Equal("hello", answers[0].Key);
        Assert.Equal("p1", answers[0].Value);
        Assert.Equal(new byte[] { 1, 2, 3 }, answers[1].Key);
        Assert.Equal("p2", answers[1].Value);
    }

    [Fact]
    public void SavedDownloadIsReadFromTheCacheLater()
    {
        string url = server.Put("dir/saved.txt", "kept");
        LoadInfo first = Info(url, WWWEnum.TEXT, 2);
        // IsSaveFile makes Loader write the body to the path GetLocalPathFromUrl gives for this
        // URL.
        first.IsSaveFile = true;
        Loader.Instance.Load(first);
        WaitFor(1);
        Assert.Equal("kept", File.ReadAllText(Loader.Instance.GetLocalPathFromUrl(url)));

        LoadInfo second = Info(url, WWWEnum.TEXT, 2);
        Loader.Instance.Load(second);
        WaitFor(2);
        Assert.Equal("kept", answers[1].Key);
        Assert.StartsWith("file:///", second.Url);
        Assert.Equal(1, server.hits["dir/saved.txt"]);
    }

    [Fact]
    public void ManagedResultIsReturnedUntilItsTagIsCleared()
    {
        string url = server.Put("managed.txt", "m");
        LoadInfo info = Info(url, WWWEnum.TEXT, 3);
        info.ManageTag = "tag";
        // A managed load returns null while nothing is held; once it finishes, a later Load of the
        // same URL returns the held text at once.
        Assert.Null(Loader.Instance.Load(info));
        WaitFor(1);
        Assert.Equal("m", Loader.Instance.Load(Info(url, WWWEnum.TEXT, 3)));

        // Clearing the tag with false drops the held result, so the next Load returns null and
        // downloads again.
        Loader.Instance.ClearManagedByTag("tag", false);
        Assert.Null(Loader.Instance.Load(Info(url, WWWEnum.TEXT, 3)));
        WaitFor(2);

        LoadInfo kept = Info(url, WWWEnum.TEXT, 3);
        kept.ManageTag = "other";
        kept.DontDestroy = true;
        Loader.Instance.Load(kept);
        WaitFor(3);
        // DontDestroy keeps the result through ClearAllManaged(false); only ClearAllManaged(true)
        // removes it.
        Loader.Instance.ClearAllManaged(false);
        Assert.Equal("m", Loader.Instance.Load(Info(url, WWWEnum.TEXT, 3)));
        Loader.Instance.ClearAllManaged(true);
        Assert.Null(Loader.Instance.Load(Info(url, WWWEnum.TEXT, 3)));
    }

    [Fact]
    public void SameUrlQueuedTwiceIsDownloadedOnceForBoth()
    {
        string url = server.Put("twice.txt", "t");
        // Both requests share URL and category; one download answers both, in queue order, with
        // params 1 then 2.
        Loader.Instance.Load(Info(url, WWWEnum.TEXT, 4, 1));
        Loader.Instance.Load(Info(url, WWWEnum.TEXT, 4, 2));
        WaitFor(2);
        Assert.Equal(new object[] { 1, 2 }, answers.Select(a => a.Value));
        Assert.Equal(1, server.hits["twice.txt"]);
    }

    [Fact]
    public void QueuedUrlCachedMeanwhileAnswersItsDuplicatesToo()
    {
        string url = server.Put("cached.txt", "c");
        // The c9.txt load is answered first with a null param, the leading null in the expected
        // order.
        Loader.Instance.Load(Info(server.Put("c9.txt", "0"), WWWEnum.TEXT, 9));
        WaitFor(1);
        Loader.Instance.SetQueuePauseState(9, true);
        // With category 9 paused, params 1 and 2 wait; the tagged request on category 10 fetches
        // the same URL and answers first with 3. On resume the two waiting requests also get "c",
        // giving params null, 3, 1, 2.
        Loader.Instance.Load(Info(url, WWWEnum.TEXT, 9, 1));
        Loader.Instance.Load(Info(url, WWWEnum.TEXT, 9, 2));
        LoadInfo tagged = Info(url, WWWEnum.TEXT, 10, 3);
        tagged.ManageTag = "cached";
        Loader.Instance.Load(tagged);
        WaitFor(2);
        Loader.Instance.SetQueuePauseState(9, false);
        WaitFor(4);
        Assert.Equal(new object[] { null, 3, 1, 2 }, answers.Select(a => a.Value));
        Assert.Equal(new object[] { "0", "c", "c", "c" }, answers.Select(a => a.Key));
    }

    [Fact]
    public void DownloadPausedInFlightIsLoadedOnResumeForAllItsRequests()
    {
        string url = server.Put("paused.txt", "p");
        Loader.Instance.Load(Info(url, WWWEnum.TEXT, 11, 1));
        Loader.Instance.Load(Info(url, WWWEnum.TEXT, 11, 2));
        // One frame lets the download start, so the pause below hits a request already in flight.
        Loop.Frame();
        Loader.Instance.SetQueuePauseState(11, true);
        // Five paused frames bring no answer, although the server has already sent the body.
        Loop.Frames(5);
        Assert.Empty(answers);
        Loader.Instance.SetQueuePauseState(11, false);
        WaitFor(2);
        Assert.Equal(new object[] { 1, 2 }, answers.Select(a => a.Value));
        Assert.Equal(new object[] { "p", "p" }, answers.Select(a => a.Key));
    }

    [Fact]
    public void InsertedRequestGoesFirstAndDownloadNowSkipsThePausedQueue()
    {
        Loader.Instance.Load(Info(server.Put("q0.txt", "0"), WWWEnum.TEXT, 5));
        WaitFor(1);
        Loader.Instance.SetQueuePauseState(5, true);
        // q1 is queued normally, q2 with insertQueue goes ahead of it, and now.txt with
        // downloadNow bypasses the pause and is answered at once. On resume q2 comes before q1,
        // giving 0, now, 2, 1.
        Loader.Instance.Load(Info(server.Put("q1.txt", "1"), WWWEnum.TEXT, 5));
        Loader.Instance.Load(new LoadInfo(server.Put("q2.txt", "2"), WWWEnum.TEXT, Answer, null, 5, insertQueue: true));
        Loader.Instance.Load(new LoadInfo(server.Put("now.txt", "now"), WWWEnum.TEXT, Answer, null, 5, downloadNow: true));
        WaitFor(2);
        // The extra frames show nothing else slips through while the queue is paused.
        Loop.Frames(3);
        Assert.Equal(new object[] { "0", "now" }, answers.Select(a => a.Key));
        Loader.Instance.SetQueuePauseState(5, false);
        WaitFor(4);
        Assert.Equal(new object[] { "0", "now", "2", "1" }, answers.Select(a => a.Key));
    }

    [Fact]
    public void ClearQueueKeepsOnlyRequestsThatStillWantTheirCallback()
    {
        Loader.Instance.Load(Info(server.Put("c0.txt", "0"), WWWEnum.TEXT, 6));
        WaitFor(1);
        Loader.Instance.SetQueuePauseState(6, true);
        Loader.Instance.Load(Info(server.Put("c1.txt", "dropped"), WWWEnum.TEXT, 6));
        // clearStillCallback keeps this request through ClearQueue, while c1 is dropped and never
        // answered.
        Loader.Instance.Load(new LoadInfo(server.Put("c2.txt", "kept"), WWWEnum.TEXT, Answer, null, 6, clearStillCallback: true));
        Loader.Instance.ClearQueue(6);
        Loader.Instance.SetQueuePauseState(6, false);
        WaitFor(2);
        // Frames past the second answer show the dropped request stays silent.
        Loop.Frames(5);
        Assert.Equal(new object[] { "0", "kept" }, answers.Select(a => a.Key));
    }

    [Fact]
    public void FailedDownloadAnswersNull()
    {
        // missing.txt was never Put, so the server answers 404 and the callback gets a null result
        // with its param.
        Loader.Instance.Load(Info(server.root + "missing.txt", WWWEnum.TEXT, 7, "p"));
        WaitFor(1);
        Assert.Null(answers[0].Key);
        Assert.Equal("p", answers[0].Value);
    }

    [Fact]
    public void NeedDecodeBytesAreDecodedByTheBundleOffset()
    {
        // 1200 bytes that start with the "UnityFS" signature, zeros after it.
        byte[] plain = new byte[1200];
        Encoding.ASCII.GetBytes("UnityFS").CopyTo(plain, 0);
        byte[] coded = new byte[plain.Length];
        for (int i = 0; i < plain.Length; i++)
        {
            // Each byte is raised by 3 plus its 512-byte block number: index 0 by 3, index 600 by
            // 4 (600 >> 9 is 1), index 1100 by 5. The assert below shows needDecode turns this
            // back into plain.
            coded[i] = (byte)(plain[i] + (i >> 9) + 3);
        }
        server.files["coded.bin"] = coded;
        Loader.Instance.Load(new LoadInfo(server.root + "coded.bin", WWWEnum.BYTES, Answer, null, 8, needDecode: true));
        WaitFor(1);
        Assert.Equal(plain, answers[0].Key);
    }
}
