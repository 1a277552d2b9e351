/*
 * Carries a show's name, updater, update date and description and converts them to and from a
 * single '#'-separated line with a fixed label and version in front. The string constructor parses
 * such a line and sets isValid, and SaveShowInfo writes the line, passed through
 * CQXmlUtils.EncodeDecodeString, to the show info file in a given directory.
 */
using System;
using System.IO;
using WelraRo.ErrorHandling;

namespace WelraRo
{
    public class CQShowInfo
    {
        /// <summary>
        /// Stays false for instances built from separate fields and for lines with fewer than five
        /// parts; only a successful parse sets it true.
        /// </summary>
        public bool isValid = false;

        public string ShowInfoLabel { get; set; }
        public string ShowInfoVersion { get; set; }
        public string ShowName { get; set; }
        public string ShowUpdatedBy { get; set; }
        public string ShowUpdatedDate { get; set; }
        public string ShowDescription { get; set; }

        public CQShowInfo(string showName, string showUpdatedBy, string showUpdatedDate, string showDescription)
        {
            ShowName = showName;
            ShowUpdatedBy = showUpdatedBy;
            ShowUpdatedDate = showUpdatedDate;
            ShowDescription = showDescription;
        }

        private string GetShowInfoString()
        {
            return "CallQShowInfo#1.0#" + ShowName + "#" + ShowUpdatedBy + "#" + ShowUpdatedDate + "#" + ShowDescription;
        }

        public CQShowInfo(string showInfoString)
        {
            // At most six parts, so any further '#' stays inside the description; a five-part line
            // such as L#V#N#U#D is still valid but leaves ShowDescription null.
            string[] items = showInfoString.Split('#', 6);
            if (items.Length < 5)
            {
                isValid = false;
                return;
            }

            int i = 0;

            foreach (string item in items)
            {
                switch (i++)
                {
                    case 0:
                        ShowInfoLabel = item;
                        break;
                    case 1:
                        ShowInfoVersion = item;
                        break;
                    case 2:
                        ShowName  = item;
                        break;
                    case 3:
                        ShowUpdatedBy = item;
                        break;
                    case 4:
                        ShowUpdatedDate = item;
                        break;
                    case 5:
                        ShowDescription = item;
                        break;

                }
            }

            isValid = true;

        }

        // Saves the CQShowInfo information to the Project Folder

        public void SaveShowInfo(string directory)
        {
            if (!System.IO.Directory.Exists(directory))
            {
                throw new CQApplicationException("Cannot find show directory: " + directory);

            }

            // The file name comes from CQGlobals.ShowInfoFilename; write failures are rethrown as
            // a CQApplicationException with the original message only.
            string filename = directory + "\\" + CQGlobals.ShowInfoFilename;

            try
            {

                CQXmlUtils.WriteStringToFile(filename, CQXmlUtils.EncodeDecodeString(GetShowInfoString()));
            }
            catch (Exception ex)
            {
                throw new CQApplicationException(ex.Message);
            }
        }
    }
}
