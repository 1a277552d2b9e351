/*
 * Wraps a MediaElement so a CQVideoController can play, pause, seek and query a video in
 * milliseconds. The element's opened and ended events are passed on to that controller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WelraRo.Handlers;

namespace WelraRo.Components
{
    /// <summary>
    /// Interaction logic for CQVideoControl.xaml
    /// </summary>
    public partial class CQVideoControl : UserControl
    {
        CQVideoController videoController;

        public CQVideoControl()
        {
            InitializeComponent();
            // Manual behaviour is what lets the Play, Pause and Stop calls below drive playback,
            // and the player stays muted until media opens.
            VideoPlayer.LoadedBehavior = MediaState.Manual;
            VideoPlayer.Volume = 0;
        }

        public CQVideoController VideoController
        {
            get { return this.videoController; }
            set { this.videoController = value; }
        }

        void Media_Ended(object sender, RoutedEventArgs e)
        {
            // VideoController must be assigned before media ends or opens, or these handlers throw
            // NullReferenceException.
            videoController.MediaEnded();
        }

        void Media_Opened(object sender, RoutedEventArgs e)
        {
            videoController.MediaPlayerOpened();
            // Restores half volume only after the controller has handled the open.
            VideoPlayer.Volume = 0.5;
        }

        public void UpdateVideoPosition(TimeSpan position)
        {
            VideoPlayer.Position = position;
        }

        public void UpdateVideoPosition()
        {
        }

        public int GetVideoDuration()
        {
            // Throws when the media has no known duration. Convert rounds to the nearest
            // millisecond, with ties going to the even value.
            return Convert.ToInt32(VideoPlayer.NaturalDuration.TimeSpan.TotalMilliseconds);
        }

        public void PlayVideo()
        {
            VideoPlayer.Play();
        }

        public void PauseVideo()
        {
            VideoPlayer.Pause();
        }

        public void StopVideo()
        {
            VideoPlayer.Stop();
        }

        public void SetVolume(double value)
        {
            VideoPlayer.Volume = value;
        }

        public double GetVolume()
        {
            return VideoPlayer.Volume;
        }

        public Uri GetVideoSource()
        {
            return VideoPlayer.Source;
        }

        public void SetVideoSource(Uri videoSource)
        {
            VideoPlayer.Source = videoSource;
        }

        public TimeSpan GetTimeSpan()
        {
            return VideoPlayer.Position;
        }

        public int GetVideoPosition()
        {
            // Rounded the same way, so 1500.5 ms gives 1500 and 1501.5 ms gives 1502.
            return Convert.ToInt32(VideoPlayer.Position.TotalMilliseconds);
        }

        public void CalibrateMediaPlayer()
        {

        }

        public void Close()
        {
            // Clears the source before closing so no media stays assigned to the element.
            VideoPlayer.Source = null;
            VideoPlayer.Close();
        }

        public MediaElement MediaElement
        {
            get
            {
                return VideoPlayer;
            }
        }
    }
}
