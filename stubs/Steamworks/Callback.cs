// Stand-in for Steamworks.Callback<T> (Steamworks.NET): registered handlers that SteamAPI.RunCallbacks calls with queued results.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    internal interface IResultHandler
    {
        void Deliver(object result);
    }

    public sealed class Callback<T> : IResultHandler
    {
        private readonly Action<T> handler;

        private Callback(Action<T> handler)
        {
            this.handler = handler;
        }

        public static Callback<T> Create(Action<T> handler)
        {
            Callback<T> callback = new Callback<T>(handler);
            ResultQueue.Register(callback);
            return callback;
        }

        void IResultHandler.Deliver(object result)
        {
            if (result is T typed)
            {
                handler(typed);
            }
        }
    }

    internal static class ResultQueue
    {
        private static readonly List<IResultHandler> handlers = new List<IResultHandler>();
        private static readonly List<object> pending = new List<object>();

        public static void Register(IResultHandler handler)
        {
            handlers.Add(handler);
        }

        public static void Post(object result)
        {
            pending.Add(result);
        }

        public static void Run()
        {
            object[] results = pending.ToArray();
            pending.Clear();
            foreach (object result in results)
            {
                foreach (IResultHandler handler in handlers.ToArray())
                {
                    handler.Deliver(result);
                }
            }
        }

        public static void Clear()
        {
            handlers.Clear();
            pending.Clear();
        }
    }
}
