/*
 * Asks for confirmation and then deletes a show's files. It uses one of two prebuilt confirmation
 * configs, depending on whether the show is imported or a built-in TrainerCQShowDef. After
 * deleting, it asks the owning window to refresh its list, shows a completion dialog and returns
 * the window to list mode. The show and its folder are held in fields between UninstallShow and
 * the deletion step.
 */
using System.IO;
using WelraRo;
using WelraRo.Dialogs;
using WelraRo.ErrorHandling;

namespace MelbeNix
{
    /// <summary>
    /// Removes an installed or imported show from the device after confirmation.
    /// </summary>
    internal class TrainerShowUninstaller
    {
        private TrainerMenuWindow owningWindow;
        private CQShowDef showDef;
        private string targetDir;
        private CQModalDialogConfig uninstallImportedConfirmDialogConfig;
        private CQModalDialogConfig uninstallTalsaLixConfirmDialogConfig;

        public TrainerShowUninstaller(TrainerMenuWindow owningWindow)
        {
            this.owningWindow = owningWindow;
            uninstallImportedConfirmDialogConfig = new CQModalDialogConfig(owningWindow, "Uninstall Show", null, UNINSTALL_IMPORTED_CONFIRM_TEXT, "Cancel", "Continue");
            uninstallTalsaLixConfirmDialogConfig = new CQModalDialogConfig(owningWindow, "Uninstall Show", null, UNINSTALL_TALSALIX_CONFIRM_TEXT, "Cancel", "Continue");
        }

        public void UninstallShow(CQShowDef showDef)
        {
            this.showDef = showDef;
            CQModalDialog confirmDialog = null;
            if (showDef is TrainerImportedShowDef)
            {
                confirmDialog = new CQModalDialog(uninstallImportedConfirmDialogConfig);
            }
            // The two type checks are independent, so a show matching both types gets the second
            // config. Any other CQShowDef type throws before a dialog appears.
            if (showDef is TrainerCQShowDef)
            {
                confirmDialog = new CQModalDialog(uninstallTalsaLixConfirmDialogConfig);
            }
            if (confirmDialog == null)
            {
                throw new CQApplicationException("Cannot uninstall this show");
            }

            targetDir = showDef.PathToShowData ?? "";
            confirmDialog.ShowDialog();
            // Deletion, the refresh and the completion dialog happen only when the dialog's
            // CloseOption is true.
            if (!confirmDialog.CloseOption)
            {
                return;
            }

            emptyShowDirectory();
            owningWindow.RefreshList();
            CQModalDialog doneDialog = new CQModalDialog(owningWindow, "Uninstall Show", showDef.ShowName + " has been uninstalled", "Continue");
            doneDialog.ShowDialog();
            owningWindow.ShowListMode();
        }

        private void emptyShowDirectory()
        {
            // Deletes only files directly in the folder; subfolders and the folder itself stay.
            // Any file whose name ends with CQTHUMBNAIL.PNG, in any letter case, is kept. A file
            // that fails to delete is skipped without notice, so the remaining files are still
            // attempted.
            string[] files = Directory.GetFiles(targetDir);
            foreach (string file in files)
            {
                if (!file.ToUpper().EndsWith("CQTHUMBNAIL.PNG"))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private static readonly string UNINSTALL_TALSALIX_CONFIRM_TEXT = "This option will completely remove this show from your device. \r\nTo reinstall the show you will need to download again.\r\nPress continue if you wish to remove this show\r\n";
        private static readonly string UNINSTALL_IMPORTED_CONFIRM_TEXT = "This option will completely remove this imported show from your device. \r\nTo reinstall the show you will need to reimport it.\r\nPress continue if you wish to remove this show\r\n";
    }
}
