/*
 * Contract for checking a go or standby press on a cue light against the current event, sequence
 * start event and cueing mode, returning a cueing error.
 */
using WelraRo.Cues;
using WelraRo.Components;
using WelraRo.ErrorHandling;

namespace WelraRo
{
    public interface CQCueValidationHandler
    {
        CQCueingError ValidateGo(CueLight cueLight, int MediaTime, CQEvent currentEvent, CQEvent currentSeqStartEvent, CQCueingMode cueingMode);
        CQCueingError ValidateStandby(CueLight cueLight, CQEvent currentEvent, CQEvent currentSeqStartEvent, CQCueingMode cueingMode);
    }
}
