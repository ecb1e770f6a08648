/*
 * Static entry point for the message system. Every call goes to one MsgModule, which is attached
 * lazily to the Engine's game object. Boxed long ids are turned into int before forwarding.
 */
using System;

namespace ZalvaNo
{
    public class MsgDispatch
    {
        /// <summary>
        /// Ids of the managers that listen for requests.
        /// </summary>
        public static class ManagerName
        {
            /// <summary>
            /// The game's RequestServer (SeverInfo.SEND_LOCAL_MSG).
            /// </summary>
            public const int NetWork = 1;
        }

        static MsgModule _instance;
        /// <summary>
        /// The Engine is initialised on first use if needed. If it has no game object, null is
        /// returned and nothing is cached, so a later call tries again. Until then, AddListener,
        /// RemoveListener and SendMsg silently do nothing.
        /// </summary>
        static MsgModule instance {
            get {
                if (_instance == null) {
                    if (!Engine.Instance.IsInitialed) {
                        Engine.Instance.Init();
                    }
                    if (Engine.Instance.GetGameObject() == null) {
                        return null;
                    }
                    _instance = Engine.Instance.GetGameObject().AddComponent<MsgModule>();
                }
                return _instance;
            }
        }

        public static void AddListener(object id, Action<object> action)
        {
            if (instance != null) {
                // A boxed long and a boxed int with the same value are not equal as object keys.
                // Converting lets a long id match listeners registered with an int.
                // Convert.ToInt32 throws OverflowException when the value is outside the int
                // range.
                if (id is long) {
                    id = Convert.ToInt32(id);
                }
                instance.AddListener(id, action);
            }
        }

        public static void RemoveListener(object id, Action<object> action)
        {
            if (instance != null) {
                if (id is long) {
                    id = Convert.ToInt32(id);
                }
                instance.RemoveListener(id, action);
            }
        }

        public static void SendMsg(object id, object param, bool executeRightNow = false)
        {
            if (instance != null) {
                if (id is long) {
                    id = Convert.ToInt32(id);
                }
                instance.SendMsg(id, param, executeRightNow);
            }
        }
    }
}
