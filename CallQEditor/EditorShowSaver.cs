using WelraRo;
using WelraRo.Dialogs;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;


namespace CallQEditor
{
    /// <summary>
    /// Runs a show save inside a cancellable progress dialog and then reports the result in a modal
    /// dialog. After SaveShow returns, the caller reads ShowSaved and ContinueEditingAfterSave.
    /// </summary>
    class EditorShowSaver
    {
        private CQShow Show;
        private string CurrentStep;
        public bool ShowSaved;
        public bool ContinueEditingAfterSave;
        private Window OwningWindow;
        private CQModalDialogConfig showSavedDialogConfig;
        private CQModalDialogConfig cancelledDialogConfig;
        private CQModalDialogConfig errorDialogConfig;

        public EditorShowSaver(Window owningWindow)
        {
            OwningWindow = owningWindow;

            showSavedDialogConfig = new CQModalDialogConfig(owningWindow, "CallQ Studio", "Show Saved Successfully", "Do you want to continue editing this show ?", "Yes - Continue Editing", "No - Return to Menu");
            errorDialogConfig = new CQModalDialogConfig(owningWindow, "Saving Show", "Error", "", "Continue");
            cancelledDialogConfig = new CQModalDialogConfig(owningWindow, "Saving Shown", "Save Cancelled", "Show Save Has Been Cancelled", "Continue");
        }

        public void SaveShow(CQShow show)
        {
            Show = show;
            RunSave();
        }

        private void RunSave()
        {
            // Each step is followed by this pause, so a full save takes at least four seconds. It
            // takes two more when the thumbnail has changed.
            int stepSleepTime = 1000;

            CQProgressBarDialogResult result = CQProgressBarDialog.Execute(

               OwningWindow,

               "Creating Show",


               /* Define the background work as an Action. */
               new Action<BackgroundWorker, DoWorkEventArgs>((bw, we) =>
               {
                   // CurrentStep is set before each step so that, if the save fails, the error
                   // dialog heading names the step that was running.
                   CurrentStep = "Checking Show";
                   // A true result means the user cancelled, so the remaining steps are skipped.
                   // The progress values run 10, 20, 30, 40.
                   if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 10, CurrentStep, 1))
                   {
                       return;
                   }

                   CQShowChecker validator = new CQShowChecker();
                   // If validation throws, the work stops here before Show.SaveShow is called.
                   validator.ValidateShowUpdate(Show);

                   Thread.Sleep(stepSleepTime);

                   CurrentStep = "Saving Show";
                   if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 20, CurrentStep, 1))
                   {
                       return;
                   }

                   Show.SaveShow();

                   Thread.Sleep(stepSleepTime);


                   CurrentStep = "Updating Menu Entry";
                   if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 30, CurrentStep, 1))
                   {
                       return;
                   }
                   // The timestamp gives the weekday name, day, abbreviated month, year and
                   // 24-hour time, with the spacing and commas exactly as in the format string.
                   CQShowInfo showInfo = new CQShowInfo(Show.ShowName,
                                    System.Security.Principal.WindowsIdentity.GetCurrent().Name,
                                    DateTime.Now.ToString("dddd , dd MMM yyyy,HH:mm"),
                                     Show.ShowDescription);
                   showInfo.SaveShowInfo(Show.PathToShowData);

                   Thread.Sleep(stepSleepTime);

                   CurrentStep = "Generating Thumbnail";
                   if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 40, CurrentStep, 1))
                   {
                       return;
                   }

                   SaveThumbnail();

                   Thread.Sleep(stepSleepTime);

               }),

                new CQProgressBarDialogSettings("Saving Show " + Show.ShowName, true, true, false));

            // Cancellation is tested before failure, so a cancelled run never shows the error
            // dialog. ShowSaved is not set on either of these paths.
            if (result.Cancelled)
            {
                CQModalDialog saveCancelDialog = new CQModalDialog(cancelledDialogConfig);
                saveCancelDialog.ShowDialog();
                return;
            }

            if (result.OperationFailed)
            {
                // errorDialogConfig is shared between calls, so its heading and message are
                // overwritten on every failure.
                errorDialogConfig.HeadingText = CurrentStep;
                errorDialogConfig.MessageText = result.FailureMessage;
                CQModalDialog errorDialog = new CQModalDialog(errorDialogConfig);
                errorDialog.ShowDialog();
                return;
            }

            ShowSaved = true;
            CQModalDialog dlg = new CQModalDialog(showSavedDialogConfig);
            dlg.ShowDialog();

            // CloseOption is true for the second button, "No - Return to Menu". Only the first
            // button leaves editing switched on.
            ContinueEditingAfterSave = dlg.CloseOption ? false : true;
        }

        /// <summary>
        /// The thumbnail is only rebuilt when ShowProperties marks it as updated.
        /// </summary>
        private void SaveThumbnail()
        {
            /* No need to re-save the Show Thumbnail if it has not been updated */
            if (!Show.ShowProperties.ThumbnailUpdated)
            {
                return;
            }

            /* Give previous operation two seconds to clear file locks  */
            Thread.Sleep(2000);

            // File.Delete does nothing when the file is missing, so the first thumbnail save for a
            // show also works.
            System.IO.File.Delete(Show.PathToShowData + "/" + CQGlobals.ShowThumbnailFilename);
            EditorThumbnailSaver.SaveThumbnail(Show);

        }
    }
}
