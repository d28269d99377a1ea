/*
 * Page code-behind that turns on the iOS safe area and caps two price entries at two characters
 * after the first comma or dot, restoring the previous text on any longer edit.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Entry = Xamarin.Forms.Entry;

namespace BrisaTec.Core.Views.Serie
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SerieAlbumDetailPage : ContentPage
    {
        public SerieAlbumDetailPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        public void BuyingPriceEntryTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // The substring includes the separator, so a length over 3 means three or more
            // decimals: "12,345" gives ",345" (4) and reverts, while "12,34" gives ",34" (3) and
            // stays.
            if (e.NewTextValue != null)
                if (e.NewTextValue.Contains(",") && e.NewTextValue.Substring(e.NewTextValue.IndexOf(",", StringComparison.CurrentCulture)).Length > 3 ||
                    e.NewTextValue.Contains(".") && e.NewTextValue.Substring(e.NewTextValue.IndexOf(".", StringComparison.CurrentCulture)).Length > 3)
                {
                    // If no element carries this XAML name, nothing is reset.
                    Entry view = (Entry)FindByName("buyingPriceEntry");
                    if (view != null)
                    {
                        // Setting Text raises TextChanged again with the restored value.
                        view.Text = e.OldTextValue;
                    }
                }
        }

        public void CoteEntryTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
                if (e.NewTextValue.Contains(",") && e.NewTextValue.Substring(e.NewTextValue.IndexOf(",", StringComparison.CurrentCulture)).Length > 3 ||
                    e.NewTextValue.Contains(".") && e.NewTextValue.Substring(e.NewTextValue.IndexOf(".", StringComparison.CurrentCulture)).Length > 3)
                {
                    // Same rule, applied to the entry named coteEntry.
                    Entry view = (Entry)FindByName("coteEntry");
                    if (view != null)
                    {
                        view.Text = e.OldTextValue;
                    }
                }
        }
    }
}
