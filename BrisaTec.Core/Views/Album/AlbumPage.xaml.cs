/*
 * Code-behind for a compiled XAML page that builds its markup and keeps content inside the iOS
 * safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using BrisaTec.Core.CustomControl;

namespace BrisaTec.Core.Views.Album
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlbumPage : ContentPage
    {
        public AlbumPage()
        {
            InitializeComponent();
            // On iOS this pads the page so content stays clear of system bars and screen cutouts;
            // other platforms ignore it.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
