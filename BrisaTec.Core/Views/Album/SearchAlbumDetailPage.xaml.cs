/*
 * Builds a page whose content stays inside the iOS safe area and whose opinion items use a
 * template built in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.Album
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAlbumDetailPage : ContentPage
    {
        #region constructor

        public SearchAlbumDetailPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Must follow InitializeComponent, which creates OpinionsLayout; each item's view
            // comes from LoadOpinionTemplate.
            BindableLayout.SetItemTemplate(OpinionsLayout, new DataTemplate(LoadOpinionTemplate));
        }
        #endregion
    }
}
