// Stand-in for Steamworks.Callback<T> (Steamworks.NET): registered handlers that SteamAPI.RunCallbacks calls with queued results.
using System.Collections.Generic;

namespace Steamworks
{
    internal interface ICallbackHandler
    {
        void Dispatch(object data);
    }

    public sealed class Callback<T> : ICallbackHandler
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func)
        {
            m_Func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            CallbackDispatcher.Register(callback);
            return callback;
        }

        void ICallbackHandler.Dispatch(object data)
        {
            if (data is T param)
            {
                m_Func(param);
            }
        }
    }

    internal static class CallbackDispatcher
    {
        private static readonly List<ICallbackHandler> handlers = new List<ICallbackHandler>();
        private static readonly List<object> pending = new List<object>();

        public static void Register(ICallbackHandler handler)
        {
            handlers.Add(handler);
        }

        public static void Post(object data)
        {
            pending.Add(data);
        }

        public static void Run()
        {
            object[] results = pending.ToArray();
            pending.Clear();
            foreach (object data in results)
            {
                foreach (ICallbackHandler handler in handlers.ToArray())
                {
                    handler.Dispatch(data);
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
