/*
 * Packages a show into a single zip archive with a .cqs extension. ExportStudioShow runs the gate
 * checks (trial licence, confirmation, video size), asks for a destination file and hands off to
 * RunExport. RunExport builds the archive on a progress dialog's background worker and adds four
 * entries in order: the show file, the show info file, a thumbnail (the show's own or a default
 * icon) and the video. The archive lives in a captured local, so either the worker or the caller
 * can dispose it. A cancelled or failed run deletes the destination file.
 */
using WelraRo;
using WelraRo.Dialogs;
using MiroVia;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace CallQStudio
{
    internal class StudioShowExporter
    {
        private readonly CQModalDialogConfig exportInfoDialogConfig;
        private readonly CQModalDialogConfig notLicencedDialogConfig;
        private readonly CQModalDialogConfig cancelledDialogConfig;
        /// <summary>
        /// Built in the constructor. errorDialogConfig's message and the large-video config's
        /// heading are rewritten each time they are used.
        /// </summary>
        private CQModalDialogConfig errorDialogConfig, LargeVideoWarningDialogConfig, UsesV2FeaturesDialogConfig;

        private static readonly string EXPORT_CONFIRM_TEXT = @"
This option will allow you to export a show from CallQ Studio into a single show package, containing the show configuration and the complete video file.
This file can the be shared with CallQ Trainer users who can import the show package and cue the show.

Press continue if you wish to proceed with the export of the show
";

        private static readonly string NOT_LICENCED_INFO_TEXT = @"This option will allow you to export and then cue a show which has been created in CallQ Studio and exported as a CallQ Show archive file.
This option is only available with fully licenced versions of CallQ Trainer.
";

        private static readonly string EXPORT_SHOW_FILE_ALREADY_EXISTS_TEXT = @"It appears this show has already been imported at some stage. Do you want to overwrite any existing configuration for thie show
";

        private StudioMenuWindow owningWindow;

        public StudioShowExporter(StudioMenuWindow owningWindow)
        {
            this.owningWindow = owningWindow;

            this.exportInfoDialogConfig = new CQModalDialogConfig(owningWindow, "Show Export", "Exporting a show from CallQ Studio", EXPORT_CONFIRM_TEXT, "Cancel", "Continue");
            this.notLicencedDialogConfig = new CQModalDialogConfig(owningWindow, "Show Export", "Exporting a show from CallQ Studio", NOT_LICENCED_INFO_TEXT, null, "Back");
            this.errorDialogConfig = new CQModalDialogConfig(owningWindow, "Show Import", "Export Error", "", "Continue");
            this.cancelledDialogConfig = new CQModalDialogConfig(owningWindow, "Show Export", "Export Cancelled", "Show Export Has Been Cancelled", "Continue");
            this.LargeVideoWarningDialogConfig = new CQModalDialogConfig(owningWindow, "Large video file", "", @"
This show uses a large video file. This may make sharing with CallQ Trainer users less manageable. You may want to consider reducing the size of the video file by compressing or using a lower resolution to make the exported show easier to share
", "Use This Video", "Cancel");
            this.UsesV2FeaturesDialogConfig = new CQModalDialogConfig(owningWindow, "Show Export", "Show Exported Successfully", @"
This show uses features which are only supported CallQ Trainer V2.7 and above. These include:
- subsecond response thresholds
This show may not play properly in versions of CallQ Trainer before V2.7.
You can download the latest versions of CallQ Trainer at trainer-downloads.example
", "Continue");
            
        }

        /// <summary>
        /// Each gate returns with nothing written: a trial build, a declined confirmation, a
        /// declined large-video warning or a cancelled save dialog.
        /// </summary>
        public void ExportStudioShow(CQShow show)
        {
            if (CQGlobals.IsTrial())
            {
                CQModalDialog notLicencedDialog = new CQModalDialog(notLicencedDialogConfig);
                notLicencedDialog.ShowDialog();
                return;
            }
            CQModalDialog exportInfoDialog = new CQModalDialog(exportInfoDialogConfig);
            exportInfoDialog.ShowDialog();
            if (!exportInfoDialog.CloseOption)
            {
                return;
            }
            if (!ValidateVideoSize(show.PathToVideoFile))
            {
                return;
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = ".cqs";
            saveFileDialog.Filter = "CallQ Shows|*.cqs";
            saveFileDialog.Title = "Enter filename for exported show archive";
            // The WPF SaveFileDialog returns a nullable bool, so comparing with true treats both
            // false and null as cancelled.
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }
            // The existing file must be removed first, because ZipFile.Open in Create mode opens
            // the file as new and throws when it already exists.
            if (File.Exists(saveFileDialog.FileName))
            {
                ClearZipArchive(saveFileDialog.FileName);
            }
            string destFilePath = saveFileDialog.FileName;
            RunExport(show, destFilePath);
        }

        /// <summary>
        /// Returns true when export should continue. FileInfo.Length throws if the video file is
        /// missing, so a show without its video cannot get past this check.
        /// </summary>
        private bool ValidateVideoSize(string fileName)
        {
            long length = new FileInfo(fileName).Length;
            CQLogger.Debug($"Length == {length}");
            if (length < CQGlobals.STUDIO_LARGE_VIDEO_WARNING_TRIGGER)
            {
                return true;
            }
            // The raw byte count becomes the dialog heading. For example, a 734003200-byte video
            // shows "734003200 bytes".
            this.LargeVideoWarningDialogConfig.HeadingText = $"{length} bytes";
            CQModalDialog largeVideoWarningDialog = new CQModalDialog(LargeVideoWarningDialogConfig);
            largeVideoWarningDialog.ShowDialog();
            // A true CloseOption here means the user chose not to continue, so the export stops.
            if (largeVideoWarningDialog.CloseOption)
            {
                CQLogger.Debug("Returning False");
                return false;
            }
            CQLogger.Debug("Returning True");
            return true;
        }

        private void RunExport(CQShow show, string destFilePath)
        {
            ZipArchive archive = null;
            // Five pauses of 2.5 seconds each mean an export takes at least 12.5 seconds.
            int sleepMillis = 2500;
            CQProgressBarDialogResult pbResult = CQProgressBarDialog.Execute(owningWindow, "Loading data",
               (BackgroundWorker bw, DoWorkEventArgs we) =>
               {
                   if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 5, "Creating Show Archive", 1)) return;
                   Thread.Sleep(sleepMillis);
                   // Assigned inside the worker, so if cancellation comes before this step the
                   // archive stays null and only the file delete runs afterwards.
                   archive = CreateZip(destFilePath);
                   if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 20, "Copying Show File", 1)) return;
                   Thread.Sleep(sleepMillis);
                   AddFileToZip(show.PathToShowFile, CQGlobals.ShowFilename, archive);
                   if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 30, "Copying Show Info", 1)) return;
                   Thread.Sleep(sleepMillis);
                   // A null path becomes an empty string, and new FileInfo("") throws
                   // ArgumentException, so a show with no info file makes the export fail.
                   AddFileToZip(show.PathToShowInfoFile ?? "", CQGlobals.ShowInfoFilename, archive);
                   if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 40, "Copying Thumbnail", 1)) return;
                   Thread.Sleep(sleepMillis);
                   string thumbnailFilePath;
                   // The show's own thumbnail is preferred. Either way it is stored under the same
                   // entry name, so an importer finds it in one place.
                   if (File.Exists(show.PathToShowData + "/" + CQGlobals.ShowThumbnailFilename))
                   {
                       thumbnailFilePath = show.PathToShowData + "/" + CQGlobals.ShowThumbnailFilename;
                   }
                   else
                   {
                       thumbnailFilePath = CQGlobals.PATH_TO_DEFAULT_SHOW_ICON;
                   }
                   AddFileToZip(thumbnailFilePath ?? "", CQGlobals.ShowThumbnailFilename, archive);
                   if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 50, "Copying Video File...", 1)) return;
                   Thread.Sleep(sleepMillis);
                   // The video keeps its own file name inside the archive rather than a fixed
                   // name.
                   AddFileToZip(show.PathToVideoFile ?? "", show.VideoFilename ?? "", archive);
                   CQProgressBarDialog.CheckForPendingCancellation(bw, we);
                   // Disposing the archive writes its central directory. Without it, the file on
                   // disk is not a readable zip.
                   archive.Dispose();
               }, new CQProgressBarDialogSettings("Exporting " + show.ShowName, true, true, false));
            // a cancelled or failed export leaves its archive open and incomplete
            if (archive != null) archive.Dispose();

            // The archive handle was released above, so the delete can remove the partial file.
            if (pbResult.Cancelled)
            {
                ClearZipArchive(destFilePath);
                CQModalDialog cancelledDialog = new CQModalDialog(cancelledDialogConfig);
                cancelledDialog.ShowDialog();
                return;
            }

            if (pbResult.OperationFailed)
            {
                ClearZipArchive(destFilePath);
                errorDialogConfig.MessageText = pbResult.FailureMessage;
                CQModalDialog failureDialog = new CQModalDialog(errorDialogConfig);
                failureDialog.ShowDialog();
                return;
            }

            // The version-warning dialog takes the place of the plain success dialog; the user
            // sees one or the other, never both.
            if (show.UsesV2Features)
            {
                CQModalDialog usesV2FeaturesDialog = new CQModalDialog(UsesV2FeaturesDialogConfig);
                usesV2FeaturesDialog.ShowDialog();
                return;
            }
            CQModalDialog doneDialog = new CQModalDialog(owningWindow, "Show Export", "Show Exported Successfully", "Continue");
            doneDialog.ShowDialog();
        }

        void ClearZipArchive(string zipPath)
        {
            // File.Delete does nothing when the file does not exist, so clearing after a
            // cancellation that came before CreateZip is harmless.
            File.Delete(zipPath);
        }

        ZipArchive CreateZip(string zipPath)
        {
            return ZipFile.Open(zipPath, ZipArchiveMode.Create);
        }

        void AddFileToZip(String sourceFilePath, String targetPath, ZipArchive archive)
        {
            // FileInfo turns a relative source path into an absolute one before the read.
            // targetPath becomes the entry name at the archive root.
            FileInfo f = new FileInfo(sourceFilePath);
            archive.CreateEntryFromFile(f.FullName, targetPath);
        }
    }
}
