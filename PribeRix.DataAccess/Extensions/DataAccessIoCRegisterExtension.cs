using PribeRix.Core;
using PribeRix.Core.Entities;
using PribeRix.Core.IoC;
using PribeRix.DataAccess.Accessor;
using PribeRix.DataAccess.DataAccessor;

namespace PribeRix.DataAccess.Extensions
{
    /// <summary>
    /// Extensions for easier resolution of generic DataAccessor and Repository per entity/dto pairs.
    /// </summary>
    public static class DataAccessIoCRegisterExtension
    {
        /// <summary>
        /// Register the data access and repository of an entity, on to the specific container.
        /// </summary>
        /// <param name="container">The IoC container in use.</param>
        /// <param name="registerDataAccessorAsSingleton">Default false. Whether to register DataAccessor as a singleton or not.</param>
        /// <param name="registerRepositoryAsConcreteType">Default true. If true use the TRepository sent as concrete type, otherwise create an interface type from it, for when implementing a specific repository.</param>
        /// <param name="registerRepositoryAsSingleton">Default false. Whether to register Repository as a singleton or not.</param>
        /// <typeparam name="TEntity">The core business entity type.</typeparam>
        /// <typeparam name="TEntityDTO">The DTO entity type.</typeparam>
        /// <typeparam name="TCommonInterface">The common interface for both DTO and Entity</typeparam>
        /// <typeparam name="TEntityIdType">The type of the Entity Id key.</typeparam>
        /// <typeparam name="TDataAccessor">The <see cref="ISynotroDataAccessor{TEntity, TEntityDto}"/> implamentation to instantiate for data access, eg: <see cxref="MongoDbEntityDAAppointment"/></typeparam>
        /// <typeparam name="TRepository">The TRepository implaments or contains <see cref="ISynotroRepository"/> methods, type to register as abstraction to the Entity, eg: <see cref="EntityRepositoryAppointment"/></typeparam>
        public static void RegisterDataAccess<TEntity, TEntityDTO, TCommonInterface, TEntityIdType, TDataAccessor, TRepository>(
            this ISynotroIoCContainer container,
            bool registerDataAccessorAsSingleton = false,
            bool registerRepositoryAsSingleton = false,
            bool registerRepositoryAsConcreteType = true)
            where TEntity : class, ISynotroEntity<TEntityIdType>, TCommonInterface
            where TEntityDTO : class, ISynotroEntityDto<TEntity, TEntityIdType>, TCommonInterface
            where TCommonInterface : class, ISynotroEntity<TEntityIdType>
            where TDataAccessor : class, ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType>
            where TRepository : class, ISynotroRepository<TEntity, TCommonInterface, TEntityIdType>
        {
            // The common interface maps to the entity and the DTO interface maps to the DTO type;
            // GetNewDTOFromEntity resolves the latter, so leaving it out makes DTO creation fail
            // at run time.
            container.Register<TCommonInterface, TEntity>();
            container.Register<ISynotroEntityDto<TEntity, TEntityIdType>, TEntityDTO>();

            // A singleton accessor is shared by every repository that receives it, so any state it
            // holds, such as an open transaction, is shared as well.
            if(registerDataAccessorAsSingleton)
                container.RegisterSingleton<ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType>, TDataAccessor>();
            else
                container.Register<ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType>, TDataAccessor>();

            // When false, the repository is reachable only through ISynotroRepository; when true, only
            // through its own concrete type, and nothing is registered under the interface.
            if(!registerRepositoryAsConcreteType)
            {
                if (registerRepositoryAsSingleton)
                    container.RegisterSingleton<ISynotroRepository<TEntity, TCommonInterface, TEntityIdType>, TRepository>();
                else
                    container.Register<ISynotroRepository<TEntity, TCommonInterface, TEntityIdType>, TRepository>();
            }
            else
            {
                // Registering a singleton repository over a transient accessor keeps the first
                // accessor instance for the life of the container.
                if (registerRepositoryAsSingleton)
                    container.RegisterConcreteTypeSingleton<TRepository>();
                else
                container.RegisterConcreteType<TRepository>();
            }
        }

        /// <summary>
        /// Register the data access and repository of an entity on to the specific container.
        /// </summary>
        /// <param name="container">The IoC container in use.</param>
        /// <param name="registerDataAccessorAsSingleton">Default false. Whether to register DataAccessor as a singleton or not.</param>
        /// <param name="registerRepositoryAsSingleton">Default false. Whether to register Repository as a singleton or not.</param>
        /// <typeparam name="TEntity">The core business entity type.</typeparam>
        /// <typeparam name="TEntityDTO">The DTO entity type.</typeparam>
        /// <typeparam name="TCommonInterface">The common interface for both DTO and Entity</typeparam>
        /// <typeparam name="TEntityIdType">The type of the Entity Id key.</typeparam>
        /// <typeparam name="TDataAccessor">The <see cref="ISynotroDataAccessor{TEntity, TEntityDto}"/> implamentation to instantiate for data access, eg: <see cxref="MongoDbEntityDAAppointment"/></typeparam>
        /// <typeparam name="TRepositoryInterface">The common repository type which the TRepository implaments or contains <see cref="ISynotroRepository"/> methods, eg: <see cref="IEntityRepositoryAppointment"/></typeparam>
        /// <typeparam name="TRepository">The specific implamantation of the Repository to register type to, eg: <see cref="EntityRepositoryAppointment"/> which uses suffix match in accordance to a type that Extends TRepository</typeparam>
        public static void RegisterDataAccess<TEntity, TEntityDTO, TCommonInterface, TEntityIdType, TDataAccessor, TRepositoryInterface, TRepository>(
            this ISynotroIoCContainer container,
            bool registerDataAccessorAsSingleton = false,
            bool registerRepositoryAsSingleton = false)
            where TEntity : class, ISynotroEntity<TEntityIdType>, TCommonInterface
            where TEntityDTO : class, ISynotroEntityDto<TEntity, TEntityIdType>, TCommonInterface
            where TCommonInterface : class, ISynotroEntity<TEntityIdType>
            where TDataAccessor : class, ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType>
            where TRepositoryInterface : class, ISynotroRepository<TEntity, TCommonInterface, TEntityIdType>
            where TRepository : class, TRepositoryInterface
        {
            // The same entity and DTO mappings as the other overload; calling both overloads for
            // one entity registers these pairs twice.
            container.Register<TCommonInterface, TEntity>();
            container.Register<ISynotroEntityDto<TEntity, TEntityIdType>, TEntityDTO>();

            if(registerDataAccessorAsSingleton)
                container.RegisterSingleton<ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType>, TDataAccessor>();
            else
                container.Register<ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType>, TDataAccessor>();

            // Callers resolve TRepositoryInterface, so a specific repository interface can add
            // members beyond ISynotroRepository while still being bound to TRepository.
            if(registerRepositoryAsSingleton)
                container.RegisterSingleton<TRepositoryInterface, TRepository>();
            else
                container.Register<TRepositoryInterface, TRepository>();
        }
    }
}
