// Stand-in for Xam.Plugin.Connectivity (a device facility): connected unless the setting
// BRISATEC_OFFLINE=1 says otherwise or a test sets IsConnected.
using System;

namespace Plugin.Connectivity
{
    public class Connectivity
    {
        public bool IsConnected { get; set; } = Environment.GetEnvironmentVariable("BRISATEC_OFFLINE") != "1";
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}
