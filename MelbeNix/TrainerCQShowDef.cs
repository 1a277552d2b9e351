/*
 * Models a trainer show stored in its own folder under CQGlobals.TrainerCQShowsDataPath, adding
 * video, thumbnail, prompt-copy and notes details to the inherited CQShowDef. Every path joins the
 * data path, InstallDirectory and a file name with backslashes. Installed state, validity and
 * status text are worked out again from the file system and flags on each read, so nothing is
 * cached.
 */
using System.IO;
using WelraRo;

namespace MelbeNix
{
    public class TrainerCQShowDef : CQShowDef
    {
        #region Properties

        public string ThumbnailName { get; set; }
        public string VideoFileName { get; set; }
        public string ShowRunningTimeString
        {
            get { return "Running Time " + ShowRunningTime; }
        }
        public int VideoFileSize { get; set; }
        public int PromptCopyFileSize { get; set; }
        public bool Has2UpPromptCopy { get; set; }
        public bool HasMoreNotes { get; set; }
        public string MoreNotes { get; set; }
        public string MoreNotesTitle { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with no extra notes, no 2-up prompt copy and not bundled; only the licence flag
        /// comes from the caller, and names and sizes stay unset until assigned.
        /// </summary>
        public TrainerCQShowDef(bool isLicenced)
        {
            HasMoreNotes = false;
            MoreNotesTitle = "";
            Has2UpPromptCopy = false;
            IsBundled = false;
            IsLicenced = isLicenced;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Only the show definition file is checked, so a folder that lacks its video still counts
        /// as installed; IsValid applies the stricter test.
        /// </summary>
        public override bool IsInstalled
        {
            get
            {
                return File.Exists(CQGlobals.TrainerCQShowsDataPath + "\\" + InstallDirectory +
                    "\\" + CQGlobals.ShowFilename);
            }
        }

        public override bool IsValid
        {
            get
            {
                // Checked first because a null InstallDirectory would join as an empty segment and
                // build paths directly under the data folder.
                if (InstallDirectory == null)
                    return false;

                // check for the files that have to be there for a functional show
                string showDefFile = CQGlobals.TrainerCQShowsDataPath + "\\" + InstallDirectory +
                    "\\" + CQGlobals.ShowFilename;
                string videoFile = CQGlobals.TrainerCQShowsDataPath + "\\" + InstallDirectory +
                    "\\" + VideoFileName;
                string pcFile = CQGlobals.TrainerCQShowsDataPath + "\\" + InstallDirectory +
                    "\\" + CQGlobals.ShowPromptCopyFilename;
                string pcDispFile = CQGlobals.TrainerCQShowsDataPath + "\\" + InstallDirectory +
                    "\\" + CQGlobals.ShowPromptCopyDispFilename;

                // The show definition, video and prompt-copy files must all exist; the first one
                // missing returns false.
                if (File.Exists(showDefFile) == false)
                    return false;
                if (File.Exists(videoFile) == false)
                    return false;
                if (File.Exists(pcFile) == false)
                    return false;

                return true;
            }
        }

        public string DownloadFileName { get; set; }

        public bool IsLicenced { get; set; }

        public bool IsBundled { get; set; }

        public override string PathToShowData { get { return CQGlobals.TrainerCQShowsDataPath + "\\" + InstallDirectory; } }

        /// <summary>
        /// Joins a fixed component image path with ThumbnailName rather than the show folder, so
        /// the thumbnail is located as a resource, not a file on disk.
        /// </summary>
        public override string PathToThumbnail { get { return "/TalsaLixResources;Component/Images/" + ThumbnailName; } }

        public override CQShowType ShowType { get { return CQShowType.TRAINER_CALLQ_SHOW; } }

        /// <summary>
        /// Bundling wins over every other state. For example, outside trial mode an unbundled,
        /// licensed, uninstalled show reads Ready To Download, reads Installed once installed, and
        /// an unlicensed, uninstalled one falls through to the purchase message.
        /// </summary>
        public override string ShowStatus
        {
            get
            {
                if (IsBundled == true)
                    return "Trial Show";

                if (CQGlobals.IsTrial())
                {
                    return "Available once CallQ has been purchased";
                }
                else
                {
                    if (IsInstalled == true)
                        return "Installed";

                    if (IsLicenced == true)
                        return "Ready To Download";
                }

                return "Available once CallQ has been purchased";
            }
        }

        public override string ShowSource
        {
            get
            {
                return "Trainer Show Status";
            }
        }

        #endregion
    }
}
