/*
 * Installs and exports show packages behind a shared progress window. A WebClient created in the
 * constructor reports download progress and completion to this object. On completion, the archive
 * at localDownloadFile is validated and then extracted into the shows data folder, and the
 * previous copy is kept as a backup until extraction succeeds. Every path ends by closing
 * progressWindow through handleDownloadComplete or HandleDownloadError, so progressWindow, show
 * and localDownloadFile must be set before a download finishes.
 */
using WelraRo.Dialogs;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Windows;

namespace WelraRo
{
    public class CQShowHandler : IDisposable
    {
        /// <summary>
        /// Shared by every handler below, and each success or error path closes it; if it is null
        /// when an event arrives, the handler throws.
        /// </summary>
        private CQShowOperationProgressWindow progressWindow;
        private WebClient webClient;

        private CQShow show;
        private string localDownloadFile;

        public CQShowHandler()
        {
            // Subscribing once here gives each instance one pair of handlers for every download
            // made through this WebClient.
            webClient = new WebClient();
            webClient.DownloadFileCompleted +=
           new AsyncCompletedEventHandler(this.DownloadFileCompleted);

            webClient.DownloadProgressChanged +=
            new DownloadProgressChangedEventHandler(this.DownloadProgressChanged);

        }

        /// <summary>
        /// Replaces the installed copy of a show with the contents of its downloaded zip, and
        /// restores the previous copy if extraction fails.
        /// </summary>
        private void UnzipShow(CQShow show) {
            // the installed show is put aside, and only deleted once the new one is in place
            string showDirectory = CQGlobals.TrainerCQShowsDataPath + "\\" + show.ShowName;
            // Clears a backup left by an earlier run, since Directory.Move throws when the
            // destination already exists.
            CQFileHandling.DeleteDirectory(showDirectory + ".old");
            if (Directory.Exists(showDirectory))
                Directory.Move(showDirectory, showDirectory + ".old");

            string zipPath = CQGlobals.TrainerDownloadPath + "\\" + show.DownloadFilename;

            try
            {
                CQLogger.Debug("Unzipping " + zipPath + " to " + CQGlobals.TrainerCQShowsDataPath, CQLogger.Downloads);
                // ExtractToDirectory throws if a target file already exists, which is why the old
                // folder is moved aside first. The archive is extracted into the shows root, so
                // its entries must begin with the show's folder name to land in showDirectory.
                ZipFile.ExtractToDirectory(zipPath, CQGlobals.TrainerCQShowsDataPath);
                CQFileHandling.DeleteDirectory(showDirectory + ".old");
            }
            catch (Exception ex) {
                CQLogger.ApplicationException(ex);
                // Undoes a partial install by dropping whatever was extracted and moving the
                // backup back. The rethrow lets DownloadFileCompleted report the error.
                CQFileHandling.DeleteDirectory(showDirectory);
                if (Directory.Exists(showDirectory + ".old"))
                    Directory.Move(showDirectory + ".old", showDirectory);
                throw;
            }
        }
        public void ExportStudioShow(CQShow show,  string filename)
        {
            /* Exports the show's studio project folder to the given zip file */
            this.show = show;
            progressWindow = new CQShowOperationProgressWindow("Exporting Show", null);
            progressWindow.Show();

            CQLogger.Debug("CQShowHandler.ExportStudioShow 1", CQLogger.Data);
            progressWindow.SetProgress("Copying Files", 10);
            
            // Both stage messages are set before any work runs, so the bar shows 50% until the zip
            // has been written.
            progressWindow.SetProgress("Creating Export File... " + filename, 50);

            try
            {
                // CreateFromDirectory throws if filename already exists or the project folder is
                // missing. Either error goes through HandleDownloadError, which closes the window
                // and shows the message.
                ZipFile.CreateFromDirectory(CQGlobals.StudioProjectDataPath + "\\" + show.ShowName, filename);
            }
            catch (Exception ex)
            {
                HandleDownloadError(ex);
                return;
            }

            progressWindow.Close();
            // Reached only when the zip was written.
            WelraRo.Handlers.CQDialogHandler.showMessageBox("Show Exported to " + filename);


        }

        // Event to track the progress
        void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Forwards the WebClient's 0 to 100 percentage straight to the bar.
            progressWindow.SetProgress("Downloading ...", e.ProgressPercentage);
        }

        //// The event that will fire when the download is complete
        private void DownloadFileCompleted(object sender,
                                          AsyncCompletedEventArgs e)
        {
            CQLogger.Debug("DownloadFileCompleted", CQLogger.Downloads);
            // A failed transfer, such as a 404, arrives here as e.Error rather than as a thrown
            // exception.
            if (e.Error != null)
            {
                CQLogger.Debug("DownloadFileCompleted error", CQLogger.Downloads);
                HandleDownloadError(e.Error);
                return;
            }

            // Validation and extraction share one catch, so an invalid archive and a failed unzip
            // both close the window and show the exception message. By then UnzipShow has already
            // put the previous copy back.
            try
            {
                // The stage values 0, 33 and 66 are fixed markers, not measured progress.
                progressWindow.SetProgress("Validating ...", 0);
                if (!ValidateZipFile())
                    throw new InvalidDataException("The downloaded show file was not found");

                progressWindow.SetProgress("Installing ...", 33);
                UnzipShow(show);
            }
            catch (Exception ex)
            {
                HandleDownloadError(ex);
                return;
            }

            progressWindow.SetProgress("Checking Show ...", 66);
            CheckDownloadedShow();


            handleDownloadComplete();
        }

        /// <summary>
        /// Ends an operation in failure by closing the progress window and then showing the
        /// exception message. A 404 response only adds a log line, and every exception gets the
        /// same message box.
        /// </summary>
        private void HandleDownloadError(Exception ex)  {
            progressWindow.Close();
            if (ex is WebException)
            {
                WebException webEx = (WebException)ex;
                if (webEx.Response is HttpWebResponse && ((HttpWebResponse)webEx.Response).StatusCode == HttpStatusCode.NotFound)
                {

                    CQLogger.Debug("DownloadFileCompleted error 404", CQLogger.Downloads);

                }
                MessageBox.Show(ex.Message, "Confirmation", MessageBoxButton.OK, MessageBoxImage.Exclamation);

            } else
            {
                MessageBox.Show(ex.Message, "Confirmation", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void handleDownloadComplete()  {
            progressWindow.Close();
            MessageBox.Show("Show installed successfully", "Confirmation", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Returns false only when the file is missing. ZipFile.OpenRead throws
        /// InvalidDataException for a file that is not a zip, and the caller's catch handles that.
        /// The entries are logged, not checked against the show.
        /// </summary>
        private bool ValidateZipFile() {
            /* Make sure the Download File is really a valid show zip file */
            CQLogger.Debug("Validate Show", CQLogger.Data);

            if (!File.Exists(localDownloadFile)) {
                CQLogger.Debug("Download file not found", CQLogger.Data);
                return false;
            }

            using (ZipArchive archive = ZipFile.OpenRead(localDownloadFile))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    CQLogger.Debug("Zip File " + entry.FullName, CQLogger.Downloads);
                }
            }
                return true;
        }

        private void CheckDownloadedShow()
        {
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
