using System.Windows;
using Microsoft.Phone.Controls;

namespace QuanoTro
{
    public partial class App : Application
    {
        /// <summary>
        /// The frame that shows the app's pages; the phone navigates it to the first page.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        // Constructor
        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
        }
    }
}
