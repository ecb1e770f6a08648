/*
 * A Unity component that passes messages, keyed by an object id, to listeners held in an
 * EventSystem. SendMsg either triggers at once on the caller's thread or adds the message to a
 * list guarded by a lock. Update then empties that list each frame. InsertMsg puts a message in
 * front of those already waiting. Clear, which also runs on destroy, drops pending messages and
 * all listeners.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaNo
{
    /// <summary>
    /// 消息模块。
    /// </summary>
    public class MsgModule : MonoBehaviour
    {
        private EventSystem<object> eventSystem = new EventSystem<object>();
        private List<Message> msgQueue = new List<Message>();

        public static MsgModule Create(string name)
        {
            GameObject go = new GameObject();
            if (name != null) {
                go.name = name;
            }
            return go.AddComponent<MsgModule>();
        }

        public static void Destroy(MsgModule msgModule)
        {
            Object.Destroy(msgModule.gameObject);
        }

        public void Clear()
        {
            ClearMsg();
            ClearListener();
        }

        public void ClearListener()
        {
            // Listeners are dropped by replacing the whole EventSystem rather than removing them
            // one by one.
            eventSystem = new EventSystem<object>();
        }

        public void ClearMsg()
        {
            lock (msgQueue) {
                msgQueue.Clear();
            }
        }

        // 添加监听该消息id的处理回调函数,在整个游戏过程中可以重复使用
        public void AddListener(object id , System.Action<object> action)
        {
            eventSystem.AddListener(id , action);
        }

        // 自己不用的时候，移除消息事件
        public void RemoveListener(object id , System.Action<object> action)
        {
            eventSystem.RemoveListener(id , action);
        }

        // 发送消息。
        // executeRightNow: 为true则立刻处理，为false则加入到队列中统一处理。
        public void SendMsg(object id , object param)
        {
            SendMsg(id , param, false);
        }
        /// <summary>
        /// With executeRightNow the message bypasses the queue and runs on the caller's thread,
        /// ahead of anything already queued. Otherwise it waits for the next Update.
        /// </summary>
        public void SendMsg(object id , object param, bool executeRightNow)
        {
            if (executeRightNow) 
            {
                eventSystem.Trigger(id, param);
                return;
            }

            lock(msgQueue)
            {
                msgQueue.Add(new Message(id, param));
            }
        }

        public void InsertMsg(object id , object param)
        {
            lock (msgQueue)
            {
                // The message is delivered before every message already waiting. After
                // InsertMsg(A) then InsertMsg(B), B is handled first.
                msgQueue.Insert(0, new Message(id, param));
            }
        }

        private void Update()
        {
            // The loop runs until the list is empty, so messages that handlers send during this
            // pass are handled in the same frame. A handler that always sends another message
            // keeps this loop running.
            while (!isMsgQueueEmpty()) {
                ProcessOneMsg();
            }
        }

        /// <summary>
        /// 从队列中取出一条消息并处理。
        /// </summary>
        private void ProcessOneMsg()
        {
            Message msg = null;
            // The lock is held only while taking the message, and Trigger runs outside it, so
            // other threads can add messages while handlers run. The null check covers the list
            // being emptied, for example by ClearMsg, after isMsgQueueEmpty returned false.
            lock (msgQueue)
            {
                if (msgQueue.Count > 0)
                {
                    msg = msgQueue[0];
                    msgQueue.RemoveAt(0);
                }
            }

            if (msg != null)
            {
                eventSystem.Trigger(msg.id, msg.param);
            }
        }

        private bool isMsgQueueEmpty()
        {
            lock (msgQueue)
            {
                if (msgQueue.Count > 0)
                {
                    return false;
                }

                return true;
            }
        }

        private void OnDestroy()
        {
            // Destroying the component, for example through Destroy(msgModule), drops anything
            // still queued and all listeners.
            Clear();
        }

        class Message
        {
            public object id;
            public object param;

            public Message(object id , object param)
            {
                this.id = id;
                this.param = param;
            }
        }
    }
}
