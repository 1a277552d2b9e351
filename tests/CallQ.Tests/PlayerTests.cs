/*
 * Covers the player's restart logic and the show report. PlayerCheckpointHandler.GetRestartData is
 * driven with a CQErrorState per cueing mode and must pick the restart time, mode and text.
 * CQShowReportData and CQShowReportGenerator must merge repeated show stops and put the show's
 * details and error texts into the HTML. Each listed CQCueingErrorType must come with both of its
 * texts.
 */
using MiroVia;
using MiroVia.ShowReport;
using WelraRo;
using WelraRo.Cues;
using WelraRo.ErrorHandling;
using Xunit;

namespace CallQ.Tests
{
    public class PlayerTests
    {
        public PlayerTests() { TestSupport.Init(); }

        // START, a one-event sequence at 10 s, a two-event sequence at 60 s and 70 s, STOP.
        static CQShow BuildShow()
        {
            CQShow show = new CQShow { ShowName = "Player" };
            CQEvent seq1 = Cue(10000, 1, true, true, "LX", 1);
            CQEvent seq2Start = Cue(60000, 2, true, false, "LX", 2);
            CQEvent seq2End = Cue(70000, 3, false, true, "Sound", 1);
            // Cue points each event at itself as its sequence start; the second sequence's end is
            // repointed at its start.
            seq2End.sequenceStartEvent = seq2Start;
            // These are added after the new show's opening event, so the indices are START 0, 10 s
            // at 1, 60 s at 2, 70 s at 3 and STOP at 4.
            show.EventsConfig.AddEvent(seq1);
            show.EventsConfig.AddEvent(seq2Start);
            show.EventsConfig.AddEvent(seq2End);
            show.EventsConfig.AddEvent(new CQEvent(80000, CQEventType.STOP) { EventNumber = 4 });
            return show;
        }

        static CQEvent Cue(int time, int number, bool start, bool end, string light, int cueNumber)
        {
            CQEvent evt = new CQEvent(time, CQEventType.CUE) { EventNumber = number, IsSequenceStart = start, IsSequenceEnd = end };
            evt.sequenceStartEvent = evt;
            evt.OperatorCues.Add(new CQCue(light, cueNumber, 0));
            return evt;
        }

        /// <summary>
        /// Each row gives the mode at the error, the media time and the current event index, then
        /// the expected restart time, mode and text. Cueing or standing by goes back to the
        /// checkpoint standby time of 50 000. Standing down lands 20 s before the 70 s cue, which
        /// is again 50 000. Limbo resumes where it was, and starting always returns to 0.
        /// </summary>
        [Theory]
        [InlineData(CQCueingMode.CUEING, 75000, 2, 50000, CQCueingMode.LIMBO, "Previous Standby")]
        [InlineData(CQCueingMode.STANDING_BY, 55000, 2, 50000, CQCueingMode.STANDING_BY, "Previous Standby")]
        [InlineData(CQCueingMode.STANDING_DOWN, 55000, 3, 50000, CQCueingMode.LIMBO, "Back to 20 seconds before the next cue.")]
        [InlineData(CQCueingMode.LIMBO, 30000, 3, 30000, CQCueingMode.LIMBO, "From where you left off")]
        [InlineData(CQCueingMode.STARTING, 1000, 0, 0, CQCueingMode.STARTING, "Front of House Clearance")]
        [InlineData(CQCueingMode.STARTING, 65000, 2, 0, CQCueingMode.STARTING, "Front of House Clearance")]
        public void RestartFollowsTheCueingMode(CQCueingMode mode, int mediaTime, int currentEventNo, int expectedTime, CQCueingMode expectedMode, string expectedText)
        {
            CQShow show = BuildShow();
            CQEvent current = show.Events[currentEventNo];
            // Index 0 stands for the opening sequence; every other row, even at index 3, is placed
            // in the second sequence.
            CQEvent seqStart = currentEventNo == 0 ? show.Events[0] : show.Events[2];
            // The 70 s cue is marked complete so each row can check that the restart clears it
            // again.
            show.Events[3].OperatorCues[0].setComplete(71000, CQCueResult.ON_TIME);

            CQRestartData restart = new PlayerCheckpointHandler(show).GetRestartData(new CQErrorState
            {
                MediaTime = mediaTime,
                CueingMode = mode,
                CurrentEvent = current,
                CurrentSeqStartEvent = seqStart,
                CheckpointStandbyTime = 50000
            });

            Assert.Equal(expectedMode, restart.CueingMode);
            Assert.Equal(expectedTime, restart.RestartTime);
            Assert.Equal(expectedText, restart.RestartText);
            // Every row expects the standbys to be cleared on restart.
            Assert.True(restart.ClearStandbys);
            Assert.False(show.Events[3].isComplete());
        }

        [Fact]
        public void FirstSequenceRestartsFromFrontOfHouse()
        {
            CQShow show = BuildShow();
            CQRestartData restart = new PlayerCheckpointHandler(show).GetRestartData(new CQErrorState
            {
                MediaTime = 12000, CueingMode = CQCueingMode.CUEING, CurrentEvent = show.Events[1], CurrentSeqStartEvent = show.Events[1]
            });

            // With the error inside the first sequence and no checkpoint time set, the restart is
            // expected at the opening event in STARTING mode.
            Assert.Same(show.Events[0], restart.CurrentEvent);
            Assert.Equal(CQCueingMode.STARTING, restart.CueingMode);
        }

        [Fact]
        public void ShowReportListsEachShowStop()
        {
            CQShowReportData data = new CQShowReportData(new CQShow { ShowName = "Hamlet" }, "Sam");
            data.SetFohClearanceTime();
            // Repeating MISSED_CUE for LX4 is expected to tally onto the first stop rather than
            // add a new one, so three calls give two stops.
            data.AddShowStop(new CQCueingError(CQCueingErrorType.MISSED_CUE, "LX4"));
            data.AddShowStop(new CQCueingError(CQCueingErrorType.CUE_TOO_EARLY, "Sound2"));
            data.AddShowStop(new CQCueingError(CQCueingErrorType.MISSED_CUE, "LX4"));
            data.SetShowDownTime();

            string html = new CQShowReportGenerator(data).HtmlString;

            // The HTML must hold the show name, the second constructor argument and a sentence for
            // each distinct stop.
            Assert.Contains("Hamlet", html);
            Assert.Contains("Sam", html);
            Assert.Contains("LX4 was late or missed.", html);
            Assert.Contains("Sound2 was cued too early", html);
            Assert.Equal(2, data.ShowStops.Count);
            Assert.Equal(2, data.ShowStops[0].Tally);
        }

        [Fact]
        public void CleanShowReportSaysSo()
        {
            CQShowReportData data = new CQShowReportData(new CQShow { ShowName = "Clean" }, "Sam");
            // With no stops recorded, the report says so.
            Assert.Contains("A clean show!", new CQShowReportGenerator(data).HtmlString);
        }

        [Theory]
        [InlineData(CQCueingErrorType.NO_CUE_FOR_OPERATOR)]
        [InlineData(CQCueingErrorType.GO_DURING_STANDDOWN)]
        [InlineData(CQCueingErrorType.GO_INVALID_NOTREADY_STANDING_BY)]
        [InlineData(CQCueingErrorType.GO_INVALID_NOTREADY_FOH)]
        [InlineData(CQCueingErrorType.GO_INVALID_NOTREADY_CUEING)]
        [InlineData(CQCueingErrorType.GO_INVALID_NOT_READY_STANDDOWN)]
        [InlineData(CQCueingErrorType.OPERATOR_NOT_READY)]
        [InlineData(CQCueingErrorType.CUE_TWICE)]
        [InlineData(CQCueingErrorType.CUE_TOO_EARLY)]
        [InlineData(CQCueingErrorType.STANDBY_DURING_STANDDOWN)]
        [InlineData(CQCueingErrorType.STANDBY_NEW_OPERATOR_DURING_CUE_SEQUENCE)]
        [InlineData(CQCueingErrorType.STANDBY_DURING_CUE_SEQUENCE)]
        [InlineData(CQCueingErrorType.MISSING_STANDBYS)]
        [InlineData(CQCueingErrorType.MISSED_CUE)]
        [InlineData(CQCueingErrorType.START_TIMEOUT)]
        public void EachRaisedErrorHasItsTexts(CQCueingErrorType type)
        {
            // Uses the three-argument constructor; for each listed type both the error text and
            // the report text must be non-empty.
            CQCueingError error = new CQCueingError(type, "LX", "LX5");
            Assert.False(string.IsNullOrEmpty(error.errorText));
            Assert.False(string.IsNullOrEmpty(error.showReportText));
        }
    }
}
