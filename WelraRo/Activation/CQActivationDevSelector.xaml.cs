/*
 * Lets the user choose an activation outcome with buttons. Each result button stores its matching
 * CQActivationResult in CloseOption and closes the window, so the code that opened it can read
 * CloseOption afterward. The exit button shuts down the whole application instead of returning a
 * result.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Activation
{
    /// <summary>
    /// Interaction logic for CQActivationDevSelector.xaml
    /// </summary>
    public partial class CQActivationDevSelector : Window
    {
        /// <summary>
        /// Keeps the default CQActivationResult value if the window closes another way, such as
        /// through the title bar.
        /// </summary>
        public CQActivationResult CloseOption;

        public CQActivationDevSelector()
        {
            InitializeComponent();            
        }

        private void btnNotActivatedClick(object sender, RoutedEventArgs e)
        {
            // The value is set before Close so it is already in place once the window has closed.
            CloseOption = CQActivationResult.NOTACTIVATED;
            this.Close();
        }

        private void btnTrialActivatedClick(object sender, RoutedEventArgs e)
        {
            CloseOption = CQActivationResult.TRIALACTIVATED;
            this.Close();
        }

        private void btnTrialExpiredClick(object sender, RoutedEventArgs e)
        {
            CloseOption = CQActivationResult.TRIALEXPIRED;
            this.Close();
        }       

        private void btnActivatedClick(object sender, RoutedEventArgs e)
        {
            CloseOption = CQActivationResult.ACTIVATED;
            this.Close();
        }

        private void btnExpiringClick(object sender, RoutedEventArgs e)
        {
            CloseOption = CQActivationResult.EXPIRING;
            this.Close();
        }

        private void btnExpiredClick(object sender, RoutedEventArgs e)
        {
            CloseOption = CQActivationResult.EXPIRED;
            this.Close();

        }

        private void btnExceptionClick(object sender, RoutedEventArgs e)
        {
            CloseOption = CQActivationResult.EXCEPTION;
            this.Close();
        }

        private void btnExitClick(object sender, RoutedEventArgs e)
        {
            // Ends the application rather than closing only this window, and CloseOption is not
            // set.
            Application.Current.Shutdown();
        }
    }
}
