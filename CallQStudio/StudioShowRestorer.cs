/*
 * Restores a Studio show from a zip backup. RestoreProject lets the user pick the file. Restore
 * validates it without requiring a video, asks before overwriting a project folder with the same
 * show name, and then installs it. Any of the caught exception types is shown in the error dialog
 * and ends the restore. On success, the menu's list is refreshed and the menu returns to list
 * mode.
 */
using System;
using System.IO;
using Microsoft.Win32;
using WelraRo;
using WelraRo.Dialogs;
using WelraRo.ErrorHandling;

namespace CallQStudio
{
    /// <summary>
    /// Restores a show from a backup made by StudioShowBackuper into the Studio's project folder.
    /// The menu is hidden while it runs and shown again on every path.
    /// </summary>
    public class StudioShowRestorer
    {
        private static readonly string SHOW_ALREADY_EXISTS_TEXT = "A show of this name already exists in CallQ Studio. " +
            "Do you want to overwrite it with the show from the backup?\r\n";

        private readonly StudioMenuWindow owningWindow;
        private readonly CQModalDialogConfig alreadyExistsDialogConfig;
        private readonly CQModalDialogConfig errorDialogConfig;

        public StudioShowRestorer(StudioMenuWindow owningWindow)
        {
            this.owningWindow = owningWindow;
            alreadyExistsDialogConfig = new CQModalDialogConfig(owningWindow, "Show Recovery", "Existing Show Found", SHOW_ALREADY_EXISTS_TEXT, "Cancel", "Overwrite");
            // The message text is left empty here and is filled with the exception message each
            // time an error is shown, so this one config is reused.
            errorDialogConfig = new CQModalDialogConfig(owningWindow, "Show Recovery", "Recovery Error", "", "Continue");
        }

        public void RestoreProject()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".zip";
            dlg.Filter = "CallQ Show Backup (zip)|*.zip|All files|*.*";
            dlg.Title = "Select the show backup to recover";
            // ShowDialog returns a nullable bool, and only true means a file was chosen, so
            // cancelling or closing the picker skips the restore.
            if (dlg.ShowDialog() == true)
            {
                Restore(dlg.FileName);
            }
            owningWindow.Show();
        }

        private void Restore(string backupFile)
        {
            try
            {
                // Passing false lets a backup with no video pass. The returned show info supplies
                // the name of the target folder.
                CQShowInfo showInfo = CQShowArchiveValidator.ValidateShowArchiveFile(backupFile, false);
                if (Directory.Exists(CQGlobals.StudioProjectDataPath + "\\" + showInfo.ShowName))
                {
                    CQModalDialog dialog = new CQModalDialog(alreadyExistsDialogConfig);
                    dialog.ShowDialog();
                    // Unless the dialog reports the overwrite choice through CloseOption, the
                    // restore ends here and nothing is installed.
                    if (!dialog.CloseOption) return;
                }
                InstallBackup(backupFile, showInfo);
            }
            catch (Exception ex) when (ex is CQApplicationException || ex is CQShowConfigurationException || ex is IOException || ex is InvalidDataException)
            {
                errorDialogConfig.MessageText = ex.Message;
                new CQModalDialog(errorDialogConfig).ShowDialog();
                return;
            }

            // These steps run only after a successful install, because the catch returns early.
            owningWindow.RefreshList();
            new CQModalDialog(owningWindow, "Show Recovery", "Show Recovered Successfully", "Continue").ShowDialog();
            owningWindow.ShowListMode();
        }

        // Puts the backup's files into the show's project folder, which is made (or emptied) first.
        public static void InstallBackup(string backupFile, CQShowInfo showInfo)
        {
            CQShow show = new CQShow { ShowName = showInfo.ShowName, PathToShowData = CQGlobals.StudioProjectDataPath + "\\" + showInfo.ShowName };
            new CQShowChecker().ValidateShowCreate(show);
            CQFileHandling.UnzipFile(backupFile, show.PathToShowData);
        }
    }
}
