/*
 * Shows the editions of one or more albums and lets the user pick an edition, view its images, add
 * it to the collection or wishlist, or open a purchase page. Initialize fetches each album through
 * _belService.GetAlbum, fills AlbumList from its reeditions and selects the edition matching the
 * given ISBN. Setting SelectedAlbum raises PropertyChanged, and this class's own handler then
 * fetches the album again and recomputes IsWishButtonVisible. The image, transfer and buy commands
 * all observe the shared CanExecute flag, so while one of them clears it, every one of them is
 * disabled. After a successful add, NavigateAfterAdd either reruns Initialize with the current
 * editions (when CanScan is set) or navigates back with a refresh flag.
 */
using BrisaTec.Core.Common;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;
using BrisaTec.Model.ApiModel;
using PribeRix.Core.Log;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrisaTec.Core.ViewModels.Album
{
    /// <summary>
    /// The album repository and the Bel service are passed on to the ScannableViewModel base, and
    /// the Bel service is also kept here for the album fetches.
    /// </summary>
    public class SearchAlbumDetailPageViewModel : ScannableViewModel
    {
        private readonly IBelService _belService;
        private readonly ICollectionService _collectionService;
        private readonly IDialogService _dialogService;
        private readonly ISynotroLogger _logger;

        private ObservableCollection<Reedition> _albumList;
        private Reedition _selectedAlbum;

        private BelAlbum _belAlbum;
        private bool _canScan;

        private string _cover;
        private string _transferInCollectionText;
        /// <summary>
        /// Starts true because Initialize ANDs each fetched album's state into it, so a single
        /// album that is in the collection or wishlist hides the button.
        /// </summary>
        private bool _isWishButtonVisible = true;
        private Chronicle _chronicle;
        private DelegateCommand<string> _openImageCommand;
        private DelegateCommand _transferInCollectionCommand;
        private DelegateCommand _transferInWishlistCommand;

        public SearchAlbumDetailPageViewModel(INavigationService navigationService, ICollectionService collectionService, IAlbumRepository albumRepository, IPageDialogService pageDialogService,
        IBelService belService, IDialogService dialogService, ISynotroLogger logger)
        : base(navigationService, pageDialogService, albumRepository, belService)
        {
            _dialogService = dialogService;
            _logger = logger;
            _belService = belService;
            _collectionService = collectionService;
            // Unlike the other commands, which are created lazily in their getters, this one is
            // built eagerly. ObservesCanExecute re-evaluates it whenever CanExecute changes.
            BuyCommand = new DelegateCommand(BuyAsync).ObservesCanExecute(() => CanExecute);
            // The view model listens to its own PropertyChanged so that changes to SelectedAlbum
            // trigger RefreshBelAlbum.
            PropertyChanged += SearchAlbumDetailPageViewModel_PropertyChanged;
        }

        /// <summary>
        /// Declared async void because the override returns nothing, so the caller continues before
        /// the fetches finish. Every failure in the body is caught and logged, and whatever state
        /// was set before the failure is kept.
        /// </summary>
        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            try
            {
                var albumIds = parameters.GetValue<List<string>>("albumIds");
                var isbn = parameters.GetValue<string>("isbn");
                // TryGetValue leaves canScan false when the parameter is absent.
                parameters.TryGetValue<bool>("canScan", out var canScan);
                CanScan = canScan;
                // One query list is reused for every album and cleared at the start of each
                // iteration.
                var query = new List<KeyValuePair<string, string>>();
                AlbumList = new ObservableCollection<Reedition>();
                foreach (var albumId in albumIds)
                {
                    query.Clear();
                    query.Add(new KeyValuePair<string, string>("id", albumId));
                    query.Add(new KeyValuePair<string, string>("j", CustomConstant.User.Token));
                    query.Add(new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()));
                    query.Add(new KeyValuePair<string, string>("zzz", ""));
                    var belAlbum = await _belService.GetAlbum(query);
                    BelAlbum = belAlbum;
                    // The flag only ever goes from true to false. For example, with two ids where
                    // the first album is in neither list and the second is in the wishlist, it
                    // becomes true && true = true, then true && false = false.
                    IsWishButtonVisible = IsWishButtonVisible && (!BelAlbum.InCollection && !BelAlbum.InWishlist);
                    var reeditions = BelAlbum?.Reeditions;
                    if (reeditions != null)
                    {
                        // Each album that has reeditions replaces AlbumList, so after the loop it
                        // holds the editions of the last such album.
                        AlbumList = new ObservableCollection<Reedition>(reeditions);
                    }
                }
                // When no edition matches the ISBN, SelectedAlbum is null and no refresh runs. A
                // match triggers RefreshBelAlbum through the PropertyChanged handler.
                SelectedAlbum = AlbumList.FirstOrDefault(a => a.ISBN == isbn);

                // Chronicle is taken from whatever BelAlbum holds at this point. RefreshBelAlbum
                // replaces BelAlbum but never updates Chronicle.
                Chronicle = BelAlbum?.Chronicles?.FirstOrDefault();
            }
            catch (Exception ex)
            {
                _logger.Error(null, ex);
            }
        }



        public ObservableCollection<Reedition> AlbumList
        {
            get => _albumList;
            set => SetProperty(ref _albumList, value);
        }

        /// <summary>
        /// Cotation and ColorAuthor are derived from the selected edition, so they have to be raised here. Any non-null
        /// assignment also triggers RefreshBelAlbum through the PropertyChanged handler.
        /// </summary>
        public Reedition SelectedAlbum
        {
            get => _selectedAlbum;
            set
            {
                SetProperty(ref _selectedAlbum, value);
                RaisePropertyChanged(nameof(Cotation));
                RaisePropertyChanged(nameof(ColorAuthor));
            }
        }

        public BelAlbum BelAlbum
        {
            get => _belAlbum;
            set => SetProperty(ref _belAlbum, value);
        }

        /// <summary>
        /// Returns the name of the first author whose Type equals 2. The result is null when no
        /// edition is selected, the edition has no authors, or no author matches.
        /// </summary>
        public string ColorAuthor
        {
            get
            {
                return SelectedAlbum?.Autors?.FirstOrDefault(a => a.Type == 2)?.Name;
            }
        }

        /// <summary>
        /// Null when no edition is selected.
        /// </summary>
        public string Cotation => SelectedAlbum?.ActualCotation;

        public string Cover
        {
            get => _cover;
            set => SetProperty(ref _cover, value);
        }

        public string TransferInCollectionText
        {
            get => _transferInCollectionText;
            set => SetProperty(ref _transferInCollectionText, value);
        }


        public Chronicle Chronicle
        {
            get => _chronicle;
            set => SetProperty(ref _chronicle, value);
        }

        public bool IsWishButtonVisible
        {
            get => _isWishButtonVisible;
            set => SetProperty(ref _isWishButtonVisible, value);
        }

        public bool CanScan
        {
            get => _canScan;
            set => SetProperty(ref _canScan, value);
        }

        /// <summary>
        /// Created on the first get and cached in the field, so later gets return the same
        /// instance.
        /// </summary>
        public DelegateCommand<string> OpenImageCommand => _openImageCommand ??
                    (_openImageCommand = new DelegateCommand<string>(async (source) =>
                    {
                        await OpenImageAsync(source);
                    }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// The chosen image ("cover", "verso" or "board") comes first, and the other two follow in
        /// a fixed rotation. Any other source navigates with an empty list. With no edition
        /// selected there is no image to open.
        /// </summary>
        private async Task OpenImageAsync(string source)
        {
            if (SelectedAlbum == null)
                return;
            // Clearing CanExecute disables every command that observes it until the navigation
            // below completes.
            CanExecute = false;
            // Each URL joins a fixed media folder with the edition's Cover, Verso or Board file
            // name.
            var imageIds = source switch
            {
                "cover" => new ObservableCollection<string>
                {
                    "https://www.comics-catalog.example/media/Couvertures/" + SelectedAlbum.Cover,
                    "https://www.comics-catalog.example/media/Versos/" + SelectedAlbum.Verso,
                    "https://www.comics-catalog.example/media/Planches/" + SelectedAlbum.Board
                },
                "verso" => new ObservableCollection<string>
                {
                    "https://www.comics-catalog.example/media/Versos/" + SelectedAlbum.Verso,
                    "https://www.comics-catalog.example/media/Planches/" + SelectedAlbum.Board,
                    "https://www.comics-catalog.example/media/Couvertures/" + SelectedAlbum.Cover
                },
                "board" => new ObservableCollection<string>
                {
                    "https://www.comics-catalog.example/media/Planches/" + SelectedAlbum.Board,
                    "https://www.comics-catalog.example/media/Couvertures/" + SelectedAlbum.Cover,
                    "https://www.comics-catalog.example/media/Versos/" + SelectedAlbum.Verso
                },
                _ => new ObservableCollection<string>()
            };


            // The ordered list is handed to the image page under the "sources" key.
            await NavigationService.NavigateAsync("AlbumImagePage",
                new NavigationParameters
                {
                    { "sources", imageIds },
                });

            CanExecute = true;
        }

        public DelegateCommand TransferInCollectionCommand => _transferInCollectionCommand ??
            (_transferInCollectionCommand = new DelegateCommand(async () => await TransferInCollectionAsync())
            .ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// The query carries the token, the edition's AlbumId and a timestamp. A null result and a
        /// thrown exception both end in the same generic error alert after the try block.
        /// </summary>
        private async Task TransferInCollectionAsync()
        {
            CanExecute = false;
            var hasError = false;
            try
            {
                var query = new List<KeyValuePair<string, string>>();
                query.Add(new KeyValuePair<string, string>("j", CustomConstant.User.Token));
                query.Add(new KeyValuePair<string, string>("id", SelectedAlbum.AlbumId.ToString()));
                query.Add(new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()));
                query.Add(new KeyValuePair<string, string>("zzz", ""));
                var importResult = await _collectionService.Import(query);
                if (importResult != null)
                {
                    // The server's message is shown first, and only then does NavigateAfterAdd
                    // reload the page or leave it.
                    await _pageDialogService.DisplayAlertAsync("Transfert dans la collection", importResult.Message, "Ok");
                    await NavigateAfterAdd();
                }
                else
                {
                    hasError = true;
                }
            }
            catch (Exception)
            {
                // If SelectedAlbum is null, building the query throws, and the exception lands
                // here with the literal text null in the log. The exception itself is not passed
                // to the logger.
                _logger.Error($"SelectedAlbumId : {SelectedAlbum?.AlbumId.ToString() ?? "null"}", null);
                hasError = true;
            }

            if (hasError)
            {
                await _pageDialogService.DisplayAlertAsync("Une erreur est survenue", $"Reessayez ultérierement", "Ok");
            }

            CanExecute = true;
        }

        public DelegateCommand TransferInWishlistCommand => _transferInWishlistCommand ??
            (_transferInWishlistCommand = new DelegateCommand(async () => await TransferInWishlistAsync())
            .ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// Uses the same Import call as the collection transfer, with an extra "sens" parameter set
        /// to "Acheter".
        /// </summary>
        private async Task TransferInWishlistAsync()
        {
            CanExecute = false;
            var hasError = false;
            try
            {
                var query = new List<KeyValuePair<string, string>>();
                query.Add(new KeyValuePair<string, string>("j", CustomConstant.User.Token));
                query.Add(new KeyValuePair<string, string>("id", SelectedAlbum.AlbumId.ToString()));
                query.Add(new KeyValuePair<string, string>("sens", "Acheter"));
                query.Add(new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()));
                query.Add(new KeyValuePair<string, string>("zzz", ""));
                var importResult = await _collectionService.Import(query);
                if (importResult != null)
                {
                    await _pageDialogService.DisplayAlertAsync("Transfert dans la collection", importResult.Message, "Ok");
                    await NavigateAfterAdd();
                }
                else
                {
                    hasError = true;
                }

            }
            catch (Exception)
            {
                _logger.Error($"SelectedAlbumId : {SelectedAlbum?.AlbumId.ToString() ?? "null"}", null);
                hasError = true;
            }

            // Shown once, whether the failure was a null result or an exception.
            if (hasError)
            {
                await _pageDialogService.DisplayAlertAsync("Une erreur est survenue", $"Reessayez ultérierement", "Ok");
            }

            CanExecute = true;
        }

        public DelegateCommand BuyCommand
        {
            get;
            set;
        }
        /// <summary>
        /// ShowDialog returns without waiting for the user's choice, so the finally block
        /// re-enables the commands right away. The choice arrives later in CloseDialogCallback.
        /// </summary>
        private void BuyAsync()
        {
            try
            {
                CanExecute = false;


                var parameters = new DialogParameters
                {
                    { "Message", $"Acheter {(SelectedAlbum ?? AlbumList?.FirstOrDefault())?.Title}" }
                };

                _dialogService.ShowDialog("DialogView", parameters, CloseDialogCallback);
            }
            finally
            {
                CanExecute = true;
            }

        }

        private void CloseDialogCallback(IDialogResult dialogResult)
        {
            // Makes sure an edition is selected before the purchase URLs read
            // SelectedAlbum.AlbumId. This assignment also starts a background refresh through the
            // PropertyChanged handler.
            if (SelectedAlbum == null && AlbumList != null)
            {
                SelectedAlbum = AlbumList.FirstOrDefault();
            }

            // When the dialog closes without a "Choice" parameter, nothing is opened.
            if (!dialogResult.Parameters.ContainsKey("Choice"))
                return;
            var choice = dialogResult.Parameters.GetValue<string>("Choice");
            // Any choice value not listed below is ignored.
            switch (choice)
            {
                case "Amazon":
                    BuyOnAmazonAsync();
                    break;
                case "BDFugue":
                    BuyOnBdFugueAsync();
                    break;
                case "PM":
                    BuyOnPriceMinisterAsync();
                    break;
                case "Fnac":
                    BuyOnFnacAsync();
                    break;

            }
        }

        private void BuyOnAmazonAsync()
        {
            CanExecute = false;
            // Device.OpenUri hands the URL to the platform, which normally opens it in the
            // browser.
            Device.OpenUri(new Uri($"https://www.comics-catalog.example/achat/amazon?IdAlbum={SelectedAlbum.AlbumId}&s=mobile&r=app"));
            CanExecute = true;
        }
        private void BuyOnPriceMinisterAsync()
        {
            Device.OpenUri(new Uri($"https://www.comics-catalog.example/achat/priceminister?IdAlbum={SelectedAlbum.AlbumId}&s=mobile&r=app"));
        }

        private void BuyOnBdFugueAsync()
        {
            // Unlike the other three choices, this link is keyed by the fetched BelAlbum's
            // Album.IdBDFugue instead of the edition's AlbumId.
            Device.OpenUri(new Uri($"https://www.comics-catalog.example/achat/bdfugue?IdBDFugue={_belAlbum.Album.IdBDFugue}&s=mobile&r=app"));
        }

        private void BuyOnFnacAsync()
        {
            Device.OpenUri(new Uri($"https://www.comics-catalog.example/achat/fnac?IdAlbum={SelectedAlbum.AlbumId}&s=mobile&r=app"));
        }

        /// <summary>
        /// Requires SelectedAlbum to be non-null. The PropertyChanged handler checks this before
        /// calling it.
        /// </summary>
        private async Task RefreshBelAlbum()
        {
            var query = new List<KeyValuePair<string, string>>();
            query.Clear();
            query.Add(new KeyValuePair<string, string>("id", SelectedAlbum.AlbumId.ToString()));
            query.Add(new KeyValuePair<string, string>("j", CustomConstant.User.Token));
            query.Add(new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()));
            query.Add(new KeyValuePair<string, string>("zzz", ""));

            BelAlbum = await _belService.GetAlbum(query);
            // Unlike Initialize, this overwrites the flag instead of ANDing into it. For example,
            // InWishlist false and InCollection true gives true && false = false.
            IsWishButtonVisible = !BelAlbum.InWishlist && !BelAlbum.InCollection;            
        }

        /// <summary>
        /// This is async void, so exceptions from RefreshBelAlbum are caught and logged here.
        /// e.PropertyName is assumed to be non-null.
        /// </summary>
        private async void SearchAlbumDetailPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a non-null SelectedAlbum passes this check. The Cotation and ColorAuthor
            // notifications raised by its setter also reach this handler and are filtered out
            // here.
            if (e.PropertyName.Equals(nameof(SelectedAlbum)) && SelectedAlbum != null)
            {
                try
                {
                    await RefreshBelAlbum();
                }
                catch (Exception ex)
                {
                    _logger.Error(null, ex);
                }
            }
        }

        /// <summary>
        /// In scan mode the page stays open and reloads, so it shows the album's updated collection
        /// and wishlist state. Otherwise it returns to the previous page with refresh set to true.
        /// </summary>
        async Task NavigateAfterAdd()
        {
            if (_canScan)
            {
                // Initialize is async void, so this call returns before the reload finishes. It
                // also runs base.Initialize again.
                Initialize(new NavigationParameters
                {
                    {
                        "albumIds", AlbumList?.Select(a => a.AlbumId.ToString()).ToList()
                    },
                    { "isbn",  SelectedAlbum?.ISBN},
                    {"canScan", _canScan}
                });
            }
            else
            {
                await NavigationService.GoBackAsync(new NavigationParameters
                    {
                        { "refresh", true }
                    });
            }
        }
    }



}
