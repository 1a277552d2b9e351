/*
 * Pins the exact text CQOperatorSpeech produces for standby, cue, go and thank-you calls in
 * English and Spanish, doubled spaces included, using one shared sequence-start event.
 */
using CallQViewer;
using WelraRo.Cues;
using Xunit;

namespace CallQ.Tests
{
    public class ViewerSpeechTests
    {
        /// <summary>
        /// Three standbys cover a range (LX 5 to 7), a single cue given as 2 to 2, and the sq
        /// light; one of the two operator cues has a point.
        /// </summary>
        static CQEvent SequenceStart()
        {
            CQEvent evt = new CQEvent(30000, CQEventType.CUE) { IsSequenceStart = true };
            evt.Standbys.Add(new CQStandby("LX", "5", "7"));
            evt.Standbys.Add(new CQStandby("Fly", "2", "2"));
            evt.Standbys.Add(new CQStandby("sq", "1", "1"));
            evt.OperatorCues.Add(new CQCue("LX", 5, 1));
            evt.OperatorCues.Add(new CQCue("Fly", 2, 0));
            return evt;
        }

        [Fact]
        public void EnglishCallsNameEachOperatorAsSpelt()
        {
            CQOperatorSpeech speech = new CQOperatorSpeech("en");
            CQEvent evt = SequenceStart();

            // LX is spoken as El Ex, a range joins its ends with THRU, equal ends give one number,
            // the last standby follows AND, and sq becomes Sound Cue.
            Assert.Equal("Standby El Ex 5 THRU  7 Fly 2 AND Sound Cue 1", speech.GetStandbySpeech(evt));
            Assert.Equal("Standby Fly 2", speech.GetIndividualStandbySpeech(evt.Standbys[1]));
            Assert.Equal("El Ex 5point1", speech.getSpeechForCue(evt.OperatorCues[0]));
            Assert.Equal("Go! ", speech.getGogoSpeech());
            Assert.Equal("Thank You ", speech.getThankYouSpeech());
            // An event with no standbys gives null rather than empty text.
            Assert.Null(speech.GetStandbySpeech(new CQEvent(1000, CQEventType.CUE)));
        }

        [Fact]
        public void SpanishCallsUseSpanishWordsAndNames()
        {
            CQOperatorSpeech speech = new CQOperatorSpeech("es");
            CQEvent evt = SequenceStart();

            // Spanish uses Prevenido, AL and Y, spells LX as ele equis and sq as ese q, and leaves
            // Fly unchanged.
            Assert.Equal("Prevenido ele equis  5 AL  7 Fly 2 Y ese q  1", speech.GetStandbySpeech(evt));
            Assert.Equal("ele equis  5point1", speech.getSpeechForCue(evt.OperatorCues[0]));
            Assert.Equal("Fly 2", speech.getSpeechForCue(evt.OperatorCues[1]));
            Assert.Equal("Va! ", speech.getGogoSpeech());
            Assert.Equal("Gracias ", speech.getThankYouSpeech());
        }
    }
}
