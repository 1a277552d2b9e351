/*
 * Copies an existing show to a new name in two stages. CopyProject hides the owning menu window
 * and shows a selection window for the source and target names, then RunCopy does the work on a
 * progress dialog's background worker. The worker loads the source show, renames that in-memory
 * object to the target, validates and saves it, writes a show info record and a thumbnail, then
 * validates the result. Cancellation and failure are reported through dialog configs built in the
 * constructor, and success refreshes the global menu window's show list.
 */
using WelraRo;
using WelraRo.Dialogs;
using CallQEditor;
using System;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Security.Principal;
using System.Threading;

namespace CallQStudio
{
    public class StudioShowCopier
    {
        /// <summary>
        /// Built once per copier and reused on every run; RunCopy overwrites errorDialogConfig's
        /// message text on each failure.
        /// </summary>
        private CQModalDialogConfig alreadyExistsDialogConfig, cancelledDialogConfig, errorDialogConfig;
        private static readonly string SHOW_ALREADY_EXISTS_TEXT = @"It appears this show has already been imported at some stage. Do you want to overwrite any existing configuration for thie show
";
        /// <summary>
        /// Handed to the selection window so the user can pick the source and target show names.
        /// </summary>
        StudioShowList ShowList;
        StudioMenuWindow OwningWindow;

        /// <summary>
        /// The error config starts with an empty message, which RunCopy fills from the progress
        /// result before showing it.
        /// </summary>
        public StudioShowCopier(StudioMenuWindow owningWindow, StudioShowList showList)
        {
            this.OwningWindow = owningWindow;
            this.ShowList = showList;
            this.alreadyExistsDialogConfig = new CQModalDialogConfig(owningWindow, "Show Import", "Existing Show Configuration Found", SHOW_ALREADY_EXISTS_TEXT, "Cancel", "Continue");
            this.errorDialogConfig = new CQModalDialogConfig(owningWindow, "Show Import", "Import Error", "", "Continue");
            this.cancelledDialogConfig = new CQModalDialogConfig(owningWindow, "Show Import", "Import Cancelled", "Show Import Has Been Cancelled", "Continue");
        }

        public bool ReadyToImport;

        /// <summary>
        /// The owning window stays hidden while the selection window is open. When CloseOption is
        /// false, no copy is made and the window is shown again at once.
        /// </summary>
        public void CopyProject()
        {
            StudioShowCopyWindow dialog = new StudioShowCopyWindow(ShowList);
            OwningWindow.Hide();
            dialog.ShowDialog();
            if (!dialog.CloseOption)
            {
                OwningWindow.Show();
                return;
            }
            String sourceProjectName = dialog.SourceShowName;
            String targetProjectName = dialog.TargetShowName;
            RunCopy(sourceProjectName, targetProjectName);
            OwningWindow.Show();
        }

        private void RunCopy(String sourceProjectName, String targetProjectName)
        {
            CQShowChecker showChecker = new CQShowChecker();
            // Six pauses of this length follow the steps below, so even a quick copy keeps the
            // progress dialog open for at least six seconds.
            int sleepMillis = 1000;
            CQProgressBarDialogResult pbResult = CQProgressBarDialog.Execute(OwningWindow, "Starting Copy",
                (BackgroundWorker bw, DoWorkEventArgs we) =>
                {
                    // When the check returns true, the lambda returns at once and skips every
                    // later step, so a cancelled copy stops between steps rather than partway
                    // through one.
                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 10, "Loading source show", 1)) return;
                    CQShow sourceShow = LoadSourceShow(sourceProjectName);
                    Thread.Sleep(sleepMillis);
                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 20, "Checking source show", 1)) return;
                    showChecker.ValidateCopySourceShow(sourceShow);
                    Thread.Sleep(sleepMillis);
                    String oldPath = sourceShow.PathToShowData;
                    // The loaded source object now stands for the target show, so every later step
                    // acts on the renamed copy. oldPath is kept only for the debug log.
                    sourceShow.RenameShow(targetProjectName);
                    String newPath = sourceShow.PathToShowData;
                    CQLogger.Debug("Old Path " + oldPath + " - New Path " + newPath);
                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 10, "Creating Target Show Folder", 1)) return;
                    showChecker.ValidateShowCreate(sourceShow);
                    Thread.Sleep(sleepMillis);
                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 40, "Saving new show", 1)) return;
                    sourceShow.SaveShow();
                    Thread.Sleep(sleepMillis);
                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 60, "Generating Menu Entry", 4)) return;
                    WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                    DateTime now = DateTime.Now;
                    CQShowInfo showInfo = new CQShowInfo(targetProjectName, windowsIdentity.Name, now.ToString("dddd , dd MMM yyyy,HH:mm"), sourceShow.ShowDescription);
                    showInfo.SaveShowInfo(newPath);
                    Thread.Sleep(sleepMillis);
                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 80, "Creating Thumbnail", 1)) return;
                    EditorThumbnailSaver.SaveThumbnail(sourceShow);
                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 80, "Checking New Show", 2)) return;
                    showChecker.ValidateCopyTargetShow(sourceShow);
                    Thread.Sleep(sleepMillis);
                    // A final check, so a cancellation requested during the last step is still
                    // reported as Cancelled.
                    CQProgressBarDialog.CheckForPendingCancellation(bw, we);
                }, new CQProgressBarDialogSettings("Copying ", true, true, false));

            // Cancellation is tested before failure, so a run that was both cancelled and failed
            // shows only the cancelled dialog.
            if (pbResult.Cancelled)
            {
                CQModalDialog cancelledDialog = new CQModalDialog(cancelledDialogConfig);
                cancelledDialog.ShowDialog();
                return;
            }

            if (pbResult.OperationFailed)
            {
                // The shared error config keeps this message until the next failure replaces it.
                errorDialogConfig.MessageText = pbResult.FailureMessage;
                CQModalDialog failureDialog = new CQModalDialog(errorDialogConfig);
                failureDialog.ShowDialog();
                return;
            }
            // This needs the global menu window to be a StudioMenuWindow. Any other type makes the
            // as-cast yield null, and RefreshList then throws.
            StudioMenuWindow menuWindow = CQGlobals.MenuWindow as StudioMenuWindow;
            menuWindow.RefreshList();
            menuWindow.RefreshList();
            CQModalDialog doneDialog = new CQModalDialog(OwningWindow, "Show Copy", "Show Copied Successfully", "Continue");
            doneDialog.ShowDialog();
            OwningWindow.Show();
        }

        private CQShow LoadSourceShow(String sourceShowName)
        {
            // Builds the show definition from its name alone and wraps it in a CQShow for the copy
            // steps.
            return new CQShow(new StudioShowDef(sourceShowName));
        }
    }
}
