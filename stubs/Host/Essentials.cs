// Stand-in for Xamarin.Essentials (no package served here): the device's app info, network state, browser and launcher; opened links are recorded, never fetched.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public enum ConnectionProfile { Unknown, Bluetooth, Cellular, Ethernet, WiFi }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class AppInfo
    {
        static Assembly AppAssembly => (Xamarin.Forms.Application.Current?.GetType() ?? typeof(AppInfo)).Assembly;

        public static string PackageName => AppAssembly.GetName().Name;

        public static string VersionString => AppAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
    }

    public static class Connectivity
    {
        /// <summary>
        /// Always Internet, unlike Xamarin.Essentials, which reports the device's actual network
        /// state.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            // Records the link and ignores the launch mode, whereas Xamarin.Essentials opens a
            // browser.
            ConsoleHost.Record("link: " + uri);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            ConsoleHost.Record("link: " + uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.ToString());
    }
}
