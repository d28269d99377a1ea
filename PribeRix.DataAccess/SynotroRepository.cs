using PribeRix.Core;
using PribeRix.Core.Entities;
using PribeRix.DataAccess.Accessor;

namespace PribeRix.DataAccess
{
    /// <summary>
    /// A repository that takes its data accessor from the shared container (<see cref="Synotro.IoC"/>).
    /// </summary>
    public class SynotroRepository<TEntity, TCommonInterface, TEntityIdType> : SynotroRepositoryBase<TEntity, TCommonInterface, TEntityIdType>
        where TEntity : ISynotroEntity<TEntityIdType>, TCommonInterface
        where TCommonInterface : ISynotroEntity<TEntityIdType>
    {
        public SynotroRepository() : base(Synotro.IoC.Resolve<ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType>>())
        {
        }
    }
}
