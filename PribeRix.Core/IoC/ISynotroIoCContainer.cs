/*
 * Contract of a dependency container: registrations that build per resolve or once as singletons,
 * keyed by interface or concrete type, with resolution by type and a registration check.
 */
namespace PribeRix.Core.IoC
{
    public interface ISynotroIoCContainer
    {
        void Register<TInterface, TImplementation>() where TImplementation : TInterface;

        void RegisterSingleton<TInterface, TImplementation>() where TImplementation : TInterface;

        void RegisterSingleton<TInterface>(TInterface instance);

        void RegisterConcreteType<T>() where T : class;

        void RegisterConcreteTypeSingleton<T>() where T : class;

        T Resolve<T>();

        bool CanResolve<T>();
    }
}
