/*
 * Builds a XAML-compiled album image page that, on iOS, keeps its content inside the device's safe
 * area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.Album
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlbumImagePage : ContentPage
    {
        public AlbumImagePage()
        {
            InitializeComponent();
            // Only iOS reads this setting; other platforms ignore it.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
