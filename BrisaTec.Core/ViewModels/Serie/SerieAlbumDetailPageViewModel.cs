/*
 * Shows one album from the user's collection or wishlist and lets the user edit, delete, transfer,
 * view or buy it. The album comes in the navigation parameter "album" and the context in
 * "context". Initialize loads the collection entry first and the catalogue album second, because
 * the second request is built from the first result. SetThumbnail then builds the image addresses
 * from that collection entry. Every command observes the shared CanExecute flag, and each handler
 * clears it while it works and sets it back in finally, so the buttons stay disabled while an
 * action runs.
 */
using BrisaTec.Core.Common;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;
using BrisaTec.Model.ApiModel;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using PribeRix.Core.Log;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrisaTec.Core.ViewModels.Serie
{
    public class SerieAlbumDetailPageViewModel : ViewModelBase
    {
        private readonly IDialogService _dialogService;

        /// <summary>
        /// BuyCommand is created here, while the other commands are created on first access. All of
        /// them observe CanExecute.
        /// </summary>
        public SerieAlbumDetailPageViewModel(INavigationService navigationService, IBelService belService, ICollectionService collectionService, IDialogService dialogService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
            _belService = belService;
            _collectionService = collectionService;
            _dialogService = dialogService;

            BuyCommand = new DelegateCommand(BuyAsync).ObservesCanExecute(() => CanExecute);
        }

        /// <summary>
        /// This is async void, so nothing awaits it and every failure must be caught here. Any
        /// exception in the steps below, for example from a null album, collection entry or author
        /// list, shows an alert and returns to the root page.
        /// </summary>
        public override async void Initialize(INavigationParameters parameters)
        {
            try
            {
                base.Initialize(parameters);
                CurrentAlbum = parameters.GetValue<IAlbumEntity>("album");
                ContextEnum = parameters.GetValue<ContextEnum>("context");

                // The five condition labels run from best to worst, and the view binds to them.
                BdStateList = new ObservableCollection<string>
                {
                    "Etat neuf",
                    "Très bon état",
                    "Bon état",
                    "Etat moyen",
                    "Mauvais état"
                };

                // GetAlbumAsync also sets CollectionAlbum, which SetThumbnail reads a few lines
                // below, so this call must come first.
                Album = await GetAlbumAsync();
                // This is the name of the first author whose Type is 2, or null when there is
                // none.
                ColorAuthor = Album.Album.Autors.FirstOrDefault(a => a.Type == 2)?.Name;

                SetThumbnail();
                // Any context other than Collection gives the wishlist title.
                Title = (ContextEnum == ContextEnum.Collection) ? "Album de la collection" : "Wishlist";
            }
            catch (Exception e)
            {
                _ = e;
                await _pageDialogService.DisplayAlertAsync("Une erreur est survenue", "Album absent de la collection", "Ok");
                await NavigationService.GoBackToRootAsync();
            }
        }

        /// <summary>
        /// Two requests run in sequence: the collection entry is looked up by the local id, then
        /// the catalogue album by the online id found in that entry. When the first request returns
        /// null, the same list, still holding the token and the local id, goes to the second
        /// request.
        /// </summary>
        private async Task<BelAlbum> GetAlbumAsync()
        {
            var keyPair = new List<KeyValuePair<string, string>>();
            keyPair.Add(new KeyValuePair<string, string>("j", CustomConstant.User.Token));
            keyPair.Add(new KeyValuePair<string, string>("id", CurrentAlbum.LocalId.ToString()));
            keyPair.Add(new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()));
            keyPair.Add(new KeyValuePair<string, string>("zzz", ""));
            CollectionAlbum = await _collectionService.GetAlbum(keyPair);

            if (CollectionAlbum != null)
            {
                // The list is reused, and clearing it drops the token, so the catalogue request
                // carries only the online id and a fresh timestamp.
                keyPair.Clear();
                keyPair.Add(new KeyValuePair<string, string>("id", CollectionAlbum.Album.Online.AlbumId));
                keyPair.Add(new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()));
                keyPair.Add(new KeyValuePair<string, string>("zzz", ""));
            }
            return await _belService.GetAlbum(keyPair).ConfigureAwait(false);
        }

        /// <summary>
        /// Each file name from the collection entry's generic data is joined onto a fixed media
        /// folder for its image kind. A null file name leaves just the folder address.
        /// </summary>
        private void SetThumbnail()
        {
            Board = "https://www.comics-base.example/media/Planches/" + CollectionAlbum.Album.Generic.Board;
            Verso = "https://www.comics-base.example/media/Versos/" + CollectionAlbum.Album.Generic.Verso;
            Cover = "https://www.comics-base.example/media/Couvertures/" + CollectionAlbum.Album.Generic.Cover;
        }

        // EXPOSED PROPERTY
        private IAlbumEntity _currentAlbum;

        public IAlbumEntity CurrentAlbum
        {
            get { return _currentAlbum; }
            set { SetProperty(ref _currentAlbum, value); }
        }

        private BelAlbum _album;

        public BelAlbum Album
        {
            get { return _album; }
            set { SetProperty(ref _album, value); }
        }

        private string _colorAuthor;

        public string ColorAuthor
        {
            get { return _colorAuthor; }
            set { SetProperty(ref _colorAuthor, value); }
        }

        private string _cover;

        public string Cover
        {
            get { return _cover; }
            set { SetProperty(ref _cover, value); }
        }

        private string _board;

        public string Board
        {
            get { return _board; }
            set { SetProperty(ref _board, value); }
        }

        private string _verso;

        public string Verso
        {
            get { return _verso; }
            set { SetProperty(ref _verso, value); }
        }

        private ObservableCollection<string> _bdStateList;

        public ObservableCollection<string> BdStateList
        {
            get { return _bdStateList; }
            set { SetProperty(ref _bdStateList, value); }
        }

        /// <summary>
        /// These are read-only pass-throughs to the current user's custom field labels, and they
        /// raise no change notification.
        /// </summary>
        public string Perso1 { get => CustomConstant.User.Perso1; }
        public string Perso2 { get => CustomConstant.User.Perso2; }
        public string Perso3 { get => CustomConstant.User.Perso3; }
        public string Perso4 { get => CustomConstant.User.Perso4; }

        private CollectionAlbum _collectionAlbum;
        public CollectionAlbum CollectionAlbum
        {
            get { return _collectionAlbum; }
            set { SetProperty(ref _collectionAlbum, value); }
        }

        private ContextEnum _contextEnum;
        public ContextEnum ContextEnum
        {
            get { return _contextEnum; }
            set { SetProperty(ref _contextEnum, value); }
        }

        // Command
        private DelegateCommand _modifyAlbumCommand;
        private readonly ICollectionService _collectionService;
        private readonly IBelService _belService;

        /// <summary>
        /// The command is created once, on first access, and is disabled while CanExecute is false.
        /// </summary>
        public DelegateCommand ModifyAlbumCommand => _modifyAlbumCommand
            ?? (_modifyAlbumCommand = new DelegateCommand(async () =>
            {
                await ModifyAlbumAsync();
            }).ObservesCanExecute(() => CanExecute));
        /// <summary>
        /// Every field of the collection entry's online data goes back to the server, so edits
        /// bound to those properties are saved. The ISBN is the one exception and comes from the
        /// catalogue album. Dates go through ToBrisaTecDateString, and a null date sends a null
        /// value.
        /// </summary>
        private async Task ModifyAlbumAsync()
        {
            try
            {
                CanExecute = false;
                var keyPair = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("j", CustomConstant.User.Token),
                    new KeyValuePair<string, string>("idlocal", CollectionAlbum.Album.Online.LocalId),
                    new KeyValuePair<string, string>("appreciation", CollectionAlbum.Album.Online.Appreciation),
                    new KeyValuePair<string, string>("avendre", CollectionAlbum.Album.Online.ToSell),
                    new KeyValuePair<string, string>("commentaire", CollectionAlbum.Album.Online.Comment),
                    new KeyValuePair<string, string>("cote", CollectionAlbum.Album.Online.Cote),
                    new KeyValuePair<string, string>("dateachat", CollectionAlbum.Album.Online.BuyingDate?.ToBrisaTecDateString()),
                    new KeyValuePair<string, string>("datededicace", CollectionAlbum.Album.Online.DedicationDate?.ToBrisaTecDateString()),
                    new KeyValuePair<string, string>("dateimpression", CollectionAlbum.Album.Online.PrintDate?.ToBrisaTecDateString()),
                    new KeyValuePair<string, string>("dedicace", CollectionAlbum.Album.Online.Dedication),
                    new KeyValuePair<string, string>("dl", CollectionAlbum.Album.Online.LegalDeposit?.ToBrisaTecDateString()),
                    new KeyValuePair<string, string>("eo", CollectionAlbum.Album.Online.OriginalState),
                    new KeyValuePair<string, string>("etat", CollectionAlbum.Album.Online.State),
                    new KeyValuePair<string, string>("isbn", Album.Album.ISBN),
                    new KeyValuePair<string, string>("idcollection", CollectionAlbum.Album.Online.CollectionId),
                    new KeyValuePair<string, string>("perso1", CollectionAlbum.Album.Online.Perso1),
                    new KeyValuePair<string, string>("perso2", CollectionAlbum.Album.Online.Perso2),
                    new KeyValuePair<string, string>("perso3", CollectionAlbum.Album.Online.Perso3),
                    new KeyValuePair<string, string>("perso4", CollectionAlbum.Album.Online.Perso4),
                    new KeyValuePair<string, string>("prete", CollectionAlbum.Album.Online.Loan),
                    new KeyValuePair<string, string>("prixachat", CollectionAlbum.Album.Online.BuyingPrice),
                    new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()),
                    new KeyValuePair<string, string>("zzz", "")
                };
                var editAlbum = await _collectionService.EditAlbum(keyPair);
                // Only a Message of "1" counts as success, and any other answer ends without an
                // alert.
                if (editAlbum.Message == "1")
                {
                    await _pageDialogService.DisplayAlertAsync("Modification de l'album", "L'album a bien été modifié", "OK");
                }
            }
            catch (Exception)
            {

                await _pageDialogService.DisplayAlertAsync("Une erreur est survenue", "", "Ok");
            }
            finally
            {
                CanExecute = true;
            }
        }

        // Command
        private DelegateCommand<string> _openImageCommand;

        public DelegateCommand<string> OpenImageCommand => _openImageCommand
            ?? (_openImageCommand = new DelegateCommand<string>(async (source) =>
            {
                await OpenImageAsync(source);
            }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// The list for the image page puts the tapped image first, followed by the other two in
        /// the cycle cover, verso, board. For "verso" that gives verso, board, cover. An unknown
        /// source passes an empty list. There is no catch, so a navigation exception leaves this
        /// method after finally has restored CanExecute.
        /// </summary>
        private async Task OpenImageAsync(string source)
        {
            try
            {
                CanExecute = false;
                ObservableCollection<string> images;

                switch (source)
                {
                    case "cover":
                        images = new ObservableCollection<string>
                        {
                            Cover,
                            Verso,
                            Board
                        };
                        break;
                    case "verso":
                        images = new ObservableCollection<string>
                        {
                            Verso,
                            Board,
                            Cover
                        };
                        break;
                    case "board":
                        images = new ObservableCollection<string>
                        {
                            Board,
                            Cover,
                            Verso
                        };
                        break;
                    default:
                        images = new ObservableCollection<string>();
                        break;
                }

                await NavigationService.NavigateAsync("AlbumImagePage",
                  new NavigationParameters { { "sources", images } });
            }
            finally
            {
                CanExecute = true;
            }
        }

        // Command
        private DelegateCommand _deleteAlbumCommand;

        /// <summary>
        /// As with the other commands, it is built lazily and bound to CanExecute.
        /// </summary>
        public DelegateCommand DeleteAlbumCommand => _deleteAlbumCommand
            ?? (_deleteAlbumCommand = new DelegateCommand(async () =>
            {
                await DeleteAlbumAsync();
            }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// The request list is built before the confirmation, and answering "Non" returns at once
        /// while finally still re-enables the commands. Deletion uses the local id of the album
        /// passed in. Only a Message of "1" shows the success alert and returns to the root page,
        /// and any other answer leaves the user on this page.
        /// </summary>
        private async Task DeleteAlbumAsync()
        {
            try
            {
                CanExecute = false;
                var keyPair = new List<KeyValuePair<string, string>>();
                keyPair.Add(new KeyValuePair<string, string>("id", CurrentAlbum.LocalId.ToString()));
                keyPair.Add(new KeyValuePair<string, string>("j", CustomConstant.User.Token));
                keyPair.Add(new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()));
                keyPair.Add(new KeyValuePair<string, string>("zzz", ""));

                var confirmDeletion = await _pageDialogService.DisplayAlertAsync("Suppression de l'album", "Confirmez-vous la suppression de cet album ?", "Oui", "Non");
                if (!confirmDeletion)
                {
                    return;
                }
                var deleteAlbum = await _collectionService.DeleteAlbum(keyPair);
                if (deleteAlbum.Message == "1")
                {
                    await _pageDialogService.DisplayAlertAsync("Suppression de l'album", "L'album a bien été supprimé", "OK");
                    await NavigationService.GoBackToRootAsync();
                }
            }
            catch (Exception)
            {
                await _pageDialogService.DisplayAlertAsync("Une erreur est survenue", "", "Ok");
            }
            finally
            {
                CanExecute = true;
            }
        }

        // Command
        private DelegateCommand _transferInCollectionCommand;

        public DelegateCommand TransferInCollectionCommand => _transferInCollectionCommand
            ?? (_transferInCollectionCommand = new DelegateCommand(async () =>
            {
                await TransferInCollectionAsync();
            }).ObservesCanExecute(() => CanExecute));

        /// <summary>
        /// The catalogue album id is sent, not the local id. Whatever message the server returns is
        /// shown, and the page goes back to the root whatever that message says. A failure is
        /// reported through Crashes.TrackError, and the user sees no alert.
        /// </summary>
        private async Task TransferInCollectionAsync()
        {
            try
            {
                CanExecute = false;

                var keyPair = new List<KeyValuePair<string, string>>();
                keyPair.Add(new KeyValuePair<string, string>("j", CustomConstant.User.Token));
                keyPair.Add(new KeyValuePair<string, string>("id", Album.Album.AlbumId.ToString()));
                keyPair.Add(new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()));
                keyPair.Add(new KeyValuePair<string, string>("zzz", ""));



                // The fully qualified name picks the Import model type from
                // BrisaTec.Model.ApiModel.
                BrisaTec.Model.ApiModel.Import transfer = await _collectionService.Import(keyPair);
                await _pageDialogService.DisplayAlertAsync("Transfert dans la collection", transfer.Message, "Ok");

                await NavigationService.GoBackToRootAsync();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                CanExecute = true;
            }
        }

        public DelegateCommand BuyCommand { get; set; }

        /// <summary>
        /// The purchase dialog is opened with the album title in its message, and its result goes
        /// to CloseDialogCallback. CanExecute is set back as soon as ShowDialog returns, not when
        /// the dialog closes.
        /// </summary>
        private void BuyAsync()
        {
            try
            {
                CanExecute = false;

                var parameters = new DialogParameters
                {
                    { "Message", $"Acheter {CurrentAlbum.Title}" }
                };

                _dialogService.ShowDialog("DialogView", parameters, CloseDialogCallback);
            }
            finally
            {
                CanExecute = true;
            }
        }

        /// <summary>
        /// Nothing happens when the dialog closes without a "Choice" key, or with a value that
        /// matches none of the four cases. Each matching case opens a purchase page outside the app
        /// through Device.OpenUri.
        /// </summary>
        private void CloseDialogCallback(IDialogResult dialogResult)
        {
            if (!dialogResult.Parameters.ContainsKey("Choice")) return;

            var choice = dialogResult.Parameters.GetValue<string>("Choice");

            switch (choice)
            {
                case "Amazon":
                    BuyOnAmazonAsync();
                    break;

                case "BDFugue":
                    BuyOnBdFugueAsync();
                    break;

                case "PM":
                    BuyOnPriceMinisterAsync();
                    break;

                case "Fnac":
                    BuyOnFnacAsync();
                    break;
            }
        }

        // to buy album
        private void BuyOnAmazonAsync()
        {
            // The catalogue AlbumId fills the {0} placeholder, and the fixed s and r query values
            // follow it.
            Device.OpenUri(new Uri(string.Format("https://www.comics-base.example/achat/amazon?IdAlbum={0}&s=mobile&r=app", Album.Album.AlbumId)));
        }

        private void BuyOnPriceMinisterAsync()
        {
            Device.OpenUri(new Uri(string.Format("https://www.comics-base.example/achat/priceminister?IdAlbum={0}&s=mobile&r=app", Album.Album.AlbumId)));
        }

        private void BuyOnBdFugueAsync()
        {
            // Unlike the other three purchase addresses, this one uses IdBDFugue instead of
            // AlbumId and is built by concatenation.
            Device.OpenUri(new Uri("https://www.comics-base.example/achat/bdfugue?IdBDFugue=" + Album.Album.IdBDFugue + "&s=mobile&r=app"));
        }

        private void BuyOnFnacAsync()
        {
            Device.OpenUri(new Uri(string.Format("https://www.comics-base.example/achat/fnac?IdAlbum={0}&s=mobile&r=app", Album.Album.AlbumId)));
        }
    }
}
