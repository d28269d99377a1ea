/*
 * Takes a collection of image source strings from the navigation parameters and exposes it as a
 * bindable property. Initialize reads it once, and SetProperty raises change notification for the
 * bound view.
 */
using Prism.Navigation;
using Prism.Services;
using System.Collections.ObjectModel;

namespace BrisaTec.Core.ViewModels.Album
{
    public class AlbumImagePageViewModel : ViewModelBase
    {
        private ObservableCollection<string> _imageSources;

        public AlbumImagePageViewModel(INavigationService navigationService, IPageDialogService dialogService)
            : base(navigationService, dialogService)
        {
        }
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The key "sources" must match the key the navigating page used when it added the
            // collection.
            ImageSources = parameters.GetValue<ObservableCollection<string>>("sources");
        }
        public ObservableCollection<string> ImageSources
        {
            get { return _imageSources; }
            set { SetProperty(ref _imageSources, value); }
        }
    }
}
