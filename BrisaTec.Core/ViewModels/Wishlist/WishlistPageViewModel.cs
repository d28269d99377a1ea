/*
 * Lists the user's wishlist albums and filters them by a search text. A new navigation sets
 * IsBusy, and RefreshDataAsync downloads the collection data, stores the wishlist in _immuableList
 * and rebuilds WishlistList from it. The SearchText setter refilters that stored list without a
 * new download. Tapping an album opens the detail page in wishlist context, but only when a
 * connection is available.
 */
using PribeRix.Core.Log;
using BrisaTec.Core.Helper;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Core.Views.Serie;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrisaTec.Core.ViewModels.Wishlist
{
    public class WishlistPageViewModel : ViewModelBase
    {
        private readonly ICollectionService _collectionService;
        private readonly ISynotroLogger _logger;

        public WishlistPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IWishlistService wishlistService,
            ICollectionService collectionService, ISynotroLogger logger) : base(navigationService, dialogService)
        {

            _collectionService = collectionService;
            _logger = logger;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
        }

        /// <summary>
        /// Only a new navigation, not a return to this page, sets IsBusy after a short delay.
        /// RefreshDataAsync is what clears it again.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                await Task.Delay(40);
                IsBusy = true;
            }
        }

        private DelegateCommand _refreshDataCommand;
        public DelegateCommand RefreshDataCommand => _refreshDataCommand
            ?? (_refreshDataCommand = new DelegateCommand(async () =>
            {
                await RefreshDataAsync();
            }));

        /// <summary>
        /// Reloads the wishlist and reapplies the current search. IsBusy is always cleared, and a
        /// failed download is alerted.
        /// </summary>
        private async Task RefreshDataAsync()
        {
            try
            {
                await _collectionService.DownloadData();
                IEnumerable<IAlbumEntity> items = await GetWishlists();
                // The full list is kept so that later searches can filter it without downloading
                // again.
                _immuableList = items;
                // NbWishlists counts the whole list, not the filtered result.
                NbWishlists = items.Count();
                if (string.IsNullOrEmpty(SearchText))
                {
                    WishlistList = new ObservableCollection<IAlbumEntity>(_immuableList);
                    return;
                }

                // Both sides are lowercased and passed through RemoveDiacritics, and an album
                // stays when its title or series contains the search. A null title or series
                // counts as empty. For example, the search "VOY" keeps the title "Le Voyage".
                WishlistList = new ObservableCollection<IAlbumEntity>(_immuableList
                    .Where(s => StringHelper.RemoveDiacritics((s.Title ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))
                    || StringHelper.RemoveDiacritics((s.Serie ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))));

            }
            catch (Exception)
            {
                await AlertErrorAsync();
            }
            finally
            {
                IsBusy = false;
            }

        }

        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // The field is set before filtering, which reads the new value through SearchText.
                _searchText = value ?? string.Empty;
                // The filter runs at once on the setter's thread. Before the first refresh there is
                // no list yet, and the refresh applies the search.
                if (_immuableList != null)
                    WishlistList = new ObservableCollection<IAlbumEntity>(_immuableList
                        .Where(s => StringHelper.RemoveDiacritics((s.Title ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))
                        || StringHelper.RemoveDiacritics((s.Serie ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))));
                RaisePropertyChanged(nameof(SearchText));
            }
        }

        private int _nbWishlists;
        public int NbWishlists
        {
            get { return _nbWishlists; }
            set
            {
                _nbWishlists = value;
                RaisePropertyChanged(nameof(NbWishlists));
            }
        }

        private ObservableCollection<IAlbumEntity> _WishlistList;
        public ObservableCollection<IAlbumEntity> WishlistList
        {
            get { return _WishlistList; }
            set
            {
                _WishlistList = value;
                RaisePropertyChanged(nameof(WishlistList));
            }
        }

        /// <summary>
        /// This holds the unfiltered result of the last refresh, and every filter is built from it.
        /// It stays null until the first refresh.
        /// </summary>
        private IEnumerable<IAlbumEntity> _immuableList;

        private DelegateCommand<IAlbumEntity> _toAlbumDetail;
        public DelegateCommand<IAlbumEntity> ToAlbumDetail =>
            _toAlbumDetail ?? (_toAlbumDetail = new DelegateCommand<IAlbumEntity>(async param =>
            {
                await DoAlbumDetail(param).ConfigureAwait(false);
            }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// Connectivity is checked first, and the user gets an alert instead of navigation when
        /// offline. The "album" and "context" keys are the ones the detail page reads in
        /// Initialize, and ContextEnum.Wishlist gives that page its wishlist title.
        /// </summary>
        private async Task DoAlbumDetail(IAlbumEntity param)
        {
            try
            {
                CanExecute = false;
                if (!IsConnectionAvaible())
                {
                    await AlertAlbumDetailNoConnectionError();
                    return;
                }
                var parameters = new NavigationParameters
                {
                    { "album", param },
                    { "context", ContextEnum.Wishlist }
                };
                await NavigationService.NavigateAsync(nameof(SerieAlbumDetailPage), parameters);
            }
            finally
            {
                CanExecute = true;
            }
        }

        /// <summary>
        /// Each thumbnail file name gets the covers folder address in front of it, and the items
        /// are changed in place. ToList runs that Select once. Left lazy, every later enumeration,
        /// such as Count and each filter, would run the prefixing again. A failure is written to
        /// the console and gives an empty list, so the refresh shows no items and no alert.
        /// </summary>
        private async Task<IEnumerable<IAlbumEntity>> GetWishlists()
        {
            try
            {
                var wishlists = await _collectionService.GetAlbums(ListEnum.Wishlist);
                return wishlists.Select(a =>
                {
                    a.Thumbnail = "https://www.comics-base.example/media/Couvertures/" + a.Thumbnail;
                    return a;
                }).ToList();

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return new List<IAlbumEntity>();
            }
        }
    }
}
