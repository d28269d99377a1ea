/*
 * Wraps Prism's IPageDialogService. AlertAsync shows an alert with an empty title and two buttons,
 * and returns true when the button labelled validationButtonText is tapped.
 */
using System.Threading.Tasks;
using BrisaTec.Core.Services.Interfaces;
using Prism.Services;

namespace BrisaTec.Core.Services.Services
{
    public class AlertDialogService : IAlertDialogService
    {
        private readonly IPageDialogService _pageDialogService;

        public AlertDialogService(IPageDialogService pageDialogService)
        {
            _pageDialogService = pageDialogService;
        }

        public Task<bool> AlertAsync(string message, string validationButtonText, string cancelButtonText)
            => _pageDialogService.DisplayAlertAsync("", message, validationButtonText, cancelButtonText);
    }
}
