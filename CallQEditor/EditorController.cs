/*
 * Runs an editor that records and plays back cue sequences against a video: the show's ordered
 * `Show.Events` list is the shared model, and the video controller, cue-light panel, cue grid and
 * control panels are views over it. An operator mode (recording, playback, paused, stopped) gates
 * which inputs are accepted, and during recording a second cueing mode tracks where the operator
 * is within a sequence. Standby and go presses from the cue lights append events to the list.
 * During playback one video marker is scheduled at a time, and each marker's handler schedules the
 * next one. Grid edits, inserts, deletes, splits and merges change the list in place, then
 * re-derive sequence links through the show's refactor methods, then push an undo snapshot through
 * `SetUpdatesPending`.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;

using WelraRo;
using WelraRo.Components;
using WelraRo.Cues;
using WelraRo.Dialogs;
using WelraRo.Handlers;
using WelraRo.Timers;


namespace CallQEditor
{
    /// <summary>
    /// Handles callbacks from the cue-light panel and the video controller. The constructor
    /// registers this instance with both, so `HandleStandby`, `HandleGo`, `HandleVideoMarkerEvent`,
    /// `HandleMediaEnded` and the other handlers run in response to those components.
    /// </summary>
    public class EditorController : CQCueLightEventHandler, CQVideoEventHandler
    {
        #region GLOBALS

        // Dialog configurations
        private CQModalDialogConfig trialLimitExceededDialogConfig;
        /// <summary>
        /// All dialog configs are built once by `ConfigureDialogs` in the constructor. Each handler
        /// then opens a fresh `CQModalDialog` from one of them.
        /// </summary>
        private CQModalDialogConfig cueLightsDisabledDialogConfig;
        private CQModalDialogConfig recordFromCurrentPositionDialogConfig;
        private CQModalDialogConfig recordFromLastEventDialogConfig;
        private CQModalDialogConfig recordFromFohDialogConfig;
        private CQModalDialogConfig confirmEventDeleteDialogConfig;
        private CQModalDialogConfig unsavedChangesDialogConfig;
        private CQModalDialogConfig endOfVideoDialogConfig;
        private CQModalDialogConfig videoNotFoundDialogConfig;
        private CQModalDialogConfig endOfShowDialogConfig;
        private CQModalDialogConfig insertBeforeStartDialogConfig;
        private CQModalDialogConfig insertAfterStartDialogConfig;
        private CQModalDialogConfig insertBeforeEndDialogConfig;
        private CQModalDialogConfig insertAfterEndDialogConfig;

        // position indicators
        private int CuePointer { get; set; }
        /// <summary>
        /// During recording, this is the event that new cues and standbys are added to. During
        /// playback, it is the event whose marker is pending. Grid selection also moves it.
        /// </summary>
        private CQEvent CurrentEvent;
        /// <summary>
        /// Standby removals go to this event, and every cue event created while recording stores it
        /// as its `sequenceStartEvent`. It is set by `AddNewSequenceStart` and
        /// `SetRecordingFrontOfHouse`, and during playback whenever an advanced-to event opens a
        /// sequence.
        /// </summary>
        private CQEvent CurrentSequenceStart;
        /// <summary>
        /// Video position in milliseconds of the most recent recorded go. `GoCueing` measures the
        /// gap from this value to decide whether a new go joins `CurrentEvent` or starts a new
        /// event.
        /// </summary>
        private int LastCueAddedTime;

        // Misc stuff
        private readonly EditorUndoHandler UndoHandler;
        private readonly EditorMainWindow MainWindow;
        private readonly EditorShowChecks ShowChecker;

        /// <summary>
        /// True from the first change until a successful save or a full undo. `HandleWindowClosing`
        /// checks it before letting the window close.
        /// </summary>
        private bool UpdatesPending;

        private EditorCueValidationHandler cueValidationHandler;

        protected CQCueingMode cueingMode;
        public CQCueingMode CueingMode
        {
            get { return cueingMode; }
            set
            {
                cueingMode = value;
            }
        }

        /// <summary>
        /// Replaced wholesale by `HandleConfigClick` and `HandleUndoClick`. Both then re-initialise
        /// the grid and cue lights, because those were configured with the previous instance.
        /// </summary>
        public CQShow Show { get; set; }

        /// <summary>
        /// These panel accessors read from `MainWindow`, so `MainWindow` must be assigned before
        /// any of them is used.
        /// </summary>
        public EditorControls Controls { get { return MainWindow.EditorControls; } }

        public EditorVideoControls VideoControls { get { return MainWindow.EditorVideoControls; } }

        public CQTimeCodeTimer TimeCode { get { return MainWindow.timeCodeDisplay; } }

        public EditorShowControls ShowControls { get { return MainWindow.EditorShowControls; } }

        public EditorCueGrid CueGrid { get { return MainWindow.CueGrid; } }

        private CQOperatorMode operatorMode;
        /// <summary>
        /// The setter pushes the new mode to every child control and to `VideoController`, so
        /// `VideoController` must exist before the first assignment. It then sets cue-light
        /// activity and the prompt text. Lights are active only in `RECORDING` and `STOPPED`; in
        /// `STOPPED`, standby and go presses still show the "not enabled" dialog.
        /// </summary>
        private CQOperatorMode OperatorMode
        {
            get { return operatorMode; }
            set
            {
                operatorMode = value;
                Controls.OperatorMode = value;
                VideoControls.OperatorMode = value;
                ShowControls.OperatorMode = value;
                CueGrid.OperatorMode = value;
                VideoController.OperatorMode = value;

                switch (operatorMode)
                {
                    case CQOperatorMode.RECORDING:
                        CueLights.IsActive = true;
                        SetMessageText("Press 'STOP' to end recording");
                        break;
                    case CQOperatorMode.PLAYBACK:
                        CueLights.IsActive = false;
                        SetMessageText("Press 'STOP' to end playback");
                        break;
                    case CQOperatorMode.STOPPED:
                        CueLights.IsActive = true;
                        SetMessageText("Press 'REC' to start recording the show, or PLAY to watch show");
                        // Dropping the pending marker stops a playback in progress from firing any
                        // more GOSTART/GOGO/STOP handlers after a stop.
                        VideoController.ClearNextVideoMarker();
                        break;
                    case CQOperatorMode.PAUSED_PLAYBACK:
                        CueLights.IsActive = false;
                        SetMessageText("Press 'PLAY' or 'PAUSE' to resume playback");
                        break;
                    case CQOperatorMode.PAUSED_RECORD:
                        CueLights.IsActive = false;
                        SetMessageText("Press 'RECORD' or 'PAUSE' to resume recording");
                        break;
                }
            }
        } // OperatorMode

        public CueLightPanel CueLights { get { return MainWindow.CueLights; } }

        public EditorVideoProgress VideoProgress { get { return MainWindow.VideoProgress; } }

        public CQVideoController VideoController { get; set; }

        /// <summary>
        /// Milliseconds, matching the ±1000 offsets used for inserts and the 1-second jump buttons.
        /// </summary>
        public int VideoPosition
        {
            get { return VideoController.VideoPosition; }
            set { VideoController.SetVideoPosition(value); }
        }

        public EditorCueValidationHandler CueValidationHandler
        {
            get { return cueValidationHandler; }
            set { cueValidationHandler = value; }
        }

        #endregion
        #region WINDOW CLOSING

        /// <summary>
        /// When changes are unsaved, asks the user first. A `CloseOption` of false (return to the
        /// editor) sets `e.Cancel` and leaves the video open. Otherwise the video controller is
        /// closed before the window goes.
        /// </summary>
        internal void HandleWindowClosing(CancelEventArgs e)
        {
            if (UpdatesPending)
            {
                CQModalDialog dialog = new CQModalDialog(unsavedChangesDialogConfig);
                dialog.ShowDialog();

                if (!dialog.CloseOption)
                {
                    e.Cancel = true;
                    return;
                }
            }

            VideoController.Close();
        }

        #endregion
        #region NEW EDITOR CONTROLLER

        /// <summary>
        /// Editor Controller Constructor
        /// </summary>
        public EditorController(CQShow show, EditorMainWindow mainWindow)
        {
            // Order matters here. `MainWindow` must be set before the panel accessors are used.
            // Dialogs must be configured before the missing-video dialog can be shown.
            // `VideoController` must be created before `OperatorMode` is first assigned, because
            // that setter forwards the mode to it.
            Show = show;
            MainWindow = mainWindow;
            MainWindow.EditorController = this;

            UndoHandler = new EditorUndoHandler(show);
            ConfigureDialogs();

            CueLights.Configure(show);
            // The cue-light configuration is also stored in a static on `CQEvent`, so it has to be
            // refreshed whenever the show changes (see `HandleConfigClick` and `HandleUndoClick`).
            CQEvent.CueLightsConfig = show.CueLightsConfig;

            CueValidationHandler = new EditorCueValidationHandler();

            CueGrid.CueGridInit(show, this);
            CueGrid.Refresh();

            Controls.Controller = this;
            VideoControls.Controller = this;
            ShowControls.Controller = this;
            CueLights.SetCueLightEventHandler(this);

            ShowChecker = new EditorShowChecks(MainWindow);

            // With timecode, the video controller is given the timecode display and the display is
            // made visible. Without timecode, the display is collapsed. `PlayVideo` starts the
            // timecode only when the display is visible.
            if (show.UseTimeCode)
            {
                TimeSpan initialTimeSpan = TimeSpan.FromMilliseconds(show.TimeCodeOffset);

                TimeCode.Visibility = Visibility.Visible;
                VideoController = new CQVideoController(show, mainWindow.videoControl, this, TimeCode);
                TimeCode.Initialise(show.TimeCodeData, VideoController);
            }
            else
            {
                VideoController = new CQVideoController(show, mainWindow.videoControl, this);
                TimeCode.Visibility = Visibility.Collapsed;
            }

            MainWindow.videoControl.VideoController = VideoController;

            // Streamed shows skip the file check. For file-based shows, a missing file shows a
            // dialog and ends construction here: no source is set, `OperatorMode` keeps its
            // default, and nothing plays.
            if (!show.StreamVideo && !File.Exists(show.PathToVideoFile))
            {
                CQModalDialog dialog = new CQModalDialog(videoNotFoundDialogConfig);
                dialog.ShowDialog();
                return;
            }

            VideoController.SetVideoSource(new Uri(show.PathToVideoFile));

            // Stopped mode enables the cue lights and clears any marker, and then the video starts
            // playing.
            OperatorMode = CQOperatorMode.STOPPED;

            PlayVideo();
        }

        /// <summary>
        /// Starts the video, and also the timecode display when it is visible, so the two run
        /// together. Visibility is set from `Show.UseTimeCode` in the constructor and in
        /// `HandleConfigClick`.
        /// </summary>
        private void PlayVideo()
        {
            VideoController.PlayVideo();

            // If there is a timecode, start it running. 
            if (TimeCode != null && TimeCode.Visibility == Visibility.Visible)
            {
                TimeCode.Start();
            }
        }

        #endregion
        #region STANDBY
        /// <summary>
        /// Accepts standbys only while recording; in any other mode a dialog explains that the
        /// lights are disabled. The cueing mode then selects the handler. LIMBO→STANDING_BY on a
        /// new standby, FOH_CLEARANCE→STARTING, CUEING→STANDING_DOWN or LIMBO, and
        /// STANDING_DOWN→LIMBO once every light is off.
        /// </summary>
        public void HandleStandby(CueLight cueLight)
        {
            switch (OperatorMode)
            {
                case CQOperatorMode.RECORDING:
                    break;
                default:
                    CQModalDialog modalDialog = new CQModalDialog(cueLightsDisabledDialogConfig);
                    modalDialog.ShowDialog();
                    return;
            }

            switch (CueingMode)
            {
                case CQCueingMode.FOH_CLEARANCE:
                    StandbyFohClearance(cueLight);
                    break;
                case CQCueingMode.STARTING:
                    StandbyStarting(cueLight);
                    break;
                case CQCueingMode.STANDING_BY:
                    StandbyStandingBy(cueLight);
                    break;
                case CQCueingMode.STANDING_DOWN:
                    StandbyStandingDown(cueLight);
                    break;
                case CQCueingMode.CUEING:
                    StandbyCueing(cueLight);
                    break;
                case CQCueingMode.LIMBO:
                    StandbyLimbo(cueLight);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// In front-of-house clearance, `CurrentEvent` and `CurrentSequenceStart` are both the
        /// START event set by `SetRecordingFrontOfHouse`. If the light reads off after
        /// `SetStandby`, that operator's standby is removed. Otherwise it is added, and the first
        /// standby that lands moves the mode to `STARTING`.
        /// </summary>
        private void StandbyFohClearance(CueLight cueLight)
        {
            cueLight.SetStandby();

            if (cueLight.IsOff())
            {
                CurrentSequenceStart.RemoveStandbyForOperator(cueLight.CueLightName);
                return;
            }

            CueingMode = CQCueingMode.STARTING;
            CurrentEvent.AddStandbyForOperator(cueLight.CueLightName);
        }

        /// <summary>
        /// While waiting for the first go of the show, more standbys can be added or withdrawn on
        /// the START event. The mode stays `STARTING` until `GoStarting`.
        /// </summary>
        private void StandbyStarting(CueLight cueLight)
        {
            cueLight.SetStandby();

            if (cueLight.IsOff())
            {
                CurrentSequenceStart.RemoveStandbyForOperator(cueLight.CueLightName);
                return;
            }

            CurrentEvent.AddStandbyForOperator(cueLight.CueLightName);
        }

        /// <summary>
        /// `CurrentEvent` is the sequence start created by `StandbyLimbo`, so standbys added here
        /// and removals via `CurrentSequenceStart` act on the same event until the first go.
        /// </summary>
        private void StandbyStandingBy(CueLight cueLight)
        {
            cueLight.SetStandby();

            if (cueLight.IsOff())
            {
                CurrentSequenceStart.RemoveStandbyForOperator(cueLight.CueLightName);
                return;
            }

            CurrentEvent.AddStandbyForOperator(cueLight.CueLightName);
        }

        /// <summary>
        /// During stand-down, pressing a light that is already off is ignored with a message. When
        /// the last light goes off, the current event becomes the sequence end and recording waits
        /// in LIMBO for the next standby.
        /// </summary>
        private void StandbyStandingDown(CueLight cueLight)
        {
            if (cueLight.IsOff())
            {
                SetMessageText("Standby Ignored. Currently standing down previous sequence");
                return;
            }

            cueLight.SetStandby();

            if (CueLights.AllOff())
            {
                CurrentEvent.IsSequenceEnd = true;
                CueGrid.Refresh();

                CueingMode = CQCueingMode.LIMBO;
            }
        }

        /// <summary>
        /// The first standby press after gos begins standing operators down, so a press on an off
        /// light is rejected. If that single press leaves every light off, the sequence ends at
        /// once and the mode goes to LIMBO. Otherwise it goes to STANDING_DOWN for the rest.
        /// </summary>
        private void StandbyCueing(CueLight cueLight)
        {
            if (cueLight.IsOff())
            {
                SetMessageText("Standby Ignored. Currently in the middle of a cueing sequence");
                return;
            }

            cueLight.SetStandby();

            if (CueLights.AllOff())
            {
                CurrentEvent.IsSequenceEnd = true;
                CueGrid.Refresh();

                CueingMode = CQCueingMode.LIMBO;
            }
            else
            {
                CueingMode = CQCueingMode.STANDING_DOWN;
            }
        }

        /// <summary>
        /// Between sequences, a standby that turns a light on opens a new sequence-start event at
        /// the current video time. One that turns a light off withdraws that operator's standby
        /// from the previous sequence start and refreshes the grid.
        /// </summary>
        private void StandbyLimbo(CueLight cueLight)
        {
            cueLight.SetStandby();

            if (cueLight.IsOff())
            {
                CurrentSequenceStart.RemoveStandbyForOperator(cueLight.CueLightName);
                CueGrid.Refresh();
                return;
            }

            AddNewSequenceStart(cueLight.CueLightName);

            CueingMode = CQCueingMode.STANDING_BY;

            CueGrid.ScrollToEnd();
        }

        #endregion
        #region GO

        /// <summary>
        /// Handles and operator cue light push
        /// </summary>
        public void HandleGo(CueLight cueLight)
        {
            // Gos are accepted only while recording. Past the trial limit, the video is paused and
            // recording is stopped, which closes the last event and appends a STOP event.
            switch (OperatorMode)
            {
                case CQOperatorMode.RECORDING:
                    break;
                default:
                    CQModalDialog modalDialog = new CQModalDialog(cueLightsDisabledDialogConfig);
                    modalDialog.ShowDialog();
                    SetMessageText("Press Record to start recording cues and standbys");
                    return;
            }

            if (TrialLimitExceeded())
            {
                VideoController.PauseVideo();
                CQModalDialog dialog = new CQModalDialog(trialLimitExceededDialogConfig);
                dialog.ShowDialog();
                SetStoppedRecording();
                return;
            }

            // A go is taken only from a light that is currently standing by.
            if (!cueLight.IsReady())
            {
                SetMessageText("Go Ignored, Cue Light is not standing by");
                return;
            }

            // In any cueing mode other than STARTING, STANDING_BY or CUEING, a go from a ready
            // light is ignored without changing the light.
            switch (CueingMode)
            {
                case CQCueingMode.STARTING:
                    GoStarting(cueLight);
                    break;
                case CQCueingMode.STANDING_BY:
                    GoStandingBy(cueLight);
                    break;
                case CQCueingMode.CUEING:
                    GoCueing(cueLight);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// First go of the show: the video, which has been held at the START event's time since
        /// `SetRecordingFrontOfHouse`, starts playing here. The cue is added to the START event
        /// itself.
        /// </summary>
        private void GoStarting(CueLight cueLight)
        {
            cueLight.SetGo();
            PlayVideo();
            CQCue cue = CreateCue(cueLight);
            CurrentEvent.AddOperatorCue(cue);

            // Read after `PlayVideo`, so the correlation window for the next go starts from the
            // position when playback began.
            LastCueAddedTime = VideoPosition;// Time of the first cue event
            CueingMode = CQCueingMode.CUEING;
            CueGrid.ScrollToEnd();
        }

        /// <summary>
        /// First go of a new sequence. The position is read once, before `SetGo`, so the cue and
        /// the event time agree. The sequence-start event created at standby time is retimed to the
        /// go. For example, a standby at 61000 and a go at 64500 leave the event at 64500.
        /// </summary>
        private void GoStandingBy(CueLight cueLight)
        {
            int videoPosition = VideoPosition;
            cueLight.SetGo();
            CQCue cue = CreateCue(cueLight);
            CurrentEvent.AddOperatorCue(cue);
            CurrentEvent.ScheduledTime = videoPosition;
            LastCueAddedTime = videoPosition;
            CueGrid.ScrollToEnd();

            CueingMode = CQCueingMode.CUEING;
        }

        /// <summary>
        /// There are three outcomes. If this operator already has a cue in `CurrentEvent`, a new
        /// event is always started. If the gap since the last go exceeds the threshold, a new event
        /// is started. Otherwise the cue joins `CurrentEvent`.
        /// </summary>
        private void GoCueing(CueLight cueLight)
        {
            int videoPosition = VideoPosition;
            cueLight.SetGo();
            CQCue cue= CreateCue(cueLight);

            // We're moving to recording sequences, so all multi-cue events are treated as independent sequences
            if (CurrentEvent.getCueForOperator(cueLight.CueLightName) != null)
            {
                CQEvent evt = new CQEvent();
                evt.EventType = CQEventType.CUE;
                evt.ScheduledTime = videoPosition;
                // Linking the event to the current sequence start is how later refactors and
                // playback find the standbys for this event.
                evt.sequenceStartEvent = CurrentSequenceStart;
                evt.AddOperatorCue(cue);

                Show.Events.Add(evt);
                LastCueAddedTime = videoPosition;
                CueGrid.ScrollToEnd();

                CurrentEvent = evt;
                return;
            }

            // The gap is measured from the previous go, not from the event's first cue. For
            // example, with last go at 100000 and threshold T, a go at 100000+T joins the event
            // (not greater than T), while one at 100000+T+1 opens a new event.
            if (videoPosition - LastCueAddedTime > CQGlobals.STUDIO_CUE_CORRELATION_THRESHOLD)
            {
                CQEvent evt = new CQEvent();
                evt.EventType = CQEventType.CUE;
                evt.ScheduledTime = videoPosition;
                evt.sequenceStartEvent = CurrentSequenceStart;
                evt.AddOperatorCue(cue);

                Show.Events.Add(evt);
                LastCueAddedTime = videoPosition;
                CueGrid.ScrollToEnd();

                CurrentEvent = evt;
            }
            else
            {
                // Updated even when joining, so a run of closely spaced gos can keep extending one
                // event.
                LastCueAddedTime = videoPosition;
                CurrentEvent.AddOperatorCue(cue);
                CueGrid.Refresh();
            }
        }

        /// <summary>
        /// Shows the standbys of the given event in a modal dialog; nothing is changed.
        /// </summary>
        public void DisplayStandbyDetails(CQEvent evt)
        {
            EditorSequenceStandbyDialog seqStandbyDialog = new EditorSequenceStandbyDialog(evt);
            seqStandbyDialog.ShowDialog();
        }

        #endregion

        #region SEQUENCE SPLIT

        /// <summary>
        /// Handles the event that the user wants to split the event by making the previous event
        /// sequence end and the split event a sequence start.
        /// </summary>
        public void HandleSeqSplitBefore(CQEvent evt)
        {
            // Cannot split start or stop.
            if (evt.EventType == CQEventType.STOP) return;
            if (evt.EventType == CQEventType.START) return;
            // Cannot Split an event already starting the sequence.
            if (evt.IsSequenceStart) return;

            // Makes the event before `evt` end its sequence and `evt` start a new one. For
            // example, with [START, A, B, C] in one sequence, splitting before C marks B as the
            // end and C as a start. START/STOP events, existing starts, events not in the list and
            // index 0 are refused.
            int evtIdx = Show.Events.IndexOf(evt);

            // must be cued event
            if (evtIdx == -1) return;
            // Cannot split the first event, must be the 2nd at minimum
            if (evtIdx == 0) return;

            CQEvent previousEvent = Show.Events[evtIdx - 1];

            previousEvent.IsSequenceEnd = true;

            evt.IsSequenceStart = true;

            // Captured before refactoring, so the earlier half is rebuilt from its original start
            // while the later half is rebuilt from `evt`.
            CQEvent prevEventSeqStart = previousEvent.sequenceStartEvent;
            Show.RefactorSequence(prevEventSeqStart);
            Show.RefactorSequence(evt);

            CueGrid.SetSequenceMenuOptions(previousEvent);
            CueGrid.SetSequenceMenuOptions(evt);

            CueGrid.UnselectAll();
            CueLights.ClearAllLights();
            CueGrid.Refresh();
            // Marks unsaved and pushes the post-split show onto the undo stack.
            SetUpdatesPending(true);
        }

        /// <summary>
        /// Handles the event that the user wants to split the event by making the event
        /// a sequence end and the following event a sequence start.
        /// </summary>
        public void HandleSeqSplitAfter(CQEvent evt)
        {
            // Cannot split start or stop.
            if (evt.EventType == CQEventType.STOP) return;
            if (evt.EventType == CQEventType.START) return;
            // Cannot Split an event already ending the sequence.
            if (evt.IsSequenceEnd) return;

            // Makes `evt` end its sequence and the following event start one. Events that already
            // end a sequence, index 0, and the last event in the list (which has no follower) are
            // refused.
            int evtIdx = Show.Events.IndexOf(evt);

            // must be cued event
            if (evtIdx == -1) return;
            // Cannot split the first event, must be the 2nd at minimum
            if (evtIdx == 0) return;

            int nextEventIdx = evtIdx + 1;

            if (nextEventIdx >= Show.EventsCount) return;

            CQEvent nextEvent = Show.Events[nextEventIdx];

            nextEvent.IsSequenceStart = true;
            evt.IsSequenceEnd = true;

            // The new start is refactored first, then `evt`.
            Show.RefactorSequence(nextEvent);
            Show.RefactorSequence(evt);

            CueGrid.SetSequenceMenuOptions(nextEvent);
            CueGrid.SetSequenceMenuOptions(evt);

            CueGrid.UnselectAll();
            CueLights.ClearAllLights();
            CueGrid.Refresh();
            SetUpdatesPending(true);
        }

        #endregion
        #region SEQUENCE JOIN

        /// <summary>
        /// Merges the specified sequence start event into the previous sequence by clearing the
        /// preceding event's sequence end and this event's sequence start and standbys, and
        /// refactoring the sequence.
        /// </summary>
        public void HandleSeqMergePrevious(CQEvent evt)
        {
            // Only a sequence start can merge backward, and it needs a previous event. Clearing
            // its start flag and its standbys folds it into the earlier sequence, which is then
            // rebuilt from that sequence's start.
            if (!evt.IsSequenceStart) return;

            int evtIdx = Show.Events.IndexOf(evt);

            if (evtIdx == -1) return;
            if (evtIdx == 0) return;

            if (evt.EventType == CQEventType.STOP) return;
            if (evt.EventType == CQEventType.START) return;

            int previousEventIdx = evtIdx - 1;
            CQEvent previousEvent = Show.Events[previousEventIdx];

            previousEvent.IsSequenceEnd = false;
            evt.IsSequenceStart = false;
            evt.Standbys.Clear();

            CQEvent previousEventSeqStart = previousEvent.sequenceStartEvent;
            Show.RefactorSequence(previousEventSeqStart);

            CueGrid.SetSequenceMenuOptions(previousEvent);
            CueGrid.SetSequenceMenuOptions(evt);

            CueGrid.UnselectAll();
            CueLights.ClearAllLights();
            CueGrid.Refresh();
            SetUpdatesPending(true);

            System.Xml.XmlDocument xml = Show.GenerateXml();
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(new StringWriter());
            xml.WriteTo(writer);
        }

        /// <summary>
        /// Merges the operator cues of the specified event with the operator cues of the following sequence.
        /// Sets the next event sequence start to false, the current event sequence end to false, and 
        /// clears the standbys of this event. Refactors the sequence.
        /// </summary>
        public void HandleSeqMergeNext(CQEvent evt)
        {
            // Only a sequence end can merge forward, and the following event must exist and not be
            // the STOP event. The follower loses its start flag and its standbys, and the combined
            // run is rebuilt from `evt`'s sequence start.
            if (!evt.IsSequenceEnd) return;

            int evtIdx = Show.Events.IndexOf(evt);

            if (evtIdx == -1) return;

            if (evt.EventType == CQEventType.STOP) return;

            int nextEventIdx = evtIdx + 1;

            if (nextEventIdx >= Show.EventsCount) return;

            CQEvent nextEvent = Show.Events[nextEventIdx];
            if (nextEvent.EventType == CQEventType.STOP) return;

            nextEvent.IsSequenceStart = false;
            evt.IsSequenceEnd = false;
            nextEvent.Standbys.Clear();

            CQEvent nextEventSeqStart = evt.sequenceStartEvent;
            Show.RefactorSequence(nextEventSeqStart);

            CueGrid.SetSequenceMenuOptions(nextEvent);
            CueGrid.SetSequenceMenuOptions(evt);

            CueGrid.UnselectAll();
            CueLights.ClearAllLights();
            CueGrid.Refresh();
            SetUpdatesPending(true);
        }

        #endregion
        #region ADD CUE

        /// <summary>
        /// Builds a cue for the pressing operator, taking the cue number and cue point number from
        /// the light's `GenerateNewCueName`.
        /// </summary>
        private CQCue CreateCue(CueLight cueLight)
        {
            CQCueName cueName = cueLight.GenerateNewCueName();

            return new CQCue
            {
                OperatorName = cueLight.CueLightName,
                CueNumber = cueName.CueNumber,
                CuePointNumber = cueName.CuePointNumber
            };
        }

        /// <summary>
        /// A sequence start refers to itself as its `sequenceStartEvent`. It is timed at the
        /// standby press, and `GoStandingBy` later moves that time to the first go. Both position
        /// pointers move to it, so the following standbys and gos attach here.
        /// </summary>
        private void AddNewSequenceStart(string cueLightName)
        {
            CQEvent evt = new CQEvent();
            evt.EventType = CQEventType.CUE;
            evt.ScheduledTime = VideoPosition;
            evt.IsSequenceStart = true;
            evt.sequenceStartEvent = evt;
            evt.AddStandbyForOperator(cueLightName);

            Show.Events.Add(evt);
            CueGrid.Refresh();

            CurrentSequenceStart = evt;
            CurrentEvent = evt;
        }

        #endregion

        #region NOTIFY STANDBY

        public void HandleNotifyStandby(CueLight cueLight)
        {
        }

        #endregion
        #region MEDIA OPENED

        /// <summary>
        /// Records the video length on the show and scales the progress bar from 0 to the duration
        /// once the media is loaded. It also sets the global operator voice volume to 0.7.
        /// </summary>
        public void HandleMediaOpened()
        {
            Show.VideoLength = VideoController.VideoDuration;
            CQGlobals.OperatorVoices.Volume = 0.7;
            VideoProgress.Calibrate(0, VideoController.VideoDuration);
        }
        #endregion

        #region VIDEO MARKER HANDLERS

        /// <summary>
        /// Playback uses one marker at a time. GOSTART at an event's time shows its lights and
        /// schedules GOGO at time + `GO_TIMER_DELAY`. GOGO clears the gos and advances, scheduling
        /// the next GOSTART or STOP. STOP ends the show. Other marker types are ignored.
        /// </summary>
        public void HandleVideoMarkerEvent(CQVideoMarker videoMarker)
        {
            switch (videoMarker.MarkerType)
            {
                case CQVideoMarkerType.GOSTART:
                    HandleGoStartVideoMarker(videoMarker.VideoEvent);
                    break;
                case CQVideoMarkerType.GOGO:
                    HandleGoEndVideoMarker(videoMarker.VideoEvent);
                    break;
                case CQVideoMarkerType.STOP:
                    HandleStopVideoMarker();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Standbys are shown only when the event opens a sequence. Events inside a sequence keep
        /// the standbys already lit.
        /// </summary>
        private void HandleGoStartVideoMarker(CQEvent evt)
        {
            if (evt.IsSequenceStart)
            {
                CueLights.SetStandbys(evt);
            }

            CueGrid.SelectEvent(evt);

            CueLights.SetSteadyGos(evt);

            SetupNextVideoMarker(evt, CQVideoMarkerType.GOGO);
        }

        private void HandleGoEndVideoMarker(CQEvent evt)
        {
            CueLights.ClearGos();
            CueGrid.DeselectAll();

            // A sequence end also clears the standby lights before the next sequence.
            if (evt.IsSequenceEnd)
            {
                CueLights.ClearAllLights();
            }

            AdvanceEvent();
        }

        /// <summary>
        /// If there is no next event, no marker is scheduled and playback simply stops advancing. A
        /// sequence start updates `CurrentSequenceStart`. A STOP event gets a STOP marker; anything
        /// else gets a GOSTART marker.
        /// </summary>
        private void AdvanceEvent()
        {
            CurrentEvent = GetNextEvent();

            if (CurrentEvent == null) return;

            if (CurrentEvent.IsSequenceStart) CurrentSequenceStart = CurrentEvent;

            if (CurrentEvent.EventType == CQEventType.STOP)
            {
                SetupNextVideoMarker(CurrentEvent, CQVideoMarkerType.STOP);
            }
            else
            {
                SetupNextVideoMarker(CurrentEvent, CQVideoMarkerType.GOSTART);
            }
        }

        /// <summary>
        /// `CuePointer` must index the event whose GOGO just fired. It is set by `PlayFromStart`,
        /// `PlayFromNonSelected`, `PlayFromLimbo` and grid selection. A STOP at the pointer is
        /// returned without advancing. Otherwise the pointer moves on: for example, at 3 it becomes
        /// 4 and event 4 is returned.
        /// </summary>
        private CQEvent GetNextEvent()
        {
            CQEvent evt = Show.GetEvent(CuePointer);

            if (evt.EventType == CQEventType.STOP)
            {
                return evt;
            }

            CuePointer++;

            return Show.GetEvent(CuePointer);
        }

        /// <summary>
        /// Reaching the STOP marker switches to STOPPED, which clears markers and re-enables the
        /// lights, and then tells the user the show is over.
        /// </summary>
        private void HandleStopVideoMarker()
        {
            OperatorMode = CQOperatorMode.STOPPED;

            CQModalDialog dialog = new CQModalDialog(endOfShowDialogConfig);
            dialog.ShowDialog();
        }

        #endregion
        #region VIDEO CONTROL HANDLER

        public void HandleVideoPositionEvent(int videoPosition)
        {
        }

        public void HandleVideoCued(int newVideoTime)
        {

        }

        /// <summary>
        /// The end-of-video dialog is shown first. While recording, the open sequence is closed and
        /// a STOP event is appended at the end position, which counts as an unsaved change. Every
        /// mode then goes to STOPPED.
        /// </summary>
        public void HandleMediaEnded()
        {
            CQModalDialog dialog = new CQModalDialog(endOfVideoDialogConfig);
            dialog.ShowDialog();

            if (OperatorMode == CQOperatorMode.RECORDING)
            {
                HandleMediaEndedRecording();
                SetUpdatesPending(true);
            }

            OperatorMode = CQOperatorMode.STOPPED;
        }

        /// <summary>
        /// `FixLastEvent` runs before the STOP is added, so it acts on the last recorded event
        /// rather than on the STOP.
        /// </summary>
        private void HandleMediaEndedRecording()
        {
            FixLastEvent();

            CQEvent stopEvent = new CQEvent();
            stopEvent.EventType = CQEventType.STOP;
            stopEvent.ScheduledTime = VideoController.VideoPosition;
            Show.Events.Add(stopEvent);
        }

        /// <summary>
        /// Called on each video timer tick to keep the progress bar in step with the video.
        /// </summary>
        public void HandleVideoTimerTick()
        {
            VideoProgress.UpdateVideoPosition(VideoPosition);
        }
        #endregion
        #region GRID CHANGE EVENT HANDLERS

        /// <summary>
        /// Selecting a row makes it the current event and moves `CuePointer` and the video to its
        /// time, so a later play continues from there. A STOP row clears the lights. Any other row
        /// lights its sequence's standbys and its own gos. A null selection is ignored.
        /// </summary>
        public void HandleCueGridSelectionChanged()
        {
            CQEvent evt = CueGrid.SelectedEvent;

            if (evt == null) return;

            CurrentEvent = evt;
            CuePointer = Show.Events.IndexOf(CurrentEvent);

            VideoController.VideoPosition = evt.ScheduledTime;
            VideoProgress.UpdateVideoPosition(evt.ScheduledTime);

            if (CurrentEvent.EventType == CQEventType.STOP)
            {
                CueLights.ClearAllLights();
                return;
            }

            CueLights.SetStandbys(CurrentEvent.sequenceStartEvent);

            CueLights.SetSteadyGos(CurrentEvent);
        }

        /// <summary>
        /// STOP events go to their own dialog. Otherwise the dialog edits a working copy by index,
        /// and cancel leaves everything unchanged. If standbys were changed they are written to the
        /// event's sequence start. If that dialog has no updated sequence start, the method returns
        /// before copying anything.
        /// </summary>
        public void HandleCueGridItemEdit(CQEvent evt)
        {
            if (evt.EventType == CQEventType.STOP)
            {
                HandleEditStopEvent(evt);
                return;
            }

            int evtIdx = Show.Events.IndexOf(evt);

            EditorEventEditDialog editor = new EditorEventEditDialog(Show);
            editor.EditEvent(evtIdx);
            editor.ShowDialog();

            if (editor.CloseOption == EditorEventEditDialog.CLOSE_CANCEL) return;

            if (editor.StandbysUpdated)
            {
                CQEvent sequenceStart = evt.sequenceStartEvent;
                if (editor.UpdatedSequenceStart == null) return;

                sequenceStart.Standbys = editor.UpdatedSequenceStart.Standbys;
            }

            // After copying the edits, the video and progress bar jump to the event's (possibly
            // new) time and the whole show is refactored.
            evt.CopyFrom(editor.UpdatedEvent);

            VideoController.VideoPosition = evt.ScheduledTime;
            VideoProgress.UpdateVideoPosition(evt.ScheduledTime);

            Show.RefactorShow();

            CueGrid.Refresh();
            SetUpdatesPending(true);
        }

        /// <summary>
        /// Only the STOP event's time can be changed. The video follows the new time.
        /// </summary>
        private void HandleEditStopEvent(CQEvent evt)
        {
            if (evt.EventType != CQEventType.STOP) return;

            int evtIdx = Show.Events.IndexOf(evt);

            EditorStopEventEditDialog editor = new EditorStopEventEditDialog(Show);
            editor.EditEvent(evt, evtIdx);
            editor.ShowDialog();

            if (editor.CloseOption == EditorStopEventEditDialog.CLOSE_CANCEL) return;

            evt.ScheduledTime = editor.UpdatedStopEventTime;

            VideoController.VideoPosition = evt.ScheduledTime;
            VideoProgress.UpdateVideoPosition(evt.ScheduledTime);

            CueGrid.Refresh();
            SetUpdatesPending(true);
        }

        /// <summary>
        /// START and STOP events cannot be deleted, and the user must confirm. The categories are
        /// tested in order (single cue, sequence end, sequence start, simple cue), and the first
        /// one that matches decides how the surrounding sequence is repaired.
        /// </summary>
        public void HandleCueGridItemDelete(CQEvent evt)
        {
            int rowNo = Show.Events.IndexOf(evt);
            if (rowNo < 0 || rowNo > Show.Events.Count) return;

            if (evt.EventType == CQEventType.START) return;
            if (evt.EventType == CQEventType.STOP) return;

            CQModalDialog dialog = new CQModalDialog(confirmEventDeleteDialogConfig);
            dialog.ShowDialog();

            if (!dialog.CloseOption) return;

            if (evt.IsSingleCue)
            {
                DeleteSingleCue(rowNo);
                CueLights.ClearAllLights();
            }
            else if (evt.IsSequenceEnd)
            {
                DeleteSequenceEnd(rowNo);
                CueLights.ClearAllLights();
            }
            else if (evt.IsSequenceStart)
            {
                DeleteSequenceStart(rowNo);
                CueLights.ClearAllLights();
            }
            else if (evt.IsSimpleCue)
            {
                DeleteSimpleCue(rowNo);
                CueLights.ClearAllLights();
            };
        }

        /// <summary>
        /// Inserts are refused past the trial limit, and before the START or STOP event. An index
        /// below 1 is also refused.
        /// </summary>
        public void HandleCueGridItemInsertBefore(CQEvent evt)
        {
            if (TrialLimitExceeded())
            {
                CQModalDialog dialog = new CQModalDialog(trialLimitExceededDialogConfig);
                dialog.ShowDialog();
                return;
            }

            if (evt.EventType == CQEventType.START)
            {
                CQModalDialog dialog = new CQModalDialog(insertBeforeStartDialogConfig);
                dialog.ShowDialog();
                return;
            }

            if (evt.EventType == CQEventType.STOP)
            {
                CQModalDialog dialog = new CQModalDialog(insertBeforeEndDialogConfig);
                dialog.ShowDialog();
                return;
            }

            int evtIdx = Show.Events.IndexOf(evt);

            if (evtIdx < 1 || evtIdx >= Show.Events.Count) return;

            // The draft is timed one second before the target and joins the target's sequence. For
            // example, a target at 45000 gives a draft at 44000 placed at the target's index,
            // which pushes the target down one row.
            CQEvent newCueEvent = new CQEvent();
            newCueEvent.ScheduledTime = evt.ScheduledTime - 1000;// default to one second before target
            newCueEvent.EventType = CQEventType.CUE;
            newCueEvent.sequenceStartEvent = evt.sequenceStartEvent;

            // The draft is inserted before the dialog opens because the dialog edits it by index.
            // Cancel removes it again.
            Show.Events.Insert(evtIdx, newCueEvent);
            CueGrid.Refresh();

            int newIdx = Show.Events.IndexOf(newCueEvent);

            EditorEventEditDialog editor = new EditorEventEditDialog(Show);
            editor.AddEvent(newIdx);
            editor.ShowDialog();

            if (editor.CloseOption == EditorEventEditDialog.CLOSE_CANCEL)
            {
                Show.Events.RemoveAt(newIdx);
                CueGrid.Refresh();
                return;
            };

            newCueEvent.CopyFrom(editor.UpdatedEvent);

            // Its a sequence start
            if (evt.IsSequenceStart)
            {
                evt.IsSequenceStart = false;
                newCueEvent.IsSequenceStart = true;
            }

            Show.RefactorSequence(newCueEvent);
            CueGrid.Refresh();

            SetUpdatesPending(true);
        }

        /// <summary>
        /// This mirrors insert-before: refused after STOP or START or past the trial limit. The
        /// draft is timed one second after the target and placed right after it.
        /// </summary>
        public void HandleCueGridItemInsertAfter(CQEvent evt)
        {
            if (TrialLimitExceeded())
            {
                CQModalDialog dialog = new CQModalDialog(trialLimitExceededDialogConfig);
                dialog.ShowDialog();
                return;
            }

            if (evt.EventType == CQEventType.STOP)
            {
                CQModalDialog dialog = new CQModalDialog(insertAfterEndDialogConfig);
                dialog.ShowDialog();
                return;
            }

            if (evt.EventType == CQEventType.START)
            {
                CQModalDialog dialog = new CQModalDialog(insertAfterStartDialogConfig);
                dialog.ShowDialog();
                return;
            }

            int evtIdx = Show.Events.IndexOf(evt);

            if (evtIdx < 0 || evtIdx >= Show.Events.Count) return;

            CQEvent newCueEvent = new CQEvent();
            newCueEvent.ScheduledTime = evt.ScheduledTime + 1000;
            newCueEvent.EventType = CQEventType.CUE;
            newCueEvent.sequenceStartEvent = evt.sequenceStartEvent;

            Show.Events.Insert(evtIdx + 1, newCueEvent);
            CueGrid.Refresh();

            int newIdx = Show.Events.IndexOf(newCueEvent);

            EditorEventEditDialog editor = new EditorEventEditDialog(Show);
            editor.AddEvent(newIdx);
            editor.ShowDialog();

            if (editor.CloseOption == EditorEventEditDialog.CLOSE_CANCEL)
            {
                Show.Events.RemoveAt(newIdx);
                CueGrid.Refresh();
                return;
            };

            newCueEvent.CopyFrom(editor.UpdatedEvent);

            // Its a sequence end
            if (evt.IsSequenceEnd)
            {
                evt.IsSequenceEnd = false;
                newCueEvent.IsSequenceEnd = true;
            }

            Show.RefactorSequence(newCueEvent);
            CueGrid.Refresh();

            SetUpdatesPending(true);
        }

        /// <summary>
        /// A single cue stands alone, so removing the row needs no sequence refactor.
        /// </summary>
        public void DeleteSingleCue(int rowNo)
        {
            Show.Events.RemoveAt(rowNo);
            CueGrid.Refresh();
            SetUpdatesPending(true);
        }

        /// <summary>
        /// Deleting a sequence start hands its start flag and standbys to the next event, then
        /// refactors the whole show. If the next event is STOP, only the start is removed. If there
        /// is no next event, nothing is deleted.
        /// </summary>
        public void DeleteSequenceStart(int rowNo)
        {
            CQEvent evt = Show.GetEvent(rowNo);
            CQEvent nextEvent = Show.GetEvent(rowNo + 1);

            if (nextEvent == null) return;

            if (nextEvent.EventType == CQEventType.STOP)
            {
                Show.Events.RemoveAt(rowNo);
                CueGrid.Refresh();
                SetUpdatesPending(true);
                return;
            }

            nextEvent.IsSequenceStart = true;
            nextEvent.Standbys = evt.Standbys;
            Show.Events.RemoveAt(rowNo);

            CueGrid.Refresh();
            SetUpdatesPending(true);
            Show.RefactorShow();
        }

        /// <summary>
        /// Deleting a sequence end makes the previous row the end. For example, removing an end at
        /// row 5 flags row 4 as the end. If there is no previous row, nothing is deleted.
        /// </summary>
        public void DeleteSequenceEnd(int rowNo)
        {
            CQEvent evt = Show.GetEvent(rowNo - 1);

            if (evt == null) return;

            evt.IsSequenceEnd = true;
            Show.Events.RemoveAt(rowNo);
            CueGrid.Refresh();
            SetUpdatesPending(true);
            Show.RefactorShow();
        }

        /// <summary>
        /// The sequence start is captured before the row is removed so that the remaining events
        /// can be refactored from it afterward.
        /// </summary>
        public void DeleteSimpleCue(int rowNo)
        {
            CQEvent evt = Show.GetEvent(rowNo);
            CQEvent evtSeqStart = evt.sequenceStartEvent;

            Show.Events.RemoveAt(rowNo);

            CueGrid.Refresh();
            SetUpdatesPending(true);

            Show.RefactorSequence(evtSeqStart);
        }

        #endregion
        #region MISC UTILS

        /// <summary>
        /// Setting true pushes a snapshot onto the undo stack on every call and enables Save and
        /// Undo. Setting false only disables both buttons and pushes nothing, so save and full undo
        /// leave the history alone.
        /// </summary>
        private void SetUpdatesPending(bool updatesPending)
        {
            UpdatesPending = updatesPending;
            if (updatesPending)
            {
                UndoHandler.Push(Show);
                ShowControls.BtnSave.IsEnabled = true;
                ShowControls.BtnUndo.IsEnabled = true;
            }
            else
            {
                ShowControls.BtnSave.IsEnabled = false;
                ShowControls.BtnUndo.IsEnabled = false;
            }
        }

        #endregion
        #region PLAY BUTTON

        /// <summary>
        /// Playback runs only after the show passes its checks. A paused playback resumes by
        /// changing mode only. Otherwise the start point is chosen: at the first cue time or with
        /// row 0 selected, play from the start. With no selection, play from the start if at or
        /// past the last event, otherwise from the current position. With a row selected, play from
        /// that event.
        /// </summary>
        public void HandlePlayClick()
        {
            if (!ShowChecker.CheckShow(Show)) return;

            if (OperatorMode == CQOperatorMode.PAUSED_PLAYBACK)
            {
                OperatorMode = CQOperatorMode.PLAYBACK;
                return;
            }

            if (!Show.StreamVideo && !File.Exists(Show.FullPathToVideo))
            {
                CQModalDialog dialog = new CQModalDialog(videoNotFoundDialogConfig);
                dialog.ShowDialog();
                return;
            }

            if (VideoController.VideoPosition == Show.FirstCueTime)
            {
                PlayFromStart();
                return;
            }

            int selectedIdx = CueGrid.SelectedRowIndex;

            if (selectedIdx == 0)
            {
                PlayFromStart();
                return;
            }

            if (selectedIdx == -1)
            {
                if (VideoController.VideoPosition >= Show.LastEventTime) PlayFromStart();
                else PlayFromNonSelected();
                return;
            }

            CQEvent evt = Show.GetEvent(selectedIdx);

            PlayFromEvent(evt);
        }

        /// <summary>
        /// Lights the START event's standbys and schedules its GOGO directly, so the first marker
        /// advances to event 1 after `GO_TIMER_DELAY`.
        /// </summary>
        private void PlayFromStart()
        {
            CuePointer = 0;
            CueLights.ClearAllLights();
            CueLights.SetStandbys(Show.GetEvent(0));
            CurrentEvent = Show.GetEvent(0);
            CueGrid.SelectEvent(CurrentEvent);

            VideoController.SetVideoPosition(CurrentEvent.ScheduledTime);
            SetupNextVideoMarker(CurrentEvent, CQVideoMarkerType.GOGO);
            OperatorMode = CQOperatorMode.PLAYBACK;
        }

        /// <summary>
        /// Playing from the current position lights the standbys of whichever sequence covers it.
        /// If no sequence covers it, the limbo path is taken. The next event after the position
        /// gets a GOSTART, or a STOP marker if it is the STOP event. If nothing follows, the mode
        /// is left unchanged.
        /// </summary>
        private void PlayFromNonSelected()
        {
            CueLights.ClearAllLights();

            int currentVideoPosition = VideoController.VideoPosition;

            CQEvent beforePositionEvent = Show.GetStandbyEventForTime(currentVideoPosition);

            if (beforePositionEvent == null)
            {
                PlayFromLimbo();
                return;
            }

            CueLights.SetStandbys(beforePositionEvent);

            CQEvent afterPositionEvent = Show.GetEventAfterTime(currentVideoPosition);
            if (afterPositionEvent == null) return;

            CuePointer = Show.Events.IndexOf(afterPositionEvent);
            CurrentEvent = afterPositionEvent;

            CueLights.SetStandbys(beforePositionEvent);

            if (afterPositionEvent.EventType == CQEventType.STOP)
            {
                SetupNextVideoMarker(afterPositionEvent, CQVideoMarkerType.STOP);
            }
            else
            {
                SetupNextVideoMarker(afterPositionEvent, CQVideoMarkerType.GOSTART);
            }

            OperatorMode = CQOperatorMode.PLAYBACK;
        }

        /// <summary>
        /// Between sequences there are no standbys to show, so only the next event's marker is
        /// scheduled.
        /// </summary>
        private void PlayFromLimbo()
        {
            CueLights.ClearAllLights();

            int currentVideoPosition = VideoController.VideoPosition;

            CQEvent afterPositionEvent = Show.GetEventAfterTime(currentVideoPosition);

            if (afterPositionEvent == null) return;

            CuePointer = Show.Events.IndexOf(afterPositionEvent);
            CurrentEvent = afterPositionEvent;

            if (afterPositionEvent.EventType == CQEventType.STOP)
            {
                SetupNextVideoMarker(afterPositionEvent, CQVideoMarkerType.STOP);
            }
            else
            {
                SetupNextVideoMarker(afterPositionEvent, CQVideoMarkerType.GOSTART);
            }

            OperatorMode = CQOperatorMode.PLAYBACK;
        }

        /// <summary>
        /// Jumps to the event, lights the standbys for its time and its own gos, and schedules its
        /// GOGO so that playback advances from there.
        /// </summary>
        private void PlayFromEvent(CQEvent evt)
        {
            CQEvent standbyEvent = Show.GetStandbyEventForTime(evt.ScheduledTime);

            VideoController.VideoPosition = evt.ScheduledTime;

            CueLights.ClearAllLights();
            CurrentEvent = evt;

            CueLights.SetStandbys(standbyEvent);

            CueLights.SetSteadyGos(evt);

            SetupNextVideoMarker(evt, CQVideoMarkerType.GOGO);

            OperatorMode = CQOperatorMode.PLAYBACK;
        }

        /// <summary>
        /// GOGO fires `GO_TIMER_DELAY` after the event, so gos stay lit for that long. For example,
        /// an event at 64500 with delay D fires at 64500+D. Every other handled type fires at the
        /// event time. Unknown types schedule nothing.
        /// </summary>
        private void SetupNextVideoMarker(CQEvent evt, CQVideoMarkerType markerType)
        {
            int scheduledTime;

            switch (markerType)
            {
                case CQVideoMarkerType.GOSTART:
                    scheduledTime = evt.ScheduledTime;
                    break;
                case CQVideoMarkerType.CALLSTANDBYS:
                    scheduledTime = evt.ScheduledTime;
                    break;
                case CQVideoMarkerType.GOGO:
                    scheduledTime = evt.ScheduledTime + CQGlobals.GO_TIMER_DELAY;
                    break;
                case CQVideoMarkerType.STOP:
                    scheduledTime = evt.ScheduledTime;
                    break;
                default:
                    return;
            }

            VideoController.SetNextVideoMarker(evt, markerType, scheduledTime);
        }

        #endregion
        #region PAUSE BUTTON

        /// <summary>
        /// Pause toggles between each active mode and its paused form. Resuming a recording also
        /// restarts the video. Resuming playback only changes the mode. Pressing pause while
        /// stopped does nothing.
        /// </summary>
        public void HandlePauseClick()
        {
            switch (OperatorMode)
            {
                case CQOperatorMode.RECORDING:
                    OperatorMode = CQOperatorMode.PAUSED_RECORD;
                    break;
                case CQOperatorMode.PLAYBACK:
                    OperatorMode = CQOperatorMode.PAUSED_PLAYBACK;
                    break;
                case CQOperatorMode.PAUSED_PLAYBACK:
                    OperatorMode = CQOperatorMode.PLAYBACK;
                    break;
                case CQOperatorMode.PAUSED_RECORD:
                    OperatorMode = CQOperatorMode.RECORDING;
                    PlayVideo();
                    break;
                default:
                    break;
            }
        }

        #endregion
        #region RECORD BUTTON

        /// <summary>
        /// The count includes the START and STOP events. With maximum M, a show of M−1 events may
        /// still grow, and one of M is blocked.
        /// </summary>
        private bool TrialLimitExceeded()
        {
            if (!CQGlobals.IsTrial()) return false; // cannot be trial limit exceeded if its not a trial.
            if (Show.Events.Count < CQGlobals.STUDIO_TRIAL_MAX_EVENTS) return false;

            return true;
        }

        /// <summary>
        /// After the checks and the trial limit, a paused recording resumes directly. Otherwise the
        /// next cue numbers are refreshed and the last event picks the path: a lone START begins
        /// front-of-house recording, and a STOP begins appending. A show with one event that is not
        /// START does nothing.
        /// </summary>
        public void HandleRecordClick()
        {
            if (!ShowChecker.CheckShow(Show, true, true, false)) return;

            if (TrialLimitExceeded())
            {
                CQModalDialog dialog = new CQModalDialog(trialLimitExceededDialogConfig);
                dialog.ShowDialog();
                return;
            }

            if (OperatorMode == CQOperatorMode.PAUSED_RECORD)
            {
                OperatorMode = CQOperatorMode.RECORDING;
                PlayVideo();
                return;
            }

            CueLights.UpdateNextCueNumbers(Show);

            CQEvent lastEvent = Show.EventsConfig.LastEvent;

            if (lastEvent == null) return;

            if (lastEvent.EventType == CQEventType.START)
            {
                SetRecordingFrontOfHouse();
                return;
            }

            if (Show.Events.Count == 1) return;

            if (lastEvent.EventType == CQEventType.STOP)
            {
                SetRecordingAppend();
                return;
            }
        }

        /// <summary>
        /// If the video is past the last event, recording resumes from the current position.
        /// Otherwise it resumes from the last event's time.
        /// </summary>
        private void SetRecordingAppend()
        {
            int vidPos = VideoController.VideoPosition;
            int showEndPos = Show.LastEventTime;

            if (vidPos > showEndPos)
            {
                RecordFromCurrentVideoPosition();
                return;
            }

            RecordFromLastEvent();
        }

        /// <summary>
        /// The position is read before the dialog and reapplied before playing. The STOP event is
        /// removed so that new events follow the existing ones, and recording starts in LIMBO with
        /// every light cleared.
        /// </summary>
        private void RecordFromCurrentVideoPosition()
        {
            int currentVideoPosition = VideoController.VideoPosition;

            CQModalDialog dialog = new CQModalDialog(recordFromCurrentPositionDialogConfig);
            dialog.ShowDialog();

            if (!dialog.CloseOption) return;

            CQEvent lastEvent = Show.EventsConfig.LastEvent;

            if (lastEvent != null)
            {
                if (lastEvent.EventType == CQEventType.STOP)
                {
                    Show.Events.Remove(lastEvent);
                    CueGrid.Refresh();
                }
            }

            CueLights.ClearAllLights();

            CueingMode = CQCueingMode.LIMBO;
            OperatorMode = CQOperatorMode.RECORDING;

            VideoController.VideoPosition = currentVideoPosition;
            PlayVideo();
        }

        /// <summary>
        /// Removes the STOP event, then seeks to the time of the new last event. The video restarts
        /// in LIMBO recording with every light cleared.
        /// </summary>
        private void RecordFromLastEvent()
        {
            CQModalDialog dialog = new CQModalDialog(recordFromLastEventDialogConfig);
            dialog.ShowDialog();

            if (!dialog.CloseOption) return;

            CueLights.ClearAllLights();

            CQEvent lastEvent = Show.EventsConfig.LastEvent;

            if (lastEvent != null)
            {
                if (lastEvent.EventType == CQEventType.STOP)
                {
                    Show.Events.Remove(lastEvent);
                    CueGrid.CueGrid.Items.Refresh();
                }
            }

            // Reset the video to the last event in the show.
            CQEvent lastEventAfterRemove = Show.EventsConfig.LastEvent;
            VideoController.SetVideoPosition(lastEventAfterRemove.ScheduledTime);

            CueLights.ClearAllLights();

            CueingMode = CQCueingMode.LIMBO;
            OperatorMode = CQOperatorMode.RECORDING;

            PlayVideo();
        }

        /// <summary>
        /// Used when only the START event exists. START is retimed to the current video position
        /// and becomes both the current event and the sequence start. The video is not started
        /// here; the first go in `GoStarting` starts it.
        /// </summary>
        private void SetRecordingFrontOfHouse()
        {
            CQModalDialog dialog = new CQModalDialog(recordFromFohDialogConfig);
            dialog.ShowDialog();

            if (!dialog.CloseOption) return;

            CQEvent firstEvent = Show.EventsConfig.LastEvent;
            firstEvent.ScheduledTime = VideoController.GetVideoPosition();
            CueGrid.Refresh();

            CurrentSequenceStart = firstEvent;
            CurrentEvent = firstEvent;

            VideoController.SetVideoPosition(firstEvent.ScheduledTime);

            CueLights.ClearAllLights();
            CueingMode = CQCueingMode.FOH_CLEARANCE;
            OperatorMode = CQOperatorMode.RECORDING;
        }

        #endregion
        #region STOP BUTTON

        /// <summary>
        /// Stopping a recording goes through `SetStoppedRecording` so that the recorded events are
        /// closed off. Stopping playback only changes the mode.
        /// </summary>
        public void HandleStopClick()
        {
            switch (OperatorMode)
            {
                case CQOperatorMode.RECORDING:
                    SetStoppedRecording();
                    break;
                case CQOperatorMode.PLAYBACK:
                    OperatorMode = CQOperatorMode.STOPPED;
                    break;
                case CQOperatorMode.PAUSED_PLAYBACK:
                    OperatorMode = CQOperatorMode.STOPPED;
                    break;
                case CQOperatorMode.PAUSED_RECORD:
                    SetStoppedRecording();
                    break;
                case CQOperatorMode.STOPPED:
                default:
                    break;
            }
        }

        /// <summary>
        /// Nothing is appended when the show still holds just one event with no cues, that is,
        /// nothing was recorded. Otherwise the last event is closed, a STOP is added at the current
        /// position, and the show is refactored.
        /// </summary>
        private void SetStoppedRecording()
        {
            CQLogger.Debug("Setting stopped recording");

            OperatorMode = CQOperatorMode.STOPPED;

            if (Show.Events.Count == 1 && Show.Events[0].OperatorCues.Count == 0)
            {
                return;
            }

            FixLastEvent();

            CQEvent evt = new CQEvent();
            evt.EventType = CQEventType.STOP;
            evt.ScheduledTime = VideoController.VideoPosition;
            Show.Events.Add(evt);

            SetUpdatesPending(true);
            CueGrid.ScrollToEnd();
            CueGrid.UnselectAll();

            CueLights.ClearAllLights();

            Show.RefactorShow();
        }

        /// <summary>
        /// Does nothing on an empty list. A trailing sequence start with no cues holds only
        /// standbys, so it is dropped. Otherwise the last event is marked as the sequence end.
        /// </summary>
        private void FixLastEvent()
        {
            if (Show.Events.Count == 0) return;

            CQEvent lastEvent = Show.LastEvent;

            // If the last event is a sequence start, but has no cues, it is only a 
            // standby, so remove this event.
            if (lastEvent.IsSequenceStart && lastEvent.OperatorCues.Count == 0)
            {
                Show.Events.Remove(lastEvent);
                return;
            }

            lastEvent.IsSequenceEnd = true;
        }
        #endregion
        #region VIDEO CONTROL BUTTONS

        /// <summary>
        /// Clamps the target to the range 0 to duration. For example, 30 seconds back from 20000
        /// gives −10000, which is clamped to 0. Then the lights show that time's standbys, and the
        /// gos and grid row only if an event sits exactly at that time; otherwise the gos are
        /// cleared and the grid deselected.
        /// </summary>
        private void CueVideo(int videoPos)
        {
            int minPos = 0;
            int maxPos = VideoController.VideoDuration;

            int pos = videoPos;
            pos = Math.Min(pos, maxPos);
            pos = Math.Max(pos, minPos);

            VideoPosition = pos;
            VideoProgress.UpdateVideoPosition(VideoPosition);

            CQEvent standbysEvent = Show.GetStandbyEventForTime(pos);
            CueLights.SetStandbys(standbysEvent);

            CQEvent cueEvent = Show.GetEventAtTime(pos);
            if (cueEvent == null)
            {
                CueLights.ClearGos();
                CueGrid.DeselectAll();
                return;
            }

            CueLights.SetSteadyGos(cueEvent);
            CueGrid.SelectEvent(cueEvent);
        }

        public void Handle5mBack()
        {
            // 300000 ms is five minutes. Each jump button goes through `CueVideo`, which clamps
            // the result and resyncs the lights.
            CueVideo(VideoPosition - 300000);
        }

        public void Handle30sBack()
        {
            CueVideo(VideoPosition - 30000);
        }

        public void Handle1sBack()
        {
            CueVideo(VideoPosition - 1000);
        }

        public void Handle1sForward()
        {
            CueVideo(VideoPosition + 1000);
        }

        public void Handle30sForward()
        {
            CueVideo(VideoPosition + 30000);
        }

        public void Handle5mForward()
        {
            CueVideo(VideoPosition + 300000);
        }
        #endregion

        #region EXIT BUTTON

        /// <summary>
        /// Closing goes through the window, so the unsaved-changes check in `HandleWindowClosing`
        /// still applies.
        /// </summary>
        internal void HandleExitClick()
        {
            MainWindow.Close();
        }

        #endregion
        #region SAVE BUTTON

        /// <summary>
        /// Pending state is cleared only when the saver reports success. The saver's choice then
        /// either keeps the editor open or closes the window.
        /// </summary>
        internal void HandleSaveClick()
        {
            EditorShowSaver saver = new EditorShowSaver(MainWindow);
            saver.SaveShow(Show);
            if (!saver.ShowSaved) return;
            SetUpdatesPending(false);

            if (saver.ContinueEditingAfterSave)
            {
                CQLogger.Debug("Continue editing after save");
                return;
            }

            CQLogger.Debug("Quit editing after save");
            MainWindow.Close();
        }

        private void SetMessageText(string messageText)
        {
            MainWindow.LblWarningMessage.Content = messageText;
        }

        #endregion
        #region SHOW CONFIG BUTTON

        /// <summary>
        /// The dialog edits a clone, so cancelling leaves `Show` untouched. On accept, `Show`
        /// becomes a further clone of the edited copy and is refactored. Cue lights, the static
        /// light config, the video source (only if changed) and the timecode display are reloaded,
        /// and the grid is re-initialised for the new instance.
        /// </summary>
        internal void HandleConfigClick()
        {
            CQShow cloneShow = Show.Clone();

            EditorShowConfigWindow editor = new EditorShowConfigWindow(cloneShow, MainWindow);
            editor.TitleText = "Show Settings for " + Show.ShowName;
            editor.ShowDialog();

            if (editor.CloseOption == false) return;

            Show = cloneShow.Clone();
            Show.RefactorShow();

            CueLights.Configure(Show);
            CQEvent.CueLightsConfig = Show.CueLightsConfig;

            if (Show.VideoUpdated)
            {
                VideoController.SetVideoSource(new Uri(Show.PathToVideoFile));
            }

            if (Show.UseTimeCode)
            {
                CQLogger.Debug("SHow Use time code ");
                TimeCode.Visibility = Visibility.Visible;
                TimeCode.Initialise(Show.TimeCodeData, VideoController);
                TimeCode.Update();
            }
            else
            {
                TimeCode.Visibility = Visibility.Collapsed;
            }

            SetUpdatesPending(true);

            CueGrid.CueGridInit(Show, this);
            CueGrid.Refresh();
        }
        #endregion
        #region UNDO

        /// <summary>
        /// Needs pending updates and a rollback show. The popped snapshot replaces `Show`, the grid
        /// and lights are rebuilt for it, and the video source is reset only if its path differs.
        /// When no updates remain, the buttons are disabled without pushing a new snapshot.
        /// </summary>
        internal void HandleUndoClick()
        {
            if (!UndoHandler.UpdatesPending()) return;
            if (UndoHandler.GetRollbackShow() == null) return;

            CQShow undoShow = UndoHandler.Pop();
            Show = undoShow;

            CueGrid.CueGridInit(Show, this);
            CueGrid.Refresh();

            CueLights.Configure(Show);
            CQEvent.CueLightsConfig = Show.CueLightsConfig;

            var currentSource = new Uri(Show.PathToVideoFile);

            if (!currentSource.Equals(VideoController.GetVideoSource()))
            {
                VideoController.SetVideoSource(new Uri(Show.PathToVideoFile));
            }

            if (!UndoHandler.UpdatesPending()) SetUpdatesPending(false);
        }

        #endregion
        #region DIALOGS

        /// <summary>
        /// Builds every dialog config against `MainWindow`. The callers that read `CloseOption`
        /// (unsaved changes, the three record choices, confirm delete) all use configs with two
        /// button labels.
        /// </summary>
        private void ConfigureDialogs()
        {
            cueLightsDisabledDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "Cue Lights Not Enabled",
                "The cue lights are only enabled when in record mode.",
                "Press Record to start recording events for this show. If you wish to edit or configure the cue light select 'Show Settings'",
                "Continue"
                );

            videoNotFoundDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "Show Configuration Warning",
                "The video file for this show cannot be found.",
                "It seems the video file which was configured in this show can no longer be found. Please check the show settings",
                null,
                "Continue"
                );

            trialLimitExceededDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "Trial Limit Exceeded",
                null,
                "You can only record up to 10 events in this trail version of CallQ Studio",
                null,
                "OK"
                );

            unsavedChangesDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "CallQ Studio",
                "There are unsaved changes",
                "Exit without saving?",
                "No - Return to Editor",
                "Yes - Exit"
                );

            endOfShowDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "CallQ Studio",
                null,
                "You have reached the end of the configured show",
                null,
                "Continue"
                );
            endOfVideoDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "CallQ Studio",
                null,
                "You have reached the end of the video",
                null,
                "Continue"
                );

            insertBeforeStartDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "CallQ Studio",
                null,
                "You cannot insert an event before the show start event",
                null,
                "Continue"
                );
            insertAfterStartDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "CallQ Studio",
                null,
                "You cannot insert an event after the show start event",
                null,
                "Continue"
                );

            insertBeforeEndDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "CallQ Studio",
                null,
                "You cannot insert an event before the stop event",
                null,
                "Continue"
                );
            insertAfterEndDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "CallQ Studio",
                null,
                "You cannot insert an event after the stop event",
                null,
                "Continue"
                );

            recordFromCurrentPositionDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "Recording",
                null,
                "The show will recommence after the current video position.\nAll operators will be stood down\nDo you want to continue?",
                "Cancel",
                "Continue"
                );

            recordFromFohDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "Recording",
                null,
                "The video will start from Front Of House clearance at the current video position. All operators will be stood down" +
                "\nPerform the opening standbys and the first cue to start the video." +
                "\nDo you want to continue?",
                "Cancel",
                "Continue"
                );

            recordFromLastEventDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "Recording",
                null,
                "The show will recommence after the last sequence.\nAll operators will be stood down\nDo you want to continue?",
                "Cancel",
                "Continue"
                );

            confirmEventDeleteDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "Delete Event",
                null,
                "Really delete this event?",
                "No - Cancel",
                "Yes - Delete"
                );

            // This is the later assignment of `endOfVideoDialogConfig`, so this five-argument
            // version is the one `HandleMediaEnded` shows.
            endOfVideoDialogConfig = new CQModalDialogConfig(
                MainWindow,
                "CallQ Studio",
                "Cannot record any more cues",
                "You have reached the end of the video",
                "Continue"
                );
        } // configureDialogs


        #endregion
    } // EditorController
} // CallQ Editor
