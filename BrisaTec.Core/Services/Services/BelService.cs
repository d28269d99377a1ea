using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaTec.Core.Helper.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model.ApiModel;
using Newtonsoft.Json.Linq;

namespace BrisaTec.Core.Services.Services
{
    public class BelService : ApiServiceBase, IBelService
    {
        public BelService(IUriHelper uriHelper) : base(uriHelper)
        {
        }

        public Task<BelAlbum> GetAlbum(List<KeyValuePair<string, string>> values) => GetAsync<BelAlbum>("Bel/Album", values);

        /// <summary>
        /// A BelSearchList, or a BelSearchBool when the service answers "Albums": false (more
        /// than 1000 albums match).
        /// </summary>
        public async Task<object> Search(List<KeyValuePair<string, string>> values)
        {
            var answer = await GetAsync<JObject>("Bel/Recherche", values);
            if (answer == null)
                return null;
            return answer["Albums"]?.Type == JTokenType.Boolean ? answer.ToObject<BelSearchBool>() : (object)answer.ToObject<BelSearchList>();
        }

        /// <summary>
        /// The user's alerted albums (the pairs carry "alerte"=1).
        /// </summary>
        public Task<object> GetAlertAlbums(List<KeyValuePair<string, string>> values) => Search(values);
    }
}
