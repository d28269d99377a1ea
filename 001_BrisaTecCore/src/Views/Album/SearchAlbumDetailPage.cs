using System.Runtime.CompilerServices;
using BrisaTec.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Prism.Commands;
using Rg.Plugins.Popup.Contracts;
using BrisaTec.Core.PopupPages;
using PribeRix.Core.Helpers;
using Plugin.Connectivity;
using ZXing.Net.Mobile.Forms;
using Newtonsoft.Json;
using System.Net.Http;
using BrisaTec.Model;
using System.Net.Http.Headers;
using Prism.AppModel;
using Prism.Events;
using BrisaTec.Model.Entitees;

namespace BrisaTec.Core.Views.Album
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAlbumDetailPage : ContentPage
    {
        /// <summary>
        /// Page shown for an album found through search; all layout and bindings come from the XAML
        /// file, so this code-behind holds no logic of its own.
        /// </summary>
        public SearchAlbumDetailPage()
        {
            // Must run first: it builds the XAML-declared controls, which stay null until this
            // call.
            InitializeComponent();
        }
    }
}
