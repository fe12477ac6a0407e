/*
 * Shared constants and helpers: page and message titles, a trial-license check, the
 * theme-dependent image folder, and LaunchTarget. LaunchTarget maps a tile LinkID to the matching
 * connection settings page. MainPage and ShortcutPage both launch settings through it.
 */
using System.Windows;
using System.IO.IsolatedStorage;
using System.Windows.Resources;
using System.Windows.Controls;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Marketplace;

using Microsoft.Phone.Shell;

using QuanoTro.Classes; 

namespace QuanoTro.Util
{
    public class AppUtility
    {
        #region CONSTS - APP INFO
        /// <summary>
        /// Used as the main page title. APP_MSG_TITLE below is the caption for message boxes.
        /// </summary>
        public const string APP_PAGE_TITLE = "Connectivity Tiles";
        public const string APP_MSG_TITLE = "Connectivity Tiles"; 
        #endregion

        /// <summary>
        /// Returns the store license's trial flag for this app.
        /// </summary>
        public static bool AppIsTrial()
        {
            LicenseInformation lic = new LicenseInformation();

            return lic.IsTrial();
        }

        /// <summary>
        /// Returns the folder for theme icons: "/Images/darkTheme/" under the dark theme and
        /// "/Images/whiteTheme/" otherwise. File names are appended directly after the trailing
        /// slash.
        /// </summary>
        public static string GetImageFolder()
        {
            if (!PhoneThemeIsDark())
            {
                return @"/Images/whiteTheme/";
            }
            else {
                // Dark.
                return @"/Images/darkTheme/";
            }
        }
        public static bool PhoneThemeIsDark()
        {
             // The platform resource PhoneDarkThemeVisibility is Visible under the dark theme and
             // Collapsed under the light one.
             Visibility themeVisibility = (Visibility)Application.Current.Resources["PhoneDarkThemeVisibility"];
            // Both branches below overwrite this starting value.
            var isDark = true;
            if(themeVisibility == Visibility.Visible)
            {
                // Dark.
                isDark = true;
            }
            else
            {
                // Light.
                isDark = false;
            }
            return isDark;
        }

        public static void LaunchTarget(int linkId)
        {
            // Blocks the calling thread for 1000 ms before showing the task. MainPage shows its
            // progress indicator before queuing this call.
            System.Threading.Thread.Sleep(1000);

            // launch item correctly
            ConnectionSettingsTask connectionSettingsTask = new ConnectionSettingsTask();

                    // Each known ID sets the matching ConnectionSettingsType and shows the task.
                    // Any other ID shows a message box instead; for example, 9 gives "You have
                    // selected UN-KNOWN 9".
                    switch (linkId)
                    {
                        case (int)AppTileValues.WIFI:
                            connectionSettingsTask.ConnectionSettingsType = ConnectionSettingsType.WiFi;
                            connectionSettingsTask.Show();
                            break;
                        case (int)AppTileValues.FLIGHTMODE:
                            connectionSettingsTask.ConnectionSettingsType = ConnectionSettingsType.AirplaneMode;
                            connectionSettingsTask.Show();
                            break;
                        case (int)AppTileValues.BLUETOOTH:
                            connectionSettingsTask.ConnectionSettingsType = ConnectionSettingsType.Bluetooth;
                            connectionSettingsTask.Show();
                            break;
                        case (int)AppTileValues.NETWORK:
                            connectionSettingsTask.ConnectionSettingsType = ConnectionSettingsType.Cellular;
                            connectionSettingsTask.Show();
                            break;
                        default:
                            MessageBox.Show("You have selected UN-KNOWN " + linkId.ToString(), AppUtility.APP_MSG_TITLE, MessageBoxButton.OK);
                            break;
                    }
        }
    }
}
