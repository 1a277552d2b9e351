/*
 * Downloads a trainer show archive from the remote site, then validates, extracts and checks it
 * while reporting progress in a CQShowOperationProgressWindow. DownloadTrainerShow prepares the
 * directories and starts an asynchronous WebClient transfer. The completion event then drives the
 * chain DownloadFileCompleted, InstallDownloadedShow, UnzipDownloadedShow, CheckInstalledShow and
 * HandleDownloadComplete, each calling the next only on success. Failures go to
 * HandleInstallException, which closes the progress window and shows the error dialog. The owning
 * window is unresponsive while the progress window is open and is restored when it closes.
 */
using WelraRo;
using WelraRo.Dialogs;
using WelraRo.ErrorHandling;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using System.Windows;

namespace MelbeNix
{
	internal class TrainerShowDownloader
	{
		private static readonly String NOT_LICENCED_INFO_TEXT =
			"This option will allow you to download and then cue this show.\r\n" +
			"This option is only available with fully licenced versions of CallQ Trainer.\r\n";

		private static readonly String SHOW_ALREADY_INSTALLED_TEXT =
			"This show has is already installed, or has been downloaded previously. Do you want to overwrite any existing configuration for this show?\r\n";

		private readonly TrainerMenuWindow OwningWindow;

		//Trainer Show releated work variables
		//
		private TrainerCQShowDef showDef;
		/// <summary>
		/// One WebClient serves every download made by this instance, and its two handlers are
		/// attached once in the constructor.
		/// </summary>
		private WebClient webClient;
		private CQShowOperationProgressWindow progressWindow;
		/// <summary>
		/// Set by RunDownload and read by the completion handler and the unzip step, so it names
		/// the file of the most recent download.
		/// </summary>
		private string localDownloadFile;

		CQModalDialogConfig errorDialogConfig;
		CQModalDialogConfig notLicencedDialogConfig;
		CQModalDialogConfig alreadyInstalledDialogConfig;

		public TrainerShowDownloader(TrainerMenuWindow owningWindow)
		{
			OwningWindow = owningWindow;
			webClient = new WebClient();
			webClient.DownloadFileCompleted += DownloadFileCompleted;
			webClient.DownloadProgressChanged += DownloadProgressChanged;
			configureDialogs();
		}

		public void DownloadTrainerShow(TrainerCQShowDef showDef)
		{
			this.showDef = showDef;
			// For a show already present, the download goes ahead only if the confirmation dialog
			// returns CloseOption true; otherwise nothing is created or downloaded.
			if (showDef.IsInstalled)
			{
				CQModalDialog checkDialog = new CQModalDialog(alreadyInstalledDialogConfig);
				checkDialog.ShowDialog();
				if (!checkDialog.CloseOption) return;
			}
			
			try
			{
				// Both directories are created on demand. A failure here is rethrown as
				// CQApplicationException to the caller, before any progress window exists.
				if ( !Directory.Exists( CQGlobals.TrainerDownloadPath ) )
					Directory.CreateDirectory( CQGlobals.TrainerDownloadPath );
			}
			catch (Exception ex)
			{
				throw new CQApplicationException("Cannot create temporary download directory: " + ex.Message);
			}

			string showInstallDirectory = CQGlobals.TrainerCQShowsDataPath + @"\" + showDef.InstallDirectory;
			try
			{
				if ( !Directory.Exists( showInstallDirectory ) )
					Directory.CreateDirectory( showInstallDirectory );
			}
			catch (Exception ex)
			{
				throw new CQApplicationException("Cannot create install directory for show: " + ex.Message);
			}

			RunDownload();
		}

		private void RunDownload()
		{
			progressWindow = new CQShowOperationProgressWindow(showDef.ShowName, OwningWindow);
			progressWindow.Show();

			// Input to the menu window stays blocked until ProgressWindowClosed restores it,
			// however the progress window comes to close.
			OwningWindow.WindowResponsive = false;

			
			progressWindow.Closed += ProgressWindowClosed;
			progressWindow.SetProgress("Connecting ...", 0);

			String downloadUrl = CQGlobals.TalsaLixDownloadURL + showDef.DownloadFileName;
			localDownloadFile = CQGlobals.TrainerDownloadPath + @"\" + showDef.DownloadFileName;
			try
			{
				// DownloadFileAsync returns at once, so these catches cover only errors raised
				// while starting the transfer. Transfer failures arrive later in
				// DownloadFileCompleted as e.Error.
				webClient.DownloadFileAsync(new Uri(downloadUrl), localDownloadFile);
			}
			catch (WebException ex)
			{
				throw new CQApplicationException("Could not download show from remote site: " + ex.Message);
			}
			catch (Exception ex)
			{
				throw new CQApplicationException("Error downloading show: " + ex.Message);
			}
		}

		public void Close()
		{
			// Cancelling a running transfer makes DownloadFileCompleted fire with Cancelled set,
			// and that handler then returns without showing an error.
			webClient.CancelAsync();
			progressWindow.Close();
		}
		
		/// <summary>
		/// Called by event when user closes the window. Reset main window interactivity.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ProgressWindowClosed(object sender, EventArgs e)
		{
			OwningWindow.WindowResponsive = true;
			// When the user closes the progress window, this also cancels any running download
			// through Close.
			Close();
		}

		/// <summary>
		/// Download event captured to provide progress feedback
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			progressWindow.SetProgress("Downloading ...", e.ProgressPercentage);
		}
		
		/// <summary>
		/// Download and installation effectively terminated as a result of error condition. Display message and quit.
		/// </summary>
		/// <param name="message"></param>
		private void HandleInstallException(String message)
		{
			// The progress window is closed first, which also restores the owning window through
			// ProgressWindowClosed, before the modal error dialog is shown.
			Close();
			errorDialogConfig.MessageText = message;
			CQModalDialog msgdlg = new CQModalDialog(errorDialogConfig);
			msgdlg.ShowDialog();
		}

		/// <summary>
		/// Event triggered on download completion to validate downloaded file and initiate extraction and installation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DownloadFileCompleted(Object sender, AsyncCompletedEventArgs e )
		{
			// closing the progress window cancels the download: no error to report
			if ( e.Cancelled ) return;

			if ( e.Error != null )
			{
				CQLogger.ApplicationException( e.Error );
				HandleInstallException("Error Downloading Show Files: " + e.Error.Message );
				return;
			}

			// After the transfer, progress shows 10 while the archive is checked, 33 while it is
			// extracted and 66 afterwards. The download percentage itself runs from 0 to 100
			// before this point.
			progressWindow.SetProgress("Checking Downloaded File ...", 10);
			
			try
			{
				TrainerShowDownloadValidator.ValidateShowArchiveFile(localDownloadFile);
			}
			catch (Exception ex)
			{
				HandleInstallException("Error Checking Show Files: " + ex.Message);
				return;
			}
			
			InstallDownloadedShow();
		}

		private void InstallDownloadedShow()
		{
			// The calling thread pauses for one second before each stage's progress update.
			int SLEEP_TIME = 1000;
			Thread.Sleep(SLEEP_TIME);
			progressWindow.SetProgress("Installing ...", 33);

			// UnzipDownloadedShow reports its own failures and continues into CheckInstalledShow
			// on success, so this catch handles only exceptions that escape it.
			try
			{
				//Copy ZIP contents into place
				UnzipDownloadedShow();
			}

			catch (Exception ex)
			{
				HandleInstallException("Error Copying Show Files: " + ex.Message);
				return;
			}
				
			Thread.Sleep(SLEEP_TIME);
			progressWindow.SetProgress("Checking Show ...", 66);
		}

		private void UnzipDownloadedShow()
		{
			FileStream zipInputFileStream = null;

			try
			{
				zipInputFileStream = new FileStream(localDownloadFile, FileMode.Open);
			}

			catch (Exception ex)
			{
				HandleInstallException("Cannot access show files " + ex.Message);
				return;
			}


			// Create new stream and Read the ZIP File
			ZipArchive archive;
			try
			{
				archive = new ZipArchive(zipInputFileStream);
				_ = archive.Entries;	// reads the entry list, which throws on a damaged archive
			}
			catch (Exception ex)
			{
				zipInputFileStream.Dispose();
				HandleInstallException("Cannot open show files " + ex.Message);
				return;
			}

			// Iterate through each file in archive
			foreach (ZipArchiveEntry entry in archive.Entries)
			{
				// Folder entries, whose names end in a slash, are skipped because only files are
				// extracted.
				if (entry.FullName.EndsWith("\\") || entry.FullName.EndsWith("/"))
				{
					continue;
				}

				// Using entry.Name flattens the archive: an entry "media/show.mp4" is written as
				// show.mp4 directly in the install directory.
				String destinationPath = CQGlobals.TrainerCQShowsDataPath + @"\" + showDef.InstallDirectory + @"\" + entry.Name;

				bool file_exists_before = File.Exists(destinationPath);

				try
				{
					entry.ExtractToFile(destinationPath, true);
				}
				catch (Exception ex)
				{
					// A failed overwrite of a file that already existed is ignored and the older
					// copy stays, since ValidateInstalledShow later confirms the required files
					// exist. A failure on a new file ends the install.
					if (!file_exists_before)	//It's OK to be here if the file already exists
					{
						archive.Dispose();
						HandleInstallException("Error extracting show archive " + ex.Message);
						return;
					}
				}
			}
			archive.Dispose();
			CheckInstalledShow();
		}

		private void CheckInstalledShow()
		{
			progressWindow.SetProgress("Checking Downloaded File ...", 10);

			try
			{
				TrainerShowDownloadValidator.ValidateInstalledShow(showDef);
			}
			catch (Exception ex)
			{
				HandleInstallException("Error Checking Installed Show : " + ex.Message);
				return;
			}
			HandleDownloadComplete();
		}

		private void HandleDownloadComplete()
		{
			Close();
			// The list is refreshed through the global menu window, then the success dialog is
			// shown with OwningWindow as owner, and the menu returns to list mode once the dialog
			// is dismissed.
			TrainerMenuWindow menuWindow = CQGlobals.MenuWindow as TrainerMenuWindow;
			menuWindow.RefreshList();
			CQModalDialog completeDialog = new CQModalDialog(OwningWindow, "Show Download", "Show Downloaded Successfully", "Continue");
			completeDialog.ShowDialog();
			menuWindow.ShowListMode();
		}

		private void configureDialogs()
		{
			// The error dialog text starts empty because HandleInstallException fills MessageText
			// before each use.
			alreadyInstalledDialogConfig = new CQModalDialogConfig(OwningWindow, "Show Download", "Already Installed", SHOW_ALREADY_INSTALLED_TEXT, "Cancel", "Continue");
			errorDialogConfig = new CQModalDialogConfig(OwningWindow, "Show Download", "Download Error", "", "Continue");
			notLicencedDialogConfig = new CQModalDialogConfig(OwningWindow, "Show Import", "Importing a show into CallQ Trainer", NOT_LICENCED_INFO_TEXT, null, "Back");
		}
	}

}
