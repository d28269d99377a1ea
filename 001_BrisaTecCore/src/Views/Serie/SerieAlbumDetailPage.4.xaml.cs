using BrisaTec.Core.ViewModels;
using BrisaTec.Core.ViewModels.Base;
using BrisaTec.Core.ViewModels.Serie;
using BrisaTec.Model;
using BrisaTec.Model.ApiModel;
using BrisaTec.Model.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaTec.Core.Views.Serie
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SerieAlbumDetailPage : ContentPage
    {
    }
}
