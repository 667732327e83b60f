// Stand-in for FreshMvvm: FreshIOC.Container, a small IoC container. Register<TI, TImpl>() is a singleton
// unless AsMultiInstance(); Register<T>(instance) always hands out that instance. An unregistered concrete
// class is built on every resolve through its greediest constructor (the one with the most parameters the
// container can fill), recursively; an unregistered interface or abstract class throws.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace FreshMvvm
{
    public interface IRegisterOptions
    {
        IRegisterOptions AsSingleton();

        IRegisterOptions AsMultiInstance();
    }

    /// <summary>
    /// Only type and instance registration and an unnamed resolve are offered, while FreshMvvm's
    /// IFreshIOC also has named registrations, unregistering and more.
    /// </summary>
    public interface IFreshIOC
    {
        IRegisterOptions Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType;

        IRegisterOptions Register<RegisterType>(RegisterType instance) where RegisterType : class;

        ResolveType Resolve<ResolveType>() where ResolveType : class;
    }

    public static class FreshIOC
    {
        internal static readonly FreshTinyIoC.FreshTinyIoCContainer Engine = new FreshTinyIoC.FreshTinyIoCContainer();

        public static IFreshIOC Container => Engine;
    }
}

namespace FreshTinyIoC
{
    using FreshMvvm;

    internal sealed class FreshTinyIoCContainer : IFreshIOC
    {
        private readonly object _gate = new object();
        private readonly Dictionary<(Type, string), Registration> _registrations = new Dictionary<(Type, string), Registration>();

        public IRegisterOptions Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType
        {
            return Add(typeof(RegisterType), string.Empty, new Registration(this, typeof(RegisterImplementation), null));
        }

        public IRegisterOptions Register<RegisterType>(RegisterType instance) where RegisterType : class
        {
            return Add(typeof(RegisterType), string.Empty, new Registration(this, null, instance ?? throw new ArgumentNullException(nameof(instance))));
        }

        public ResolveType Resolve<ResolveType>() where ResolveType : class
        {
            return (ResolveType)Resolve(typeof(ResolveType));
        }

        // Named registrations are used only by the navigation containers (one per container name).
        internal void Register(Type type, object instance, string name)
        {
            Add(type, name, new Registration(this, null, instance));
        }

        internal object Resolve(Type type, string name = "")
        {
            Registration registration;
            lock (_gate)
            {
                _registrations.TryGetValue((type, name), out registration);
            }

            if (registration != null)
            {
                return registration.Get();
            }

            if (name.Length > 0)
            {
                // Failed resolves throw InvalidOperationException in this stub, here and in
                // Construct, unlike TinyIoC, which throws its own resolution exception type.
                throw new InvalidOperationException($"Resolve failed: nothing is registered as {type.FullName} under the name '{name}'.");
            }

            return Construct(type);
        }

        private IRegisterOptions Add(Type type, string name, Registration registration)
        {
            lock (_gate)
            {
                _registrations[(type, name)] = registration;
            }

            return registration;
        }

        private bool IsRegistered(Type type)
        {
            lock (_gate)
            {
                return _registrations.ContainsKey((type, string.Empty));
            }
        }

        private object Construct(Type type)
        {
            var constructor = FindConstructor(type, new HashSet<Type>())
                ?? throw new InvalidOperationException($"Resolve failed: {type.FullName} is not registered and can't be constructed from the container.");
            var arguments = constructor.GetParameters()
                .Select(p => CanResolve(p.ParameterType, new HashSet<Type>()) ? Resolve(p.ParameterType) : p.DefaultValue)
                .ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // A constructor's own exception comes out unwrapped with its stack trace, unlike
                // TinyIoC, which wraps construction failures in its resolution exception.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // The public constructor with the most parameters that the container can fill (a parameter with a
        // default value may stay unfilled).
        private ConstructorInfo FindConstructor(Type type, HashSet<Type> path)
        {
            if (!type.IsClass || type.IsAbstract || type == typeof(string) || type.ContainsGenericParameters || !path.Add(type))
            {
                return null;
            }

            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, new HashSet<Type>(path))));
            path.Remove(type);
            return constructor;
        }

        private bool CanResolve(Type type, HashSet<Type> path)
        {
            return IsRegistered(type) || FindConstructor(type, path) != null;
        }

        private sealed class Registration : IRegisterOptions
        {
            private readonly FreshTinyIoCContainer _owner;
            private readonly Type _implementation;
            private object _instance;
            private bool _singleton = true;

            public Registration(FreshTinyIoCContainer owner, Type implementation, object instance)
            {
                _owner = owner;
                _implementation = implementation;
                _instance = instance;
            }

            public IRegisterOptions AsSingleton()
            {
                _singleton = true;
                return this;
            }

            public IRegisterOptions AsMultiInstance()
            {
                if (_implementation == null)
                {
                    throw new InvalidOperationException("An instance registration can't be multi-instance.");
                }

                _singleton = false;
                return this;
            }

            public object Get()
            {
                if (!_singleton)
                {
                    return _owner.Construct(_implementation);
                }

                lock (this)
                {
                    return _instance ??= _owner.Construct(_implementation);
                }
            }
        }
    }
}
