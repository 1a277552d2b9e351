/*
 * Downloads, installs and uninstalls trainer shows, reporting progress and results to the user. A
 * download starts in DownloadTrainerShow, and the WebClient events wired in the constructor feed
 * DownloadProgressChanged and then DownloadFileCompleted. The completion handler validates the
 * zip, extracts it into the shows data folder, clears the download folder and refreshes the menu
 * list. Any failure closes the progress window and shows the exception message. The show,
 * progressWindow and localDownloadFile fields are set for each download, so a second download
 * started before the first completes would overwrite them. Uninstalling branches on the show's
 * runtime type.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Windows;
using WelraRo.Dialogs;
using WelraRo;
using WelraRo.Handlers;

namespace MelbeNix
{
    public class TrainerShowHandler : IDisposable
    {
        /// <summary>
        /// Created anew for each download and closed by HandleDownloadError or
        /// handleDownloadComplete.
        /// </summary>
        private CQShowOperationProgressWindow progressWindow;
        private WebClient webClient;
        private CQShowDef show;
        /// <summary>
        /// Full path that the current download is written to; ValidateZipFile reads it after
        /// completion.
        /// </summary>
        private String localDownloadFile;

        private Window owningWindow;

        public TrainerShowHandler(Window owningWindow)
        {
            this.owningWindow = owningWindow;

            // One WebClient is reused for every download, so its handlers are attached only here.
            this.webClient = new WebClient();
            this.webClient.DownloadFileCompleted += DownloadFileCompleted;
            this.webClient.DownloadProgressChanged += DownloadProgressChanged;
        }

        /// <summary>
        /// TrainerCQShowDef is tested before TrainerImportedShowDef; a show of any other type is
        /// ignored and no message is shown.
        /// </summary>
        public void UninstallTrainerShow(CQShowDef show)
        {
            this.show = show;
            if (show is TrainerCQShowDef)
            {
                UninstallMelbeNixShow(show);
            }
            else if (show is TrainerImportedShowDef)
            {
                UninstallImportedTrainerShow(show);
            }
        }

        private void UninstallMelbeNixShow(CQShowDef show)
        {
            // For example, an InstallDirectory of "ShowA" gives TrainerCQShowsDataPath + "\ShowA".
            String directory = CQGlobals.TrainerCQShowsDataPath + "\\" + show.InstallDirectory;

            // The contents are removed first, then the folder itself.
            CQFileHandling.EmptyDirectory(directory);
            CQFileHandling.DeleteDirectory(directory);

            CQDialogHandler.showMessageBoxModal("Show uninstalled successfully", this.owningWindow);

            // CQGlobals.MenuWindow must be a TrainerMenuWindow, because the as cast otherwise
            // gives null before RefreshList is called.
            TrainerMenuWindow mw = CQGlobals.MenuWindow as TrainerMenuWindow;
            mw.RefreshList();
        }

        private void UninstallImportedTrainerShow(CQShowDef show)
        {
            CQLogger.Debug("Uninstall imported Show", CQLogger.Data);
            // Imported shows are found by ShowName, not by InstallDirectory.
            String directory = CQGlobals.TrainerImportedShowsDataPath + "\\" + show.ShowName;

            String infoFile = directory + "\\cqshow.talsalix";

            if (File.Exists(infoFile))
            {
                CQLogger.Debug("deleting show file", CQLogger.Data);
                CQFileHandling.DeleteFile(infoFile);
            }

            TrainerMenuWindow mw = CQGlobals.MenuWindow as TrainerMenuWindow;
            mw.RefreshList();

            // This folder is emptied but not deleted, unlike in the trainer show uninstall.
            CQFileHandling.EmptyDirectory(directory);
            CQDialogHandler.showMessageBoxModal("Show uninstalled successfully", this.owningWindow);
        }

        private void UnzipImportedShow(String cqsFileName, String showName)
        {
            // The archive is extracted into a folder named after the show.
            String unzipDirectory = CQGlobals.TrainerImportedShowsDataPath + "\\" + showName;

            try
            {
                CQFileHandling.UnzipFile(cqsFileName, unzipDirectory);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller cannot tell that the
                // extraction failed.
                CQLogger.ApplicationException(ex);
            }
        }

        public void DownloadTrainerShow(TrainerCQShowDef show)
        {
            this.show = show;
            this.progressWindow = new CQShowOperationProgressWindow(show.ShowName, owningWindow);
            progressWindow.Show();
            // Closing this window, whether the user does it or the handlers below do, calls
            // ProgressWindowClosed, which cancels the download.
            progressWindow.Closed += new EventHandler(this.ProgressWindowClosed);
            progressWindow.SetProgress("Connecting", 0);

            // The file name is appended to the base URL with no separator added.
            String downloadURL = CQGlobals.TalsaLixDownloadURL + show.DownloadFileName;

            // The folder must exist before the WebClient writes the file into it.
            CQFileHandling.CreateDirectory(CQGlobals.TrainerDownloadPath);
            localDownloadFile = CQGlobals.TrainerDownloadPath + "\\" + show.DownloadFileName;

            try
            {
                // This returns at once and the outcome arrives in DownloadFileCompleted; the
                // catches only see errors raised while starting, such as a malformed URL rejected
                // by new Uri.
                webClient.DownloadFileAsync(new Uri(downloadURL), localDownloadFile);
            }
            catch (WebException exception)
            {
                HandleDownloadError(exception);
            }
            catch (Exception exception)
            {
                HandleDownloadError(exception);
            }
        }

        public void ProgressWindowClosed(object sender, EventArgs e)
        {
            webClient.CancelAsync();
        }

        private void UnzipDownloadedShow(TrainerCQShowDef show)
        {
            // Any earlier install is removed so that extraction starts from an empty location.
            String unzipDirname = CQGlobals.TrainerCQShowsDataPath + "\\" + show.InstallDirectory;
            CQFileHandling.DeleteDirectory(unzipDirname);

            UnzipShow(show);
        }

        private void UnzipShow(TrainerCQShowDef show)
        {
            String unzipDirname = CQGlobals.TrainerCQShowsDataPath + "\\" + show.InstallDirectory;
            CQFileHandling.DeleteDirectory(unzipDirname);

            String zipfileName = CQGlobals.TrainerDownloadPath + "\\" + show.DownloadFileName;

            try
            {
                // This extracts into the data folder root, so the archive's own top folder decides
                // where the files land; ExtractToDirectory fails if a file it writes already
                // exists.
                ZipFile.ExtractToDirectory(zipfileName, CQGlobals.TrainerCQShowsDataPath);
            }
            catch (Exception ex)
            {
                CQLogger.ApplicationException(ex);
                // Rethrown so that DownloadFileCompleted's catch reports it to the user.
                throw;
            }

        }

        /// <summary>
        /// Progress reporter - update the user on how the download is progressing.
        /// </summary>
        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // WebClient raises this on the context that started the download, so the window can be
            // updated directly.
            progressWindow.SetProgress("Downloading ...", e.ProgressPercentage);
        }

        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {

            // report on exception occuring during the download
            // Most common is the file not existing
            if (e.Error != null)
            {
                HandleDownloadError(e.Error);
            }
            else
            {
                // progress bar

                try
                {
                    progressWindow.SetProgress("Validating ...", 0);

                    // This is false only when the file is missing; an unreadable archive makes
                    // ZipFile.OpenRead throw, and both cases end in HandleDownloadError.
                    if (!ValidateZipFile())
                        throw new InvalidDataException("The downloaded show file was not found");

                    progressWindow.SetProgress("Installing ...", 33);

                    UnzipDownloadedShow(show as TrainerCQShowDef);
                }
                catch (Exception ex)
                {
                    HandleDownloadError(ex);
                    // Returning skips the success steps, so the download folder is not emptied and
                    // no success message is shown.
                    return;
                }

                progressWindow.SetProgress("Checking Show ...", 66);

                CheckDownloadedShow();

                handleDownloadComplete();
            }
        }

        private void HandleDownloadError(Exception ex)
        {
            // The progress window closes before the message, and the message box has no owner
            // window.
            progressWindow.Close();
            if (ex is WebException)
            {
                WebException webException = ((WebException)ex);
                if (webException.Response is HttpWebResponse)
                {
                    HttpWebResponse resp = ((HttpWebResponse)((WebException)ex).Response);
                    HttpStatusCode statusCode = resp.StatusCode;
                }
            }
            
            // for now report all errors as generic message
            MessageBoxResult result = MessageBox.Show(ex.Message, "Confirmation", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        private void handleDownloadComplete()
        {
            // Emptying the download folder removes the zip once it has been extracted.
            CQFileHandling.EmptyDirectory(CQGlobals.TrainerDownloadPath);
            progressWindow.Close();
            CQDialogHandler.showMessageBoxModal("Show installed successfully", this.owningWindow);

            TrainerMenuWindow mw = CQGlobals.MenuWindow as TrainerMenuWindow;
            mw.RefreshList();

        }

        private bool ValidateZipFile()
        {
            if (!File.Exists(localDownloadFile))
            {
                return false;
            }

            // Opening the archive checks that the file is a readable zip.
            using (ZipArchive archive = ZipFile.OpenRead(localDownloadFile))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                }
            }
            return true;
        }

        /// <summary>
        /// Checks that the correct files are in the download file and the 
        /// correct type of files. 
        /// </summary>
        private String CheckDownloadedShow()
        {
            return null;
        }

        /// <summary>
        /// Only the WebClient is released; the progress window is left as it is.
        /// </summary>
        public void Dispose()
        {
            webClient.Dispose();
        }
    }
}
