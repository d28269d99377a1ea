/*
 * Drives the series list page. RefreshDataCommand asks the collection service to download data,
 * then loads all series into _immuableList. LstCollections is the copy shown on screen, filtered
 * by SearchText on the series name while ignoring case and accents through the same helpers as the
 * detail page. IsBusy is turned on when the page is newly navigated to and turned off when a
 * refresh ends. Tapping a series navigates to SerieDetailPage and passes the series under the
 * "serie" key.
 */
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model.Interfaces;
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
    public class SeriePageViewModel : ViewModelBase
    {
        private DelegateCommand _refreshDataCommand;

        private ObservableCollection<ISerieEntity> _lstCollections;
        private string _nbSerie;
        private string _searchText;

        private readonly ICollectionService _collectionService;

        public SeriePageViewModel(
            INavigationService navigationService,
            IPageDialogService dialogService,
            ICollectionService collectionService)
            : base(navigationService, dialogService)
        {
            _collectionService = collectionService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Only a fresh navigation sets IsBusy; coming back from a detail page leaves it
            // unchanged.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                IsBusy = true;
            }
        }

        public DelegateCommand RefreshDataCommand =>
            _refreshDataCommand ?? (_refreshDataCommand = new DelegateCommand(
                async () =>
                {
                    await RefreshDataAsync();
                }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// Loads the data, updates the count and rebuilds the filtered list, always ending with
        /// IsBusy turned off.
        /// </summary>
        private async Task RefreshDataAsync()
        {
            try
            {
                // The count shown comes from the cached user, not from the number of series loaded
                // below.
                NbSerie = CustomConstant.User.NbSeries.ToString();

                // The download is awaited before GetSeries, so the series are read only after it
                // completes.
                await _collectionService.DownloadData();

                _immuableList = await _collectionService.GetSeries();
                if (string.IsNullOrEmpty(SearchText))
                {
                    LstCollections = new ObservableCollection<ISerieEntity>(_immuableList);
                }
                else
                {
                    // The filter typed before the load finished is applied here, once the list is
                    // available.
                    LstCollections = new ObservableCollection<ISerieEntity>(_immuableList.Where(s => s.SerieName.ToLower().RemoveDiacritics().Contains(SearchText.ToLower().RemoveDiacritics())));
                }
            }
            catch (Exception)
            {
                await AlertErrorAsync();
            }
            finally
            {
                // This runs on success and on failure alike, so the busy indicator never stays on
                // after a refresh.
                IsBusy = false;
            }
        }

        public ObservableCollection<ISerieEntity> LstCollections
        {
            get => _lstCollections;
            set
            {
                _lstCollections = value;
                RaisePropertyChanged(nameof(LstCollections));
            }
        }


        public string NbSerie
        {
            get => _nbSerie;
            set
            {
                _nbSerie = value;
                RaisePropertyChanged(nameof(NbSerie));
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value ?? string.Empty;
                // Filters at once on the setter's thread; until the first refresh completes there
                // is no list yet, and the refresh applies the search.
                if (_immuableList != null)
                    LstCollections = new ObservableCollection<ISerieEntity>(_immuableList.Where(s => s.SerieName.ToLower().RemoveDiacritics().Contains(SearchText.ToLower().RemoveDiacritics())));
                RaisePropertyChanged(nameof(SearchText));
            }
        }

        private DelegateCommand<ISerieEntity> _toSerie;
        public DelegateCommand<ISerieEntity> ToSerie =>
            _toSerie ?? (_toSerie = new DelegateCommand<ISerieEntity>(
                async param =>
                {
                    await DoSerie(param);
                }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// Commands are disabled while the detail page is pushed, which ignores repeated taps, and
        /// enabled again after NavigateAsync returns.
        /// </summary>
        private async Task DoSerie(ISerieEntity param)
        {
            CanExecute = false;

            NavigationParameters navParam = new NavigationParameters();
            navParam.Add("serie", param);

            await NavigationService.NavigateAsync("SerieDetailPage", navParam);

            CanExecute = true;
        }

        /// <summary>
        /// Holds the full list from the last successful refresh. It stays null until then, and
        /// SearchText filters from it.
        /// </summary>
        private IEnumerable<ISerieEntity> _immuableList;
    }
}
