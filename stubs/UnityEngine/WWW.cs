// Stand-in for the Unity engine (not Unity itself): WWW and WWWForm over HttpClient (the standard
// http_proxy setting applies), file:// reads, and asset bundles in a plain form: a bundle made from
// bytes holds one asset, a TextAsset of those bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;
        byte[] data;
        string errorText;

        public string url { get; private set; }

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.Ordinal))
            {
                try
                {
                    data = File.ReadAllBytes(url.Substring("file://".Length));
                }
                catch (Exception e)
                {
                    errorText = e.Message;
                }
                task = Task.CompletedTask;
                return;
            }
            task = Fetch(url, form);
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(url, cancel.Token)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token);
                byte[] body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                if (!response.IsSuccessStatusCode)
                {
                    errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                data = body;
            }
            catch (Exception e)
            {
                errorText = e.Message;
            }
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public string error
        {
            get { return isDone ? errorText : null; }
        }

        public byte[] bytes
        {
            get { return isDone && data != null ? data : new byte[0]; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(0, 0);
                t.LoadImage(bytes);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get { return AssetBundle.LoadFromMemory(bytes); }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }

    public class AssetBundle : Object
    {
        readonly TextAsset asset;

        AssetBundle(byte[] data)
        {
            asset = new TextAsset(data) { name = "asset" };
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return new AssetBundle(binary);
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            // The request comes back already done, unlike Unity, whose async bundle loads finish
            // on a later frame.
            return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary), done = true };
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundle bundle = File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
            return new AssetBundleCreateRequest { assetBundle = bundle, done = true };
        }

        public string[] GetAllAssetNames()
        {
            return new[] { asset.name };
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return new AssetBundleRequest { asset = name == asset.name ? asset : null, allAssets = new Object[] { asset }, done = true };
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            return new AssetBundleRequest { asset = asset, allAssets = new Object[] { asset }, done = true };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                asset.destroyed = true;
            }
            destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get; internal set; }
    }
}
