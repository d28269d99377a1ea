/*
 * Async contract for three album lookups driven by key-value request parameters. Search and
 * GetAlertAlbums return a plain Object, so callers must cast the result.
 */
using BrisaTec.Model.ApiModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrisaTec.Core.Services.Interfaces
{
    public interface IBelService
    {
        Task<BelAlbum> GetAlbum(List<KeyValuePair<string,string>> values);
        Task<Object> Search(List<KeyValuePair<string, string>> values);
        Task<Object> GetAlertAlbums(List<KeyValuePair<string, string>> values);
    }
}
