/*
 * Turns a scanned barcode into album navigation. The scan command disables itself, checks
 * connectivity, reads a code with ZXing and sends its text with the user token to the IBelService
 * search. It then looks up each returned album by title and serie id in the local repository. A
 * local match opens that album's detail page; otherwise the search page is opened with the remote
 * ids. Failures raise a generic error alert, and the command is always re-enabled at the end.
 */
using BrisaTec.Core.Common;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Repositories.Repositories;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Core.Views;
using BrisaTec.Core.Views.Album;
using BrisaTec.Core.Views.MasterDetailPages;
using BrisaTec.Core.Views.Menu;
using BrisaTec.Core.Views.Serie;
using BrisaTec.Model.ApiModel;
using BrisaTec.Model.Entities;
using BrisaTec.Model.Interfaces;
using PribeRix.DataAccess;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrisaTec.Model.Enums;
using Xamarin.Forms;

namespace BrisaTec.Core.ViewModels
{
    public class ScannableViewModel : ViewModelBase
    {
        private readonly IAlbumRepository _albumRepository;
        private readonly IBelService _belService;
        private DelegateCommand _openScanCommand;
        public ScannableViewModel(INavigationService navigationService, IPageDialogService dialogService, IAlbumRepository albumRepository, IBelService belService) : base(navigationService, dialogService)
        {
            _albumRepository = albumRepository;
            _belService = belService;
        }
        /// <summary>
        /// The command is created once on first access. ObservesCanExecute ties its enabled state
        /// to CanExecute, so the flag cleared in OpenScanAsync disables the command while a scan is
        /// in progress.
        /// </summary>
        public DelegateCommand OpenScanCommand => _openScanCommand ?? (_openScanCommand = new DelegateCommand(async () => await OpenScanAsync()).ObservesCanExecute(() => CanExecute));

        private async Task OpenScanAsync()
        {
            try
            {
                // Reset to true in finally, so every exit path, including early returns and
                // alerted exceptions, re-enables scanning.
                CanExecute = false;
                if (!IsConnectionAvaible())
                {
                    await AlertNoConnectionAsync();
                    return;
                }
                var scanner = new ZXing.Mobile.MobileBarcodeScanner();
                var result = await scanner.Scan();
                // A null result (no code read) skips all work and goes straight to the finally
                // block.
                if (result != null)
                {
                    var parameters = new List<KeyValuePair<string, string>>
                    {
                        { new KeyValuePair<string, string>("j", CustomConstant.User.Token ?? "") },
                        { new KeyValuePair<string, string>("isbn", result.Text) },
                        { new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()) },
                        { new KeyValuePair<string, string>("zzz", "") },
                    };
                    // The search result is cast to BelSearchList. Any other type throws, and the
                    // catch below turns that into the generic error alert.
                    var bel = (BelSearchList)await _belService.Search(parameters);

                    if (bel == null || !bel.Albums.Any())
                    {
                        await _pageDialogService.DisplayAlertAsync("Recherche d'album", "Album introuvable", "Ok");
                        return;
                    }

                    var idList = bel.Albums.Select(a => a.AlbumId).ToList();

                    //Look for album from database
                    //if album title exist in database
                    var albums = await GetBddAlbumsFromAlbumTitleAndSerieIdList(bel.Albums.Select(a => new Tuple<string, long>(a.Title, a.SerieId)));
                    // Task.WhenAll keeps input order, so only the entry for the first album in
                    // bel.Albums is checked. If that lookup yields null, the search page opens
                    // even when a later album matched.
                    if (albums != null && albums.Any() && albums.FirstOrDefault() != null)
                    {
                        var navParams = new NavigationParameters();
                        navParams.Add("album", albums.FirstOrDefault());
                        navParams.Add("context", ContextEnum.View);
                        await NavigationService.NavigateAsync($"{nameof(SerieAlbumDetailPage)}", navParams);
                    }
                    else
                    {
                        // The leading slash makes this an absolute route, which rebuilds the
                        // navigation stack. It passes the remote album ids, the scanned text and
                        // canScan.
                        await NavigationService.NavigateAsync($"/{nameof(MasterMenuPage)}/{nameof(NavigationPage)}/{nameof(MenuPage)}/{nameof(SearchAlbumDetailPage)}", new NavigationParameters { { "albumIds", idList }, { "isbn", result.Text }, { "canScan", true } });
                    }
                }
            }
            catch (Exception)
            {
                await AlertErrorAsync();
            }
            finally
            {
                CanExecute = true;
            }
        }

        /// <summary>
        /// Starts one repository query per title and serie pair, restricted to ListEnum.Album, then
        /// awaits them together. An empty input yields an empty array.
        /// </summary>
        private async Task<IEnumerable<IAlbumEntity>> GetBddAlbumsFromAlbumTitleAndSerieIdList(IEnumerable<Tuple<string, long>> albumTitleSerieIdList)
        {
            var albums = new List<Task<AlbumEntity>>();
            foreach (var tuple in albumTitleSerieIdList)
            {
                albums.Add(_albumRepository.GetItemAsync(a => a.Title == tuple.Item1 && a.SerieId == tuple.Item2 && a.ListEnum == ListEnum.Album));
            }
            return await Task.WhenAll(albums.ToArray());
        }
    }
}
