/*
 * Startup handler for the Studio build. It marks the product as Studio, keeps the process alive
 * until Shutdown is called, and passes itself to CQActivator as the launcher whose
 * LaunchApplication opens StudioMenuWindow. Any startup failure ends in a modal Exit dialog
 * followed by shutdown.
 */
using System;
using System.Windows;
using WelraRo;
using WelraRo.Activation;
using WelraRo.Dialogs;
using WelraRo.ErrorHandling;

namespace CallQStudio
{
    /// <summary>
    /// Application entry: checks the licence and then opens the Studio menu.
    /// </summary>
    public partial class App : Application, CQApplicationLauncher
    {
        private CQActivator activator;

        private void App_Startup(object sender, StartupEventArgs e)
        {
            CQGlobals.TALSALIX_PRODUCT = CQProduct.STUDIO;
            // With OnExplicitShutdown, closing dialogs or windows does not end the process, so
            // every failure path must call Shutdown itself.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            activator = new CQActivator(this);
            try
            {
                activator.CheckAndLaunchApplication();
            }
            catch (CQActivationException ex)
            {
                // This catch must come before the general Exception catch. It shows only the
                // activator's message, while other exceptions show their full text.
                ShowErrorAndExit("TalsaLix Studio Activation Exception", "An error occurred when trying to validate the TalsaLix Licence", ex.Message);
            }
            catch (Exception ex)
            {
                ShowErrorAndExit("TalsaLix Studio Exception", ex.Message, ex.ToString());
            }
        }

        public void LaunchApplication()
        {
            StudioMenuWindow menuWindow = new StudioMenuWindow(activator);
            MainWindow = menuWindow;
            menuWindow.Show();
        }

        public int GetApplicationID()
        {
            return CQActivator.STUDIO;
        }

        private void ShowErrorAndExit(string title, string heading, string message)
        {
            new CQModalDialog(new CQModalDialogConfig(null, title, heading, message, "Exit")).ShowDialog();
            Current.Shutdown();
        }
    }
}
