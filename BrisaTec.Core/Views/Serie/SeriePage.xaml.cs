/*
 * Code-behind for a compiled XAML page; its constructor loads the page's markup and, on iOS, keeps
 * content within the safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using BrisaTec.Model.Entities;

namespace BrisaTec.Core.Views.Serie
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeriePage : ContentPage
    {
        public SeriePage()
        {
            InitializeComponent();
            // Only takes effect on iOS, where content is padded away from the status bar, notch
            // and home indicator areas.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
