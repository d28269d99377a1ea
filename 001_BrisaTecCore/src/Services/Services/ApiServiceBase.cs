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
        {
            var response = await Client.GetAsync(_uriHelper.GetUri(_uriHelper.GetBaseUri() + endpoint, Signed(values)));
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
        }

        protected async Task<T> GetAsync<T>(string endpoint, List<KeyValuePair<string, string>> values)
        {
            var json = await GetStringAsync(endpoint, values);
            return json == null ? default : JsonConvert.DeserializeObject<T>(json);
        }

        protected async Task<T> PostAsync<T>(string endpoint, List<KeyValuePair<string, string>> values)
        {
            var response = await Client.PostAsync(_uriHelper.GetBaseUri() + endpoint, _uriHelper.GetPostParamsFromParameterDictionnary(Signed(values)));
            return response.IsSuccessStatusCode ? JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync()) : default;
        }

        /// <summary>
        /// The pairs a request of the signed-in user carries: token, time stamp and signature.
        /// </summary>
        protected static List<KeyValuePair<string, string>> UserPairs() => new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("j", CustomConstant.User?.Token ?? ""),
            new KeyValuePair<string, string>("zts", ((int)DateTime.Now.AddHours(1).Subtract(new DateTime(1970, 1, 1)).TotalSeconds).ToString()),
            new KeyValuePair<string, string>("zzz", "")
        };

        private List<KeyValuePair<string, string>> Signed(List<KeyValuePair<string, string>> values)
        {
            var signature = _uriHelper.Sign(values);
            return values.Where(v => v.Key != "zzz").Append(new KeyValuePair<string, string>("zzz", signature)).ToList();
        }
    }
}
