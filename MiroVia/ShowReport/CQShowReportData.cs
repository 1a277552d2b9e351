using System;
using System.Collections.Generic;
using WelraRo;
using WelraRo.ErrorHandling;

namespace MiroVia.ShowReport
{
    /// <summary>
    /// What a show report tells: the show, the stage manager, the times and each show stop.
    /// </summary>
    public class CQShowReportData
    {
        /// <summary>
        /// Starts with no times set and an empty stop list. Each time stays null until its setter
        /// runs.
        /// </summary>
        public CQShowReportData(CQShow show, string dsmName)
        {
            Show = show;
            DsmName = dsmName;
            ShowStops = new List<CQCueingError>();
        }

        public CQShow Show { get; private set; }
        public string DsmName { get; private set; }
        public DateTime? FohClearanceTime { get; private set; }
        public DateTime? ShowUpTime { get; private set; }
        public DateTime? ShowDownTime { get; private set; }
        public List<CQCueingError> ShowStops { get; private set; }

        /// <summary>
        /// Each time setter stamps local clock time and overwrites any earlier stamp.
        /// </summary>
        public void SetFohClearanceTime()
        {
            FohClearanceTime = DateTime.Now;
        }

        public void SetShowUpTime()
        {
            ShowUpTime = DateTime.Now;
        }

        public void SetShowDownTime()
        {
            ShowDownTime = DateTime.Now;
        }

        // A stop with the same report text as an earlier one adds to its tally.
        public void AddShowStop(CQCueingError cueError)
        {
            // Matching is exact string equality on showReportText only, so a later duplicate's
            // errorText is dropped and any Tally it carried is ignored. Example: three stops with
            // the same text leave one entry with Tally 3.
            CQCueingError earlier = ShowStops.Find(s => s.showReportText == cueError.showReportText);
            if (earlier != null)
            {
                earlier.Tally++;
                return;
            }
            cueError.Tally = 1;
            ShowStops.Add(cueError);
        }
    }
}
