/*
 * Manages secondary Start tiles. Each pinned tile's URI is _URI_PREFIX plus a LinkID, and every
 * method finds its tile by searching ShellTile.ActiveTiles for a URI that contains that key.
 * CreateAndPinTile pins a new tile or rewrites an existing one. UpdateItemTile and
 * UpdateItemTileUsingID change only tiles that are already pinned, and DeleteTaskTileIfExists
 * removes one.
 */
using System;
using System.Linq;

using Microsoft.Phone.Shell;
using QuanoTro.Classes;

using Microsoft.Phone.Net.NetworkInformation;

namespace QuanoTro.Util
{
    public class AppTileHelper
    {
        /// <summary>
        /// Pinned tiles are matched by URI containing this prefix plus LinkID, e.g. ID 1 gives
        /// "/Pages/ShortcutPage.xaml?ObjectKey=1", the page that opens the settings for that key.
        /// </summary>
        public static string _URI_PREFIX = "/Pages/ShortcutPage.xaml?ObjectKey=";

        // return true if main tile exists
        public static bool MainTileExists()
        {
            // The application's own tile is the first entry in ActiveTiles. First() throws rather
            // than returning null if the collection is empty.
            ShellTile mainTile = ShellTile.ActiveTiles.First();

            return (mainTile != null);
        }

        // return true if item tile exists
        public static bool ItemTileExists(TileItem theItem)
        {
            // For example, LinkID 2 gives the key "/Pages/ShortcutPage.xaml?ObjectKey=2", which is
            // matched by substring against each tile's URI.
            string tileUriKey = _URI_PREFIX + theItem.LinkID.ToString();

            ShellTile itemTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains(tileUriKey));

            return (itemTile != null);
        }
        // create or update side tile
        public static void CreateAndPinTile(TileItem theItem)
        {
            // The back content keeps Message when its trimmed length is under 35. Otherwise it
            // keeps 34 characters and adds "...". For example, "Tap to enable or disable bluetooth
            // settings" (43 characters) becomes "Tap to enable or disable bluetooth...".
            string tileUriKey = _URI_PREFIX + theItem.LinkID.ToString();

            // get tile
            ShellTile appTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains(tileUriKey));

            // create tile data
            StandardTileData sideTileData = new StandardTileData
            {
                BackgroundImage = new Uri(theItem.ImageUri, UriKind.Relative),
                Title = theItem.Title,
                Count = 0,
                BackTitle = theItem.Title,
                BackContent = theItem.Message.Trim().Length < 35 ? theItem.Message : theItem.Message.Substring(0,34) + "...",
                BackBackgroundImage = new Uri(@"/Images/TileImages/Tile_Blue_Back.png", UriKind.Relative),
            };

            // pin new side tile
           if (appTile == null)
            {
                // The new tile's URI is the key itself, so tapping it opens ShortcutPage with that
                // ObjectKey.
                ShellTile.Create(new Uri(tileUriKey, UriKind.Relative), sideTileData);
            }
            else
            {
                // Already pinned: the same front and back data overwrite the existing tile instead
                // of creating a second one.
                appTile.Update(sideTileData);
            }
        }
        // update side tile if pinned
        public static void UpdateItemTile(TileItem theItem)
        {
            // Called from MainPage for every list item on each refresh. Unpinned items fall
            // through without any change.
            string tileUriKey = _URI_PREFIX + theItem.LinkID.ToString();

            // get tile
            ShellTile appTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains(tileUriKey));

            if (appTile != null)
            {
                if (theItem != null)
                {

                    // Builds the same front and back data as CreateAndPinTile, including the
                    // 34-character cut of the back content.
                    StandardTileData sideTileData = new StandardTileData
                    {
                        BackgroundImage = new Uri(theItem.ImageUri, UriKind.Relative),
                        Title = theItem.Title,
                        Count = 0,
                        BackTitle = theItem.Title,
                        BackContent = theItem.Message.Trim().Length < 35 ? theItem.Message : theItem.Message.Substring(0, 34) + "...",
                        BackBackgroundImage = new Uri(@"/Images/TileImages/Tile_Blue_Back.png", UriKind.Relative),
                    };

                    appTile.Update(sideTileData);
                }
            }
        }
        /// <summary>
        /// Rebuilds a pinned tile's texts from the ID alone, with no TileItem. Only the WiFi and
        /// network IDs produce a title, so other IDs leave the tile as it is.
        /// </summary>
        public static void UpdateItemTileUsingID(int theId)
        {
            string tileUriKey = _URI_PREFIX + theId.ToString();

            // get tile
            ShellTile appTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains(tileUriKey));

            string title = string.Empty;
            string content = string.Empty;

            if (appTile != null)
            {
                switch (theId) {

                    case (int)AppTileValues.WIFI :
                        content = string.Format("WiFi : {0}\nTap to change WiFi settings", DeviceNetworkInformation.IsWiFiEnabled ? "ON" : "OFF");
                        title="WiFi " + (DeviceNetworkInformation.IsWiFiEnabled ? "ON" : "OFF");
                        break;

                    case (int)AppTileValues.NETWORK :
                        string cellularService = DeviceNetworkInformation.CellularMobileOperator != null ? DeviceNetworkInformation.CellularMobileOperator : "?";
                        title=cellularService;
                        content = string.Format("network: {0}\ndata roaming: {1}\nTap to change settings", cellularService, DeviceNetworkInformation.IsCellularDataRoamingEnabled ? "ON" : "OFF");
                        break;
                    default :
                        break;
                }

                // An empty title means Bluetooth, flight mode or an unknown ID, and the tile is
                // not touched.
                if (title.Trim().Length > 0)
                {
                    // Only the titles and back content are set here. For example, with WiFi off
                    // the back reads "WiFi : OFF" plus as much of the second line as fits in 34
                    // characters, then "...".
                    StandardTileData sideTileData = new StandardTileData
                        {
                            Title = title,
                            BackTitle = title,
                            BackContent = content.Trim().Length < 35 ? content : content.Substring(0, 34) + "...",
                        };

                    appTile.Update(sideTileData);
                }
            }
        }

        /// <summary>
        /// Deletes the pinned tile whose URI contains the key for this ID. It does nothing when
        /// none is pinned.
        /// </summary>
        public static void DeleteTaskTileIfExists(int taskId)
        {
            string tileUriKey = _URI_PREFIX + taskId.ToString();

            // get 
            ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains(tileUriKey));

            if (tile != null)
            {
                tile.Delete();
            }
        }
    }
}
