/*
 * Fires test requests at the user, collection, wishlist and bel services through Prism commands
 * bound from a view, each filled with fixed literal parameters. Each command is created on first
 * read and cached, and each one awaits a single service method, apart from ToBelSearch, which
 * awaits two searches in sequence. ToLogin sends Login and Password and keeps the returned Token
 * in jetonUser. That field is the only state the commands share: the collection parameter lists
 * send it as "j", ToInfos passes it directly, and ToLogout copies it into the static
 * CustomConstant.User. Running ToLogin first is therefore what makes the token-dependent commands
 * carry a real token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaTec.Core.Common;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Core.ViewModels;
using BrisaTec.Model;
using BrisaTec.Model.Enums;
using Prism.Commands;
using Prism.Navigation;

namespace BrisaTec.Core.ViewModels
{
    /// <summary>
    /// The navigation and dialog services go straight to ViewModelBase; this class adds the
    /// credentials, the five service references and the session token.
    /// </summary>
    public class TestViewModel : ViewModelBase
    {
        private string _login;
        private string _password;

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged,
        /// unlike the SetProperty-based properties in ViewModelBase.
        /// </summary>
        public string Login
        {
            get { return _login; }
            set
            {
                _login = value;
                this.RaisePropertyChanged();
            }
        }
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This one service handles both login (Connexion) and account details (Infos).
        /// </summary>
        private readonly IUserService _connexionService;
        private readonly ICollectionService _collectionService;
        private readonly IWishlistService _wishlistService;
        private readonly IBelService _belService;
        private readonly ILogoutService _logoutService;
        public TestViewModel(INavigationService navigationService, 
            Prism.Services.IPageDialogService dialogService,
            IUserService connexionService, ICollectionService collectionService, IWishlistService wishlistService,
            IBelService belService, ILogoutService logoutService)
            : base (navigationService, dialogService)
        {
            // Title goes through the base SetProperty, so a bound page header is notified.
            Title = "Test Page";
            _connexionService = connexionService;
            _collectionService = collectionService;
            _wishlistService = wishlistService;
            _belService = belService;
            _logoutService = logoutService;
        }

        /// <summary>
        /// Token from the most recent completed Connexion call. It is null until ToLogin finishes,
        /// it is replaced by each later login, and it is left unchanged if Connexion throws.
        /// </summary>
        private string jetonUser;
        private DelegateCommand _toLogin;

        /// <summary>
        /// The command is built on first read and reused afterwards, so every binding gets the same
        /// instance. Execute returns at the lambda's first await without waiting for the request to
        /// finish.
        /// </summary>
        public DelegateCommand ToLogin =>
            _toLogin ?? (_toLogin = new DelegateCommand(async () => await DoLogin(), CanDoLogin));

        private async Task DoLogin()
        {
            // Unix-epoch seconds (UTC), truncated to int. Every request on this page builds "zts"
            // with this same formula, which is also the one in GetTimeStamp.
            var unixTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // A list of pairs, not a dictionary, so the pairs stay in the order they are added and
            // a key may appear more than once.
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // Null credentials are turned into empty strings, so no pair in the list has a null
            // value.
            param.Add(new KeyValuePair<string, string>("u", Login ?? ""));
            param.Add(new KeyValuePair<string, string>("p", Password ?? ""));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            // Every parameter list built on this page ends with "zzz" carrying an empty value,
            // placed right after "zts".
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            var user = await _connexionService.Connexion(param);
            // The token is kept only in this view model. Later commands read it from jetonUser
            // rather than from the returned user object.
            jetonUser = user.Token;
        }

        /// <summary>
        /// Returns true, so the command can run at any time, including while a previous login is
        /// still awaiting.
        /// </summary>
        private bool CanDoLogin()
        {
            return true;
        }

        private DelegateCommand _toLogout;

        public DelegateCommand ToLogout =>
            _toLogout ?? (_toLogout = new DelegateCommand(async () => await DoLogout(), CanDoLogout));

        private async Task DoLogout()
        {
            // LogoutAsync takes no token argument, so the token reaches the logout step only
            // through this shared static. The new User holds nothing but the token, so any other
            // fields of the previous CustomConstant.User are dropped.
            CustomConstant.User = new User { Token = jetonUser };
            
            await _logoutService.LogoutAsync(false);
        }

        private bool CanDoLogout()
        {
            return true;
        }

        private DelegateCommand _toInfos;

        public DelegateCommand ToInfos =>
            _toInfos ?? (_toInfos = new DelegateCommand(async () => await DoInfos(), CanDoInfos));

        private async Task DoInfos()
        {
            // The token is passed as a bare argument rather than in a parameter list. It is null
            // if no login has completed yet.
            await _connexionService.Infos(jetonUser);
        }

        private bool CanDoInfos()
        {
            return true;
        }

        /// <summary>
        /// Backing fields for the lazily created commands below. Each stays null until its property
        /// is first read.
        /// </summary>
        private DelegateCommand _toCollectionAlbums;
        private DelegateCommand _toCollectionSeries;
        private DelegateCommand _toImport;
        private DelegateCommand _toLastAlbums;
        private DelegateCommand _toLastUpdate;
        private DelegateCommand _toGetAlbum;
        private DelegateCommand _toEditAlbum;
        private DelegateCommand _toDeleteAlbum;
        private DelegateCommand _toSetCollection;
        private DelegateCommand _toWishlistAlbums;
        private DelegateCommand _toBelAlbum;
        private DelegateCommand _toBelSearch;

        public DelegateCommand ToCollectionAlbums =>
            _toCollectionAlbums ?? (_toCollectionAlbums = new DelegateCommand(async () => await DoCollectionAlbums(), CanDoCollectionAlbums));

        private async Task DoCollectionAlbums()
        {
            // Like GetSeries, GetLast and the wishlist call, this call takes no token argument, so
            // jetonUser does not reach it.
            await _collectionService.GetAlbums(ListEnum.All);
        }

        private bool CanDoCollectionAlbums()
        {
            return true;
        }

        public DelegateCommand ToCollectionSeries =>
            _toCollectionSeries ?? (_toCollectionSeries = new DelegateCommand(async () => await DoCollectionSeries(), CanDoCollectionSeries));

        private async Task DoCollectionSeries()
        {
            await _collectionService.GetSeries();
        }

        private bool CanDoCollectionSeries()
        {
            return true;
        }

        public DelegateCommand ToImport =>
            _toImport ?? (_toImport = new DelegateCommand(async () => await DoImport(), CanDoImport));

        private async Task DoImport()
        {
            // Every request on this page takes a fresh timestamp at the moment its command runs.
            var unixTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // Before any login, jetonUser is null and "j" is sent as an empty string. The same
            // holds for every parameter list below that includes "j".
            param.Add(new KeyValuePair<string, string>("j", jetonUser ?? ""));
            // A fixed literal id. DoBelAlbum sends the same value.
            param.Add(new KeyValuePair<string, string>("id", "15161"));
            param.Add(new KeyValuePair<string, string>("sens", "Acheter"));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            await _collectionService.Import(param);
        }

        private bool CanDoImport()
        {
            return true;
        }

        public DelegateCommand ToLastAlbums =>
            _toLastAlbums ?? (_toLastAlbums = new DelegateCommand(async () => await DoLastAlbums(), CanDoLastAlbums));

        private async Task DoLastAlbums()
        {
            await _collectionService.GetLast();
        }

        private bool CanDoLastAlbums()
        {
            return true;
        }

        public DelegateCommand ToLastUpdate =>
            _toLastUpdate ?? (_toLastUpdate = new DelegateCommand(async () => await DoLastUpdate(), CanDoLastUpdate));

        private async Task DoLastUpdate()
        {
            var unixTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // The only parameters here are the token, the timestamp and the empty "zzz", with no
            // item id.
            param.Add(new KeyValuePair<string, string>("j", jetonUser ?? ""));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            await _collectionService.GetLastUpdate(param);
        }

        private bool CanDoLastUpdate()
        {
            return true;
        }

        public DelegateCommand ToGetAlbum =>
            _toGetAlbum ?? (_toGetAlbum = new DelegateCommand(async () => await DoGetAlbum(), CanDoGetAlbum));

        private async Task DoGetAlbum()
        {
            var unixTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("j", jetonUser ?? ""));
            // DoEditAlbum sends the same value, but under the key "idlocal" instead of "id".
            param.Add(new KeyValuePair<string, string>("id", "-3"));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            await _collectionService.GetAlbum(param);
        }

        private bool CanDoGetAlbum()
        {
            return true;
        }

        public DelegateCommand ToEditAlbum =>
            _toEditAlbum ?? (_toEditAlbum = new DelegateCommand(async () => await DoEditAlbum(), CanDoEditAlbum));

        private async Task DoEditAlbum()
        {
            // Every album field is a literal. All four date-like fields (dateachat, datededicace,
            // dateimpression, dl) share one string, and the four perso fields are sent empty
            // rather than left out.
            var unixTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("j", jetonUser ?? ""));
            param.Add(new KeyValuePair<string, string>("idlocal", "-3"));
            param.Add(new KeyValuePair<string, string>("appreciation", "10"));
            param.Add(new KeyValuePair<string, string>("avendre", "0"));
            param.Add(new KeyValuePair<string, string>("commentaire", "c'est un commentaire"));
            param.Add(new KeyValuePair<string, string>("dateachat", "10/10/10"));
            param.Add(new KeyValuePair<string, string>("datededicace", "10/10/10"));
            param.Add(new KeyValuePair<string, string>("dateimpression", "10/10/10"));
            param.Add(new KeyValuePair<string, string>("dedicace", "0"));
            param.Add(new KeyValuePair<string, string>("dl", "10/10/10"));
            param.Add(new KeyValuePair<string, string>("eo", "0"));
            param.Add(new KeyValuePair<string, string>("etat", "0"));
            // DoBelSearch's first search uses this same ISBN string.
            param.Add(new KeyValuePair<string, string>("isbn", "2-205-04965-8"));
            param.Add(new KeyValuePair<string, string>("idcollection", "1"));
            param.Add(new KeyValuePair<string, string>("perso1", ""));
            param.Add(new KeyValuePair<string, string>("perso2", ""));
            param.Add(new KeyValuePair<string, string>("perso3", ""));
            param.Add(new KeyValuePair<string, string>("perso4", ""));
            param.Add(new KeyValuePair<string, string>("prete", "0"));
            param.Add(new KeyValuePair<string, string>("prixachat", "100"));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            await _collectionService.EditAlbum(param);
        }

        private bool CanDoEditAlbum()
        {
            return true;
        }

        public DelegateCommand ToDeleteAlbum =>
            _toDeleteAlbum ?? (_toDeleteAlbum = new DelegateCommand(async () => await DoDeleteAlbum(), CanDoDeleteAlbum));

        private async Task DoDeleteAlbum()
        {
            var unixTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("j", jetonUser ?? ""));
            // The id and collection values are fixed literals. The id differs from the one used by
            // DoGetAlbum and DoEditAlbum.
            param.Add(new KeyValuePair<string, string>("id", "-2"));
            param.Add(new KeyValuePair<string, string>("collection", "1"));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            await _collectionService.DeleteAlbum(param);
        }

        private bool CanDoDeleteAlbum()
        {
            return true;
        }

        public DelegateCommand ToSetCollection =>
            _toSetCollection ?? (_toSetCollection = new DelegateCommand(async () => await DoSetCollection(), CanDoSetCollection));

        private async Task DoSetCollection()
        {
            var unixTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("j", jetonUser ?? ""));
            // The id is sent as a fixed literal, with no other parameters besides the token,
            // timestamp and "zzz".
            param.Add(new KeyValuePair<string, string>("id", "3"));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            await _collectionService.SetActive(param);
        }

        private bool CanDoSetCollection()
        {
            return true;
        }

        public DelegateCommand ToWishlistAlbums =>
            _toWishlistAlbums ?? (_toWishlistAlbums = new DelegateCommand(async () => await DoWishlistAlbums(), CanDoWishlistAlbums));

        private async Task DoWishlistAlbums()
        {
            // No arguments at all, so neither the token nor a timestamp is sent from here.
            await _wishlistService.GetAlbums();
        }

        private bool CanDoWishlistAlbums()
        {
            return true;
        }

        public DelegateCommand ToBelAlbum =>
            _toBelAlbum ?? (_toBelAlbum = new DelegateCommand(async () => await DoBelAlbum(), CanDoBelAlbum));

        private async Task DoBelAlbum()
        {
            var unixTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Unlike the collection requests, this list has no "j" pair, so it works the same
            // whether or not ToLogin has run.
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("id", "15161"));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            await _belService.GetAlbum(param);
        }

        private bool CanDoBelAlbum()
        {
            return true;
        }

        public DelegateCommand ToBelSearch =>
            _toBelSearch ?? (_toBelSearch = new DelegateCommand(async () => await DoBelSearch(), CanDoBelSearch));

        private async Task DoBelSearch()
        {
            // The timestamp is taken once and reused, so the second search carries the same "zts"
            // value even though it is sent only after the first search completes.
            var unixTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            List<KeyValuePair<string, string>> param;

            // param gets a new list instead of being cleared, so the list already handed to the
            // first Search is not changed afterwards.
            param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("isbn", "2-205-04965-8"));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            await _belService.Search(param);
            
            param = new List<KeyValuePair<string, string>>();
            // The second search sends every search key. All of them are empty except "alerte" and
            // "editeur".
            param.Add(new KeyValuePair<string, string>("alerte", "1"));
            param.Add(new KeyValuePair<string, string>("auteur", ""));
            param.Add(new KeyValuePair<string, string>("collection", ""));
            param.Add(new KeyValuePair<string, string>("dl", ""));
            param.Add(new KeyValuePair<string, string>("editeur", "dargaud"));
            param.Add(new KeyValuePair<string, string>("serie", ""));
            param.Add(new KeyValuePair<string, string>("titre", ""));
            param.Add(new KeyValuePair<string, string>("zts", $"{unixTimestamp}"));
            param.Add(new KeyValuePair<string, string>("zzz", ""));
            
            // Runs only after the first Search has completed. If the first call throws, this
            // second request is never sent.
            await _belService.Search(param);
        }

        private bool CanDoBelSearch()
        {
            return true;
        }
    }
}
