// Stand-in for the collection and catalogue web service. It serves the endpoints the app calls
// with the JSON of the model classes, working on the users, collections and catalogue of data.json
// (kept in memory: every change lasts until the server stops).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BrisaTec.Model;
using BrisaTec.Model.ApiModel;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrisaTec.ApiStandIn
{
    public class StandInUser
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public User Profile { get; set; }
        public List<AlbumOnline> Copies { get; set; } = new List<AlbumOnline>();
        public List<long> Alerts { get; set; } = new List<long>();
    }

    public class StandInData
    {
        public List<StandInUser> Users { get; set; }
        public List<AlbumGeneric> Catalogue { get; set; }
        public List<Opinion> Opinions { get; set; }
        public Dictionary<long, Chronicle> Chronicles { get; set; }
        public DateTime LastUpdate { get; set; }
    }

    public class ApiServer
    {
        private readonly StandInData _data;
        private readonly Dictionary<string, StandInUser> _tokens = new Dictionary<string, StandInUser>();
        private readonly int _searchLimit = int.TryParse(Environment.GetEnvironmentVariable("BRISATEC_API_SEARCH_LIMIT"), out var limit) ? limit : 1000;

        public ApiServer(StandInData data) => _data = data;

        public StandInData Data => _data;

        /// <summary>
        /// The endpoints asked for, in order.
        /// </summary>
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Requests = new System.Collections.Concurrent.ConcurrentQueue<string>();

        /// <summary>
        /// Starts the server on the address given by --urls (127.0.0.1:5080 when none), with the
        /// data of the file given by --data (data.json beside the program when none).
        /// </summary>
        public static WebApplication Start(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            var url = builder.Configuration["urls"] ?? "http://127.0.0.1:5080";
            var dataFile = builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json");
            var server = new ApiServer(JsonConvert.DeserializeObject<StandInData>(File.ReadAllText(dataFile)));
            builder.Services.AddSingleton(server);
            var app = builder.Build();
            app.Urls.Add(url);
            app.Run(server.HandleAsync);
            app.Start();
            Console.WriteLine($"API stand-in listening on {Address(app)}");
            return app;
        }

        public static string Address(WebApplication app)
            => app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First() + "/";

        private async System.Threading.Tasks.Task HandleAsync(HttpContext context)
        {
            var values = context.Request.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
            if (context.Request.HasFormContentType)
                foreach (var field in await context.Request.ReadFormAsync())
                    values[field.Key] = field.Value.ToString();
            Requests.Enqueue(context.Request.Path.Value.Trim('/'));
            object answer;
            lock (_data)
                answer = Answer(context.Request.Path.Value.Trim('/'), values);
            if (answer is int status)
            {
                context.Response.StatusCode = status;
                return;
            }
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(answer as string ?? JsonConvert.SerializeObject(answer));
        }

        private object Answer(string endpoint, Dictionary<string, string> values)
        {
            if (!values.TryGetValue("zzz", out var signature) || signature != Sign(values))
                return new ApiResponse { Message = "Signature invalide" };
            if (endpoint == "Connexion")
                return Connexion(Value(values, "u"), Value(values, "p"));
            if (endpoint == "Bel/Album")
                return InCatalogue(values) ? BelAlbum(long.Parse(values["id"]), UserOf(values)) : new BelAlbum { Message = "Album absent du catalogue" };
            if (endpoint == "Bel/Recherche" && Value(values, "alerte") != "1")
                return Search(values, UserOf(values));

            var user = UserOf(values);
            if (user == null)
                return StatusCodes.Status401Unauthorized;
            switch (endpoint)
            {
                case "Infos": return Infos(user);
                case "Deconnexion": _tokens.Remove(values["j"]); return new ApiResponse { Message = "1" };
                case "Collection/Albums": return Albums(user, Owned(user).ToList());
                case "Collection/Albums/Lasts": return Albums(user, Owned(user).Where(c => c.BuyingDate != null).OrderByDescending(c => c.BuyingDate).Take(10).ToList());
                case "Wishlist/Albums": return Albums(user, Copies(user).Where(c => c.ToBuy == "1").ToList());
                case "Collection/Series": return Series(user);
                case "Collection/LastUpdate": return new Timstamp { LastUpdate = _data.LastUpdate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) };
                case "Collection/Album": return CollectionAlbum(user, Value(values, "id"));
                case "Collection/Album/Edit": return Edit(user, values);
                case "Collection/Album/Delete": return Delete(user, Value(values, "id"));
                case "Collection/Set": return SetActive(user, Value(values, "id"));
                case "Import": return InCatalogue(values) ? Import(user, long.Parse(values["id"]), Value(values, "sens") == "Acheter") : new ImportRoot { Import = new Import { Code = 0, Message = "Album absent du catalogue" } };
                case "Bel/Recherche": return Search(values, user);
                default: return StatusCodes.Status404NotFound;
            }
        }

        /// <summary>
        /// The app's signature: SHA-256 of the other pairs sorted by key, "key=value" joined by "&amp;".
        /// </summary>
        private static string Sign(Dictionary<string, string> values)
        {
            var text = string.Join("&", values.Where(v => v.Key != "zzz").OrderBy(v => v.Key, StringComparer.Ordinal).Select(v => $"{v.Key}={v.Value}"));
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        private static string Value(Dictionary<string, string> values, string key) => values.TryGetValue(key, out var value) ? value : null;

        private StandInUser UserOf(Dictionary<string, string> values)
            => values.TryGetValue("j", out var token) && _tokens.TryGetValue(token, out var user) ? user : null;

        private object Connexion(string login, string password)
        {
            var user = _data.Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase) && u.Password == password);
            if (user == null)
                return StatusCodes.Status401Unauthorized;
            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = user;
            return new User { UserId = user.Profile.UserId, Username = user.Profile.Username, Token = token };
        }

        private IEnumerable<AlbumOnline> Copies(StandInUser user) => user.Copies.Where(c => c.CollectionId == user.Profile.CollectionId);

        private IEnumerable<AlbumOnline> Owned(StandInUser user) => Copies(user).Where(c => c.ToBuy != "1");

        private AlbumGeneric Catalogue(string albumId) => _data.Catalogue.First(a => a.AlbumId.ToString() == albumId);

        private bool InCatalogue(Dictionary<string, string> values) => _data.Catalogue.Any(a => a.AlbumId.ToString() == Value(values, "id"));

        private User Infos(StandInUser user)
        {
            var profile = JsonConvert.DeserializeObject<User>(JsonConvert.SerializeObject(user.Profile));
            profile.Token = _tokens.First(t => t.Value == user).Key;
            profile.NbAlbums = Owned(user).Count();
            profile.NbWishlist = Copies(user).Count(c => c.ToBuy == "1");
            profile.NbSeries = Owned(user).Select(c => Catalogue(c.AlbumId).SerieId).Distinct().Count();
            foreach (var collection in profile.Collections)
                collection.NbAlbums = user.Copies.Count(c => c.CollectionId == collection.CollectionId.ToString() && c.ToBuy != "1");
            return profile;
        }

        private CollectionAlbums Albums(StandInUser user, List<AlbumOnline> copies) => new CollectionAlbums
        {
            Count = copies.Count,
            Albums = copies.Select(c =>
            {
                var album = Catalogue(c.AlbumId);
                return new Album
                {
                    SerieId = album.SerieId, LocalId = long.Parse(c.LocalId), Serie = album.Serie, AlbumNumber = album.Numero?.ToString(),
                    AlbumAlphaNumber = album.NumeroA, Title = album.Title, Editor = album.Editor, OriginaleEdition = album.OriginalEdition,
                    LegalDeposit = album.LegalDeposit?.ToString("MM/yyyy"), ReleaseDate = album.ReleaseDate?.ToString("dd/MM/yyyy"),
                    PurchaseDate = c.BuyingDate?.ToString("dd/MM/yyyy"), Thumbnail = album.SmallCover, Index = album.Serie.Substring(0, 1).ToUpperInvariant()
                };
            }).ToList()
        };

        private CollectionSeries Series(StandInUser user)
        {
            var series = Owned(user).Select(c => Catalogue(c.AlbumId)).GroupBy(a => a.SerieId).Select(g => new Serie
            {
                SerieId = g.Key, SerieName = g.First().Serie, NbAlbums = g.Count(), Origin = g.First().Origin, Style = g.First().Style,
                Status = "1", Followed = "0", Letter = g.First().Serie.Substring(0, 1).ToUpperInvariant(), Index = g.First().Serie.Substring(0, 1).ToUpperInvariant()
            }).ToList();
            return new CollectionSeries { Count = series.Count, Series = series };
        }

        private object CollectionAlbum(StandInUser user, string localId)
        {
            var copy = user.Copies.FirstOrDefault(c => c.LocalId == localId);
            if (copy == null)
                return new CollectionAlbum { Message = "Album absent de la collection" };
            return new CollectionAlbum { Album = new AlbumFull { Online = copy, Generic = Catalogue(copy.AlbumId) } };
        }

        private object Edit(StandInUser user, Dictionary<string, string> values)
        {
            var copy = user.Copies.FirstOrDefault(c => c.LocalId == Value(values, "idlocal"));
            if (copy == null)
                return new ApiResponse { Message = "Album absent de la collection" };
            copy.Appreciation = Value(values, "appreciation") ?? copy.Appreciation;
            copy.ToSell = Value(values, "avendre") ?? copy.ToSell;
            copy.Comment = Value(values, "commentaire") ?? copy.Comment;
            copy.Cote = Value(values, "cote") ?? copy.Cote;
            copy.Dedication = Value(values, "dedicace") ?? copy.Dedication;
            copy.OriginalState = Value(values, "eo") ?? copy.OriginalState;
            copy.State = Value(values, "etat") ?? copy.State;
            copy.Loan = Value(values, "prete") ?? copy.Loan;
            copy.BuyingPrice = Value(values, "prixachat") ?? copy.BuyingPrice;
            copy.Perso1 = Value(values, "perso1") ?? copy.Perso1;
            copy.Perso2 = Value(values, "perso2") ?? copy.Perso2;
            copy.Perso3 = Value(values, "perso3") ?? copy.Perso3;
            copy.Perso4 = Value(values, "perso4") ?? copy.Perso4;
            copy.BuyingDate = Date(Value(values, "dateachat")) ?? copy.BuyingDate;
            copy.DedicationDate = Date(Value(values, "datededicace")) ?? copy.DedicationDate;
            copy.PrintDate = Date(Value(values, "dateimpression")) ?? copy.PrintDate;
            copy.LegalDeposit = Date(Value(values, "dl")) ?? copy.LegalDeposit;
            copy.UpdateDate = DateTime.Now;
            return Changed(new ApiResponse { Message = "1" });
        }

        private static DateTime? Date(string text)
            => DateTime.TryParseExact(text, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : (DateTime?)null;

        private object Delete(StandInUser user, string localId)
            => user.Copies.RemoveAll(c => c.LocalId == localId) > 0 ? Changed(new ApiResponse { Message = "1" }) : new ApiResponse { Message = "Album absent de la collection" };

        private object SetActive(StandInUser user, string collectionId)
        {
            var collection = user.Profile.Collections.FirstOrDefault(c => c.CollectionId.ToString() == collectionId);
            if (collection == null)
                return new ApiResponse { Message = "Collection inconnue" };
            user.Profile.CollectionId = collectionId;
            user.Profile.CollectionName = collection.CollectionName;
            return Changed(new ApiResponse { Message = "1" });
        }

        /// <summary>
        /// Into the collection, or into the wishlist with "sens"="Acheter"; a wished album imported
        /// into the collection moves there.
        /// </summary>
        private ImportRoot Import(StandInUser user, long albumId, bool toWishlist)
        {
            var album = Catalogue(albumId.ToString());
            var copy = Copies(user).FirstOrDefault(c => c.AlbumId == albumId.ToString());
            if (copy != null && (toWishlist || copy.ToBuy != "1"))
                return new ImportRoot { Import = new Import { Code = 0, Message = toWishlist && copy.ToBuy == "1" ? "Album déjà dans la wishlist" : "Album déjà dans la collection", AlbumId = (int)albumId } };
            if (copy == null)
            {
                var localId = _data.Users.SelectMany(u => u.Copies).Select(c => int.Parse(c.LocalId)).DefaultIfEmpty(0).Max() + 1;
                copy = new AlbumOnline { LocalId = localId.ToString(), AlbumId = albumId.ToString(), CollectionId = user.Profile.CollectionId, State = "0", CreationDate = DateTime.Now };
                user.Copies.Add(copy);
            }
            copy.ToBuy = toWishlist ? "1" : "0";
            copy.BuyingDate = toWishlist ? null : DateTime.Today;
            Changed(copy);
            return new ImportRoot { Import = new Import { Code = 1, Message = $"{album.Title} ajouté à votre {(toWishlist ? "wishlist" : "collection")}", AlbumId = (int)albumId, IdLocal = int.Parse(copy.LocalId) } };
        }

        private object BelAlbum(long albumId, StandInUser user)
        {
            var album = Catalogue(albumId.ToString());
            var copy = user == null ? null : Copies(user).FirstOrDefault(c => c.AlbumId == albumId.ToString());
            return new BelAlbum
            {
                Album = album,
                Reeditions = _data.Catalogue.Where(a => a.SerieId == album.SerieId && a.Numero == album.Numero).Select(a => JObject.FromObject(a).ToObject<Reedition>()).ToList(),
                Opinions = _data.Opinions.Where(o => o.AlbumId == albumId.ToString()).ToList(),
                Chronicles = _data.Chronicles.TryGetValue(albumId, out var chronicle) ? new List<Chronicle> { chronicle } : new List<Chronicle>(),
                Previews = new List<Preview>(),
                InCollection = copy != null && copy.ToBuy != "1",
                InWishlist = copy?.ToBuy == "1"
            };
        }

        /// <summary>
        /// Every criterion given must match: title, series, author, editor and collection contain
        /// the text (accents and case aside), legal deposit is the month "MM/yyyy", ISBN is equal
        /// (dashes aside); "alerte"=1 keeps the user's alerted albums. Past the limit, "Albums" is false.
        /// </summary>
        private object Search(Dictionary<string, string> values, StandInUser user)
        {
            IEnumerable<AlbumGeneric> albums = _data.Catalogue;
            if (Value(values, "alerte") == "1")
                albums = albums.Where(a => user.Alerts.Contains(a.AlbumId));
            albums = Filter(albums, values, "titre", a => a.Title);
            albums = Filter(albums, values, "serie", a => a.Serie);
            albums = Filter(albums, values, "editeur", a => a.Editor);
            albums = Filter(albums, values, "collection", a => a.Collection);
            albums = Filter(albums, values, "auteur", a => string.Join("|", a.Autors?.Select(au => au.Name) ?? new string[0]));
            if (!string.IsNullOrEmpty(Value(values, "dl")))
                albums = albums.Where(a => a.LegalDeposit?.ToString("MM/yyyy") == values["dl"]);
            if (!string.IsNullOrEmpty(Value(values, "isbn")))
                albums = albums.Where(a => a.ISBN?.Replace("-", "") == values["isbn"].Replace("-", ""));
            var found = albums.ToList();
            if (found.Count > _searchLimit)
                return JsonConvert.SerializeObject(new { Count = found.Count, Albums = false });
            return new BelSearchList
            {
                Count = found.Count,
                Albums = found.Select(a => new AlbumSearch
                {
                    Serie = a.Serie, SerieId = a.SerieId, AlbumId = a.AlbumId.ToString(), Num = a.Numero?.ToString(), NumA = a.NumeroA, Title = a.Title,
                    Cover = a.SmallCover, LargeCover = a.Cover, Board = a.Board, LegalDeposit = a.LegalDeposit?.ToString("MM/yyyy"), Editor = a.Editor,
                    Collection = a.Collection, ISBN = a.ISBN, Cotation = a.ActualCotation, Summary = a.Summary,
                    Existing = user != null && Owned(user).Any(c => c.AlbumId == a.AlbumId.ToString()) ? "1" : "0"
                }).ToList()
            };
        }

        private static IEnumerable<AlbumGeneric> Filter(IEnumerable<AlbumGeneric> albums, Dictionary<string, string> values, string key, Func<AlbumGeneric, string> field)
        {
            var text = Value(values, key);
            return string.IsNullOrEmpty(text) ? albums : albums.Where(a => Plain(field(a)).Contains(Plain(text)));
        }

        private static string Plain(string text)
            => new string((text ?? "").Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray()).ToLowerInvariant();

        /// <summary>
        /// A change moves the last-update stamp, so that the app downloads the lists again.
        /// </summary>
        private T Changed<T>(T answer)
        {
            _data.LastUpdate = DateTime.Now > _data.LastUpdate ? DateTime.Now.AddSeconds(1) : _data.LastUpdate.AddSeconds(1);
            return answer;
        }
    }
}
