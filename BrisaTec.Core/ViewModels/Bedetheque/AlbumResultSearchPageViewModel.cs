/*
 * Shows the albums returned by a catalogue search and lets the user open one of them. Initialize
 * stores the search criteria passed in as "searchList" and sets IsBusy. RefreshCommand then sends
 * those same criteria to the search service and fills SearchList and AlbumList from the answer.
 * OnNavigatedTo sets IsBusy again only when the user comes back to this page with a true "refresh"
 * flag. The shared CanExecute flag keeps a refresh and a navigation to album details from running
 * at the same time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;
using BrisaTec.Model.ApiModel;
using PribeRix.Core.Log;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace BrisaTec.Core.ViewModels.Bedetheque
{
    public class AlbumResultSearchPageViewModel : ViewModelBase
    {
        private readonly IBelService _belService;
        private readonly ISynotroLogger _logger;

        /// <summary>
        /// Search criteria as key/value pairs, read once in Initialize and sent unchanged on every
        /// refresh.
        /// </summary>
        private List<KeyValuePair<string, string>> _searchListParameters;
        private ObservableCollection<AlbumSearch> _albumList;
        private BelSearchList _searchList;

        public AlbumResultSearchPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IAlbumRepository albumRepository, IBelService belService, ICollectionService collectionService, ISynotroLogger logger) : base(navigationService, dialogService)
        {
            _belService = belService;
            _logger = logger;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // If "refresh" is missing, TryGetValue leaves isRefresh false, so a plain back
                // navigation does not set IsBusy.
                parameters.TryGetValue("refresh", out bool isRefresh);
                if (parameters.GetNavigationMode() == NavigationMode.Back && isRefresh)
                {
                    IsBusy = true;
                }
            }
            catch(Exception e)
            {
                (PrismApplicationBase.Current.Container.Resolve(typeof(ISynotroLogger)) as ISynotroLogger)?.Error("Error refreshing search result", e);
                await _pageDialogService.DisplayAlertAsync("","Une erreur est survenue pendant le rafraîchissement de la recherche. ","Ok");
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // GetValue returns the default value (null) when "searchList" was not passed, and that
            // null is then sent to the search service on refresh.
            _searchListParameters = parameters.GetValue<List<KeyValuePair<string, string>>>("searchList");
            IsBusy = true;
        }

        public ObservableCollection<AlbumSearch> AlbumList
        {
            get => _albumList;
            set => SetProperty(ref _albumList, value);
        }

        public BelSearchList SearchList
        {
            get => _searchList;
            set => SetProperty(ref _searchList, value);
        }

        private DelegateCommand<AlbumSearch> _toAlbumDetailCommand;
        /// <summary>
        /// The command is created on first access. ObservesCanExecute disables it while a refresh
        /// or another navigation holds CanExecute false.
        /// </summary>
        public DelegateCommand<AlbumSearch> ToAlbumDetailCommand =>
            _toAlbumDetailCommand ?? (_toAlbumDetailCommand = new DelegateCommand<AlbumSearch>(async (album) => { await ToAlbumDetailAsync(album); }).ObservesCanExecute(() => CanExecute));

        private async Task ToAlbumDetailAsync(AlbumSearch album)
        {
            try
            {
                CanExecute = false;

                // The detail page receives a list holding one album id, plus the ISBN of the
                // tapped search result.
                var navigationParameters = new NavigationParameters
                {
                    { "albumIds", new List<string> { album.AlbumId } },
                    {"isbn", album.ISBN}
                };

                await NavigationService.NavigateAsync("SearchAlbumDetailPage", navigationParameters);
            }
            finally
            {
                // CanExecute is restored even if navigation throws, so the list does not stay
                // locked.
                CanExecute = true;
            }
        }

        private DelegateCommand _refreshCommand;
        public DelegateCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new DelegateCommand(async () => { await RefreshAsync(); }));

        private async Task RefreshAsync()
        {
            // A refresh that starts while another command holds CanExecute returns at once, and
            // IsBusy keeps whatever value it had.
            if (!CanExecute)
            { 
                return;
            }
            
            try
            {
                CanExecute = false;

                var result = await _belService.Search(_searchListParameters);
                // A BelSearchBool result means the search was refused as too broad (more than 1000
                // albums, per the alert). The user is sent back to the root page instead of seeing
                // a list.
                if (result is BelSearchBool)
                {
                    await _pageDialogService.DisplayAlertAsync("", "Votre recherche renvoie plus de 1000 albums, veuillez affiner vos critères.", "Ok");
                    await NavigationService.GoBackToRootAsync();
                }
                else
                {
                    // Any other result is cast to BelSearchList. If the cast fails, the exception
                    // is logged and alerted by the catch below.
                    SearchList = (BelSearchList)result;
                    // A new collection is built instead of editing the old one, so the view is
                    // told of the change through the AlbumList property.
                    AlbumList = new ObservableCollection<AlbumSearch>(SearchList.Albums);
                }
            }
            catch (Exception e)
            {
                _logger.Error(null, e);
                IsBusy = false;
                await _pageDialogService.DisplayAlertAsync("","Une erreur est survenue pendant le rafraîchissement de la recherche. ","Ok");
            }
            finally
            {
                CanExecute = true;
                // IsBusy is always cleared here, whatever the outcome, so the busy indicator
                // cannot stay on.
                IsBusy = false;
            }
        }
    }
}
