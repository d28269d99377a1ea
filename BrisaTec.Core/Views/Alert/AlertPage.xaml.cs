/*
 * A Xamarin.Forms page whose layout is compiled from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.Alert
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertPage : ContentPage
    {
        public AlertPage()
        {
            // Builds the XAML-declared controls; they are unusable before this runs.
            InitializeComponent();
        }
    }
}
