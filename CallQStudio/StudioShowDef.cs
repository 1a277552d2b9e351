/*
 * Describes a CallQ Studio project found by its folder name. The show's data folder is the show
 * name under StudioProjectDataPath, and the show counts as installed and valid only while that
 * folder holds the show file. The thumbnail falls back to the Studio default icon when the folder
 * has none.
 */
using System.IO;
using WelraRo;

namespace CallQStudio
{
    /// <summary>
    /// The show definition of a CallQ Studio show: its project folder under StudioProjectDataPath.
    /// </summary>
    public class StudioShowDef : CQShowDef
    {
        /// <summary>
        /// The show name is also the install directory, so a folder named Act One gives a show
        /// named Act One with its data at StudioProjectDataPath\Act One.
        /// </summary>
        public StudioShowDef(string showName)
        {
            ShowName = showName;
            InstallDirectory = showName;
        }

        public override bool IsInstalled
        {
            get { return File.Exists(PathToShowData + "\\" + CQGlobals.ShowFilename); }
        }

        public override string PathToShowData
        {
            get { return CQGlobals.StudioProjectDataPath + "\\" + ShowName; }
        }

        public override string PathToThumbnail
        {
            get
            {
                string thumbnail = PathToShowData + "\\" + CQGlobals.ShowThumbnailFilename;
                return File.Exists(thumbnail) ? thumbnail : CQGlobals.STUDIO_DEFAULT_SHOW_ICON;
            }
        }

        public override CQShowType ShowType
        {
            get { return CQShowType.STUDIO_SHOW; }
        }

        public override bool IsValid
        {
            get { return IsInstalled; }
        }

        public override string ShowStatus
        {
            get { return "CallQ Studio Project"; }
        }

        public override string ShowSource
        {
            get { return "CallQ Studio Project"; }
        }
    }
}
