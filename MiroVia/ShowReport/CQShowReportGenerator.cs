/*
 * Builds the show report as one HTML page each time HtmlString is read. The page has a heading
 * with the show name and a summary table of the stage manager, the clearance, up and down times,
 * and the number of distinct show stops. It then adds either a clean-show line or a table of the
 * stops with their tallies.
 */
using System;
using System.Net;
using System.Text;
using WelraRo.ErrorHandling;

namespace MiroVia.ShowReport
{
    /// <summary>
    /// Builds the HTML show report from CQShowReportData.
    /// </summary>
    public class CQShowReportGenerator
    {
        private readonly CQShowReportData data;

        public CQShowReportGenerator(CQShowReportData data)
        {
            this.data = data;
        }

        public string HtmlString
        {
            get
            {
                StringBuilder html = new StringBuilder();
                html.Append("<html><head><meta charset=\"utf-8\"><title>Show Report</title></head><body style=\"font-family:Arial\">");
                // Text from the show and from the user goes through Encode, so a name like Act 1
                // <Revised> appears as written instead of breaking the markup.
                html.Append("<h1>Show Report: ").Append(Encode(data.Show.ShowName)).Append("</h1>");
                html.Append("<table>");
                Row(html, "Stage Manager", Encode(data.DsmName));
                Row(html, "Front of House Clearance", Time(data.FohClearanceTime));
                Row(html, "Show Up", Time(data.ShowUpTime));
                Row(html, "Show Down", Time(data.ShowDownTime));
                // Counts entries, not occurrences: repeated stops share one entry with a tally, so
                // three identical stops count as one here.
                Row(html, "Show Stops", data.ShowStops.Count.ToString());
                html.Append("</table>");

                if (data.ShowStops.Count == 0)
                {
                    html.Append("<h2>A clean show!</h2>");
                }
                else
                {
                    html.Append("<h2>Show Stops</h2><table border=\"1\" cellpadding=\"4\" style=\"border-collapse:collapse\">");
                    html.Append("<tr><th>#</th><th>Show stop</th><th>What went wrong</th><th>Times</th></tr>");
                    // Rows are numbered from 1 in list order.
                    int stopNo = 1;
                    foreach (CQCueingError stop in data.ShowStops)
                    {
                        html.Append("<tr><td>").Append(stopNo++).Append("</td><td>").Append(Encode(stop.showReportText))
                            .Append("</td><td>").Append(Encode(stop.errorText)).Append("</td><td>").Append(stop.Tally).Append("</td></tr>");
                    }
                    html.Append("</table>");
                }
                html.Append("</body></html>");
                return html.ToString();
            }
        }

        private static void Row(StringBuilder html, string label, string value)
        {
            html.Append("<tr><td><b>").Append(label).Append("</b></td><td>").Append(value).Append("</td></tr>");
        }

        /// <summary>
        /// A time that was never recorded gives an empty cell; for example, a show never brought
        /// down has no Show Down time.
        /// </summary>
        private static string Time(DateTime? time)
        {
            // Formats as two-digit day, abbreviated month name, four-digit year and 24-hour time
            // with seconds.
            return time.HasValue ? time.Value.ToString("dd MMM yyyy HH:mm:ss") : "";
        }

        private static string Encode(string text)
        {
            // Null becomes empty text before encoding.
            return WebUtility.HtmlEncode(text ?? "");
        }
    }
}
