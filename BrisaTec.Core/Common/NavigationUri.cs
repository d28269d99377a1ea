namespace BrisaTec.Core.Common
{
    /// <summary>
    /// Names under which pages are registered for navigation.
    /// </summary>
    public static class NavigationUri
    {
        public const string MasterMenuPage = "MasterMenuPage";
        public const string NavigationPage = "NavigationPage";
        public const string MenuPage = "MenuPage";
        public const string LoginPage = "LoginPage";
    }
}
