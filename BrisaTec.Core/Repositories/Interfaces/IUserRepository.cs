/*
 * Repository contract for UserEntity rows keyed by long, adding no members.
 */
using BrisaTec.Model.Entities;
using PribeRix.DataAccess;

namespace BrisaTec.Core.Repositories.Interfaces
{
    public interface IUserRepository : ISynotroRepository<UserEntity, UserEntity, long>
    {
    }
}
