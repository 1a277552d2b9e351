/*
 * Turns each cue result into a readable label for display.
 */
using System;

namespace WelraRo.Cues
{
    /*
    *  Cue Time Result - result of cue when fired during a show
    */
    public static class CueResultExtension
    {
        public static String getCueResult(CQCueResult cueResult)
        {
            switch (cueResult)
            {
                case CQCueResult.NOT_RUN:
                    return "Not Run";
                case CQCueResult.VERY_EARLY:
                    return "Very Early";
                case CQCueResult.LITTLE_EARLY:
                    return "Little Early";
                case CQCueResult.ON_TIME:
                    return "On Time";
                case CQCueResult.LITTLE_LATE:
                    return "Little Late";
                case CQCueResult.VERY_LATE:
                    return "Very Late";
                case CQCueResult.NO_CUE_PENDING:
                    return "No Cue Pending";
                // Any value not listed above returns the text "null" rather than a null reference,
                // such as an integer cast to the enum that matches no named result.
                default:
                    return "null";
            }
        }
    }
}
