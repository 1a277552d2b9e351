/*
 * Collects the trainer's name in a draggable welcome window, stores it in CQGlobals.UserName and
 * passes it with the activator to a new TrainerMenuWindow. When CQGlobals.interactive is false,
 * the constructor fills in a fixed name and presses OK itself through UI Automation, so the menu
 * opens with no user input.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using WelraRo.Activation;
using WelraRo;

namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for TrainerWelcomeDialog.xaml
    /// </summary>
   public partial class TrainerWelcomeDialog : Window
    {
        /// <summary>
        /// Kept only to hand on to the menu window.
        /// </summary>
        CQActivator Activator;

        public TrainerWelcomeDialog(WelraRo.Activation.CQActivator activator)
        {
            InitializeComponent();
            Activator = activator;
            // A left-button press anywhere on the window starts DragMove, so the window can be
            // moved without a title bar.
            this.MouseLeftButtonDown +=new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);

            this.Style = (Style)this.FindResource(typeof(Window));

            btnOK.Click += new RoutedEventHandler(WelcomeWindow_btnOK);
            btnQuit.Click += new RoutedEventHandler(WelcomeWindow_btnQuit);

            Keyboard.Focus(username);
            username.Focus();

            // if interactive is false, then we are running testing. Otherwise, we are running interactively
            if (!CQGlobals.interactive)
            {
                username.Text = "CIT";
                // The Click handlers are attached before this, so invoking the peer's Invoke
                // pattern runs WelcomeWindow_btnOK as a real click would.
                ButtonAutomationPeer peer = new ButtonAutomationPeer(btnOK);
                IInvokeProvider invokeProv =
                peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                invokeProv.Invoke();
            }
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// When button btnOK is clicked, the window that will appear is the TrainerMenuWindow
        /// </summary>
        private void WelcomeWindow_btnOK(object sender, RoutedEventArgs e)
        {
            // A name of only whitespace counts as empty, and the dialog stays open showing the
            // message.
            if (username.Text.Trim().Equals(""))
            {
                LblErrorMessage.Content = "Please enter your name as it will be shown in the Show Report";
            }
            else
            {
                // The untrimmed text is stored, so spaces around the name are kept.
                string userName = username.Text;
                CQGlobals.UserName = userName;
                var menuWindow = new TrainerMenuWindow(userName, Activator);
                // The dialog closes before the menu is shown; an exception from Show is logged
                // rather than rethrown.
                Close();

                try
                {
                    menuWindow.Show();
                }
                catch (Exception ex)
                {
                    CQLogger.ApplicationException(ex);
                }
            }
        }

        private void WelcomeWindow_btnQuit(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not just this dialog.
            Application.Current.Shutdown();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void description_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {

        }

        private void CQBanner_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
