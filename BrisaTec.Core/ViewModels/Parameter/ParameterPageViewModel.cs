/*
 * Drives the settings page. When the page appears online, it loads the user's info and
 * collections, then fills in the avatar, name, subscription end, collection count, list height and
 * the active collection. When offline, it shows an alert and returns to the root page. SaveAsync
 * stores the legal-deposit preference and sends the chosen collection to the collection service.
 * It then empties the local album, serie and timestamp repositories and reloads the cached user. A
 * null user info reply during OnAppearing starts a logout.
 */
using BrisaTec.Core.Common;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;
using BrisaTec.Model.Entities;
using Plugin.Connectivity;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace BrisaTec.Core.ViewModels.Parameter
{
    public class ParameterPageViewModel : ViewModelBase, IPageLifecycleAware
    {
        private string _avatar;
        private string _username;
        private string _nbCollections;
        private string _subscriptionEnd;
        private ObservableCollection<Collection> _lstCollections;
        private Collection _selectedCollection;
        private int _listViewHeight;
        private bool _isLegalDepositChecked;

        private readonly IUserService _userService;
        private readonly IAlbumRepository _albumRepository;
        private readonly ISerieRepository _serieRepository;
        private readonly ITimestampRepository _timestampRepository;
        private readonly ICollectionService _collectionService;
        private readonly ILogoutService _logoutService;

        public ParameterPageViewModel(
            INavigationService navigationService,
            IPageDialogService dialogService,
            ICollectionService collectionService,
            IUserService userService,
            IAlbumRepository albumRepository,
            ISerieRepository serieRepository,
            ITimestampRepository timestampRepository,
            ILogoutService logoutService)
            : base(navigationService, dialogService)
        {
            _collectionService = collectionService;
            _userService = userService;
            _albumRepository = albumRepository;
            _serieRepository = serieRepository;
            _timestampRepository = timestampRepository;
            _logoutService = logoutService;
        }

        /// <summary>
        /// Runs on every appearance, so the collection list and the other fields are rebuilt each
        /// time the page is shown.
        /// </summary>
        public async void OnAppearing()
        {
            if (CrossConnectivity.Current.IsConnected == true)
            {
                User info = await _userService.Infos(CustomConstant.User?.Token ?? string.Empty);

                if (info == null)
                {
                    // The logout is started without being awaited, and the fields below are left
                    // as they were.
                    _logoutService.LogoutAsync(true);
                }
                else
                {

                    Avatar = info.Avatar;
                    // The name is shown in upper case, for example "anna" is shown as "ANNA".
                    Username = info.Username.ToUpper();

                    IEnumerable<Collection> collections = await _collectionService.GetCollections();
                    LstCollections = new ObservableCollection<Collection>(collections);

                    SubscriptionEnd = info.SubscriptionEnd;
                    NbCollections = collections.Count().ToString();

                    // Each row is given 60 units of height, and the height is computed back from
                    // the string count: 3 collections give NbCollections "3" and a height of 180.
                    ListViewHeight = Int32.Parse(NbCollections) * 60;

                    // This is checked after the assignment, so a server reply without an avatar
                    // falls back to the "accountavatar" name.
                    if (Avatar == null)
                        Avatar = "accountavatar";

                    // The switch reflects the preference saved by the last SaveAsync.
                    IsLegalDepositChecked = CustomConstant.ByLegalDeposit;
                    // The active collection is picked only when nothing is selected yet, so a
                    // choice made on this page survives later appearances. The match compares the
                    // collection id as text with info.CollectionId, and if nothing matches the
                    // selection stays null.
                    if (SelectedCollection == null)
                        SelectedCollection = LstCollections.FirstOrDefault(c => c.CollectionId.ToString() == info.CollectionId);
                }
            }
            else
            {
                // Without a connection the page can't be used, so the user is told and sent back
                // to the root page.
                await _pageDialogService.DisplayAlertAsync("", "Page accessible en mode connecté", "Ok");
                await NavigationService.GoBackToRootAsync();
            }
        }

        public void OnDisappearing()
        {
        }

        public string Avatar
        {
            get => _avatar;
            set
            {
                _avatar = value;
                RaisePropertyChanged(nameof(Avatar));
            }
        }

        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                RaisePropertyChanged(nameof(Username));
            }
        }

        public string NbCollections
        {
            get => _nbCollections;
            set
            {
                _nbCollections = value;
                RaisePropertyChanged(nameof(NbCollections));
            }
        }

        public string SubscriptionEnd
        {
            get => _subscriptionEnd;
            set
            {
                _subscriptionEnd = value;
                RaisePropertyChanged(nameof(SubscriptionEnd));
            }
        }

        public ObservableCollection<Collection> LstCollections
        {
            get => _lstCollections;
            set
            {
                _lstCollections = value;
                RaisePropertyChanged(nameof(LstCollections));
            }
        }

        /// <summary>
        /// Unlike the other properties, SetProperty raises PropertyChanged only when the value
        /// actually changes.
        /// </summary>
        public Collection SelectedCollection
        {
            get => _selectedCollection;
            set => SetProperty(ref _selectedCollection, value);
        }

        public int ListViewHeight
        {
            get => _listViewHeight;
            set
            {
                _listViewHeight = value;
                RaisePropertyChanged(nameof(ListViewHeight));
            }
        }

        /// <summary>
        /// This is the page's copy of CustomConstant.ByLegalDeposit; it is written back only when
        /// the user saves.
        /// </summary>
        public bool IsLegalDepositChecked
        {
            get => _isLegalDepositChecked; set => SetProperty(ref _isLegalDepositChecked, value);
        }

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand =>
            _saveCommand ?? (_saveCommand = new DelegateCommand(
                async () =>
                {
                    await SaveAsync();
                }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// The steps run in order: store the preference, call SetActive, drop the local stores,
        /// reload the user, then confirm. A throw at any step skips the steps after it and shows
        /// the error alert.
        /// </summary>
        private async Task SaveAsync()
        {
            try
            {
                CanExecute = false;

                // This is stored before any remote call, so the preference is kept even if a later
                // step fails.
                CustomConstant.ByLegalDeposit = IsLegalDepositChecked;

                List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
                // A null token is sent as an empty string. A null CustomConstant.User throws here
                // instead, and the user gets the error alert.
                parameters.Add(new KeyValuePair<string, string>("j", CustomConstant.User.Token ?? ""));
                // Throws when no collection is selected, which can happen if none matched the
                // account's id; the catch below tells the user.
                parameters.Add(new KeyValuePair<string, string>("id", SelectedCollection.CollectionId.ToString()));
                // The timestamp comes from the base class and is sent as its string form.
                parameters.Add(new KeyValuePair<string, string>("zts", $"{GetTimeStamp()}"));
                parameters.Add(new KeyValuePair<string, string>("zzz", ""));

                await _collectionService.SetActive(parameters);

                // The local stores are emptied only after SetActive succeeds, so a failed server
                // call leaves them unchanged.
                await _albumRepository.DropAsync(true);
                await _serieRepository.DropAsync(true);
                await _timestampRepository.DropAsync(true);

                // Reloads the user so the counts shown elsewhere match the new collection; the
                // user stays as it was when no info comes back.
                CustomConstant.User = await _userService.Infos(CustomConstant.User.Token) ?? CustomConstant.User;

                // This confirmation appears only when every step above has succeeded.
                await _pageDialogService.DisplayAlertAsync("Paramètres", "Vos préférences ont été sauvegardées", "Ok");
            }
            catch (Exception)
            {
                await AlertErrorAsync();
            }
            finally
            {
                // Save and the other CanExecute-bound commands come back on whatever happened.
                CanExecute = true;
            }
        }
    }
}
