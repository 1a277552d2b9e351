/*
 * Builds the observable list of Studio shows for a bound list to display. Refresh clears it and
 * rescans the project folder, adding one StudioShowDef for each subfolder that holds a show file.
 * Where a show info file is present, its description and last-update details fill in the entry's
 * description and running-time text.
 */
using System.Collections.ObjectModel;
using System.IO;
using WelraRo;

namespace CallQStudio
{
    /// <summary>
    /// The Studio's shows: each project folder under StudioProjectDataPath that holds a show file.
    /// </summary>
    public class StudioShowList
    {
        public ObservableCollection<CQShowDef> ShowList { get; private set; }

        public StudioShowList()
        {
            ShowList = new ObservableCollection<CQShowDef>();
        }

        public ObservableCollection<CQShowDef> ListOfShows()
        {
            return ShowList;
        }

        public void Refresh()
        {
            // ReloadHomeShows only appends, so clearing first keeps a rescan from adding each show
            // a second time.
            ShowList.Clear();
            ReloadHomeShows();
        }

        public void ReloadHomeShows()
        {
            // With no project folder yet, the list stays empty instead of the scan throwing.
            DirectoryInfo projectsDir = new DirectoryInfo(CQGlobals.StudioProjectDataPath);
            if (!projectsDir.Exists)
            {
                return;
            }

            foreach (DirectoryInfo showDir in projectsDir.GetDirectories())
            {
                StudioShowDef showDef = new StudioShowDef(showDir.Name);
                if (!showDef.IsInstalled)
                {
                    continue;
                }

                string showInfoFile = showDef.PathToShowData + "\\" + CQGlobals.ShowInfoFilename;
                if (File.Exists(showInfoFile))
                {
                    CQShowInfo showInfo = new CQShowInfo(CQXmlUtils.ReadEncodedFileAsString(showInfoFile));
                    showDef.ShowDescription = showInfo.ShowDescription ?? "";
                    // The running-time slot carries who updated the show and when; a null name or
                    // date is concatenated as empty text.
                    showDef.ShowRunningTime = "Updated by " + showInfo.ShowUpdatedBy + " " + showInfo.ShowUpdatedDate;
                }
                ShowList.Add(showDef);
            }
        }
    }
}
