/*
 * Code-behind for a Frame whose layout comes from compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogView : Xamarin.Forms.Frame
    {
        public DialogView()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
