/*
 * Decides whether an operator's standby or GO press is allowed, returning a CQCueingError, or null
 * when the press is valid. When CQGlobals.UK_CueLights is off, standbys are always accepted and a
 * GO only needs a cue for that operator on the current event. When it is on, the checks depend on
 * the cueing mode. A GO is checked in this order: not-ready states, a missing cue, whether the
 * standbys are ready, whether the cue was already run, and whether it is too early. The shared
 * panel of cue lights is used to look up the readiness of every standby listed on a sequence-start
 * event.
 */
using WelraRo;
using WelraRo.Components;
using WelraRo.Cues;
using WelraRo.ErrorHandling;
using System.Diagnostics;

namespace MiroVia {
    public class PlayerCueValidationHandler : CQCueValidationHandler {
        protected CueLightPanel CueLights;

        public PlayerCueValidationHandler (CueLightPanel cueLights) {
            this.CueLights = cueLights;
        }

        #region RULES VALIDATION ------------------------------------------------------------
        /// <summary>
        /// Only the STANDING_DOWN and CUEING modes are checked. A standby in any other mode, or
        /// with UK cue lights off, returns null.
        /// </summary>
        public virtual CQCueingError ValidateStandby(CueLight cueLight, CQEvent currentEvent, CQEvent currentSeqStartEvent, CQCueingMode cueingMode) {
            if (!CQGlobals.UK_CueLights) { return null; }
            if (cueingMode == CQCueingMode.STANDING_DOWN) { return this.validateStandbyStandingDown(cueLight, currentEvent, currentSeqStartEvent); }
            if (cueingMode == CQCueingMode.CUEING) { return this.validateStandbyCueing(cueLight, currentEvent, currentSeqStartEvent); }
            return null;
        }
        /// <summary>
        /// Readiness is checked twice. The first check handles an operator who is not ready and is
        /// not a listed standby for the sequence. That operator gets a not-ready error specific to
        /// the mode, while one not covered by the switch falls through. An operator who is not
        /// ready but is listed still reaches the cue lookup, and then gets OPERATOR_NOT_READY.
        /// Modes without a validator of their own, such as LIMBO, end with NO_CUE_FOR_OPERATOR.
        /// </summary>
        public virtual CQCueingError ValidateGo(CueLight operatorLight, int mediaTime, CQEvent currentEvent, CQEvent currentSeqStartEvent, CQCueingMode cueingMode) {

            // For US effects shows
            if (!CQGlobals.UK_CueLights) {
                if (currentEvent.getCueForOperator(operatorLight.CueLightName) == null) {
                    return new CQCueingError(CQCueingErrorType.NO_CUE_FOR_OPERATOR, operatorLight.CueLightName, currentEvent.DisplayString);
                }
                return null;
            }

            // For UK theatre shows
            if (cueingMode == CQCueingMode.STANDING_DOWN) {
                return new CQCueingError(CQCueingErrorType.GO_DURING_STANDDOWN, operatorLight.CueLightName, null);
            }
            if (!operatorLight.IsReady() && !currentSeqStartEvent.isStandbyForOperator(operatorLight.CueLightName)) {
                switch (cueingMode) {
                    case CQCueingMode.STANDING_BY:
                        return new CQCueingError(CQCueingErrorType.GO_INVALID_NOTREADY_STANDING_BY, operatorLight.CueLightName, currentEvent.DisplayString);
                    case CQCueingMode.STARTING:
                        return new CQCueingError(CQCueingErrorType.GO_INVALID_NOTREADY_FOH, operatorLight.CueLightName, currentEvent.DisplayString);
                    case CQCueingMode.CUEING:
                        return new CQCueingError(CQCueingErrorType.GO_INVALID_NOTREADY_CUEING, operatorLight.CueLightName, currentEvent.DisplayString);
                    case CQCueingMode.STANDING_DOWN:
                        return new CQCueingError(CQCueingErrorType.GO_INVALID_NOT_READY_STANDDOWN, operatorLight.CueLightName, currentEvent.DisplayString);
                }
            }
            CQCue cue = currentEvent.getCueForOperator(operatorLight.CueLightName);
            if (cue == null) {
                return new CQCueingError(CQCueingErrorType.NO_CUE_FOR_OPERATOR, operatorLight.CueLightName, currentEvent.DisplayString);
            }
            if (!operatorLight.IsReady()) {
                return new CQCueingError(CQCueingErrorType.OPERATOR_NOT_READY, operatorLight.CueLightName, currentEvent.DisplayString);
            }
            if (cueingMode == CQCueingMode.STANDING_BY) {
                return ValidateGoStandingBy(currentEvent, operatorLight, cue, mediaTime);
            }
            if (cueingMode == CQCueingMode.STARTING) {
                return ValidateGoStarting(currentEvent);
            }
            if (cueingMode == CQCueingMode.CUEING) {
                return ValidateGoCueing(currentEvent, operatorLight, cue, mediaTime);
            }
            return new CQCueingError(CQCueingErrorType.NO_CUE_FOR_OPERATOR, operatorLight.CueLightName, currentEvent.DisplayString);
        }

        /// <summary>
        /// A standby during stand-down is an error only when the light is off. A light that is
        /// already on is accepted.
        /// </summary>
        private CQCueingError validateStandbyStandingDown(CueLight cueLight, CQEvent currentEvent, CQEvent currentSeqStartEvent) {
            // A CueLight other than Operator can be on when these rules are off
            if (!cueLight.IsOff()) {
                return null;
            } else {
                return new CQCueingError(CQCueingErrorType.STANDBY_DURING_STANDDOWN, cueLight.CueLightName, currentEvent.DisplayString);
            }
        }
        /// <summary>
        /// CQGlobals.CueWithShowStops picks how strictly standbys are judged during a cue sequence.
        /// </summary>
        private CQCueingError validateStandbyCueing(CueLight cueLight, CQEvent currentEvent, CQEvent currentSeqStartEvent) {
            if (CQGlobals.CueWithShowStops) {
                return validateStandbyCueingStopShowOnError(cueLight, currentEvent, currentSeqStartEvent);
            } else {
                return validateStandbyCueingContinueShowOnError(cueLight, currentEvent, currentSeqStartEvent);
            }
        }

        /// <summary>
        /// This is the strict rule. A light not yet ready that is not listed for the sequence is a
        /// new operator and an error. A ready light that is not listed is accepted. Any light that
        /// is listed for the sequence is an error, whether ready or not.
        /// </summary>
        private CQCueingError validateStandbyCueingStopShowOnError(CueLight cueLight, CQEvent currentEvent, CQEvent currentSeqStartEvent) {
            if (!cueLight.IsReady() && !currentSeqStartEvent.isStandbyForOperator(cueLight.CueLightName)) {
                return new CQCueingError(CQCueingErrorType.STANDBY_NEW_OPERATOR_DURING_CUE_SEQUENCE, cueLight.CueLightName, currentEvent.DisplayString);
            } else if (cueLight.IsReady() && !currentSeqStartEvent.isStandbyForOperator(cueLight.CueLightName)) {
                return null;
            }
            return new CQCueingError(CQCueingErrorType.STANDBY_DURING_CUE_SEQUENCE, cueLight.CueLightName, currentEvent.DisplayString);
        }
        /// <summary>
        /// Differs from the strict rule in one case only: a listed light that is not yet ready is
        /// accepted. A ready light that is listed is still an error.
        /// </summary>
        private CQCueingError validateStandbyCueingContinueShowOnError(CueLight cueLight, CQEvent currentEvent, CQEvent currentSeqStartEvent) {
            if (!cueLight.IsReady() && !currentSeqStartEvent.isStandbyForOperator(cueLight.CueLightName)) {
                return new CQCueingError(CQCueingErrorType.STANDBY_NEW_OPERATOR_DURING_CUE_SEQUENCE, cueLight.CueLightName, currentEvent.DisplayString);
            } else if (!cueLight.IsReady() && currentSeqStartEvent.isStandbyForOperator(cueLight.CueLightName)) {
                return null;
            } else if (cueLight.IsReady() && !currentSeqStartEvent.isStandbyForOperator(cueLight.CueLightName)) {
                return null;
            }
            return new CQCueingError(CQCueingErrorType.STANDBY_DURING_CUE_SEQUENCE, cueLight.CueLightName, currentEvent.DisplayString);
        }

        /// <summary>
        /// When starting, a GO depends only on every standby of the start event being ready.
        /// </summary>
        private CQCueingError ValidateGoStarting(CQEvent startEvent) {
            return checkGoStandbys(startEvent);
        }

        /// <summary>
        /// Requires all of the sequence's standbys to be ready before checking the cue itself. A
        /// cue already marked complete gives CUE_TWICE.
        /// </summary>
        private CQCueingError ValidateGoStandingBy(CQEvent seqStartEvent, CueLight operatorLight, CQCue cue, int mediaTime) {
            CQCueingError standbysError = checkGoStandbys(seqStartEvent);
            if (standbysError != null) { return standbysError; }
            if (cue == null) { return new CQCueingError(CQCueingErrorType.NO_CUE_FOR_OPERATOR, operatorLight.CueLightName, seqStartEvent.DisplayString); }
            if (cue.IsComplete) { return new CQCueingError(CQCueingErrorType.CUE_TWICE, cue.CueName); }
            return checkGoMediaTime(seqStartEvent, operatorLight, mediaTime, cue);
        }
        /// <summary>
        /// Unlike standing by, cueing skips the standby-readiness check and only checks the cue and
        /// its timing.
        /// </summary>
        private CQCueingError ValidateGoCueing(CQEvent cueEvent, CueLight operatorLight, CQCue cue, int mediaTime) {
            CQLogger.Debug("Validate go cueing " + cueEvent.DebugString);
            CQLogger.Debug("Validate go cueing " + cue.DebugString);
            CQLogger.Debug("Validate go cueing " + mediaTime.ToString());

            if (cue == null) { return new CQCueingError(CQCueingErrorType.NO_CUE_FOR_OPERATOR, operatorLight.CueLightName, cueEvent.DisplayString); }
            if (cue.IsComplete) { return new CQCueingError(CQCueingErrorType.CUE_TWICE, cue.CueName); }
            return checkGoMediaTime(cueEvent, operatorLight, mediaTime, cue);
        }


        /// <summary>
        /// Only early presses are rejected, and late ones always pass. With a scheduled time of
        /// 10000 and CalculatedEarlyThreshold 500, a media time of 9400 gives a diff of -600, which
        /// is below -500, so the cue is CUE_TOO_EARLY. A media time of 9600 gives -400 and passes.
        /// </summary>
        private CQCueingError checkGoMediaTime(CQEvent cueEvent, CueLight operatorLight, int mediaTime, CQCue nextCue) {
            int diff = mediaTime - cueEvent.ScheduledTime;
            if (diff < 0 && diff < (cueEvent.CalculatedEarlyThreshold * -1)) {
                return new CQCueingError(CQCueingErrorType.CUE_TOO_EARLY, nextCue.CueName);
            }
            return null;
        }

        /// <summary>
        /// Collects every standby name whose light is not ready into a space-separated list, such
        /// as "A B ", and reports them in one MISSING_STANDBYS error. A null event or an empty
        /// standby list passes.
        /// </summary>
        public CQCueingError checkGoStandbys(CQEvent seqStartEvent) {
            string notReady = "";
            if (seqStartEvent == null) {
                return null;
            }
            bool ready = true;
            foreach (var standby in seqStartEvent.Standbys) {
                if (!CueLights.GetCueLightForCueLightName(standby.CueLightName).IsReady()) {
                    notReady = notReady + standby.CueLightName + " ";
                    ready = false;
                }
            }
            if (!ready) {
                return new CQCueingError(CQCueingErrorType.MISSING_STANDBYS, notReady);
            }
            return null;
        }
        #endregion -----------------------------------------------------------------------
    }
}
