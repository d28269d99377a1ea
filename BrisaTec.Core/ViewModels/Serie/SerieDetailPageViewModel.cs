/*
 * Drives the detail page of one series. It takes the series from the "serie" navigation parameter
 * and loads the series' albums from the collection service. It prefixes each album's thumbnail
 * with the cover URL base. The full result is kept in _immuableList. AlbumList is a filtered copy
 * that is rebuilt from it whenever SearchText changes. Tapping an album navigates to the album
 * detail page with the album and a Serie context, but only when a connection is available.
 */
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;
using PribeRix.Core.Log;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace BrisaTec.Core.ViewModels.Serie
{
    public class SerieDetailPageViewModel : ViewModelBase
    {
        private string _searchText;
        private ISerieEntity _currentSerie;

        private ObservableCollection<IAlbumEntity> _albumList;

        private readonly ICollectionService _collectionService;
        private readonly ISynotroLogger _logger;

        public SerieDetailPageViewModel(
            INavigationService navigationService,
            IPageDialogService dialogService,
            ICollectionService collectionService,
            ISynotroLogger logger)
            : base(navigationService, dialogService)
        {

            _collectionService = collectionService;
            _logger = logger;
        }


        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // The name is upper-cased on the received entity object itself, not on a copy.
            CurrentSerie = parameters.GetValue<ISerieEntity>("serie");
            CurrentSerie.SerieName = CurrentSerie.SerieName.ToUpper();

            // Initialize is async void, so the page can show and SearchText can be set before this
            // list exists; the search typed by then is applied here.
            _immuableList = await GetAlbumsForCurrentSerie(CurrentSerie);

            if (string.IsNullOrEmpty(SearchText))
                AlbumList = new ObservableCollection<IAlbumEntity>(_immuableList);
            else
                AlbumList = new ObservableCollection<IAlbumEntity>(_immuableList.Where(s => (s.Title ?? "").ToLower().RemoveDiacritics().Contains(SearchText.ToLower().RemoveDiacritics())));
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value ?? string.Empty;
                // Filtering runs at once on the setter's thread and replaces the whole collection,
                // so the view gets one change notification instead of many. Before the list is
                // loaded there is nothing to filter; Initialize applies the search then.
                if (_immuableList != null)
                    AlbumList = new ObservableCollection<IAlbumEntity>(_immuableList.Where(s => (s.Title ?? "").ToLower().RemoveDiacritics().Contains(SearchText.ToLower().RemoveDiacritics())));
                RaisePropertyChanged(nameof(SearchText));
            }
        }

        public ISerieEntity CurrentSerie
        {
            get => _currentSerie;
            set
            {
                _currentSerie = value;
                RaisePropertyChanged(nameof(CurrentSerie));
            }
        }

        public ObservableCollection<IAlbumEntity> AlbumList
        {
            get => _albumList;
            set
            {
                _albumList = value;
                RaisePropertyChanged(nameof(AlbumList));
            }
        }

        private DelegateCommand<IAlbumEntity> _toAlbumDetail;
        public DelegateCommand<IAlbumEntity> ToAlbumDetail =>
            _toAlbumDetail ?? (_toAlbumDetail = new DelegateCommand<IAlbumEntity>(
                async param =>
                {
                    await DoAlbumDetail(param);
                }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// The finally block re-enables the commands on every path, including the early return when
        /// offline.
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

                NavigationParameters navParam = new NavigationParameters();
                navParam.Add("album", param);
                // The album detail page receives the tapped album and ContextEnum.Serie under the
                // keys "album" and "context".
                navParam.Add("context", ContextEnum.Serie);

                await NavigationService.NavigateAsync("SerieAlbumDetailPage", navParam);
            }
            finally
            {
                CanExecute = true;
            }
        }

        /// <summary>
        /// Holds the full, unfiltered album list for the series. It stays null until loading
        /// finishes, and both filters read from it.
        /// </summary>
        private IEnumerable<IAlbumEntity> _immuableList;

        /// <summary>
        /// Passes ListEnum.SEARCH_IN_SERIE along with the series id. The thumbnail "x.jpg" becomes
        /// the cover base URL followed by "x.jpg". ToList runs the Select once, so the prefix is
        /// added a single time, not again on each enumeration of _immuableList.
        /// </summary>
        private async Task<IEnumerable<IAlbumEntity>> GetAlbumsForCurrentSerie(ISerieEntity serie)
        {
            try
            {
                return (await _collectionService.GetAlbumsForSerie(serie.SerieId, ListEnum.SEARCH_IN_SERIE)).Select(a =>
                {
                    a.Thumbnail = $"https://www.bedetheque.com/media/Couvertures/{a.Thumbnail}";
                    return a;
                }).ToList();
            }
            catch (Exception ex)
            {
                _logger.Error(null, ex);
                return new List<Model.Album>();
            }
        }

    }
}
