/*
 * Code-behind for a XAML-compiled page that builds its markup, then keeps its content inside the
 * iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BrisaTec.Core.Views.Serie
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SerieDetailPage : ContentPage
    {
        public SerieDetailPage()
        {
            InitializeComponent();

            // Pads content away from screen edges that iOS reserves for system elements; this
            // iOS-specific setting has no effect on other platforms.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
