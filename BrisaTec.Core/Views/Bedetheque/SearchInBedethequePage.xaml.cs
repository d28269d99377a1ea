/*
 * Builds the page from its compiled XAML markup and, on iOS, keeps its content inside the device's
 * safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.Bedetheque
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchInBedethequePage : ContentPage
    {
        public SearchInBedethequePage()
        {
            InitializeComponent();
            // Safe-area padding keeps content clear of the notch and home indicator; only the iOS
            // renderer reads this setting.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
