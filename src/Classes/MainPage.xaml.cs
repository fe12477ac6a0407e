/*
 * Runs the main page: a list of four connectivity tiles (WiFi, network, Bluetooth, flight mode),
 * built once in the constructor and refreshed with live network state on every navigation to the
 * page. Each refresh also goes to AppTileHelper, which updates the matching pinned Start tile if
 * one exists. Selecting a tile disables the list, shows the tray progress indicator, and queues
 * the launch on the dispatcher; AppUtility.LaunchTarget then opens the matching settings page. A
 * power-source event keeps a status label and icon in step with external or battery power.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Info;
using Microsoft.Phone.Net.NetworkInformation;

using QuanoTro.Util;
using QuanoTro.Classes;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Resources;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

#region LiveTile - (QuanoTro)
namespace QuanoTro.Classes
{
    /// <summary>
    /// Keeps its text in CustomMessage and does not pass it to the base constructor, so
    /// Exception.Message holds the default text, not this one.
    /// </summary>
    public class LiveTileLaunchNavigateException : Exception
    {
        public string CustomMessage { get; set; }
        public LiveTileLaunchNavigateException(string message)
        {
            CustomMessage = message;
        }
    }
}
#endregion


namespace QuanoTro
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// LinkID of the tile picked in the list. The selection handler stores it, and
        /// LaunchSelectedTile reads it when the dispatcher runs the queued launch.
        /// </summary>
        private int _SELECTED_TILE_ID;
        /// <summary>
        /// Tray progress indicator for this page. It is shown while a tile launch is pending and
        /// hidden once LaunchTarget returns.
        /// </summary>
        private ProgressIndicator prog;

        // Constructor
        public MainPage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because it fills lstAppOptions, which the XAML
            // creates.
            InitAppTiles();

            // set the system tray
            prog = new ProgressIndicator();
            prog.IsVisible = false;
            prog.IsIndeterminate = true;
            prog.Text = "Please wait...";
            // The indicator is attached hidden and indeterminate. Only the selection handler and
            // LaunchSelectedTile toggle its visibility.
            SystemTray.SetProgressIndicator(this, prog);

            // device status
            DeviceStatus.PowerSourceChanged += DeviceStatus_PowerSourceChanged;
        }

        /// <summary>
        /// The DeviceStatus event may arrive off the UI thread, so the control update is marshalled
        /// onto this page's dispatcher.
        /// </summary>
        private void DeviceStatus_PowerSourceChanged(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(() => UpdatePowerSource());
        }
        /// <summary>
        /// The icon path comes from the theme folder. For example, a dark theme on battery gives
        /// "/Images/darkTheme/power_battery.png", and on external power it gives
        /// ".../power_external.png".
        /// </summary>
        private void UpdatePowerSource()
        {
            lblPowerStatus.Text = "Power Source: " + DeviceStatus.PowerSource.ToString();
            if (DeviceStatus.PowerSource == PowerSource.External) { imgPowerSource.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppUtility.GetImageFolder() + "power_external.png", UriKind.Relative)); }
            else
            {
                imgPowerSource.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppUtility.GetImageFolder() + "power_battery.png", UriKind.Relative));
            }
        }
        /// <summary>
        /// Runs on every visit, including a return from a settings page, so the titles and tile
        /// texts show the state at that moment.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Falls back to "?" when no mobile operator is reported. For example, the subtitle
            // becomes "Device: <maker> <model> (on ?)".
            string cellularService = DeviceNetworkInformation.CellularMobileOperator != null ? DeviceNetworkInformation.CellularMobileOperator : "?";

            ApplicationTitle.Text = AppUtility.APP_PAGE_TITLE;
            ApplicationTitleSub.Text = string.Format("Device: {0} {1} (on {2})", DeviceStatus.DeviceManufacturer, DeviceStatus.DeviceName, cellularService);

            // Refreshes every list item and any pinned Start tiles before the power icon is set
            // below.
            UpdateTiles();

            // appear poweer 
            if (DeviceStatus.PowerSource == PowerSource.External) { imgPowerSource.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppUtility.GetImageFolder() + "power_external.png", UriKind.Relative)); }
            else { imgPowerSource.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppUtility.GetImageFolder() + "power_battery.png", UriKind.Relative)); }

            // The condition is constant, so the rate image is set on every navigation.
            if (true)
            {
                imgRate.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppUtility.GetImageFolder() + "like_us.png", UriKind.Relative));
            }
        }
        // update tiles status
        private void UpdateTiles()
        {
            lblPowerStatus.Text = "Power Source: " + DeviceStatus.PowerSource.ToString();

            TileItem wifiTile = (TileItem)lstAppOptions.Items[0];
            // The items are the same TileItem objects bound as ItemsSource, so the property
            // setters in RefreshThisTile raise change events and the bound rows redraw in place.
            foreach (TileItem tItem in lstAppOptions.Items)
            {
                RefreshThisTile(tItem);
            }
        }

        /// <summary>
        /// Chooses the tile's texts by LinkID. WiFi and network get live state, Bluetooth and
        /// flight mode keep the texts set in InitAppTiles, and any other ID shows a message box.
        /// Every case then reaches UpdateItemTile, which changes a Start tile only if one is pinned
        /// for that ID.
        /// </summary>
        private void RefreshThisTile(TileItem theTile)
        {
            switch (theTile.LinkID)
            {
                case (int)AppTileValues.WIFI:
                    // For example, with WiFi on, Title becomes "WiFi ON" and Message becomes "WiFi
                    // : ON" plus a second line with the tap hint.
                    theTile.Message = string.Format("WiFi : {0}\nTap to change WiFi settings", DeviceNetworkInformation.IsWiFiEnabled ? "ON" : "OFF");
                    theTile.Title = "WiFi " + (DeviceNetworkInformation.IsWiFiEnabled ? "ON" : "OFF");
                    break;
                case (int)AppTileValues.NETWORK:
                    string cellularService = DeviceNetworkInformation.CellularMobileOperator != null ? DeviceNetworkInformation.CellularMobileOperator : "?";

                    // The pinned tile's back shows at most 34 characters plus "...", so on a Start
                    // tile this three-line text is cut short.
                    theTile.Message = string.Format("network: {0}\ndata roaming: {1}\nTap to change settings", cellularService, DeviceNetworkInformation.IsCellularDataRoamingEnabled ? "ON" : "OFF");
                    theTile.Title = cellularService;
                    break;
                case (int)AppTileValues.BLUETOOTH:
                    break;
                case (int)AppTileValues.FLIGHTMODE:
                    break;
                default:
                    MessageBox.Show("UN-KNOWN Tile found :: " + theTile.LinkUri, AppUtility.APP_MSG_TITLE, MessageBoxButton.OK);
                    break;
            }

            // update side tile if any found
            AppTileHelper.UpdateItemTile(theTile);
        }

        // INIT STUFF - INITIAL DATA SETUP
        private void InitAppTiles()
        {
            lstAppOptions.Items.Clear();

            // Tile images come from one fixed folder, unlike the power and rate icons, which
            // follow the phone theme.
            string imagefolder = @"/Images/braritor/";
            // An exception anywhere while building the list is swallowed, which leaves the list
            // unbound and empty.
            try
            {
                // add some stuff to the listbox
                List<TileItem> items = new List<TileItem>();

                // LinkID holds the AppTileValues member as an int. RefreshThisTile,
                // AppUtility.LaunchTarget and the pinned-tile URI key all switch on or embed that
                // int, while LinkUri holds the member's name.
                TileItem itemx = new TileItem();
                itemx.GroupTag = "BRARITOR";
                itemx.ImageUri = imagefolder + "wifi.png";
                itemx.LinkUri = AppTileValues.WIFI.ToString();
                itemx.LinkID = (int)AppTileValues.WIFI;
                itemx.Message = "WiFi settings";
                itemx.Title="WiFi " + (DeviceNetworkInformation.IsWiFiEnabled ? "ON" : "OFF");
                items.Add(itemx);

                itemx = new TileItem();
                itemx.GroupTag = "BRARITOR";
                itemx.ImageUri = imagefolder + "network.png";
                itemx.LinkUri = AppTileValues.NETWORK.ToString();
                itemx.LinkID = (int)AppTileValues.NETWORK;
                string cellularService = DeviceNetworkInformation.CellularMobileOperator != null ? DeviceNetworkInformation.CellularMobileOperator : "?";

                itemx.Message = "network " + cellularService;
                itemx.Title=cellularService;
                items.Add(itemx);

                itemx = new TileItem();
                itemx.GroupTag = "BRARITOR";
                itemx.ImageUri = imagefolder + "bluetooth.png";
                itemx.LinkUri = AppTileValues.BLUETOOTH.ToString();
                itemx.LinkID = (int)AppTileValues.BLUETOOTH;
                itemx.Message = "Tap to enable or disable bluetooth settings";
                itemx.Title = "bluetooth";
                items.Add(itemx);

                itemx = new TileItem();
                itemx.GroupTag = "BRARITOR";
                itemx.ImageUri = imagefolder + "flight.png";
                itemx.LinkUri = AppTileValues.FLIGHTMODE.ToString();
                itemx.LinkID = (int)AppTileValues.FLIGHTMODE;
                itemx.Title = "flight mode";
                itemx.Message = "Tap to enable or disable flight mode";

                items.Add(itemx);


                // The order added here fixes the row order: WiFi, network, Bluetooth, flight mode.
                lstAppOptions.ItemsSource = items;
            }
            catch (Exception)
            {
            }
        }

        #region EVENTS - EVENTS STUFF - MENU STUFF

        /// <summary>
        /// Starts a launch for the tapped row, then clears the selection so the same row can raise
        /// the event again on the next tap.
        /// </summary>
        private void lstAppOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // make sure theres a selection
            TileItem selTile = lstAppOptions.SelectedItem as TileItem;

            // when for nulls
            if (selTile != null)
            {
                // display a mssage
                prog.IsVisible = true;
                // The list stays disabled until LaunchSelectedTile re-enables it, which blocks a
                // second launch while one is queued.
                lstAppOptions.IsEnabled = false;
                _SELECTED_TILE_ID = selTile.LinkID;
                // The launch is queued rather than run inline. LaunchTarget sleeps for a second on
                // the calling thread, and queuing it lets this handler return first.
                this.Dispatcher.BeginInvoke(() => LaunchSelectedTile());

            }

            // Setting -1 raises SelectionChanged again with no selected item. That second pass
            // skips the launch block because selTile is null.
            lstAppOptions.SelectedIndex = -1;
        }

        /// <summary>
        /// Runs on the UI thread. It blocks for about one second inside LaunchTarget, shows the
        /// settings task, then hides the indicator and re-enables the list.
        /// </summary>
        private void LaunchSelectedTile()
        {
            AppUtility.LaunchTarget(_SELECTED_TILE_ID);
            prog.IsVisible=false;
            lstAppOptions.IsEnabled = true;

        }

        /// <summary>
        /// Opens the store's review page for this app.
        /// </summary>
        private void lnkReviewApp_Click(object sender, RoutedEventArgs e)
        {
            MarketplaceReviewTask marketplaceReviewTask = new MarketplaceReviewTask();

            marketplaceReviewTask.Show();
        }

        private void MyContextMenu_Opened(object sender, RoutedEventArgs e)
        {
        }

        // pin the tile that was held to Start, or update it if it is pinned already
        private void MenuItem_Pin_Click(object sender, RoutedEventArgs e)
        {
            // The sender is the context-menu item, and its DataContext is the TileItem of the list
            // row that was held.
            AppTileHelper.CreateAndPinTile((TileItem)((FrameworkElement)sender).DataContext);
        }

        /// <summary>
        /// When WiFi or cellular data is on, shows the store detail page for this app. Otherwise it
        /// shows a local message box with the app name and version.
        /// </summary>
        void MenuItem_About_Click(object sender, RoutedEventArgs e)
        {

            // Show details of our App
            if (DeviceNetworkInformation.IsWiFiEnabled || DeviceNetworkInformation.IsCellularDataEnabled)
            {
                MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();
                // No ContentIdentifier is set, so the task shows the current application's store
                // page.
                marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;

                marketplaceDetailTask.Show();
                return;
            }
            else
            {
                string appVersion = "2.1";

                string aboutMessage = string.Format("Connectivity Tiles Application\nVersion {0}\n\nDeveloped by BRARITOR Games!\nwww.braritor.example", appVersion);

                MessageBox.Show(aboutMessage, "About?", MessageBoxButton.OK);
            }
        }
        #endregion

    }
}
