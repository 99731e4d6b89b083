// Stand-in for Xamarin.Android (no Android device here): the context, toasts and the process calls the app makes.
using System;
using Xamarin.Forms;

namespace Android.Content
{
    public class Context { }
}

namespace Android.App
{
    using Android.Content;

    public static class Application
    {
        public static Context Context { get; } = new Context();
    }
}

namespace Android.Widget
{
    using Android.Content;

    public enum ToastLength { Short, Long }

    public class Toast
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => ConsoleHost.Record("toast: " + text);
    }
}

namespace Android.OS
{
    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        public static void KillProcess(int pid) => ConsoleHost.EndApp();
    }
}
