using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;

// The phone's state is one for all tests, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace QuanoTro.Tests
{
    /// <summary>
    /// Runs the app as the phone does: App, its RootFrame navigated to a page, the dispatcher queue
    /// run after each input. Each test starts on the phone's defaults.
    /// </summary>
    public abstract class PhoneTest
    {
        protected App app;

        protected PhoneTest()
        {
            DeviceNetworkInformation.IsWiFiEnabled = true;
            DeviceNetworkInformation.IsCellularDataEnabled = true;
            DeviceNetworkInformation.IsCellularDataRoamingEnabled = false;
            DeviceNetworkInformation.CellularMobileOperator = "Contoso Mobile";
            DeviceStatus.PowerSource = PowerSource.Battery;
            ShellTile.ActiveTiles.Skip(1).ToList().ForEach(tile => tile.Delete());
        }

        protected PhoneApplicationPage Open(string address, bool dark = true)
        {
            app = new App();
            app.Resources["PhoneDarkThemeVisibility"] = dark ? Visibility.Visible : Visibility.Collapsed;
            app.RootFrame.Navigate(new Uri(address, UriKind.Relative));
            System.Windows.Threading.Dispatcher.Run();
            return app.RootFrame.Content;
        }

        protected MainPage Launch(bool dark = true)
        {
            return (MainPage)Open("/Classes/MainPage.xaml", dark);
        }

        protected static ListBox List(MainPage page)
        {
            return (ListBox)page.FindName("lstAppOptions");
        }

        protected static string Text(MainPage page, string name)
        {
            return ((TextBlock)page.FindName(name)).Text;
        }

        protected static string ImagePath(MainPage page, string name)
        {
            return ((BitmapImage)((Image)page.FindName(name)).Source).UriSource.OriginalString;
        }

        // the texts that an element and those inside it show
        protected static IEnumerable<string> Texts(FrameworkElement element)
        {
            return new[] { (element as TextBlock)?.Text }.Where(text => text != null).Concat(element.Children.SelectMany(Texts));
        }

        // a hold on the element, then a tap on its context menu's item
        protected static void Pick(FrameworkElement element, string header)
        {
            ContextMenu menu = ContextMenuService.GetContextMenu(element);
            menu.IsOpen = true;
            menu.Children.OfType<MenuItem>().Single(item => (string)item.Header == header).OnClick();
            System.Windows.Threading.Dispatcher.Run();
        }

        // what the phone printed (message boxes) while the action ran
        protected static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }
    }
}
