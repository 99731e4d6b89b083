// Stand-in for Xamarin.Forms.Xaml (no package served here): loads a page's XAML at run time onto its object and builds the element tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }

        internal XamlParseException(string message, Exception inner) : base(message, inner)
        {
            Located = true;
        }

        internal bool Located { get; }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            XamlLoader.Load(view, XamlLoader.FindXaml(callingType), callingType.Name);
            return view;
        }

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            XamlLoader.Load(view, xaml, view.GetType().Name);
            return view;
        }
    }

    static class XamlConvert
    {
        internal static object FromString(string text, Type type)
        {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string) || t == typeof(object))
            {
                return text;
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, text, true);
            }
            // Any double property accepts a named size here, for example "Large" gives 22.
            // Xamarin.Forms converts named sizes only for properties marked with its font size
            // converter.
            if (t == typeof(double) && !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _) && Enum.TryParse<NamedSize>(text, true, out var size))
            {
                return Device.GetNamedSize(size, null);
            }
            if (t == typeof(Color) && text.StartsWith("#"))
            {
                return Color.FromHex(text);
            }
            if (t == typeof(Thickness))
            {
                var parts = text.Split(',').Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                return parts.Length switch
                {
                    1 => new Thickness(parts[0]),
                    2 => new Thickness(parts[0], parts[1]),
                    4 => new Thickness(parts[0], parts[1], parts[2], parts[3]),
                    _ => throw new FormatException($"\"{text}\" is not a Thickness")
                };
            }
            if (t == typeof(GridLength))
            {
                return GridLength.Parse(text);
            }
            if (t == typeof(RowDefinitionCollection))
            {
                var rows = new RowDefinitionCollection();
                rows.AddRange(text.Split(',').Select(p => new RowDefinition { Height = GridLength.Parse(p) }));
                return rows;
            }
            if (t == typeof(ColumnDefinitionCollection))
            {
                var columns = new ColumnDefinitionCollection();
                columns.AddRange(text.Split(',').Select(p => new ColumnDefinition { Width = GridLength.Parse(p) }));
                return columns;
            }
            if (t == typeof(ImageSource))
            {
                return ImageSource.FromFile(text);
            }
            if (t == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }
            if (t == typeof(DateTime))
            {
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            }
            if (t.IsAssignableFrom(typeof(List<string>)))
            {
                return text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase;
            var named = t.GetField(text.Trim(), flags)?.GetValue(null) ?? t.GetProperty(text.Trim(), flags)?.GetValue(null);
            if (t.IsInstanceOfType(named))
            {
                return named;
            }
            if (typeof(IConvertible).IsAssignableFrom(t))
            {
                return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
            }
            throw new FormatException($"cannot convert \"{text}\" to {t.Name}");
        }

        internal static object ToType(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return value.ToString();
            }
            if (value is string text)
            {
                return FromString(text, type);
            }
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(t) && !t.IsEnum)
            {
                return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
            }
            throw new InvalidCastException($"cannot convert {value.GetType().Name} to {type.Name}");
        }
    }

    sealed class XamlLoader
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string McNs = "http://schemas.openxmlformats.org/markup-compatibility/2006";
        static readonly Dictionary<Assembly, Dictionary<string, string>> resources = new Dictionary<Assembly, Dictionary<string, string>>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        readonly object root;
        readonly NameScope names;
        readonly string source;
        readonly HashSet<string> ignorable;
        readonly List<(XObject Node, Action Action)> deferred = new List<(XObject, Action)>();

        sealed class Markup
        {
            public string Name;
            public string Positional;
            public readonly Dictionary<string, object> Named = new Dictionary<string, object>();
        }

        sealed class ForwardReference : Exception
        {
            public ForwardReference(string name) : base($"x:Reference {name} not found") { }
        }

        XamlLoader(object root, NameScope names, string source, HashSet<string> ignorable)
        {
            this.root = root;
            this.names = names;
            this.source = source;
            this.ignorable = ignorable;
        }

        /// <summary>
        /// Reads every embedded .xaml resource of the type's assembly once, caches it by its root
        /// x:Class, then matches the type's full name; no match throws XamlParseException.
        /// Xamarin.Forms maps types to resources through XamlResourceId attributes instead.
        /// </summary>
        internal static string FindXaml(Type type)
        {
            var assembly = type.Assembly;
            Dictionary<string, string> map;
            lock (resources)
            {
                if (!resources.TryGetValue(assembly, out map))
                {
                    resources[assembly] = map = new Dictionary<string, string>();
                    foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                    {
                        using var reader = new StreamReader(assembly.GetManifestResourceStream(name));
                        var xaml = reader.ReadToEnd();
                        var className = XDocument.Parse(xaml).Root.Attribute(XName.Get("Class", XNs))?.Value;
                        if (className != null)
                        {
                            map[className] = xaml;
                        }
                    }
                }
            }
            return map.TryGetValue(type.FullName, out var found) ? found
                : throw new XamlParseException($"No embedded XAML resource has x:Class=\"{type.FullName}\" in {assembly.GetName().Name}");
        }

        internal static void Load(object root, string xaml, string source)
        {
            var document = XDocument.Parse(xaml, LoadOptions.SetLineInfo);
            var ignorable = new HashSet<string> { McNs };
            foreach (var prefix in document.Root.Attribute(XName.Get("Ignorable", McNs))?.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>())
            {
                ignorable.Add(document.Root.GetNamespaceOfPrefix(prefix)?.NamespaceName ?? prefix);
            }
            var loader = new XamlLoader(root, new NameScope(), source, ignorable);
            if (root is Element element)
            {
                element.NameScope = loader.names;
            }
            loader.Populate(root, document.Root, new List<object>());
            loader.Finish();
        }

        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property;
                }
            }
            return null;
        }

        static BindableProperty FindBindable(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                if (type.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)?.GetValue(null) is BindableProperty property)
                {
                    return property;
                }
            }
            return null;
        }

        XamlParseException Error(XObject node, string message, Exception inner = null)
            => new XamlParseException($"{source} XAML line {((IXmlLineInfo)node).LineNumber}: {message}", inner);

        void At(XObject node, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (!(e is ForwardReference) && !(e is XamlParseException { Located: true }))
            {
                var inner = e is TargetInvocationException ? e.InnerException : e;
                throw Error(node, inner.Message, inner);
            }
        }

        void Finish()
        {
            foreach (var (node, action) in deferred)
            {
                At(node, () =>
                {
                    try
                    {
                        action();
                    }
                    catch (ForwardReference e)
                    {
                        throw new XamlParseException(e.Message);
                    }
                });
            }
        }

        void Populate(object target, XElement element, List<object> ancestors)
        {
            foreach (var attribute in element.Attributes())
            {
                var ns = attribute.Name.NamespaceName;
                // All x: attributes except x:Name are skipped here, so x:Arguments,
                // x:TypeArguments and x:FactoryMethod do nothing. Objects are always made by the
                // parameterless constructor, unlike Xamarin.Forms, which honours these attributes.
                if (attribute.IsNamespaceDeclaration || ignorable.Contains(ns) || (ns == XNs && attribute.Name.LocalName != "Name"))
                {
                    continue;
                }
                At(attribute, () =>
                {
                    if (ns == XNs)
                    {
                        names.Register(attribute.Value, target);
                        if (target is Element named)
                        {
                            named.StyleId = attribute.Value;
                        }
                        return;
                    }
                    if (ns.Length > 0)
                    {
                        throw new XamlParseException($"unknown attribute {attribute.Name}");
                    }
                    Action set = () => SetMember(target, attribute.Name.LocalName, attribute.Value, element, ancestors);
                    try
                    {
                        set();
                    }
                    catch (ForwardReference)
                    {
                        deferred.Add((attribute, set));
                    }
                });
            }
            var inner = ancestors.Append(target).ToList();
            foreach (var child in element.Elements().Where(e => !ignorable.Contains(e.Name.NamespaceName)))
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot > 0)
                {
                    At(child, () => SetPropertyElement(target, child, child.Name.LocalName.Substring(0, dot), child.Name.LocalName.Substring(dot + 1), inner));
                }
                else
                {
                    var value = CreateValue(child, inner);
                    At(child, () => AddContent(target, child, value));
                }
            }
        }

        void SetMember(object target, string name, string value, XElement element, List<object> ancestors)
        {
            var type = target.GetType();
            var dot = name.IndexOf('.');
            if (dot > 0)
            {
                var owner = ResolveType(element.GetDefaultNamespace() + name.Substring(0, dot), element);
                name = name.Substring(dot + 1);
                if (!owner.IsInstanceOfType(target))
                {
                    SetValue(target, FindBindable(owner, name) ?? throw new XamlParseException($"{owner.Name} has no attached property {name}"), null, value, ancestors);
                    return;
                }
            }
            var ev = type.GetEvent(name);
            if (ev != null)
            {
                var method = FindMethod(root.GetType(), value) ?? throw new XamlParseException($"{root.GetType().Name} has no method {value} for event {name}");
                ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, root, method, false)
                    ?? throw new XamlParseException($"{value} does not match the signature of event {name}"));
                return;
            }
            var bindable = FindBindable(type, name);
            var property = FindProperty(type, name);
            if (bindable == null && property == null)
            {
                throw new XamlParseException($"{type.Name} has no property or event {name}");
            }
            SetValue(target, bindable, property, value, ancestors);
        }

        void SetValue(object target, BindableProperty bindable, PropertyInfo property, string text, List<object> ancestors)
        {
            // Text starting with "{}" is converted with the "{}" still in it. XAML in
            // Xamarin.Forms treats that prefix as an escape and drops it.
            var markup = text.StartsWith("{") && !text.StartsWith("{}") ? ParseMarkup(text) : null;
            if (markup?.Name == "Binding" || markup?.Name == "DynamicResource")
            {
                if (bindable == null || !(target is BindableObject bindableObject))
                {
                    throw new XamlParseException($"{target.GetType().Name}.{property.Name} is not a bindable property");
                }
                if (markup.Name == "Binding")
                {
                    bindableObject.SetBinding(bindable, MakeBinding(markup, ancestors));
                }
                else
                {
                    ((Element)target).SetDynamicResource(bindable, markup.Positional);
                }
                return;
            }
            Assign(target, bindable, property, markup != null ? Evaluate(markup, ancestors) : XamlConvert.FromString(text, bindable?.ReturnType ?? property.PropertyType));
        }

        static void Assign(object target, BindableProperty bindable, PropertyInfo property, object value)
        {
            if (bindable != null && target is BindableObject bindableObject)
            {
                bindableObject.SetValue(bindable, value);
            }
            else if (property?.CanWrite == true)
            {
                property.SetValue(target, XamlConvert.ToType(value, property.PropertyType));
            }
            else
            {
                throw new XamlParseException($"property {property?.Name ?? bindable.PropertyName} cannot be set");
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        void SetPropertyElement(object target, XElement node, string ownerName, string name, List<object> ancestors)
        {
            // Visual state groups are skipped entirely here, so no visual states are ever applied,
            // while Xamarin.Forms builds and runs them.
            if (ownerName == "VisualStateManager")
            {
                return;
            }
            var owner = ResolveType(node.Name.Namespace + ownerName, node);
            var children = node.Elements().Where(e => !ignorable.Contains(e.Name.NamespaceName)).ToList();
            if (!owner.IsInstanceOfType(target))
            {
                var attached = FindBindable(owner, name) ?? throw new XamlParseException($"{owner.Name} has no attached property {name}");
                ((BindableObject)target).SetValue(attached, CreateValue(children.Single(), ancestors));
                return;
            }
            var type = target.GetType();
            var bindable = FindBindable(type, name);
            var property = FindProperty(type, name) ?? throw new XamlParseException($"{type.Name} has no property {name}");
            var current = property.GetValue(target);
            if (current is ResourceDictionary dictionary)
            {
                foreach (var child in children)
                {
                    if (child.Name == XName.Get("ResourceDictionary", FormsNs))
                    {
                        Populate(dictionary, child, ancestors);
                    }
                    else
                    {
                        AddContent(dictionary, child, CreateValue(child, ancestors.Append(dictionary).ToList()));
                    }
                }
                return;
            }
            var values = children.Select(c => CreateValue(c, ancestors)).ToList();
            if (values.Count == 1 && (bindable?.ReturnType ?? property.PropertyType).IsInstanceOfType(values[0]))
            {
                Assign(target, bindable, property, values[0]);
                return;
            }
            foreach (var value in values)
            {
                ((IList)current).Add(value);
            }
        }

        void AddContent(object target, XElement node, object value)
        {
            if (target is ResourceDictionary dictionary)
            {
                var key = node.Attribute(XName.Get("Key", XNs))?.Value;
                if (key != null)
                {
                    dictionary.Add(key, value);
                }
                else
                {
                    dictionary.Add(value as Style ?? throw new XamlParseException("a resource needs an x:Key"));
                }
                return;
            }
            var type = target.GetType();
            var name = type.GetCustomAttribute<ContentPropertyAttribute>(true)?.Name ?? throw new XamlParseException($"{type.Name} has no content property for {node.Name.LocalName}");
            var property = FindProperty(type, name);
            if (property.GetValue(target) is IList list && !property.PropertyType.IsInstanceOfType(value))
            {
                list.Add(value);
            }
            else
            {
                Assign(target, FindBindable(type, name), property, value);
            }
        }

        object CreateValue(XElement node, List<object> ancestors)
        {
            var type = ResolveType(node.Name, node);
            if (type == typeof(DataTemplate))
            {
                return CreateTemplate(node, ancestors);
            }
            if (type == typeof(Style))
            {
                Style style = null;
                At(node, () => style = CreateStyle(node, ancestors));
                return style;
            }
            object value = null;
            At(node, () => value = Activator.CreateInstance(type, true));
            Populate(value, node, ancestors);
            return value;
        }

        DataTemplate CreateTemplate(XElement node, List<object> ancestors)
        {
            var content = node.Elements().FirstOrDefault(e => !ignorable.Contains(e.Name.NamespaceName));
            if (content == null)
            {
                return new DataTemplate();
            }
            return new DataTemplate(() =>
            {
                var loader = new XamlLoader(root, new NameScope(names), source, ignorable);
                var value = loader.CreateValue(content, ancestors);
                loader.Finish();
                if (value is Element element)
                {
                    element.NameScope = loader.names;
                }
                return value;
            });
        }

        Style CreateStyle(XElement node, List<object> ancestors)
        {
            var style = new Style(ResolveTypeName(node.Attribute("TargetType")?.Value ?? throw new XamlParseException("a Style needs a TargetType"), node));
            foreach (var attribute in node.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace == XNamespace.None))
            {
                At(attribute, () =>
                {
                    switch (attribute.Name.LocalName)
                    {
                        case "TargetType":
                            break;
                        case "Class":
                            style.Class = attribute.Value;
                            break;
                        case "ApplyToDerivedTypes":
                            style.ApplyToDerivedTypes = bool.Parse(attribute.Value);
                            break;
                        case "BasedOn":
                            style.BasedOn = (Style)Evaluate(ParseMarkup(attribute.Value), ancestors);
                            break;
                        default:
                            throw new XamlParseException($"Style has no property {attribute.Name.LocalName}");
                    }
                });
            }
            foreach (var child in node.Elements())
            {
                foreach (var setterNode in child.Name.LocalName == "Style.Setters" ? child.Elements() : new[] { child })
                {
                    At(setterNode, () =>
                    {
                        var setter = CreateSetter(setterNode, style.TargetType, ancestors);
                        if (setter != null)
                        {
                            style.Setters.Add(setter);
                        }
                    });
                }
            }
            return style;
        }

        Setter CreateSetter(XElement node, Type targetType, List<object> ancestors)
        {
            // Any child other than a Setter, such as Style.Triggers or Style.Behaviors, throws
            // here. Xamarin.Forms supports triggers and behaviours on styles.
            if (node.Name.LocalName != "Setter")
            {
                throw new XamlParseException($"unexpected {node.Name.LocalName} in a Style");
            }
            var name = node.Attribute("Property")?.Value ?? throw new XamlParseException("a Setter needs a Property");
            var dot = name.IndexOf('.');
            if (dot > 0 && name.Substring(0, dot) == "VisualStateManager")
            {
                return null;
            }
            var property = (dot > 0 ? FindBindable(ResolveTypeName(name.Substring(0, dot), node), name.Substring(dot + 1)) : FindBindable(targetType, name))
                ?? throw new XamlParseException($"{targetType.Name} has no bindable property {name}");
            // The value must be an attribute; a Setter.Value property element is not read here,
            // though Xamarin.Forms accepts one.
            var text = node.Attribute("Value")?.Value ?? throw new XamlParseException($"the Setter of {name} needs a Value");
            var value = text.StartsWith("{") ? Evaluate(ParseMarkup(text), ancestors) : XamlConvert.FromString(text, property.ReturnType);
            return new Setter { Property = property, Value = value };
        }

        /// <summary>
        /// Only StaticResource, x:Reference and Binding are evaluated, plus DynamicResource in
        /// SetValue. Others such as x:Static, x:Type or OnPlatform throw here, unlike
        /// Xamarin.Forms. An x:Reference to a name not yet registered throws ForwardReference so
        /// the caller can retry it in Finish.
        /// </summary>
        object Evaluate(Markup markup, List<object> ancestors)
        {
            switch (markup.Name)
            {
                case "StaticResource":
                    var key = markup.Positional ?? (string)markup.Named["Key"];
                    return LookupResource(key, ancestors, out var value) ? value : throw new XamlParseException($"StaticResource not found for key {key}");
                case "x:Reference":
                    var name = markup.Positional ?? (string)markup.Named["Name"];
                    return names.Find(name) ?? throw new ForwardReference(name);
                case "Binding":
                    return MakeBinding(markup, ancestors);
                default:
                    throw new XamlParseException($"unknown markup extension {markup.Name}");
            }
        }

        /// <summary>
        /// Only Path and Source are accepted. Mode, Converter, StringFormat and the other Binding
        /// properties that Xamarin.Forms supports throw here.
        /// </summary>
        Binding MakeBinding(Markup markup, List<object> ancestors)
        {
            var binding = new Binding(markup.Positional);
            foreach (var pair in markup.Named)
            {
                switch (pair.Key)
                {
                    case "Path":
                        binding.Path = (string)pair.Value;
                        break;
                    case "Source":
                        binding.Source = pair.Value is Markup inner ? Evaluate(inner, ancestors) : pair.Value;
                        break;
                    default:
                        throw new XamlParseException($"Binding has no property {pair.Key}");
                }
            }
            return binding;
        }

        static bool LookupResource(string key, List<object> ancestors, out object value)
        {
            for (var i = ancestors.Count - 1; i >= 0; i--)
            {
                var dictionary = ancestors[i] as ResourceDictionary ?? (ancestors[i] as VisualElement)?.ResourcesIfAny ?? (ancestors[i] as Application)?.ResourcesIfAny;
                if (dictionary != null && dictionary.TryGetValue(key, out value))
                {
                    return true;
                }
            }
            value = null;
            return Application.Current?.ResourcesIfAny?.TryGetValue(key, out value) == true;
        }

        static Markup ParseMarkup(string text)
        {
            var i = 0;
            return ParseMarkup(text, ref i);
        }

        /// <summary>
        /// Values are cut at the next comma or closing brace with no quote handling. A quoted value
        /// such as StringFormat='{0:N}' is therefore split wrongly, where Xamarin.Forms reads
        /// quoted text as one value.
        /// </summary>
        static Markup ParseMarkup(string text, ref int i)
        {
            i++;
            var markup = new Markup { Name = Read(text, ref i, " }").Trim() };
            while (i < text.Length && text[i] != '}')
            {
                if (text[i] == ',' || text[i] == ' ')
                {
                    i++;
                    continue;
                }
                var token = Read(text, ref i, "=,}").Trim();
                if (i < text.Length && text[i] == '=')
                {
                    i++;
                    while (text[i] == ' ')
                    {
                        i++;
                    }
                    markup.Named[token] = text[i] == '{' ? ParseMarkup(text, ref i) : Read(text, ref i, ",}").Trim();
                }
                else
                {
                    markup.Positional = token;
                }
            }
            i++;
            return markup;
        }

        static string Read(string text, ref int i, string stops)
        {
            var start = i;
            while (i < text.Length && stops.IndexOf(text[i]) < 0)
            {
                i++;
            }
            return text.Substring(start, i - start);
        }

        Type ResolveTypeName(string name, XElement node)
        {
            var colon = name.IndexOf(':');
            var ns = colon > 0 ? node.GetNamespaceOfPrefix(name.Substring(0, colon)) : node.GetDefaultNamespace();
            return ResolveType((ns ?? XNamespace.None) + name.Substring(colon + 1), node);
        }

        Type ResolveType(XName name, XObject node)
        {
            var ns = name.NamespaceName;
            // The x: namespace is rejected here, so elements such as x:String or x:Int32 throw,
            // unlike Xamarin.Forms. The assembly= part of a clr-namespace is dropped, and every
            // loaded assembly is searched rather than the named one.
            var fullName = ns == FormsNs ? "Xamarin.Forms." + name.LocalName
                : ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] + "." + name.LocalName
                : throw Error(node, $"unknown XML namespace \"{ns}\" of {name.LocalName}");
            lock (types)
            {
                if (!types.TryGetValue(fullName, out var type))
                {
                    type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
                    if (type != null)
                    {
                        types[fullName] = type;
                    }
                }
                return type ?? throw Error(node, $"type {fullName} not found");
            }
        }
    }
}
