// Stand-in for Prism's page dialog service and dialog service (Prism.Forms is not served here).
using System;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    /// <summary>
    /// Shows alerts and action sheets through the application's main page.
    /// </summary>
    internal class PageDialogService : IPageDialogService
    {
        private readonly Application _application;

        public PageDialogService(Application application) => _application = application;

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
            => _application.MainPage.DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            => _application.MainPage.DisplayAlert(title, message, acceptButton, cancelButton);

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
            => _application.MainPage.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
    }
}

namespace Prism.Services.Dialogs
{
    public static class DialogLayout
    {
        public static readonly BindableProperty CloseOnBackgroundTappedProperty =
            BindableProperty.CreateAttached("CloseOnBackgroundTapped", typeof(bool), typeof(DialogLayout), false);

        /// <summary>
        /// Nothing in this stub reads this value, whereas Prism sizes the dialog to that fraction
        /// of the page width.
        /// </summary>
        public static readonly BindableProperty RelativeWidthRequestProperty =
            BindableProperty.CreateAttached("RelativeWidthRequest", typeof(double?), typeof(DialogLayout), null);

        public static bool GetCloseOnBackgroundTapped(BindableObject view) => (bool)view.GetValue(CloseOnBackgroundTappedProperty);
        public static void SetCloseOnBackgroundTapped(BindableObject view, bool value) => view.SetValue(CloseOnBackgroundTappedProperty, value);
        public static double? GetRelativeWidthRequest(BindableObject view) => (double?)view.GetValue(RelativeWidthRequestProperty);
        public static void SetRelativeWidthRequest(BindableObject view, double? value) => view.SetValue(RelativeWidthRequestProperty, value);
    }

    internal class DialogResult : IDialogResult
    {
        public IDialogParameters Parameters { get; set; }
    }

    /// <summary>
    /// Lays the registered dialog view over the content of the page in view, until its view model
    /// asks to close.
    /// </summary>
    internal class DialogService : IDialogService
    {
        private readonly Application _application;
        private readonly Container _container;

        public DialogService(Application application, Container container)
        {
            _application = application;
            _container = container;
        }

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            // An unknown name throws KeyNotFoundException to the caller here; Prism catches such
            // failures and hands them to the callback in the result's Exception.
            var registration = _container.Dialogs[name];
            var view = (View)_container.Resolve(registration.View);
            if (!(view.BindingContext is IDialogAware dialogAware))
                view.BindingContext = dialogAware = (IDialogAware)_container.Resolve(registration.ViewModel);

            var page = (ContentPage)PageNavigationService.CurrentPage(_application.MainPage);
            var content = page.Content;
            var background = new BoxView { BackgroundColor = Color.FromRgba(0, 0, 0, 0.5) };
            page.Content = new Grid { Children = { background, view } };
            if (content != null)
                ((Grid)page.Content).Children.Insert(0, content);

            void Close(IDialogParameters result)
            {
                if (!dialogAware.CanCloseDialog())
                    return;
                dialogAware.RequestClose -= Close;
                ((Grid)page.Content).Children.Clear();
                page.Content = content;
                dialogAware.OnDialogClosed();
                callback?.Invoke(new DialogResult { Parameters = result ?? new DialogParameters() });
            }

            if (DialogLayout.GetCloseOnBackgroundTapped(view))
                background.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Close(null)) });
            dialogAware.RequestClose += Close;
            dialogAware.OnDialogOpened(parameters ?? new DialogParameters());
        }
    }
}
