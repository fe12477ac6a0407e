// Stand-in for Microsoft.Phone and the phone toolkit: pages and frame, context menus, Start tiles,
// the system tray, tasks, device state and the store. Only what the app, its XAML and the stand-in
// phone use; it is not the phone SDK. Device state has setters here so that the phone can set it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void Navigated(bool to, NavigationEventArgs e)
        {
            if (to)
            {
                OnNavigatedTo(e);
            }
            else
            {
                OnNavigatedFrom(e);
            }
        }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        private static PhoneApplicationFrame running;
        private static readonly Uri external = new Uri("app://external/");
        private readonly List<JournalEntry> backStack = new List<JournalEntry>();
        private readonly NavigationService navigationService;

        public PhoneApplicationFrame()
        {
            running = this;
            navigationService = new NavigationService(this);
        }

        public PhoneApplicationPage Content { get; private set; }
        public Uri CurrentSource { get; private set; }
        // the phone's screen that shows instead of the app (a task's or Start), null while the app shows
        public string Screen { get; private set; }

        public IEnumerable<JournalEntry> BackStack
        {
            get { return backStack; }
        }

        // opens the page whose XAML lies at the path, with the query in its NavigationContext
        public bool Navigate(Uri source)
        {
            // The page is built, shown and given OnNavigatedTo within this call, and the result is
            // always true; the phone SDK navigates asynchronously and first gives the current page
            // OnNavigatingFrom, which can cancel the navigation.
            string[] parts = source.OriginalString.Split('?');
            XElement xaml = XDocument.Load(Application.GetResourceStream(new Uri(parts[0], UriKind.Relative)).Stream).Root;
            string type = xaml.Attribute(XamlReader.X + "Class").Value;
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(Application.Current.GetType().Assembly.GetType(type, true));
            foreach (string[] pair in parts.Skip(1).SelectMany(query => query.Split('&')).Select(pair => pair.Split('=')))
            {
                page.NavigationContext.QueryString[pair[0]] = Uri.UnescapeDataString(pair[1]);
            }
            if (Content != null)
            {
                backStack.Insert(0, new JournalEntry { Source = CurrentSource, Page = Content });
                Content.Navigated(false, new NavigationEventArgs(source));
            }
            Show(page, source);
            return true;
        }

        public void GoBack()
        {
            JournalEntry entry = RemoveBackEntry();
            Content.Navigated(false, new NavigationEventArgs(entry.Source));
            Show(entry.Page, entry.Source);
        }

        public JournalEntry RemoveBackEntry()
        {
            JournalEntry entry = backStack[0];
            backStack.RemoveAt(0);
            return entry;
        }

        // the back key on a screen outside the app: the app shows again
        public void Return()
        {
            Screen = null;
            Content.Navigated(true, new NavigationEventArgs(CurrentSource));
        }

        // the running app gives way to a screen of the phone, which prints its line
        public static void Leave(string screen)
        {
            Console.WriteLine(screen);
            running.Screen = screen;
            running.Content?.Navigated(false, new NavigationEventArgs(external));
        }

        private void Show(PhoneApplicationPage page, Uri source)
        {
            page.NavigationService = navigationService;
            Content = page;
            CurrentSource = source;
            page.Navigated(true, new NavigationEventArgs(source));
        }
    }

    public class ContextMenu : FrameworkElement
    {
        private bool isOpen;
        public event EventHandler<RoutedEventArgs> Opened;

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                isOpen = value;
                // Only opening raises an event here; the toolkit's ContextMenu also raises Closed
                // when it shuts.
                if (value)
                {
                    Opened?.Invoke(this, new RoutedEventArgs());
                }
            }
        }
    }

    public class MenuItem : System.Windows.Controls.ButtonBase
    {
        public object Header { get; set; }
    }

    public static class ContextMenuService
    {
        public static ContextMenu GetContextMenu(DependencyObject element)
        {
            return (ContextMenu)element["ContextMenu"];
        }

        // the menu takes its DataContext from the element it is attached to
        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            element["ContextMenu"] = value;
            value.Parent = element as FrameworkElement;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public abstract class ShellTileData
    {
    }

    public class StandardTileData : ShellTileData
    {
        public string Title { get; set; }
        public Uri BackgroundImage { get; set; }
        public int? Count { get; set; }
        public string BackTitle { get; set; }
        public string BackContent { get; set; }
        public Uri BackBackgroundImage { get; set; }
    }

    // The tiles on the phone's Start, the app's own (address "/") first.
    public class ShellTile
    {
        private static readonly List<ShellTile> tiles = new List<ShellTile> { new ShellTile(new Uri("/", UriKind.Relative)) };

        private ShellTile(Uri navigationUri)
        {
            NavigationUri = navigationUri;
        }

        public static IEnumerable<ShellTile> ActiveTiles
        {
            get { return tiles; }
        }

        public Uri NavigationUri { get; }
        // what the tile shows (the stand-in's own, for the phone's Start)
        public StandardTileData Data { get; } = new StandardTileData();

        /// <summary>
        /// The app stays in front here; on the phone, pinning a tile with Create takes the user to
        /// Start.
        /// </summary>
        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            if (tiles.Any(tile => tile.NavigationUri.ToString() == navigationUri.ToString()))
            {
                throw new InvalidOperationException("A tile with this address is already pinned.");
            }
            ShellTile created = new ShellTile(navigationUri);
            tiles.Add(created);
            created.Update(initialData);
        }

        // only the fields that the data sets change
        public void Update(ShellTileData data)
        {
            foreach (PropertyInfo field in typeof(StandardTileData).GetProperties().Where(field => field.GetValue(data) != null))
            {
                field.SetValue(Data, field.GetValue(data));
            }
        }

        public void Delete()
        {
            tiles.Remove(this);
        }
    }

    public class ProgressIndicator
    {
        public bool IsVisible { get; set; }
        public bool IsIndeterminate { get; set; }
        public string Text { get; set; }
    }

    public static class SystemTray
    {
        public static ProgressIndicator GetProgressIndicator(DependencyObject element)
        {
            return (ProgressIndicator)element["ProgressIndicator"];
        }

        public static void SetProgressIndicator(DependencyObject element, ProgressIndicator value)
        {
            element["ProgressIndicator"] = value;
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum ConnectionSettingsType { WiFi, Bluetooth, Cellular, AirplaneMode }
    public enum MarketplaceContentType { Applications, Music }

    public class ConnectionSettingsTask
    {
        public ConnectionSettingsType ConnectionSettingsType { get; set; }

        public void Show()
        {
            Controls.PhoneApplicationFrame.Leave("ConnectionSettingsTask: " + ConnectionSettingsType);
        }
    }

    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Controls.PhoneApplicationFrame.Leave("MarketplaceReviewTask");
        }
    }

    public class MarketplaceDetailTask
    {
        public MarketplaceContentType ContentType { get; set; }

        public void Show()
        {
            Controls.PhoneApplicationFrame.Leave("MarketplaceDetailTask: " + ContentType);
        }
    }
}

namespace Microsoft.Phone.Info
{
    public enum PowerSource { Battery, External }

    public static class DeviceStatus
    {
        private static PowerSource powerSource;
        public static event EventHandler PowerSourceChanged;

        /// <summary>
        /// These names are fixed here; the SDK reports the device's own.
        /// </summary>
        public static string DeviceManufacturer { get; } = "Contoso";
        public static string DeviceName { get; } = "Phone 7";

        public static PowerSource PowerSource
        {
            get { return powerSource; }
            set
            {
                if (value != powerSource)
                {
                    powerSource = value;
                    PowerSourceChanged?.Invoke(null, EventArgs.Empty);
                }
            }
        }
    }
}

namespace Microsoft.Phone.Net.NetworkInformation
{
    public static class DeviceNetworkInformation
    {
        /// <summary>
        /// Changing these values raises nothing here, unlike the SDK, which reports network changes
        /// through its NetworkAvailabilityChanged event.
        /// </summary>
        public static bool IsWiFiEnabled { get; set; } = true;
        public static bool IsCellularDataEnabled { get; set; } = true;
        public static bool IsCellularDataRoamingEnabled { get; set; }
        // null without a SIM
        public static string CellularMobileOperator { get; set; } = "Contoso Mobile";
    }
}

namespace Microsoft.Phone.Marketplace
{
    // The store: nothing is bought on this stand-in, so the app is always a trial.
    public class LicenseInformation
    {
        public bool IsTrial()
        {
            return true;
        }
    }
}
