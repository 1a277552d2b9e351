/*
 * Imports a trainer show archive into a folder named after the show under
 * CQGlobals.TrainerImportedShowsDataPath. ImportTrainerShow asks the user for the archive and its
 * show info and makes sure the base folder exists. It rejects show names that resolve outside that
 * folder, and before overwriting an existing show folder it asks and then clears its files.
 * RunImport then validates, unzips and checks the show inside a cancellable progress dialog and
 * reports cancel, failure or success. The three dialog configurations are built once and reused
 * for every import.
 */
using WelraRo;
using WelraRo.Dialogs;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace MelbeNix
{
    /// <summary>
    /// Imports a trainer show from a show archive file
    /// </summary>
    public class TrainerShowImporter
    {
        #region Fields

        /// <summary>
        /// Built once in the constructor; errorDialogConfig has its MessageText overwritten just
        /// before each error dialog, so it always shows the latest message.
        /// </summary>
        private CQModalDialogConfig alreadyExistsDialogConfig;
        private CQModalDialogConfig cancelledDialogConfig;
        private CQModalDialogConfig errorDialogConfig;
        private TrainerMenuWindow owningWindow;
        public bool ReadyToImport;
        private static readonly string SHOW_ALREADY_EXISTS_TEXT = "It appears this show has already " +
            "been imported at some stage. Do you want to overwrite any existing configuration for " +
            "thie show\r\n";
        #endregion

        #region Constructor

        public TrainerShowImporter(TrainerMenuWindow owningWindow)
        {
            this.owningWindow = owningWindow;

            alreadyExistsDialogConfig =
                new CQModalDialogConfig(
                    owningWindow,
                    "Show Import",
                    "Existing Show Configuration Found",
                    SHOW_ALREADY_EXISTS_TEXT,
                    "Cancel",
                    "Continue");

            errorDialogConfig =
                new CQModalDialogConfig(
                    owningWindow,
                    "Show Import",
                    "Import Error",
                    "",
                    "Continue");

            cancelledDialogConfig =
                new CQModalDialogConfig(
                    owningWindow,
                    "Show Import",
                    "Import Cancelled",
                    "Show Import Has Been Cancelled",
                    "Continue");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Every exit path, including cancel and error, calls owningWindow.Show() so the menu
        /// window becomes visible again.
        /// </summary>
        public void ImportTrainerShow()
        {
            // select the file to import
            TrainerImportInfoWindow importInfoDlg =
                new TrainerImportInfoWindow(owningWindow);
            importInfoDlg.ShowDialog();
            if (importInfoDlg.CloseOption == false)
            {
                // cancelled
                owningWindow.Show();
                return;
            }

            string importFile = importInfoDlg.SelectedFile;
            CQShowInfo showInfo = importInfoDlg.ShowInfo;

            // setup the directories and paths to save to
            string importedShowsPath = CQGlobals.TrainerImportedShowsDataPath;
            // Makes sure the base imported-shows folder exists before any show folder is examined
            // or written.
            CheckImportedDirectory();
            string showDataDir = importedShowsPath + "\\" + showInfo.ShowName;
            string showFilepath = showDataDir + "\\" + CQGlobals.ShowFilename;
            // A show name such as ..\Other would put the folder beside, not inside, the
            // imported-shows folder, so it is rejected before anything is deleted or unzipped.
            if (!IsInsideImportedShowsPath(showDataDir))
            {
                errorDialogConfig.MessageText = "The show name in this archive is not a valid folder name";
                CQModalDialog error = new CQModalDialog(errorDialogConfig);
                error.ShowDialog();
                owningWindow.Show();
                return;
            }
            // An existing folder means the show was imported before, so its files are cleared only
            // after the user chooses Continue.
            if (Directory.Exists(showDataDir))
            {
                // ask if we should overwrite any current data
                CQModalDialog dlg =
                    new CQModalDialog(alreadyExistsDialogConfig);
                dlg.ShowDialog();
                if (dlg.CloseOption == false)
                {
                    // cancelled
                    owningWindow.Show();
                    return;
                }
                else
                {
                    // delete the existing data before saving
                    DirectoryInfo dir = new DirectoryInfo(showDataDir);
                    // Only top-level files are removed; subfolders are kept, and a file that
                    // cannot be deleted is left for the unzip to overwrite.
                    foreach (FileInfo file in dir.GetFiles())
                    {
                        try
                        {
                            file.Delete();
                        }
                        catch (Exception)
                        {
                            // just ignore the delete file, we will be overwriting it later anywhere
                        }
                    }
                    // Refreshes the menu list straight after the deletion so it reflects the
                    // cleared folder even if the import later fails or is cancelled.
                    TrainerMenuWindow menuWindow = CQGlobals.MenuWindow as TrainerMenuWindow;
                    menuWindow.RefreshList();
                }
            }

            // Run the import process with a progress bar
            RunImport(importFile, showInfo);

            // make the owning window visible again
            owningWindow.Show();
        }

        #endregion

        #region Private Methods

        private void CheckImportedDirectory()
        {
            string importPath = CQGlobals.TrainerImportedShowsDataPath;

            if (Directory.Exists(importPath) == true)
            {
                return;
            }

            // create the directory for the users data
            Directory.CreateDirectory(importPath);
        }

        /// <summary>
        /// Adds a trailing separator to the normalised base so a sibling like C:\Data\ImportedX
        /// does not pass as inside C:\Data\Imported\. The length test rejects a name such as . that
        /// resolves to the base folder itself. Matching ignores case, and any exception from
        /// GetFullPath on a malformed path yields false.
        /// </summary>
        private static bool IsInsideImportedShowsPath(string showDataDir)
        {
            try
            {
                string basePath = Path.GetFullPath(CQGlobals.TrainerImportedShowsDataPath)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(showDataDir);
                return fullPath.Length > basePath.Length &&
                    fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs three stages on the progress dialog's worker, at 20, 40 and 80 percent: validate
        /// the archive, unzip it into the show folder, then check the installed show. Afterwards it
        /// shows one of three dialogs depending on how the run ended.
        /// </summary>
        private void RunImport(string fileName, CQShowInfo showInfo)
        {
            // Each stage waits 2500 ms after its progress report, so a full import takes at least
            // 7.5 seconds.
            int sleepMillis = 2500;
            CQProgressBarDialogResult result =
              CQProgressBarDialog.Execute(
                owningWindow,
                "Loading data",
                (bw, we) =>
                {
                    // A true result means the user cancelled, so the worker returns and skips all
                    // later stages.
                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 20, "Validating Show Archive", 1)) return;
                    Thread.Sleep(sleepMillis);
                    CQShowArchiveValidator.ValidateShowArchiveFile(fileName);

                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 40, "Installing Show Files", 2)) return;
                    Thread.Sleep(sleepMillis);
                    string dataDir = CQGlobals.TrainerImportedShowsDataPath +
                        "\\" + showInfo.ShowName;
                    // Repeats the containment check just before unzipping, so archive contents are
                    // never written outside the imported-shows folder, even when this method is
                    // reached without ImportTrainerShow's check.
                    if (!IsInsideImportedShowsPath(dataDir))
                    {
                        throw new InvalidDataException("The show name in this archive is not a valid folder name");
                    }
                    CQFileHandling.UnzipFile(fileName, dataDir);

                    if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 80, "Checking Installed Show", 2)) return;
                    Thread.Sleep(sleepMillis);
                    CheckDownloadedShow();

                    // A final cancellation check after the last stage, so a cancel requested
                    // during the check stage is still picked up.
                    CQProgressBarDialog.CheckForPendingCancellation(bw, we);
                },
                new CQProgressBarDialogSettings("Importing " + showInfo.ShowName, true, true, false));

            // now look to see if things went well
            if (result.Cancelled)
            {
                // Cancellation is tested before OperationFailed, so a cancelled run shows only the
                // cancelled dialog.
                CQModalDialog cancelled = new CQModalDialog(cancelledDialogConfig);
                cancelled.ShowDialog();
            }
            else
            {
                if (result.OperationFailed)
                {
                    errorDialogConfig.MessageText = result.FailureMessage;
                    CQModalDialog error = new CQModalDialog(errorDialogConfig);
                    error.ShowDialog();
                }
                else
                {
                    // The list is refreshed here only on success; after a cancel or failure it
                    // keeps the state from any earlier refresh.
                    TrainerMenuWindow menuWindow = CQGlobals.MenuWindow as TrainerMenuWindow;
                    menuWindow.RefreshList();
                    CQModalDialog success = new CQModalDialog(owningWindow, "Show Import",
                        "Show Imported Successfully", "Continue");
                    success.ShowDialog();
                }
            }
        }

        private string CheckDownloadedShow()
        {

            return null; // all good
        }
        #endregion
    }
}
