/*
 * Shows a recording's playback progress as a bar with elapsed and total time labels. Calibrate
 * sets the bar's range from the first and last event times, and UpdateVideoPosition then moves the
 * bar and relabels the elapsed time.
 */
using WelraRo;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CallQEditor
{
    /// <summary>
    /// Interaction logic for EditorVideoProgress.xaml
    /// </summary>
    public partial class EditorVideoProgress : UserControl
    {
        public EditorVideoProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call before UpdateVideoPosition so that positions fall in range. The total label shows
        /// lastEventTime itself, not its span from firstEventTime.
        /// </summary>
        public void Calibrate(int firstEventTime, int lastEventTime)
        {
            ProgressIndicator.Minimum = firstEventTime;
            ProgressIndicator.Maximum = lastEventTime;
            ProgressIndicator.Value = firstEventTime;
            TotalTime.Content = TimeToString(lastEventTime);

        }

        public void UpdateVideoPosition(int videoPosition)
        {
            // WPF clamps an out-of-range Value to the calibrated bounds, but the label still shows
            // the raw position.
            ProgressIndicator.Value = videoPosition;
            ProgressTime.Content = TimeToString(videoPosition);
        }

        /// <summary>
        /// Drops sub-second remainders and never wraps hours; e.g. with 1000 per second, 3725400
        /// gives "01:02:05".
        /// </summary>
        private String TimeToString(int val)
        {
            int secs = val / TimeConstants.MILLISECONDS_IN_SECOND;
            int hh = secs / TimeConstants.SECONDS_IN_HOUR;
            int secondsOfHour = secs % TimeConstants.SECONDS_IN_HOUR;
            int mm = secondsOfHour / TimeConstants.SECONDS_IN_MINUTE; 
            int secondsOfMinute = secondsOfHour % TimeConstants.SECONDS_IN_MINUTE;

            return hh.ToString("D2") + ":" + mm.ToString("D2") + ":" + secondsOfMinute.ToString("D2");

        }
    }
}
