/*
 * Models one point on a show timeline, which is a start, a cue or a stop, together with the
 * operator cues fired at it and the standbys announced ahead of it. An event is built either from
 * an XML "event" element or in code, and GetXmlNode writes it back in a form that same constructor
 * reads. The ScheduledTime setter rounds every time given in code to a whole second, and the
 * go-window and display properties are all derived from that time and the sequence flags. The
 * static CueLightsConfig is shared by all events and decides where AddOperatorCue places a new
 * cue. Completion is tracked on the contained cues: isComplete reads it and Reset clears it.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace WelraRo.Cues
{
    public class CQEvent
    {

        /// <summary>
        /// Set to false by every constructor here; only copied by Clone and shown as a "(Timed)"
        /// prefix in DebugString.
        /// </summary>
        public bool IsTimerCue { get; set; }
        /// <summary>
        /// Whole seconds: CalculatedLateThreshold multiplies it by 1000, and only values above zero
        /// are used or written to XML, so the -1 read for a missing attribute means "not set".
        /// </summary>
        public int EventLateThreshold { get; set; }
        /// <summary>
        /// Whole seconds, handled exactly like EventLateThreshold: multiplied by 1000 when
        /// positive, and zero or -1 falls back to the sub-second or show-wide value.
        /// </summary>
        public int EventEarlyThreshold { get; set; }
        public List<CQCue> OperatorCues { get; set; }
        public bool IsSequenceStart { get; set; }
        public bool IsSequenceEnd { get; set; }
        /// <summary>
        /// A sequence made of one event both starts and ends it, so this is true only when both
        /// flags are set.
        /// </summary>
        public bool IsSingleCue
        {
            get { return IsSequenceEnd && IsSequenceStart; }
        }
        public string EventDescription { get; set; }

        public void RemoveCueForOperator(string cueLightName)
        {
            // Only the first cue whose operator name matches is removed; if there is none the list
            // is left unchanged.
            CQCue cueToRemove = this.getCueForOperator(cueLightName);
            if (cueToRemove == null)
                return;
            this.OperatorCues.Remove(cueToRemove);
        }

        /// <summary>
        /// Shared by every event. AddOperatorCue reads it as soon as the cue list is non-empty, so
        /// it must be assigned before a second cue is added to any event.
        /// </summary>
        public static CQShowCueLightsConfig CueLightsConfig = null;

        /// <summary>
        /// Positions a new cue in accordance with a desired cue order
        /// </summary>
        public void AddOperatorCue(CQCue newCue)
        {
            // An empty list takes the cue without consulting CueLightsConfig, which lets the
            // operator/cue constructor run before the config is set.
            if (OperatorCues.Count == 0)
            {
                OperatorCues.Add(newCue);
                return;
            }


            // The new cue goes in front of the first existing cue for which IsAfter(existing
            // operator, new operator) is true, otherwise at the end. Example: cues [A, C] and new
            // B, where IsAfter(A, B) is false and IsAfter(C, B) is true, give [A, B, C]. The
            // return right after Insert matters, because continuing the foreach over a list just
            // changed would throw.
            foreach (CQCue cue in OperatorCues)
            {
                int myIdx = OperatorCues.IndexOf(cue);
                if (CueLightsConfig.IsAfter(cue.OperatorName, newCue.OperatorName))
                {
                    OperatorCues.Insert(myIdx, newCue);
                    return;
                }
            }
            OperatorCues.Add(newCue);
        }

        /// <summary>
        /// True for an event in the middle of a sequence, not at either end of one.
        /// </summary>
        public bool IsSimpleCue
        {
            get
            {
                return !this.IsSequenceEnd && !this.IsSequenceStart;
            }
        }

        public bool IsCheckpoint
        {
            get
            {
                // START events and CUE events that open a sequence count as checkpoints; STOP
                // events and cues inside or ending a sequence do not.
                return this.EventType == CQEventType.START || ((this.EventType == CQEventType.CUE) && this.IsSequenceStart);
            }
        }

        public string ScheduledTimeHHMMSS
        {
            get
            {
                // Reads the field, not the rounded property. For example 3,723,000 ms becomes
                // "01:02:03", and a time of a day or more gets a "d." prefix.
                TimeSpan ts = TimeSpan.FromMilliseconds(scheduledTime);
                return ts.ToString();
            }
        }

        public int GoOffTime
        {
            // End of the go window: the rounded scheduled time plus the global delay; IsGoOn
            // includes this bound.
            get { return this.ScheduledTime + CQGlobals.GO_TIMER_DELAY; }
        }

        public int GoOnTime
        {
            get { return this.ScheduledTime; }
        }

        /// <summary>
        /// Compares whole seconds after integer division. Scheduled 12,000 ms matches media times
        /// 12,000 to 12,999 ms and not 13,000. A STOP event never reports a good go.
        /// </summary>
        public bool IsGoGood(int mediaTime)
        {
            if (this.EventType == CQEventType.STOP) 
                return false;
            int mediaSecs = mediaTime / 1000;
            int schedSecs = this.ScheduledTime / 1000;
            return (mediaSecs == schedSecs);
        }

        public bool IsGoOn(int mediaTime)
        {
            if (this.EventType == CQEventType.STOP) 
                return false;

            // Inclusive window from ScheduledTime through ScheduledTime + GO_TIMER_DELAY; a STOP
            // event is never "on".
            return (mediaTime >= this.GoOnTime) && (mediaTime <= this.GoOffTime);
        }

        public int RestartTime
        {
            get { return this.ScheduledTime; }
        }

        public string RestartText
        {
            get
            {
                if (this.EventType == CQEventType.START)
                {
                    // Only START events get their own restart text; every other type returns the
                    // same fixed string.
                    return "Front of House Clearance";
                }

                return "Restart Text";
            }
        }

        public CQEventType EventType { get; set; }



        public Uri SequenceImage
        {
            get
            {
                // The checks run in order: STOP wins first, and the single-cue test must come
                // before the start and end tests because a single cue has both flags set and would
                // otherwise show the start image.
                if (this.EventType == CQEventType.STOP)
                    return CQGlobals.Grid_Image_Stop;
                if (this.IsSingleCue)
                    return CQGlobals.Grid_Image_Single_Cue;
                if (this.IsSequenceStart)
                    return CQGlobals.Grid_Image_Seq_Start;
                if (this.IsSequenceEnd)
                    return CQGlobals.Grid_Image_Seq_End;
                return CQGlobals.Grid_Image_Cue;
            }
        }

        /// <summary>
        /// Returns fixed strings rather than bools; the sibling properties return
        /// "Visible"/"Hidden" or "true"/"false" in the same way.
        /// </summary>
        public string SeqMenuBtnEnabled
        {
            get { return "Enabled"; }
        }

        public string SeqMenuBtnVisible
        {
            get
            {
                // START and STOP events hide the sequence menu; only CUE events show it.
                if (this.EventType == CQEventType.START || this.EventType == CQEventType.STOP)
                    return "Hidden";
                return "Visible";
            }
        }

        public string SeqStartBtnVisible
        {
            get
            {
                if (this.IsSequenceStart)
                    return "Visible";
                return "Hidden";
            }
        }

        public string SeqStartBtnEnabled
        {
            get
            {
                if (this.IsSequenceStart)
                    return "true";
                return "false";
            }
        }

        public Uri SequenceStartImage
        {
            get
            {
                // Events that do not open a sequence return null, meaning no image.
                if (this.IsSequenceStart)
                    return CQGlobals.Grid_Image_Standby;
                return null;
            }
        }

        public XmlNode GetXmlNode(XmlDocument xmlDoc)
        {
            // Writes the type only for the three known event types. The time comes from the field.
            // Thresholds are written only when positive, so the -1 "unset" values leave no
            // attribute. Both sequence flags are always written. Standby children are appended
            // before cue children.
            XmlNode eventNode = xmlDoc.CreateElement("event");
            switch (this.EventType)
            {
                case CQEventType.START: CQXmlUtils.AddAttribute(xmlDoc, eventNode, "type", "start");
                    break;
                case CQEventType.CUE: CQXmlUtils.AddAttribute(xmlDoc, eventNode, "type", "cue");
                    break;
                case CQEventType.STOP: CQXmlUtils.AddAttribute(xmlDoc, eventNode, "type", "stop");
                    break;
            }
            CQXmlUtils.AddAttribute(xmlDoc, eventNode, "time", this.scheduledTime.ToString());

            if (this.StopwatchEvent)
                CQXmlUtils.AddAttribute(xmlDoc, eventNode, "stopwatchEvent", "true");

            if (this.InitSound != null)
                CQXmlUtils.AddAttribute(xmlDoc, eventNode, "initSound", this.InitSound);
         
            if (this.OnComplete != null)
                CQXmlUtils.AddAttribute(xmlDoc, eventNode, "onComplete", this.OnComplete);

            if (this.EventEarlyThreshold > 0)
                CQXmlUtils.AddAttribute(xmlDoc, eventNode, "eventEarlyThreshold", this.EventEarlyThreshold.ToString());
            if (this.EventSubSecondEarlyThreshold > 0)
                CQXmlUtils.AddAttribute(xmlDoc, eventNode, "eventSubSecondEarlyThreshold", this.EventSubSecondEarlyThreshold.ToString());
            if (this.EventLateThreshold > 0)
               CQXmlUtils.AddAttribute(xmlDoc, eventNode, "eventLateThreshold", this.EventLateThreshold.ToString());
            if (this.EventSubSecondLateThreshold > 0)
                CQXmlUtils.AddAttribute(xmlDoc, eventNode, "eventSubSecondLateThreshold", this.EventSubSecondLateThreshold.ToString());

            if (this.EventDescription != null)
                CQXmlUtils.AddAttribute(xmlDoc, eventNode, "description", this.EventDescription);
            CQXmlUtils.AddAttribute(xmlDoc, eventNode, "isSequenceEnd", this.IsSequenceEnd ? "true" : "false");
            CQXmlUtils.AddAttribute(xmlDoc, eventNode, "isSequenceStart", this.IsSequenceStart ? "true" : "false");
            foreach (CQStandby standby in this.Standbys)
            {
                XmlNode standbyNode = standby.GetXmlNode(xmlDoc);
                eventNode.AppendChild(standbyNode);
            }
            foreach (CQCue cue in this.OperatorCues)
            {
                XmlNode cueNode = cue.GetXmlNode(xmlDoc);
                eventNode.AppendChild(cueNode);
            }
            return eventNode;
        }

        public string DisplayString
        {
            get
            {
                // START and CUE events list each cue name followed by a space, so an event without
                // cues shows an empty string. Any other type shows "???".
                switch (this.EventType)
                {
                    case CQEventType.START:
                    case CQEventType.CUE:
                        {
                            string display = "";
                            foreach (CQCue cue in this.OperatorCues)
                                display += cue.CueName + " ";
                            return display;
                        }
                    case CQEventType.STOP:
                        return "STOP";
                    default:
                        return "???";
                }
            }
        }

        public int GetCueCount()
        {
            // Only a sequence-start event counts cues; it sums CueCount over its standbys, and
            // every other event returns 0.
            if (!this.IsSequenceStart)
                return 0;
            int count = 0;
            foreach (CQStandby standby in this.Standbys)
                count += standby.CueCount;
            return count;
        }

        public string SequenceLabel
        {
            get
            {
                // START events use a fixed label; all others reuse StandbyText.
                if (this.EventType == CQEventType.START)
                    return "Opening Sequence";
                return StandbyText;
            }
        }

        public string StandbyText
        {
            get
            {
                // Each standby adds its light name, its formatted cue range and a space. For
                // example light "LX" with cues 5 to 8 (count 4) gives "LX5-8 ".
                string display = "";
                foreach (CQStandby standby in this.Standbys)
                    display += standby.CueLightName + standby.getCues() + " ";
                return display;
            }
        }

        public string DebugString
        {
            get
            {
                // One-line dump for logging. START and CUE events also show the linked
                // sequence-start event's number, the standbys with their counts, and the cue
                // names.
                switch (this.EventType)
                {
                    case CQEventType.START:
                    case CQEventType.CUE:
                        {
                            string result = this.EventType.ToString() + " EventNo:" + this.EventNumber.ToString() + " ";

                            if (this.IsTimerCue)
                                result = "(Timed) " + result;

                            if (this.sequenceStartEvent == null) result += " SS Event is NULL!";
                            else result += " SS EventNo == " + this.sequenceStartEvent.EventNumber.ToString() + " ";
                            result += this.ScheduledTime.ToString() + " ";
                            if (this.IsSequenceStart)
                            {
                                result += " Seq Start == True, STANDBYS: {";
                                foreach (CQStandby myStandby in this.Standbys)
                                    result += myStandby.CueLightName + "(" + myStandby.CueCount.ToString() + ") ";
                                result += "} ";
                            }
                            else
                                result += " Seq Start == False ";
                            result += "CUES: {";
                            foreach (CQCue cue in OperatorCues)
                                result += cue.CueName + " ";
                            result += "} ";
                            if (this.IsSequenceEnd)
                                result += " Seq End == True";
                            else
                                result += " Seq End == False";

                            return result;
                        }
                    case CQEventType.STOP: return this.ScheduledTime.ToString() + "  STOP";
                    default:
                        return "???";
                }
            }
        }

        /// <summary>
        /// Milliseconds. The property setter rounds it, but the XML constructor assigns it
        /// directly, so a loaded time keeps its exact value.
        /// </summary>
        private int scheduledTime;

        public int ScheduledTime
        {
            get { return scheduledTime; }
            set
            {
                // Rounds to the nearest whole second, with halves going up: 12,499 gives 12,000
                // and 12,500 gives 13,000. For negative input C#'s % is negative, so -1,600 gives
                // -1,000, which is a truncation toward zero.
                scheduledTime = (value % 1000 >= 500) ? value + 1000 - value % 1000 : value - (value % 1000);
            }
        }
        public string InitSound { get; set;  }
        public string OnComplete { get; set; }
        public int EventNumber {get; set;}
        /// <summary>
        /// -1 means unset; only a positive value overrides EventLateThreshold and is written to
        /// XML.
        /// </summary>
        public int EventSubSecondLateThreshold { get; set; } = -1;
        /// <summary>
        /// -1 means unset; only a positive value overrides EventEarlyThreshold and marks the event
        /// in UsesV2Features.
        /// </summary>
        public int EventSubSecondEarlyThreshold { get; set; } = -1;

        /// <summary>
        /// Link to another event that opens this event's sequence; Clone copies the reference, not
        /// the event.
        /// </summary>
        public CQEvent sequenceStartEvent;
        public List<CQStandby> Standbys { get; set; } = new List<CQStandby>();

        /// <summary>
        /// Assigns through the property, so the given time is rounded to a whole second.
        /// </summary>
        public CQEvent(int scheduledTime, CQEventType eventType)
        {
            IsTimerCue = false; 
            OperatorCues = new List<CQCue>();
            Standbys = new List<CQStandby>();
            ScheduledTime = scheduledTime;
            EventType = eventType;
        }

        public CQEvent(int scheduledTime, string operatorName, string cueName)
        {
            IsTimerCue = false;
            OperatorCues = new List<CQCue>();
            Standbys = new List<CQStandby>();
            this.ScheduledTime = scheduledTime;
            // The list was just created empty, so AddOperatorCue appends without reading
            // CueLightsConfig.
            this.AddOperatorCue(new CQCue(operatorName, cueName));
            this.EventType = CQEventType.CUE;
        }

        public bool isStandbyForOperator(string op)
        {
            // Exact, case-sensitive string comparison of the light name.
            foreach (CQStandby standby in this.Standbys)
                if (standby.CueLightName.Equals(op)) return true;
            return false;
        }

        /// <summary>
        /// Erases the Standby command for the given operator
        /// </summary>
        public void RemoveStandbyForOperator(string op)
        {
            // The loop breaks before RemoveAt so the list is not changed while it is enumerated.
            // Only the first matching standby is removed.
            int toErase = -1;
            foreach (CQStandby standby in this.Standbys)
                if (standby.CueLightName.Equals(op))
                {
                    toErase = this.Standbys.IndexOf(standby);
                    break;
                }
            if (toErase == -1)
                return;
            this.Standbys.RemoveAt(toErase);
        }

        /// <summary>
        /// Returns the Cue instructions for the given operator positions.
        /// </summary>
        /// <returns>Cue instructions (CQCue objects) for the given operator, else NULL</returns>
        public CQCue getCueForOperator(string op)
        {
            // Returns the first cue with an exactly matching (case-sensitive) operator name.
            foreach (CQCue cue in this.OperatorCues)
                if (cue.OperatorName.Equals(op)) return cue;
            return null;
        }

        /// <summary>
        /// Returns the standby command for the given operator
        /// </summary>
        public CQStandby getStandbyForOperator(string op)
        {
            // Returns the first standby whose light name matches exactly, or null.
            foreach (CQStandby standby in this.Standbys)
                if (standby.CueLightName.Equals(op)) return standby;
            return null;
        }

        /// <summary>
        /// Adds a Standby to this event for the given operator, sans any standby data
        /// </summary>
        public void AddStandbyForOperator(string op)
        {
            // The placeholder first and last cue names stay invisible until AddCueCount runs: with
            // count 0 getCues returns "", and with count 1 it returns "First". No check stops a
            // second standby for the same operator.
            this.Standbys.Add(new CQStandby(op, "First", "Last"));
        }

        /// <summary>
        /// Constructor specifically for copying
        /// </summary>
        public CQEvent() { IsTimerCue = false; OperatorCues = new List<CQCue>(); Standbys = new List<CQStandby>(); }

        public CQEvent(XmlNode eventNode)
        {
            IsTimerCue = false; 
            OperatorCues = new List<CQCue>();
            Standbys = new List<CQStandby>();
            // Writes the field directly, so the loaded time is not rounded, and a missing
            // attribute gives -1.
            this.scheduledTime = CQXmlUtils.GetAttributeValueAsInteger(eventNode, "time", -1);
            this.EventEarlyThreshold = CQXmlUtils.GetAttributeValueAsInteger(eventNode, "eventEarlyThreshold", -1);
            this.EventLateThreshold = CQXmlUtils.GetAttributeValueAsInteger(eventNode, "eventLateThreshold", -1);
            this.EventSubSecondEarlyThreshold = CQXmlUtils.GetAttributeValueAsInteger(eventNode, "eventSubSecondEarlyThreshold", -1);
            this.EventSubSecondLateThreshold = CQXmlUtils.GetAttributeValueAsInteger(eventNode, "eventSubSecondLateThreshold", -1);
            this.EventDescription = CQXmlUtils.GetAttributeValue(eventNode, "description");
            string type = CQXmlUtils.GetAttributeValue(eventNode, "type");
            // "seqstart" is a CUE that opens a sequence. A missing type gives a null string, and
            // that and any unknown value fall to the default, a CUE.
            switch (type)
            {
                case "cue":
                    this.EventType = CQEventType.CUE; break;
                case "seqstart":
                    this.EventType = CQEventType.CUE;
                    this.IsSequenceStart = true; break;

                case "start":
                    this.EventType = CQEventType.START; break;

                case "stop":
                    this.EventType = CQEventType.STOP; break;
                default:
                    this.EventType = CQEventType.CUE; break;
            }

            string srtype = CQXmlUtils.GetAttributeValue(eventNode, "stopwatchEvent");

            if (srtype != null && srtype.Equals("true"))
                this.stopwatchEvent = true;
            else
                this.stopwatchEvent = false;

            // The attribute overrides the flag only when present, so a "seqstart" type keeps
            // IsSequenceStart true when isSequenceStart is absent.
            srtype = CQXmlUtils.GetAttributeValue(eventNode, "isSequenceStart");

            if (srtype != null && srtype.Equals("true"))
                this.IsSequenceStart = true;
            else if (srtype != null)
                this.IsSequenceStart = false;

            // Unlike the start flag, a missing isSequenceEnd attribute sets the flag to false.
            srtype = CQXmlUtils.GetAttributeValue(eventNode, "isSequenceEnd");

            if (srtype != null && srtype.Equals("true"))
                this.IsSequenceEnd = true;
            else
                this.IsSequenceEnd = false;

            this.InitSound = CQXmlUtils.GetAttributeValue(eventNode, "initSound");
            this.OnComplete = CQXmlUtils.GetAttributeValue(eventNode, "onComplete");
            
            // Children are matched by lower-cased name, so "Cue" and "STANDBY" are accepted. Other
            // children are skipped, and the cues are added in document order without reordering.
            foreach (XmlNode node in eventNode)
                if (node.Name.ToLower().Equals("cue"))
                {
                    CQCue cue = new CQCue(node);
                    this.OperatorCues.Add(cue);
                }
                else
                    if (node.Name.ToLower().Equals("standby"))
                    {
                        CQStandby standby = new CQStandby(node);
                        this.Standbys.Add(standby);
                    }
        }

        /// <summary>
        /// Returns the event's early margin in milliseconds. A positive sub-second value is used as
        /// is, then a positive seconds value times 1000, then the show-wide value if above 450,
        /// else the default. Example: early threshold 2 with no sub-second value gives 2,000; both
        /// at -1 with a show value of 300 gives DEFAULT_EARLY_THRESHOLD.
        /// </summary>
        public int CalculatedEarlyThreshold
        {
            get
            {
                if (this.EventSubSecondEarlyThreshold > 0)
                    return this.EventSubSecondEarlyThreshold;
                return (this.EventEarlyThreshold > 0) ? this.EventEarlyThreshold * 1000 : ((CQGlobals.CURRENT_SHOW_EARLY_THRESHOLD > 450) ? CQGlobals.CURRENT_SHOW_EARLY_THRESHOLD : CQGlobals.DEFAULT_EARLY_THRESHOLD);
            }
        }

        /// <summary>
        /// Same precedence as CalculatedEarlyThreshold, applied to the late values and the
        /// show-wide late threshold.
        /// </summary>
        public int CalculatedLateThreshold
        {
            get
            {
                if (this.EventSubSecondLateThreshold > 0)
                    return this.EventSubSecondLateThreshold;
                return (this.EventLateThreshold > 0) ? this.EventLateThreshold * 1000 : ((CQGlobals.CURRENT_SHOW_LATE_THRESHOLD > 450) ? CQGlobals.CURRENT_SHOW_LATE_THRESHOLD : CQGlobals.DEFAULT_LATE_THRESHOLD);
            }
        }

        /// <summary>
        /// Read-only view of the public stopwatchEvent field, which the XML constructor and Clone
        /// set.
        /// </summary>
        public bool StopwatchEvent
        {
            get { return this.stopwatchEvent; }
        }

        public int actualTime;
        public bool stopwatchEvent;

        public bool Tainted = false;

        /// <summary>
        /// Is this event done?  (All OperatorCues completed?
        /// </summary>
        public bool isComplete()
        {
            // An event with no cues counts as complete.
            foreach (CQCue cue in this.OperatorCues)
            {
                if (!cue.IsComplete)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Resets this event's completion status
        /// </summary>
        public void Reset()
        {
            // Hands the reset to each cue; the event itself holds no completion state.
            foreach (CQCue cue in this.OperatorCues)
                cue.Reset();
        }

        /// <summary>
        /// Returns a list of the cues not yet marked as Complete
        /// </summary>
        public string getIncompleteOperators()
        {
            // Builds a space-separated list of the cue names (not operator names) of the cues
            // still incomplete; it is empty when all are done.
            string result = "";
            foreach (CQCue cue in this.OperatorCues)
            {
                if (!cue.IsComplete)
                    result += cue.CueName + " ";
            }
            return result;
        }

        public string StandbysDisplayString
        {
            get {
                string result = "";
                // START events always show the opening label, and events that do not open a
                // sequence show "".
                if (this.EventType==CQEventType.START)
                    return "Opening Sequence";
                if (!this.IsSequenceStart) return result;
                foreach (CQStandby standby in this.Standbys)
                    result += standby.DisplayString + " ";
                return result;
            }
        }



        public void CopyFrom(CQEvent evt)
        {
            // A null source is ignored. Sequence flags, type, standbys and sounds are not copied.
            // OperatorCues is assigned by reference, so both events share one list afterwards. The
            // time passes through the rounding setter.
            if (evt == null) return;
            this.ScheduledTime = evt.ScheduledTime;
            this.EventEarlyThreshold = evt.EventEarlyThreshold;
            this.EventLateThreshold = evt.EventLateThreshold;
            this.EventSubSecondEarlyThreshold = evt.EventSubSecondEarlyThreshold;
            this.EventSubSecondLateThreshold = evt.EventSubSecondLateThreshold;
            this.EventDescription = evt.EventDescription;
            this.OperatorCues = evt.OperatorCues;
        }

        /// <summary>
        /// Makes a copy of this event
        /// </summary>
        public CQEvent Clone()
        {
            // Cues and standbys are copied one by one through their own Clone, while
            // sequenceStartEvent stays a shared reference. Setting ScheduledTime through the
            // property rounds a time that was loaded unrounded from XML. actualTime and Tainted
            // are left at their defaults.
            CQEvent result = new CQEvent();
            result.IsTimerCue = IsTimerCue;
            result.ScheduledTime = this.ScheduledTime;
            result.EventEarlyThreshold = this.EventEarlyThreshold;
            result.EventLateThreshold = this.EventLateThreshold;
            result.EventSubSecondEarlyThreshold = this.EventSubSecondEarlyThreshold;
            result.EventSubSecondLateThreshold = this.EventSubSecondLateThreshold;
            result.sequenceStartEvent = this.sequenceStartEvent;
            result.IsSequenceStart = this.IsSequenceStart;
            result.IsSequenceEnd = this.IsSequenceEnd;
            result.EventType = this.EventType;
            result.EventDescription = this.EventDescription;
            result.InitSound = this.InitSound;
            result.OnComplete = this.OnComplete;
            result.stopwatchEvent = this.stopwatchEvent;
            result.EventNumber = this.EventNumber;
            foreach (CQCue cue in this.OperatorCues)
                result.OperatorCues.Add(cue.Clone());
            foreach (CQStandby standby in this.Standbys)
                result.Standbys.Add(standby.Clone());
            return result;
        }

        public bool UsesV2Features
        {
            get
            {
                // True when either sub-second threshold is set, since those are the only values
                // the V2 check looks at.
                if (this.EventSubSecondEarlyThreshold > 0)
                    return true;
                if (this.EventSubSecondLateThreshold > 0)
                    return true;
                return false;
            }
        }

        public void LogDebug()
        {
            CQLogger.Debug(this.DebugString, CQLogger.Data);
        }
    }
}
