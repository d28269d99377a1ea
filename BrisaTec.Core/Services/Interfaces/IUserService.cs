/*
 * Contract for getting a User by logging in with key-value parameters, from a token, or as the
 * currently connected user.
 */
using BrisaTec.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrisaTec.Core.Services.Interfaces
{
    public interface IUserService
    {
        Task<User> Connexion(List<KeyValuePair<string, string>> values);

        Task<User> Infos(string token);

        Task<User> GetCurrentUserConnected();
    }
}
