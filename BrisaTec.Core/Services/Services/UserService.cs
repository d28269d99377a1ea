using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrisaTec.Core.Helper.Interfaces;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;

namespace BrisaTec.Core.Services.Services
{
    public class UserService : ApiServiceBase, IUserService
    {
        private readonly IUserRepository _userRepository;

        public UserService(IUriHelper uriHelper, IUserRepository userRepository) : base(uriHelper)
        {
            _userRepository = userRepository;
        }

        /// <summary>
        /// Null when the credentials are refused.
        /// </summary>
        public Task<User> Connexion(List<KeyValuePair<string, string>> values) => PostAsync<User>("Connexion", values);

        /// <summary>
        /// Null when the token is no longer valid.
        /// </summary>
        public Task<User> Infos(string token)
        {
            var values = UserPairs();
            values[0] = new KeyValuePair<string, string>("j", token);
            return GetAsync<User>("Infos", values);
        }

        /// <summary>
        /// The user stored at login, or null when nobody is signed in.
        /// </summary>
        public async Task<User> GetCurrentUserConnected()
        {
            var user = (await _userRepository.GetItemsAsync())?.FirstOrDefault();
            return user == null ? null : new User(user);
        }
    }
}
