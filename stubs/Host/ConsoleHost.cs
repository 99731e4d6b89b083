// Stand-in for the Xamarin.Forms Android renderer (no device here): shows the screen on top as text lines and takes typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Rg.Plugins.Popup.Services;

namespace Xamarin.Forms
{
    public sealed class ConsoleHost
    {
        readonly Application app;
        readonly StringBuilder pending = new StringBuilder();
        readonly HostContext context = new HostContext();
        List<Element> shown = new List<Element>();
        bool started;

        public ConsoleHost(Application app)
        {
            this.app = app;
            Current = this;
        }

        public static ConsoleHost Current { get; private set; }

        public static List<string> Events { get; } = new List<string>();

        public bool Ended { get; private set; }

        internal static void Record(string line)
        {
            lock (Events)
            {
                Events.Add(line);
            }
            var host = Current;
            if (host == null)
            {
                Console.WriteLine(line);
                return;
            }
            lock (host.pending)
            {
                host.pending.AppendLine(line);
            }
        }

        internal static void EndApp()
        {
            if (Current != null)
            {
                Current.Ended = true;
            }
        }

        public void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            Settle();
            OnUi(() =>
            {
                app.SendStart();
                app.OnScreen = true;
                app.UpdateScreen();
                foreach (var popup in PopupNavigation.Instance.PopupStack)
                {
                    popup.SendAppearing();
                }
            });
            Settle();
        }

        public void Run(TextReader input, TextWriter output)
        {
            Start();
            output.Write(TakePending() + Render());
            string line;
            while (!Ended && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    output.Write(Execute(line));
                    output.Flush();
                }
            }
        }

        public string Execute(string command)
        {
            Start();
            if (Ended)
            {
                return "(the app has ended)" + Environment.NewLine;
            }
            string reply = null;
            OnUi(() => reply = Dispatch(command.Trim()));
            Settle();
            var text = new StringBuilder();
            if (reply != null)
            {
                text.AppendLine(reply);
            }
            text.Append(TakePending());
            text.Append(Ended ? "(the app has ended)" + Environment.NewLine : Render());
            return text.ToString();
        }

        public string Render()
        {
            var (lines, _) = Scan(false);
            var page = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? OnTop(app.TopPage);
            var kind = page is Rg.Plugins.Popup.Pages.PopupPage ? " (popup)" : page?.Parent is MasterDetailPage menu && menu.Master == page ? " (menu)" : "";
            var text = new StringBuilder($"== {page?.GetType().Name ?? "no page"}{kind} =={Environment.NewLine}");
            if (!string.IsNullOrEmpty(page?.Title))
            {
                text.AppendLine("    Title: " + page.Title);
            }
            for (var i = 0; i < lines.Count; i++)
            {
                text.AppendLine($"{i + 1,3} {lines[i].Text}");
            }
            shown = lines.Select(l => l.Element).ToList();
            return text.ToString();
        }

        string TakePending()
        {
            lock (pending)
            {
                var text = pending.ToString();
                pending.Clear();
                return text;
            }
        }

        string Dispatch(string command)
        {
            var parts = command.Split(' ', 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0].ToLowerInvariant())
            {
                case "tap":
                    return Tap(argument);
                case "type":
                    var words = argument.Split(' ', 2);
                    return Type(words[0], words.Length > 1 ? words[1] : "");
                case "menu":
                    var master = app.ScreenChain().OfType<MasterDetailPage>().LastOrDefault();
                    if (master == null)
                    {
                        return "there is no menu on this screen";
                    }
                    master.IsPresented = true;
                    return null;
                case "back":
                    var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
                    if (popup != null)
                    {
                        if (!popup.SendBackButtonPressed())
                        {
                            PopupNavigation.Instance.PopAsync();
                        }
                    }
                    else if (app.TopPage?.SendBackButtonPressed() != true)
                    {
                        Ended = true;
                    }
                    return null;
                case "screen":
                case "":
                    return null;
                default:
                    return $"unknown command \"{parts[0]}\" (tap <name|text|#line>, type <name> <text>, menu, back, screen)";
            }
        }

        string Tap(string target)
        {
            var element = target.StartsWith("#") && int.TryParse(target.Substring(1), out var line)
                ? shown.ElementAtOrDefault(line - 1)
                : FindByText(target);
            if (element == null)
            {
                return $"nothing to tap: {target}";
            }
            if (element is VisualElement { IsEnabled: false })
            {
                return $"{target} is disabled";
            }
            switch (element)
            {
                case Button button:
                    button.SendClicked();
                    return null;
                case ToolbarItem item:
                    item.Activate();
                    return null;
            }
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    return null;
                }
                if (e is Cell cell && cell.Parent is ListView list)
                {
                    list.NotifyRowTapped(cell);
                    return null;
                }
            }
            return $"{target} does not respond to a tap";
        }

        Element FindByText(string target)
        {
            var (lines, all) = Scan(false);
            var elements = lines.Select(l => l.Element).ToList();
            return Named(target, all)
                ?? elements.FirstOrDefault(e => TextOf(e) == target)
                ?? elements.FirstOrDefault(e => string.Equals(Squeeze(TextOf(e)), Squeeze(target), StringComparison.OrdinalIgnoreCase));
        }

        string Type(string name, string text)
        {
            var element = Named(name, Scan(false).All) ?? Named(name, Scan(true).All);
            try
            {
                switch (element)
                {
                    case InputView input:
                        input.Focus();
                        input.Text = text;
                        input.Unfocus();
                        return null;
                    case DatePicker date:
                        var day = DateTime.Parse(text, CultureInfo.InvariantCulture).Date;
                        date.Focus();
                        date.Date = day;
                        date.Unfocus();
                        return null;
                    case TimePicker time:
                        var span = TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var parsed) ? parsed : DateTime.Parse(text, CultureInfo.InvariantCulture).TimeOfDay;
                        time.Focus();
                        time.Time = span;
                        time.Unfocus();
                        return null;
                    case null:
                        return $"nothing named {name} to type into";
                    default:
                        return $"cannot type into {name} ({element.GetType().Name})";
                }
            }
            catch (FormatException)
            {
                return $"\"{text}\" is not a valid value for {name}";
            }
        }

        static Page OnTop(Page page)
        {
            while (page is MasterDetailPage || page is NavigationPage)
            {
                page = page is MasterDetailPage master ? (master.IsPresented ? master.Master : master.Detail) : ((NavigationPage)page).CurrentPage;
            }
            return page;
        }

        (List<(Element Element, string Text)> Lines, List<(Element Element, string Name)> All) Scan(bool hidden)
        {
            var lines = new List<(Element Element, string Text)>();
            var all = new List<(Element Element, string Name)>();
            var names = new Dictionary<Element, string>();
            void Learn(Element owner)
            {
                for (var type = owner.GetType(); type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(owner) is Element named && string.IsNullOrEmpty(named.StyleId))
                        {
                            names.TryAdd(named, field.Name);
                        }
                    }
                }
            }
            void Walk(Element element, string indent)
            {
                if (element == null || (!hidden && element is VisualElement { IsVisible: false }))
                {
                    return;
                }
                Learn(element);
                var name = string.IsNullOrEmpty(element.StyleId) ? names.GetValueOrDefault(element) : element.StyleId;
                all.Add((element, name));
                var description = Describe(element, name);
                if (description != null)
                {
                    lines.Add((element, indent + description));
                }
                if (element is ListView list)
                {
                    var row = 0;
                    foreach (var cell in list.Cells)
                    {
                        all.Add((cell, null));
                        lines.Add((cell, $"{indent}  row {++row}"));
                        foreach (var child in cell.LogicalChildrenInternal)
                        {
                            Walk(child, indent + "    ");
                        }
                    }
                    return;
                }
                foreach (var child in element.LogicalChildrenInternal.OfType<View>())
                {
                    Walk(child, indent);
                }
            }
            var page = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? OnTop(app.TopPage);
            if (page != null)
            {
                Learn(page);
                Walk(NavigationPage.GetTitleView(page), "[title] ");
                foreach (var item in page.ToolbarItems)
                {
                    all.Add((item, item.StyleId));
                    lines.Add((item, "[toolbar] " + TextOf(item)));
                }
                Walk((page as ContentPage)?.Content, "");
            }
            return (lines, all);
        }

        static string Squeeze(string text) => text == null ? null : string.Join(" ", text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

        static string TextOf(Element element) => element switch
        {
            Label label => label.Text,
            Button button => button.Text,
            Image image => image.Source?.ToString(),
            ImageButton button => button.Source?.ToString(),
            ToolbarItem item => item.Text ?? item.IconImageSource?.ToString(),
            _ => null
        };

        static string Describe(Element element, string name)
        {
            var text = element switch
            {
                Button button => $"[{button.Text}]",
                Entry entry when entry.IsPassword && !string.IsNullOrEmpty(entry.Text) => new string('*', entry.Text.Length),
                InputView input => string.IsNullOrEmpty(input.Text) ? (string.IsNullOrEmpty(input.Placeholder) ? null : $"({input.Placeholder})") : input.Text,
                DatePicker date => date.Date.ToString("d MMM yyyy", CultureInfo.InvariantCulture),
                TimePicker time => DateTime.Today.Add(time.Time).ToString("h:mm tt", CultureInfo.InvariantCulture),
                _ => TextOf(element)
            };
            var kind = name == null ? element.GetType().Name : $"{element.GetType().Name} {name}";
            if (string.IsNullOrEmpty(text))
            {
                return name == null ? null : kind;
            }
            return $"{kind}: {text.Replace("\r\n", "\n").Replace("\n", "\\n")}";
        }

        static Element Named(string name, List<(Element Element, string Name)> pool) => pool.FirstOrDefault(e => e.Name == name).Element;

        void OnUi(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                action();
            }
            catch (Exception e)
            {
                Record(HostContext.Describe(e));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        static int othersBusy;

        static int BusyThreads()
        {
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            return max - available;
        }

        // Called as the app is created, before it starts any work: the pool threads that are busy
        // now (a test runner's own) are not the app's
        internal static void Calibrate()
        {
            othersBusy = int.MaxValue;
            for (var i = 0; i < 5; i++)
            {
                othersBusy = Math.Min(othersBusy, BusyThreads());
                Thread.Sleep(1);
            }
        }

        // The app has settled when no pool thread runs its work for 150 ms
        void Settle()
        {
            var clock = Stopwatch.StartNew();
            long quietSince = 0;
            while (clock.ElapsedMilliseconds < 8000 && !Ended)
            {
                Thread.Sleep(10);
                if (BusyThreads() > othersBusy || ThreadPool.PendingWorkItemCount > 0)
                {
                    quietSince = clock.ElapsedMilliseconds;
                }
                else if (clock.ElapsedMilliseconds - quietSince >= 150)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Unlike the Android main-thread context, which queues callbacks one after another on the
        /// single UI thread, Post here gives each callback its own thread-pool work item, so
        /// continuations after an await can run at the same time as one another and on different
        /// threads.
        /// </summary>
        sealed class HostContext : SynchronizationContext
        {
            internal static string Describe(Exception e)
            {
                var type = e.TargetSite?.DeclaringType;
                var method = e.TargetSite?.Name;
                if (type?.Name.StartsWith("<") == true)
                {
                    method = type.Name.Substring(1, type.Name.IndexOf('>') - 1);
                    type = type.DeclaringType;
                }
                return $"error: {e.GetType().Name}: {e.Message}" + (type == null ? "" : $" (in {type.Name}.{method})");
            }

            public override void Post(SendOrPostCallback d, object state) => ThreadPool.QueueUserWorkItem(_ => Run(d, state));

            public override void Send(SendOrPostCallback d, object state) => Run(d, state);

            public override SynchronizationContext CreateCopy() => this;

            /// <summary>
            /// Unlike a device, where an unhandled exception on the UI thread ends the app, a
            /// throwing callback here only adds an error line to Events and the app keeps running;
            /// OnUi treats exceptions from the code it runs the same way.
            /// </summary>
            void Run(SendOrPostCallback d, object state)
            {
                var previous = Current;
                SetSynchronizationContext(this);
                try
                {
                    d(state);
                }
                catch (Exception e)
                {
                    Record(Describe(e));
                }
                finally
                {
                    SetSynchronizationContext(previous);
                }
            }
        }
    }
}
