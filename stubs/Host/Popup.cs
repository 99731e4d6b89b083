// Stand-in for Rg.Plugins.Popup (no package served here): popup pages shown above the app's pages, with inert animations.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup.Animations
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }

    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.SinOut;
        public Easing EasingOut { get; set; } = Easing.SinIn;
        public bool HasBackgroundAnimation { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public ScaleAnimation Animation { get; set; } = new ScaleAnimation();
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }

    public sealed class PopupNavigation : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        PopupNavigation() { }

        public static IPopupNavigation Instance { get; private set; } = new PopupNavigation();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (stack)
                {
                    return stack.ToArray();
                }
            }
        }

        internal static void Reset() => Instance = new PopupNavigation();

        public static Task PopAsync(bool animate = true) => Instance.PopAsync(animate);

        /// <summary>
        /// The animate flag and the page's Animation are ignored and the returned task is already
        /// complete. The page is only added to the stack, and it is sent Appearing if the
        /// application is on screen. Rg.Plugins.Popup instead shows the page over the app and waits
        /// for its animation to play.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (stack)
            {
                stack.Add(page);
            }
            if (Xamarin.Forms.Application.Current?.OnScreen == true)
            {
                page.SendAppearing();
            }
            return Task.CompletedTask;
        }

        Task IPopupNavigation.PopAsync(bool animate)
        {
            PopupPage page;
            lock (stack)
            {
                page = stack.LastOrDefault() ?? throw new IndexOutOfRangeException("No Page in PopupStack");
                stack.RemoveAt(stack.Count - 1);
            }
            page.SendDisappearing();
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) => PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation sender, bool animate = true) => PopupNavigation.Instance.PopAsync(animate);
    }
}
