/*
 * Covers start tiles for the connection tiles: pinning from the list's context menu, refreshing
 * pinned tiles, opening settings from a pinned tile's address, and the AppTileHelper queries.
 * Pinned tiles are found in ShellTile.ActiveTiles by their ShortcutPage address, whose ObjectKey
 * holds the tile's id. The PhoneTest constructor deletes every active tile except the first, so
 * each test starts with only the main tile and can pin the same ids again.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using QuanoTro.Classes;
using QuanoTro.Util;
using Xunit;

namespace QuanoTro.Tests
{
    public class TileTests : PhoneTest
    {
        /// <summary>
        /// Single throws unless exactly one tile has this id, so pinning the same tile twice must
        /// update the existing tile rather than add another.
        /// </summary>
        private static StandardTileData Pinned(int id)
        {
            return ShellTile.ActiveTiles.Single(tile => tile.NavigationUri.OriginalString == "/Pages/ShortcutPage.xaml?ObjectKey=" + id).Data;
        }

        [Fact]
        public void PinToStartMakesTileAndPinningAgainUpdatesIt()
        {
            ListBox list = List(Launch());

            Pick(list.Children[0], "pin to start");

            StandardTileData tile = Pinned(1);
            Assert.Equal("WiFi ON", tile.Title);
            Assert.Equal("/Images/braritor/wifi.png", tile.BackgroundImage.OriginalString);
            // Back content keeps at most 34 characters and adds "..." beyond that: "WiFi : ON\n"
            // is 10 characters, so the message is cut after "setti", which brings it to 34.
            Assert.Equal("WiFi : ON\nTap to change WiFi setti...", tile.BackContent);
            ((TileItem)list.Items[0]).Message = new string('x', 34);
            Pick(list.Children[0], "pin to start");
            // A message of exactly 34 characters is kept whole; one of 35 characters is cut to 34
            // and gets "...".
            Assert.Equal(new string('x', 34), Pinned(1).BackContent);
            ((TileItem)list.Items[0]).Message = new string('x', 35);
            Pick(list.Children[0], "pin to start");
            Assert.Equal(new string('x', 34) + "...", Pinned(1).BackContent);
        }

        [Fact]
        public void BackFromSettingsRefreshesListAndPinnedTile()
        {
            MainPage page = Launch();
            ListBox list = List(page);
            Pick(list.Children[0], "pin to start");
            // Selecting the tile and running the queue opens WiFi settings, so the Return below
            // comes back to the page from them.
            list.SelectedIndex = 0;
            Dispatcher.Run();

            DeviceNetworkInformation.IsWiFiEnabled = false;
            // No Dispatcher.Run follows Return, so the list and the pinned tile are refreshed
            // during the navigation back itself.
            app.RootFrame.Return();

            Assert.Equal("WiFi OFF", Texts(list.Children[0]).First());
            Assert.Equal("WiFi OFF", Pinned(1).Title);
            // "WiFi : OFF\n" is one character longer than the ON text, so the cut falls one letter
            // earlier.
            Assert.Equal("WiFi : OFF\nTap to change WiFi sett...", Pinned(1).BackContent);
        }

        [Fact]
        public void UpdateByIdRewritesWiFiTextKeepsImagesAndLeavesBluetooth()
        {
            ListBox list = List(Launch());
            Pick(list.Children[0], "pin to start");
            Pick(list.Children[2], "pin to start");
            DeviceNetworkInformation.IsWiFiEnabled = false;

            // Updating by id rewrites the WiFi tile's title from the new state but keeps its front
            // and back images, while the bluetooth tile keeps its fixed title.
            AppTileHelper.UpdateItemTileUsingID((int)AppTileValues.WIFI);
            AppTileHelper.UpdateItemTileUsingID((int)AppTileValues.BLUETOOTH);

            Assert.Equal("WiFi OFF", Pinned(1).Title);
            Assert.Equal("/Images/braritor/wifi.png", Pinned(1).BackgroundImage.OriginalString);
            Assert.Equal("/Images/TileImages/Tile_Blue_Back.png", Pinned(1).BackBackgroundImage.OriginalString);
            Assert.Equal("bluetooth", Pinned(3).Title);
        }

        [Fact]
        public void PinnedTileOpensSettingsOnceAndEmptiesBackStack()
        {
            Pick(List(Launch()).Children[0], "pin to start");

            // Navigating to the pinned address opens settings directly, without a Dispatcher.Run;
            // returning from them leaves no page behind, not even the shortcut page.
            app.RootFrame.Navigate(ShellTile.ActiveTiles.Last().NavigationUri);

            Assert.Equal("ConnectionSettingsTask: WiFi", app.RootFrame.Screen);
            app.RootFrame.Return();
            Assert.Null(app.RootFrame.Screen);
            Assert.Empty(app.RootFrame.BackStack);
        }

        [Theory]
        [InlineData("abc", "MessageBox : Error encountere :")]
        [InlineData("99", "MessageBox Connectivity Tiles: You have selected UN-KNOWN 99")]
        public void PinnedTileWithBadKeyShowsMessage(string key, string message)
        {
            string printed = Printed(() => Open("/Pages/ShortcutPage.xaml?ObjectKey=" + key));

            Assert.StartsWith(message, printed);
            Assert.Null(app.RootFrame.Screen);
        }

        [Fact]
        public void TileQueriesAndRemoval()
        {
            TileItem wifi = (TileItem)List(Launch()).Items[0];
            // The main tile is the first active tile, which the constructor never deletes, so it
            // exists in every test.
            Assert.True(AppTileHelper.MainTileExists());
            Assert.False(AppTileHelper.ItemTileExists(wifi));

            AppTileHelper.CreateAndPinTile(wifi);
            Assert.True(AppTileHelper.ItemTileExists(wifi));

            // Removal is by wifi.LinkID, after which ItemTileExists no longer finds the tile.
            AppTileHelper.DeleteTaskTileIfExists(wifi.LinkID);
            Assert.False(AppTileHelper.ItemTileExists(wifi));
        }

        [Fact]
        public void AppIsTrialOnTheStore()
        {
            Assert.True(AppUtility.AppIsTrial());
        }
    }
}
