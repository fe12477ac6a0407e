/*
 * Drives the main page through the PhoneTest harness and checks what it shows and what it
 * launches. Each test sets phone state on DeviceNetworkInformation or DeviceStatus before Launch,
 * because the page reads that state while it loads. The test then acts on named controls and runs
 * the dispatcher queue wherever the page's reaction is queued rather than immediate. Opened system
 * tasks are checked through the string in app.RootFrame.Screen, and message boxes through the
 * console text that Printed captures.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Info;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using Xunit;

namespace QuanoTro.Tests
{
    public class MainPageTests : PhoneTest
    {
        [Fact]
        public void LaunchShowsDeviceTilesAndPowerSource()
        {
            MainPage page = Launch();

            Assert.Equal("Connectivity Tiles", Text(page, "ApplicationTitle"));
            Assert.Equal("Device: Contoso Phone 7 (on Contoso Mobile)", Text(page, "ApplicationTitleSub"));
            ListBox list = List(page);
            // The first two tiles show live state in both their title and their message; with the
            // defaults, WiFi is on and roaming is off.
            Assert.Equal(new[] { "WiFi ON", "WiFi : ON\nTap to change WiFi settings" }, Texts(list.Children[0]));
            Assert.Equal(new[] { "Contoso Mobile", "network: Contoso Mobile\ndata roaming: OFF\nTap to change settings" }, Texts(list.Children[1]));
            // For the remaining tiles, which Skip(2) selects, only the title (the first text of
            // each) is checked.
            Assert.Equal(new[] { "bluetooth", "flight mode" }, list.Children.Skip(2).Select(view => Texts(view).First()));
            Assert.Equal("Power Source: Battery", Text(page, "lblPowerStatus"));
            Assert.Equal("/Images/darkTheme/power_battery.png", ImagePath(page, "imgPowerSource"));
            Assert.Equal("/Images/darkTheme/like_us.png", ImagePath(page, "imgRate"));
        }

        [Fact]
        public void WithoutOperatorOnLightThemeShowsQuestionMarkAndWhiteImages()
        {
            // These overrides must come before Launch, which reads them; a null operator shows as
            // "?" in both the subtitle and the cellular tile.
            DeviceNetworkInformation.CellularMobileOperator = null;
            DeviceNetworkInformation.IsCellularDataRoamingEnabled = true;

            // dark: false collapses PhoneDarkThemeVisibility, which moves both images from the
            // darkTheme folder to the whiteTheme folder.
            MainPage page = Launch(dark: false);

            Assert.EndsWith("(on ?)", Text(page, "ApplicationTitleSub"));
            Assert.Equal(new[] { "?", "network: ?\ndata roaming: ON\nTap to change settings" }, Texts(List(page).Children[1]));
            Assert.Equal("/Images/whiteTheme/power_battery.png", ImagePath(page, "imgPowerSource"));
            Assert.Equal("/Images/whiteTheme/like_us.png", ImagePath(page, "imgRate"));
        }

        /// <summary>
        /// The tile index follows list order, so index 0 opens WiFi settings and index 3 opens
        /// airplane mode.
        /// </summary>
        [Theory]
        [InlineData(0, "WiFi")]
        [InlineData(1, "Cellular")]
        [InlineData(2, "Bluetooth")]
        [InlineData(3, "AirplaneMode")]
        public void TapOpensThatTilesSettingsAfterProgress(int tile, string settings)
        {
            MainPage page = Launch();
            ListBox list = List(page);
            ProgressIndicator progress = SystemTray.GetProgressIndicator(page);

            list.SelectedIndex = tile;

            // Selecting a tile at once shows progress, disables the list and clears the selection,
            // but the settings task is queued, so Screen stays null until Dispatcher.Run.
            Assert.True(progress.IsVisible);
            Assert.Equal("Please wait...", progress.Text);
            Assert.False(list.IsEnabled);
            Assert.Equal(-1, list.SelectedIndex);
            Assert.Null(app.RootFrame.Screen);
            Dispatcher.Run();
            Assert.Equal("ConnectionSettingsTask: " + settings, app.RootFrame.Screen);
            Assert.False(progress.IsVisible);
            Assert.True(list.IsEnabled);
        }

        [Fact]
        public void PowerSourceChangeUpdatesLabelAndImage()
        {
            MainPage page = Launch();

            // The page hears this change through a queued handler, so Dispatcher.Run is needed
            // before the label and image show External.
            DeviceStatus.PowerSource = PowerSource.External;
            Dispatcher.Run();

            Assert.Equal("Power Source: External", Text(page, "lblPowerStatus"));
            Assert.Equal("/Images/darkTheme/power_external.png", ImagePath(page, "imgPowerSource"));
        }

        [Fact]
        public void ReviewLinkOpensMarketplaceReview()
        {
            MainPage page = Launch();

            ((HyperlinkButton)page.FindName("lnkReviewApp")).OnClick();

            Assert.Equal("MarketplaceReviewTask", app.RootFrame.Screen);
        }

        [Theory]
        [InlineData(true, "MarketplaceDetailTask: Applications")]
        [InlineData(false, null)]
        public void AboutOpensStoreWhenOnlineElseAboutBox(bool data, string screen)
        {
            // WiFi is switched off so that cellular data alone decides whether the device counts
            // as online.
            DeviceNetworkInformation.IsWiFiEnabled = false;
            DeviceNetworkInformation.IsCellularDataEnabled = data;
            MainPage page = Launch();

            string printed = Printed(() => Pick(page, "about"));

            Assert.Equal(screen, app.RootFrame.Screen);
            // When offline, no task opens (screen is null) and the about box is printed instead;
            // when online, the box is not printed.
            Assert.Equal(!data, printed.Contains("MessageBox About?: Connectivity Tiles Application\nVersion 2.1"));
        }
    }
}
