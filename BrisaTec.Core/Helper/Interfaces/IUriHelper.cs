/*
 * Contract for building request URIs, signatures and form-encoded POST bodies. Parameters come as
 * ordered key-value lists, so keys may repeat and order is kept.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace BrisaTec.Core.Helper.Interfaces
{
    public interface IUriHelper
    {
        string GetBaseUri();
        string Sign(List<KeyValuePair<string, string>> values);
        string GetUri(string baseUri, List<KeyValuePair<string,string>> values);
        
        FormUrlEncodedContent GetPostParamsFromParameterDictionnary(List<KeyValuePair<string, string>> values);
    }
}
