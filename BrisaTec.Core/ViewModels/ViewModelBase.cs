/*
 * Serves as the common base for view models. It keeps the Prism navigation and page dialog
 * services given to its constructor, exposes the bindable Title, IsBusy and CanExecute properties
 * through SetProperty, and provides empty virtual lifecycle hooks for derived classes to override.
 * It also offers helpers for a connectivity check, a Unix timestamp and three fixed French alert
 * dialogs.
 */
using System;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace BrisaTec.Core.ViewModels
{
    public class ViewModelBase : BindableBase, IInitialize, INavigationAware, INavigatedAware, IDestructible
    {
        protected readonly IPageDialogService _pageDialogService;

        private string _title;
        private bool _isBusy;

        protected INavigationService NavigationService { get; private set; }


        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public Boolean IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        /// <summary>
        /// CanExecute starts as true. SetProperty raises a notification only when the new value
        /// differs from the stored one.
        /// </summary>
        private bool _canExecute = true;
        public virtual bool CanExecute
        {
            get { return _canExecute; }
            set { SetProperty(ref _canExecute, value); }
        }

        public ViewModelBase(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            _pageDialogService = dialogService;
        }

        public virtual void Initialize(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void Destroy()
        {
        }

        /// <summary>
        /// Returns whole seconds since the Unix epoch in UTC, cast to int, which is the same
        /// formula TestViewModel writes inline.
        /// </summary>
        public int GetTimeStamp()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        protected Task AlertNoConnectionAsync()
        {
            // Each alert helper returns the dialog task, so a caller can await the user tapping
            // Ok.
            return _pageDialogService.DisplayAlertAsync("Connexion impossible", "Réseau indisponible", "Ok");
        }

        protected Task AlertErrorAsync()
        {
            return _pageDialogService.DisplayAlertAsync("Une erreur est survenue", "Reessayez ultérierement", "Ok");
        }

        protected bool IsConnectionAvaible()
        {
            // Reads the plugin's connectivity state at the moment of the call. Nothing is cached
            // between calls.
            return CrossConnectivity.Current.IsConnected;
        }

        protected Task AlertAlbumDetailNoConnectionError()
        {
            return _pageDialogService.DisplayAlertAsync("Réseau indisponible", "Les informations album ne sont pas disponibles hors connexion.", "Ok");
        }
    }
}
