/*
 * Video player control that plays one segment of a media source, bounded by start and end
 * positions in milliseconds. SetVideoSource stores the bounds before assigning the source, so
 * Media_Opened can seek to the start once the media loads. A 500 ms timer runs only while playing,
 * updates the hh:mm:ss position text and ends the show when the end position is reached; cueing
 * past the end and the natural end of the media end it too. Ending shows a modal message and
 * closes OwningWindow, which must therefore be set beforehand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WelraRo.Handlers;

namespace MelbeNix
{
    public partial class TrainerMediaViewer : UserControl
    {

        private DispatcherTimer VideoTimer;
        private int VideoStartPosition;
        private int VideoEndPosition;
        public Window OwningWindow;

        public TrainerMediaViewer()
        {
            InitializeComponent();

            mediaControlButtons.MediaViewer = this;

			VideoTimer = new DispatcherTimer();
			VideoTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
			VideoTimer.Tick += new EventHandler(VideoTimerTick);
		}

        public Int32 VideoDuration
        {
			get { return Convert.ToInt32(VideoPlayer.NaturalDuration.TimeSpan.TotalMilliseconds); }
		}

        private Int32 VideoPosition
        {
			get { return Convert.ToInt32(VideoPlayer.Position.TotalMilliseconds); }
			set { VideoPlayer.Position = TimeSpan.FromMilliseconds(value); }
        }

		public void PlayVideo()
		{
			VideoPlayer.Play();
			VideoTimer.Start();
		}

		public void PauseVideo()
		{
			VideoPlayer.Pause();
			VideoTimer.Stop();
		}

		public void StopVideo()
		{
			VideoPlayer.Pause();
			VideoTimer.Stop();
		}

		public void CueForward(Int32 seconds)
		{
			// For example, at 5000 ms with a start of 2000, CueForward(-10) gives -5000, which is
			// clamped to 2000.
			Int32 newCuePosition = VideoPosition + (seconds * 1000);

            // Clamp new cue position between start and end position

			if (newCuePosition < VideoStartPosition) newCuePosition = VideoStartPosition;

            // Cueing past the end jumps to the end position and ends the show instead of seeking
            // beyond the segment.
            if (newCuePosition > VideoEndPosition)
            {
                newCuePosition = VideoEndPosition;
			    EndOfVideo();
            }

            VideoPosition = newCuePosition;
		}

        public void SetVideoSource(Uri videoSource, Int32 startTime, Int32 endTime)
        {
            VideoStartPosition = startTime;
            VideoEndPosition = endTime;
            VideoPlayer.Source = videoSource;
            PlayVideo();
        }
		#region Media Players Events

		private void Media_Opened(object sender, RoutedEventArgs e)
        {
            VideoPosition = VideoStartPosition;

        }

		private void Media_Ended(object sender, RoutedEventArgs e)
		{
			EndOfVideo();
		}

		#endregion

		#region Video Timer Events

		private void VideoTimerTick(object sender, EventArgs e)
		{
			if (VideoPosition >= VideoEndPosition)
			{
				StopVideo();
				EndOfVideo();
            }

		    // Formats only hours, minutes and seconds, so a position of 1 h 2 min 3.7 s shows as
		    // 01:02:03.
		    txtVideoPosition.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", VideoPlayer.Position.Hours,
			    VideoPlayer.Position.Minutes, VideoPlayer.Position.Seconds);
		}

		#endregion

		private void EndOfVideo()
		{
			StopVideo();
			CQDialogHandler.showMessageBoxModal("You have reached the end of the show", OwningWindow);
			OwningWindow.Close();
		}
	}
}
