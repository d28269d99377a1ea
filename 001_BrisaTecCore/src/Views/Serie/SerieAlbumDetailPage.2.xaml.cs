using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrisaTec.Core.ViewModels.Serie;

namespace BrisaTec.Core.Views.Serie
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SerieAlbumDetailPage : ContentPage
    {
        public SerieAlbumDetailPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
