/*
 * Shows a trial welcome window that lets the user continue the trial, activate, or quit. The
 * constructor makes the window its own data context, builds the controls, stores the activator and
 * state, enables dragging and calls setMode to fit the trial button and label to the activation
 * result. Continuing closes the window and hands the stored state to the activator's
 * LaunchApplication.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;



namespace WelraRo.Activation
{
    public partial class CQTrialStatusWindow : Window
    {


        private CQActivationState activationState;
        private CQActivator activator;

        public CQTrialStatusWindow(CQActivator activator, CQActivationState activationState)
        {
            // Set before InitializeComponent so bindings to the read-only string properties below
            // resolve against this window.
            DataContext = this;
            InitializeComponent();
            this.activationState = activationState;
            this.activator = activator;
            MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;
            // Must run last, because it reads both the stored activation state and the controls
            // that InitializeComponent creates.
            setMode();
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
                return "Welcome to " + CQGlobals.TALSALIX_PRODUCT_NAME + " 14 Day Trial";
            }
        }

        public string CallQAppLogo
        {
            get
            {
                return CQGlobals.TALSALIX_APP_LOGO;
            }
        }


        private void btnActivateClick(object sender, RoutedEventArgs e)
        {
            CQActivationWindow activationWindow = new CQActivationWindow(activator, this);
            activationWindow.Show();
            // Hidden rather than closed, and the activation window is given this window as an
            // argument.
            this.Visibility = System.Windows.Visibility.Hidden;
        }


        private void btnExitClick(object sender, RoutedEventArgs e)
        {
            // Ends the whole process at once with exit code zero.
            System.Environment.Exit(0);
        }

       

        private void btnTrialClick(object sender, RoutedEventArgs e)
        {
            Close();
            activator.LaunchApplication(activationState);
        }

 

        // make the form dragable as it does not have a title bar
        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Only the two trial results change the controls; any other result leaves them as the XAML
        /// sets them.
        /// </summary>
        private void setMode() {
            if (activationState.ActivationResult == CQActivationResult.TRIALACTIVATED)
            {
                btnTrial.Visibility = Visibility.Visible;
                lblTrial.Content = "Your CallQ trial will expire on " + activationState.ExpiryDateDDMMMYYYY;
            } else if (activationState.ActivationResult == CQActivationResult.TRIALEXPIRED) {
                btnTrial.Visibility = Visibility.Hidden;
                lblTrial.Content = "Your CallQ trial has expired";

            }
        }


    }
}
