/*
 * Keeps one lazily created Engine whose Init creates a single GameObject named ZalvaNo; components
 * such as Loader are attached to it with AddComponent. GetGameObject returns null until Init has
 * run, so callers check IsInitialed first.
 */
using UnityEngine;

namespace ZalvaNo
{
    public class Engine
    {
        private static Engine the_engine;

        //! 全文件操作都是用这个gameobject来做的, 通过AddComponent来扩展
        GameObject the_gameobject;
        //! Init后被设为true，不允许再次Init
        bool mInitialed;

        static Engine()
        {
        }

        public Engine()
        {
        }

        public static Engine Instance
        {
            get
            {
                if (the_engine == null)
                {
                    the_engine = new Engine();
                }
                return the_engine;
            }
        }

        public UnityEngine.GameObject GetGameObject()
        {
            return the_gameobject;
        }

        public bool IsInitialed
        {
            get { return mInitialed; }
        }

        /// <summary>
        /// A second call only logs an error, so the GameObject made by the first call is kept for
        /// the life of the instance.
        /// </summary>
        public void Init()
        {
            if (mInitialed)
            {
                Debug.LogError("!!! Engine already Init");
                return;
            }
            the_gameobject = new GameObject("ZalvaNo");
            mInitialed = true;
        }
    }
}
