/*
 * Runs one performance of a show. It reacts to video markers, cue light standby and go presses,
 * keyboard keys and volume changes, and moves CueingMode between STARTING, CUEING, STANDING_DOWN,
 * LIMBO, STANDING_BY, FINISHING and FINISHED. CuePointer and CurrentEvent track the operators'
 * place in Show.Events. Each completed event advances them and arms a late marker on the video,
 * and if that marker fires while the cue is still incomplete, the cue counts as missed. Each error
 * goes into the show report. It then either pauses the show behind the cueing error dialog, whose
 * restart data returns through RestartShow, or only updates the error count.
 */
using WelraRo;
using WelraRo.Cues;
using WelraRo.Components;
using WelraRo.ErrorHandling;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Threading;
using WelraRo.Handlers;
using WelraRo.Dialogs;
using WelraRo.Timers;
using System.Windows.Input;

namespace MiroVia
{
    public class PlayerController : CQVideoEventHandler, CQKeyboardEventHandler, CQVolumeControlHandler, CQCueLightEventHandler
    {
        /// <summary>
        /// Both dialog configs are built by ConfigureDialogs inside the constructor, before any
        /// dialog can be shown.
        /// </summary>
        private CQModalDialogConfig FohClearanceDialogConfig;
        private CQModalDialogConfig EndOfShowDialogConfig;

        /// <summary>
        /// Collects the FoH, up and down times and every show stop, and feeds the report window at
        /// the end.
        /// </summary>
        protected readonly ShowReport.CQShowReportData ShowReportData;

        //Components
        protected readonly PlayerMainWindow MainWindow;
        public CQShow Show { get; set; }
        public CQClock Clock
        {
            get { return MainWindow.clockDisplay; }
        }
        public CQTimer Timer
        {
            get { return MainWindow.timerDisplay; }
        }
        public CQTimeCodeTimer TimeCode
        {
            get { return MainWindow.timeCodeDisplay; }
        }
        public CueLightPanel CueLights
        {
            get { return MainWindow.CueLights; }
        }

        private CQVolumeControls VolumeControls
        {
            get { return MainWindow.volumeControls; }
        }

        /// <summary>
        /// Turns raw key events into CQKey values. It is reset on every restart so half-pressed
        /// keys do not carry over.
        /// </summary>
        protected CQIntKeyboardHandler KeyboardHandler;
        /// <summary>
        /// Incremented for every non-null error passed to HandleOperatorError, whichever way that
        /// error is routed.
        /// </summary>
        protected int TotalCueingErrors;
        // The One Stop Window When the Operators Make A Mistake
        protected readonly PlayerCueingErrorDialog cueingErrorDialog;

        protected CQVideoController videoController;
        /// <summary>
        /// One-shot timer: SetCueComplete starts it when the START event is only partly done, and
        /// the Tick handler stops it straight away.
        /// </summary>
        protected readonly DispatcherTimer fohTimer;
        /// <summary>
        /// Interval in milliseconds.
        /// </summary>
        public const int FOH_TIMER_DELAY = 500;
        protected PlayerCueValidationHandler cueValidationHandler;
        public PlayerCheckpointHandler CheckpointHandler;
        protected CQCueingMode cueingMode;
        /// <summary>
        /// Set only when a valid standby arrives in LIMBO under CueWithShowStops, and copied into
        /// each error snapshot for the checkpoint handler.
        /// </summary>
        protected int CheckpointStandbyTime;
        protected CQAudience audience;
        public CQVideoController VideoController
        {
            get { return videoController; }
            set { videoController = value; }
        }
        /// <summary>
        /// The setter seeks the video through SetVideoPosition rather than storing a value.
        /// </summary>
        public int VideoPosition
        {
            get { return videoController.VideoPosition; }
            set { VideoController.SetVideoPosition(value); }
        }

        public PlayerCueValidationHandler CueValidationHandler
        {
            get { return cueValidationHandler; }
            set { cueValidationHandler = value; }
        }
        public CQCueingMode CueingMode
        {
            get { return cueingMode; }
            set { cueingMode = value; }
        }
        /// <summary>
        /// The same teardown as ShutDown, without stopping the clock, timer and time code displays.
        /// </summary>
        public void HandleWindowClosing()
        {
            SystemEvents.PowerModeChanged -= OnPowerChange;
            Audience.Stop();
            videoController.Close();
        }

        /// <summary>
        /// Order matters here. MainWindow must be assigned before ConfigureDialogs, because both
        /// configs take it as owner. The cue lights must be configured before the validation
        /// handler is built around them. The video source is set last, once every handler that
        /// video events may reach exists.
        /// </summary>
        public PlayerController(CQShow show, PlayerMainWindow mainWindow, string dsmName)
        {
            Show = show;
            show.LogDebug();
            MainWindow = mainWindow;
            ConfigureDialogs();
            MainWindow.PlayerController = this;

            // Set Global Thresholds
            CQGlobals.CURRENT_SHOW_EARLY_THRESHOLD = show.CalculatedEarlyThreshold;
            // These are global, so they apply to every reader of CQGlobals, not only this
            // controller.
            CQGlobals.CURRENT_SHOW_LATE_THRESHOLD = show.CalculatedLateThreshold;

            // Static: every CQEvent shares this configuration.
            CQEvent.CueLightsConfig = show.CueLightsConfig;
            CueLights.Configure(show.CueLightsConfig);
            CueValidationHandler = new PlayerCueValidationHandler(CueLights);
            CueLights.SetCueLightEventHandler(this);
            CheckpointHandler = new PlayerCheckpointHandler(show);

            VolumeControls.SetVolumeControlsHandler(this);
            VolumeControls.ConfigureChannelLabels("FoH", "Stage", "Operators");
            VolumeControls.ConfigureInitialLevels(CQGlobals.INITIAL_FOH_VOLUME, CQGlobals.INITIAL_STAGE_VOLUME, CQGlobals.INITIAL_OPERATORS_VOLUME);
            KeyboardHandler = new CQIntKeyboardHandler(); 

            // Removed again in ShutDown and HandleWindowClosing.
            SystemEvents.PowerModeChanged += OnPowerChange;
            Audience = new CQAudience();
            ShowReportData = new ShowReport.CQShowReportData(show,dsmName);

            fohTimer = new DispatcherTimer();
            fohTimer.Interval = new TimeSpan(0, 0, 0, 0, FOH_TIMER_DELAY);
            fohTimer.Tick += FohTimer_Tick;

            // A single dialog instance is reused for every show-stopping error.
            cueingErrorDialog = new PlayerCueingErrorDialog(MainWindow, this);

            // With time code, the video controller is given the time code display, and the display
            // is shown and initialised against that controller; otherwise the display is hidden.
            if (show.UseTimeCode)
            {
                CQLogger.Debug("PlayerController use time code true");
                VideoController = new CQVideoController(show, mainWindow.videoControl, this, TimeCode);
                TimeCode.Visibility = Visibility.Visible;
                TimeCode.Initialise(show.TimeCodeData, VideoController);
            }
            else
            {
                VideoController = new CQVideoController(show, mainWindow.videoControl, this);
                TimeCode.Visibility = Visibility.Hidden;
            }
            CQLogger.Debug("Setting path to video to " + show.PathToVideoFile);
            // PathToVideoFile has to be an absolute path or URI, because the Uri constructor
            // throws on a relative string.
            VideoController.SetVideoSource(new Uri(show.PathToVideoFile));
            mainWindow.videoControl.VideoController = VideoController;
        }
        public void ShutDown()
        {
            Clock.Stop();
            Timer.Stop();
            TimeCode.Stop();
            SystemEvents.PowerModeChanged -= OnPowerChange;
            Audience.Stop();
            videoController.Close();
        }
        /// <summary>
        /// On resume from sleep, cycles the video through stop, play and pause, so it always ends
        /// paused whatever state it was in.
        /// </summary>
        private void OnPowerChange(object s, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    videoController.StopVideo();
                    videoController.PlayVideo();
                    videoController.PauseVideo();
                    break;
            }
        }

        /// <summary>
        /// Fires 500 ms after a go that left the START event incomplete. If the mode is still
        /// STARTING, the operators who have not gone are reported as START_TIMEOUT, and because the
        /// mode is STARTING that error stops the show. If the start completed meanwhile, the mode
        /// is CUEING and nothing happens.
        /// </summary>
        private void FohTimer_Tick(object sender, EventArgs e)
        {
            fohTimer.Stop();
            if (CueingMode == CQCueingMode.STARTING)
            {
                HandleOperatorError(new CQCueingError(CQCueingErrorType.START_TIMEOUT, StartEvent.getIncompleteOperators()));
            }
        }

        /// <summary>
        /// ElementAt throws for an index outside Show.Events.
        /// </summary>
        public CQEvent GetEvent(int eventNo)
        {
            return Show.Events.ElementAt(eventNo);
        }
        public int CuePointer { get; set; }
        
        public CQAudience Audience
        {
            get { return audience; }
            set { audience = value; }
        }
        protected CQEvent currentEvent;

        public CQEvent CurrentEvent
        {
            get
            {
                return currentEvent;
            }
            set
            {
                currentEvent = value;
            }
        }

        public CQEvent CurrentSeqStartEvent { get; set; }
        public CQEvent PreviousSequenceEnd { get; set; }

        public List<CQCueingError> ShowStops = new List<CQCueingError>();

        /// <summary>
        /// The video time where front of house clearance parks the video, and so where a run from
        /// the top begins.
        /// </summary>
        public int StartEventVideoTime
        {
            get
            {
                return Show.Events[0].ScheduledTime;
            }
        }

        /// <summary>
        /// The first event is treated as the show start; RestartShow decides between a full restart
        /// and a resume by testing for START.
        /// </summary>
        public CQEvent StartEvent
        {
            get { return Show.Events[0]; }
        }
        /// <summary>
        /// Runs when the media opens. It pauses the video, points both the current and
        /// sequence-start events at the start event, records the FoH clearance time and sets
        /// operator voices to 0.7 before clearance begins.
        /// </summary>
        public virtual void HandleMediaOpened()
        {
            videoController.PauseVideo();
            CurrentSeqStartEvent = StartEvent;
            CurrentEvent = StartEvent;
            ShowReportData.SetFohClearanceTime();
            CQGlobals.OperatorVoices.Volume = .7;
            FrontOfHouseClearance();
        }
        /// <summary>
        /// Shows the modal end dialog, then the report. A failure while building or showing the
        /// report is logged instead of propagating into the caller's video callback.
        /// </summary>
        private void DisplayShowEndDialog()
        {
            var endShowDialog = new CQModalDialog(EndOfShowDialogConfig);
            endShowDialog.ShowDialog();
            try
            {
                DisplayShowReport();
            }
            catch (Exception ex)
            {
                CQLogger.ApplicationException(ex);
            }

        }
        /// <summary>
        /// Hides the player window while the modal report is open, then closes it. The close raises
        /// the Closed event that CQPlayer uses to bring back the menu.
        /// </summary>
        private void DisplayShowReport()
        {
            ShowReportData.SetShowDownTime();
            var showReport = new ShowReport.CQShowReportWindow(ShowReportData);
            MainWindow.Hide();
            showReport.ShowDialog();
            MainWindow.Close();
        }

        /// <summary>
        /// Reached when the STOP marker armed by AdvanceEvent fires. It ends the show the same way
        /// HandleMediaEnded does.
        /// </summary>
        protected virtual void HandleStopEvent()
        {
            videoController.PauseVideo();
            CueingMode = CQCueingMode.FINISHED;
            DisplayShowEndDialog();
        }
        public void HandleVideoPositionEvent(int pos)
        {
        }
        /// <summary>
        /// Only the event type is checked, not the marker type. STOP ends the show, and an
        /// incomplete CUE is a missed cue; START and CHECKPOINT markers are ignored here, since
        /// start timeouts come from fohTimer. Example: a cue scheduled at 60000 ms with a late
        /// threshold of 2000 has its marker at 62000, and if any operator has not gone by then, it
        /// is missed.
        /// </summary>
        public void HandleVideoMarkerEvent(CQVideoMarker videoMarker)
        {
            CQEvent markerEvent = videoMarker.VideoEvent;
            if (markerEvent == null)
            {
                return;
            }
            switch (markerEvent.EventType)
            {
                case CQEventType.CHECKPOINT:
                    break;
                case CQEventType.STOP:
                    HandleStopEvent();
                    break;
                case CQEventType.START:
                    break;
                case CQEventType.CUE:
                    if (markerEvent.isComplete())
                    {
                        return;// Already completed
                    }

                    if (!markerEvent.isComplete())
                    {
                        HandleMissedCue(markerEvent);
                    }
                    break;
            }
        }
        /// <summary>
        /// Both modes report the error. Only the continue mode advances past the missed event,
        /// because in show-stop mode the video is paused and the restart data sets the position and
        /// current event again.
        /// </summary>
        private void HandleMissedCue(CQEvent evt)
        {
            var cueError = new CQCueingError(CQCueingErrorType.MISSED_CUE, evt.getIncompleteOperators());

            // If we are in Cue With Show Stops mode, then video is continually playing and it is the user's
            // responsibility to detect the missed cue and set a show stop (we may want to automate that in the future)
            if (CQGlobals.CueWithShowStops)
            {
                HandleOperatorError(cueError);
            }
            // If we are in any other mode (e.g. Cue With Continue), check point the show
            else
            {
                HandleOperatorError(cueError);
                // Clear the missed event and move on
                AdvanceEvent();
            }
        }

        /// <summary>
        /// Null errors are ignored and not counted. Otherwise the show stops under CueWithShowStops
        /// or while still STARTING; in every other case the error is only recorded and play
        /// continues.
        /// </summary>
        public virtual void HandleOperatorError(CQCueingError cueError)
        {
            if (cueError == null) { return; }
            CQLogger.Debug("Handle Operator Error " + cueError.errorText);
            TotalCueingErrors++;

            // If we are cueing with Overlapping Cues, then a checkpoint is required to continue.
            // So, ignore the cueingMode and the result of primary/seconday cueing
            if (CQGlobals.CueWithShowStops)
            {
                HandleOperatorErrorStopShow(cueError);
            }
            // Depending on cueing mode and primary/seconday Cueing mode, it's either a continue or checkpoint
            else if (CueingMode == CQCueingMode.STARTING)
            {
                HandleOperatorErrorStopShow(cueError);
            }
            else
            {
                HandleOperatorErrorContinueShow(cueError);
            }
        }
        /// <summary>
        /// Pauses the video, the audience and fohTimer first, so nothing else fires while the
        /// dialog is up. It then snapshots the position, mode and events for CheckpointHandler to
        /// build restart data. When not interactive, no dialog appears and the show stays paused
        /// with no restart.
        /// </summary>
        void HandleOperatorErrorStopShow(CQCueingError cueError)
        {
            videoController.PauseVideo();
            Audience.Stop();
            fohTimer.Stop();
            CQErrorState currentState = new CQErrorState()
            {
                MediaTime = videoController.VideoPosition,
                CheckpointStandbyTime = CheckpointStandbyTime,
                CueingMode = CueingMode,
                CurrentEvent = CurrentEvent,
                CurrentSeqStartEvent = CurrentSeqStartEvent,
            };
            var restartData = CheckpointHandler.GetRestartData(currentState);
            ShowReportData.AddShowStop(cueError);
            if (CQGlobals.interactive)
            {
                cueingErrorDialog.ShowCueingError(cueError.errorText, restartData);
            }
        }
        /// <summary>
        /// The video keeps running. The error is only added to the report and the on-screen count
        /// is refreshed.
        /// </summary>
        void HandleOperatorErrorContinueShow(CQCueingError cueError)
        {
            CQErrorState currentState = new CQErrorState()
            {
                MediaTime = videoController.VideoPosition,
                CheckpointStandbyTime = CheckpointStandbyTime,
                CueingMode = CueingMode,
                CurrentEvent = CurrentEvent,
                CurrentSeqStartEvent = CurrentSeqStartEvent,
            };
            ShowReportData.AddShowStop(cueError);
            MainWindow.SetErrorCount(TotalCueingErrors);

            MainWindow.SetErrorCount(TotalCueingErrors);
        }
        /// <summary>
        /// If the restart point is the START event, the run repeats from front of house clearance;
        /// otherwise it resumes from the restart data.
        /// </summary>
        public virtual void RestartShow(CQRestartData restart)
        {
            if (restart.CurrentEvent.EventType == CQEventType.START)
            {
                RestartShowFromFoH(restart);
            }
            else
            {
                RestartShowFromRestartData(restart);
            }

        }
        /// <summary>
        /// Rewinds CuePointer to 0, clears all lights and keys, and reruns clearance, which seeks
        /// the video to the start time and sets STARTING.
        /// </summary>
        protected void RestartShowFromFoH(CQRestartData restart)
        {
            CuePointer = 0;
            CueingMode = CQCueingMode.STARTING;
            CurrentEvent = restart.CurrentEvent;
            CueLights.ClearAllLights();
            if (KeyboardHandler !=  null) { KeyboardHandler.Reset(); }
            FrontOfHouseClearance();
        }
        /// <summary>
        /// CuePointer is set from EventNumber, so this relies on an event's EventNumber equaling
        /// its index in Show.Events, which GetNextEvent then uses. Example: restart at event 7,
        /// scheduled at 90000 with a late threshold of 1500, seeks to RestartTime, arms a late
        /// marker at 91500 and plays.
        /// </summary>
        void RestartShowFromRestartData(CQRestartData restart)
        {
            CuePointer = restart.CurrentEvent.EventNumber;
            CueingMode = restart.CueingMode;
            CurrentEvent = restart.CurrentEvent;
            if (restart.ClearStandbys) { CueLights.ClearAllLights(); }
            videoController.SetVideoPosition(restart.RestartTime);
            CueingMode = restart.CueingMode;
            KeyboardHandler.Reset();
            int lateThreshold = currentEvent.ScheduledTime + currentEvent.CalculatedLateThreshold;                   
            videoController.SetNextVideoMarker(currentEvent, CQVideoMarkerType.EVENTLATE, lateThreshold);
            videoController.PlayVideo();
         }
        /// <summary>
        /// Parks the video at the start event and brings up the audience. The mode becomes STARTING
        /// only after the clearance dialog is acknowledged, or immediately when not interactive.
        /// </summary>
        void FrontOfHouseClearance()
        {
            videoController.SetVideoPosition(StartEventVideoTime);
            Audience.FadeUp();
            Audience.Start();
            if (CQGlobals.interactive)
            {
                CQModalDialog fohclearanceDialog = new CQModalDialog(FohClearanceDialogConfig);
                fohclearanceDialog.ShowDialog();
            }
            CueingMode = CQCueingMode.STARTING;
        }

        /// <summary>
        /// Every cue that reaches here is recorded ON_TIME at the given media time, and the
        /// operator's light is set to Go. While other operators on the event are still outstanding,
        /// the method returns early, and during STARTING it starts fohTimer. Once the event is
        /// complete, a START event records the up time, switches to CUEING, plays the video and
        /// fades the audience. A sequence end moves to STANDING_DOWN, and a sequence start to
        /// CUEING, before advancing.
        /// </summary>
        private void SetCueComplete(CQCue cue, int mediaTime, CQEvent cueEvent, CueLight operatorLight)
        {
            cue.setComplete(mediaTime, CQCueResult.ON_TIME);
            operatorLight.SetGo();
            if (!cueEvent.isComplete())
            {
                if (CueingMode == CQCueingMode.STARTING)
                {
                    CueingMode = CQCueingMode.STARTING;
                    fohTimer.Start();
                }
                return;
            }
            // Drops the marker armed for this event before AdvanceEvent arms the next one.
            videoController.ClearNextVideoMarker();// Clear the timeout event for this command.
            if (cueEvent.EventType == CQEventType.START)
            {
                ShowReportData.SetShowUpTime();
                CueingMode = CQCueingMode.CUEING;
                videoController.PlayVideo();
                Audience.Fade();
            }
            if (cueEvent.IsSequenceEnd)
            {
                CueingMode = CQCueingMode.STANDING_DOWN;
                PreviousSequenceEnd = cueEvent;
            }
            else if (cueEvent.IsSequenceStart)
            {
                CueingMode = CQCueingMode.CUEING;

            }
            AdvanceEvent();
        }
        /// <summary>
        /// A STOP at CuePointer is returned without moving the pointer, so repeated calls stay on
        /// it. Otherwise the pointer is pre-incremented. Example: pointer 3 on a CUE returns the
        /// event at index 4 and leaves the pointer at 4. Because stepping past the end throws, the
        /// list is expected to end with STOP.
        /// </summary>
        public CQEvent GetNextEvent()
        {
            var tempEvent = Show.Events.ElementAt(CuePointer);
            if (tempEvent.EventType == CQEventType.STOP)
            {
                return tempEvent;
            }
            else
            { 
                return GetNextCueEvent();
            }
        }
        private CQEvent GetNextCueEvent()
        {
            return Show.Events.ElementAt(++CuePointer);
        }
        /// <summary>
        /// For STOP, it enters FINISHING and arms a STOP marker at the scheduled time, which leads
        /// to HandleStopEvent. For any other event, it records a new sequence start and arms an
        /// EVENTLATE marker at scheduled time plus late threshold.
        /// </summary>
        protected virtual void AdvanceEvent()
        {
            CurrentEvent = GetNextEvent();
            if (CurrentEvent == null) { return; }
            if (CurrentEvent.EventType == CQEventType.STOP)
            {
                CueingMode = CQCueingMode.FINISHING;
                videoController.SetNextVideoMarker(CurrentEvent, CQVideoMarkerType.STOP, CurrentEvent.ScheduledTime);
            }
            else // We push the video until the event is complete
            {
                if (CurrentEvent.IsSequenceStart)
                {
                    CurrentSeqStartEvent = CurrentEvent;
                }
                int lateThreshold = currentEvent.ScheduledTime + currentEvent.CalculatedLateThreshold;
                videoController.SetNextVideoMarker(CurrentEvent, CQVideoMarkerType.EVENTLATE, lateThreshold);
            }
        }
        /// <summary>
        /// Clamps the current video time into a window that runs from 3000 ms after the previous
        /// sequence end to MINIMUM_CHECKPOINT_RESET_TIME before the current sequence start. Example
        /// with a sequence end at 10000, a sequence start at 40000 and a reset time of 5000: the
        /// window is 13000 to 35000, so 50000 becomes 35000 and 8000 becomes 13000. The lower bound
        /// is applied last, so it wins if the bounds cross. PreviousSequenceEnd must already be
        /// set, and only a completed sequence end sets it.
        /// </summary>
        public int CalculateCheckpointStandbyTime()
        {
            int mediaTime = videoController.VideoPosition;
            int earliestCheckpointTime = PreviousSequenceEnd.ScheduledTime + 3000;
            int latestCheckPointTime = CurrentSeqStartEvent.ScheduledTime - CQGlobals.MINIMUM_CHECKPOINT_RESET_TIME;
            int calculatedCheckpointTime = mediaTime;
            if (calculatedCheckpointTime > latestCheckPointTime)
            {
                calculatedCheckpointTime = latestCheckPointTime;
            }
            if (calculatedCheckpointTime < earliestCheckpointTime)
            {
                calculatedCheckpointTime = earliestCheckpointTime;
            }
            return calculatedCheckpointTime;
        }
        /// <summary>
        /// Standbys are ignored once the show is FINISHING or FINISHED; otherwise they are routed
        /// by CueWithShowStops.
        /// </summary>
        public virtual void HandleStandby(CueLight cueLight)
        {
            if ((cueingMode == CQCueingMode.FINISHING) ||
               (cueingMode == CQCueingMode.FINISHED))
            {
                return; // We ignore late standbys already dealt with
            }
            CQLogger.Debug("Handle Standby");

            // If we are in Cue With Show Stops, then the standby stops the show.
            if (CQGlobals.CueWithShowStops)
            {
                HandleStandbyStopShowOnError(cueLight);
            }
            else
            {
                HandleStandbyContinueShowOnError(cueLight);
            }

        }
        /// <summary>
        /// An invalid standby becomes an operator error and the light is not changed. A valid
        /// standby lights the light on the UI thread. In LIMBO it also fixes the checkpoint standby
        /// time and moves to STANDING_BY; in STANDING_DOWN with every light off it moves to LIMBO.
        /// </summary>
        void HandleStandbyStopShowOnError(CueLight cueLight)
        {
            CQCueingError cueError = cueValidationHandler.ValidateStandby(cueLight, CurrentEvent, CurrentSeqStartEvent, CueingMode);
            if (cueError != null)
            {
                HandleOperatorError(cueError);
                return;
            }
            Application.Current.Dispatcher.Invoke(() => { cueLight.SetStandby(); });

            if (CueingMode == CQCueingMode.LIMBO) // "Cue Showfile CueWithStops" PlayerManual Fig2)
            {
                CheckpointStandbyTime = CalculateCheckpointStandbyTime();
                CueingMode = CQCueingMode.STANDING_BY;
            }
            else if ((CueingMode == CQCueingMode.STANDING_DOWN) && CueLights.AllOff())// "Cue Showfile CueWithStops" PlayerManual Fig1)
            {
                CueingMode = CQCueingMode.LIMBO;
            }
        }
        /// <summary>
        /// Unlike the show-stop path, the light is set even when validation fails, and no
        /// checkpoint standby time is computed.
        /// </summary>
        void HandleStandbyContinueShowOnError(CueLight cueLight)
        {
            CQCueingError cueError = cueValidationHandler.ValidateStandby(cueLight, CurrentEvent, CurrentSeqStartEvent, CueingMode);
            if (cueError != null)
            {
                HandleOperatorError(cueError);
            }
            Application.Current.Dispatcher.Invoke(() => { cueLight.SetStandby(); });

            if (CueingMode == CQCueingMode.LIMBO)
            {
                CueingMode = CQCueingMode.STANDING_BY;
            }
            else if ((CueingMode == CQCueingMode.STANDING_DOWN) && CueLights.AllOff())
            {
                CueingMode = CQCueingMode.LIMBO;
            }
        }
        public void HandleNotifyStandby(CueLight cueLight)
        {
        }
        /// <summary>
        /// Go presses are ignored from lights that are not configured, and once the show is
        /// finishing.
        /// </summary>
        public virtual void HandleGo(CueLight cueLight)
        {
            if (!cueLight.IsConfigured)
            {
                return; // comms bouncing causes a few spurious go events
            }
            CQCueingMode CurrentCueingMode = CueingMode;
            if ((CurrentCueingMode == CQCueingMode.FINISHING) ||
                (CurrentCueingMode == CQCueingMode.FINISHED))
            {
                return; // We ignore late standbys already dealt with
            }
            // If we are in Cue With Show Stops, then the standby stops the show.
            if (CQGlobals.CueWithShowStops)
            {
                HandleGoStopShowOnError(cueLight);
            }
            else
            {
                HandleGoContinueShowOnError(cueLight);
            }
        }

        /// <summary>
        /// Validates against the live video position. An invalid go becomes an operator error and
        /// the cue is left incomplete; a valid one finds the operator's cue by light name and
        /// completes it.
        /// </summary>
        void HandleGoStopShowOnError(CueLight cueLight)
        {
            CQCueingError cueError = cueValidationHandler.ValidateGo(cueLight, videoController.GetVideoPosition(), CurrentEvent, CurrentSeqStartEvent, CueingMode);
            if (cueError != null)
            {
                HandleOperatorError(cueError);
                return;
            }
            CQCue cue = currentEvent.getCueForOperator(cueLight.CueLightName);
            SetCueComplete(cue, videoController.VideoPosition, currentEvent, cueLight);
        }
        /// <summary>
        /// The light shows Go before the validation result is used. An invalid go is still reported
        /// but never completes the cue.
        /// </summary>
        void HandleGoContinueShowOnError(CueLight cueLight)
        {
            CQCueingError cueError = cueValidationHandler.ValidateGo(cueLight, videoController.GetVideoPosition(), CurrentEvent, CurrentSeqStartEvent, CueingMode);
            cueLight.SetGo();//validator might trigger a checkpoint standby reset if necessary, so we need to set the light in preparation for that.
            if (cueError != null)
            {
                HandleOperatorError(cueError);
                return;// don't update the show results
            }
            CQCue cue = currentEvent.getCueForOperator(cueLight.CueLightName);
            SetCueComplete(cue, videoController.VideoPosition, currentEvent, cueLight);

        }

        /// <summary>
        /// End of media finishes the show the same way a STOP marker does.
        /// </summary>
        public void HandleMediaEnded()
        {
            videoController.PauseVideo();
            CueingMode = CQCueingMode.FINISHED;
            DisplayShowEndDialog();
        }
        public void HandleVideoTimerTick() { }
        public void HandleVideoCued(int videoPosition) { }

        /// <summary>
        /// Same effect as channel3VolumeChanged.
        /// </summary>
        public void SetOperatorVolumes(double value)
        {
            CQGlobals.OperatorVoices.Volume = value;
        }
        public void SetVideoVolume(double value)
        {
            videoController.SetVolume(value);
        }

        public void HandleKeyUp(KeyEventArgs e)
        {
            KeyboardHandler.HandleKeyUp(e);
        }
        /// <summary>
        /// Keys are matched in a fixed order: timer start, timer reset, then a standby light, then
        /// a go light. The first match wins, so a key mapped both ways only triggers standby.
        /// </summary>
        public virtual void HandleKeyPress(KeyEventArgs e)
        {
            CQKey key = KeyboardHandler.HandleKeyPress(e);
            if (key == CQKey.NONE)
            {
                return;
            }
            if (key == CQKey.TIMER_START)
            {
                Timer.Start();
                return;
            }
            if (key == CQKey.TIMER_RESET)
            {
                Timer.Stop();
                Timer.Reset();
                return;
            }

            CueLight cueLight = CueLights.GetSbCueLight(key);
            if (cueLight != null)
            {
                cueLight.BtnStandby_Click();
                return;
            }
            cueLight = CueLights.GetGoCueLight(key);
            if (cueLight != null)
            {
                cueLight.BtnGo_Click();
                return;
            }
        }

        /// <summary>
        /// Channels follow the label order from the constructor: 1 is FoH and caps the audience
        /// volume, 2 is Stage and sets video volume, 3 is Operators and sets operator voices.
        /// </summary>
        public void channel1VolumeChanged(double newVal)
        {
            Audience.MAX_VOLUME = newVal;
        }

        public void channel2VolumeChanged(double newVal)
        {
            videoController.SetVolume(newVal);
        }

        public void channel3VolumeChanged(double newVal)
        {
            CQGlobals.OperatorVoices.Volume = newVal;
        }
        /// <summary>
        /// Both dialogs are owned by the player window, so they open over it.
        /// </summary>
        void ConfigureDialogs()
        {
            FohClearanceDialogConfig = new CQModalDialogConfig(MainWindow, "Front of House", null,
                "You have Front of House Clearance", null, "Acknowledge");
            EndOfShowDialogConfig = new CQModalDialogConfig(MainWindow, "Well Done!", null,
                "To see if you have called a clean show press OK to view the show report", null, "OK");
        }
    }
}
