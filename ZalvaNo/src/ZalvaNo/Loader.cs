/*
 * Keeps a singleton MonoBehaviour that downloads or reads URLs as text, bytes, textures or asset
 * bundle contents and hands each result to a LoadCallback. Load either starts a one-off coroutine
 * (DownloadNow) or puts the request into a per-category LoadInfoQueue, which its own RoutineUpdate
 * coroutine serves one item at a time. Repeated URLs in a queue wait in RestLoadInfo and receive
 * the same result through InvokeAll. Http results can be saved under SavePath, and
 * ProcessLocalExist redirects later loads to that copy. Results that carry a ManageTag stay in
 * mManageDict and are returned without reloading until cleared. Init must run before Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace ZalvaNo
{
    public class Loader : MonoBehaviour
    {
        /// <summary>
        /// Header that IsBytesValid compares the start of downloaded bundle bytes against, allowing
        /// all of them to be shifted by one constant.
        /// </summary>
        public static readonly byte[] AssetBundleOriginBytes = new byte[] { 85,//U
            110,//n
            105,//i
            116,//t
            121 };//y

        private static Loader the_instance = null;
        /// <summary>
        /// Always ends with '/' once Init has run, so cache paths can be formed by plain
        /// concatenation.
        /// </summary>
        string mSavePath;
        bool mIsWebGL;
        bool mInitialed;

        /// <summary>
        /// One cached result in mManageDict. type lets a lookup ignore data that was loaded as a
        /// different WWWEnum.
        /// </summary>
        private class ManageInfo
        {
            public string manageTag;
            public object data;
            public WWWEnum type;
            public bool dontDestroy;
        };

        /// <summary>
        /// Keyed by URL. A saved http download is keyed by its local cache path instead, which is
        /// the same Url that ProcessLocalExist gives later requests for it.
        /// </summary>
        Dictionary<string, ManageInfo> mManageDict = new Dictionary<string, ManageInfo>();
        /// <summary>
        /// Holds one queue for each requested category c &gt;= 0 and one for its partner -(c+1),
        /// for example 0 and -1, or 3 and -4. Every key gets its own RoutineUpdate coroutine.
        /// </summary>
        Dictionary<int, LoadInfoQueue> mLoadQueues = new Dictionary<int, LoadInfoQueue>();

        /// <summary>
        /// Creating the instance also initializes Engine if needed, because the component is added
        /// to Engine's GameObject.
        /// </summary>
        public static Loader Instance
        {
            get
            {
                if (the_instance == null)
                {
                    if (!Engine.Instance.IsInitialed)
                    {
                        Engine.Instance.Init();
                    }
                    the_instance = Engine.Instance.GetGameObject().AddComponent<Loader>();
                }
                return the_instance;
            }
        }

        public string SavePath
        {
            get { return mSavePath; }
        }

        /// <summary>
        /// Appends '/' when it is missing, so 'cache' becomes 'cache/'. A second call returns false
        /// and changes nothing.
        /// </summary>
        public bool Init(string savePath, bool isWebGL = false)
        {
            if (mInitialed)
            {
                Debug.LogError("!!! Loader Init can Only be called once");
                return false;
            }
            mSavePath = savePath.EndsWith("/") ? savePath : (savePath + "/");
            mIsWebGL = isWebGL;
            mInitialed = true;
            return true;
        }

        /// <summary>
        /// Returns true for a null or empty URL. It also returns true, and sets the_category, when
        /// the URL is already waiting in that category's queue. A category with no queue yet counts
        /// as not handled.
        /// </summary>
        private bool IsUrlHandled(string url, int category, ref int the_category)
        {
            if (String.IsNullOrEmpty(url))
            {
                return true;
            }
            if (mLoadQueues.ContainsKey(category))
            {
                if (mLoadQueues[category].Contains(url))
                {
                    the_category = category;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// A cached entry is answered at once, from inside Load. If its type differs from
        /// info.Type, no callback is made at all; otherwise a coroutine does the load.
        /// </summary>
        private void ProcessImmediateWWW(LoadInfo info)
        {
            string url = info.Url;

            ManageInfo manageInfo;
            if (mManageDict.TryGetValue(url, out manageInfo))
            {
                if (manageInfo.type == info.Type)
                {
                    InvokeCallback(info.Callback, manageInfo.data, info.Param);
                }
            }
            else
            {
                StartCoroutine(DoProcessImmediateWWW(info));
            }
        }

        /// <summary>
        /// Follows the same loading steps as one RoutineUpdate pass, but for a single request, with
        /// no pausing, cancelling, RestLoadInfo merging or AssetBundleFromLocalFile handling.
        /// </summary>
        private IEnumerator DoProcessImmediateWWW(LoadInfo info)
        {
            string url = info.Url;

            bool isWWWFile = true;
            object result = null;
            byte[] theBytes = null;
            if ((mIsWebGL) && (url.IndexOf("http", StringComparison.Ordinal) != 0))
            {
                byte[] pBytes = File.ReadAllBytes(url);
                // The raw bytes are kept only when they will be saved, decrypted or returned as
                // BYTES.
                if (info.IsSaveFile || info.NeedDecode || info.Type == WWWEnum.BYTES)
                    theBytes = pBytes;
                if (info.Type == WWWEnum.TEXT)
                {
                    result = System.Text.Encoding.UTF8.GetString(pBytes);
                }
                else if (info.Type == WWWEnum.BYTES)
                {
                    if(!info.NeedDecode)
                        result = pBytes;
                }
                else if (info.Type == WWWEnum.TEXTURE)
                {
                    // This error is logged for every local TEXTURE on WebGL. Only NeedDecode data
                    // still gets a result, from the bundle branch further down.
                    Debug.LogError("!!! Loader Unspoort load not encrypt local file TEXTURE: " + info.Url);
                }
                else if (info.Type == WWWEnum.ASSETBUNDLE)
                {
                    if (!info.NeedDecode)
                        result = AssetBundle.LoadFromMemory(pBytes);
                }
                else if (info.Type == WWWEnum.MAIN_ASSET)
                {
                    if (!info.NeedDecode)
                    {
                        // MAIN_ASSET loads the first asset by name from a temporary bundle;
                        // Unload(false) then frees the bundle but keeps the loaded asset.
                        var tempAssetBundle = AssetBundle.LoadFromMemory(pBytes);
                        var allAssetNames = tempAssetBundle.GetAllAssetNames();
                        if (allAssetNames != null && allAssetNames.Length > 0)
                        {
                            AssetBundleRequest aabr = tempAssetBundle.LoadAssetAsync(allAssetNames[0]);
                            yield return aabr;
                            result = aabr.asset;
                        }
                        tempAssetBundle.Unload(false);
                    }
                }
                isWWWFile = false;
            }

            if (isWWWFile)
            {
                // Passing a form makes WWW post those fields instead of doing a plain request.
                WWW www = info.Form == null ? new WWW(url) : new WWW(url, info.Form);
                yield return www;
                if (!string.IsNullOrEmpty(www.error) || (Is3GLoadFail(www, info, ref theBytes)))
                {
                    www.Dispose();
                    InvokeCallback(info.Callback, null, info.Param);
                    yield break;
                }

                if (info.IsSaveFile || info.NeedDecode || info.Type == WWWEnum.BYTES)
                {
                    if (theBytes == null)
                        theBytes = www.bytes;
                }
                if (info.Type == WWWEnum.TEXT)
                {
                    result = www.text;
                }
                else if (info.Type == WWWEnum.BYTES)
                {
                    if (!info.NeedDecode)
                        result = theBytes;
                }
                else if (info.Type == WWWEnum.TEXTURE)
                {
                    if (!info.NeedDecode)
                        result = www.texture;
                }
                else if (info.Type == WWWEnum.ASSETBUNDLE)
                {
                    if (!info.NeedDecode)
                        result = www.assetBundle;
                }
                else if (info.Type == WWWEnum.MAIN_ASSET)
                {
                    if (!info.NeedDecode)
                    {
                        var tempAssetBundle = www.assetBundle;
                        var allAssetNames = tempAssetBundle.GetAllAssetNames();
                        if (allAssetNames != null && allAssetNames.Length > 0)
                        {
                            AssetBundleRequest aabr = tempAssetBundle.LoadAssetAsync(allAssetNames[0]);
                            yield return aabr;
                            result = aabr.asset;
                        }
                        tempAssetBundle.Unload(false);
                    }
                }
                www.Dispose();
                www = null;
            }

            //save file
            if (info.IsSaveFile)
            {
                // The saved bytes are the raw downloaded ones, still encrypted when NeedDecode is
                // set, because decryption happens in place only after this write.
                SaveFile(url, theBytes);
            }

            //callback
            if (!info.NeedDecode)
            {
                InvokeCallback(info.Callback, result, info.Param);
            }
            else if (info.Type == WWWEnum.TEXT)
            {
                // TEXT is delivered as read even when NeedDecode is set.
                InvokeCallback(info.Callback, result, info.Param);
            }
            else if (info.Type == WWWEnum.BYTES)
            {
                // Decrypts theBytes in place and hands back the same array.
                DecryptDataNoAlloc(theBytes);
                result = theBytes;
                InvokeCallback(info.Callback, result, info.Param);
            }
            else if (info.Type == WWWEnum.ASSETBUNDLE ||
                     info.Type == WWWEnum.MAIN_ASSET ||
                     info.Type == WWWEnum.TEXTURE)
            {
                // Encrypted ASSETBUNDLE, MAIN_ASSET and TEXTURE data are all decrypted and opened
                // as an asset bundle.
                DecryptDataNoAlloc(theBytes);
                AssetBundleCreateRequest acr = AssetBundle.LoadFromMemoryAsync(theBytes);
                yield return acr;
                AssetBundle assetBundle = acr.assetBundle;
                acr = null;
                if (assetBundle == null)
                {
                    Debug.LogError("!!! assetBundle error: " + info.Url);
                }

                if (info.Type == WWWEnum.ASSETBUNDLE)
                {
                    // A failed bundle load still calls back, with null.
                    result = assetBundle;
                    InvokeCallback(info.Callback, result, info.Param);
                }
                else //MAIN_ASSET || TEXTURE
                {
                    if (assetBundle != null)
                    {
                        AssetBundleRequest tempAssetBundleRequest = assetBundle.LoadAllAssetsAsync();
                        yield return tempAssetBundleRequest;
                        var assets = tempAssetBundleRequest.allAssets;
                        tempAssetBundleRequest = null;
                        if ((assets != null) && (assets.Length > 0))
                        {
                            // Only the first of the bundle's assets is returned. The bundle is
                            // unloaded with false after the callback, so that asset stays usable.
                            result = assets[0];
                        }
                        else
                        {
                            Debug.LogErrorFormat("assetBundle {0} has NO asset", info.Url);
                        }
                    }
                    InvokeCallback(info.Callback, result, info.Param);
                    if (assetBundle != null)
                    {
                        assetBundle.Unload(false);
                    }
                }
            }
            // Caches the result when the request carries a ManageTag and the result is not null.
            ProcessManagerTag(info, result);
        }
        public object Load(LoadInfo info)
        {
            // Returns data only on the queued path, when mManageDict already holds the URL. Every
            // other path returns null and delivers the result through the callback alone.
            if (!mInitialed)
            {
                Debug.LogError("!!! Loader Init is Not be called");
                return null;
            }
            // Negative categories are kept for the partner queues that ProcessLocalExist switches
            // to.
            if (info.Category < 0)
            {
                Debug.LogError("!!! Category must >= 0");
                return null;
            }

            string url = info.Url;
            if (url.IndexOf("http", StringComparison.Ordinal) == 0)
            {
                //处理重复的情况
                int copyIndex = url.IndexOf("//", StringComparison.Ordinal);
                if (copyIndex > 0)
                {
                    string httpStr = url.Substring(0, copyIndex + "//".Length);
                    string endStr = url.Substring(copyIndex + "//".Length);
                    endStr = endStr.Replace("//", "/");
                    info.Url = httpStr + endStr;
                }
            }

            //处理一些已经缓存的情况
            if (!info.ForceLoadOriginURL)
            {
                int resultCategory = info.Category;
                // Checks both the requested queue and its partner -(Category+1), so a URL already
                // waiting in either queue is joined there instead of being loaded twice.
                bool isHandled = IsUrlHandled(info.Url, info.Category, ref resultCategory);
                isHandled = isHandled || IsUrlHandled(info.Url, -(info.Category + 1), ref resultCategory);
                // May rewrite Url to point at a local cached copy, or move the request to another
                // category.
                ProcessLocalExist(info, isHandled, resultCategory);
            }

            //立即显示
            if (info.DownloadNow)
            {
                // Runs after the cache redirect, so an immediate load may also read the local
                // copy.
                ProcessImmediateWWW(info);
                return null;
            }

            //进入队列
            //获取队列分类下的队列，保证没有堆积
            //队列不存在，下载管理器Spawn这个队列
            int category = info.Category;
            // The first Load for a category creates its queue and starts its coroutine.
            if (!mLoadQueues.ContainsKey(category) && !SpawnCoroutine(category))
            {
                return null;
            }

            ManageInfo manageInfo;
            if (mManageDict.TryGetValue(info.Url, out manageInfo))
            {
                // A cached result is returned directly, and its callback is never invoked.
                return manageInfo.data;
            }

            LoadInfoQueue targetQueue = mLoadQueues[category];
            string testUrl = info.Url;
            LoadInfo oldInfo;
            // The URL is already waiting, so the new request joins RestLoadInfo and InvokeAll
            // calls it back with the first request's result.
            if (targetQueue.Contains(testUrl, out oldInfo))
            {
                if (oldInfo != null)
                {
                    // Only the waiting request's DontDestroy and ManageTag reach
                    // ProcessManagerTag, so the newcomer's values are copied onto it.
                    if (info.DontDestroy)
                    {
                        oldInfo.DontDestroy = true;
                    }
                    if (!string.IsNullOrEmpty(info.ManageTag)){
                        oldInfo.ManageTag = info.ManageTag;
                    }
                    if (info.InsertQueue)
                    {
                        // InsertQueue moves the existing request by removing it and inserting it
                        // again, instead of adding a second copy.
                        targetQueue.Remove(oldInfo);
                        targetQueue.Insert(oldInfo);
                    }
                }

                List<LoadInfo> infoList = null;
                if (targetQueue.RestLoadInfo.TryGetValue(testUrl, out infoList))
                {
                    // The flags are also copied to the earlier waiters, so every entry for this
                    // URL agrees.
                    if (info.DontDestroy)
                    {
                        for (int i = 0; i < infoList.Count; i++)
                        {
                            infoList[i].DontDestroy = true;
                        }
                    }
                    if (!string.IsNullOrEmpty(info.ManageTag))
                    {
                        for (int i = 0; i < infoList.Count; i++)
                        {
                            infoList[i].ManageTag = info.ManageTag;
                        }
                    }
                    infoList.Add(info);
                }
                else
                {
                    infoList = new List<LoadInfo>();
                    infoList.Add(info);
                    targetQueue.RestLoadInfo.Add(testUrl, infoList);
                }
            }
            else
            {
                // InsertQueue chooses Insert over Enqueue. Insert is the same call RoutineUpdate
                // uses to put a paused download back at the head.
                if (info.InsertQueue)
                    targetQueue.Insert(info);
                else
                    targetQueue.Enqueue(info);
            }
            return null;
        }


        /// <summary>
        /// Clears both the category and its partner -(category+1) queue. RestLoadInfo waiters
        /// flagged ClearStillCallback are kept, and mManageDict is left alone.
        /// </summary>
        public void ClearQueue(int category)
        {
            LoadInfoQueue loadinfoQueue = null;

            if (mLoadQueues.TryGetValue(category, out loadinfoQueue))
            {
                loadinfoQueue.Clear();
                ClearRestLoadInfo(loadinfoQueue.RestLoadInfo);
            }

            int unHandleCategory = -(category + 1);
            if (mLoadQueues.TryGetValue(unHandleCategory, out loadinfoQueue))
            {
                loadinfoQueue.Clear();
                ClearRestLoadInfo(loadinfoQueue.RestLoadInfo);
            }
        }

        /// <summary>
        /// Matching entries are collected first and removed afterwards. The lists stay in the
        /// dictionary even when they end up empty.
        /// </summary>
        private void ClearRestLoadInfo(Dictionary<string, List<LoadInfo>> restLoadInfo)
        {
            foreach (List<LoadInfo> list in restLoadInfo.Values)
            {
                List<LoadInfo> removeList = new List<LoadInfo>();
                for (int i = 0; i < list.Count; i++)
                {
                    if (!list[i].ClearStillCallback)
                    {
                        removeList.Add(list[i]);
                    }
                }
                for (int i = 0; i < removeList.Count; i++)
                {
                    list.Remove(removeList[i]);
                }
            }
        }

        /// <summary>
        /// Clears every queue, the partner queues included. The coroutines keep running and simply
        /// wait for new items.
        /// </summary>
        public void ClearAllQueues()
        {
            foreach (var queue in mLoadQueues.Values)
            {
                queue.Clear();
                ClearRestLoadInfo(queue.RestLoadInfo);
            }
        }

        public void ClearManagedByTag(string tag, bool isCleanDontDestroy)
        {
            // With isCleanDontDestroy false, entries loaded with DontDestroy are kept. manageTag
            // is never null here because ProcessManagerTag stores only non-empty tags. Keys are
            // gathered first because a Dictionary cannot be changed while it is being enumerated.
            List<string> removeList = new List<string>();
            foreach (KeyValuePair<string, ManageInfo> pair in mManageDict)
            {
                ManageInfo info = pair.Value;
                if (isCleanDontDestroy)
                {
                    if (info.manageTag.Equals(tag))
                    {
                        removeList.Add(pair.Key);
                    }
                }
                else
                {
                    if (info.manageTag.Equals(tag) && !info.dontDestroy)
                    {
                        removeList.Add(pair.Key);
                    }
                }
            }
            for (int i = 0; i < removeList.Count; i++)
            {
                mManageDict.Remove(removeList[i]);
            }
        }

        public void ClearAllManaged(bool isCleanDontDestroy)
        {
            // true empties the whole cache; false keeps only the DontDestroy entries.
            if (isCleanDontDestroy)
            {
                mManageDict.Clear();
            }
            else
            {
                List<string> removeList = new List<string>();
                foreach (KeyValuePair<string, ManageInfo> pair in mManageDict)
                {
                    var info = pair.Value;
                    if (!info.dontDestroy)
                    {
                        removeList.Add(pair.Key);
                    }
                }

                for (int i = 0; i < removeList.Count; i++)
                {
                    mManageDict.Remove(removeList[i]);
                }
            }
        }

        /// <summary>
        /// 修改暂停状态
        /// </summary>
        public void SetQueuePauseState(int category, bool isPause)
        {
            LoadInfoQueue loadinfoQueue = null;

            if (mLoadQueues.TryGetValue(category, out loadinfoQueue))
            {
                loadinfoQueue.IsPausing = isPause;
            }

            // The partner queue is paused or resumed together with the requested one.
            var unHandleCategory = -(category + 1);
            if (mLoadQueues.TryGetValue(unHandleCategory, out loadinfoQueue))
            {
                loadinfoQueue.IsPausing = isPause;
            }
        }

        #region 私有方法
        /// <summary>
        /// Runs for the life of the Loader, serving one request of its category at a time. An empty
        /// or paused queue yields one frame per pass. Cached hits and failed downloads continue at
        /// once, without waiting a frame.
        /// </summary>
        IEnumerator RoutineUpdate(int category)
        {
            LoadInfoQueue queue;
            if (!mLoadQueues.TryGetValue(category, out queue))
            {
                Debug.LogError("!!! RoutineUpdate Error category = " + category);
                yield break;
            }

            while (true)
            {
                if ((queue.Count() > 0) && (!queue.IsPausing))
                {
                    LoadInfo info = queue.Dequeue();
                    string url = info.Url;

                    ManageInfo manageInfo;
                    // A cache hit answers the request and its RestLoadInfo waiters without loading
                    // anything. If the cached type differs, nothing is called.
                    if (mManageDict.TryGetValue(url, out manageInfo))
                    {
                        if (manageInfo.type == info.Type)
                        {
                            InvokeAll(queue, info, manageInfo.data);
                        }
                        continue;
                    }

                    bool isWWWFile = true;
                    object result = null;
                    byte[] theBytes = null;
                    #region webgl和安卓&PC不一样
                    // Same WebGL local-read branch as in DoProcessImmediateWWW.
                    if ((mIsWebGL) && (url.IndexOf("http", StringComparison.Ordinal) != 0))
                    {
                        byte[] pBytes = File.ReadAllBytes(url);
                        if (info.IsSaveFile || info.NeedDecode || info.Type == WWWEnum.BYTES)
                            theBytes = pBytes;
                        if (info.Type == WWWEnum.TEXT)
                        {
                            result = System.Text.Encoding.UTF8.GetString(pBytes);
                        }
                        else if (info.Type == WWWEnum.BYTES)
                        {
                            if(!info.NeedDecode)
                                result = pBytes;
                        }
                        else if (info.Type == WWWEnum.TEXTURE)
                        {
                            Debug.LogError("!!! Loader Unspoort load not encrypt local file TEXTURE: " + info.Url);
                        }
                        else if (info.Type == WWWEnum.ASSETBUNDLE)
                        {
                            if (!info.NeedDecode)
                                result = AssetBundle.LoadFromMemory(pBytes);
                        }
                        else if (info.Type == WWWEnum.MAIN_ASSET)
                        {
                            if (!info.NeedDecode)
                            {
                                var tempAssetBundle = AssetBundle.LoadFromMemory(pBytes);
                                var allAssetNames = tempAssetBundle.GetAllAssetNames();
                                if (allAssetNames != null && allAssetNames.Length > 0)
                                {
                                    AssetBundleRequest aabr = tempAssetBundle.LoadAssetAsync(allAssetNames[0]);
                                    yield return aabr;
                                    result = aabr.asset;
                                }
                                tempAssetBundle.Unload(false);
                            }
                        }
                        isWWWFile = false;
                    }
                    #endregion
                    // AssetBundleFromLocalFile skips WWW entirely; the bundle is opened from disk
                    // further down.
                    if ((isWWWFile)&&(!info.AssetBundleFromLocalFile))
                    {
                        // IsCancelled is reset for each download, so only a cancellation flagged
                        // on the queue while this download runs is seen below.
                        queue.IsCancelled = false;
                        queue.CurrentWWWUrl = url; // 当前正在下载的WWW文件.
                        WWW www = info.Form == null ? new WWW(url) : new WWW(url, info.Form);
                        // Polls once per frame instead of yielding the WWW, so that a pause can
                        // abort the download part-way.
                        while (!www.isDone)
                        {
                            if (queue.IsPausing)
                            {
                                www.Dispose();
                                break;
                            }
                            yield return null;
                        }
                        queue.CurrentWWWUrl = null;

                        // A paused download goes back to the head of its queue and starts again on
                        // resume, unless the queue was cleared meanwhile.
                        if (queue.IsPausing)
                        {
                            if (!queue.IsCancelled || info.ClearStillCallback)
                            {
                                queue.Insert(info);
                            }
                            continue;
                        }

                        // On a cleared queue, the finished download is dropped unless the request
                        // asked for its callback even after clearing.
                        if (queue.IsCancelled && !info.ClearStillCallback)
                        {
                            www.Dispose();
                            continue;
                        }

                        // A failure calls back null to the request and all its waiters; nothing is
                        // saved or cached.
                        if (!string.IsNullOrEmpty(www.error) || (Is3GLoadFail(www, info, ref theBytes)))
                        {
                            www.Dispose();
                            InvokeAll(queue, info, null);
                            continue;
                        }

                        if (info.IsSaveFile || info.NeedDecode || info.Type == WWWEnum.BYTES)
                        {
                            if (theBytes == null)
                                theBytes = www.bytes;
                        }
                        if (info.Type == WWWEnum.TEXT)
                        {
                            result = www.text;
                        }
                        else if (info.Type == WWWEnum.BYTES)
                        {
                            if (!info.NeedDecode)
                                result = theBytes;
                        }
                        else if (info.Type == WWWEnum.TEXTURE)
                        {
                            if (!info.NeedDecode)
                                result = www.texture;
                        }
                        else if (info.Type == WWWEnum.ASSETBUNDLE)
                        {
                            if (!info.NeedDecode)
                                result = www.assetBundle;
                        }
                        else if (info.Type == WWWEnum.MAIN_ASSET)
                        {
                            if (!info.NeedDecode)
                            {
                                var tempAssetBundle = www.assetBundle;
                                var allAssetNames = tempAssetBundle.GetAllAssetNames();
                                if (allAssetNames != null && allAssetNames.Length > 0)
                                {
                                    AssetBundleRequest aabr = tempAssetBundle.LoadAssetAsync(allAssetNames[0]);
                                    yield return aabr;
                                    result = aabr.asset;
                                }
                                tempAssetBundle.Unload(false);
                            }
                        }
                        www.Dispose();
                        www = null;
                    }

                    //save file
                    if (info.IsSaveFile)
                    {
                        SaveFile(url, theBytes);
                    }

                    //callback
                    if ((!info.NeedDecode) && (!info.AssetBundleFromLocalFile))
                    {
                        // Plain results are delivered here. AssetBundleFromLocalFile requests skip
                        // this branch even without NeedDecode and reach the bundle branch below.
                        InvokeAll(queue, info, result);
                    }
                    else if (info.Type == WWWEnum.TEXT)
                    {
                        InvokeAll(queue, info, result);
                    }
                    else if (info.Type == WWWEnum.BYTES)
                    {
                        // Decrypts in place, so the array handed to callbacks is the same one that
                        // was downloaded.
                        DecryptDataNoAlloc(theBytes);
                        result = theBytes;
                        InvokeAll(queue, info, result);
                    }
                    else if (info.Type == WWWEnum.ASSETBUNDLE ||
                        info.Type == WWWEnum.MAIN_ASSET ||
                        info.Type == WWWEnum.TEXTURE)
                    {
                        AssetBundleCreateRequest acr;
                        // Downloaded bytes are decrypted and loaded from memory, while a
                        // local-file bundle is loaded from its path with no decryption.
                        if (!info.AssetBundleFromLocalFile)
                        {
                            DecryptDataNoAlloc(theBytes);
                            acr = AssetBundle.LoadFromMemoryAsync(theBytes);
                        }
                        else
                        {
                            const string FILE_HEADER = "file:///";
                            if (url.IndexOf(FILE_HEADER, StringComparison.Ordinal) == 0)
                            {
                                url = url.Substring(FILE_HEADER.Length);
                            }
                            acr = AssetBundle.LoadFromFileAsync(url);
                        }

                        yield return acr;
                        AssetBundle assetBundle = acr.assetBundle;
                        acr = null;
                        if (assetBundle == null)
                        {
                            Debug.LogError("!!! assetBundle error: " + info.Url);
                        }

                        if (info.Type == WWWEnum.ASSETBUNDLE)
                        {
                            result = assetBundle;
                            InvokeAll(queue, info, result);
                        }
                        else //MAIN_ASSET || TEXTURE
                        {
                            if (assetBundle != null)
                            {
                                AssetBundleRequest tempAssetBundleRequest = assetBundle.LoadAllAssetsAsync();
                                yield return tempAssetBundleRequest;
                                var assets = tempAssetBundleRequest.allAssets;
                                tempAssetBundleRequest = null;
                                if ((assets != null) && (assets.Length > 0))
                                {
                                    // Only the first of the bundle's assets is returned;
                                    // Unload(false) after the callbacks leaves that asset loaded.
                                    result = assets[0];
                                }
                                else
                                {
                                    Debug.LogErrorFormat("assetBundle {0} has NO asset", info.Url);
                                }
                            }
                            InvokeAll(queue, info, result);
                            if (assetBundle != null)
                            {
                                assetBundle.Unload(false);
                            }
                        }
                    }
                    ProcessManagerTag(info, result);
                    // Locals of an iterator live on across yields, so clearing them stops an idle
                    // loop from holding the last result and byte array.
                    result = null;
                    theBytes = null;
                }
                else
                {
                    yield return null;
                }
            }
        }

        private void ProcessManagerTag(LoadInfo info, object result)
        {
            if (!string.IsNullOrEmpty(info.ManageTag) && (result != null))
            {
                ManageInfo manageInfo = new ManageInfo();
                manageInfo.manageTag = info.ManageTag;
                manageInfo.data = result;
                manageInfo.type = info.Type;
                manageInfo.dontDestroy = info.DontDestroy;
                string key = info.Url;
                if (info.IsSaveFile && (key.IndexOf("http", StringComparison.Ordinal) == 0))
                {
                    key = mIsWebGL ? UrlToCachePath(key) : ("file:///" + UrlToCachePath(key));
                }
                mManageDict[key] = manageInfo;
            }
        }

        /// <summary>
        /// Calls the dequeued request, then every RestLoadInfo waiter for the same URL with the
        /// same result, and then forgets those waiters.
        /// </summary>
        private void InvokeAll(LoadInfoQueue queue, LoadInfo info, object result)
        {
            InvokeCallback(info.Callback, result, info.Param);

            string url = info.Url;
            List<LoadInfo> infoList = null;
            if (queue.RestLoadInfo.TryGetValue(url, out infoList))
            {
                foreach (var restInfo in infoList)
                {
                    InvokeCallback(restInfo.Callback, result, restInfo.Param);
                }

                infoList.Clear();
                queue.RestLoadInfo.Remove(url);
            }
        }

        private bool SpawnCoroutine(int category)
        {
            try
            {
                LoadInfoQueue queue = new LoadInfoQueue();
                // The queue is registered before StartCoroutine because StartCoroutine runs
                // RoutineUpdate up to its first yield at once, and RoutineUpdate stops with an
                // error if the queue is missing.
                mLoadQueues[category] = queue;
                StartCoroutine(RoutineUpdate(category));
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        //回调函数
        private void InvokeCallback(LoadCallback callback, object obj, object param)
        {
            try
            {
                // Skips callbacks whose Unity target was destroyed and calls whose param is a
                // destroyed UnityEngine.Object. Exceptions from the callback are logged, so one
                // failing callback does not stop RoutineUpdate.
                if (callback != null && ShouldCallbackBeCalled(callback) && ShouldParamNotBeDestroyed(param))
                {
                    callback(obj, param);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("!!! InvokeCallback " + e.Message);
            }
        }

        private void ProcessLocalExist(LoadInfo info, bool isHandled, int containCategory)
        {
            if (!isHandled)
            {
                string url = info.Url;
                if (url.IndexOf("http", StringComparison.Ordinal) == 0)
                {
                    //处理已经存在的情况
                    string filePath = UrlToCachePath(url);
                    if (File.Exists(filePath))
                    {
                        //如果存在修改成file的模式
                        info.Url = mIsWebGL ? filePath : ("file:///" + filePath);
                        info.IsSaveFile = false;
                    }
                    else if (info.IsChangeCategory)
                    {
                        //更改分类
                        info.Category = -(info.Category + 1);
                    }
                }
            }
            else
            {
                info.Category = containCategory;
            }
        }

        public string GetLocalPathFromUrl(string url)
        {
            // Exposes the cache path that SaveFile writes to and that ProcessLocalExist looks for.
            return UrlToCachePath(url);
        }

        string UrlToCachePath(string url)
        {
            //外链字符串里面包含/会冲突，写一个特殊处理
            if (url.IndexOf("http", StringComparison.Ordinal) != 0)
            {
                // A non-http URL becomes mSavePath followed by its string hash.
                return mSavePath + url.GetHashCode();
            }

            try
            {
                int index = url.IndexOf('/', 8) + 1;
                string path = mSavePath + url.Substring(index);
                if (IsInsideSavePath(path))
                {
                    return path;
                }
            }
            catch
            {
            }

            // Used when the path would resolve outside the save directory or a check throws, for
            // example when a URL shorter than 8 characters makes IndexOf throw.
            return mSavePath + url.GetHashCode();
        }

        private bool IsInsideSavePath(string path)
        {
            // Both paths are made absolute first, so '..' segments are resolved before the prefix
            // test.
            string basePath = Path.GetFullPath(mSavePath);
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns false when either array is null or empty, or when compareBytes is longer than
        /// originBytes; otherwise it returns true only if originBytes begins with compareBytes.
        /// </summary>
        private bool IsByteStartWith(byte[] originBytes, byte[] compareBytes)
        {
            if (originBytes == null || compareBytes == null)
            {
                return false;
            }

            int originLen = originBytes.Length;
            int comparelen = compareBytes.Length;

            if (originLen == 0 || comparelen == 0)
            {
                return false;
            }

            if (comparelen <= originLen)
            {
                bool isMatch = true;
                for (int i = 0; i < comparelen; i++)
                {
                    if (originBytes[i] != compareBytes[i])
                    {
                        isMatch = false;
                        break;
                    }
                }
                return isMatch;
            }

            return false;
        }

        private bool Is3GLoadFail(WWW www, LoadInfo info, ref byte[] theBytes)
        {
            if (Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                return false;
            }

            if (info.Type == WWWEnum.ASSETBUNDLE || info.Type == WWWEnum.MAIN_ASSET)
            {
                if (theBytes == null)
                    theBytes = www.bytes;

                if (!IsBytesValid(theBytes))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Accepts a header whose first bytes all differ from AssetBundleOriginBytes by one
        /// constant, such as every byte 3 higher, or 0 for plain data. This fits
        /// DecryptDataNoAlloc, which shifts all of the first 512 bytes by the same decOffset.
        /// theBytes must not be null.
        /// </summary>
        private bool IsBytesValid(byte[] theBytes)
        {
            int testLength = AssetBundleOriginBytes.Length;

            if (theBytes.Length < testLength)
            {
                return false;
            }

            int decOffset = theBytes[0] - AssetBundleOriginBytes[0];
            for (int i = 1; i < testLength; i++)
            {
                if (theBytes[i] - AssetBundleOriginBytes[i] != decOffset)
                {
                    return false;
                }
            }
            return true;
        }

        private void SaveFile(string url, byte[] bytes)
        {
            string filePath = UrlToCachePath(url);
            // Hash-named paths still contain the '/' that Init appends to mSavePath, so
            // LastIndexOf always finds a directory part for them.
            string dirPath = filePath.Substring(0, filePath.LastIndexOf('/'));
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            File.WriteAllBytes(filePath, bytes);

            // After writing on WebGL, Application.ExternalCall calls the page's SyncFiles
            // function.
            if (mIsWebGL)
            {
                Application.ExternalCall("SyncFiles");
            }
        }

        private bool ShouldCallbackBeCalled(LoadCallback callback)
        {
            // Target.Equals(null) is true for a destroyed UnityEngine.Object, so callbacks on
            // destroyed components are skipped, while static methods always pass.
            if (callback.Method.IsStatic || (callback.Target != null && !callback.Target.Equals(null)))
            {
                return true;
            }

            return false;
        }

        private bool ShouldParamNotBeDestroyed(object param)
        {
            // Non-Unity params, null included, always pass; a UnityEngine.Object param fails once
            // it has been destroyed.
            if (param is Object)
            {
                if ((param as Object).Equals(null))
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        public static void DecryptDataNoAlloc(byte[] input)
        {
            // Works in place on at most the first 4096 bytes and leaves the rest unchanged.
            // decOffset comes from byte 4 and is fixed before the loop, so input needs at least
            // five bytes. Each byte i is lowered by decOffset plus i>>9, which grows by one every
            // 512 bytes: with decOffset 3, byte 10 drops by 3 and byte 1000 by 4. The byte cast
            // wraps the result modulo 256.
            byte db = 121;
            int decOffset = input[4] - db;
            for (int i = Mathf.Min(input.Length, 4096) - 1; i >= 0; --i)
            {
                int tempOffset = (i >> 9) + decOffset;
                input[i] = (byte)(input[i] - tempOffset);
            }
        }
        #endregion
    }
}
