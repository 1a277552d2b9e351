/*
 * The top banner of the menu window. It labels the version with the current input language, shows
 * different buttons for list view and show view, and forwards each button click to the menu
 * window. MenuWindow is assigned by the menu window's constructor, and until then every forwarding
 * handler returns without doing anything. The About handler is the only one that works without it.
 * Which activation controls are visible depends on CQGlobals.IsTrial in both modes.
 */
using WelraRo;
using WelraRo.Components;
using WelraRo.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CallQStudio
{
    /// <summary>
    /// Interaction logic for StudioMenuWindowBanner.xaml
    /// </summary>
    public partial class StudioMenuWindowBanner : UserControl
    {
        /// <summary>
        /// Stays null until the menu window assigns it, which is why each forwarding handler checks
        /// it first.
        /// </summary>
        public StudioMenuWindow MenuWindow
        {
            get;
            set;
        }

        public StudioMenuWindowBanner()
        {
            InitializeComponent();

            // CurrentInputLanguage is a CultureInfo whose text is its culture name, such as
            // "en-GB". It is read once here, so the label keeps that value for the life of the
            // banner.
            string language = InputLanguageManager.Current.CurrentInputLanguage.ToString();
            LblVersion.Content = CQGlobals.STUDIO_VERSION_STRING + " (" + language + ")";
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            ShowHelp("CallQStudioUserGuide.pdf");
        }

        /// <summary>
        /// In list mode, the create, copy and restore buttons show and the back button hides. Both
        /// the activation panel and its button appear only in trial mode.
        /// </summary>
        public void ShowListMode()
        {
            this.BtnCreateShow.Visibility = Visibility.Visible;
            this.BtnCopyShow.Visibility = Visibility.Visible;
            this.BtnRestoreShow.Visibility = Visibility.Visible;
            this.BtnBackToShowList.Visibility = Visibility.Hidden;
            if (CQGlobals.IsTrial())
            {
                this.PnlActivate.Visibility = Visibility.Visible;
                this.BtnActivateCallQ.Visibility = Visibility.Visible;
            }
            else
            {
                this.PnlActivate.Visibility = Visibility.Hidden;
                this.BtnActivateCallQ.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Hidden, unlike Collapsed, keeps each button's layout space. Only BtnActivateCallQ is
        /// toggled here, so PnlActivate keeps whatever visibility list mode last gave it.
        /// </summary>
        public void ShowViewMode()
        {
            this.BtnCreateShow.Visibility = Visibility.Hidden;
            this.BtnCopyShow.Visibility = Visibility.Hidden;
            this.BtnRestoreShow.Visibility = Visibility.Hidden;
            this.BtnBackToShowList.Visibility = Visibility.Visible;
            if (CQGlobals.IsTrial())
            {
                this.BtnActivateCallQ.Visibility = Visibility.Visible;
            }
            else
            {
                this.BtnActivateCallQ.Visibility = Visibility.Hidden;
            }
        }


        // A help file has been selected
        private void ShowHelp(string fileName)
        {
            // The menu window builds the help path itself and shows an error dialog when the file
            // is missing.
            if (MenuWindow == null)
            {
                return;
            }

            MenuWindow.HandleHelp_Click();
        }
        

        private void About_Click(object sender, RoutedEventArgs e)
        {
            // Works without MenuWindow, since it only opens a modal about box.
            CQAboutDialog aboutDialog = new CQAboutDialog();
            aboutDialog.ShowDialog();
        }

        private void Activate_Click(object sender, RoutedEventArgs e)
        {
            if (MenuWindow == null)
            {
                return;
            }

            // The menu window applies its own responsiveness gate and its confirmation dialog
            // before anything is activated.
            MenuWindow.ActivateCallQ();
        }


        private void NewShow_Click(object sender, RoutedEventArgs e)
        {
            if (MenuWindow == null)
            {
                return;
            }

            MenuWindow.HandleNewShow_Click();
        }

        private void CopyShow_Click(object sender, RoutedEventArgs e)
        {
            if (MenuWindow == null)
            {
                return;
            }

            MenuWindow.HandleCopyShow_Click();
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            if (MenuWindow == null)
            {
                return;
            }

            MenuWindow.ImportProject();
        }

        private void ShowList_Clicked(object sender, RoutedEventArgs e)
        {
            if (MenuWindow == null)
            {
                return;
            }

            // The back button from show view; it returns both the selector and this banner to list
            // mode.
            MenuWindow.ShowListMode();
        }
    }
}
