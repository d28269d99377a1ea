/*
 * Maps each registered type to a factory in a concurrent dictionary, where a later registration of
 * the same type replaces the earlier one. Register builds a new instance on every resolve, and
 * RegisterSingleton builds once on first resolve. The container registers itself as
 * ISynotroIoCContainer, so components can receive it. Resolve uses a factory when one exists and
 * otherwise builds a concrete type directly.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace PribeRix.Core.IoC
{
    /// <summary>
    /// Builds registered types through their constructors, resolving each parameter from the
    /// registrations; an unregistered optional parameter takes its default value.
    /// </summary>
    public class SynotroIoCContainer : ISynotroIoCContainer
    {
        private readonly ConcurrentDictionary<Type, Func<object>> _factories = new ConcurrentDictionary<Type, Func<object>>();

        public SynotroIoCContainer()
        {
            RegisterSingleton<ISynotroIoCContainer>(this);
        }

        public void Register<TInterface, TImplementation>() where TImplementation : TInterface
            => _factories[typeof(TInterface)] = () => Build(typeof(TImplementation));

        public void RegisterSingleton<TInterface, TImplementation>() where TImplementation : TInterface
        {
            // Lazy defaults to thread-safe execution, so concurrent first resolves still build a
            // single instance.
            var instance = new Lazy<object>(() => Build(typeof(TImplementation)));
            _factories[typeof(TInterface)] = () => instance.Value;
        }

        public void RegisterSingleton<TInterface>(TInterface instance) => _factories[typeof(TInterface)] = () => instance;

        public void RegisterConcreteType<T>() where T : class => Register<T, T>();

        public void RegisterConcreteTypeSingleton<T>() where T : class => RegisterSingleton<T, T>();

        public T Resolve<T>() => (T)Resolve(typeof(T));

        /// <summary>
        /// True only for registered types, although Resolve can still build an unregistered
        /// concrete class.
        /// </summary>
        public bool CanResolve<T>() => _factories.ContainsKey(typeof(T));

        private object Resolve(Type type)
        {
            if (_factories.TryGetValue(type, out var factory))
                return factory();
            // An unregistered interface or abstract type has nothing to construct.
            if (type.IsInterface || type.IsAbstract)
                throw new InvalidOperationException($"No registration for {type}.");
            return Build(type);
        }

        private object Build(Type type)
        {
            // The constructor with the most parameters that can all be filled wins. For example,
            // with ctor(A) and ctor(A, B), where only A is registered and B has no default,
            // ctor(A) is picked.
            var constructor = type.GetConstructors()
                .Where(c => c.GetParameters().All(CanFill))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault()
                ?? throw new InvalidOperationException($"No constructor of {type} can be filled from the registrations.");
            // Registered parameter types are resolved, which can build their own dependencies in
            // turn; unregistered ones take their declared default.
            return constructor.Invoke(constructor.GetParameters()
                .Select(p => _factories.ContainsKey(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                .ToArray());
        }

        /// <summary>
        /// Unlike a top-level Resolve, an unregistered concrete parameter type is not built here:
        /// it must be registered or have a default value.
        /// </summary>
        private bool CanFill(ParameterInfo parameter) => _factories.ContainsKey(parameter.ParameterType) || parameter.HasDefaultValue;
    }
}
