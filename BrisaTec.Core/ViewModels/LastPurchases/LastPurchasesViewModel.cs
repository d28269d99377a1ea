/*
 * Lists the user's most recent purchases from their collection, with a live text filter and
 * navigation to album details. RefreshDataAsync first downloads the collection data, then reads
 * the "last" album list, prefixes each thumbnail with the cover base address and keeps the result
 * in _immuableList. The filtered view is LastPurchasesList, rebuilt from that stored list both by
 * the SearchText setter and after each refresh. IsBusy is set on first navigation and cleared at
 * the end of every refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrisaTec.Core.Helper;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model.Entities;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;
using PribeRix.Core.Log;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace BrisaTec.Core.ViewModels.LastPurchases
{
    public class LastPurchasesViewModel : ViewModelBase
    {
        private DelegateCommand _refreshDataCommand;
        private string _searchText;
        /// <summary>
        /// The collection the view binds to, replaced as a whole rather than edited, so the setter
        /// raises the change.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<IAlbumEntity> _lastPurchasesList;

        private readonly ICollectionService _collectionService;
        private readonly ISynotroLogger _logger;

        public LastPurchasesViewModel(
            INavigationService navigationService, 
            IPageDialogService dialogService,
            ICollectionService collectionService,
            ISynotroLogger logger) : base(navigationService, dialogService)
        {
            _collectionService = collectionService;
            _logger = logger;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only a fresh navigation marks the page busy. Coming back from album details keeps
            // the list already shown.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                IsBusy = true;
            }
        }

        /// <summary>
        /// The only path into RefreshDataAsync, created on first access. It does not observe
        /// CanExecute, so it can run while a detail navigation is in progress.
        /// </summary>
        public DelegateCommand RefreshDataCommand => _refreshDataCommand ?? (_refreshDataCommand = new DelegateCommand(async () => { await RefreshDataAsync(); }));

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Every keystroke filters the full list, never the current filtered list. Matching
                // is a case- and accent-insensitive substring test on title or series, so "hero"
                // matches "Héros". Before the first refresh there is no list yet, and the refresh
                // applies the search.
                _searchText = value ?? string.Empty;
                // An empty string matches every album, since Contains("") is true, so clearing the
                // search shows the full list again.
                if (_immuableList != null)
                    LastPurchasesList = new System.Collections
                        .ObjectModel.ObservableCollection<IAlbumEntity>(_immuableList.Where(s =>
                                                                                             StringHelper.RemoveDiacritics((s.Title ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))
                                                                                             ||
                                                                                             StringHelper.RemoveDiacritics((s.Serie ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))));
                RaisePropertyChanged(nameof(SearchText));
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<IAlbumEntity> LastPurchasesList
        {
            get => _lastPurchasesList;
            set
            {
                _lastPurchasesList = value;
                RaisePropertyChanged(nameof(LastPurchasesList));
            }
        }

        /// <summary>
        /// The last fetched list, unfiltered. It is the source for every filter pass and is
        /// replaced only by a refresh.
        /// </summary>
        private IEnumerable<IAlbumEntity> _immuableList;

        private DelegateCommand<IAlbumEntity> _toAlbumDetail;
        /// <summary>
        /// Created on first access and disabled while CanExecute is false, so a double tap cannot
        /// push two detail pages.
        /// </summary>
        public DelegateCommand<IAlbumEntity> ToAlbumDetail => _toAlbumDetail ?? (_toAlbumDetail = new DelegateCommand<IAlbumEntity>(async (param) => { await DoAlbumDetail(param); }).ObservesCanExecute(() => CanExecute));

        private async Task DoAlbumDetail(IAlbumEntity param)
        {
            try
            {
                CanExecute = false;
                // Offline taps show a dedicated alert and navigate nowhere. The finally block
                // still restores CanExecute.
                if (!IsConnectionAvaible())
                {
                    await AlertAlbumDetailNoConnectionError();
                    return;
                }

                var parameters = new NavigationParameters
                {
                    {"album", param},
                    {"context", ContextEnum.Complet}
                };
                await NavigationService.NavigateAsync("SerieAlbumDetailPage", parameters);
            }
            finally
            {
                CanExecute = true;
            }
        }

        private async Task RefreshDataAsync()
        {
            try
            {
                // The download comes first so that GetAlbums reads up-to-date data. If it throws,
                // the old list stays on screen and an error alert is shown.
                await _collectionService.DownloadData();
                var list = await GetAlbums();
                _immuableList = list;
                // This repeats the SearchText filter so that text typed before the data arrived is
                // applied to the new list.
                if (string.IsNullOrEmpty(SearchText))
                {
                    LastPurchasesList = new System.Collections
                        .ObjectModel.ObservableCollection<IAlbumEntity>(_immuableList);
                }
                else
                {
                    LastPurchasesList = new System.Collections.ObjectModel
                        .ObservableCollection<IAlbumEntity>(_immuableList.Where(s =>
                                                                                    StringHelper.RemoveDiacritics((s.Title ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))
                                                                                    ||
                                                                                    StringHelper.RemoveDiacritics((s.Serie ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))));
                }
            }
            catch (Exception e)
            {
                _logger.Error(null, e);
                await AlertErrorAsync();
            }
            finally
            {
                // IsBusy is cleared even if the download throws.
                IsBusy = false;
            }
        }

        private async Task<IEnumerable<IAlbumEntity>> GetAlbums()
        {
            try
            {
                var result = await _collectionService.GetAlbums(ListEnum.Last);
                // The thumbnail is changed on the entity objects themselves. ToList runs the
                // Select once, so the prefix is added a single time and not again each time
                // _immuableList is enumerated by filtering.
                return result.Select(a =>
                { 
                    a.Thumbnail = "https://www.comics-covers.example/media/Couvertures/"+ a.Thumbnail;
                    return a;
                }).ToList();
            }
            catch (Exception e)
            {
                _logger.Error(null, e);
                // Any failure while reading is logged and turned into an empty list, so the
                // refresh shows nothing and no error alert.
                return new List<IAlbumEntity>();
            }
        }
    }
}
