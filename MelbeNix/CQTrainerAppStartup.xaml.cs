/*
 * Startup handler for the trainer build. It sets the product to trainer, keeps the process running
 * until an explicit Shutdown, and passes itself to CQActivator as the CQApplicationLauncher.
 * LaunchApplication installs logging handlers for unhandled exceptions and then shows
 * TrainerWelcomeDialog. Activation failures and other startup failures are shown in a modal Exit
 * dialog, after which the application shuts down.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using WelraRo;
using WelraRo.Activation;
using WelraRo.Dialogs;
using WelraRo.ErrorHandling;

namespace MelbeNix
{
    /// <summary>
    /// Application entry: checks the licence and then launches the trainer.
    /// </summary>
    public partial class CQTrainerAppStartup : Application, CQApplicationLauncher
    {
        private CQActivator activator;
        private CQExceptionHandlingDialog exceptionDialog;

        private void App_Startup(object sender, StartupEventArgs e)
        {
            CQGlobals.TALSALIX_PRODUCT = CQProduct.TRAINER;
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            activator = new CQActivator(this);
            try
            {
                activator.CheckAndLaunchApplication();
            }
            catch (CQActivationException ex)
            {
                HandleActivationException(ex);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void LogUnhandledException(Exception exception, string source)
        {
            CQLogger.ApplicationException(exception);
        }

        public void LaunchApplication()
        {
            // These handlers are attached only in LaunchApplication, so they do not cover
            // exceptions raised during activation; those rely on the catches in App_Startup.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                LogUnhandledException((Exception)e.ExceptionObject, "AppDomain.CurrentDomain.UnhandledException");
            };
            DispatcherUnhandledException += (s, e) =>
            {
                LogUnhandledException(e.Exception, "Application.Current.DispatcherUnhandledException");
                // Marking the dispatcher exception as handled keeps the application running after
                // the exception is logged, instead of letting it terminate.
                e.Handled = true;
            };
            try
            {
                TrainerWelcomeDialog welcomeDialog = new TrainerWelcomeDialog(activator);
                welcomeDialog.Show();
            }
            catch (Exception ex)
            {
                CQLogger.ApplicationException(ex);
                // If the welcome dialog cannot be created or shown, the error is logged and the
                // process is stopped. Under OnExplicitShutdown it would otherwise keep running
                // with no window.
                Current.Shutdown();
            }
        }

        public int GetApplicationID()
        {
            return 1;
        }

        private void HandleActivationException(CQActivationException ex)
        {
            CQModalDialogConfig config = new CQModalDialogConfig(null, "TalsaLix Trainer Activation Exception", "An error occurred when trying to validate the TalsaLix Licence", ex.Message, "Exit");
            new CQModalDialog(config).ShowDialog();
            Current.Shutdown();
        }

        private void HandleException(Exception ex)
        {
            CQModalDialogConfig config = new CQModalDialogConfig(null, "TalsaLix Trainer Exception", ex.Message, ex.ToString(), "Exit");
            new CQModalDialog(config).ShowDialog();
            Current.Shutdown();
        }
    }
}
