// Stand-in for Xamarin.Forms (no package served here): the application, pages, navigation stacks and the pages shown on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    sealed class NavigationProxy : INavigation
    {
        readonly Element owner;

        internal NavigationProxy(Element owner)
        {
            this.owner = owner;
        }

        NavigationPage Stack
        {
            get
            {
                for (var element = owner; element != null; element = element.Parent)
                {
                    if (element is NavigationPage page)
                    {
                        return page;
                    }
                }
                // With no NavigationPage among its ancestors, this stub falls back to the deepest
                // NavigationPage on screen, whereas Xamarin.Forms throws this exception for such a
                // page.
                return Application.Current?.ScreenChain().OfType<NavigationPage>().LastOrDefault()
                    ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
            }
        }

        public Task PushAsync(Page page) => Stack.PushAsync(page);
        /// <summary>
        /// The animated flag is ignored here, unlike Xamarin.Forms, where it chooses whether the
        /// transition is animated; the same holds for the pop and modal overloads below.
        /// </summary>
        public Task PushAsync(Page page, bool animated) => Stack.PushAsync(page);
        public Task<Page> PopAsync() => Stack.PopAsync();
        public Task<Page> PopAsync(bool animated) => Stack.PopAsync();
        public Task PushModalAsync(Page page, bool animated) => Application.Current.PushModal(page);
        public void RemovePage(Page page) => ((page.Parent as NavigationPage) ?? Stack).Remove(page);
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = Prop<Page, string>(nameof(Title));

        public Page()
        {
            ToolbarItems = new ElementList<ToolbarItem>(this);
        }

        public string Title { get => Read<string>(TitleProperty); set => SetValue(TitleProperty, value); }
        public IList<ToolbarItem> ToolbarItems { get; }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        internal override IEnumerable<Element> LogicalChildrenInternal
            => new[] { NavigationPage.GetTitleView(this) }.OfType<Element>().Concat(((ElementList<ToolbarItem>)ToolbarItems).Snapshot());

        protected virtual void OnAppearing() { }

        protected virtual void OnDisappearing() { }

        protected virtual bool OnBackButtonPressed()
        {
            if (Application.Current?.Modals.Contains(this) == true)
            {
                Application.Current.PopModal();
                return true;
            }
            return false;
        }

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        internal void SendAppearing()
        {
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        internal void SendDisappearing()
        {
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = Prop<ContentPage, View>(nameof(Content), null, Reparent);

        public View Content { get => Read<View>(ContentProperty); set => SetValue(ContentProperty, value); }

        internal override IEnumerable<Element> LogicalChildrenInternal => base.LogicalChildrenInternal.Concat(new[] { Content }.OfType<Element>());
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null, propertyChanged: Reparent);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);

        readonly List<Page> pages = new List<Page>();

        public NavigationPage() { }

        public NavigationPage(Page root)
        {
            PushAsync(root);
        }

        internal IReadOnlyList<Page> Pages
        {
            get
            {
                lock (pages)
                {
                    return pages.ToArray();
                }
            }
        }

        public Page CurrentPage => Pages.LastOrDefault();

        internal override IEnumerable<Element> LogicalChildrenInternal => base.LogicalChildrenInternal.Concat(Pages);

        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);

        public Task PushAsync(Page page)
        {
            lock (pages)
            {
                pages.Add(page);
            }
            page.Parent = this;
            Application.Current?.UpdateScreen();
            // Completes at once with nothing rendered, whereas in Xamarin.Forms the task completes
            // after the platform has shown the page.
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            var page = Pages.Count > 1 ? CurrentPage : null;
            if (page != null)
            {
                Remove(page);
            }
            return Task.FromResult(page);
        }

        internal void Remove(Page page)
        {
            lock (pages)
            {
                if (!pages.Remove(page))
                {
                    throw new ArgumentException("Page to remove must be contained on this Navigation Page");
                }
            }
            if (page.Parent == this)
            {
                page.Parent = null;
            }
            Application.Current?.UpdateScreen();
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage?.SendBackButtonPressed() == true)
            {
                return true;
            }
            if (Pages.Count > 1)
            {
                PopAsync();
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }

    public class MasterDetailPage : Page
    {
        Page master;
        Page detail;
        bool isPresented;

        public Page Master
        {
            get => master;
            set
            {
                Reparent(this, master, value);
                master = value;
            }
        }

        public Page Detail
        {
            get => detail;
            set
            {
                Reparent(this, detail, value);
                detail = value;
                Application.Current?.UpdateScreen();
            }
        }

        public bool IsPresented
        {
            get => isPresented;
            set
            {
                isPresented = value;
                OnPropertyChanged();
            }
        }

        internal override IEnumerable<Element> LogicalChildrenInternal => base.LogicalChildrenInternal.Concat(new[] { master, detail }.OfType<Element>());

        protected override bool OnBackButtonPressed()
        {
            if (IsPresented)
            {
                IsPresented = false;
                return true;
            }
            return detail?.SendBackButtonPressed() == true || base.OnBackButtonPressed();
        }
    }

    public class Application : Element
    {
        readonly List<Page> modals = new List<Page>();
        Page[] shown = Array.Empty<Page>();
        ResourceDictionary resources;
        Page mainPage;
        bool updating;
        bool again;

        public Application()
        {
            Current = this;
            PopupNavigation.Reset();
            ConsoleHost.Calibrate();
        }

        public static Application Current { get; set; }

        public Page MainPage
        {
            get => mainPage;
            set
            {
                Reparent(this, mainPage, value);
                mainPage = value;
                UpdateScreen();
            }
        }

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        internal ResourceDictionary ResourcesIfAny => resources;

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        internal bool OnScreen { get; set; }

        internal IReadOnlyList<Page> Modals
        {
            get
            {
                lock (modals)
                {
                    return modals.ToArray();
                }
            }
        }

        internal Page TopPage => Modals.LastOrDefault() ?? MainPage;

        internal override IEnumerable<Element> LogicalChildrenInternal => new[] { mainPage }.OfType<Element>().Concat(Modals);

        /// <summary>
        /// Does nothing in this stub; Xamarin.Forms writes Properties to storage so they survive a
        /// restart.
        /// </summary>
        public Task SavePropertiesAsync() => Task.CompletedTask;

        protected virtual void OnStart() { }

        protected virtual void OnSleep() { }

        protected virtual void OnResume() { }

        internal void SendStart() => OnStart();

        internal Task PushModal(Page page)
        {
            lock (modals)
            {
                modals.Add(page);
            }
            page.Parent = this;
            UpdateScreen();
            return Task.CompletedTask;
        }

        internal Task<Page> PopModal()
        {
            Page page;
            lock (modals)
            {
                if (modals.Count == 0)
                {
                    throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
                }
                page = modals[modals.Count - 1];
                modals.RemoveAt(modals.Count - 1);
            }
            UpdateScreen();
            return Task.FromResult(page);
        }

        internal IEnumerable<Page> ScreenChain()
        {
            for (var page = TopPage; page != null; page = (page as MasterDetailPage)?.Detail ?? (page as NavigationPage)?.CurrentPage)
            {
                yield return page;
            }
        }

        internal void UpdateScreen()
        {
            lock (modals)
            {
                if (!OnScreen || updating)
                {
                    again = updating;
                    return;
                }
                updating = true;
            }
            try
            {
                bool repeat;
                do
                {
                    var now = ScreenChain().ToArray();
                    var gone = shown.Except(now).ToArray();
                    var added = now.Except(shown).ToArray();
                    shown = now;
                    lock (modals)
                    {
                        again = false;
                    }
                    foreach (var page in gone)
                    {
                        page.SendDisappearing();
                    }
                    foreach (var page in added)
                    {
                        if (ScreenChain().Contains(page))
                        {
                            page.SendAppearing();
                        }
                        else
                        {
                            shown = shown.Where(p => p != page).ToArray();
                        }
                    }
                    lock (modals)
                    {
                        repeat = again;
                    }
                }
                while (repeat);
            }
            finally
            {
                lock (modals)
                {
                    updating = false;
                }
            }
        }
    }
}
