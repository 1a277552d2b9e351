/*
 * Runs a watched show in which the show caller, not the user, calls every cue. The constructor
 * wires the cue lights, video controller and show caller to the same show and loads its video.
 * Once the caller reports ready, the video plays and the first event is handed over. From then on,
 * the video's markers drive the caller's standby, prepare and GO lines, and each completed event
 * moves eventPointer on. A marker for a STOP event pauses the video, shows the end dialog and
 * closes the window.
 */
using WelraRo;
using WelraRo.Components;
using WelraRo.Cues;
using WelraRo.Dialogs;
using WelraRo.Handlers;

namespace CallQViewer
{
    /// <summary>
    /// Drives a watched show: the video's markers are handed to the show caller's calls,
    /// and the caller is given each next event until the STOP event.
    /// </summary>
    public class ViewerController : CQVideoEventHandler
    {
        private readonly CQShow show;
        private readonly CQVideoController videoController;
        private readonly CQShowCaller showCaller;
        /// <summary>
        /// Index into show.Events of the event the caller is working on; it never moves past the
        /// last event.
        /// </summary>
        private int eventPointer;
        /// <summary>
        /// Set once the show has begun, so that media opened afterwards resumes playing.
        /// </summary>
        private bool started;

        public ViewerMainWindow MainWindow { get; private set; }

        public ViewerController(CQShow show, ViewerMainWindow mainWindow)
        {
            this.show = show;
            MainWindow = mainWindow;

            // The cue-light configuration is stored statically on CQEvent, so every event shares
            // it instead of each holding its own.
            CQEvent.CueLightsConfig = show.CueLightsConfig;
            mainWindow.CueLights.Configure(show);
            mainWindow.CueLights.SetCueLightEventHandler(new ViewerCueLightHandler(this));

            videoController = new CQVideoController(show, mainWindow.videoControl, this);
            mainWindow.videoControl.VideoController = videoController;

            showCaller = new CQShowCaller(mainWindow.CueLights, show, this);
            showCaller.VideoController = videoController;

            videoController.SetVideoSource(new System.Uri(show.PathToVideoFile));
        }

        public int VideoTime
        {
            get { return videoController.VideoPosition; }
        }

        // The caller has cleared its throat: the show begins with the opening sequence.
        public void HandleShowCallerReady()
        {
            started = true;
            videoController.PlayVideo();
            eventPointer = 0;
            // Requires the show to have at least one event.
            CQEvent startEvent = show.Events[0];
            showCaller.NotifyNextEvent(startEvent);
            // An opening event with no standbys goes straight to the prepare line.
            if (startEvent.Standbys.Count > 0)
            {
                showCaller.CallStandbys(startEvent);
            }
            else
            {
                showCaller.PrepareForGo(startEvent);
            }
        }

        public void NotifyStandbysComplete()
        {
            CQLogger.Debug("Viewer standbys complete");
        }

        // No time left to speak the prepare line: the GO is called on the cue's time.
        public void NotifyReadyForGo()
        {
            CQEvent evt = show.Events[eventPointer];
            // The GO marker is placed at the event's own scheduled time, so the GO lands on the
            // cue.
            videoController.SetNextVideoMarker(evt, CQVideoMarkerType.GOGO, evt.ScheduledTime);
        }

        public void NotifyEventComplete()
        {
            // At the last event the pointer stays where it is; the show ends through the STOP
            // marker, not here.
            if (eventPointer + 1 >= show.Events.Count)
            {
                return;
            }
            eventPointer++;
            showCaller.NotifyNextEvent(show.Events[eventPointer]);
        }

        public void HandleVideoMarkerEvent(CQVideoMarker videoMarker)
        {
            CQEvent evt = videoMarker.VideoEvent;
            if (evt == null)
            {
                return;
            }
            // A STOP event ends the show whatever the marker type is.
            if (evt.EventType == CQEventType.STOP)
            {
                EndOfShow();
                return;
            }
            switch (videoMarker.MarkerType)
            {
                case CQVideoMarkerType.CALLSTANDBYS:
                    showCaller.CallStandbys(evt);
                    break;
                case CQVideoMarkerType.GOSTART:
                    showCaller.PrepareForGo(evt);
                    break;
                case CQVideoMarkerType.GOGO:
                    showCaller.GoGo(evt);
                    break;
            }
        }

        private void EndOfShow()
        {
            videoController.PauseVideo();
            new CQModalDialog(MainWindow, "End of Show", "The show has finished", "Continue").ShowDialog();
            MainWindow.Close();
        }

        public void HandleMediaOpened()
        {
            // Before the caller is ready, nothing is played here; playing starts in
            // HandleShowCallerReady.
            if (started)
            {
                videoController.PlayVideo();
            }
        }

        public void HandleMediaEnded()
        {
            videoController.PauseVideo();
        }

        // The watched show is called by the caller: the user's own presses of the lamps are ignored.
        public void HandleGo(CueLight cueLight) { }
        public void HandleStandby(CueLight cueLight) { }

        /// <summary>
        /// Unlike HandleGo and HandleStandby, this one is forwarded: the caller is told through
        /// CueLightReady that the lamp is ready.
        /// </summary>
        public void HandleNotifyStandby(CueLight cueLight)
        {
            showCaller.CueLightReady(cueLight);
        }

        public void HandleVideoPositionEvent(int videoPosition) { }
        public void HandleVideoCued(int newVideoTime) { }
        public void HandleVideoTimerTick() { }

        public void Close()
        {
            // The caller is interrupted before it is closed, and the video is stopped before its
            // controller is closed.
            showCaller.Interrupt();
            showCaller.Close();
            videoController.StopVideo();
            videoController.Close();
        }
    }
}
