/*
 * Builds a Xamarin.Forms page from compiled XAML and, on iOS, keeps its content inside the
 * device's safe area.
 */
using BrisaTec.Core.ViewModels.Bedetheque;
using BrisaTec.Model;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.Bedetheque
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlbumResultSearchPage : ContentPage
    {
        public AlbumResultSearchPage()
        {
            InitializeComponent();
            // This only affects iOS; it pads the page so content avoids the status bar and rounded
            // screen edges.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
