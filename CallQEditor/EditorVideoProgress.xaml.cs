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

        public void Calibrate(int firstEventTime, int lastEventTime)
        {
            ProgressIndicator.Minimum = (double)firstEventTime;
            ProgressIndicator.Maximum = (double)lastEventTime;
            ProgressIndicator.Value = (double)firstEventTime;
            TotalTime.Content = TimeToString(lastEventTime);

        }

        public void UpdateVideoPosition(int videoPosition)
        {
            ProgressIndicator.Value = (double)videoPosition;
            ProgressTime.Content = TimeToString(videoPosition);
        }

        private String TimeToString(int val)
        {
            int secs = val / TimeConstants.MILLISECONDS_IN_SECOND;
            int hh = secs / TimeConstants.SECONDS_IN_HOUR;
            int ss = secs % TimeConstants.SECONDS_IN_HOUR;
            int mm = ss / TimeConstants.SECONDS_IN_MINUTE; 
            int hh_ss = ss % TimeConstants.SECONDS_IN_MINUTE;

            return hh.ToString("D2") + ":" + mm.ToString("D2") + ":" + hh_ss.ToString("D2");

        }
    }
}
