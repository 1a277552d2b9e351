/*
 * Warns that a licence is expiring or has expired; CQActivator.ShowExpiring opens it as a modal
 * dialog. setMode fills the labels from the activation result: expiring shows the remaining days
 * and a button that launches the application with the same state, while expired hides the day
 * count and that button. Activate opens CQActivationWindow with this window as its caller and
 * hides this one, which that window's Quit shows again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelraRo.Activation
{
    public partial class CQExpiringWindow : Window
    {
        private CQActivationState activationState;
        private CQActivator activator;

        public string CallQAppLogo
        {
            get
            {
                return CQGlobals.TALSALIX_APP_LOGO;
            }
        }

        public string CallQVersionNo
        {
            get
            {
                return "Version " + CQGlobals.TALSALIX_VERSION;
            }
        }

        public string TitleString
        {
            get
            {
                return CQGlobals.TALSALIX_PRODUCT_NAME + " Licence Warning";
            }
        }

        public string ContinueString = "Continue to " + CQGlobals.TALSALIX_PRODUCT_NAME;
        public string ActivateString = "Activate " + CQGlobals.TALSALIX_PRODUCT_NAME;

        public CQExpiringWindow(CQActivator activator, CQActivationState activationState)
        {
            this.DataContext = this;
            InitializeComponent();

            this.activationState = activationState;
            this.activator = activator;
            MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;

            setMode();
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// If the result is neither EXPIRING nor EXPIRED, the labels and buttons keep their XAML
        /// settings.
        /// </summary>
        private void setMode()
        {            
            if (activationState.ActivationResult == CQActivationResult.EXPIRING)
            {
                lblExpiryMessage.Content = "Your " + CQGlobals.TALSALIX_PRODUCT_NAME + " license is due to expire in";
                // TimeSpan.Days drops the fractional part, so an expiry 2.9 days ahead shows 2.
                lblExpiryRemainingDays.Content = (activationState.ExpiryDate - System.DateTime.Now).Days;
                lblExpiryDays.Content = "day(s)";
                btnLaunch.Content = "Continue to " + CQGlobals.TALSALIX_PRODUCT_NAME;
                btnLaunch.Visibility = Visibility.Visible;
            }
            else if (activationState.ActivationResult == CQActivationResult.EXPIRED)
            {
                lblExpiryMessage.Content = "Your " + CQGlobals.TALSALIX_PRODUCT_NAME + " license has expired";

                lblExpiryDays.Visibility = Visibility.Hidden;
                lblExpiryRemainingDays.Visibility = Visibility.Hidden;

                btnLaunch.Visibility = Visibility.Hidden;
            }
        }

        private void btnLaunchClick(object sender, RoutedEventArgs e)
        {
            Close();
            activator.LaunchApplication(activationState);
        }

        /// <summary>
        /// Show returns at once rather than blocking, and this window is hidden rather than closed
        /// so the activation window's Quit can make it visible again.
        /// </summary>
        private void btnActivateClick(object sender, RoutedEventArgs e)
        {          
            CQActivationWindow window = new CQActivationWindow(activator, this);
            window.Show();
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Environment.Exit ends the whole process, not only this window.
        /// </summary>
        private void btnExitClick(object sender, RoutedEventArgs e)
        {
            System.Environment.Exit(0);
        }
    }
}
