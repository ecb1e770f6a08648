/*
 * Keeps a publish/subscribe registry in which each EventId maps to a list of delegates that must
 * all share one Action<T> type, fixed by the first listener added. Removals are first recorded in
 * _removeDictionary as pending entries. DoRemove applies them at once unless Trigger is looping
 * over that event; in that case Trigger applies them after its loop. During Trigger, listeners
 * whose Unity target has been destroyed are skipped and queued for removal. Exceptions thrown by
 * listeners are logged through LogOut rather than passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace ZalvaNo
{
    /// <summary>
    /// 事件系统
    /// </summary>
    public class EventSystem<EventId>
    {
        /// <summary>
        /// 使用方法AddListener(),RemoveListener(),Trigger()即可
        /// </summary>
        private Dictionary<EventId, List<Delegate>> _eventDictionary = new Dictionary<EventId, List<Delegate>>();
        /// <summary>
        /// Pending removals per event; filled by RemoveListener and by Trigger for dead targets,
        /// and emptied by DoRemove.
        /// </summary>
        private Dictionary<EventId, List<Delegate>> _removeDictionary = new Dictionary<EventId, List<Delegate>>();

        /// <summary>
        /// True while Trigger is looping over an event's listeners; DoRemove checks it so the list
        /// is not changed during that loop.
        /// </summary>
        private Dictionary<EventId, bool> _triggeringDictionary = new Dictionary<EventId, bool>();

        /// <summary>
        /// 用于 Editor来接管log的输出
        /// </summary>
        public static Action<string> logger;

        /// <summary>
        /// Sends the text to logger when one is set, otherwise to Unity's error log.
        /// </summary>
        private static void LogOut(string str)
        {
            if (logger != null)
            {
                logger(str);
            }
            else
            {
                UnityEngine.Debug.LogError(str);
            }
        }

        public void AddListener<T>(EventId eventId, Action<T> action)
        {
            List<Delegate> actionListLocal;

            if (!_eventDictionary.ContainsKey(eventId))
            {
                actionListLocal = new List<Delegate>(1);
                actionListLocal.Add(action);
                _eventDictionary.Add(eventId, actionListLocal);
                return;
            }

            var delegateList = _eventDictionary[eventId];
            // The first delegate fixes the event's type, so adding an Action<string> to an event
            // that holds Action<int> throws. Adding the same delegate twice keeps two entries, and
            // it then runs twice per Trigger.
            if (action.GetType() != delegateList[0].GetType())
            {
                throw new Exception(
                    string.Format("Add event failed, Event is {0}. Type is {1}, Type added is {2}.", eventId,
                        delegateList[0].GetType().Name,
                        action.GetType().Name));
            }
            else
            {
                delegateList.Add(action);
            }
        }

        /// <summary>
        /// Records the removal and then tries to apply it. Removing a listener that is not
        /// registered does nothing beyond clearing the pending entry.
        /// </summary>
        public void RemoveListener<T>(EventId eventId, Action<T> action)
        {
            List<Delegate> actionListLocal;

            if (_removeDictionary.TryGetValue(eventId, out actionListLocal))
            {
                actionListLocal.Add(action);
            }
            else
            {
                actionListLocal = new List<Delegate>(1);
                actionListLocal.Add(action);
                _removeDictionary.Add(eventId, actionListLocal);
            }

            DoRemove(eventId);
        }

        private void DoRemove(EventId eventId)
        {
            bool isTrig = false;

            if (_triggeringDictionary.TryGetValue(eventId, out isTrig))
            {
                if (isTrig) return;
            }

            List<Delegate> actionListRemove = null;
            List<Delegate> actionListLocal;

            if (_removeDictionary.TryGetValue(eventId, out actionListRemove))
            {
                if (_eventDictionary.TryGetValue(eventId, out actionListLocal))
                {
                    int i = 0;
                    int length = actionListRemove.Count;
                    for (; i < length; i++)
                    {
                        Delegate removeData = actionListRemove[i];
                        // List.Remove drops only the first equal delegate, so a listener added
                        // twice needs two removals.
                        actionListLocal.Remove(removeData);
                    }

                    // An emptied list is dropped, so the next AddListener starts a new list and
                    // may use a different Action<T> type.
                    if (actionListLocal.Count == 0)
                    {
                        _eventDictionary.Remove(eventId);
                    }
                }
            }

            // The pending list is discarded even when the event had no listeners, so a removal
            // never carries over to listeners added later.
            _removeDictionary.Remove(eventId);
        }

        public void Trigger<T>(EventId eventId, T param)
        {
            List<Delegate> actionList;

            if (_eventDictionary.TryGetValue(eventId, out actionList))
            {
                _triggeringDictionary[eventId] = true;

                List<Delegate> needRemoveList = null;

                int i = 0;
                // length is taken before the loop, so a listener added by a handler during this
                // Trigger is not called until the next Trigger.
                int length = actionList.Count;
                for (; i < length; i++)
                {
                    Action<T> action = actionList[i] as Action<T>;
                    if (action != null)
                    {
                        // Target.Equals(null) is true for a destroyed UnityEngine.Object, so
                        // handlers on destroyed components are not called and are queued for
                        // removal below. Static methods have no target and always run.
                        if (action.Method.IsStatic || (action.Target != null && !action.Target.Equals(null)))
                        {
                            try
                            {
                                action(param);
                            }
                            catch (Exception e)
                            {
                                LogOut(e.Message + "\n" + e.StackTrace);
                            }
                        }
                        else
                        {
                            if (needRemoveList == null)
                            {
                                needRemoveList = new List<Delegate>();
                            }
                            needRemoveList.Add(action);
                        }
                    }
                    else
                    {
                        // The flag is cleared before throwing so later DoRemove calls for this
                        // event are not held back.
                        _triggeringDictionary[eventId] = false;
                        throw new Exception("wrong paramter, the type should be" + actionList[i].GetType());
                    }
                }
                _triggeringDictionary[eventId] = false;

                if (needRemoveList != null)
                {
                    if (_removeDictionary.ContainsKey(eventId))
                    {
                        _removeDictionary[eventId].AddRange(needRemoveList);
                    }
                    else
                    {
                        _removeDictionary.Add(eventId, needRemoveList);
                    }
                }

                // Applies both the removals requested by handlers during the loop and the dead
                // targets found in it.
                DoRemove(eventId);
            }
        }
    }
}
