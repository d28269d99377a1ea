/*
 * Lists the albums the user has alerts on and opens a chosen one in the search detail page.
 * RefreshDataAsync sends the alert request through IBelService, keeps the result in ColAlbums,
 * shows its count in Title and fills AlbumList, filtered by SearchText when one is set. The
 * SearchText setter filters again from ColAlbums, so the visible list can widen again.
 * ToAlbumDetailCommand turns CanExecute off while navigating, to stop a second tap.
 */
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;
using BrisaTec.Model.ApiModel;
using BrisaTec.Model.Enums;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace BrisaTec.Core.ViewModels.Alert
{
    public class AlertPageViewModel : ViewModelBase
    {
        private readonly IBelService _belService;
        private readonly IAlbumRepository _albumRepository;
        private DelegateCommand _refreshDataCommand;
        private DelegateCommand<AlbumSearch> _toAlbumDetailCommand;
        private string _searchText;
        private ObservableCollection<AlbumSearch> _albumList;

        public AlertPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IBelService belService, IAlbumRepository albumRepository)
            : base(navigationService, dialogService)
        {
            _belService = belService;
            _albumRepository = albumRepository;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Busy is set only on a fresh navigation, so returning from the detail page does not
            // show a busy state again.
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
                // The request parameters are alerte set to 1, j with the user token (or empty when
                // there is none), zts with the base timestamp, and an empty zzz entry.
                List<KeyValuePair<string, string>> search = new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("alerte", "1"),
                    new KeyValuePair<string, string>("j", CustomConstant.User.Token ?? ""),
                    new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()),
                    new KeyValuePair<string, string>("zzz", ""),
                };

                var datas = await _belService.GetAlertAlbums(search);
                // The explicit cast throws InvalidCastException if the service returns another
                // type. That exception lands in the catch and shows the error alert.
                ColAlbums = (BelSearchList)datas;
                // The title shows ColAlbums.Count, not the size of the filtered AlbumList, so it
                // stays the same while searching.
                Title = $"Alertes ({ColAlbums.Count})";
                if (string.IsNullOrEmpty(SearchText))
                {
                    AlbumList = new ObservableCollection<AlbumSearch>(ColAlbums.Albums);
                }
                else
                {
                    AlbumList = new ObservableCollection<AlbumSearch>(ColAlbums.Albums.Where(s => StringHelper.RemoveDiacritics((s.Title ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower())) || StringHelper.RemoveDiacritics((s.Serie ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))));
                }
            }
            catch (Exception)
            {
                // The exception is dropped without logging, and the user sees only the generic
                // error alert.
                await AlertErrorAsync();
            }
            finally
            {
                // Busy is cleared whether the request succeeds or fails.
                IsBusy = false;
            }
        }
        public DelegateCommand<AlbumSearch> ToAlbumDetailCommand =>
            _toAlbumDetailCommand ?? (_toAlbumDetailCommand = new DelegateCommand<AlbumSearch>(async (album) => await ToAlbumDetailAsync(album)).ObservesCanExecute(() => CanExecute));
        private async Task ToAlbumDetailAsync(AlbumSearch album)
        {
            try
            {
                CanExecute = false;

                NavigationParameters paramsGo = new NavigationParameters();
                // The detail page takes a list of ids, so the single AlbumId is wrapped in a
                // one-item list and the ISBN is sent alongside it.
                paramsGo.Add("albumIds", new List<string>() { album.AlbumId });
                paramsGo.Add("isbn", album.ISBN);

                await NavigationService.NavigateAsync("SearchAlbumDetailPage", paramsGo);
            }
            finally
            {
                // CanExecute is restored in finally, so a failing navigation does not leave the
                // command disabled.
                CanExecute = true;
            }
        }

        public string SearchText
        { get => _searchText;
            set
            {
                _searchText = value ?? string.Empty;
                // The filter runs at once on the setter's thread, once a refresh has given
                // ColAlbums. It matches title or series, ignoring case and accents, and always
                // starts from ColAlbums.
                if (ColAlbums != null)
                    AlbumList = new ObservableCollection<AlbumSearch>(ColAlbums.Albums.Where(s => StringHelper.RemoveDiacritics((s.Title ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower())) || StringHelper.RemoveDiacritics((s.Serie ?? "").ToLower()).Contains(StringHelper.RemoveDiacritics(SearchText.ToLower()))));
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Null until the first successful refresh. The SearchText setter checks for that before
        /// filtering.
        /// </summary>
        public BelSearchList ColAlbums { get; set; }
        public ObservableCollection<AlbumSearch> AlbumList {
            get => _albumList;
            set => SetProperty(ref _albumList, value);
        }
    }
}
