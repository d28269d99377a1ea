/*
 * Backs a Prism dialog that shows a message and closes with or without the user's choice. The host
 * passes "Message" when the dialog opens. Closing through CloseCommand returns no parameters.
 * BuyCommand returns the command's string argument under "Choice", which the caller can read from
 * the close result.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace BrisaTec.Core.ViewModels.Dialog
{
    public class DialogViewModel : BindableBase, IDialogAware
    {
        private string _message;
        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public DelegateCommand CloseCommand { get; }
        public DelegateCommand<string> BuyCommand { get; }

        public DialogViewModel()
        {
            // Passing null tells the caller the dialog was dismissed without a choice.
            CloseCommand = new DelegateCommand(() => RequestClose?.Invoke(null));
            BuyCommand = new DelegateCommand<string>((choice) => 
            {
                var input = new DialogParameters
                {
                    { "Choice", choice }
                };
                RequestClose?.Invoke(input);
            });
        }

        public event Action<IDialogParameters> RequestClose;

        /// <summary>
        /// The dialog never refuses to close.
        /// </summary>
        public bool CanCloseDialog() => true;
        public void OnDialogClosed() { }
        public void OnDialogOpened(IDialogParameters parameters)
        {
            Message = parameters.GetValue<string>("Message");
        }
    }
}
