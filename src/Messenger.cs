/*
 * Keeps one multicast delegate per message name in a static dictionary that every caller shares.
 * AddListener combines a handler into it, RemoveListener takes one out, and Broadcast invokes it.
 * Each of them reads the entry through GetListeners, which checks that the stored delegate's type
 * matches the caller's callback type. SetListeners drops the name once its last handler is gone,
 * so the name can then be listened to with other argument types.
 */
using System;
using System.Collections.Generic;

namespace GameFrameWork
{
    /// <summary>
    /// Messages by name. A message keeps its listeners until they are removed, across scene loads
    /// too, and it keeps the argument types it was first listened to with; listening or
    /// broadcasting it with other types throws. A broadcast nobody listens to does nothing.
    /// </summary>
    public static class Messenger
    {
        //消息名 -> 监听者
        private static Dictionary<string, Delegate> _DicEvents = new Dictionary<string, Delegate>();

        public static void AddListener(string eventType, MsgCallback handler)
        {
            // Combining with a null entry gives just the handler. Adding the same handler twice
            // stores it twice, so each broadcast calls it twice.
            _DicEvents[eventType] = (MsgCallback)GetListeners(eventType, typeof(MsgCallback)) + handler;
        }

        public static void AddListener<T>(string eventType, MsgCallback<T> handler)
        {
            _DicEvents[eventType] = (MsgCallback<T>)GetListeners(eventType, typeof(MsgCallback<T>)) + handler;
        }

        public static void AddListener<T, U>(string eventType, MsgCallback<T, U> handler)
        {
            _DicEvents[eventType] = (MsgCallback<T, U>)GetListeners(eventType, typeof(MsgCallback<T, U>)) + handler;
        }

        public static void RemoveListener(string eventType, MsgCallback handler)
        {
            // Removes the last matching occurrence. A handler not in the list leaves the list
            // unchanged. Removing from a name with no listeners gives null and removes nothing. A
            // mismatched callback type throws here as well.
            SetListeners(eventType, (MsgCallback)GetListeners(eventType, typeof(MsgCallback)) - handler);
        }

        public static void RemoveListener<T>(string eventType, MsgCallback<T> handler)
        {
            SetListeners(eventType, (MsgCallback<T>)GetListeners(eventType, typeof(MsgCallback<T>)) - handler);
        }

        public static void RemoveListener<T, U>(string eventType, MsgCallback<T, U> handler)
        {
            SetListeners(eventType, (MsgCallback<T, U>)GetListeners(eventType, typeof(MsgCallback<T, U>)) - handler);
        }

        public static void Broadcast(string eventType)
        {
            MsgCallback callback = (MsgCallback)GetListeners(eventType, typeof(MsgCallback));
            if (callback != null)
            {
                // Delegates are immutable, so handlers added or removed during this call take
                // effect from the next broadcast. A handler that throws stops the handlers after
                // it.
                callback();
            }
        }

        public static void Broadcast<T>(string eventType, T arg1)
        {
            MsgCallback<T> callback = (MsgCallback<T>)GetListeners(eventType, typeof(MsgCallback<T>));
            if (callback != null)
            {
                callback(arg1);
            }
        }

        public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
        {
            MsgCallback<T, U> callback = (MsgCallback<T, U>)GetListeners(eventType, typeof(MsgCallback<T, U>));
            if (callback != null)
            {
                callback(arg1, arg2);
            }
        }

        /// <summary>
        /// The listeners of a message, null when it has none.
        /// </summary>
        private static Delegate GetListeners(string eventType, Type callbackType)
        {
            Delegate listeners;
            _DicEvents.TryGetValue(eventType, out listeners);
            // The type must match exactly: MsgCallback<int> and MsgCallback<object> under one name
            // conflict.
            if (listeners != null && listeners.GetType() != callbackType)
            {
                throw new Exception("Messenger: the message " + eventType + " is listened to as " + listeners.GetType()
                    + ", not as " + callbackType);
            }
            return listeners;
        }

        private static void SetListeners(string eventType, Delegate listeners)
        {
            if (listeners == null)
            {
                _DicEvents.Remove(eventType);
            }
            else
            {
                _DicEvents[eventType] = listeners;
            }
        }
    }
}
