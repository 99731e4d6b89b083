// Stand-in for Xamarin.Forms (no package served here): bindable properties, one-way bindings and the element tree.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged)
        {
            PropertyName = propertyName;
            ReturnType = returnType;
            DeclaringType = declaringType;
            DefaultValue = defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null);
            Validate = validateValue;
            Changed = propertyChanged;
        }

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        internal ValidateValueDelegate Validate { get; }
        internal BindingPropertyChangedDelegate Changed { get; }

        /// <summary>
        /// Unlike Xamarin.Forms, this stub ignores defaultBindingMode. Every binding here flows one
        /// way, from the source to the target, and never writes back to the source.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, validateValue, propertyChanged);

        /// <summary>
        /// In this stub CreateAttached builds exactly what Create builds and also ignores
        /// defaultBindingMode.
        /// </summary>
        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, validateValue, propertyChanged);
    }

    public abstract class BindingBase { }

    /// <summary>
    /// This Binding carries only Path and Source. Unlike the Xamarin.Forms class, it has no Mode,
    /// Converter, ConverterParameter, StringFormat or FallbackValue.
    /// </summary>
    public sealed class Binding : BindingBase
    {
        public Binding() { }

        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
        public object Source { get; set; }
    }

    /// <summary>
    /// Unlike Xamarin.Forms, this stub has no PropertyChanging event; it raises only
    /// PropertyChanged, after a value has changed.
    /// </summary>
    public abstract class BindableObject : INotifyPropertyChanged
    {
        sealed class Slot
        {
            public object Value;
            public bool Local;
            public BindingExpression Binding;
        }

        readonly Dictionary<BindableProperty, Slot> slots = new Dictionary<BindableProperty, Slot>();
        object context;
        bool contextSet;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => context;
            set
            {
                contextSet = true;
                SetContext(value);
            }
        }

        internal static BindableProperty Prop<TOwner, TValue>(string name, object defaultValue = null, BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.Create(name, typeof(TValue), typeof(TOwner), defaultValue, propertyChanged: changed);

        internal T Read<T>(BindableProperty property) => (T)GetValue(property);

        internal void InheritContext(object value)
        {
            if (!contextSet)
            {
                SetContext(value);
            }
        }

        void SetContext(object value)
        {
            if (ReferenceEquals(value, context))
            {
                return;
            }
            context = value;
            BindingExpression[] bindings;
            lock (slots)
            {
                bindings = slots.Values.Where(s => s.Binding != null).Select(s => s.Binding).ToArray();
            }
            foreach (var binding in bindings)
            {
                binding.Apply();
            }
            OnBindingContextChanged();
            OnPropertyChanged(nameof(BindingContext));
        }

        public object GetValue(BindableProperty property)
        {
            lock (slots)
            {
                return slots.TryGetValue(property, out var slot) ? slot.Value : property.DefaultValue;
            }
        }

        public void SetValue(BindableProperty property, object value)
        {
            lock (slots)
            {
                if (slots.TryGetValue(property, out var slot) && slot.Binding != null)
                {
                    slot.Binding.Detach();
                    slot.Binding = null;
                }
            }
            SetValueCore(property, value, true);
        }

        internal void SetValueCore(BindableProperty property, object value, bool local)
        {
            value = XamlConvert.ToType(value, property.ReturnType);
            if (property.Validate != null && !property.Validate(this, value))
            {
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            }
            object old;
            lock (slots)
            {
                if (!slots.TryGetValue(property, out var slot))
                {
                    slots[property] = slot = new Slot { Value = property.DefaultValue };
                }
                if (!local && (slot.Local || slot.Binding != null))
                {
                    return;
                }
                slot.Local |= local;
                old = slot.Value;
                if (Equals(old, value))
                {
                    return;
                }
                slot.Value = value;
            }
            property.Changed?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            var expression = new BindingExpression(this, targetProperty, (Binding)binding);
            lock (slots)
            {
                if (!slots.TryGetValue(targetProperty, out var slot))
                {
                    slots[targetProperty] = slot = new Slot { Value = targetProperty.DefaultValue };
                }
                slot.Binding?.Detach();
                slot.Binding = expression;
            }
            expression.Apply();
        }

        public void SetBinding(BindableProperty targetProperty, string path) => SetBinding(targetProperty, new Binding(path));

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    sealed class BindingExpression
    {
        readonly BindableObject target;
        readonly BindableProperty property;
        readonly Binding binding;
        readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> hooks = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();

        internal BindingExpression(BindableObject target, BindableProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
        }

        internal void Apply()
        {
            object value;
            lock (hooks)
            {
                Detach();
                value = binding.Source ?? target.BindingContext;
                if (value == null)
                {
                    return;
                }
                var path = binding.Path?.Trim();
                if (!string.IsNullOrEmpty(path) && path != ".")
                {
                    foreach (var part in path.Split('.'))
                    {
                        if (value == null)
                        {
                            return;
                        }
                        if (value is INotifyPropertyChanged source)
                        {
                            PropertyChangedEventHandler handler = (s, e) =>
                            {
                                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == part)
                                {
                                    Apply();
                                }
                            };
                            source.PropertyChanged += handler;
                            hooks.Add((source, handler));
                        }
                        var member = XamlLoader.FindProperty(value.GetType(), part);
                        if (member == null)
                        {
                            return;
                        }
                        value = member.GetValue(value);
                    }
                }
            }
            try
            {
                target.SetValueCore(property, value, true);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException)
            {
            }
        }

        internal void Detach()
        {
            lock (hooks)
            {
                foreach (var (source, handler) in hooks)
                {
                    source.PropertyChanged -= handler;
                }
                hooks.Clear();
            }
        }
    }

    sealed class NameScope
    {
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        internal NameScope(NameScope parent = null)
        {
            Parent = parent;
        }

        internal NameScope Parent { get; }

        internal void Register(string name, object value)
        {
            if (!names.TryAdd(name, value))
            {
                throw new XamlParseException($"x:Name \"{name}\" is used twice");
            }
        }

        internal object Find(string name) => names.TryGetValue(name, out var value) ? value : Parent?.Find(name);
    }

    sealed class ElementList<T> : Collection<T>
    {
        readonly Element owner;
        readonly Action<T> added;
        readonly Action<T> removed;

        internal ElementList(Element owner, Action<T> added = null, Action<T> removed = null)
        {
            this.owner = owner;
            this.added = added;
            this.removed = removed;
        }

        internal T[] Snapshot()
        {
            lock (this)
            {
                return this.ToArray();
            }
        }

        protected override void InsertItem(int index, T item)
        {
            lock (this)
            {
                base.InsertItem(index, item);
            }
            Adopt(item);
        }

        protected override void SetItem(int index, T item)
        {
            T old;
            lock (this)
            {
                old = this[index];
                base.SetItem(index, item);
            }
            Drop(old);
            Adopt(item);
        }

        protected override void RemoveItem(int index)
        {
            T old;
            lock (this)
            {
                old = this[index];
                base.RemoveItem(index);
            }
            Drop(old);
        }

        protected override void ClearItems()
        {
            var old = Snapshot();
            lock (this)
            {
                base.ClearItems();
            }
            foreach (var item in old)
            {
                Drop(item);
            }
        }

        void Adopt(T item)
        {
            if (owner != null && item is Element element)
            {
                element.Parent = owner;
            }
            added?.Invoke(item);
        }

        void Drop(T item)
        {
            if (owner != null && item is Element element && element.Parent == owner)
            {
                element.Parent = null;
            }
            removed?.Invoke(item);
        }
    }

    public class Element : BindableObject
    {
        public static readonly BindableProperty ClassIdProperty = Prop<Element, string>(nameof(ClassId));

        readonly Dictionary<BindableProperty, string> dynamicResources = new Dictionary<BindableProperty, string>();
        Element parent;

        internal NameScope NameScope { get; set; }

        public string ClassId
        {
            get => Read<string>(ClassIdProperty);
            set => SetValue(ClassIdProperty, value);
        }

        public string StyleId { get; set; }

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value)
                {
                    return;
                }
                parent = value;
                InheritContext(value?.BindingContext);
                if (value != null)
                {
                    RefreshResources();
                }
                OnParentSet();
            }
        }

        internal virtual IEnumerable<Element> LogicalChildrenInternal => Enumerable.Empty<Element>();

        public T FindByName<T>(string name) => (T)FindByName(name);

        public object FindByName(string name)
        {
            for (var element = this; element != null; element = element.Parent)
            {
                if (element.NameScope != null)
                {
                    return element.NameScope.Find(name);
                }
            }
            return null;
        }

        public void SetDynamicResource(BindableProperty property, string key)
        {
            lock (dynamicResources)
            {
                dynamicResources[property] = key;
            }
            if (TryFindResource(this, key, out var value))
            {
                SetValueCore(property, value, true);
            }
        }

        internal static bool TryFindResource(Element start, string key, out object value)
        {
            for (var element = start; element != null; element = element.Parent)
            {
                var resources = (element as VisualElement)?.ResourcesIfAny ?? (element as Application)?.ResourcesIfAny;
                if (resources != null && resources.TryGetValue(key, out value))
                {
                    return true;
                }
            }
            value = null;
            return Application.Current?.ResourcesIfAny?.TryGetValue(key, out value) == true;
        }

        internal void RefreshResources()
        {
            KeyValuePair<BindableProperty, string>[] dynamics;
            lock (dynamicResources)
            {
                dynamics = dynamicResources.ToArray();
            }
            foreach (var pair in dynamics)
            {
                if (TryFindResource(this, pair.Value, out var value))
                {
                    SetValueCore(pair.Key, value, true);
                }
            }
            (this as VisualElement)?.ApplyStyles();
            foreach (var child in LogicalChildrenInternal)
            {
                child.RefreshResources();
            }
        }

        protected virtual void OnParentSet() { }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in LogicalChildrenInternal)
            {
                child.InheritContext(BindingContext);
            }
            base.OnBindingContextChanged();
        }

        internal static void Reparent(BindableObject owner, object oldValue, object newValue)
        {
            if (oldValue is Element old && old.Parent == owner)
            {
                old.Parent = null;
            }
            if (newValue is Element element)
            {
                element.Parent = (Element)owner;
            }
        }
    }
}
