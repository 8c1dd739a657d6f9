// Replacement for StrangeIoC's context and its three binders (injection, signal commands,
// mediation), reading the project's own [Inject] attribute from src/MVCSMeta.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.command.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace strange.extensions.injector.api
{
    public enum InjectionBindingScope { SINGLE_CONTEXT, CROSS_CONTEXT }
}

namespace strange.extensions.mediation.api
{
    public interface IContextable { }
}

namespace strange.extensions.injector.impl
{
    public class InjectionBinding
    {
        internal Type type;
        internal object value;
        internal bool singleton;

        public InjectionBinding To<T>()
        {
            type = typeof(T);
            return this;
        }

        public InjectionBinding ToSingleton()
        {
            singleton = true;
            return this;
        }

        public InjectionBinding ToValue(object o)
        {
            value = o;
            return this;
        }
    }

    public class InjectionBinder
    {
        readonly Dictionary<Type, InjectionBinding> bindings = new Dictionary<Type, InjectionBinding>();

        public InjectionBinding Bind<T>()
        {
            var binding = new InjectionBinding { type = typeof(T) };
            bindings[typeof(T)] = binding;
            return binding;
        }

        public T GetInstance<T>() => (T)GetInstance(typeof(T));

        public object GetInstance(Type type)
        {
            // A missing binding is logged and gives null here, where StrangeIoC throws an
            // injection exception.
            if (!bindings.TryGetValue(type, out var binding))
            {
                UnityEngine.Debug.LogError("No binding for " + type.Name);
                return null;
            }
            if (binding.value != null) return binding.value;
            var instance = Activator.CreateInstance(binding.type);
            if (binding.singleton) binding.value = instance;
            Inject(instance);
            return instance;
        }

        /// <summary>Fills [Inject] properties, from the given values by type first, else from the bindings.</summary>
        public void Inject(object target, params object[] values)
        {
            foreach (var p in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!p.CanWrite || !p.IsDefined(typeof(Inject), true)) continue;
                var value = values.FirstOrDefault(v => v != null && p.PropertyType.IsInstanceOfType(v)) ?? GetInstance(p.PropertyType);
                p.SetValue(target, value);
            }
        }
    }
}

namespace strange.extensions.command.impl
{
    public class Command
    {
        public virtual void Execute() { }
    }

    public class CommandBinding
    {
        internal BaseSignal signal;
        internal InjectionBinder injector;

        /// <summary>Each dispatch makes a new command, injects it with the dispatch's values and runs it.</summary>
        public CommandBinding To<T>() where T : Command, new()
        {
            signal.AddCommand(args =>
            {
                var command = new T();
                injector.Inject(command, args);
                command.Execute();
            });
            return this;
        }
    }

    public class CommandBinder
    {
        internal InjectionBinder injector;

        /// <summary>Binding a signal to a command also makes the signal an injectable singleton.</summary>
        public CommandBinding Bind<T>() where T : BaseSignal
        {
            injector.Bind<T>().ToSingleton();
            return new CommandBinding { signal = injector.GetInstance<T>(), injector = injector };
        }
    }
}

namespace strange.extensions.mediation.impl
{
    public class MediationBinding
    {
        internal Type view;
        internal Dictionary<Type, Type> map;

        public MediationBinding To<T>() where T : Mediator
        {
            map[view] = typeof(T);
            return this;
        }
    }

    public class MediationBinder
    {
        internal InjectionBinder injector;
        readonly Dictionary<Type, Type> map = new Dictionary<Type, Type>();

        public MediationBinding Bind<T>() where T : View => new MediationBinding { view = typeof(T), map = map };

        /// <summary>Injects the view, then gives a bound view its mediator and registers it.</summary>
        internal void Register(View view)
        {
            injector.Inject(view);
            if (!map.TryGetValue(view.GetType(), out var type)) return;
            var mediator = (Mediator)view.gameObject.AddComponent(type);
            injector.Inject(mediator, view);
            view.mediator = mediator;
            mediator.OnRegister();
        }
    }

    public class View : MonoBehaviour
    {
        internal Mediator mediator;

        protected virtual void Awake()
        {
            // Each view registers with the first context whose context view is not destroyed,
            // while StrangeIoC looks for the context through the view's parents.
            strange.extensions.context.impl.MVCSContext.First?.mediationBinder.Register(this);
        }

        protected virtual void Start() { }

        protected virtual void OnEnable()
        {
            if (mediator != null) mediator.OnEnabled();
        }

        protected virtual void OnDestroy()
        {
            if (mediator != null) mediator.OnRemove();
        }
    }

    public class EventView : View { }

    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister() { }

        public virtual void OnRemove() { }

        public virtual void OnEnabled() { }
    }

    public class EventMediator : Mediator { }
}

namespace strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour
    {
        public MVCSContext context { get; set; }

        /// <summary>A context goes with its context view.</summary>
        protected virtual void OnDestroy()
        {
            MVCSContext.contexts.Remove(context);
        }
    }

    public class MVCSContext
    {
        internal static readonly List<MVCSContext> contexts = new List<MVCSContext>();
        public MonoBehaviour contextView;
        public InjectionBinder injectionBinder { get; } = new InjectionBinder();
        public CommandBinder commandBinder { get; }
        public MediationBinder mediationBinder { get; }

        internal static MVCSContext First => contexts.FirstOrDefault(c => c.contextView != null);

        public MVCSContext(MonoBehaviour view)
        {
            contextView = view;
            commandBinder = new CommandBinder { injector = injectionBinder };
            mediationBinder = new MediationBinder { injector = injectionBinder };
            contexts.Add(this);
            mapBindings();
            Launch();
        }

        protected virtual void mapBindings() { }

        public virtual void Launch() { }
    }
}
