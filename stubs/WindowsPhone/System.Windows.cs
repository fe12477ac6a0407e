// Stand-in for Silverlight for Windows Phone (System.Windows): only what the app, its XAML and the
// stand-in phone use. It is not the phone SDK; its XAML loader is its own.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum MessageBoxButton { OK }
    public enum MessageBoxResult { OK }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class Application
    {
        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public Application()
        {
            Current = this;
            // the phone's theme, dark until the phone says otherwise
            Resources["PhoneDarkThemeVisibility"] = Visibility.Visible;
        }

        // "/Assembly;component/Path" names a resource of that assembly, a plain path one of the app's
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string[] parts = uriResource.OriginalString.TrimStart('/').Split(";component/");
            Assembly assembly = parts.Length == 2 ? Assembly.Load(parts[0]) : Current.GetType().Assembly;
            Stream stream = assembly.GetManifestResourceStream(parts[parts.Length - 1]);
            return stream == null ? null : new StreamResourceInfo(stream, null);
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XElement root = XDocument.Load(GetResourceStream(resourceLocator).Stream).Root;
            new XamlReader(component).Fill(component, root, component as FrameworkElement);
        }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        /// <summary>
        /// This prints the text and returns OK at once; the phone's MessageBox blocks until the
        /// user dismisses it.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("MessageBox " + caption + ": " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<string, object> attached = new Dictionary<string, object>();

        // attached values by property name (SystemTray.ProgressIndicator, ContextMenuService.ContextMenu)
        internal object this[string property]
        {
            get { return attached.GetValueOrDefault(property); }
            set { attached[property] = value; }
        }

        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Current; }
        }
    }

    public class FrameworkElement : DependencyObject
    {
        private object dataContext;
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        internal readonly List<Action> Bindings = new List<Action>();

        public string Name { get; set; }
        public FrameworkElement Parent { get; internal set; }

        // the stand-in's one tree: panel children, page content, list item views and menu items alike
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();

        // set here or inherited from the parent; setting it updates the bindings below
        public object DataContext
        {
            get { return dataContext ?? Parent?.DataContext; }
            set
            {
                dataContext = value;
                Refresh();
            }
        }

        public object FindName(string name)
        {
            Names.TryGetValue(name, out object found);
            return found;
        }

        /// <summary>
        /// The child's bindings do not run when it joins the tree. In Silverlight an added element
        /// takes up the inherited DataContext and its bindings update; here that happens only when
        /// a DataContext above it is set later.
        /// </summary>
        internal void Add(FrameworkElement child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        private void Refresh()
        {
            Bindings.ForEach(binding => binding());
            Children.Where(child => child.dataContext == null).ToList().ForEach(child => child.Refresh());
        }
    }

    public class DataTemplate
    {
        private readonly XElement content;
        private readonly object handlers;

        internal DataTemplate(XElement content, object handlers)
        {
            this.content = content;
            this.handlers = handlers;
        }

        public DependencyObject LoadContent()
        {
            return (DependencyObject)new XamlReader(handlers).Create(content, null);
        }
    }

    // Makes objects from XAML: names, events wired to the root's methods, plain values, bindings,
    // property elements and attached properties; what the stand-in types lack (layout, style) is skipped.
    internal class XamlReader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private readonly object root;

        internal XamlReader(object root)
        {
            this.root = root;
        }

        internal object Create(XElement element, FrameworkElement scope)
        {
            Type type = TypeOf(element.Name);
            if (type == typeof(DataTemplate))
            {
                return new DataTemplate(element.Elements().First(), root);
            }
            object created = Activator.CreateInstance(type);
            Fill(created, element, scope);
            return created;
        }

        internal void Fill(object target, XElement element, FrameworkElement scope)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                // A {StaticResource} value is dropped and the property keeps its default, unlike
                // Silverlight, which looks the resource up.
                string name = attribute.Name.LocalName, value = attribute.Value;
                EventInfo handler = target.GetType().GetEvent(name);
                PropertyInfo property = target.GetType().GetProperty(name);
                if (name == "Name")
                {
                    ((FrameworkElement)target).Name = value;
                    if (scope != null)
                    {
                        scope.Names[value] = target;
                    }
                }
                else if (attribute.Name.Namespace == X || value.StartsWith("{StaticResource"))
                {
                }
                else if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, value));
                }
                else if (property != null && value.StartsWith("{Binding"))
                {
                    // Only the path is kept, and anything after the first comma, such as Mode or
                    // Converter, is dropped. Every binding is therefore one-way from source to
                    // target, where Silverlight also supports TwoWay.
                    Bind((FrameworkElement)target, property, value.Substring(8).Trim('}', ' ').Replace("Path=", "").Split(',')[0]);
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Convert(value, property.PropertyType));
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 1)
                {
                    ((FrameworkElement)target).Add((FrameworkElement)Create(child, scope));
                    continue;
                }
                // a property element: the element's own property, or an attached one set through its owner
                object value = Create(child.Elements().First(), scope);
                Type owner = TypeOf(child.Name.Namespace + parts[0]);
                if (owner.IsInstanceOfType(target))
                {
                    owner.GetProperty(parts[1]).SetValue(target, value);
                }
                else
                {
                    owner.GetMethod("Set" + parts[1]).Invoke(null, new[] { target, value });
                }
            }
        }

        private static Type TypeOf(XName name)
        {
            // the presentation namespace holds System.Windows.Controls and System.Windows
            Assembly types = typeof(XamlReader).Assembly;
            if (name.NamespaceName.StartsWith("clr-namespace:"))
            {
                return types.GetType(name.NamespaceName.Substring(14).Split(';')[0] + "." + name.LocalName, true);
            }
            return types.GetType("System.Windows.Controls." + name.LocalName) ?? types.GetType("System.Windows." + name.LocalName, true);
        }

        private static object Convert(object value, Type type)
        {
            if (type == typeof(ImageSource) && value is string uri)
            {
                return new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
            }
            return type.IsEnum ? Enum.Parse(type, value.ToString()) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // {Binding Path}: reads the DataContext whenever it is set, then follows its PropertyChanged
        private static void Bind(FrameworkElement target, PropertyInfo property, string path)
        {
            target.Bindings.Add(() =>
            {
                object source = target.DataContext;
                if (source == null)
                {
                    return;
                }
                Action update = () => property.SetValue(target, Convert(source.GetType().GetProperty(path).GetValue(source), property.PropertyType));
                update();
                if (source is INotifyPropertyChanged notifying)
                {
                    notifying.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == path && target.DataContext == source)
                        {
                            update();
                        }
                    };
                }
            });
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            Stream = stream;
        }

        public Stream Stream { get; }
    }
}

namespace System.Windows.Threading
{
    // The UI thread's queue: BeginInvoke queues, Run empties it (the phone runs it after each input).
    public class Dispatcher
    {
        internal static readonly Dispatcher Current = new Dispatcher();
        private static readonly Queue<Action> queue = new Queue<Action>();

        public void BeginInvoke(Action a)
        {
            queue.Enqueue(a);
        }

        public static void Run()
        {
            while (queue.Count > 0)
            {
                queue.Dequeue()();
            }
        }
    }
}

// The app imports these namespaces and uses nothing of them.
namespace System.Windows.Automation.Peers
{
    internal class AutomationPeer
    {
    }
}

namespace System.Windows.Automation.Provider
{
    internal interface IInvokeProvider
    {
    }
}
