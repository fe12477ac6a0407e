// The stand-in phone: it starts the app as a Windows Phone does (its App class, then the first page
// that its manifest names) and takes a user's taps as typed commands, one a line from standard input.
// After each input it runs the dispatcher queue and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;

namespace Phone
{
    public class Program
    {
        private const string USAGE = "commands: tap N|NAME, hold [N] HEADER, back, start, open N, wifi|data|roaming on|off, operator NAME|none, power battery|external, theme dark|light, quit";
        private static QuanoTro.App app;
        private static string firstPage;
        private static bool dark = true;

        public static void Main()
        {
            XElement manifest = XDocument.Load(typeof(QuanoTro.App).Assembly.GetManifestResourceStream("Properties/WMAppManifest.xml")).Root;
            firstPage = "/" + manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            // the app's own tile on Start, as the manifest describes it
            ShellTile.ActiveTiles.First().Update(new StandardTileData { Title = manifest.Descendants("Title").First().Value });
            Start(firstPage);
            // Queued work runs only here, once after start and once after each input, so work a
            // tap queues with BeginInvoke is done before the next print; a phone runs such work as
            // soon as its UI thread is free.
            Dispatcher.Run();
            Show();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (!Input(line.Trim().Split(' ')))
                {
                    Console.WriteLine(USAGE);
                }
                Dispatcher.Run();
                Show();
            }
        }

        // starts the app anew at that address
        private static void Start(string address)
        {
            app = new QuanoTro.App();
            Theme();
            app.RootFrame.Navigate(new Uri(address, UriKind.Relative));
        }

        private static void Theme()
        {
            app.Resources["PhoneDarkThemeVisibility"] = dark ? Visibility.Visible : Visibility.Collapsed;
        }

        private static bool Input(string[] words)
        {
            string rest = string.Join(" ", words.Skip(1));
            bool on = rest == "on", inApp = app != null && app.RootFrame.Screen == null;
            PhoneApplicationPage page = app?.RootFrame.Content;
            ListBox list = inApp ? All(page).OfType<ListBox>().FirstOrDefault() : null;
            int item;
            switch (words[0])
            {
                case "tap" when inApp && int.TryParse(rest, out item) && item < list?.Children.Count:
                    if (list.IsEnabled)
                    {
                        list.SelectedIndex = item;
                        // what shows while the tap's queued work waits
                        Progress(page);
                    }
                    return true;
                case "tap" when inApp && page.FindName(rest) is ButtonBase button:
                    button.OnClick();
                    return true;
                case "hold" when inApp && words.Length > 1:
                    bool onItem = int.TryParse(words[1], out item) && item < list?.Children.Count;
                    ContextMenu menu = ContextMenuService.GetContextMenu(onItem ? list.Children[item] : page);
                    string header = string.Join(" ", words.Skip(onItem ? 2 : 1));
                    MenuItem picked = menu?.Children.OfType<MenuItem>().FirstOrDefault(m => m.Header.ToString() == header);
                    if (picked == null)
                    {
                        return false;
                    }
                    menu.IsOpen = true;
                    picked.OnClick();
                    menu.IsOpen = false;
                    return true;
                case "back" when app != null:
                    if (!inApp)
                    {
                        app.RootFrame.Return();
                    }
                    else if (app.RootFrame.BackStack.Any())
                    {
                        app.RootFrame.GoBack();
                    }
                    else
                    {
                        app = null;
                        Console.WriteLine("the app is closed");
                    }
                    return true;
                case "start":
                    if (app != null)
                    {
                        PhoneApplicationFrame.Leave("Start");
                    }
                    return true;
                case "open" when int.TryParse(rest, out item) && item >= 0 && item < ShellTile.ActiveTiles.Count():
                    string address = ShellTile.ActiveTiles.ElementAt(item).NavigationUri.OriginalString;
                    Start(address == "/" ? firstPage : address);
                    return true;
                case "wifi":
                    DeviceNetworkInformation.IsWiFiEnabled = on;
                    return true;
                case "data":
                    DeviceNetworkInformation.IsCellularDataEnabled = on;
                    return true;
                case "roaming":
                    DeviceNetworkInformation.IsCellularDataRoamingEnabled = on;
                    return true;
                case "operator" when rest.Length > 0:
                    DeviceNetworkInformation.CellularMobileOperator = rest == "none" ? null : rest;
                    return true;
                case "power":
                    DeviceStatus.PowerSource = rest == "external" ? PowerSource.External : PowerSource.Battery;
                    return true;
                case "theme":
                    dark = rest == "dark";
                    if (app != null)
                    {
                        Theme();
                    }
                    return true;
                default:
                    return false;
            }
        }

        #region SCREEN
        private static void Show()
        {
            Console.WriteLine("----");
            if (app == null || app.RootFrame.Screen == "Start")
            {
                int i = 0;
                foreach (ShellTile tile in ShellTile.ActiveTiles)
                {
                    Console.WriteLine(Line(i++ + ": " + tile.NavigationUri + " " + tile.Data.Title + " | " + tile.Data.BackContent));
                }
            }
            else if (app.RootFrame.Screen != null)
            {
                Console.WriteLine("(" + app.RootFrame.Screen + " shows; back returns to the app)");
            }
            else
            {
                Console.WriteLine("page " + app.RootFrame.CurrentSource);
                Lines(app.RootFrame.Content).ToList().ForEach(Console.WriteLine);
                Progress(app.RootFrame.Content);
            }
        }

        private static void Progress(PhoneApplicationPage page)
        {
            ProgressIndicator progress = SystemTray.GetProgressIndicator(page);
            if (progress != null && progress.IsVisible)
            {
                Console.WriteLine("(progress) " + progress.Text);
            }
        }

        // the texts, images, links and list items of an element, a line each
        private static IEnumerable<string> Lines(FrameworkElement element)
        {
            string own = element is TextBlock text ? text.Text : element is Image image ? "image " + (image.Source as BitmapImage)?.UriSource : element is ButtonBase button ? "link " + button.Name + ": " + button.Content : null;
            if (own != null)
            {
                yield return Line(own);
            }
            ListBox list = element as ListBox;
            for (int i = 0; list != null && i < list.Children.Count; i++)
            {
                yield return "item " + i + (list.IsEnabled ? ": " : " (disabled): ") + string.Join(" | ", Lines(list.Children[i]));
            }
            foreach (string line in list != null ? new string[0] : element.Children.SelectMany(Lines))
            {
                yield return line;
            }
        }

        private static string Line(string text)
        {
            return text.Replace("\n", " / ");
        }

        private static IEnumerable<FrameworkElement> All(FrameworkElement element)
        {
            return new[] { element }.Concat(element.Children.SelectMany(All));
        }
        #endregion
    }
}
