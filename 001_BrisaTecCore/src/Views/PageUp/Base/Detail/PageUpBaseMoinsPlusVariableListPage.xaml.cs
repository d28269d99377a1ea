using System.Collections;
using Xamarin.Forms;

namespace BrisaTec.Core.Views.PageUp.Base.Detail
{
    public partial class PageUpBaseMoinsPlusVariableListPage : ContentPage
    {
        private IEnumerable itemSourceBU;
        private bool firstloadOk;
        private bool loaded;

        public PageUpBaseMoinsPlusVariableListPage()
        {
            InitializeBaseComponent(false);
        }

        /// <summary>
        /// Guarded by the loaded flag, so InitializeComponent runs at most once even if this is
        /// called again after the constructor.
        /// </summary>
        public void InitializeBaseComponent(bool forDesignOnly)
        {
            if (this.loaded)
                return;
            this.loaded = true;
            this.InitializeComponent(forDesignOnly);
        }

        /// <summary>
        /// Shows or hides the two controls and the info view together; each property is set only
        /// when it differs, so unchanged views raise no property change.
        /// </summary>
        private void resetDisplay(bool display)
        {
            if (this.cvControl1.IsVisible != display)
                this.cvControl1.IsVisible = display;
            if (this.cvControl3.IsVisible != display)
                this.cvControl3.IsVisible = display;
            if (this.cvInfo.IsVisible == display)
                return;
            this.cvInfo.IsVisible = display;
        }
    }
}
