/*
 * Code-behind of the drawer page. Tapping a menu item runs the view model's NavigateTo command
 * with that item, then clears the list's selection.
 */
using BrisaTec.Core.ViewModels.MasterDetailPageViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.MasterDetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterMenuPageMaster : ContentPage
    {
        public MasterMenuPageMaster()
        {
            InitializeComponent();
            // A tapped item opens its page through the drawer's view model.
            MenuItemsListView.ItemTapped += (sender, e) =>
            {
                // Both type checks must pass, so a tap before the view model is bound, or on
                // another item type, navigates nowhere.
                if (BindingContext is MasterMenuPageViewModel viewModel && e.Item is MasterMenuPageMasterMenuItem item)
                    viewModel.NavigateTo.Execute(item);
                // Clearing the selection keeps the tapped row from staying highlighted.
                MenuItemsListView.SelectedItem = null;
            };
        }
    }
}
