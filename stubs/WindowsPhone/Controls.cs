// Stand-in for Silverlight for Windows Phone's controls, images and navigation types: only what the
// app, its XAML and the stand-in phone use. It is not the phone SDK.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class StackPanel : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class ButtonBase : FrameworkElement
    {
        public object Content { get; set; }
        public event EventHandler<RoutedEventArgs> Click;

        // a tap on it (the phone's)
        public void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class HyperlinkButton : ButtonBase
    {
    }

    public class ListBox : FrameworkElement
    {
        private IEnumerable itemsSource;
        private int selectedIndex = -1;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public DataTemplate ItemTemplate { get; set; }
        public List<object> Items { get; } = new List<object>();
        public bool IsEnabled { get; set; } = true;

        public object SelectedItem
        {
            get { return selectedIndex < 0 ? null : Items[selectedIndex]; }
        }

        // Items mirrors it; each item gets a view made from ItemTemplate, with the item as its DataContext
        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                Items.Clear();
                Children.Clear();
                // A null source throws here, and later changes to the source collection are not
                // followed; Silverlight accepts null to empty the list and tracks a source that
                // implements INotifyCollectionChanged.
                foreach (object item in value)
                {
                    Items.Add(item);
                    FrameworkElement view = (FrameworkElement)ItemTemplate.LoadContent();
                    Add(view);
                    view.DataContext = item;
                }
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value != selectedIndex)
                {
                    selectedIndex = value;
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
                }
            }
        }
    }
}

namespace System.Windows.Media
{
    public class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }
    }

    public class JournalEntry
    {
        internal Microsoft.Phone.Controls.PhoneApplicationPage Page;
        public Uri Source { get; internal set; }
    }

    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    // the page's view of its frame
    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public IEnumerable<JournalEntry> BackStack
        {
            get { return frame.BackStack; }
        }

        public JournalEntry RemoveBackEntry()
        {
            return frame.RemoveBackEntry();
        }
    }
}
