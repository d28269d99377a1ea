using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using BrisaTec.Core.Helper.Interfaces;

namespace BrisaTec.Core.Helper
{
    public class UriHelper : IUriHelper
    {
        /// <summary>
        /// The web service's address, from the setting BRISATEC_API_URL (the local stand-in when unset).
        /// </summary>
        public string GetBaseUri() => Environment.GetEnvironmentVariable("BRISATEC_API_URL") ?? "http://127.0.0.1:5080/";

        /// <summary>
        /// SHA-256 (lowercase hex) of the other pairs, sorted by key, written "key=value" and joined by "&amp;".
        /// </summary>
        public string Sign(List<KeyValuePair<string, string>> values)
        {
            var text = string.Join("&", values.Where(v => v.Key != "zzz").OrderBy(v => v.Key, StringComparer.Ordinal).Select(v => $"{v.Key}={v.Value}"));
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        public string GetUri(string baseUri, List<KeyValuePair<string, string>> values)
            => baseUri + "?" + string.Join("&", values.Select(v => $"{Uri.EscapeDataString(v.Key)}={Uri.EscapeDataString(v.Value ?? "")}"));

        public FormUrlEncodedContent GetPostParamsFromParameterDictionnary(List<KeyValuePair<string, string>> values)
            => new FormUrlEncodedContent(values.Select(v => new KeyValuePair<string, string>(v.Key, v.Value ?? "")));
    }
}
