/*
 * Drives the menu page, which shows the user name, the album, series and wishlist counts and the
 * app version, and which navigates to the other sections. The counts are first taken from the
 * cached CustomConstant.User. Each time the page appears and the device is online, OnAppearing
 * overwrites them with values fetched from the user service. A null reply from that service starts
 * a logout. Every navigation command is bound to the same CanExecute flag from the base class, so
 * all of them are disabled while any one of them is navigating. The search and alert commands also
 * check connectivity before they navigate.
 */
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper.Interfaces;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using Plugin.Connectivity;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;

namespace BrisaTec.Core.ViewModels.Menu
{
    public class MenuPageViewModel : ScannableViewModel, IPageLifecycleAware
    {
        private int _countSeries;
        private int _countAlbums;
        private int _countWishList;
        private string _userName;

        private readonly IUserService _userService;
        private readonly IApplicationHelper _applicationHelper;
        private readonly ILogoutService _logoutService;

        public MenuPageViewModel(
            INavigationService navigationService,
            IPageDialogService dialogService,
            IAlbumRepository albumRepository,
            IBelService belService,
            IUserService userService,
            IApplicationHelper applicationHelper,
            ILogoutService logoutService
            ) : base(navigationService, dialogService, albumRepository, belService)
        {
            _userService = userService;
            _applicationHelper = applicationHelper;
            _logoutService = logoutService;
            UserName = CustomConstant.User.Username;

            // Each count falls back to 0 when no user is cached, so a null User shows 0, 0 and 0.
            CountAlbums = CustomConstant.User?.NbAlbums ?? 0;
            CountSeries = CustomConstant.User?.NbSeries ?? 0;
            CountWishList = CustomConstant.User?.NbWishlist ?? 0;
        }

        /// <summary>
        /// Runs every time the page appears, not just once. The cached counts are applied first so
        /// the page shows numbers even when offline, and server values replace them later only if
        /// the fetch succeeds.
        /// </summary>
        public async void OnAppearing()
        {
            CountAlbums = CustomConstant.User?.NbAlbums ?? 0;
            CountSeries = CustomConstant.User?.NbSeries ?? 0;
            CountWishList = CustomConstant.User?.NbWishlist ?? 0;

            // When offline, the method does nothing more and the cached counts stay on screen.
            if (CrossConnectivity.Current.IsConnected == true)
            {
                Model.User info;
                try
                {
                    // If no user is cached, an empty token is sent.
                    info = await _userService.Infos(CustomConstant.User?.Token ?? string.Empty);
                }
                catch (Exception)
                {
                    // The service can't be reached: the cached counts shown above stay.
                    await AlertErrorAsync();
                    return;
                }

                // A null reply ends the session. LogoutAsync(true) is started without being
                // awaited, so OnAppearing returns while the logout goes on.
                if (info == null)
                {
                    _logoutService.LogoutAsync(true);
                }
                else
                {
                    // Only the displayed properties change here; CustomConstant.User keeps its
                    // older counts.
                    CountAlbums =info.NbAlbums;
                    CountSeries = info.NbSeries;
                    CountWishList = info.NbWishlist;
                }
            }
        }

        public void OnDisappearing()
        {
        }

        /// <summary>
        /// This setter and the three after it raise PropertyChanged on every assignment, even when
        /// the value is the same.
        /// </summary>
        public int CountSeries
        {
            get => _countSeries;
            set
            {
                _countSeries = value;
                RaisePropertyChanged(nameof(CountSeries));
            }
        }

        public int CountAlbums
        {
            get => _countAlbums;
            set
            {
                _countAlbums = value;
                RaisePropertyChanged(nameof(CountAlbums));
            }
        }

        public int CountWishList
        {
            get => _countWishList;
            set
            {
                _countWishList = value;
                RaisePropertyChanged(nameof(CountWishList));
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        /// <summary>
        /// Calls the helper on each read; no change notification is ever raised for this property.
        /// </summary>
        public string AppVersion
        {
            get => _applicationHelper.GetAppVersion();
        }

        private DelegateCommand _toSerie;
        /// <summary>
        /// The command is built on first access and reused after that. ObservesCanExecute ties its
        /// enabled state to CanExecute, which the Do methods turn off and back on around
        /// navigation.
        /// </summary>
        public DelegateCommand ToSerie =>
            _toSerie ?? (_toSerie = new DelegateCommand(
                async () =>
                {
                    await DoSerie();
                }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// CanExecute becomes true again only after NavigateAsync completes, so a second tap while
        /// the page is being pushed is ignored.
        /// </summary>
        private async Task DoSerie()
        {
            CanExecute = false;

            await NavigationService.NavigateAsync("SeriePage");

            CanExecute = true;
        }


        private DelegateCommand _toAlbum;
        public DelegateCommand ToAlbum =>
            _toAlbum ?? (_toAlbum = new DelegateCommand(
                async () =>
                {
                    await DoAlbum();
                }).ObservesCanExecute(() => CanExecute));

        private async Task DoAlbum()
        {
            CanExecute = false;

            await NavigationService.NavigateAsync("AlbumPage");

            CanExecute = true;
        }

        private DelegateCommand _toWishlist;
        public DelegateCommand ToWishlist =>
            _toWishlist ?? (_toWishlist = new DelegateCommand(
                async () =>
                {
                    await DoWishlist();
                }).ObservesCanExecute(() => CanExecute));

        private async Task DoWishlist()
        {
            CanExecute = false;

            await NavigationService.NavigateAsync("WishlistPage");

            CanExecute = true;
        }

        private DelegateCommand _toLastPurchases;
        public DelegateCommand ToLastPurchases =>
            _toLastPurchases ?? (_toLastPurchases = new DelegateCommand(
                async () =>
                {
                    await DoLastPurchases();
                }).ObservesCanExecute(() => CanExecute));

        private async Task DoLastPurchases()
        {
            CanExecute = false;

            await NavigationService.NavigateAsync("LastPurchasesPage");

            CanExecute = true;
        }

        private DelegateCommand _toSearchInBedethequeCommand;
        public DelegateCommand ToSearchInBedethequeCommand =>
            _toSearchInBedethequeCommand ?? (_toSearchInBedethequeCommand = new DelegateCommand(
                async () =>
                {
                    await ToSearchInBedethequeAsync();
                }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// The finally block re-enables the commands on every path, including the early return when
        /// there is no connection.
        /// </summary>
        private async Task ToSearchInBedethequeAsync()
        {
            try
            {
                CanExecute = false;

                if (!IsConnectionAvaible())
                {
                    await AlertNoConnectionAsync();
                    return;
                }

                await NavigationService.NavigateAsync("SearchInBedethequePage");
            }
            finally
            {
                CanExecute = true;
            }            
        }

        private DelegateCommand _toAlertCommand;
        public DelegateCommand ToAlertCommand =>
            _toAlertCommand ?? (_toAlertCommand = new DelegateCommand(
                async () =>
                {
                    await ToAlertAsync();
                }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// Follows the same pattern as the search command: disable, check connectivity, navigate,
        /// and re-enable in finally.
        /// </summary>
        private async Task ToAlertAsync()
        {
            try
            {
                CanExecute = false;

                if (!IsConnectionAvaible())
                {
                    await AlertNoConnectionAsync();
                    return;
                }

                await NavigationService.NavigateAsync("AlertPage");
            }
            finally
            {
                CanExecute = true;
            }
        }
    }
}
