/*
 * Wraps a CQVideoControl so callers can load, play, pause, seek and set volume, while an optional
 * CQTimeCodeTimer and a 300 ms DispatcherTimer are started and stopped alongside playback. On each
 * tick it refreshes the control's position and notifies the CQVideoEventHandler. If a one-shot
 * video marker is pending, it fires the marker once the position passes the marker's scheduled
 * time. Setting OperatorMode switches playback, timer and timecode together, and STOPPED also
 * drops any pending marker. Media-opened and media-ended notifications are passed through to the
 * event handler.
 */
using System;
using System.Windows.Threading;
using System.Windows;
using WelraRo.Cues;
using WelraRo.Components;
using WelraRo.Timers;

namespace WelraRo.Handlers
{
    public class CQVideoController
    {

        // Timer used to update the current video position for a (potential) Video Marker event
        private DispatcherTimer VideoControlTimer;
        /// <summary>
        /// At most one marker is pending. Setting one replaces the previous one; it is cleared when
        /// it fires, on STOPPED, or by ClearNextVideoMarker.
        /// </summary>
        private CQVideoMarker NextVideoMarker;
        private CQVideoEventHandler videoEventHandler;
        private CQVideoControl videoControl;
        /// <summary>
        /// Null when built with the three-argument constructor. Every timecode helper checks for
        /// null, so the controller works without a timecode.
        /// </summary>
        private CQTimeCodeTimer timeCode;

        public int VideoDuration { get { return videoControl.GetVideoDuration(); } }
        /// <summary>
        /// Same as the four-argument constructor without a timecode. The DispatcherTimer is created
        /// stopped, so nothing ticks until play or a mode change starts it.
        /// </summary>
        public CQVideoController(CQShow show, CQVideoControl videoControl, CQVideoEventHandler videoEventHandler)
        {
            this.videoEventHandler = videoEventHandler;
            this.videoControl = videoControl;

            VideoControlTimer = new System.Windows.Threading.DispatcherTimer();
            // Markers are detected only at this interval. A marker at 10000 ms fires on the first
            // tick that reads a later position, which can be up to about 300 ms past it.
            VideoControlTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            VideoControlTimer.Tick += new EventHandler(VideoControlTimerTick);

            timeCode = null;
        }

        public CQVideoController(CQShow show, CQVideoControl videoControl, CQVideoEventHandler videoEventHandler, CQTimeCodeTimer timeCode)
        {
            this.videoEventHandler = videoEventHandler;
            this.videoControl = videoControl;

            VideoControlTimer = new System.Windows.Threading.DispatcherTimer();
            VideoControlTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            VideoControlTimer.Tick += new EventHandler(VideoControlTimerTick);

            this.timeCode = timeCode;
        }

        public Uri GetVideoSource()
        {
            return videoControl.GetVideoSource();
        }
        public void SetVideoSource(Uri videoSource)
        {
            // videoSource must not be null, because Equals is called on it. A new source also
            // starts playback, but the tick timer and timecode are not started here.
            if (videoSource.Equals(videoControl.GetVideoSource()))
            {
                // the source is already loaded, so there is nothing to do
                return;
            }
            videoControl.SetVideoSource(videoSource);
            videoControl.PlayVideo();
        }

        public CQOperatorMode OperatorMode
        {
            set
            {
                // RECORDING starts only the tick timer; the video is not played and the timecode
                // is not started. Any mode not listed changes nothing.
                switch (value)
                {
                    case CQOperatorMode.RECORDING:
                        StartTimer();
                        break;
                    case CQOperatorMode.PLAYBACK:
                        videoControl.PlayVideo();
                        StartTimeCode();
                        StartTimer();
                        break;
                    case CQOperatorMode.PAUSED_PLAYBACK:
                        videoControl.PauseVideo();
                        StopTimeCode();
                        StopTimer();
                        break;
                    case CQOperatorMode.PAUSED_RECORD:
                        videoControl.PauseVideo();
                        StopTimeCode();
                        StopTimer();
                        break;
                    case CQOperatorMode.STOPPED:
                        videoControl.PauseVideo();
                        StopTimeCode();
                        StopTimer();
                        ClearNextVideoMarker();
                        break;
                }
            }
        }



        private void StopTimeCode()
        {
            if (timeCode != null)
                timeCode.Stop();
        }

        private void StartTimeCode()
        {
            if (timeCode != null)
                timeCode.Start();
        }


        private void UpdateTimeCode()
        {
            if (timeCode != null)
                timeCode.Update();
        }

        public void PauseVideo()
        {
            videoControl.PauseVideo();
            StopTimer();
            StopTimeCode();
        }

        public void StopVideo()
        {
            videoControl.StopVideo();
            StopTimer();
            StopTimeCode();
        }

        public void PlayVideo()
        {
            videoControl.PlayVideo();
            StartTimer();
            StartTimeCode();
        }

        public void MediaEnded()
        {
            videoEventHandler.HandleMediaEnded();
        }

        public void MediaPlayerOpened()
        {
            // The player is paused, and the timer and timecode stopped, before calibration runs
            // and before the handler hears that the media opened.
            this.PauseVideo();
            videoControl.CalibrateMediaPlayer();
            videoEventHandler.HandleMediaOpened();
        }

        public void SetVolume(double value)
        {
            videoControl.SetVolume(value);
        }


        private void StartTimer()
        {
            VideoControlTimer.Start();
        }

        private void StopTimer()
        {
            VideoControlTimer.Stop();
        }

        public void SetNextVideoMarker(CQEvent evt, CQVideoMarkerType markerType, int scheduledTime)
        {
            NextVideoMarker = new CQVideoMarker(scheduledTime, evt, markerType);
        }

        public void ClearNextVideoMarker()
        {
            NextVideoMarker = null;
        }

        private void VideoControlTimerTick(object sender, EventArgs e)
        {
            // Each tick first refreshes the control's position, then runs the handler's per-tick
            // work, then checks the marker.
            videoControl.UpdateVideoPosition();
            videoEventHandler.HandleVideoTimerTick();

            if (NextVideoMarker == null)
                return;

            // The comparison is strict. A marker scheduled at 5000 ms fires only once the position
            // reads at least 5001 ms.
            if (this.GetVideoPosition() > NextVideoMarker.ScheduledTime)
            {
                CQVideoMarker videoMarker = this.NextVideoMarker;
                // The field is cleared before the handler runs. The same marker can never fire
                // twice, and a new marker the handler sets through SetNextVideoMarker is not
                // wiped.
                this.NextVideoMarker = null;
                // raise the event for the VideoMarker therefore updating the pending cue for the operator
                // and causing the sequence to advance 
                videoEventHandler.HandleVideoMarkerEvent(videoMarker);
            }
        }

        /// <summary>
        /// A negative seconds value rewinds. The result, in milliseconds, is clamped to the range 0
        /// to VideoDuration. Example: at 4000 ms, seconds -10 gives -6000, which becomes 0. With a
        /// 60000 ms duration, at 55000 ms, seconds +10 gives 65000, which becomes 60000. The setter
        /// below also updates the timecode before the handler is told the new position.
        /// </summary>
        public void btnForwardClick(int seconds)
        {
            int p = this.GetVideoPosition() + seconds * 1000;
            if (p < 0)
                p = 0;
            if (p > this.VideoDuration)
                p = this.VideoDuration;

            this.VideoPosition = p;
            videoEventHandler.HandleVideoCued(p);
        }

        /// <summary>
        /// Returns 0 when there is no video control, as the VideoPosition getter does.
        /// </summary>
        public int GetVideoPosition()
        {
            if (videoControl == null)
                return 0;
            else
                return videoControl.GetVideoPosition();
        }

        /// <summary>
        /// Does the same as the VideoPosition setter; value is in milliseconds.
        /// </summary>
        public void SetVideoPosition(int value)
        {
            if (videoControl == null)
                return;
            videoControl.UpdateVideoPosition(TimeSpan.FromMilliseconds(value));
            // update the timecode
            UpdateTimeCode();
        }

        /// <summary>
        /// Reads and writes in milliseconds. Setting it moves the player and then refreshes the
        /// timecode.
        /// </summary>
        public int VideoPosition
        {
            get
            {
                if (videoControl == null)
                    return 0;
                else
                    return videoControl.GetVideoPosition();
            }
            set
            {
                if (videoControl == null)
                    return;
                // update the videoPosition
                videoControl.UpdateVideoPosition(TimeSpan.FromMilliseconds(value));
                // update the timecode
                UpdateTimeCode();
            }
        }
        public TimeSpan VideoTimeSpan
        {
            get
            {
                if (videoControl == null)
                    return TimeSpan.Zero;
                else
                    return videoControl.GetTimeSpan();
            }
        }
        /// <summary>
        /// Stops only the timecode and the tick timer. The video itself is not paused, and any
        /// pending marker stays set.
        /// </summary>
        public void Close()
        {
            StopTimeCode();
            StopTimer();
        }
    }
}
