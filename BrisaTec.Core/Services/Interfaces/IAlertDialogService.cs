/*
 * Contract for an async two-button dialog whose result is a bool.
 */
using System.Threading.Tasks;

namespace BrisaTec.Core.Services.Interfaces
{
    public interface IAlertDialogService
    {
        Task<bool> AlertAsync(string message, string validationButtonText, string cancelButtonText);
    }
}
