using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper.Interfaces;
using Newtonsoft.Json;

namespace BrisaTec.Core.Services.Services
{
    /// <summary>
    /// Calls the web service: the pairs are signed (the "zzz" pair), sent in the query (GET) or as
    /// a form (POST), and the JSON answer is read; an answer that is not a success reads as null.
    /// </summary>
    public abstract class ApiServiceBase
    {
        private static readonly HttpClient Client = new HttpClient();
        protected readonly IUriHelper _uriHelper;

        protected ApiServiceBase(IUriHelper uriHelper)
        {
            _uriHelper = uriHelper;
        }

        protected async Task<string> GetStringAsync(string endpoint, List<KeyValuePair<string, string>> values)
            => await ReadAsync(await Client.GetAsync(_uriHelper.GetUri(_uriHelper.GetBaseUri() + endpoint, Signed(values))));

        protected async Task<T> GetAsync<T>(string endpoint, List<KeyValuePair<string, string>> values)
            => Deserialize<T>(await GetStringAsync(endpoint, values));

        protected async Task<T> PostAsync<T>(string endpoint, List<KeyValuePair<string, string>> values)
            => Deserialize<T>(await ReadAsync(await Client.PostAsync(_uriHelper.GetBaseUri() + endpoint, _uriHelper.GetPostParamsFromParameterDictionnary(Signed(values)))));

        private static async Task<string> ReadAsync(HttpResponseMessage response)
            => response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;

        private static T Deserialize<T>(string json) => json == null ? default : JsonConvert.DeserializeObject<T>(json);

        /// <summary>
        /// The pairs a request of the signed-in user carries: token, time stamp and signature.
        /// </summary>
        protected static List<KeyValuePair<string, string>> UserPairs() => new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("j", CustomConstant.User?.Token ?? ""),
            new KeyValuePair<string, string>("zts", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()),
            new KeyValuePair<string, string>("zzz", "")
        };

        private List<KeyValuePair<string, string>> Signed(List<KeyValuePair<string, string>> values)
        {
            var signature = _uriHelper.Sign(values);
            return values.Where(v => v.Key != "zzz").Append(new KeyValuePair<string, string>("zzz", signature)).ToList();
        }
    }
}
