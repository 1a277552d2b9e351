/*
 * Checks a downloaded show archive before install and, separately, the files an installed show has
 * in its directory. ValidateShowArchiveFile scans the zip's entries once, setting a flag for each
 * required file name and counting all entries, then throws on the first rule that fails.
 * ValidateInstalledShow probes fixed paths under the show's install directory. Both report failure
 * only by throwing, with messages from the ERRMSG fields below, and return nothing on success.
 */
using WelraRo;
using WelraRo.ErrorHandling;
using System;
using System.IO;
using System.IO.Compression;

namespace MelbeNix
{
	/// <summary>
	/// Validates the contents of a CallQ Trainer Show archive file
	/// The file must contain cqshow.callq, cqshowdetails.callq, cqthumbnail.png and cqpromptcopy.pdf files and at least one .MOV or .MP4 file
	/// </summary>
	public class TrainerShowDownloadValidator
	{
		/// <summary>
		/// The file name passed in is zipped archive. This method opens the file then goes through each file and checks that all CallQ files have
		/// been found.
		/// </summary>
		/// <param name="fileName">The full physical filename of the zipped archive to be checked</param>
		/// <exception cref="CQApplicationException"></exception>
		public static void ValidateShowArchiveFile(String fileName)
		{
			// A missing file is reported before any open attempt, so the caller gets a specific
			// message rather than the generic open failure.
			if (!File.Exists(fileName))
			{
				throw new CQApplicationException(ERRMSG_FILE_NOT_FOUND);
			}
			ZipArchive archive;
			try
			{
				archive = ZipFile.OpenRead(fileName);
			}
			catch (Exception)
			{
				// Any open error, such as a file that is not a zip, is replaced by one application
				// message, and the original exception text is not passed on.
				throw new CQApplicationException(ERRMSG_FILE_CANNOT_BE_OPENED);
			}

			bool foundTrainerDetailsFile = false;
            bool foundTrainerPromptCopyFile = false;
            bool foundShowFile = false;
            bool foundMediaFile = false;
            bool foundThumbnailFile = false;
            int numberOfFiles = 0;

			foreach (ZipArchiveEntry entry in archive.Entries)
			{
				// Name is the last path segment, so a required file is matched whether it sits at
				// the archive root or in a folder.
				String entryName = entry.Name;
                // Every entry is counted, including folder entries and files that match none of
                // the checks.
                numberOfFiles++;

                if (entryName.Equals(CQGlobals.ShowFilename))				
					foundShowFile = true;				

				if (entryName.Equals(CQGlobals.ShowDetailsFilename))				
					foundTrainerDetailsFile = true;

                if (entryName.Equals(CQGlobals.ShowPromptCopyFilename))
                    foundTrainerPromptCopyFile = true;

                if (entryName.Equals(CQGlobals.ShowThumbnailFilename))
                    foundThumbnailFile = true;

                // Media detection ignores case through ToUpper, and any number of media entries
                // sets the same single flag.
                if (entryName.ToUpper().EndsWith("MOV")
                    || entry.ToString().ToUpper().EndsWith("MP4"))
                    foundMediaFile = true;
			}
			if (archive == null)
				throw new CQApplicationException(ERRMSG_FILE_CANNOT_BE_OPENED);
			
			// The entry count must lie between 5 and 7 inclusive. An archive of 4 entries fails
			// here as incomplete and one of 8 fails as unexpected data, even if all required names
			// are present, because the count checks run before the per-file checks.
			if (numberOfFiles < 5)
			{
                archive.Dispose();
				throw new CQApplicationException(ERRMSG_FILE_INCOMPLETE);
			}
			if (numberOfFiles > 7)
			{
                archive.Dispose();
				throw new CQApplicationException(ERRMSG_UNEXPECTED_DATA);
			}
			// Checks run in a fixed order and the first failure wins, so an archive missing both
			// the details and show files reports only the details file. Each path disposes the
			// archive before throwing so the file handle is released.
			if (!foundTrainerDetailsFile)
			{
                archive.Dispose();
				throw new CQApplicationException(ERRMSG_FILE_INCOMPLETE);
			}
			if (!foundShowFile)
			{
                archive.Dispose();
				throw new CQApplicationException(ERRMSG_FILE_INCOMPLETE);
			}
            if (!foundThumbnailFile)
            {
                archive.Dispose();
                throw new CQApplicationException(ERRMSG_FILE_INCOMPLETE);
            }
			// These last two checks throw a plain Exception rather than CQApplicationException.
			if (!foundMediaFile)
			{
                archive.Dispose();
				throw new Exception(ERRMSG_VIDEO_MISSING);
			}
            if (!foundTrainerPromptCopyFile)
			{
                archive.Dispose();
				throw new Exception(ERRMSG_PROMPTCOPY_MISSING);
			}
			archive.Dispose();
        }

		public static void ValidateInstalledShow(TrainerCQShowDef showDef)
		{
			// Built from TrainerCQShowsDataPath and InstallDirectory, the same root the downloader
			// extracts into.
			String showInstallDirectory = CQGlobals.TrainerCQShowsDataPath + @"\" + showDef.InstallDirectory;
			if (!Directory.Exists(showInstallDirectory))				
				throw new Exception (ERRMSG_INSTALL_DIR_NOT_CREATED);

			String showCueFile = showInstallDirectory + @"\" + CQGlobals.ShowFilename;
			if (!File.Exists(showCueFile))
				throw new Exception(ERRMSG_SHOW_CUE_FILE_NOT_FOUND);

            // The viewable prompt copy file is required only for shows flagged Has2UpPromptCopy;
            // other shows skip this check.
            if (showDef.Has2UpPromptCopy)
            {
                String showPromptCopyDispFile = showInstallDirectory + @"\" + CQGlobals.ShowPromptCopyDispFilename;
                if (!File.Exists(showPromptCopyDispFile))
                    throw new Exception(ERRMSG_SHOW_PROMPT_COPY_VIEW_FILE_NOT_FOUND);
            }

            String showPromptCopyFile = showInstallDirectory + @"\" + CQGlobals.PromptCopyFileName;
            if (!File.Exists(showPromptCopyFile))
                throw new Exception(ERRMSG_SHOW_PROMPT_COPY_NOT_FOUND);

            String showDetailFile = showInstallDirectory + @"\" + CQGlobals.ShowDetailsFilename;
			if (!File.Exists(showDetailFile))
				throw new Exception(ERRMSG_SHOW_DETAILS_FILE_NOT_FOUND);

			// VideoFileName comes from the show definition, so this passes only if the extracted
			// video has exactly that name.
			String showVideoFile = showInstallDirectory + @"\" + showDef.VideoFileName;
			if (!File.Exists(showVideoFile))
				throw new Exception(ERRMSG_SHOW_VIDEO_FILE_NOT_FOUND);
		}

		public static readonly String ERRMSG_FILE_NOT_FOUND = "Show download file not found";
        public static readonly String ERRMSG_FILE_CANNOT_BE_OPENED = "Show download file cannot be opened";
        public static readonly String ERRMSG_FILE_INCOMPLETE = "Show download file contents are incomplete";
        public static readonly String ERRMSG_UNEXPECTED_DATA = "Show download contains unexpected data";
        public static readonly String ERRMSG_VIDEO_MISSING = "Show video file missing from archive";
        public static readonly String ERRMSG_PROMPTCOPY_MISSING = "Prompt Copy file missing from archive";
		public static readonly String ERRMSG_INSTALL_DIR_NOT_CREATED = "Show directory not created";
        public static readonly String ERRMSG_SHOW_CUE_FILE_NOT_FOUND = "Show cue file not found";
        public static readonly String ERRMSG_SHOW_DETAILS_FILE_NOT_FOUND = "Show details file not found";
        public static readonly String ERRMSG_SHOW_VIDEO_FILE_NOT_FOUND = "Show video file not found";
        public static readonly String ERRMSG_SHOW_PROMPT_COPY_NOT_FOUND = "Show prompt copy file not found";
        public static readonly String ERRMSG_SHOW_PROMPT_COPY_VIEW_FILE_NOT_FOUND = "Show prompt copy viewable file not found";
    }
}
