// Stand-in for Xamarin.Forms (no package served here): visual elements, styles, resources, behaviours, commands and gestures.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = Prop<VisualElement, bool>(nameof(IsVisible), true);
        public static readonly BindableProperty IsEnabledProperty = Prop<VisualElement, bool>(nameof(IsEnabled), true);
        public static readonly BindableProperty OpacityProperty = Prop<VisualElement, double>(nameof(Opacity), 1d);
        public static readonly BindableProperty ScaleProperty = Prop<VisualElement, double>(nameof(Scale), 1d);
        public static readonly BindableProperty BackgroundColorProperty = Prop<VisualElement, Color>(nameof(BackgroundColor), Color.Default);
        public static readonly BindableProperty HeightRequestProperty = Prop<VisualElement, double>(nameof(HeightRequest), -1d);
        public static readonly BindableProperty WidthRequestProperty = Prop<VisualElement, double>(nameof(WidthRequest), -1d);
        public static readonly BindableProperty FlowDirectionProperty = Prop<VisualElement, FlowDirection>(nameof(FlowDirection));
        public static readonly BindableProperty StyleProperty = Prop<VisualElement, Style>(nameof(Style), null, (b, o, n) => ((Style)n)?.Apply(b));

        ResourceDictionary resources;
        IList<string> styleClass;
        INavigation navigation;

        public VisualElement()
        {
            Behaviors = new ElementList<Behavior>(null, b => b.AttachTo(this), b => b.DetachFrom(this));
        }

        public bool IsVisible { get => Read<bool>(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => Read<bool>(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Opacity { get => Read<double>(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public double Scale { get => Read<double>(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public Color BackgroundColor { get => Read<Color>(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double HeightRequest { get => Read<double>(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double WidthRequest { get => Read<double>(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public FlowDirection FlowDirection { get => Read<FlowDirection>(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }
        public Style Style { get => Read<Style>(StyleProperty); set => SetValue(StyleProperty, value); }

        public IList<string> StyleClass
        {
            get => styleClass;
            set
            {
                styleClass = value;
                ApplyStyles();
            }
        }

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        internal ResourceDictionary ResourcesIfAny => resources;

        public IList<Behavior> Behaviors { get; }

        public INavigation Navigation => navigation ??= new NavigationProxy(this);

        bool focused;

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        /// <summary>
        /// Here this always returns true and raises Focused on the first call, with no platform
        /// control involved. In Xamarin.Forms, Focus returns false when no renderer handles the
        /// focus request. A second call before Unfocus raises nothing.
        /// </summary>
        public bool Focus()
        {
            if (!focused)
            {
                focused = true;
                Focused?.Invoke(this, new FocusEventArgs(this, true));
            }
            return true;
        }

        public void Unfocus()
        {
            if (focused)
            {
                focused = false;
                Unfocused?.Invoke(this, new FocusEventArgs(this, false));
            }
        }

        internal void ApplyStyles()
        {
            var classes = styleClass?.ToArray() ?? Array.Empty<string>();
            if (ResourceDictionary.ImplicitStyles == 0 && classes.Length == 0)
            {
                return;
            }
            var applied = false;
            for (var type = GetType(); type != typeof(Element); type = type.BaseType)
            {
                if (TryFindResource(this, type.FullName, out var found) && found is Style style && (type == GetType() || style.ApplyToDerivedTypes))
                {
                    style.Apply(this);
                    applied = true;
                    break;
                }
            }
            foreach (var name in classes)
            {
                if (TryFindResource(this, ResourceDictionary.ClassPrefix + name, out var found))
                {
                    foreach (var style in ((List<Style>)found).Where(s => s.TargetType.IsInstanceOfType(this)))
                    {
                        style.Apply(this);
                        applied = true;
                    }
                }
            }
            if (applied)
            {
                Style?.Apply(this);
            }
        }
    }

    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public sealed class Style
    {
        public Style(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public string Class { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(BindableObject target)
        {
            BasedOn?.Apply(target);
            foreach (var setter in Setters)
            {
                target.SetValueCore(setter.Property, setter.Value, false);
            }
        }
    }

    public sealed class ResourceDictionary
    {
        internal const string ClassPrefix = "Xamarin.Forms.StyleClass.";
        internal static int ImplicitStyles;
        readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public void Add(string key, object value)
        {
            lock (items)
            {
                items.Add(key, value);
            }
        }

        public void Add(Style style)
        {
            if (string.IsNullOrEmpty(style.Class))
            {
                Interlocked.Increment(ref ImplicitStyles);
                lock (items)
                {
                    items[style.TargetType.FullName] = style;
                }
                return;
            }
            lock (items)
            {
                if (!items.TryGetValue(ClassPrefix + style.Class, out var list))
                {
                    items[ClassPrefix + style.Class] = list = new List<Style>();
                }
                ((List<Style>)list).Add(style);
            }
        }

        public bool TryGetValue(string key, out object value)
        {
            lock (items)
            {
                return items.TryGetValue(key, out value);
            }
        }
    }

    public abstract class Behavior : BindableObject
    {
        internal void AttachTo(BindableObject bindable) => OnAttachedTo(bindable);

        internal void DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);

        protected virtual void OnAttachedTo(BindableObject bindable) { }

        protected virtual void OnDetachingFrom(BindableObject bindable) { }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
            OnAttachedTo((T)bindable);
        }

        protected virtual void OnAttachedTo(T bindable) { }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            OnDetachingFrom((T)bindable);
            base.OnDetachingFrom(bindable);
        }

        protected virtual void OnDetachingFrom(T bindable) { }
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;

        public Command(Action<object> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Command(Action execute) : this(o => execute()) { }

        /// <summary>
        /// Handlers are dropped and CanExecute always returns true, so there is no canExecute
        /// delegate or ChangeCanExecute here, unlike the Xamarin.Forms Command. A
        /// TapGestureRecognizer or ToolbarItem therefore always runs its command.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }

    public class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o => execute((T)o)) { }
    }

    public interface IGestureRecognizer { }

    public class GestureRecognizer : Element, IGestureRecognizer { }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = Prop<TapGestureRecognizer, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = Prop<TapGestureRecognizer, object>(nameof(CommandParameter));
        public static readonly BindableProperty NumberOfTapsRequiredProperty = Prop<TapGestureRecognizer, int>(nameof(NumberOfTapsRequired), 1);

        public ICommand Command { get => Read<ICommand>(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => Read<int>(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }

        public event EventHandler Tapped;

        internal void SendTapped(View sender)
        {
            var parameter = CommandParameter;
            if (Command?.CanExecute(parameter) == true)
            {
                Command.Execute(parameter);
            }
            Tapped?.Invoke(sender, new TappedEventArgs(parameter));
        }
    }

    public class ToolbarItem : Element
    {
        public static readonly BindableProperty TextProperty = Prop<ToolbarItem, string>(nameof(Text));
        public static readonly BindableProperty IconImageSourceProperty = Prop<ToolbarItem, ImageSource>(nameof(IconImageSource));
        public static readonly BindableProperty CommandProperty = Prop<ToolbarItem, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = Prop<ToolbarItem, object>(nameof(CommandParameter));

        public string Text { get => Read<string>(TextProperty); set => SetValue(TextProperty, value); }
        public ImageSource IconImageSource { get => Read<ImageSource>(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public ICommand Command { get => Read<ICommand>(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int Priority { get; set; }
        public ToolbarItemOrder Order { get; set; }

        public event EventHandler Clicked;

        internal void Activate()
        {
            if (Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
            }
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DataTemplate
    {
        readonly Func<object> loadTemplate;

        public DataTemplate() { }

        public DataTemplate(Func<object> loadTemplate)
        {
            this.loadTemplate = loadTemplate;
        }

        /// <summary>
        /// A template built without a load function returns null here. Xamarin.Forms throws
        /// InvalidOperationException instead.
        /// </summary>
        public object CreateContent() => loadTemplate?.Invoke();
    }

    /// <summary>
    /// ScaleTo and FadeTo set the final value at once and return a completed false. Xamarin.Forms
    /// animates over length milliseconds with the given easing and completes with true only when
    /// the animation was cancelled.
    /// </summary>
    public static class ViewExtensions
    {
        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            view.Scale = scale;
            return Task.FromResult(false);
        }

        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(false);
        }
    }

    public static class Device
    {
        /// <summary>
        /// Only records the link through ConsoleHost, where Xamarin.Forms hands the URI to the
        /// platform to open.
        /// </summary>
        public static void OpenUri(Uri uri) => ConsoleHost.Record("link: " + uri);

        /// <summary>
        /// Runs the action at once on the calling thread before returning, whereas Xamarin.Forms
        /// queues it to run later on the UI thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();

        /// <summary>
        /// Returns fixed sizes for every platform and ignores the element type, whereas
        /// Xamarin.Forms asks the platform for a size. For example, Medium gives 17 and Default or
        /// Small fall through to 14.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body or NamedSize.Subtitle => 16,
            NamedSize.Header => 96,
            NamedSize.Title => 24,
            NamedSize.Caption => 12,
            _ => 14
        };
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType)
        {
            Implementor = implementorType;
        }

        internal Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly List<Type> registered = new List<Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T>() where T : class
        {
            lock (registered)
            {
                registered.Add(typeof(T));
            }
        }

        public static T Get<T>() where T : class
        {
            lock (registered)
            {
                var type = registered.Concat(AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetCustomAttributes(typeof(DependencyAttribute), false))
                    .Select(a => ((DependencyAttribute)a).Implementor)).FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                if (type == null)
                {
                    return null;
                }
                if (!instances.TryGetValue(type, out var instance))
                {
                    instances[type] = instance = Activator.CreateInstance(type, true);
                }
                return (T)instance;
            }
        }
    }
}
