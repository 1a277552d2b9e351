/*
 * Works out where a show restarts after an error and rewinds event state to that point.
 * GetRestartData picks a start point from the error state: the first event or a START event
 * restarts from the top, and otherwise the cueing mode chooses a builder. Each builder returns new
 * restart data with the event, time, text, next cueing mode and a flag to clear standbys.
 * ResetEvents then walks the show backwards from its last event, resetting each one down to and
 * including the chosen restart event.
 */
using WelraRo;
using WelraRo.Cues;
using WelraRo.ErrorHandling;
using WelraRo.Handlers;

namespace MiroVia {
    public class PlayerCheckpointHandler : CQCheckpointHandler {
        private CQShow show;

        public PlayerCheckpointHandler (CQShow show) {
            this.show = show;
        }

        /// <summary>
        /// The order of checks matters. The event-number test and the START-type test come before
        /// any cueing-mode test, so these cases always restart from the top whatever the mode.
        /// Modes with no branch of their own, such as STARTING, also fall through to a restart from
        /// the top. ResetEvents runs after the choice because it needs the chosen restart event.
        /// </summary>
        public override CQRestartData GetRestartData(CQErrorState errorState) {
            CQRestartData restartData = null;
            // If the Sequence Start Count is 1 then rebuild the show from the start.
            if (errorState.CurrentSeqStartEvent.EventNumber == 1) {
                restartData = GetRestartDataFoH();
            }
            // At Preshow, the file is often created with a cued event playing...this is not a cued restart condition
            else if (errorState.CurrentSeqStartEvent.EventType == CQEventType.START) {
                restartData = GetRestartDataFoH();
            } else if (errorState.CueingMode == CQCueingMode.CUEING) {
                restartData = GetRestartDataCueing(errorState);
            } else if (errorState.CueingMode == CQCueingMode.STANDING_DOWN) {
                restartData = GetRestartDataStandingDown(errorState);
            } else if (errorState.CueingMode == CQCueingMode.LIMBO) {
                restartData = GetRestartDataLimbo(errorState);
            } else if (errorState.CueingMode == CQCueingMode.STANDING_BY) {
                restartData = GetRestartDataStandingBy(errorState);
            } else {
                restartData = GetRestartDataFoH();
            }
            ResetEvents(errorState.CurrentEvent, restartData);
            return restartData;
        }

        /// <summary>
        /// Goes from the highest index down and stops after resetting the restart event, so every
        /// event from the restart point to the end is reset. If the restart event is not in the
        /// show, all events are reset. The currentEvent argument is not used.
        /// </summary>
        protected void ResetEvents (CQEvent currentEvent, CQRestartData restartData) {
            for (int i = show.Events.Count - 1; i >= 0; i--) {
                CQEvent evt = show.GetEvent(i);
                evt.Reset();
                if (evt == restartData.CurrentEvent) { break; }
            }
        }

        /// <summary>
        /// Restarts from event 0 in STARTING mode, taking the restart text and time stored on that
        /// event.
        /// </summary>
        protected CQRestartData GetRestartDataFoH() {
            CQRestartData restartData = new CQRestartData();
            CQEvent evt = show.GetEvent(0);
            restartData.CurrentEvent = evt;
            restartData.RestartText = evt.RestartText;
            restartData.RestartTime = evt.RestartTime;
            restartData.CueingMode = CQCueingMode.STARTING;
            restartData.ClearStandbys = true;
            return restartData;
        }

        /// <summary>
        /// Goes back to the start of the current sequence at the checkpoint standby time, then
        /// waits in LIMBO.
        /// </summary>
        private CQRestartData GetRestartDataCueing(CQErrorState errorState) {
            return new CQRestartData {
                CurrentEvent = errorState.CurrentSeqStartEvent,
                RestartText = "Previous Standby",
                RestartTime = errorState.CheckpointStandbyTime,
                CueingMode = CQCueingMode.LIMBO,
                ClearStandbys = true
            };
        }

        /// <summary>
        /// Keeps the current event. If the media time is closer to that event's scheduled time than
        /// the minimum reset gap, the restart is moved back to one full gap before it. For example,
        /// with a gap of 20000, scheduled 100000 and media 90000, the difference of 10000 is too
        /// small, so the restart time is 80000. Otherwise play resumes at the media time.
        /// </summary>
        private CQRestartData GetRestartDataStandingDown(CQErrorState errorState) {
            CQRestartData restartData = new CQRestartData();
            restartData.CurrentEvent = errorState.CurrentEvent;
            if (errorState.CurrentEvent.ScheduledTime - errorState.MediaTime < CQGlobals.MINIMUM_CHECKPOINT_RESET_TIME) {
                restartData.RestartTime = errorState.CurrentEvent.ScheduledTime - CQGlobals.MINIMUM_CHECKPOINT_RESET_TIME;
                restartData.RestartText = "Back to 20 seconds before the next cue.";
            } else {
                restartData.RestartText = "From where you left off";
                restartData.RestartTime = errorState.MediaTime;
            }
            restartData.CueingMode = CQCueingMode.LIMBO;
            restartData.ClearStandbys = true;
            return restartData;
        }

        /// <summary>
        /// Same as the cueing case, except the show resumes standing by, so standbys can be
        /// re-given for the sequence.
        /// </summary>
        private CQRestartData GetRestartDataStandingBy(CQErrorState errorState) {
            return new CQRestartData {
                CurrentEvent = errorState.CurrentSeqStartEvent,
                RestartText = "Previous Standby",
                RestartTime = errorState.CheckpointStandbyTime,
                CueingMode = CQCueingMode.STANDING_BY,
                ClearStandbys = true
            };
        }

        /// <summary>
        /// Uses the same time rule as the standing-down case, with its own text. The show stays in
        /// LIMBO.
        /// </summary>
        protected CQRestartData GetRestartDataLimbo(CQErrorState errorState) {
            CQRestartData restartData = new CQRestartData();
            restartData.CurrentEvent = errorState.CurrentEvent;
            if (errorState.CurrentEvent.ScheduledTime - errorState.MediaTime < CQGlobals.MINIMUM_CHECKPOINT_RESET_TIME) {
                restartData.RestartTime = errorState.CurrentEvent.ScheduledTime - CQGlobals.MINIMUM_CHECKPOINT_RESET_TIME;
                restartData.RestartText = "Back 20 seconds.";
            } else {
                restartData.RestartText = "From where you left off";
                restartData.RestartTime = errorState.MediaTime;
            }
            restartData.CueingMode = CQCueingMode.LIMBO;
            restartData.ClearStandbys = true;
            return restartData;
        }
    }
}
