/*
 * Code-behind for a compiled XAML page that builds its markup, then keeps its content inside the
 * iOS safe area.
 */
using BrisaTec.Core.ViewModels.Wishlist;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.Wishlist
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishlistPage : ContentPage
    {
        public WishlistPage()
        {
            InitializeComponent();
            // Insets content away from the notch and status bar on iOS only.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
