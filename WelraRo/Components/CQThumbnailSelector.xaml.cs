/*
 * Lets the user pick a thumbnail frame from a paused, muted video by stepping its position with
 * four buttons: one and thirty seconds back or forward. Opening the media sets the progress range
 * and, the first time only, an initial position. Each step is clamped to optional bounds, and a
 * message shows when the step lands exactly on a bound. ThumbnailUpdated records that a call or a
 * button changed the source or the position.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Components
{
    /// <summary>
    /// Interaction logic for CQThumbnailSelector.xaml
    /// </summary>
    public partial class CQThumbnailSelector : UserControl
    {
        public enum Mode
        {
            EDIT_SHOW_MODE,
            EDIT_EVENT_MODE
        }

        public Window OwningWindow;
        public bool ThumbnailUpdated { get; set; }
        public Mode WindowMode;

        /// <summary>
        /// Starting position in milliseconds, where -1 means a quarter of the video's length.
        /// </summary>
        public int VideoThumbnailOffset = -1;
        /// <summary>
        /// Stored time in milliseconds, where -1 means no position has been chosen yet.
        /// </summary>
        private int videoTime = -1;
        private int lowBound = -1;
        private int highBound = -1;

        public string LowThresholdMessage;
        public string HighThresholdMessage;

        private int VideoEndTime { get; set; }

        public int VideoTime
        {
            get
            {
                return videoTime;
            }
            set
            {
                videoTime = value;

                // Seeks the paused video without clamping, so callers must pass times that are
                // already bounded.
                Media.Position = TimeSpan.FromMilliseconds(value);

                TimeSpan ts = TimeSpan.FromMilliseconds(value);
                // For example, 3723000 ms gives 01:02:03, and any days are dropped from the text.
                string videoTimeHHMMSS = $"{ts.Hours:D2}:{ts.Minutes:D2}:{ts.Seconds:D2}";
                TxtVideoTime.Text = videoTimeHHMMSS;

                ProgressBar.Value = value;
            }
        }

        /// <summary>
        /// An unset lower bound means the start of the video, 0 ms.
        /// </summary>
        private int LowBound
        {
            get
            {
                if (lowBound != -1)
                {
                    return lowBound;
                }
                return 0;
            }
            set
            {
                lowBound = value;
            }
        }

        /// <summary>
        /// An unset upper bound falls back to the video's length, which stays 0 until the media has
        /// opened.
        /// </summary>
        private int HighBound
        {
            get
            {
                if (highBound != -1)
                {
                    return highBound;
                }
                return VideoEndTime;
            }
            set
            {
                highBound = value;
            }
        }

        /// <summary>
        /// Passing -1 for either value restores that bound's fallback.
        /// </summary>
        public void SetBounds(int minVal, int maxVal)
        {
            LowBound = minVal;
            HighBound = maxVal;
        }

        public string VideoTimeHHMMSS
        {
            get
            {
                TimeSpan ts = TimeSpan.FromMilliseconds(this.VideoTime);
                return $"{ts.Hours:D2}:{ts.Minutes:D2}:{ts.Seconds:D2}";
            }
        }

        public CQThumbnailSelector()
        {
            InitializeComponent();

            Media.Volume = 0;
            ThumbnailUpdated = false;

            Btn30sBack.clickAction = Btn30sBackClick;
            Btn1sBack.clickAction = Btn1sBackClick;
            Btn1sForward.clickAction = Btn1sForwardClick;
            Btn30sForward.clickAction = Btn30sForwardClick;

            // With Pause, the element loads each new source paused, so only the frame at the
            // current position is shown.
            Media.LoadedBehavior = MediaState.Pause;

            this.Media.MediaOpened += this.Media_Opened;
        }

        private void Media_Opened(object sender, RoutedEventArgs e)
        {
            Media.Volume = 0;

            // Media with no known duration, such as a stream, leaves the range and end time unset.
            if (!this.Media.NaturalDuration.HasTimeSpan)
            {
                return;
            }

            TimeSpan videoDuration = this.Media.NaturalDuration.TimeSpan;
            int videoLength = (int)(videoDuration.TotalMilliseconds);

            this.VideoEndTime = videoLength;

            ProgressBar.Minimum = 0;
            ProgressBar.Maximum = videoLength;

            if (videoTime == -1)
            {
                // A 120000 ms video with no offset starts at 30000 ms. Nothing resets videoTime,
                // so later sources keep the current position.
                this.VideoTime = (VideoThumbnailOffset != -1) ? VideoThumbnailOffset : videoLength / 4;
            }
        }

        public void UpdateVideoFileName(string videoFileName, int videoThumbnailOffSet)
        {
            // Does the same as SetVideoFileName but also marks the thumbnail as changed.
            ThumbnailUpdated = true;
            SetVideoFileName(videoFileName, videoThumbnailOffSet);
        }

        public void SetVideoFileName(string videoFileName, int videoThumbnailOffSet)
        {
            VideoThumbnailOffset = videoThumbnailOffSet;
            // Assigning the source reopens the media, which runs Media_Opened again.
            Media.Source = new Uri(videoFileName);
        }

        public string VideoFileName
        {
            set
            {
                Btn30sBack.IsEnabled = true;
                Media.Source = new Uri(value);
            }
        }

        void SetVideoTime(int videoTime)
        {
            this.VideoTime = videoTime;

            // The comparison is exact. From 10000 ms, a 30 s step back clamps to 0 and shows
            // LowThresholdMessage, while a 1 s step back to 9000 clears the message.
            if (videoTime == LowBound)
            {
                this.MessageText.Text = this.LowThresholdMessage;
            }
            else if (videoTime == HighBound)
            {
                this.MessageText.Text = this.HighThresholdMessage;
            }
            else
            {
                this.MessageText.Text = "";
            }
        }

        public void DisableButtons()
        {
            Btn1sBack.IsEnabled = false;
            Btn1sForward.IsEnabled = false;
            Btn30sBack.IsEnabled = false;
            Btn30sForward.IsEnabled = false;
        }

        public void EnableButtons()
        {
            Btn1sBack.IsEnabled = true;
            Btn1sForward.IsEnabled = true;
            Btn30sBack.IsEnabled = true;
            Btn30sForward.IsEnabled = true;
        }

        private void Btn30sBackClick()
        {
            ThumbnailUpdated = true;
            SetVideoTime(Math.Max(this.VideoTime - 30000, LowBound));
        }

        private void Btn1sBackClick()
        {
            ThumbnailUpdated = true;
            SetVideoTime(Math.Max(this.VideoTime - 1000, LowBound));
        }

        private void Btn1sForwardClick()
        {
            ThumbnailUpdated = true;
            SetVideoTime(Math.Min(this.VideoTime + 1000, HighBound));
        }

        private void Btn30sForwardClick()
        {
            ThumbnailUpdated = true;
            SetVideoTime(Math.Min(this.VideoTime + 30000, HighBound));
        }
    }
}
