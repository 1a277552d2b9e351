/*
 * Builds and holds a show's ordered event list and the sequences derived from it. The XML
 * constructor reads the first eventConfiguration element, then runs three steps in a fixed order.
 * LoadEvents numbers each event and may append a closing STOP. ScanAndFixEvents pairs the sequence
 * start and end flags, trims each start event's standbys and links every event to its start.
 * PopulateSequences then groups the events into CQSequence entries using those flags. Clone and
 * GetXmlNode copy or write the list in order, and the operator methods scan every event's cues.
 */
using WelraRo.Cues;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace WelraRo
{
    /// <summary>
    /// Data model representing an ordered list of CQEvents, from first event to last event
    /// </summary>
    public class CQShowEventsConfig
    {
        /// <summary>
        /// Order in this collection is the show order; EventNumber, sequence lookup and XML output
        /// all depend on an event's position here.
        /// </summary>
        public ObservableCollection<CQEvent> EventList { get; set; }

        /// <summary>
        /// Filled only by PopulateSequences, so it stays empty for a config built with the
        /// parameterless constructor and filled through AddEvent alone.
        /// </summary>
        public List<CQSequence> Sequences;

        public CQShowEventsConfig()
        {
            EventList = new ObservableCollection<CQEvent>();
            Sequences = new List<CQSequence>();
        }

        /// <summary>
        /// Both accessors index the list directly, so they throw ArgumentOutOfRangeException when
        /// EventList is empty; callers need at least one event.
        /// </summary>
        public CQEvent FirstEvent { get { return EventList[0]; } }
        public CQEvent LastEvent { get { return EventList[EventList.Count - 1]; } }

        public CQShowEventsConfig(XmlDocument xmlDoc)
        {
            EventList = new ObservableCollection<CQEvent>();
            Sequences = new List<CQSequence>();
            // Only the first matching element is read; with none, the config stays empty and no
            // sequences are built.
            XmlNodeList nl = xmlDoc.GetElementsByTagName("eventConfiguration");
            if (nl.Count == 0)
            {
                return;
            }

            LoadEvents(nl.Item(0));
            // Must run before PopulateSequences, which relies on the start and end flags this step
            // settles.
            ScanAndFixEvents();
            PopulateSequences();
        }

        public bool UsesV2Features
        {
            get
            {
                foreach (CQEvent e in EventList)
                {
                    if (e.UsesV2Features) { return true; }
                }

                return false;
            }
        }

        private void LoadEvents(XmlNode eventConfigNode)
        {
            foreach (XmlNode eventNode in eventConfigNode)
            {
                CQEvent cqEvent = new CQEvent(eventNode);
                EventList.Add(cqEvent);
                // IndexOf returns the position just added, so EventNumber equals the list index,
                // e.g. the third node gets 2; GetSequenceEnd uses this number as its starting
                // index.
                cqEvent.EventNumber = EventList.IndexOf(cqEvent);
            }
            // A list of one event gets no closing STOP. Otherwise a STOP is appended when the last
            // loaded event is not one, at that event's scheduled time plus 3000, e.g. 120000 gives
            // 123000. The appended STOP is not given an EventNumber by the loop above.
            if (EventList.Count > 1)
            {
                CQEvent lastEvent = EventList[EventList.Count - 1];
                if (lastEvent.EventType != CQEventType.STOP)
                {
                    EventList.Add(new CQEvent(lastEvent.ScheduledTime + 3000, CQEventType.STOP));
                }
            }
        }

        /// <summary>
        /// Appends without numbering, flag fixing or rebuilding sequences; Clone calls
        /// PopulateSequences itself after adding.
        /// </summary>
        public void AddEvent(CQEvent evt)
        {
            EventList.Add(evt);
        }

        /// <summary>
        /// Sequences are numbered from 0 in list order. A new one begins at each event flagged as
        /// sequence start or of type START, and GetSequenceEnd supplies its end.
        /// </summary>
        private void PopulateSequences()
        {
            int seqNo = 0;

            foreach (CQEvent e in EventList)
            {
                if (e.IsSequenceStart || e.EventType == CQEventType.START)                 // STOP events are neither sequence start, nor sequence end, so the start of a sequence is also taken as where a new cue starts 
                {
                    Sequences.Add(new CQSequence(seqNo, e, GetSequenceEnd(e)));
                    seqNo++;
                }            
            }
        }

        /// <summary>
        /// Walks forward from the start event's own index and returns the first event that is
        /// either flagged as sequence end or of type STOP. It returns null if it runs off the end
        /// of the list. A start that is itself flagged as an end forms a one-event sequence.
        /// </summary>
        private CQEvent GetSequenceEnd(CQEvent startEvent)
        {
            if (startEvent.IsSequenceEnd)
            {
                return startEvent;
            }

            int eventNumber = startEvent.EventNumber;

            while (eventNumber < EventList.Count)
            {
                CQEvent evt = EventList[eventNumber++];
                if (evt.IsSequenceEnd)
                {
                    return evt;
                }
                if (evt.EventType == CQEventType.STOP)
                {
                    return evt;
                }
            }

            return null;
        }

        private void ScanAndFixEvents()
        {
            // take another pass at IsSequenceStart and IsSequenceEnd attributes, 
            // to make sure that each sequence contains exactly one sequence start
            // and one sequence end  
            
            for (int i = 0; i < EventList.Count - 1; )
            {
                // Each pass compares neighbours i and i+1. Example with A, B, STOP: for (A, B), if
                // B is a start then A becomes an end, and if A is an end then B becomes a start;
                // for (B, STOP), B becomes an end.
                CQEvent event1 = EventList[i++];
                CQEvent event2 = EventList[i];
                if (event2.EventType == CQEventType.STOP)
                {
                    event1.IsSequenceEnd = true;
                }
                else
                {
                    if (event2.IsSequenceStart)
                    {
                        event1.IsSequenceEnd = true;
                    }
                    if (event1.IsSequenceEnd)
                    {
                        event2.IsSequenceStart = true;
                    }
                }
            }

            /// setup Standbys and OperatorCues
            CQEvent sequenceFirstEvent = null;
            // Holds the current start event's standbys in a separate list, so entries can be
            // removed here without changing the event's own Standbys collection while cues are
            // matched.
            List<CQStandby> seqOperatorNames = new List<CQStandby>();

            /// Initial Standbys setting, with no Last cues filled in
            foreach (CQEvent evt in EventList)
            {
                if (evt.IsSequenceStart || evt.EventType == CQEventType.START)
                {
                    sequenceFirstEvent = evt;

                    // resets
                    seqOperatorNames = new List<CQStandby>();
                    foreach (CQStandby standby in evt.Standbys)
                    {
                        seqOperatorNames.Add(standby);
                    }
                }
                if (evt.EventType == CQEventType.CUE || evt.EventType == CQEventType.START)
                {
                    foreach (CQCue cue in evt.OperatorCues)
                    {
                        string operatorName = cue.OperatorName;
                        CQStandby found = null;
                        // If several standbys share the operator's name, the last match is taken
                        // and only that one is removed.
                        foreach (CQStandby seqName in seqOperatorNames)
                        {
                            if (seqName.CueLightName.Equals(operatorName))
                            {
                                found = seqName;
                            }
                        }
                        if (found != null)
                        {

                            /// The standby gets removed when an operator has a cue, because in this case the standby
                            /// would be redundant.  The cue properly is already lit before a standby would normally be needed 
                            seqOperatorNames.Remove(found);
                        }
                    }

                }
                // Entries still in the list belong to operators with no cue in this sequence, and
                // their standbys are removed from the sequence's first event. Example: standbys
                // for Lx and Snd, with cues only for Lx, leave just the Lx standby.
                if (evt.IsSequenceEnd)
                {
                    foreach (CQStandby standby in seqOperatorNames)
                    {
                        sequenceFirstEvent.RemoveStandbyForOperator(standby.CueLightName);
                    }
                }

            }

            /// Create backreferences to the sequence start event
            foreach (CQEvent evt in EventList)
            {
                // Every event from a start onwards points to that start until the next start
                // replaces it; the start event points to itself.
                if (evt.IsSequenceStart || evt.EventType == CQEventType.START)
                {
                    sequenceFirstEvent = evt;
                    evt.sequenceStartEvent = sequenceFirstEvent;
                }
                else
                {
                    evt.sequenceStartEvent = sequenceFirstEvent;
                }
            }

            /// Fill in the First and Last cues of the Standbys
            foreach (CQEvent evt in EventList)
            {
                // The first STOP ends the whole method, so events after it get no FirstCue or
                // LastCue filled in.
                if (evt.EventType == CQEventType.STOP) { return; }

                if (evt.IsSequenceStart || evt.EventType == CQEventType.START)
                {
                    sequenceFirstEvent = evt;
                }
                foreach (CQCue cue in evt.OperatorCues)
                {
                    CQStandby standby = sequenceFirstEvent.getStandbyForOperator(cue.OperatorName);
                    if (standby != null)
                    {
                        // FirstCue is set once by the earliest cue and LastCue is overwritten by
                        // each later one: cues "go 1", "go 2", "go 3" for one operator give First
                        // "go 1" and Last "go 3".
                        if (standby.FirstCue == null)
                        {
                            standby.FirstCue = cue.CueSpeechText;
                        }
                        standby.LastCue = cue.CueSpeechText;
                    }
                }

            }
        }

        /// <summary>
        /// Events are written in list order, so reading the node back with the XML constructor
        /// rebuilds the same numbering. The element is created by xmlDoc but not attached to it;
        /// the caller must append it.
        /// </summary>
        public XmlNode GetXmlNode(XmlDocument xmlDoc)
        {
            XmlNode eventConfigurationNode = xmlDoc.CreateElement("eventConfiguration");
            int nEvents = EventList.Count;
            int i = 0;
            while (i < nEvents)
            {
                CQEvent evt = EventList[i++];
                eventConfigurationNode.AppendChild(evt.GetXmlNode(xmlDoc));
            }
            return eventConfigurationNode;
        }

        /// <summary>
        /// Make a deep copy of this CQShowEventsConfig
        /// </summary>
        /// <returns>A deep copy of an instance of a CQShowEventsConfig</returns>
        public CQShowEventsConfig Clone()
        {
            // Each event is cloned and added in order. Each copy's sequenceStartEvent is then
            // looked up by index in this original list and, when found, replaced by the copy at
            // the same index, so links point into the new list. ScanAndFixEvents is not rerun;
            // only the sequences are rebuilt.
            CQShowEventsConfig seqConfig = new CQShowEventsConfig();
            int nEvents = EventList.Count;
            int i = 0;
            while (i < nEvents)
            {
                CQEvent evt = EventList[i++];
                seqConfig.AddEvent(evt.Clone());
            }
            foreach (CQEvent evt in seqConfig.EventList)
            {
                int startNdx = EventList.IndexOf(evt.sequenceStartEvent);
                if (startNdx >= 0)
                    evt.sequenceStartEvent = seqConfig.EventList[startNdx];
            }
            seqConfig.PopulateSequences();
            return seqConfig; 
        }

        /// <summary>
        /// Only cues are checked, not standbys. The comparison uses string Equals, so matching is
        /// exact and case-sensitive, and a null operatorName throws.
        /// </summary>
        public bool IsOperatorRequired(string operatorName)
        {
            foreach (CQEvent evt in EventList)
            {
                foreach (CQCue cue in evt.OperatorCues)
                {
                    if (operatorName.Equals(cue.OperatorName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matching cues are renamed in every event, but matching standbys only on sequence start
        /// and START events, the events this class reads standbys from.
        /// </summary>
        public void RenameOperator(string oldOperatorName, string newOperatorName)
        {
            foreach (CQEvent evt in EventList)
            {
                foreach (CQCue cue in evt.OperatorCues)
                {
                    if (oldOperatorName.Equals(cue.OperatorName)) { cue.OperatorName = newOperatorName; }
                    
                }

                if (evt.IsSequenceStart || evt.EventType == CQEventType.START)   /// Standbys are only applicable at first event of a sequence
                {
                    foreach (CQStandby standby in evt.Standbys)
                    {
                        if (oldOperatorName.Equals(standby.CueLightName))   
                        {
                            standby.CueLightName = newOperatorName;
                        }
                    }
                }
            }
        }

        public void LogDebug()
        {
            foreach (var evt in EventList)
            {
                CQLogger.Debug(evt.DebugString); 
            }
        }
    }
}
