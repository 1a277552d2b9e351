/*
 * Presents the first-run choice between full activation, a trial, or quitting, and hands each path
 * to the matching activation step. The window binds to itself for its version, title and logo
 * text. It keeps the latest CQActivationState, so a refused trial can show its reason. One
 * error-dialog config is built up front and refilled for each failed trial.
 */
using WelraRo.Dialogs;
using WelraRo.ErrorHandling;
using System;
using System.Windows;
using System.Windows.Input;

namespace WelraRo.Activation
{
    /// <summary>
    /// Interaction logic for CQActivateOrTrialWindow.xaml
    /// </summary>
    public partial class CQActivateOrTrialWindow : Window
    {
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
                return "Welcome to " + CQGlobals.TALSALIX_PRODUCT_NAME;
            }
        }

        public string CallQAppLogo
        {
            get
            {
                return CQGlobals.TALSALIX_APP_LOGO;
            }
        }

        public CQActivationState CurrentActivationState { get; private set; }

        private CQActivator activator;
        CQModalDialogConfig ActivateTrialErrorDialogConfig;

        public CQActivateOrTrialWindow(CQActivator activator, CQActivationState currentActivationState)
        {
            // Set before InitializeComponent so the XAML bindings to CallQVersionNo, TitleString
            // and CallQAppLogo resolve against this window from the start.
            this.DataContext = this;

            this.InitializeComponent();
            this.activator = activator;
            this.CurrentActivationState = currentActivationState;
            this.MouseLeftButtonDown += this.MainWindow_MouseLeftButtonDown;

            // Built once and reused: btnTrialClick overwrites only its heading and message before
            // each display.
            ActivateTrialErrorDialogConfig = new CQModalDialogConfig(this, CQGlobals.TALSALIX_PRODUCT_NAME + " Trial Activation", "", "", "Back");
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnActivateClick(object sender, RoutedEventArgs e)
        {
            CQActivationWindow window = new CQActivationWindow(activator, this);
            // This window hides before the modal activation window opens, and it is passed into
            // that window. ShowDialog blocks here until that window closes.
            this.Visibility = Visibility.Hidden;
            window.ShowDialog();
        }

        private void btnExitClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void btnTrialClick(object sender, RoutedEventArgs e)
        {
            CurrentActivationState = activator.StartTrial();

            if (CurrentActivationState.ActivationResult != CQActivationResult.TRIALACTIVATED)
            {
                // Give a reason that the Trial Activation Failed. Usually this would occur when a trial
                // has already been activated on the computer.
                ActivateTrialErrorDialogConfig.HeadingText = "Cannot activate " + CQGlobals.TALSALIX_PRODUCT_NAME + " Trial";
                // DnaActivationMessage is filled only when the activation return code is positive,
                // so refusals from other codes show an empty message body.
                ActivateTrialErrorDialogConfig.MessageText = CurrentActivationState.DnaActivationMessage;
                CQModalDialog dialog = new CQModalDialog(ActivateTrialErrorDialogConfig);
                dialog.ShowDialog();
                return;
            }
            // On success this window hides and the trial status window opens non-modally with the
            // new state.
            this.Visibility = Visibility.Hidden;
            CQTrialStatusWindow window = new CQTrialStatusWindow(activator, this.CurrentActivationState);
            window.Show();
        }
    }
}
