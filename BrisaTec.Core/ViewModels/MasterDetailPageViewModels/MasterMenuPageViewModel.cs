/*
 * Drives the side menu of the master/detail shell: the list of menu entries, logout, the settings
 * shortcut and scanning, which comes from ScannableViewModel. DoNavigateTo turns a tapped entry
 * into an absolute navigation URI. It checks connectivity first for the pages listed as needing
 * it, and runs the inherited scan command for the Scanner entry. Each command sets the shared
 * CanExecute flag while it runs, so menu actions cannot overlap.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BrisaTec.Core.Common;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Core.Views.Album;
using BrisaTec.Core.Views.Alert;
using BrisaTec.Core.Views.Bedetheque;
using BrisaTec.Core.Views.LastPurchases;
using BrisaTec.Core.Views.MasterDetailPages;
using BrisaTec.Core.Views.Menu;
using BrisaTec.Core.Views.Parameter;
using BrisaTec.Core.Views.Serie;
using BrisaTec.Core.Views.Wishlist;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BrisaTec.Core.ViewModels.MasterDetailPageViewModels
{
    public class MasterMenuPageViewModel : ScannableViewModel
    {
        private ObservableCollection<MasterMenuPageMasterMenuItem> _menuItems;
        private readonly IUserService _userService;
        private readonly ICollectionService _collectionService;
        private readonly ILogoutService _logoutService;

        public MasterMenuPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IAlbumRepository albumRepository, IUserService userService, ICollectionService collectionService, IBelService belService, ILogoutService logoutService) : base(navigationService, dialogService, albumRepository, belService)
        {
            Title = "MasterMenu";
            _userService = userService;
            _collectionService = collectionService;
            _logoutService = logoutService;
            // There are nine entries. TargetType.Name becomes the navigation segment, except for
            // the Scanner entry, whose TargetType is ScannableViewModel and is only used as a
            // marker for scanning.
            MenuItems = new ObservableCollection<MasterMenuPageMasterMenuItem>(new[]
            {
                new MasterMenuPageMasterMenuItem{Image = "blackhome", Title = "Accueil", TargetType = typeof(MenuPage)},
                new MasterMenuPageMasterMenuItem{Image = "blackseries", Title = "Séries", TargetType = typeof(SeriePage)},
                new MasterMenuPageMasterMenuItem{Image = "blackalbums", Title = "Albums", TargetType = typeof(AlbumPage)},
                new MasterMenuPageMasterMenuItem{Image = "blackfavorite", Title = "Wishlist", TargetType = typeof(WishlistPage)},
                new MasterMenuPageMasterMenuItem{Image = "blackachats", Title = "Derniers achats", TargetType = typeof(LastPurchasesPage)},
                new MasterMenuPageMasterMenuItem{Image = "blackalertes", Title = "Alertes", TargetType = typeof(AlertPage)},
                new MasterMenuPageMasterMenuItem{Image = "blacksettings", Title = "Paramètres", TargetType = typeof(ParameterPage)},
                new MasterMenuPageMasterMenuItem{Image = "blackbedetheque", Title = "Bedetheque", TargetType = typeof(SearchInBedethequePage)},
                new MasterMenuPageMasterMenuItem{Image = "blackscan", Title = "Scanner", TargetType = typeof(ScannableViewModel)}
            });
        }

        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Resets the flag the login page raises when a different user signs in.
            if (CustomConstant.MustPopulateData)
            {
                CustomConstant.MustPopulateData = false;
            }
        }

        public ObservableCollection<MasterMenuPageMasterMenuItem> MenuItems
        {
            get => _menuItems;
            set
            {
                _menuItems = value;
                RaisePropertyChanged(nameof(MenuItems));
            }
        }

        private DelegateCommand _toParameter;
        public DelegateCommand ToParameter => _toParameter ?? (_toParameter = new DelegateCommand(async () => { await DoParameter(); }).ObservesCanExecute(() => CanExecute));

        private async Task DoParameter()
        {
            try
            {
                CanExecute = false;

                // An offline tap shows an alert instead of navigating. The finally block still
                // restores CanExecute.
                if (!IsConnectionAvaible())
                {
                    await AlertNoConnectionAsync();
                    return;
                }

                await NavigationService.NavigateAsync("NavigationPage/ParameterPage");
            }
            finally
            {
                CanExecute = true;
            }
        }

        private DelegateCommand _toLogout;
        public DelegateCommand ToLogout => _toLogout ?? (_toLogout = new DelegateCommand(async () => { await DoLogout(); }).ObservesCanExecute(() => CanExecute));

        private async Task DoLogout()
        {
            CanExecute = false;
            // The sheet uses "NON" as cancel and "OUI" as the destructive choice. Logout runs only
            // when "OUI" is picked.
            if (await _pageDialogService.DisplayActionSheetAsync("Se déconnecter ?", "NON", "OUI") == "OUI")
            {
                await _logoutService.LogoutAsync(false);
            }

            // This line is not in a finally block, so it runs only if the dialog and logout
            // complete.
            CanExecute = true;
        }

        private DelegateCommand<MasterMenuPageMasterMenuItem> _navigateTo;
        public DelegateCommand<MasterMenuPageMasterMenuItem> NavigateTo =>
            _navigateTo ?? (_navigateTo = new DelegateCommand<MasterMenuPageMasterMenuItem>(async (param) => { await DoNavigateTo(param); }).ObservesCanExecute(() => CanExecute));

        private async Task DoNavigateTo(MasterMenuPageMasterMenuItem param)
        {
            try
            {
                CanExecute = false;

                // The Scanner entry is not a page, so it runs the scan command instead of
                // navigating.
                if (param.TargetType == typeof(ScannableViewModel))
                {
                    OpenScanCommand.Execute();
                    return;
                }

                // Alerts, Bedetheque search and Parameters are blocked offline. The other pages
                // navigate without a connectivity check.
                if (param.TargetType == typeof(AlertPage) || param.TargetType == typeof(SearchInBedethequePage) || param.TargetType == typeof(ParameterPage))
                {
                    if (!IsConnectionAvaible())
                    {
                        await AlertNoConnectionAsync();
                        return;
                    }
                }

                if (param.TargetType == typeof(MenuPage))
                {
                    // The home entry becomes the root of the navigation page, e.g.
                    // "/MasterMenuPage/NavigationPage/MenuPage".
                    await NavigationService.NavigateAsync("/MasterMenuPage/NavigationPage/" + param.TargetType.Name);
                }
                else
                {
                    // Other pages are stacked on top of the menu page, e.g.
                    // "/MasterMenuPage/NavigationPage/MenuPage/SeriePage", so back returns to
                    // home.
                    await NavigationService.NavigateAsync("/MasterMenuPage/NavigationPage/MenuPage/" + param.TargetType.Name);
                }
            }
            finally
            {
                CanExecute = true;
            }
        }
    }
}
