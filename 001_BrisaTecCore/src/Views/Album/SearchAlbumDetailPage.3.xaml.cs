using BrisaTec.Core.Common;
using BrisaTec.Core.Converters;
using BrisaTec.Core.DataAccess;
using BrisaTec.Core.ViewModels;
using BrisaTec.Model.ApiModel;
using BrisaTec.Model.Entities;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using Xamarin.Forms.Xaml;
using Switch = Xamarin.Forms.Switch;

namespace BrisaTec.Core.Views.Album
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAlbumDetailPage : ContentPage
    {
        /// <summary>
        /// Code-behind only loads the XAML; page state comes from the view model through Prism
        /// navigation parameters.
        /// </summary>
        public SearchAlbumDetailPage()
        {
            InitializeComponent();
        }
    }
}
