/*
 * Signs the user in and opens the main menu. DoLogin checks connectivity, then sends the login,
 * password and a Unix timestamp to the connection service. With the token it gets back, it fetches
 * the user's details, stores them in CustomConstant.User and the user repository, and resets
 * navigation to the master menu. When the signed-in user differs from the stored one, it raises
 * CustomConstant.MustPopulateData. A second command opens the online site in the system browser.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper.Interfaces;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model.Entities;
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BrisaTec.Core.ViewModels.Login
{
    public class LoginPageViewModel : ViewModelBase
    {
        private readonly IApplicationHelper _applicationHelper;

        public LoginPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IUserService userService, IUserRepository userRepository, IApplicationHelper applicationHelper) : base(navigationService, dialogService)
        {
            Title = "Login";
            _userService = userService;
            _userRepository = userRepository;
            _applicationHelper = applicationHelper;
        }

        private string _login;
        public string Login
        {
            get => _login;
            set
            {
                _login = value;
                RaisePropertyChanged(nameof(Login));
            }
        }

        private string _password;
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// Read from the application helper on every get; it is not cached.
        /// </summary>
        public string AppVersion => _applicationHelper.GetAppVersion();

        private readonly IUserService _userService;
        private readonly IUserRepository _userRepository;

        private DelegateCommand _toLogin;
        /// <summary>
        /// Disabled while CanExecute is false, so a second tap during a login attempt is ignored.
        /// </summary>
        public DelegateCommand ToLogin => _toLogin ?? (_toLogin = new DelegateCommand(async () => { await DoLogin(); }).ObservesCanExecute(() => CanExecute));

        private async Task DoLogin()
        {
            try
            {
                CanExecute = false;
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await AlertNoConnectionAsync();
                    return;
                }

                // Busy is shown only once the connectivity check has passed. The finally block
                // clears it on every exit path.
                IsBusy = true;

                // Unix-epoch seconds (UTC), truncated to int.
                int timeStamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                var inputContentValues = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("u", this.Login ?? ""),
                    new KeyValuePair<string, string>("p", Password ?? ""), 
                    new KeyValuePair<string, string>("zts", $"{timeStamp}"), 
                    new KeyValuePair<string, string>("zzz", "")
                };

                var result = await _userService.Connexion(inputContentValues);

                // A null response is treated as wrong credentials.
                if (result == null)
                {
                    await _pageDialogService.DisplayAlertAsync("Erreur", "Identifiants de connexion incorrects. Veuillez si besoin créer un compte sur https://online.comics-collection.example pour vous connecter.", "Ok");
                    return;
                }

                // A non-blank Message from the server is shown as-is and stops the login before
                // the details are fetched.
                if (!string.IsNullOrWhiteSpace(result.Message))
                {
                    await _pageDialogService.DisplayAlertAsync("Erreur", result.Message, "Ok");
                    return;
                }

                var infos = await _userService.Infos(result.Token);

                if (infos == null)
                {
                    await _pageDialogService.DisplayAlertAsync("Echec de la connexion", "Veuillez reessayer plus tard", "Ok");
                    return;
                }

                // Data must be reloaded when no user was stored or a different user id signs in.
                // Signing in again as the same user leaves the flag as it was.
                if (CustomConstant.User == null || CustomConstant.User.UserId != infos.UserId)
                {
                    CustomConstant.MustPopulateData = true;
                }

                CustomConstant.User = infos;
                // The user is saved locally before navigation, so the stored user matches
                // CustomConstant.User.
                await _userRepository.InsertItemAsync(new UserEntity(CustomConstant.User));

                // The absolute path replaces the whole navigation stack, so back cannot return to
                // the login page.
                await NavigationService.NavigateAsync("/MasterMenuPage/NavigationPage/MenuPage");
            }
            catch (Exception)
            {
                // Every exception gets the same generic alert, with no logging and no detail.
                await _pageDialogService.DisplayAlertAsync("Echec de la connexion", "Veuillez reessayer plus tard", "Ok");
            }
            finally
            {
                IsBusy = false;
                CanExecute = true;
            }
        }

        private DelegateCommand _toBrisatecOnline;
        public DelegateCommand GoToBrisatecOnline => _toBrisatecOnline ?? (_toBrisatecOnline = new DelegateCommand(async () => { await DoBrisatecOnline(); }).ObservesCanExecute(() => CanExecute));

        private async Task DoBrisatecOnline()
        {
            // Opens the external site in the device's browser. Nothing here waits on it or changes
            // CanExecute.
            Device.OpenUri(new Uri("https://online.comics-collection.example"));
        }
    }
}
