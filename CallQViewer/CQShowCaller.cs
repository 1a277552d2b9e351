/*
 * Drives a spoken show caller: it voices standbys, operator thank-yous and go calls through a
 * speech synthesizer, and moves the cue sequence on as each phrase finishes. Every speak call
 * records a command, and the SpeakCompleted handler dispatches on it. INIT reports readiness,
 * STANDBY lights cue lights, THANKYOU moves to the next standby, GOSTART schedules or fires the
 * go, and GOGO reports the event complete. The timing of each step comes from markers set on the
 * video controller. NotifyNextEvent must set currentEvent before the standby and go paths run,
 * since they read it.
 */
using System.Speech.Synthesis;
using WelraRo.Cues;
using WelraRo.Components;
using WelraRo;
using System.Windows.Threading;
using System;
using WelraRo.Dialogs;


namespace CallQViewer
{
    class CQShowCaller
    {
        private CQModalDialogConfig FohClearanceDialogConfig;
        /// <summary>
        /// While this is set, SpeakCompleted resets the volume and skips the command dispatch, so
        /// the sequence does not advance until Resume clears it.
        /// </summary>
        bool interrupted = false;

        public WelraRo.Handlers.CQVideoController VideoController { set { videoController = value; } }

        public SpeechSynthesizer VoiceSynthesizer
        {
            get
            {
                return synthesizer;
            }
        }
        /// <summary>
        /// Values outside 0 to 100 are ignored and leave the volume unchanged.
        /// </summary>
        public void SetVolume(int val)
        {
            if (val >= 0 && val <= 100)
            {
                synthesizer.Volume = val;
            }
        }

        private CQOperatorSpeech operatorSpeech;


        public CueLightPanel CueLights { set { cueLights = value; } }
        private WelraRo.Handlers.CQVideoController videoController;

        private ViewerController viewerController;

        SpeechSynthesizer synthesizer;

        /// <summary>
        /// Index into the standby list. In sequential mode it is the standby being spoken; in
        /// concurrent mode it counts cue lights reported ready.
        /// </summary>
        int currentStandbyPointer = 0;

        /// <summary>
        /// Only the latest command is kept, so the completion handler acts on whatever was set
        /// last.
        /// </summary>
        CQSpeechCommand currentSpeechCommand = CQSpeechCommand.INIT;

        CueLight currentStandbyCueLight = null;

        CQEvent currentStandbyEvent;
        CQEvent currentEvent = null;

        CueLightPanel cueLights;

        CQShow show;

        public CQShowCaller(CueLightPanel cueLights, CQShow show, ViewerController viewerController)
        {
            this.show = show;
            this.cueLights = cueLights;
            this.viewerController = viewerController;
            FohClearanceDialogConfig = new CQModalDialogConfig(viewerController.MainWindow, DIALOG_TITLE, null, "You have Front of House Clearance", null, CONTINUE);

            // Set Up Voice Synthesizer
            CQVoiceSelector voiceSelector = new CQVoiceSelector(show.ShowLanguage);
            // Speech text and voice both follow the show language. When no matching voice is
            // found, a dialog says so and the synthesizer keeps its default voice.
            operatorSpeech = new CQOperatorSpeech(show.ShowLanguage);
            synthesizer = new SpeechSynthesizer();
            string voiceName = voiceSelector.SelectVoice();
            if (voiceName == null)
            {
                string languageName = voiceSelector.GetLanguageName(show.ShowLanguage);
                if (languageName == null)
                {
                    languageName = "Unknown";
                }
                CQModalDialog dialog = new CQModalDialog(new CQModalDialogConfig(viewerController.MainWindow, "Language Not Installed", null, NO_LANGUAGE_MESSAGE_1 + languageName + NO_LANGUAGE_MESSAGE_2, null, CONTINUE));
                dialog.ShowDialog();
            }
            if (voiceName != null)
            {
                synthesizer.SelectVoice(voiceName);
            }
            // The handlers are attached before ClearThroat, so the completion of that first phrase
            // is caught.
            synthesizer.StateChanged += synthesizer_StateChanged;
            synthesizer.SpeakStarted += synthesizer_SpeakStarted;
            synthesizer.SpeakProgress += synthesizer_SpeakProgress;
            synthesizer.SpeakCompleted += synthesizer_SpeakCompleted;

            ClearThroat();
        }

        public void Interrupt()
        {
            cueLights.ClearAllLights();
            interrupted = true;
        }

        public void Resume()
        {
            interrupted = false;
        }

        /// <summary>
        /// Speaks a phrase at zero volume tagged INIT. Its completion restores the volume from
        /// CQGlobals and tells the viewer controller the caller is ready.
        /// </summary>
        void ClearThroat()
        {
            synthesizer.Volume = 0;
            speak(CLEAR_THROAT, CQSpeechCommand.INIT);
        }


        /// <summary>
        /// Lights are cleared first even when the event has no standbys; in that case nothing is
        /// spoken and no completion follows. Concurrent mode speaks all standbys as one phrase.
        /// Otherwise only the first is spoken here, and the rest follow one by one through the
        /// thank-you cycle.
        /// </summary>
        public void CallStandbys(CQEvent cqEvent)
        {
            cueLights.ClearStandbys();
            if (cqEvent.Standbys.Count == 0)
            {
                return;
            }
            currentStandbyEvent = cqEvent;
            if (show.CueingModeConcurrentStandbys)
            {
                currentStandbyPointer = 0;
                PerformConcurrentStandbys(currentStandbyEvent);

            }
            else
            {
                currentStandbyPointer = 0;
                performStandby(cqEvent.Standbys[0]);
            }
        }

        void PerformConcurrentStandbys(CQEvent seqStartEvent)
        {
            string seqStartSpeech = operatorSpeech.GetStandbySpeech(seqStartEvent);
            speak(seqStartSpeech, CQSpeechCommand.STANDBY);
        }

        /// <summary>
        /// An exception from setting the rate or queuing the speech is logged and swallowed, so
        /// callers see no error.
        /// </summary>
        private void speak(string speech, CQSpeechCommand speechCommand, int rate) 
        {
            try 
            {
                currentSpeechCommand = speechCommand;
                synthesizer.Rate = rate; // -10 <= value <= 10
                synthesizer.SpeakAsync(speech);
            } 
            catch (Exception e) 
            {
                CQLogger.ApplicationException(e);
            }
        }

        private void speak(string speech, CQSpeechCommand speechCommand) 
        {
            this.speak(speech, speechCommand, SPEECH_DEFAULT_RATE);
        }
 
        void performStandby(CQStandby standby) 
        {
            CueLight cueLight = cueLights.GetCueLightForCueLightName(standby.CueLightName);
            if (cueLight == null) {
                // nothing is spoken for a light that is not on the panel: go on to the next standby
                PerformNextStandby();
                return;
            }
            // Stored so that the STANDBY completion can mark this light ready.
            currentStandbyCueLight = cueLight;
            string speech = operatorSpeech.GetIndividualStandbySpeech(standby);
            // More than three standbys in the current event switch the phrase to the fast rate, 5
            // instead of 2.
            if (currentEvent.Standbys.Count > 3)
            {
                speak(speech, CQSpeechCommand.STANDBY, SPEECH_FAST_RATE);
            } 
            else 
            {
                speak(speech, CQSpeechCommand.STANDBY);
            }
        }

        /// <summary>
        /// Called when a cue light reports ready. In concurrent mode only the call that brings the
        /// pointer up to the standby count goes on; with three standbys, the first two calls return
        /// early and the third speaks. Every path that goes on speaks a THANKYOU phrase, and that
        /// phrase's completion leads to the next standby.
        /// </summary>
        public async void CueLightReady(CueLight cueLight)
        {

            if (show.CueingModeConcurrentStandbys)
            {
                int numberOfCues = currentEvent.Standbys.Count;
                currentStandbyPointer++;
                if (currentStandbyPointer < numberOfCues)
                {
                    return;
                }
            }
            if (show.CueingModeSuppressThankYou)
            {
                // An empty phrase still raises a completion, so the THANKYOU step runs without an
                // audible thank-you.
                speak("", CQSpeechCommand.THANKYOU, SPEECH_THANK_YOU_RATE);
                return;
            }
            if (cueLight.IsMute)
            {
                speak(operatorSpeech.getThankYouSpeech(), CQSpeechCommand.THANKYOU, SPEECH_THANK_YOU_RATE);
            }
            else
            {
                if (show.CueingModeSuppressOperatorResponses)
                {
                    speak(operatorSpeech.getThankYouSpeech(), CQSpeechCommand.THANKYOU, SPEECH_THANK_YOU_RATE);
                } 
                else 
                {
                    // Only non-mute lights, when operator responses are allowed, get this 800 ms
                    // pause before the thank-you.
                    await System.Threading.Tasks.Task.Delay(800);
                    
                    speak(operatorSpeech.getThankYouSpeech(), CQSpeechCommand.THANKYOU, SPEECH_THANK_YOU_RATE);
                
                }
            }
        }

        private async void CueLightReadyConcurrentStandbys(CueLight cueLight)
        {
            int numberOfCues = currentEvent.Standbys.Count;
            currentStandbyPointer++;
            if (currentStandbyPointer >= numberOfCues)
            {
                if (show.CueingModeSuppressThankYou)
                {
                    speak("", CQSpeechCommand.THANKYOU, SPEECH_THANK_YOU_RATE);
                    return;
                }
                if (cueLight.IsMute)
                {
                    speak(operatorSpeech.getThankYouSpeech(), CQSpeechCommand.THANKYOU, SPEECH_THANK_YOU_RATE);
                }
                else
                {
                    await System.Threading.Tasks.Task.Delay(800);
                    speak(operatorSpeech.getThankYouSpeech(), CQSpeechCommand.THANKYOU, SPEECH_THANK_YOU_RATE);
                }
            }
        }

        /// <summary>
        /// START events skip the timing check. Otherwise a rate is chosen from the time left: with
        /// 2 operator cues and 3000 ms to go, 2 × 2000 = 4000 is not below 3000 but 2 × 750 = 1500
        /// is, so the fast rate is used. When the go time has passed, or even the fast rate does
        /// not fit, nothing is spoken and NotifyReadyForGo is called directly.
        /// </summary>
        public void PrepareForGo(CQEvent evt)
        {
            CQLogger.Debug("Prepare for go "+evt.DebugString );

            if (evt.EventType == CQEventType.START)
            {
                SpeakPrepareForGo(evt, SPEECH_DEFAULT_RATE);
                return;
            }

            int gotime = evt.ScheduledTime - viewerController.VideoTime;
            if (gotime < 0)
            {
                CQLogger.Debug("Prepare for go  < 0");
                viewerController.NotifyReadyForGo();
                return;
            }
            int numberOfCues = evt.OperatorCues.Count;

            
            if (numberOfCues * MINIMUM_DEFAULT_RATE_GO_TIME < gotime)
            {
                SpeakPrepareForGo(evt, SPEECH_DEFAULT_RATE);
            }
            else if (numberOfCues * MINIMUM_FAST_RATE_GO_TIME  < gotime)
            {
                CQLogger.Debug("Prepare for go 2222");
                SpeakPrepareForGo(evt, SPEECH_FAST_RATE);
            }
            else 
            {
                CQLogger.Debug("Prepare for go  not poss");
                viewerController.NotifyReadyForGo();
            }
        }

        /// <summary>
        /// Joins each operator cue's phrase, each followed by a space, into one utterance tagged
        /// GOSTART, whose completion either calls GoGo or schedules it.
        /// </summary>
        void SpeakPrepareForGo(CQEvent evt, int rate) 
        {
            string prepareForGoSpeech = "";
            foreach (CQCue operatorCue in evt.OperatorCues)
            {
                string speechForCue = operatorSpeech.getSpeechForCue(operatorCue);
                prepareForGoSpeech = prepareForGoSpeech + speechForCue + " ";
            }
            speak(prepareForGoSpeech, CQSpeechCommand.GOSTART, rate);
        }

        /// <summary>
        /// Speaks the go word at the fast rate and sets every cue light found on the panel to go.
        /// The flag passed is true only when the current event ends a sequence and the counter,
        /// which advances only for lights found, equals the operator cue count.
        /// </summary>
        public void GoGo(CQEvent evt) 
        {
            CQLogger.Debug("GoGo");
            string goGoSpeech = operatorSpeech.getGogoSpeech();
            speak(goGoSpeech, CQSpeechCommand.GOGO, SPEECH_FAST_RATE);
            
            int numberOfCues = evt.OperatorCues.Count;
            int cueNumber = 1;
            foreach (CQCue operatorCue in evt.OperatorCues)
            {
                CueLight cueLight = cueLights.GetCueLightForCueLightName(operatorCue.OperatorName);
                if (cueLight != null)
                {
                    cueLight.SetGo(currentEvent.IsSequenceEnd && cueNumber == numberOfCues);
                    cueNumber++;
                }
            }
        }

        void synthesizer_StateChanged(object sender, StateChangedEventArgs e)
        {
        }

        void synthesizer_SpeakStarted(object sender, SpeakStartedEventArgs e)
        {
        }
 
        void synthesizer_SpeakProgress(object sender, SpeakProgressEventArgs e)
        {
        }
 
        void synthesizer_SpeakCompleted(object sender, SpeakCompletedEventArgs e)
        {
            // When interrupted, the volume is reset to the initial level and the recorded command
            // is not acted on.
            if (interrupted)
            {
                synthesizer.Volume = Convert.ToInt32(CQGlobals.INITIAL_DSM_VOLUME * 100);
                return;
            }
            switch (currentSpeechCommand)
            {
                case CQSpeechCommand.INIT:
                    HandleShowCallerReady();
                    break;
                case CQSpeechCommand.STANDBY:
                    HandleStandbySpeechComplete();
                    break;
                case CQSpeechCommand.THANKYOU:
                    HandleThankYouSpeechComplete();
                    break;
                case CQSpeechCommand.GOSTART:
                    HandleGoStartSpeechComplete();
                    break;
                case CQSpeechCommand.GOGO:
                    HandleGoGoSpeechComplete();
                    break;
            }         
        }

        private void HandleShowCallerReady()
        {
            synthesizer.Volume = Convert.ToInt32(CQGlobals.INITIAL_DSM_VOLUME * 100);
            viewerController.HandleShowCallerReady();
        }

        /// <summary>
        /// Sequential mode marks only the light just spoken as ready; concurrent mode puts every
        /// named light on standby at once.
        /// </summary>
        private void HandleStandbySpeechComplete()
        {
            if (show.CueingModeConcurrentStandbys)
            {
                HandleConcurrentStandbySpeechComplete();

            }
            else
            {
                currentStandbyCueLight.SetReady(); 
            }
        }

        private void HandleConcurrentStandbySpeechComplete()
        {
            foreach (CQStandby standby in currentEvent.Standbys)
            {
                CueLight cueLight = cueLights.GetCueLightForCueLightName(standby.CueLightName);
                if (cueLight != null)
                {
                    cueLight.SetStandby();
                }
            }
            // Reset so that CueLightReady counts ready reports from zero up to the standby count.
            currentStandbyPointer = 0;
        }

        private void HandleThankYouSpeechComplete() {
            PerformNextStandby();
        }

        /// <summary>
        /// A START event goes straight to GoGo; other events wait for a GOGO video marker set 250
        /// ms before their scheduled time.
        /// </summary>
        private void HandleGoStartSpeechComplete()
        {
            if (currentEvent.EventType == CQEventType.START)
            {
                GoGo(currentEvent);
            }
            else
            {
                SetMarkerForGo();
            }
        }

        private void HandleGoGoSpeechComplete()
        {
            viewerController.NotifyEventComplete();
        }

        private void SetMarkerForGo()
        {
            videoController.SetNextVideoMarker(currentEvent, CQVideoMarkerType.GOGO, currentEvent.ScheduledTime-250);
        }

        /// <summary>
        /// Pre-increments the pointer. Once it reaches the standby count, the standbys are reported
        /// complete and a GOSTART marker is set for the current event. In concurrent mode the
        /// pointer already equals the count when this runs, so the increment ends the standbys.
        /// </summary>
        void PerformNextStandby()
        {
            if(++currentStandbyPointer >= currentStandbyEvent.Standbys.Count) {
                viewerController.NotifyStandbysComplete();
                videoController.SetNextVideoMarker(currentEvent, CQVideoMarkerType.GOSTART, this.CalculateGoStartTime(currentEvent));
                return;
            }
            CQStandby standby = currentStandbyEvent.Standbys[currentStandbyPointer];
            performStandby(standby);
        }

        /// <summary>
        /// Records the event that later steps read. START events set no marker, and a sequence
        /// start schedules the standby call. STOP events get their go marker at the scheduled time;
        /// other events get one early enough to leave time for speech.
        /// </summary>
        public void NotifyNextEvent(CQEvent evt) {
            currentEvent = evt;
            if (evt.EventType == CQEventType.START)
            {
                return;
            }
            if (evt.IsSequenceStart)      {
                videoController.SetNextVideoMarker(evt, CQVideoMarkerType.CALLSTANDBYS, this.CalculateStandbyStartTime(evt));
            }
                      else if (evt.EventType == CQEventType.STOP)
            {
                videoController.SetNextVideoMarker(evt, CQVideoMarkerType.GOSTART, evt.ScheduledTime);
            } 
            else 
            {
                videoController.SetNextVideoMarker(evt, CQVideoMarkerType.GOSTART, this.CalculateGoStartTime(evt));
            }
        }

        /// <summary>
        /// The go speech aims to start 1000 ms plus 1500 ms per operator cue before the scheduled
        /// time, but no earlier than the current video position. For 2 cues scheduled at 60000 that
        /// is 56000, or the current position if that is already later.
        /// </summary>
        int CalculateGoStartTime(CQEvent evt) {
            // time needed for speech - magic numbers  
            int currentVideoTime = videoController.VideoPosition;
            if (currentVideoTime > evt.ScheduledTime) {
                return currentVideoTime;
            }
            int ourStartTime = evt.ScheduledTime - (1000 + evt.OperatorCues.Count * 1500);
            if (ourStartTime < currentVideoTime) {
                return currentVideoTime;
            }
            return ourStartTime;
        }

        /// <summary>
        /// Aims 30 seconds before the scheduled time, clamped to the current video position. With
        /// 20000 scheduled and the position at 5000, 20000 − 30000 is negative, so 5000 is
        /// returned.
        /// </summary>
        int CalculateStandbyStartTime(CQEvent evt) {
            int currentVideoTime = videoController.VideoPosition;
            if (currentVideoTime > evt.ScheduledTime) {
                return currentVideoTime;
            }
            int desiredStartTime = evt.ScheduledTime - TIME_BEFORE_SEQUENCE_TO_START_STANDBY;
            if (desiredStartTime < currentVideoTime) {
                return currentVideoTime;
            }
            return desiredStartTime;
        }

        public void Close() { 
            // Pauses the synthesizer rather than cancelling, so queued speech is not discarded.
            synthesizer.Pause();
        }

        // Constants

        static readonly int SPEECH_DEFAULT_RATE = 2;
        /// <summary>
        /// The rates use the synthesizer's −10 to 10 scale; the two GO_TIME values are milliseconds
        /// per operator cue that PrepareForGo compares against the time left.
        /// </summary>
        static readonly int SPEECH_FAST_RATE = 5;
        static readonly int SPEECH_THANK_YOU_RATE = 5;
        static readonly int MINIMUM_FAST_RATE_GO_TIME = 750;
        static readonly int MINIMUM_DEFAULT_RATE_GO_TIME = 2000;
        const int TIME_BEFORE_SEQUENCE_TO_START_STANDBY = 30000;

        const string DIALOG_TITLE = "Front of House";
        const string CONTINUE = "Continue";
        const string CLEAR_THROAT = "Ahem";
        const string NO_LANGUAGE_MESSAGE_1 = "This show's language is set to ";
        const string NO_LANGUAGE_MESSAGE_2 = ".\nThis computer does not seem to have support for this language installed.\nThe program will continue with the show caller set to the default voice. \n\nFor the best expericence with this show it is recommended you install the addtional language pack\n\nYou can install addtional languages using Settings -> Time and Languages\n.";

    }
}
