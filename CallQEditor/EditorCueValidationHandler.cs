/*
 * Checks cue-light states during cueing and returns a CQCueingError describing the problem, or
 * null when there is nothing to report. ValidateStandby picks a check according to the cueing
 * mode: standing down rejects a light that is off, and cueing requires a ready light that belongs
 * to the current sequence. ValidateGo only checks that the operator's light is ready.
 */
using WelraRo;
using WelraRo.Components;
using WelraRo.Cues;
using WelraRo.ErrorHandling;

namespace CallQEditor
{
    public class EditorCueValidationHandler : CQCueValidationHandler
    {        
        public EditorCueValidationHandler() : base() { }

        // Returns an error if the cue light is not in the state the current cueing mode expects for a standby, otherwise null.
        public CQCueingError ValidateStandby(CueLight cueLight, CQEvent currentEvent, CQEvent currentSeqStartEvent, CQCueingMode cueingMode)
        {
            // STOPPED and any mode not listed produce no error.
            switch(cueingMode)
            {
                case CQCueingMode.STANDING_DOWN:
                    return ValidateStandbyStandingDown(cueLight, currentEvent);

                    case CQCueingMode.CUEING: 
                    return ValidateStandbyCueing(cueLight, currentEvent, currentSeqStartEvent);

                    case CQCueingMode.STOPPED:
                    return null;

                    default:
                    break;
            }
            return null;
        }

        // Returns an error if the operator's light is not ready for a go, otherwise null.
        public CQCueingError ValidateGo(CueLight operatorLight, int mediaTime, CQEvent currentEvent, CQEvent currentSeqStartEvent, CQCueingMode cueingMode)
        {
            // mediaTime, currentSeqStartEvent and cueingMode are not consulted here. currentEvent
            // must be non-null, because its ToString goes into the error.
            if (!operatorLight.IsReady())
            {
                return new CQCueingError(CQCueingErrorType.OPERATOR_NOT_READY, operatorLight.CueLightName, currentEvent.ToString());
            }
            
            return null;
        }
     
        private CQCueingError ValidateStandbyStandingDown(CueLight cueLight, CQEvent currentEvent)
        {
            // While standing down, a light that is off is reported as a standby during standdown.
            if (cueLight.IsOff())
            {
                return new CQCueingError(CQCueingErrorType.STANDBY_DURING_STANDDOWN, cueLight.CueLightName, currentEvent.ToString());
            }

            return null;
        }

        private CQCueingError ValidateStandbyCueing(CueLight cueLight, CQEvent currentEvent, CQEvent currentSeqStartEvent)
        {
            // Passes only when the light is ready and the sequence-start event lists this light's
            // operator for standby; currentSeqStartEvent must be non-null.
            if(cueLight.IsReady() && currentSeqStartEvent.isStandbyForOperator(cueLight.CueLightName)) { return null;  }

            return new CQCueingError(CQCueingErrorType.STANDBY_NEW_OPERATOR_DURING_CUE_SEQUENCE, cueLight.CueLightName, currentEvent.ToString());
        }

        private CQCueingError checkGoMediaTime(CQEvent cueEvent, CueLight operatorLight, int mediaTime, CQCue nextCue)
        {
            // A negative difference means the go comes before the scheduled time. With
            // ScheduledTime 1000 and mediaTime 900, the difference is -100; a threshold of 50
            // gives -100 < -50, which is too early, while a threshold of 150 gives no error.
            var schedDiff = mediaTime - cueEvent.ScheduledTime;
            if(schedDiff < 0 && schedDiff < cueEvent.CalculatedEarlyThreshold * -1) { return new CQCueingError(CQCueingErrorType.CUE_TOO_EARLY, nextCue.CueName); }                        
            return null;
        }
    }
}
