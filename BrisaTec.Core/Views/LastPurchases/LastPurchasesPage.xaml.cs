/*
 * Code-behind for a Xamarin.Forms page whose constructor loads its compiled XAML layout and keeps
 * content inside the iOS safe area.
 */
using BrisaTec.Core.CustomControl;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.LastPurchases
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LastPurchasesPage : ContentPage
    {
        public LastPurchasesPage()
        {
            InitializeComponent();

            // Insets the page away from the iOS notch and home indicator; other platforms ignore
            // this setting.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
