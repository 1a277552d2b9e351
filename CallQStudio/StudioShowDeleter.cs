using WelraRo;
using WelraRo.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;

namespace CallQStudio
{
    class StudioShowDeleter
    {
        private static readonly String DELETE_CONFIRM_TEXT = "If you continue, all the show configuration and cues will be permanently deleted. Are you sure you wish to continue";

        //dialog will be for a delete confirm
        private readonly CQModalDialogConfig DeleteShowConfirmDialogConfig;
        private CQModalDialogConfig errorDialogConfig;
        private StudioMenuWindow owningWindow;

        public StudioShowDeleter(StudioMenuWindow owningWindow)
        {

            this.owningWindow = owningWindow;

            // Confirmation is with a simple yes / no
            DeleteShowConfirmDialogConfig = new CQModalDialogConfig(owningWindow, "Delete Show", "Are You Sure?", DELETE_CONFIRM_TEXT, "No - Keep Show", "Yes - Delete Show");
            errorDialogConfig = new CQModalDialogConfig(owningWindow, "Delete Show", "Deletion Error", "", "Continue");
        }


        // Delete a studio project show
        public Boolean DeleteStudioShow(CQShowDef showDef, ObservableCollection<CQShowDef> showList)
        {

            CQModalDialog deleteConfirmDialog = new CQModalDialog(DeleteShowConfirmDialogConfig);
            deleteConfirmDialog.ShowDialog();

            // Check if the user wants to proceed
            if (deleteConfirmDialog.CloseOption == false)
            {
                // This will trigger if user selected No to the delete
                // This return causes the deletion to abort
                return false;
            }

            // User selected yes to the delete
            // First remove the item from the CallQStudio list of shows
            // This causes the display to automatically update
            showList.Remove(showDef);

            // Only files directly inside the show folder are removed; subfolders and the folder
            // itself stay. If the folder is missing, GetFiles throws after the list removal.
            EmptyShowDirectory(showDef);

          
            // Allow some time for the cleanup to run
            Thread.Sleep(1000);

            var postDeletionDialog = new CQModalDialog(new CQModalDialogConfig(owningWindow, "Show Deleted", null, "Show Deleted Successfully", "Continue"));

            postDeletionDialog.ShowDialog();

            return true;
        }


        private void EmptyShowDirectory(CQShowDef showDef)
        {
            CQLogger.Debug("Empty Show Directory");
            //delete the show files
            String[] fileToDelete = Directory.GetFiles(CQGlobals.StudioProjectDataPath + "\\" + showDef.ShowName);
            foreach (String filePath in fileToDelete)
            {
                //Do not delete the show thumbnail.
                if (!filePath.ToUpper().EndsWith("CQTHUMBNAIL.PNG"))
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch
                    {

                    }
                }
            }
        }

    }
}
