/*
 * Exercises the editor-side show model: next cue numbers, the undo stack, cloning, and how
 * RefactorSequence and RefactorShow rebuild sequence flags and standby lists after splits, merges,
 * deletions and insertions. A new show already holds its opening event at index 0, so BuildShow's
 * four cues sit at indices 1 to 4 and STOP at 5. Standbys are compared as display strings, where
 * one light's cues in a sequence collapse into one entry such as LX2&3.
 */
using System.Linq;
using CallQEditor;
using WelraRo;
using WelraRo.Cues;
using Xunit;

namespace CallQ.Tests
{
    public class EditorTests
    {
        public EditorTests() { TestSupport.Init(); }

        // START; sequence LX2 (10 s), Sound1 (12 s), LX3 (15 s); single Fly1 (30 s); STOP (40 s).
        static CQShow BuildShow()
        {
            CQShow show = new CQShow { ShowName = "Edited" };
            show.Events.Add(Cue(10000, "LX", 2, true, false));
            show.Events.Add(Cue(12000, "Sound", 1, false, false));
            show.Events.Add(Cue(15000, "LX", 3, false, true));
            show.Events.Add(Cue(30000, "Fly", 1, true, true));
            show.Events.Add(new CQEvent(40000, CQEventType.STOP));
            // Refactoring from each sequence start, index 1 and index 4, builds their standby
            // lists.
            show.RefactorSequence(show.Events[1]);
            show.RefactorSequence(show.Events[4]);
            return show;
        }

        static CQEvent Cue(int time, string light, int number, bool start, bool end)
        {
            CQEvent evt = new CQEvent(time, CQEventType.CUE) { IsSequenceStart = start, IsSequenceEnd = end };
            evt.OperatorCues.Add(new CQCue(light, number, 0));
            return evt;
        }

        static string[] Standbys(CQEvent evt)
        {
            return evt.Standbys.Select(s => s.DisplayString).ToArray();
        }

        [Fact]
        public void NextCueNumberCountsTheOpeningEventsCues()
        {
            CQShow show = new CQShow { ShowName = "Recorded" };
            show.Events[0].OperatorCues.Add(new CQCue("Sound", 1, 0));
            show.Events.Add(Cue(10000, "LX", 2, true, true));

            // The opening event already holds Sound1, so Sound continues at 2; LX holds cue 2, so
            // it continues at 3.
            Assert.Equal(2, show.GetNextCueNumber("Sound"));
            Assert.Equal(3, show.GetNextCueNumber("LX"));
        }

        [Fact]
        public void UndoGivesBackTheShowBeforeTheLastChange()
        {
            CQShow show = BuildShow();
            EditorUndoHandler undo = new EditorUndoHandler(show);

            // Each change is followed by Push. Pop is expected to return the state before the
            // latest change, and UpdatesPending turns false once only the state given to the
            // constructor remains.
            show.Events.RemoveAt(4);
            undo.Push(show);
            show.Events[1].ScheduledTime = 11000;
            undo.Push(show);

            CQShow undone = undo.Pop();
            Assert.Equal(5, undone.Events.Count);
            Assert.Equal(10000, undone.Events[1].ScheduledTime);
            Assert.True(undo.UpdatesPending());

            undone = undo.Pop();
            Assert.Equal(6, undone.Events.Count);
            Assert.False(undo.UpdatesPending());
            // The undone show holds copies, not the live event objects.
            Assert.NotSame(show.Events[1], undone.Events[1]);
        }

        [Fact]
        public void ACloneRefactorsItselfAndNotTheOriginal()
        {
            CQShow show = BuildShow();
            CQShow clone = show.Clone();
            // Removing Sound1 from the clone leaves its first sequence with only LX2&3, while the
            // original keeps both standbys.
            clone.Events.RemoveAt(2);
            clone.RefactorShow();

            Assert.Equal(new[] { "LX2&3" }, Standbys(clone.Events[1]));
            Assert.Equal(new[] { "LX2&3", "Sound1" }, Standbys(show.Events[1]));
        }

        [Fact]
        public void SplitAfterMakesTwoSequencesWithTheirOwnStandbys()
        {
            CQShow show = BuildShow();
            CQEvent evt = show.Events[2];
            CQEvent next = show.Events[3];

            // Sound1 becomes an end and LX3 a start, splitting the first sequence into LX2 and
            // Sound1, then LX3; both events are then refactored.
            next.IsSequenceStart = true;
            evt.IsSequenceEnd = true;
            show.RefactorSequence(next);
            show.RefactorSequence(evt);

            Assert.Equal(new[] { "LX2", "Sound1" }, Standbys(show.Events[1]));
            Assert.Equal(new[] { "LX3" }, Standbys(next));
            Assert.Same(next, next.sequenceStartEvent);
        }

        [Fact]
        public void MergeNextMovesTheNextSequenceStandbysToTheFirst()
        {
            CQShow show = BuildShow();
            CQEvent evt = show.Events[3];
            CQEvent next = show.Events[4];

            // Clearing the flags between LX3 and Fly1 and refactoring from the first start pulls
            // Fly1 into that sequence. The next event's standbys are cleared before the refactor
            // and are expected to stay empty.
            next.IsSequenceStart = false;
            evt.IsSequenceEnd = false;
            next.Standbys.Clear();
            show.RefactorSequence(evt.sequenceStartEvent);

            Assert.Equal(new[] { "LX2&3", "Sound1", "Fly1" }, Standbys(show.Events[1]));
            Assert.Empty(next.Standbys);
            Assert.Same(show.Events[1], next.sequenceStartEvent);
        }

        [Fact]
        public void DeletingACueAndInsertingOneRefactorTheSequence()
        {
            CQShow show = BuildShow();
            // After deleting Sound1 the list is START, LX2, LX3, Fly1, STOP.
            show.Events.RemoveAt(2);
            show.RefactorSequence(show.Events[1]);
            Assert.Equal(new[] { "LX2&3" }, Standbys(show.Events[1]));

            CQEvent inserted = Cue(31000, "Sound", 2, false, false);
            // Sound2 goes between Fly1 and STOP and takes over the end flag, so Fly1's
            // single-event sequence grows to two events.
            show.Events.Insert(4, inserted);
            show.Events[3].IsSequenceEnd = false;
            inserted.IsSequenceEnd = true;
            show.RefactorShow();

            Assert.Equal(new[] { "Fly1", "Sound2" }, Standbys(show.Events[3]));
            Assert.True(inserted.IsSequenceEnd);
            Assert.False(inserted.IsSequenceStart);
            Assert.Equal(CQEventType.STOP, show.LastEvent.EventType);
        }

        [Fact]
        public void RefactorShowStartsTheSequenceAfterAnEndAndDropsStaleEnds()
        {
            CQShow show = new CQShow { ShowName = "Ends" };
            // Index 1 ends without a start flag, and index 4 is flagged as a start but has no
            // cues, only a stale Fly standby.
            show.Events.Add(Cue(10000, "LX", 1, false, true));
            show.Events.Add(Cue(12000, "Sound", 1, false, false));
            show.Events.Add(Cue(20000, "Fly", 1, false, true));
            CQEvent emptied = new CQEvent(25000, CQEventType.CUE) { IsSequenceStart = true };
            emptied.Standbys.Add(new CQStandby("Fly"));
            show.Events.Add(emptied);
            show.Events.Add(new CQEvent(40000, CQEventType.STOP));
            show.RefactorShow();

            // Expected results: index 2 becomes a start because it follows an end, the empty event
            // loses its start flag, and Fly1's end flag is cleared.
            Assert.False(show.Events[1].IsSequenceStart);
            Assert.True(show.Events[2].IsSequenceStart);
            Assert.Equal(new[] { "Sound1", "Fly1" }, Standbys(show.Events[2]));
            Assert.False(emptied.IsSequenceStart);
            Assert.False(show.Events[3].IsSequenceEnd);
        }

        [Fact]
        public void RefactorSequenceStopsAtTheLastEventOfAShowWithoutAStop()
        {
            CQShow show = new CQShow { ShowName = "No Stop" };
            show.Events.Add(Cue(10000, "LX", 1, true, false));
            // With no STOP, the refactor must end the sequence at the last event.
            show.RefactorSequence(show.Events[1]);

            Assert.Equal(new[] { "LX1" }, Standbys(show.Events[1]));
        }

        [Fact]
        public void RenamingAnOperatorRenamesTheOpeningStandby()
        {
            CQShow show = new CQShow { ShowName = "Renamed" };
            show.Events[0].IsSequenceStart = false;
            show.Events[0].OperatorCues.Add(new CQCue("LX", 1, 0));
            show.Events[0].Standbys.Add(new CQStandby("LX"));
            // Renaming through EventsConfig must reach the standby already held by the opening
            // event.
            show.EventsConfig.RenameOperator("LX", "Lights");

            Assert.Equal("Lights", show.Events[0].Standbys[0].CueLightName);
        }
    }
}
