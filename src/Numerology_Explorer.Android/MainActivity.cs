using System;
using NumerologyExplorer.Droid;
using Xamarin.Forms;

namespace NumerologyExplorer.Droid
{
    // The app's start: what MainActivity.OnCreate does on a phone (init the platform, register the app's
    // Android services, load the App and show its MainPage), here on the console host
    public class MainActivity
    {
        public static void Main(string[] args)
        {
            DependencyService.Register<SQLite_Android>();
            var host = new ConsoleHost(new App());
            host.Start();
            host.Run(Console.In, Console.Out);
        }
    }
}
