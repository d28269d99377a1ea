/*
 * Builds the album's online-information section as a vertical stack of controls, each input
 * two-way bound under CollectionAlbum.Album.Online on the inherited binding context so that edits
 * write back to that object; the two buttons take their commands from the same context.
 */
using System.ComponentModel;
using BrisaTec.Core.ViewModels.Serie;
using BrisaTec.Model;
using BrisaTec.Model.ApiModel;
using Xamarin.Forms;

namespace BrisaTec.Core.Views.Serie
{
    public partial class SerieAlbumDetailPage : ContentPage
    {
        private View CreateOnlineInfoView()
        {
            var coteEntry = new Entry();
            // Paths resolve by name at run time, so a renamed property or a null link in the chain
            // leaves the control empty instead of failing to compile.
            coteEntry.SetBinding(Entry.TextProperty, "CollectionAlbum.Album.Online.Cote", BindingMode.TwoWay);

            var printDatePicker = new DatePicker();
            printDatePicker.SetBinding(DatePicker.DateProperty, "CollectionAlbum.Album.Online.PrintDate", BindingMode.TwoWay);

            var dedicationDatePicker = new DatePicker();
            dedicationDatePicker.SetBinding(DatePicker.DateProperty, "CollectionAlbum.Album.Online.DedicationDate", BindingMode.TwoWay);

            var dedicationEntry = new Entry();
            dedicationEntry.SetBinding(Entry.TextProperty, "CollectionAlbum.Album.Online.Dedication", BindingMode.TwoWay);

            var commentEditor = new Editor();
            commentEditor.SetBinding(Editor.TextProperty, "CollectionAlbum.Album.Online.Comment", BindingMode.TwoWay);

            var modifyButton = new Button();
            // The bound command's CanExecute result also enables or disables the button.
            modifyButton.SetBinding(Button.CommandProperty, "ModifyAlbumCommand");

            var deleteButton = new Button();
            deleteButton.SetBinding(Button.CommandProperty, "DeleteAlbumCommand");

            // Children appear top to bottom in this order, since StackLayout stacks vertically by
            // default.
            return new StackLayout
            {
                Children =
                {
                    coteEntry,
                    printDatePicker,
                    dedicationDatePicker,
                    dedicationEntry,
                    commentEditor,
                    modifyButton,
                    deleteButton
                }
            };
        }
    }
}
