/*
 * Collects album search criteria from the form and sends them as key-value pairs to the results
 * page. SearchAsync always adds the token j, the timestamp zts and an empty zzz entry, and adds
 * each criterion only when it is filled. When no criterion was added, the method navigates
 * nowhere. Otherwise it opens AlbumResultSearchPage with the list. CanExecute is off while it
 * runs, so the command cannot start twice at once.
 */
using BrisaTec.Core.Common;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace BrisaTec.Core.ViewModels.Bedetheque
{
    public class SearchInBedethequeViewModel : ViewModelBase
    {
        private string _albumTitle;
        private string _serie;
        private string _author;
        private string _editor;
        private string _collection;
        /// <summary>
        /// Nullable, so an empty date means no legal-deposit criterion.
        /// </summary>
        private DateTime? _legalDeposit;
        private DelegateCommand _searchCommand;
        public SearchInBedethequeViewModel(INavigationService navigationService, IPageDialogService dialogService)
            : base(navigationService, dialogService)
        {
        }

        public string AlbumTitle
        {
            get { return _albumTitle; }
            set { SetProperty(ref _albumTitle, value); }
        }

        public string Serie
        {
            get { return _serie; }
            set { SetProperty(ref _serie, value); }
        }

        public string Author
        {
            get { return _author; }
            set { SetProperty(ref _author, value); }
        }

        public string Editor
        {
            get { return _editor; }
            set { SetProperty(ref _editor, value); }
        }

        public string Collection
        {
            get { return _collection; }
            set { SetProperty(ref _collection, value); }
        }
        public DateTime? LegalDeposit
        {
            get { return _legalDeposit; }
            set { SetProperty(ref _legalDeposit, value); }
        }

        public DelegateCommand SearchCommand =>
            _searchCommand ?? (_searchCommand = new DelegateCommand(async () => await SearchAsync()).ObservesCanExecute(() => CanExecute));

        private async Task SearchAsync()
        {
            // Greys out SearchCommand through ObservesCanExecute until the search finishes.
            CanExecute = false;
            var search = new List<KeyValuePair<string, string>>();
            //TOKEN
            search.Add(new KeyValuePair<string, string>("j", CustomConstant.User.Token ?? ""));

            #region AUTEUR
            // Null or empty fields are skipped, so only filled criteria reach the request.
            if (!string.IsNullOrEmpty(Author))
            {
                search.Add(new KeyValuePair<string, string>("auteur", Author));
            }
            #endregion

            #region COLLECTION
            if (!string.IsNullOrEmpty(Collection))
            {
                search.Add(new KeyValuePair<string, string>("collection", Collection));
            }
            #endregion

            #region DEPOT LEGAL (MM/YYYY)
            // The day is dropped. For example, a date in month 3 goes out as "03/" followed by the
            // four-digit year.
            if (LegalDeposit.HasValue)
            {
                // Only month and year are sent: two-digit month, slash, four-digit year.
                search.Add(new KeyValuePair<string, string>("dl", LegalDeposit.Value.ToString("MM/yyyy", CultureInfo.InvariantCulture)));
            }
            #endregion

            #region EDITEUR
            if (!string.IsNullOrEmpty(Editor))
            {
                search.Add(new KeyValuePair<string, string>("editeur", Editor));
            }
            #endregion

            #region SERIE

            if (!string.IsNullOrEmpty(Serie))
            {
                search.Add(new KeyValuePair<string, string>("serie", Serie));
            }
            #endregion

            #region TITLE
            if (!string.IsNullOrEmpty(Title))
            {
                search.Add(new KeyValuePair<string, string>("titre", Title));
            }
            #endregion

            //TIMESTAMP
            search.Add(new KeyValuePair<string, string>("zts", GetTimeStamp().ToString()));

            //SIGN
            search.Add(new KeyValuePair<string, string>("zzz", ""));

            // Token, timestamp and signature make three fixed entries, so a count of 3 means no
            // criterion was entered and nothing is searched. Filling only Author gives 4 entries,
            // so the search goes ahead.
            if (search.Count != 3)
            {
                NavigationParameters paramsGo = new NavigationParameters();
                // The results page reads the pairs under the key "searchList".
                paramsGo.Add("searchList", search);

                await NavigationService.NavigateAsync("AlbumResultSearchPage", paramsGo);
            }

            CanExecute = true;
        }
    }
}
