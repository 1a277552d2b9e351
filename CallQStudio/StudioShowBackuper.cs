/*
 * Backs up one studio show into a zip file. BackupStudioShow stops trial installs, asks for
 * confirmation, picks a target path and deletes an existing file the user agrees to overwrite,
 * then hands off to RunBackup. RunBackup fills the archive on a progress-bar worker with three
 * entries: the show file, the show info file and a thumbnail, each behind a cancellation check and
 * a pause. After the worker ends the archive is disposed, and a cancelled or failed run deletes
 * the partial zip before showing the matching dialog. The dialog configs are built once in the
 * constructor and reused on every call.
 */
using WelraRo;
using WelraRo.Dialogs;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows;

using Microsoft.Win32;

namespace CallQStudio
{
    class StudioShowBackuper
    {
        /// <summary>
        /// Shown before every non-trial backup; its statement that the video is left out matches
        /// RunBackup, which adds only the show, info and thumbnail files.
        /// </summary>
        private static readonly String BACKUP_CONFIRM_TEXT = "\r\n\r\nThis option will allow you to backup a show from CallQ Studio into a single show backup file.\r\n" +
            "The cues and show configuration are saved, but the show video file is not included in the backup. If you are using this backup to migrate the show to another device, the\r\n" +
                        "video will also need to be moved to the new device manually. \r\n" +
        "\r\nPress continue if you wish to proceed with the backup of the show\r\n";


        private static readonly String NOT_LICENCED_INFO_TEXT  = "This option will allow you to backup your show configuration and import into another instance of CallQ Studio. \r\n" +
            "This option is only available with fully licenced versions of CallQ Studio.\r\n";

        /// <summary>
        /// Shared by the overwrite prompt and overwriteErrorDialogConfig.
        /// </summary>
        private static readonly String BACKUP_SHOW_FILE_ALREADY_EXISTS_TEXT = "It appears this show has already been imported at some stage. Do you want to overwrite any existing configuration for thie show\r\n";

    private readonly CQModalDialogConfig backupInfoDialogConfig;
        private readonly CQModalDialogConfig notLicencedDialogConfig;
        private readonly CQModalDialogConfig cancelledDialogConfig;
        private readonly CQModalDialogConfig overwriteErrorDialogConfig;
        private readonly CQModalDialogConfig alreadyExistsDialogConfig;
        /// <summary>
        /// Its MessageText is overwritten with the failure message of each failed run just before
        /// it is shown, so the one object carries the latest error.
        /// </summary>
        private CQModalDialogConfig errorDialogConfig;

        private StudioMenuWindow owningWindow;

        // ************* Setup ****************

        public StudioShowBackuper(StudioMenuWindow owningWindow)
        {
            this.owningWindow = owningWindow;
            // Dialog config for the info/confirmation screen at the start of the process
            backupInfoDialogConfig = new CQModalDialogConfig(owningWindow, 
                                                             "Show Backup", 
                                                              "Create a backup of a show from CallQ Studio",
                                                              BACKUP_CONFIRM_TEXT, "Cancel", "Continue");

            // A null first button leaves only Back, since a trial install goes no further than
            // this dialog.
            notLicencedDialogConfig = new CQModalDialogConfig(owningWindow, 
                                                              "Show Backup", 
                                                              "Create a backup of a show from CallQ Studio",
                                                              NOT_LICENCED_INFO_TEXT, 
                                                              null,
                                                              "Back");


            alreadyExistsDialogConfig = new CQModalDialogConfig(owningWindow, 
                                                                "Backup Show", 
                                                                "Show Backup Already Exists",
                                                                 BACKUP_SHOW_FILE_ALREADY_EXISTS_TEXT, 
                                                                 "Cancel", 
                                                                 "Overwrite");

            overwriteErrorDialogConfig = new CQModalDialogConfig(owningWindow, 
                                                                "Backup Show", 
                                                                 "Overwrite Error",
                                                                  BACKUP_SHOW_FILE_ALREADY_EXISTS_TEXT, 
                                                                  "Back");

            errorDialogConfig = new CQModalDialogConfig(owningWindow, "Show Backup", "Backup Error", "", "Continue");
            cancelledDialogConfig = new CQModalDialogConfig(owningWindow, "Show Backup",
                                                                                                                       "Backup Cancelled",
                                                                                                                       "Show Backup Has Been Cancelled", "Continue");
        }

        // ************* Process ****************


        // menu option - backup the selected studio show
        public void BackupStudioShow(CQShow show)
        {
            // Check for licensing level
            if (CQGlobals.IsTrial())
            {            
                // Trial installs see only this dialog, and the method ends with no file chosen or
                // written.
                CQModalDialog licenseDialog = new CQModalDialog(notLicencedDialogConfig);

                licenseDialog.ShowDialog();
                return;
            }


            // Set off dialog informing the user about what will happen.
            // The user has two options - proceed or cancel
            CQModalDialog backupInfoDialog = new CQModalDialog(backupInfoDialogConfig);

            backupInfoDialog.ShowDialog();

            //  proceed option - select data from current project and then backup to a zip file
            // Check if the user wants to proceed
            if (backupInfoDialog.CloseOption == false)
            {
                // Anything other than Continue ends here, before a target file is chosen.
                return;
            }

            
            // Get target file
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = ".zip";
            dialog.Filter = "CallQ Show Backup (zip) |*.zip";
            dialog.Title = "Enter filename for show zip backup";
            // The system overwrite prompt is off, so an existing file goes through the app's own
            // Overwrite/Cancel dialog instead.
            dialog.OverwritePrompt = false;

            // ShowDialog returns a nullable bool; only an explicit true goes on, so closing the
            // picker writes nothing.
            if (dialog.ShowDialog() == true)
            {
                if(File.Exists(dialog.FileName))
                {
                    CQModalDialog dialogForExistingZip = new CQModalDialog(alreadyExistsDialogConfig);
                    dialogForExistingZip.ShowDialog();
                    if(!dialogForExistingZip.CloseOption)
                    {
                        return;
                    }
                    // The old file has to go first: ZipFile.Open in Create mode opens with
                    // FileMode.CreateNew and throws if the file still exists.
                    ClearZipArchive(dialog.FileName);
                }

                String destPath;
                destPath = dialog.FileName;

                //run the data backup as a progress bar type process
                RunBackup(show, destPath);
            }
        }


        private void RunBackup(CQShow show, String destFilePath)
        {
            // Pause before each of the four file steps; 4 × 2500 ms keeps a backup running ten
            // seconds or more whatever the show size.
            int sleepLength = 2500;
            // Declared outside the lambda so the caller can dispose it after Execute returns,
            // including when the worker returned early.
            ZipArchive archive = null;

            var result = CQProgressBarDialog.Execute(owningWindow, 
                                                    "Loading data", 
                                                     (BackgroundWorker bw, DoWorkEventArgs we) => {

                // A true result means cancellation was requested, so the worker returns before the
                // zip is created; the values 5, 20, 30, 40 are the progress reported at each step.
                if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 5, "Creating Show Backup", 1))
                {
                    return;
                }
                Thread.Sleep(sleepLength);
                // From here the target file exists on disk, which is why a cancelled or failed run
                // later deletes it.
                archive = CreateZip(destFilePath);

                if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 20, "Copying Show File", 1))
                {
                    return;
                }
                Thread.Sleep(sleepLength);
                // Each source file is stored under a fixed entry name from CQGlobals, so the zip
                // layout does not depend on the show's own file names.
                AddFileToZip(show.PathToShowFile, CQGlobals.ShowFilename, archive);
                
                if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 30, "Copying Show Info", 1))
                {
                    return;
                }
                Thread.Sleep(sleepLength);
                // A null info path becomes an empty string, which FileInfo rejects with an
                // exception, ending the worker with an error instead of adding an entry.
                AddFileToZip(show.PathToShowInfoFile??"", CQGlobals.ShowInfoFilename, archive);


                if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 40, "Copying Thumbnail", 1))
                {
                    return;
                }
                Thread.Sleep(sleepLength);
                string pathToThumbnail;
                // The show's own thumbnail is used when it is in its data folder; otherwise the
                // default icon is stored under the same entry name, so a completed backup always
                // has a thumbnail entry.
                if(File.Exists(show.PathToShowData + "/" + CQGlobals.ShowThumbnailFilename))
                {
                    pathToThumbnail = show.PathToShowData + "/" + CQGlobals.ShowThumbnailFilename;
                }
                else
                {
                    pathToThumbnail = CQGlobals.PATH_TO_DEFAULT_SHOW_ICON;
                }

                AddFileToZip(pathToThumbnail??"", CQGlobals.ShowThumbnailFilename, archive);

                // One last cancellation check after all entries are added and before the archive
                // is closed.
                CQProgressBarDialog.CheckForPendingCancellation(bw, we);


                // Disposing a Create-mode ZipArchive writes its central directory; without it the
                // file is not a readable zip. The later Dispose after Execute has no further
                // effect on an archive already disposed.
                archive.Dispose();

            }, new CQProgressBarDialogSettings("Archiving " + show.ShowName, true, true, false));
            // a cancelled or failed backup leaves its archive open and incomplete
            if (archive != null) archive.Dispose();

            // Check if the user clicked cancel on the dialog window

            if (result.Cancelled == true)
            {
                // Runs after the archive has been disposed, since an open handle would keep
                // Windows from deleting the file; the partial zip is removed so no incomplete
                // backup remains.
                ClearZipArchive(destFilePath);
                var cancelledDialog = new CQModalDialog(cancelledDialogConfig);
                cancelledDialog.ShowDialog();

                return;
            }

            // Check if the operation aborted due to an error
            if (result.OperationFailed == true)
            {
                // Same cleanup for a failed run, so an error at any step leaves no partial zip at
                // destFilePath.
                ClearZipArchive(destFilePath);
                // Operation failed - indicate to the user what happened via a modal dialog
                errorDialogConfig.MessageText = result.FailureMessage;
                var failureDialog = new CQModalDialog(errorDialogConfig);
                failureDialog.ShowDialog();

                return;
            }

            // Reached only when the run was neither cancelled nor failed.
            var doneDialog = new CQModalDialog(owningWindow, "Show Backup", "Show Backup Created Successfully", "Continue");

            doneDialog.ShowDialog();
        }

        private void ClearZipArchive(String zipPath)
        {
            // File.Delete raises no error for a missing file, so this also works when the worker
            // was cancelled before CreateZip ran.
            File.Delete(zipPath);
        }

        private ZipArchive CreateZip(String zipPath)
        {
            return ZipFile.Open(zipPath, ZipArchiveMode.Create);
        }

        private void AddFileToZip(String sourceFilePath, String targetPath, ZipArchive archive)
        {
            FileInfo sourceFile = new FileInfo(sourceFilePath);
            // FullName resolves a relative path against the current directory; CreateEntryFromFile
            // then copies the file's bytes into a new entry named targetPath.
            archive.CreateEntryFromFile(sourceFile.FullName, targetPath);
        }

    }
}
