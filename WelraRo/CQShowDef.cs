/*
 * Abstract entry describing a show in a show list: subclasses decide where its data and thumbnail
 * live and report its type, validity, status and source, while the base class stores name,
 * description, running time and install directory. CQShow's list constructor takes the name,
 * description, data path and type from it.
 */
using System;
using System.Linq;
using WelraRo.ErrorHandling;

namespace WelraRo
{
    public abstract class CQShowDef 
    {
        public CQShowDef()
        {
            
        }
        public CQShowDef(String showName, String runningTime)
        {
            this.ShowName = showName;
            this.ShowRunningTime = runningTime;
        }

        public abstract bool IsInstalled {get;}
       
        public string ShowName { get; set; }

        public abstract string  PathToShowData {get;}

        public abstract string PathToThumbnail { get;}

        public string Thumbnail
        {
            get
            {
                return PathToThumbnail;
            }
        }

        public string ShowDescription { get; set; }

        public string ShowRunningTime { get; set; }

        /// <summary>
        /// Always empty; the running time text itself is kept in ShowRunningTime.
        /// </summary>
        public string ShowRunningTimeString
        {
            get
            {
                return "";
            }
        }

        public string InstallDirectory { get; set; }

        public string ShowTypeString
        {
            get
            {
                // Maps each of the three show types to a fixed display label; any other value
                // gives an empty string.
                switch (ShowType)
                {
                    case CQShowType.TRAINER_CALLQ_SHOW:
                        return "Included with CallQ Trainer";
                    case CQShowType.TRAINER_IMPORTED_SHOW: 
                        return "Imported from CallQ Studio";

                    case CQShowType.STUDIO_SHOW:
                        return "CallQ Studio Project";

                }

                return "";

            }
        }

        public abstract CQShowType  ShowType {get;}

        public abstract bool   IsValid {get;}

        public abstract string ShowStatus { get;} 

        public abstract string ShowSource { get;}
    }
}
