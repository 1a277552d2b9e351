/*
 * Guards the show operations: each public Validate method runs a fixed set of checks and throws
 * CQShowConfigurationException with one of the texts below, so a caller can show its Message to
 * the user. CheckLoaded runs first wherever it is used, because the later checks read members of
 * the show. Update needs the show folder to exist already, while create makes it or empties it,
 * leaving a folder for the save that follows. Export and copy-source checks need the saved show
 * file; the copy-target check needs both the show file and the info file.
 */
using System;
using System.IO;
using WelraRo.ErrorHandling;

namespace WelraRo
{
    /// <summary>
    /// Checks a show before it is saved, created, exported or copied.
    /// Each check throws a CQShowConfigurationException with the message the user sees.
    /// </summary>
    public class CQShowChecker
    {
        private static readonly string SHOW_NOT_LOADED_TEXT = "The show cannot be loaded. Please check the show configuration";
        private static readonly string NO_SHOW_NAME_TEXT = "The show has no name. Please enter a name for the show";
        private static readonly string INVALID_SHOW_NAME_TEXT = "The show name cannot be used as a folder name. Please choose another name";
        /// <summary>
        /// The missing folder's path is appended to this text, which is why it ends in a colon and
        /// space.
        /// </summary>
        private static readonly string SHOW_FOLDER_NOT_FOUND_TEXT = "The show folder cannot be found: ";
        private static readonly string SHOW_FILE_NOT_FOUND_TEXT = "The show has not been saved. Please save the show and try again";
        private static readonly string COPY_SOURCE_NOT_FOUND_TEXT = "The show to copy cannot be found";
        private static readonly string COPY_TARGET_NOT_SAVED_TEXT = "The copied show could not be saved";

        public void ValidateShowUpdate(CQShow show)
        {
            CheckLoaded(show);
            CheckShowName(show);
            // Unlike create, update never makes the folder; a path that no longer exists is
            // reported with the path itself.
            if (!Directory.Exists(show.PathToShowData))
            {
                throw new CQShowConfigurationException(SHOW_FOLDER_NOT_FOUND_TEXT + show.PathToShowData);
            }
        }

        // Also makes the show folder, which SaveShow needs.
        public void ValidateShowCreate(CQShow show)
        {
            CheckLoaded(show);
            CheckShowName(show);
            CreateTargetDirectory(show.PathToShowData);
        }

        public void ValidateShowExport(CQShow show)
        {
            CheckLoaded(show);
            if (!File.Exists(show.PathToShowFile))
            {
                throw new CQShowConfigurationException(SHOW_FILE_NOT_FOUND_TEXT);
            }
        }

        public void ValidateCopySourceShow(CQShow show)
        {
            CheckLoaded(show);
            if (!File.Exists(show.PathToShowFile))
            {
                throw new CQShowConfigurationException(COPY_SOURCE_NOT_FOUND_TEXT);
            }
        }

        public void ValidateCopyTargetShow(CQShow show)
        {
            // Both files must exist once the copy has been saved; either one missing gives the
            // same message.
            if (!File.Exists(show.PathToShowFile) || !File.Exists(show.PathToShowInfoFile))
            {
                throw new CQShowConfigurationException(COPY_TARGET_NOT_SAVED_TEXT);
            }
        }

        private void CheckLoaded(CQShow show)
        {
            if (show == null || show.EventsConfig == null || show.CueLightsConfig == null || show.ShowProperties == null)
            {
                throw new CQShowConfigurationException(SHOW_NOT_LOADED_TEXT);
            }
        }

        private void CheckShowName(CQShow show)
        {
            if (String.IsNullOrWhiteSpace(show.ShowName))
            {
                throw new CQShowConfigurationException(NO_SHOW_NAME_TEXT);
            }
            // Runs after the blank check: rejects any character Path.GetInvalidFileNameChars
            // lists, a backslash, or a name made only of dots, so ".." fails while "Act.1" passes.
            if (show.ShowName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || show.ShowName.Contains("\\") || show.ShowName.Trim('.').Length == 0)
            {
                throw new CQShowConfigurationException(INVALID_SHOW_NAME_TEXT);
            }
        }

        private void CreateTargetDirectory(String projectDataPath)
        {
            // An existing folder is reused but emptied of its top-level files; subfolders are not
            // touched, and a file whose delete throws is skipped and left in place.
            if (Directory.Exists(projectDataPath))
            {
                DirectoryInfo di = new DirectoryInfo(projectDataPath);

                foreach (FileInfo file in di.GetFiles())
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(projectDataPath);
                }
                catch (Exception ex)
                {
                    // Only a failure to create the folder becomes the user-facing exception, with
                    // the system's message appended.
                    throw new CQShowConfigurationException("Cannot create target show directory " + ex.Message);
                }
            }
        }
    }
}
