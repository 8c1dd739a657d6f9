// Replacement for StrangeIoC's signals (strange.extensions.signal.impl): listeners run in the
// order they were added, then the commands bound to the signal.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    public class BaseSignal
    {
        readonly List<Action<object[]>> commands = new List<Action<object[]>>();

        internal void AddCommand(Action<object[]> run) => commands.Add(run);

        protected void RunCommands(params object[] args)
        {
            foreach (var run in commands.ToArray()) run(args);
        }

        protected static void AddUnique<T>(List<T> list, T callback)
        {
            if (!list.Contains(callback)) list.Add(callback);
        }
    }

    public class Signal : BaseSignal
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action callback) => AddUnique(listeners, callback);

        public void RemoveListener(Action callback) => listeners.Remove(callback);

        public void Dispatch()
        {
            foreach (var l in listeners.ToArray()) l();
            RunCommands();
        }
    }

    public class Signal<T> : BaseSignal
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> callback) => AddUnique(listeners, callback);

        public void RemoveListener(Action<T> callback) => listeners.Remove(callback);

        public void Dispatch(T type1)
        {
            foreach (var l in listeners.ToArray()) l(type1);
            RunCommands(type1);
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        readonly List<Action<T, U>> listeners = new List<Action<T, U>>();

        public void AddListener(Action<T, U> callback) => AddUnique(listeners, callback);

        public void RemoveListener(Action<T, U> callback) => listeners.Remove(callback);

        public void Dispatch(T type1, U type2)
        {
            foreach (var l in listeners.ToArray()) l(type1, type2);
            RunCommands(type1, type2);
        }
    }
}
