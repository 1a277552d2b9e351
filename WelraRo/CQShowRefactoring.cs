using WelraRo.Cues;
using System;
using System.Collections.Generic;
using System.Linq;
namespace WelraRo
{
    /// <summary>
    /// Normalises a show's event list in place: one START first, one STOP last, sequence start and
    /// end flags set, and standbys rebuilt from the operator cues.
    /// </summary>
    public class CQShowRefactoring
    {
        private CQShowEventsConfig EventsConfig { get { return Show.EventsConfig; } }
        private System.Collections.ObjectModel.ObservableCollection<WelraRo.Cues.CQEvent> Events { get { return Show.Events; } }

        private CQShow Show;
        public CQShowRefactoring(CQShow show)
        {
            this.Show = show;
        }

        public void RefactorShow()
        {
            // An empty show only gains a start event; none of the later passes run.
            if (Show.Events.Count == 0)
            {
                RefactorNoEvents();
                return;
            }

            // Numbers are the list positions from 0 at this point, before the later passes add or
            // remove events.
            RefactorEventNos();

            // A single event with no operator cues is reset to a bare start event, and the
            // remaining passes are skipped.
            if (RefactorNewShow())
                return;

            // Start and stop are fixed first so the later passes can treat the first event as the
            // start and the last as the stop. The markers are then recomputed from the standbys,
            // and RefactorSequences rebuilds the standbys from those final markers.
            CheckStart();
            CheckStop();
            CheckSequenceStarts();
            CheckSequenceEnds();
            CheckSeqStartEvents();
            CheckRequiredStandbys();
            CheckSpuriousStandbys();
            RefactorSequenceMarkers();
            RefactorSequences();
            RefactorEndOfShow();
        }
        
        private void RefactorEventNos()
        {
            for (int i = 0; i < Events.Count; i++)
                Events[i].EventNumber = i;
        }

        private void CheckStart()
        {
            // if the show has no events, build a start event that is a sequence start
            if (Events.Count == 0)
            {
                WelraRo.Cues.CQEvent startEvent = new WelraRo.Cues.CQEvent();
                startEvent.ScheduledTime = 0;
                startEvent.EventType = WelraRo.Cues.CQEventType.START;
                startEvent.IsSequenceStart = true;
                return;
            }
            // ensure first event is a sequence start
            WelraRo.Cues.CQEvent firstEvent = Events[0];
            // The first event is always made the show's start and a sequence start, whatever type
            // it had.
            if (firstEvent.EventType != WelraRo.Cues.CQEventType.START)
                firstEvent.EventType = WelraRo.Cues.CQEventType.START;
            firstEvent.IsSequenceStart = true;

            // remove any start events that aren't first
            for (int i = Events.Count - 1; i > 0; i--)  // use backward loop because of deletion
            {
                if (Events[i].EventType == WelraRo.Cues.CQEventType.START)
                    Events.RemoveAt(i);  
            }
        }

        private void CheckStop()
        {
            // if there is only one (start) event, then there's no stop to check
            if (Events.Count == 1)
                return;

            // first ensure there is some kind of stop event at the end (counting down from end)
            if (EventsConfig.LastEvent.EventType != WelraRo.Cues.CQEventType.STOP)
            {
                WelraRo.Cues.CQEvent stopEvent = new WelraRo.Cues.CQEvent();
                stopEvent.EventType = WelraRo.Cues.CQEventType.STOP;
                Events.Add(stopEvent);
            }

            // next, remove any other stop events in the show
            for (int i = Events.Count - 2; i > 0; i--)  // use backward loop because of deletion
            {
                if (Events[i].EventType == WelraRo.Cues.CQEventType.STOP)
                    Events.RemoveAt(i);
            }
        }

        private void CheckSequenceStarts()
        {
            // there must be a sequence start after any sequence end, and before the stop if any
            for (int theEvent = 1; theEvent < Events.Count; theEvent++)  // skip first event as it must be a sequence start
            {
                WelraRo.Cues.CQEvent evt = Events[theEvent];
                WelraRo.Cues.CQEvent lastEvt = Events[theEvent - 1];
                // Flags are only set here, never cleared.
                if (evt.IsSequenceStart)
                    lastEvt.IsSequenceEnd = true;
            }
        }

        private void CheckSequenceEnds()
        {
            // there must be a sequence end before any sequence start or stop
            for (int theEvent = 0; theEvent < Events.Count - 1; theEvent++)  // nothing special about the last event (must be a stop)
            {
                WelraRo.Cues.CQEvent evt = Events[theEvent];
                WelraRo.Cues.CQEvent nextEvt = Events[theEvent + 1];
                // A STOP is never marked as a sequence start.
                if (evt.IsSequenceEnd && !nextEvt.IsSequenceStart && nextEvt.EventType != WelraRo.Cues.CQEventType.STOP)
                    nextEvt.IsSequenceStart = true;
            }
        }

        private void CheckRequiredStandbys()
        {
            // if some operators are used in the sequence, but not in the startup, then those operators need a standby at the start
            // so make them up out of the operators which do have standbys, noting that in the base show, all standbys are equal
            for (int theEvent = 0; theEvent < Events.Count - 1; theEvent++)  // nothing special about the last event (must be a stop)
            {
                WelraRo.Cues.CQEvent evt = Events[theEvent];
                if (evt.IsSequenceStart)
                {
                    WelraRo.Cues.CQEvent startEvent = evt;
                    foreach (WelraRo.Cues.CQCue cue in evt.OperatorCues)
                    {
                        WelraRo.Cues.CQStandby standby = startEvent.getStandbyForOperator(cue.OperatorName);
                        if (standby == null)
                        {
                            // The new standby is named by operator only. RefactorSequences later
                            // replaces the whole list with standbys that carry cue numbers.
                            standby = new WelraRo.Cues.CQStandby(cue.OperatorName);
                            startEvent.Standbys.Add(standby);
                        }
                    }
                }
            }
        }

        private void CheckSeqStartEvents()
        {
            if (Events == null)
                return;
            if (Events.Count < 1)
                return;

            // walk the event list, setting the sequenceStart pointer
            int evtNdx = 0;
            WelraRo.Cues.CQEvent currentStartEvent = Events[0];   // the first event is the first seqStart

            // The last event is not given a sequence start pointer.
            for (; evtNdx < Events.Count - 1; evtNdx++)  // nothing special about the last event (must be a stop)
            {
                WelraRo.Cues.CQEvent evt = Events[evtNdx];
                if (evt.IsSequenceStart)
                    currentStartEvent = evt;

                evt.sequenceStartEvent = currentStartEvent;
            }
        }

        private void RefactorSequenceMarkers()
        {
            int ndx = 0;
            // clear all seqStart and SeqEnd markers
            while (ndx < Show.Events.Count - 1)
            {
                WelraRo.Cues.CQEvent e = Show.Events[ndx++];
                // A sequence start is now defined only by having standbys. The last event keeps
                // its flags.
                e.IsSequenceStart = e.Standbys.Count > 0;
                e.IsSequenceEnd = false;
            }

            // now work through set the markers according to the following rules
            ndx = 0;
            while (ndx < Show.Events.Count - 1)
            {
                WelraRo.Cues.CQEvent e0 = Show.Events[ndx++];
                WelraRo.Cues.CQEvent e1 = Show.Events[ndx];
                // An event just before the STOP or before a sequence start closes its sequence.
                if (e1.EventType == WelraRo.Cues.CQEventType.STOP)
                    e0.IsSequenceEnd = true;
                else
                    if (e1.IsSequenceStart)
                        e0.IsSequenceEnd = true;
            }
        }

        private void CheckSpuriousStandbys()
        {
            for (int theEvent = 0; theEvent < Events.Count - 1 ; theEvent++)  // nothing special about the last event (must be a stop)
            {
                if (Events[theEvent].IsSequenceStart)
                    RemoveSpuriousStandbysFromSequence(theEvent);
            }
        }

        private void RemoveSpuriousStandbysFromSequence(int seqStartNdx)
        {
            WelraRo.Cues.CQEvent e = Events[seqStartNdx];
            // Uses a backward loop because of removal. A standby stays only if its operator has a
            // cue between the sequence start and the first sequence end or STOP.
            for (int i = e.Standbys.Count - 1; i >= 0; i--)
            {
                WelraRo.Cues.CQStandby standby = e.Standbys[i];
                if (!IsStandbyInUse(standby.CueLightName, seqStartNdx))
                    e.Standbys.RemoveAt(i);
            }
        }
        private bool IsStandbyInUse(string operatorName, int seqStartNdx)
        {
            for (int i = seqStartNdx; i < Events.Count; i++)
            {
                WelraRo.Cues.CQEvent e = Events[i];

                // The cue test comes before the end tests, so a cue on the closing event still
                // counts.
                if (e.getCueForOperator(operatorName) != null)
                    return true;

                // following event is a start, so standby is no longer in use
                if (e.IsSequenceEnd)
                    return false;

                if (e.EventType == CQEventType.STOP)
                    return false;
            }
            return false;
        }

        private void RefactorSequences()
        {
            for (int i = 0; i < Events.Count - 1; i++)
            {
                WelraRo.Cues.CQEvent e = Show.Events[i];
                // A START event is refactored even when RefactorSequenceMarkers cleared its
                // sequence start flag because it had no standbys.
                if (e.IsSequenceStart || e.EventType == CQEventType.START)
                    RefactorSequence(e);
            }
        }

        /// <summary>
        /// Rebuilds the standbys of the sequence that contains evt. An event not in the show, or
        /// one whose derived start is null, is left untouched.
        /// </summary>
        public void RefactorSequence(WelraRo.Cues.CQEvent evt)
        {
            if (evt == null)
                return;
            int eventNdx = Show.Events.IndexOf(evt);
            if (eventNdx == -1)
                return;

            WelraRo.Cues.CQEvent startEvt = evt;
            if (!startEvt.IsSequenceStart)
            {
                startEvt = Show.GetDerivedSequenceStartForEvent(startEvt);
                if (startEvt == null)
                    return;
            }

            eventNdx = Show.Events.IndexOf(startEvt);
            WelraRo.Cues.CQEvent nextEvt = startEvt;
            // Existing standby objects are dropped, not updated.
            startEvt.Standbys = new List<CQStandby>();  // reset to pick up any changes to cues

            do
            {
                nextEvt.sequenceStartEvent = startEvt;
                foreach (CQCue cue in nextEvt.OperatorCues)
                {
                    if (startEvt.isStandbyForOperator(cue.OperatorName))
                    {
                        // standby for this cue already exists, so update the last cue and the cue count
                        // eg for audience in a sequence it will have 3 cues: 1, 2 and 10
                        CQStandby standby = startEvt.getStandbyForOperator(cue.OperatorName);

                        standby.LastCue = cue.CueNumberString;

                        standby.AddCueCount();
                    }
                    else
                    {
                        // create a standby, with only one cue so far:  main show uses first == last
                        CQStandby standby = new CQStandby(cue.OperatorName, cue.CueNumberString, cue.CueNumberString);
                        startEvt.Standbys.Add(standby);
                        standby.AddCueCount();
                    }
                }
                eventNdx++;
                if (eventNdx >= Show.Events.Count)
                    break;
                nextEvt = Show.Events[eventNdx];
            } while (eventNdx < Show.Events.Count && !nextEvt.IsSequenceStart && nextEvt.EventType != CQEventType.STOP );

            // final cleaning for last event in sequence
            if (nextEvt.EventType == CQEventType.STOP)
                nextEvt.Standbys.Clear();  // No operator can have a standby at the end of the show
        }

        private void RefactorEndOfShow()
        {
        }

        private bool RefactorNewShow()
        {
            if (Show.Events.Count > 1)
                return false;
            if (Show.Events.Count == 1 && Show.Events[0].OperatorCues.Count > 0)
                return false;

            // RefactorShow has already handled an empty list, so Events[0] exists here.
            WelraRo.Cues.CQEvent startEvt = Show.Events[0];
            startEvt.OperatorCues.Clear();
            startEvt.Standbys.Clear();
            startEvt.IsSequenceEnd = false;
            startEvt.EventType = CQEventType.START;
            return true;
        }

        private void RefactorNoEvents()
        {
            WelraRo.Cues.CQEvent startEvent = new WelraRo.Cues.CQEvent();
            startEvent.ScheduledTime = 0;
            startEvent.EventType = WelraRo.Cues.CQEventType.START;
            startEvent.IsSequenceStart = true;
            // The start event is its own sequence start.
            startEvent.sequenceStartEvent = startEvent;
            Show.Events.Add(startEvent);
        }
    }
}
