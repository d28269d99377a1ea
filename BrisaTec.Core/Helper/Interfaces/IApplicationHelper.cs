/*
 * Contract for reading the application's version as a string.
 */
namespace BrisaTec.Core.Helper.Interfaces
{
    public interface IApplicationHelper
    {
        string GetAppVersion();
    }
}
