using System.IO;

namespace WelraRo
{
    /// <summary>
    /// The details file that comes with a Trainer show (CQGlobals.ShowDetailsFilename),
    /// encoded like the show info: "CallQShowDetails#1.0#show name#last update".
    /// </summary>
    public class CQShowDetails
    {
        public string ShowName { get; private set; }
        public string LastUpdate { get; private set; }

        public CQShowDetails(string showName, string installDirectory)
        {
            ShowName = showName;
            LastUpdate = "Unknown";

            // The path is joined with backslashes.
            string detailsFile = CQGlobals.TrainerCQShowsDataPath + "\\" + installDirectory + "\\" + CQGlobals.ShowDetailsFilename;
            if (!File.Exists(detailsFile))
            {
                return;
            }

            string[] items = CQXmlUtils.ReadEncodedFileAsString(detailsFile).Split('#');
            // Fields 0 and 1 are not checked; with fewer than four fields the given name and
            // "Unknown" are kept.
            if (items.Length < 4)
            {
                return;
            }
            ShowName = items[2];
            LastUpdate = items[3];
        }
    }
}
