/*
 * Shows the user's favorites collection as a searchable album list and opens an album's detail
 * page. RefreshDataCommand downloads the collection, gets the favorites through GetAlbums, keeps
 * the full result in _immuableList and builds AlbumList from it, filtered by SearchText when one
 * is set. Setting SearchText later filters again from _immuableList rather than from the visible
 * list, so a search can both narrow and widen. ToAlbumDetail and DoAlbumDetail share the base
 * CanExecute flag to block a second tap while navigation is under way.
 */
using BrisaTec.Core.Helper;
using BrisaTec.Core.Services;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;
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

namespace BrisaTec.Core.ViewModels.Album
{
    public class AlbumPageViewModel : ViewModelBase
    {
        private DelegateCommand _refreshDataCommand;
        private string _searchText;
        private int _nbAlbums;
        private ObservableCollection<IAlbumEntity> _albumList;

        private readonly ICollectionService _collectionService;
        private readonly ISynotroLogger _logger;

        
        /// <summary>
        /// Unfiltered result of the last refresh, and the source every filter starts from. It stays
        /// null until a refresh gets past DownloadData.
        /// </summary>
        private List<IAlbumEntity> _immuableList;
        private DelegateCommand<IAlbumEntity> _toAlbumDetail;

        public AlbumPageViewModel(INavigationService navigationService,
            IPageDialogService dialogService,
            ICollectionService collectionService,
            ISynotroLogger logger)
            : base(navigationService, dialogService)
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
            // Busy is raised only on a fresh navigation, so coming back to the page keeps the
            // existing list without a busy state. RefreshDataAsync clears the flag in its finally
            // block.
            if (parameters.GetNavigationMode().Equals(NavigationMode.New))
            {
                IsBusy = true;
            }
        }
        public DelegateCommand RefreshDataCommand =>
    _refreshDataCommand ?? (_refreshDataCommand = new DelegateCommand(async () => await RefreshDataAsync()));
        private async Task RefreshDataAsync()
        {
            try
            {
                //download data
                await _collectionService.DownloadData();

                // GetAlbums catches and logs its own errors and returns an empty list, so a
                // failing fetch shows zero albums with no alert. DownloadData failures reach the
                // catch below.
                IEnumerable<IAlbumEntity> list = await GetAlbums();
                _immuableList = list.ToList();
                // The count comes from the unfiltered list, so NbAlbums stays the collection size
                // while a search hides items.
                NbAlbums = list.Count();

                if (string.IsNullOrEmpty(SearchText))
                {
                    AlbumList = new ObservableCollection<IAlbumEntity>(_immuableList);
                }
                else
                {
                    // Both sides are lowercased and passed through StringHelper.RemoveDiacritics
                    // before a substring test on Title or Serie. For example, the search "Tintin"
                    // keeps an album whose Serie is "Les Aventures de Tintin". A null Title or
                    // Serie counts as an empty string.
                    AlbumList = new ObservableCollection<IAlbumEntity>(_immuableList.Where(s => StringHelper.RemoveDiacritics((s.Title ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower())) || StringHelper.RemoveDiacritics((s.Serie ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))));
                }
            }
            catch (Exception ex)
            {
                _logger.Error(null, ex);
                await AlertErrorAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }
        public string SearchText
        { get => _searchText;
            set
            {
                // Null is stored as empty, which the filter treats as match-all because every
                // string contains the empty string.
                _searchText = value ?? string.Empty;
                // Filters at once on the setter's thread; before the first refresh there is no list
                // yet, and the refresh applies the search.
                if (_immuableList != null)
                    AlbumList = new ObservableCollection<IAlbumEntity>(_immuableList.Where(s => StringHelper.RemoveDiacritics((s.Title ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower())) || StringHelper.RemoveDiacritics((s.Serie ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))));
                RaisePropertyChanged();
            }
        }
        public int NbAlbums
        {
            get => _nbAlbums;
            set
            {
                _nbAlbums = value;
                // This setter raises PropertyChanged on every assignment, even when the count is
                // unchanged.
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<IAlbumEntity> AlbumList { 
            get => _albumList;
            set => SetProperty(ref _albumList, value);
        }

        public DelegateCommand<IAlbumEntity> ToAlbumDetail =>
            _toAlbumDetail ?? (_toAlbumDetail = new DelegateCommand<IAlbumEntity>(async (IAlbumEntity param) => await DoAlbumDetail(param)).ObservesCanExecute(() => CanExecute));
        private async Task DoAlbumDetail(IAlbumEntity param)
        {
            try
            {
                // Turning CanExecute off greys out ToAlbumDetail through ObservesCanExecute. The
                // finally block turns it back on, even after the early return when there is no
                // connection.
                CanExecute = false;

                if (!IsConnectionAvaible())
                {
                    await AlertAlbumDetailNoConnectionError();
                    return;
                }

                NavigationParameters paramsGo = new NavigationParameters();
                paramsGo.Add("album", param);
                // The detail page receives the album entity itself and ContextEnum.MyCollection,
                // under the keys "album" and "context".
                paramsGo.Add("context", ContextEnum.MyCollection);

                await NavigationService.NavigateAsync("SerieAlbumDetailPage", paramsGo);
            }
            finally
            {
                CanExecute = true;
            }
        }

        private async Task<IEnumerable<IAlbumEntity>> GetAlbums()
        {
            try
            {
                // Each album's Thumbnail file name is prefixed here with the cover-image base
                // address, on the entities the service returned, before the list is copied.
                return (await _collectionService.GetAlbums(ListEnum.Favorites))
                    .Select(a => { a.Thumbnail = $"https://www.bedetheque.com/media/Couvertures/{a.Thumbnail}"; return a; }).ToList();
            }
            catch (Exception ex)
            {
                _logger.Error(null, ex);
                return new List<IAlbumEntity>();
            }
        }
    }
}
