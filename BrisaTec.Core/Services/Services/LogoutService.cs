/*
 * Signs the user out. LogoutAsync can first show a session-expired alert, then asks the service to
 * end the session. Next it drops the user, album, serie and timestamp tables and clears
 * CustomConstant.User. Finally it resets navigation to the login page inside a navigation page.
 * The local steps still run when the request fails with HttpRequestException, but other exceptions
 * from the request stop the sign-out before anything is dropped.
 */
using System.Net.Http;
using System.Threading.Tasks;
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper.Interfaces;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;
using Prism.Navigation;
using Prism.Services;

namespace BrisaTec.Core.Services.Services
{
    public class LogoutService : ApiServiceBase, ILogoutService
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IUserRepository _userRepository;
        private readonly IAlbumRepository _albumRepository;
        private readonly ISerieRepository _serieRepository;
        private readonly ITimestampRepository _timestampRepository;

        public LogoutService(IUriHelper uriHelper, INavigationService navigationService, IPageDialogService pageDialogService, IUserRepository userRepository, IAlbumRepository albumRepository, ISerieRepository serieRepository, ITimestampRepository timestampRepository) : base(uriHelper)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _userRepository = userRepository;
            _albumRepository = albumRepository;
            _serieRepository = serieRepository;
            _timestampRepository = timestampRepository;
        }

        /// <summary>
        /// Tells the service, forgets the stored user and the local lists, and goes back to the
        /// login page; with shouldDisplayAlert, the user is first told that the session ended.
        /// </summary>
        public async Task<bool> LogoutAsync(bool shouldDisplayAlert = false)
        {
            if (shouldDisplayAlert)
                await _pageDialogService.DisplayAlertAsync("Session expirée", "Veuillez vous reconnecter", "Ok");

            ApiResponse told = null;
            try
            {
                // UserPairs reads the token from CustomConstant.User, so this request must come
                // before the user is cleared below.
                told = await GetAsync<ApiResponse>("Deconnexion", UserPairs());
            }
            catch (HttpRequestException)
            {
                // Offline: the local sign-out goes on all the same.
            }

            // The local data is dropped whatever the service answered, including a null answer
            // from a refused request.
            await _userRepository.DropAsync(true);
            await _albumRepository.DropAsync(true);
            await _serieRepository.DropAsync(true);
            await _timestampRepository.DropAsync(true);
            CustomConstant.User = null;

            // The leading slash makes the navigation absolute, so Prism replaces the whole stack
            // and the signed-in pages cannot be reached with back.
            await _navigationService.NavigateAsync($"/{NavigationUri.NavigationPage}/{NavigationUri.LoginPage}");
            // Returns true only when the service answered with Message "1". It returns false after
            // a failed status, when offline, or for any other message.
            return told?.Message == "1";
        }
    }
}
