/*
 * Turns a cueing-error kind plus one or two detail strings into two messages. errorText speaks to
 * the person cueing; showReportText is a third-person line for a report. One switch over
 * CQCueingErrorType in the constructor picks both texts, and the two-argument constructor supplies
 * an empty second detail. Tally is a counter this class never changes; it is left for callers to
 * set.
 */
namespace WelraRo.ErrorHandling
{
    public class CQCueingError
    {
        /// <summary>
        /// Starts null. Every case appends to it, and string concatenation treats null as empty, so
        /// the result is just the case's text.
        /// </summary>
        public string errorText;
        public string showReportText;
        public CQCueingErrorType cueErrorType;

        /// <summary>
        /// With details2 empty, cases that use it print an empty slot, for example "(before )".
        /// </summary>
        public CQCueingError(CQCueingErrorType errorType, string details) :
            this(errorType, details, string.Empty)
        {

        }
        /// <summary>
        /// Not set by either constructor, so it starts at 0.
        /// </summary>
        public int Tally { get; set; }

        public CQCueingError(CQCueingErrorType errorType, string details, string details2)
        {

            this.cueErrorType = errorType;

            // Worked example: NO_CUE_FOR_OPERATOR with details "Sound" and details2 "Q12" gives
            // errorText "You issued a GO to the Sound operator, however the next cue is Q12" and
            // showReportText "Sound was cued instead of Q12". A kind with no case here leaves both
            // texts null.
            switch (errorType)
            {
                case CQCueingErrorType.STANDBY_DURING_CUE_SEQUENCE:
                    errorText += "Wait until the end of the cueing sequence before taking operators off standby";
                    showReportText = details + " operator was stood down in the middle of a sequence (before (" + details2 + ")";
                    break;

                case CQCueingErrorType.STANDBY_NEW_OPERATOR_DURING_CUE_SEQUENCE:
                    errorText += "You issued a standby to the " + details + " operator in the middle of a cueing sequence. There is no cue pending for " + details;
                    showReportText = details + " operator was stood by in the middle of a cueing sequence (before " + details2 + ")";
                    break;

                case CQCueingErrorType.GO_INVALID_NOTREADY_FOH:
                    errorText = errorText + "You issued a go to " + details + ". " + details + " was not stood by and has no cue pending";
                    showReportText = details + " operator cued incorrectly after FOH clearance";
                    break;

                case CQCueingErrorType.GO_INVALID_NOTREADY_STANDING_BY:
                    errorText = errorText + details + " doesn't have a cue here, and is not stood by";
                    showReportText = details + " was cued where no cue existed (before " + details2 + ")";
                    break;

                case CQCueingErrorType.GO_INVALID_NOTREADY_CUEING:
                    errorText = errorText + details + " doesn't have a cue here, is not stood by, and is not a participant in the sequence";
                    showReportText = details + " was cued before " + details2 + " and is not a participant in this sequence";
                    break;

                case CQCueingErrorType.GO_INVALID_NOT_READY_STANDDOWN:
                    errorText = errorText + "You issued a go to " + details + " whilst standing down operators from the previous sequence. " + details + " hadn't been stood by";
                    showReportText = details + " operator cued whilst standing down other operators (before " + details2 + ")";
                    break;

                case CQCueingErrorType.NO_CUE_FOR_OPERATOR:
                    errorText = errorText + "You issued a GO to the " + details + " operator, however the next cue is " + details2;
                    showReportText = details + " was cued instead of " + details2;
                    break;
                case CQCueingErrorType.OPERATOR_NOT_READY:
                    errorText = errorText + "You cued " + details + " but had not stood them by.";
                    showReportText = details + " was cued before the operator had been stood by.";
                    break;

                case CQCueingErrorType.MISSED_CUE:
                    // details may name several cues; they start on a new line after the lead-in.
                    errorText = errorText + "You were late for or missed the following cue(s):\n" + details;
                    showReportText = details + " was late or missed.";
                    break;

                case CQCueingErrorType.CUE_TOO_EARLY:
                    // The operator-facing text names no cue; only the report line includes
                    // details.
                    errorText += "You are too early with this cue";
                    showReportText = details + " was cued too early";
                    break;

                case CQCueingErrorType.CUE_ERROR:
                    // details appears twice in errorText and once in the report.
                    errorText = errorText + "You cued " + details + ".There is no " + details + " at this point.";
                    showReportText = "There was no cue for " + details + " at this point in the show";
                    break;

                case CQCueingErrorType.MISSING_STANDBYS:
                    // details2 is used only in the report, to name the sequence start.
                    errorText = errorText + "The following operators are not standing by:\n\n" + details;
                    showReportText = details + " not standing by  (before sequence starting " + details2 + ")";
                    break;

                case CQCueingErrorType.CUE_TWICE:
                    errorText += "You have already issued a GO for that cue\n\n";
                    showReportText = details + " was cued twice";
                    break;

                case CQCueingErrorType.MISSED_SEQ_END:
                    // The same details string follows the operator-list lead-in in errorText and
                    // follows "ending" in the report.
                    errorText = errorText + "After a cueing sequence is complete you should stand down all the operators within a reasonable time. At the moment the following operators(s) are still on standby :\n\n " + details;
                    showReportText = "Standby’s were not cleared at the end of the sequence (ending " + details + ")";
                    break;

                case CQCueingErrorType.GO_DURING_STANDDOWN:
                    errorText = errorText + "You issued a go to " + details + " whilst standing down operators from the previous sequence. ";
                    showReportText = "Standbys were not cleared at the end of the sequence (ending " + details + ")";
                    break;

                case CQCueingErrorType.STANDBY_DURING_STANDDOWN:
                    errorText += "You cannot issue a standby until all operators from the previous cueing sequence are stood down.";
                    showReportText = details + " not stood down before standing by for next sequence beginning " + details2;
                    break;

                case CQCueingErrorType.START_TIMEOUT:
                    // Neither detail string is used for this kind.
                    errorText += "Timeout";
                    showReportText = "??????";
                    break;
                default:
                    // do nothing
                    break;

            }
        }
    }

}
