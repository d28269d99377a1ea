/*
 * Contract for an async logout returning a bool. By default no alert is shown unless a caller asks
 * for one.
 */
using System.Threading.Tasks;

namespace BrisaTec.Core.Services.Interfaces
{
    public interface ILogoutService
    {
        Task<bool> LogoutAsync(bool shouldDisplayAlert = false);
    }
}
