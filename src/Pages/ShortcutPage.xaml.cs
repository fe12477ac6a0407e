/*
 * Landing page for pinned Start tiles. It reads ObjectKey from the query string, parses it as a
 * LinkID and passes it to AppUtility.LaunchTarget. The back stack is emptied after launching and
 * again when leaving, so Back does not step through app pages. _LOAD_COUNTER lets only the first
 * navigation to an instance launch a settings page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

using QuanoTro.Util;

namespace QuanoTro.Pages
{
    public partial class ShortcutPage : PhoneApplicationPage
    {
        /// <summary>
        /// Number of launches made by this page instance. It starts at 0 and only the first
        /// navigation raises it, so later visits do not launch again.
        /// </summary>
        int _LOAD_COUNTER;

        // Constructor
        public ShortcutPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            // Empties the whole back stack whenever this page is left.
            while (this.NavigationService.BackStack.Any())
            {
                this.NavigationService.RemoveBackEntry();
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                base.OnNavigatedTo(e);

                string tagKey;
                // A tile URI such as "/Pages/ShortcutPage.xaml?ObjectKey=1" yields "1". Without
                // the key, nothing is launched.
                if (NavigationContext.QueryString.TryGetValue("ObjectKey", out tagKey))
                {
                    // stop any silly loops
                    if (_LOAD_COUNTER > 0)
                    {
                        // On a later visit to the same instance, such as a return from the
                        // settings page, nothing is launched and only the back stack is cleared.
                        while (this.NavigationService.BackStack.Any())
                        {
                            this.NavigationService.RemoveBackEntry();
                        }
                    }
                    else {
                        // The counter is raised before launching, so a second arrival at this
                        // instance takes the branch above.
                        _LOAD_COUNTER++;

                        // int.Parse throws FormatException for a non-numeric key, and the catch
                        // below reports that in a message box.
                        AppUtility.LaunchTarget(int.Parse(tagKey));

                        while (this.NavigationService.BackStack.Any())
                        {
                            this.NavigationService.RemoveBackEntry();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from navigation, parsing or launching ends here as a message box
                // with its text.
                MessageBox.Show("Error encountere :" + ex.Message);
            }
        }
    }
}
