/*
 * Describes download requests and keeps the queue of requests waiting to be downloaded. A LoadInfo
 * fixes a request's URL, result kind (WWWEnum), callback, param and option flags when it is built.
 * LoadInfoQueue keeps pending requests in a linked list: Enqueue adds at the back, Insert adds at
 * the front, and Dequeue takes from the front. It also tracks the URL being downloaded right now,
 * plus cancel and pause flags. Clear drops every queued request except those marked
 * ClearStillCallback, and marks any download still in flight as cancelled. Contains looks for a
 * URL first among the request in flight and then in the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaNo
{
    /// <summary>
    /// What a download is turned into before it reaches the callback.
    /// </summary>
    public enum WWWEnum
    {
        TEXT,
        BYTES,
        TEXTURE,
        ASSETBUNDLE,
        MAIN_ASSET,
    }

    /// <summary>
    /// Receives a download's result (null when it failed) with the request's param.
    /// </summary>
    public delegate void LoadCallback(object obj, object param);

    /// <summary>
    /// Options for one download request, given to the constructor. Most of them can only be read from
    /// outside this class.
    /// </summary>
    public class LoadInfo
    {
        private string url;

        private WWWEnum type;

        private int category;

        private LoadCallback callback;

        private object param;

        private bool needDecode;

        private WWWForm form;

        private bool isChangeCategory; //是否改变下载优先级

        private bool clearStillCallback; //清除下载队列时，是否还要执行回调。状态迁移同步操作，需要在回调里做处理。

        private bool forceLoadOriginURL;//非AssetBundle下载的文件，是否使用原始地址下载。编辑器下面使用本地地址只能下载AssetBundle文件。

        private bool downloadNow;//立即下载

        private bool assetBundleFromLocalFile;//加载AssetBundle的时候，是从本地文件加载还是从wwwcache文件加载。

        private bool insertQueue;//放在队头里

        /// <summary>
        /// Only Url, Category, ManageTag, DontDestroy and IsSaveFile can change after this, so
        /// every other option must be set here.
        /// </summary>
        public LoadInfo(string url, WWWEnum type, LoadCallback callback, object param = null, int category = 0,
            bool needDecode = false, WWWForm form = null, bool isChangeCategory = false, bool clearStillCallback = false,
            bool forceLoadOriginURL = false, bool downloadNow = false, bool assetBundleFromLocalFile = false, bool insertQueue = false)
        {
            this.url = url;
            this.type = type;
            this.callback = callback;
            this.param = param;
            this.category = category;
            this.needDecode = needDecode;
            this.form = form;
            this.isChangeCategory = isChangeCategory;
            this.clearStillCallback = clearStillCallback;
            this.forceLoadOriginURL = forceLoadOriginURL;
            this.downloadNow = downloadNow;
            this.assetBundleFromLocalFile = assetBundleFromLocalFile;
            this.insertQueue = insertQueue;
        }

        /// <summary>
        /// Url can be rewritten after construction. LoadInfoQueue.Contains compares against the
        /// value at that moment, using ordinal string equality.
        /// </summary>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public WWWEnum Type
        {
            get { return type; }
        }

        public int Category
        {
            get { return category; }
            set { category = value; }
        }

        public LoadCallback Callback
        {
            get { return callback; }
        }

        public string ManageTag { get; set; } //下载管理标记，测试代码里比较常用
        public bool DontDestroy { get; set; } // 加载后的资源不会被卸载，非AssetBundle类型加载的资源需要自己手动卸载

        public bool IsSaveFile { get; set; } //是否保存到本地

        public object Param
        {
            get { return param; }
        }

        public bool NeedDecode
        {
            get { return needDecode; }
        }

        public WWWForm Form
        {
            get { return form; }
        }

        public bool IsChangeCategory //是否改变下载优先级
        {
            get { return isChangeCategory; }
        }

        public bool ClearStillCallback //清除下载队列时，是否还要执行回调。状态迁移同步操作，需要在回调里做处理。
        {
            get { return clearStillCallback; }
        }

        public bool ForceLoadOriginURL //非AssetBundle下载的文件，是否使用原始地址下载。编辑器下面使用本地地址只能下载AssetBundle文件。
        {
            get { return forceLoadOriginURL; }
        }

        public bool DownloadNow //立即下载
        {
            get { return downloadNow; }
        }

        //加载AssetBundle的时候，是从本地文件加载还是从wwwcache文件加载。
        public bool AssetBundleFromLocalFile
        {
            get { return assetBundleFromLocalFile; }
        }

        public bool InsertQueue //放在队头里
        {
            get { return insertQueue; }
        }
    }

    public class LoadInfoQueue
    {
        // 待加载队列
        private LinkedList<LoadInfo> mQueue = new LinkedList<LoadInfo>();

        private bool isLoadDone;

        public Dictionary<string, List<LoadInfo>> RestLoadInfo = new Dictionary<string, List<LoadInfo>>();

        /// <summary>
        /// A new queue starts idle: nothing is cancelled or paused. CurrentWWWUrl starts as null,
        /// so IsInMiddleWWW is false.
        /// </summary>
        public LoadInfoQueue()
        {
            IsLoadDone = true;
            IsCancelled = false;
            IsPausing = false;
        }

        public bool IsLoadDone
        {
            set { isLoadDone = value; }
        }

        public bool IsCancelled { get; set; } // 加载取消

        /// <summary>
        /// True exactly when CurrentWWWUrl is not null. Whatever starts or finishes a download must
        /// set it or reset it to null, because Clear and Contains depend on it.
        /// </summary>
        public bool IsInMiddleWWW
        {
            get { return CurrentWWWUrl != null; }
        }

        public string CurrentWWWUrl { get; set; } //当前正在下载的WWW

        public bool IsPausing { get; set; } //是否暂停下载

        public void Enqueue(LoadInfo info)
        {
            mQueue.AddLast(info);
        }

        /// <summary>
        /// The request jumps ahead of everything queued. After Insert(A) then Insert(B), B comes
        /// out first.
        /// </summary>
        public void Insert(LoadInfo info)
        {
            mQueue.AddFirst(info);
        }

        /// <summary>
        /// Callers must check Count() first. On an empty list First is null, so reading Value
        /// throws NullReferenceException.
        /// </summary>
        public LoadInfo Dequeue()
        {
            LoadInfo info = mQueue.First.Value;
            mQueue.RemoveFirst();
            return info;
        }

        public void Remove(LoadInfo info)
        {
            // Removes the first node equal to info, which is a reference match because LoadInfo
            // does not override Equals. Nothing happens if info is absent.
            mQueue.Remove(info);
        }

        public void Clear()
        {
            // The request in flight is not in mQueue, so it is only flagged here. Whoever runs the
            // download has to check IsCancelled.
            if (IsInMiddleWWW)
            {
                IsCancelled = true;
            }
            //清掉队列
            var stillCallback = new List<LoadInfo>();
            // Survivors keep their relative order. For example, [A(keep), B, C(keep)] becomes [A,
            // C].
            while (mQueue.Count > 0)
            {
                var info = mQueue.First.Value;
                if (info.ClearStillCallback)
                {
                    stillCallback.Add(info);
                }
                mQueue.RemoveFirst();
            }
            mQueue.Clear();

            //将需要回调的队列重新添加回队列
            for (int i = 0; i < stillCallback.Count; i++)
            {
                mQueue.AddLast(stillCallback[i]);
            }
            stillCallback.Clear();
            stillCallback = null;
        }

        public int Count()
        {
            return mQueue.Count;
        }

        public bool Contains(string url, out LoadInfo info)
        {
            info = null;
            // A null URL never matches, not even when CurrentWWWUrl is also null.
            if (url == null)
            {
                return false;
            }

            // This returns true while info stays null, because the request in flight is not held
            // in the queue. Callers must not assume info is set when the result is true.
            if (url == CurrentWWWUrl)
            {
                return true;
            }

            // The earliest queued request with that URL wins if several share it.
            foreach (var inQueueInfo in mQueue)
            {
                if (inQueueInfo.Url == url)
                {
                    info = inQueueInfo;
                    return true;
                }
            }

            return false;
        }

        public bool Contains(string url)
        {
            LoadInfo info;
            return Contains(url, out info);
        }
    }
}
