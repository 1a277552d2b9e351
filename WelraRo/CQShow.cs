/*
 * Represents one editable show: a CQShowProperties, a cue-light configuration and an events
 * configuration, read together from one XML show file under PathToShowData and written back by
 * SaveShow through GenerateXml. Most public properties forward straight to ShowProperties, and the
 * threshold setters also push the resulting effective threshold into CQGlobals. The rest answers
 * queries over the Events list, such as which sequence start covers a video time, how far an event
 * may be moved, and which cue number a light needs next; these walk the list by index, treat
 * neighbouring entries as neighbouring times and follow each event's sequenceStartEvent link.
 * Structural changes to sequences are handed to a CQShowRefactoring bound to this show.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using WelraRo.ErrorHandling;
using WelraRo.Cues;
using WelraRo.Components;
using System.Xml;
using System.Windows;


namespace WelraRo
{
    public class CQShow
    {
        /// <summary>
        /// Builds an empty show whose events config holds a single START event at time 0 that is
        /// its own sequence start, so sequence lookups on a new show have a start to resolve to.
        /// </summary>
        public CQShow()
        {
            ShowProperties = new CQShowProperties();
            CueLightsConfig = new CQShowCueLightsConfig();
            EventsConfig = new CQShowEventsConfig();
            showRefactoring = new CQShowRefactoring(this);
            // Create an empty START event. 

            CQEvent startEvent = new CQEvent();
            startEvent.EventType = CQEventType.START;
            startEvent.ScheduledTime = 0;
            startEvent.IsSequenceStart = true;
            // Lookups such as GetStandbyEventForTime return an event's sequenceStartEvent, so for
            // a sequence start the link must point at the event itself.
            startEvent.sequenceStartEvent = startEvent;
            EventsConfig.AddEvent(startEvent);
        }

        // Creates a CQShow from a show list item and loads its show file.

        public CQShow(CQShowDef listItem)
        {
            // Default configs are assigned first so the show's configs are not null even when
            // LoadShow fails to read the file, because LoadShow logs its exceptions instead of
            // throwing them.
            ShowProperties = new CQShowProperties();
            CueLightsConfig = new CQShowCueLightsConfig();
            EventsConfig = new CQShowEventsConfig();

            ShowName = listItem.ShowName;
            // ShowDescription is stored inside ShowProperties, so when LoadShow succeeds it
            // replaces ShowProperties and the description from the file takes the place of the
            // list item's.
            ShowDescription = listItem.ShowDescription;
            // This must be set before LoadShow, because PathToShowFile is built from the data
            // path.
            pathToShowData = listItem.PathToShowData;
            ShowType = listItem.ShowType;

            LoadShow();

            showRefactoring = new CQShowRefactoring(this);
        }

        /// <summary>
        /// Requires the show directory to exist already; the document from GenerateXml is written
        /// to PathToShowFile, and any failure while generating or writing is rethrown as a
        /// CQApplicationException carrying only the original message.
        /// </summary>
        public void SaveShow()
        {
            if (!Directory.Exists(PathToShowData))
            {
                throw new CQApplicationException("Show directory not found: " + PathToShowData);
            }

            try
            {
                
                CQXmlUtils.WriteEncodedXml(GenerateXml(), PathToShowFile);
            }
            catch (Exception ex)
            {
                throw new CQApplicationException(ex.Message);
            }
         }

        public void RefactorShow()
        {
            showRefactoring.RefactorShow();
        }

        /**
         *  Load the show definition from the ShowFile
         */

        private void LoadShow()
        {
            try
            {
                // All three configs are rebuilt from the same parsed document; if a step throws,
                // the exception is logged and the configs assigned before that step stay in place.
                XmlDocument xmlDoc = CQXmlUtils.ReadEncodedXml(PathToShowFile);
                ShowProperties = new CQShowProperties(xmlDoc);
                CueLightsConfig = new CQShowCueLightsConfig(xmlDoc);
                EventsConfig = new CQShowEventsConfig(xmlDoc);
                
            }
            catch (Exception ex)
            {
                CQLogger.ApplicationException(ex);
            }
        }

        /// <summary>
        /// Only the in-memory name and data path change: the new path is the studio project data
        /// folder plus the new name, and this method itself moves or renames nothing on disk.
        /// </summary>
        public void RenameShow(string newName)
        {
            CQLogger.Debug("Renameing Show to " + newName);
            CQLogger.Debug("Path to show data " + pathToShowData);

            pathToShowData = CQGlobals.StudioProjectDataPath + "\\" + newName;
            
            ShowName = newName;
        }

        public string DownloadFilename { get; set; }

        public bool Enabled
        {
            get
            {
                // Checked against the file system on every read, so the value follows the show
                // file appearing or disappearing.
                return File.Exists(PathToShowFile);
            }
        }

        public string PathToShowFile
        {
            get { return PathToShowData + "\\" + CQGlobals.ShowFilename; }
        }

        public bool StreamVideo
        {
            get
            {
                return ShowProperties.StreamVideo;

            }
            set
            {
                ShowProperties.StreamVideo = value;
            }

        }

        public string VideoURL 
        {
            get
            {
                return ShowProperties.VideoURL;
            }
            set
            {
                ShowProperties.VideoURL = value;
            }
        }

        /// <summary>
        /// True if either sub-second threshold is positive (the unset value -1 and 0 do not count),
        /// otherwise whatever the events config reports; a missing properties or events object
        /// yields false.
        /// </summary>
        public bool UsesV2Features
        {
            get
            {
                if (ShowProperties == null)
                {
                    return false;
                }

                if (EventsConfig == null)
                {
                    return false;
                }

                if (this.ShowProperties.ShowSubSecondEarlyThreshold > 0)
                {
                    return true;
                }

                if (this.ShowProperties.ShowSubSecondLateThreshold > 0)
                {
                    return true;
                }

                    return this.EventsConfig.UsesV2Features;
            }
        }

        /// <summary>
        /// A test show always uses TestShowPathToVideo. Studio shows use the stored video
        /// directory, both trainer show types look in the show data folder, and any other ShowType
        /// returns null.
        /// </summary>
        public string PathToVideoFile
        {
            get
            {
                String pathToVideo = null;

                // Always use the file name as video if test show

                if (TestShow)
                {
                    return TestShowPathToVideo;
                }

                switch (ShowType)
                {
                    case CQShowType.STUDIO_SHOW:

                        pathToVideo = PathToStudioVideoFile;
                        break;

                    case CQShowType.TRAINER_CALLQ_SHOW: 

                        pathToVideo = PathToShowData + "\\" + ShowProperties.VideoFileName;
                        break;

                    case CQShowType.TRAINER_IMPORTED_SHOW: 

                        pathToVideo = PathToShowData + "\\" + ShowProperties.VideoFileName;
                        break;
                }

                return pathToVideo;
            }
        }


        private string PathToStudioVideoFile
        {
            get
            {
                CQLogger.Debug("File video");
                return ShowProperties.VideoDirectoryName + "\\" + ShowProperties.VideoFileName;
            }
        }

        public int ShowSubSecondEarlyThreshold
        {
            get
            {
                return ShowProperties.ShowSubSecondEarlyThreshold;

            }
            set
            {

                ShowProperties.ShowSubSecondEarlyThreshold = value;
                // Setting a threshold also publishes the effective value to CQGlobals: setting 400
                // here makes the global early threshold 400, while setting 0 or less lets it fall
                // back to ShowEarlyThreshold * 1000.
                CQGlobals.CURRENT_SHOW_EARLY_THRESHOLD = CalculatedEarlyThreshold;
            }
        }

        public int ShowSubSecondLateThreshold
        {
            get
            {
                return ShowProperties.ShowSubSecondLateThreshold;
            }
            set
            {

                ShowProperties.ShowSubSecondLateThreshold = value;
                // As with the early threshold, the global late threshold follows
                // CalculatedLateThreshold after every change.
                CQGlobals.CURRENT_SHOW_LATE_THRESHOLD = CalculatedLateThreshold;
            }
        }

        public int CalculatedEarlyThreshold
        {
            get
            {
                return ShowProperties.CalculatedEarlyThreshold;
            }

        }

        public int CalculatedLateThreshold
        {

            get
            {
                return ShowProperties.CalculatedLateThreshold;

            }

        }

        public int ShowEarlyThreshold
        {
            get
            {
                return ShowProperties.ShowEarlyThreshold;
            }
            set
            {
                ShowProperties.ShowEarlyThreshold = value;
                // A whole threshold only changes the published value when no positive sub-second
                // threshold is set, because CalculatedEarlyThreshold prefers the sub-second one.
                CQGlobals.CURRENT_SHOW_EARLY_THRESHOLD = CalculatedEarlyThreshold;
            }
        }

        public int ShowLateThreshold
        {
            get
            {
                return ShowProperties.ShowLateThreshold;
            }
            set
            {
                ShowProperties.ShowLateThreshold = value;
                CQGlobals.CURRENT_SHOW_LATE_THRESHOLD = CalculatedLateThreshold;
            }
        }
        /// <summary>
        /// The getter joins directory and file with a forward slash and returns an empty string
        /// while no file name is set. The setter splits a full path, so C:\media\clip.mp4 stores
        /// clip.mp4 as the file name and C:\media as the directory.
        /// </summary>
        public string FullPathToVideo
        {
            get
            {
                if (String.IsNullOrEmpty(ShowProperties.VideoFileName))
                {
                    return "";
                }

                return ShowProperties.VideoDirectoryName + "/" + ShowProperties.VideoFileName;
            }
            set
            {
                ShowProperties.VideoFileName = Path.GetFileName(value);
                ShowProperties.VideoDirectoryName = Path.GetDirectoryName(value);
            }
        }

        public string VideoFilename
        {
            get
            {
                return ShowProperties.VideoFileName;
            }
            set
            {
                ShowProperties.VideoFileName = value;
            }
        }

        public string VideoDirectoryname
        {
            get
            {
                return ShowProperties.VideoDirectoryName;
            }
            set
            {
                ShowProperties.VideoDirectoryName = value;
            }
        }

        public CQTimeCodeData TimeCodeData
        {
            get
            {
                return ShowProperties.TimeCode;
            }
        }
        /// <summary>
        /// Builds a fresh document with one root element carrying version 1.0 and appends the
        /// properties, cue-light and events nodes in that order; each part is created against
        /// xmlDoc so it can be appended to this document.
        /// </summary>
        public XmlDocument GenerateXml()
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlNode rootNode = xmlDoc.CreateElement("CallQShow");
            CQXmlUtils.AddAttribute(xmlDoc, rootNode, "version", "1.0");

            rootNode.AppendChild(ShowProperties.GetXmlNode(xmlDoc));
            rootNode.AppendChild(CueLightsConfig.GetXmlNode(xmlDoc));
            rootNode.AppendChild(EventsConfig.GetXmlNode(xmlDoc));

            xmlDoc.AppendChild(rootNode);

            return xmlDoc;
        }
        public CQShowType ShowType { get; set; }

        public string PathToShowData
        {
            get { return pathToShowData; }
            set { pathToShowData = value; }
        }

        public string PathToShowInfoFile
        {
            get { return PathToShowData + "\\" + CQGlobals.ShowInfoFilename; }
        }


        public bool TestShow { get; set; }

        /// <summary>
        /// Span between the first and last events' scheduled times, e.g. events at 2000 and 62000
        /// give 60000.
        /// </summary>
        public int PlayingTime
        {
            get
            {
               return EventsConfig.LastEvent.ScheduledTime - EventsConfig.FirstEvent.ScheduledTime;
            }
        }

        public List<CQSequence> Sequences
        {
            get
            {
                return EventsConfig.Sequences;
            }
        }

        public int FirstCueTime
        {
            get
            {
                return EventsConfig.FirstEvent.ScheduledTime;
            }

        }

        public int   LastEventTime
        {
            get
            {
                // Returns 0 without an events config, whereas FirstCueTime and LastEvent read
                // EventsConfig directly.
                if (EventsConfig == null)
                {
                    return 0;
                }

                return this.EventsConfig.LastEvent.ScheduledTime;
            }
        }


        public CQEvent LastEvent
        {
            get
            {
                return EventsConfig.LastEvent;
            }
        }

        public string TestShowPathToVideo { get; set; }
        public string ShowName { get; set; }

        public string ShowDescription 
        {
            get 
            {
                return ShowProperties.ShowDescription; 
            }
            set
            {
                ShowProperties.ShowDescription = value;
            }
        }

        public bool UseTimeCode
        {
            get
            {
                return ShowProperties.UseTimeCode;
            } 
            set
            {
                ShowProperties.UseTimeCode = value;
            }
        }


        public int TimeCodeOffset
        {
            get
            {
                return ShowProperties.TimeCodeOffset;
            }
            set
            {
                ShowProperties.TimeCodeOffset = value;
            }

        }

        public int TimeCodeFramesPerSecond
        {
            get
            {
                return ShowProperties.TimeCodeFramesPerSecond;
            }
            set
            {
                ShowProperties.TimeCodeFramesPerSecond = value;
            }

        }


        public int TimeCodeStartingFrameNumber
        {
            get
            {
                return ShowProperties.TimeCodeStartingFrameNumber;
            }
            set
            {
                ShowProperties.TimeCodeStartingFrameNumber = value;
            }

        }

        public string ShowLanguage
        {
            get
            {
                return ShowProperties.ShowLanguage;
            }
            set
            {
                ShowProperties.ShowLanguage = value;
            }
        }

        /// <summary>
        /// These three are replaced wholesale by LoadShow and Clone; the forwarding properties
        /// above always read whichever instance is current.
        /// </summary>
        public CQShowProperties ShowProperties { get; set; }
        public CQShowCueLightsConfig CueLightsConfig { get; set; }
        public CQShowEventsConfig EventsConfig { get; set; }

        public bool CueingModeConcurrentStandbys
        {
            get
            {
                return ShowProperties.CueingModeConcurrentStandbys;
            }
            set
            {
                ShowProperties.CueingModeConcurrentStandbys = value;
            }

        }

        public bool CueingModeSuppressOperatorResponses
        {
            get
            {
                return ShowProperties.CueingModeSuppressOperatorResponses;
            }
            set
            {
                ShowProperties.CueingModeSuppressOperatorResponses = value;
            }
        }

        public bool CueingModeSuppressThankYou
        {
            get
            {
                return ShowProperties.CueingModeSuppressThankYou;
            }
            set
            {
                ShowProperties.CueingModeSuppressThankYou = value;
            }
        }

        public int VideoThumbnailOffset
        {
            get
            {
                return ShowProperties.VideoThumbnailOffset;
            }
            set
            {
                ShowProperties.VideoThumbnailOffset = value;
            }
        }

        public bool VideoUpdated { get; set; }

        public void LogDebug()
        {
            ShowProperties.LogDebug();
            EventsConfig.LogDebug();
        }

        public ObservableCollection<CQEvent>  Events
        {
            get
            {
                // The collection held by EventsConfig itself, so the lookup methods below see
                // edits to it immediately.
                return EventsConfig.EventList;
            }
        }


        // Returns the number of events in the show.

        public int EventsCount
        {
            get
            {
                return EventsConfig.EventList.Count;
            }
        }

        /// <summary>
        /// eventNo must be non-negative; an index at or past the end gives null.
        /// </summary>
        public CQEvent GetEvent(int eventNo)
        {
            if (eventNo >= Events.Count)
            {
                return null;
            }

            return Events[eventNo];
        }
        
        /// <summary>
        /// Finds the sequence start that governs a video time. Times before the first cue or after
        /// the last event give null, and an event matched by GetEventAtTime returns its sequence
        /// start, or itself when it starts one.
        /// </summary>
        public CQEvent    GetStandbyEventForTime(int eventTime)
        {
            if (eventTime > LastEventTime)
            {
                return null;
            }

            if (eventTime < FirstCueTime)
            {
                return null;
            }

            CQEvent evt = GetEventAtTime(eventTime);
            if (evt != null)
            {
                if (!evt.IsSequenceStart)
                {
                    return evt.sequenceStartEvent;
                }
                else
                {
                    return evt;
                }
            }

            // Otherwise the latest event scheduled at or before the time decides: if it ends a
            // sequence the time lies in a gap and null is returned. Example: events at 1000
            // (start), 5000 and 9000 (end) with no match at 7000; the scan skips 9000, lands on
            // 5000 and returns that event's sequence start.
            for (int i = Events.Count - 1; i >= 0; i--)
            {
                CQEvent cueEvt = Events[i];

                if (cueEvt.ScheduledTime > eventTime)
                {
                    continue;
                }

                if (cueEvt.IsSequenceEnd) {

                    return null;
                }

                    return cueEvt.sequenceStartEvent;
            }

            return null;
        }

        /// <summary>
        /// Row index of the sequence start for the event at rowNo; -1 for a row past the end, and
        /// also -1 from IndexOf when the linked start is not in Events.
        /// </summary>
        public int GetSequenceStartRowForEventAt(int rowNo)
        {
            if (rowNo >= Events.Count)
            {
                return -1;
            }

            CQEvent cueEvent = Events[rowNo];
            CQEvent seq = cueEvent.sequenceStartEvent;
            return Events.IndexOf(seq);
        }

        /// <summary>
        /// Walks events in list order: a STOP scheduled at or before the time is returned as soon
        /// as it is reached, otherwise the first event whose IsGoGood accepts the time, so earlier
        /// entries win.
        /// </summary>
        public CQEvent GetEventAtTime(int eventTime)
        {
            foreach (CQEvent evt in Events)
            {
                if (evt.EventType == CQEventType.STOP)
                {
                    if (evt.ScheduledTime <= eventTime)
                    {
                        return evt;
                    }
                }
                if (evt.IsGoGood(eventTime))
                {
                    return evt;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first event scheduled strictly after videoPosition, except that the first
        /// STOP reached is returned whatever its time, so the scan never goes past a STOP.
        /// </summary>
        public CQEvent GetEventAfterTime(int videoPosition)
        {
            foreach (CQEvent evt in Events)
            {
                if (evt.EventType == CQEventType.STOP)
                {
                    return evt;
                }

                if (evt.ScheduledTime > videoPosition)
                {
                    return evt;
                }
            }

            return null;
        }

        /// <summary>
        /// Lower bound when moving event eventNo: the previous event's scheduled time, or 0 for the
        /// first event; together with GetMaximumEventTime this keeps an event between its
        /// neighbours.
        /// </summary>
        public int GetMinimumEventTime(int eventNo)
        {
            if (eventNo == 0)
            {
                return 0;
            }
            CQEvent prevEvt = Events[eventNo - 1];
            return prevEvt.ScheduledTime;

        }

        // Returns the Sequence Start event for the preceeding goGood command.
        // If the 'e' is a goGood, it returns itself. If 'e' is first event, returns NULL - illegal.

        public CQEvent GetDerivedSequenceStartForEvent(CQEvent evt)
        {
            if (evt == null)
            {
                return null;
            }

            if (evt.IsSequenceStart)
            {
                return evt;
            }

            CQEvent seqStartEvt = evt.sequenceStartEvent;

            if (evt.EventType == CQEventType.STOP)
            {
                return null;
            }

            // A START is promoted to a sequence start on the spot; this changes the event, so
            // later calls find IsSequenceStart already set.
            if (evt.EventType == CQEventType.START)
            {
                evt.IsSequenceStart = true;
                return evt;
            }

            // Not a STOP, START, or SequenceStart Cue. Find the SequenceStart or START event of the time-preceeding (known) sequenceStartEvent.

            int i = Events.IndexOf(evt);
            // i is -1 when evt is not in Events and 0 when it is the first event; both give null.
            if (i < 1)
            {
                return null;
            }

            // Walks backwards from evt's own index down to 0, returning the nearest sequence
            // start, or the nearest START after promoting it in the same way.
            do
            {
                CQEvent stEvent = Events[i];
                if (stEvent.IsSequenceStart)
                {
                    return stEvent;
                }

                if (stEvent.EventType == CQEventType.START)
                {
                    stEvent.IsSequenceStart = true;
                    return stEvent;
                }
            } while (--i >= 0);

            return null;
        }

        // Returns the number following the last cue number used by the given cue light.

        public int GetNextCueNumber(string cueLightName)
        {
            int i = Events.Count;
            // Scans from the last event backwards, so the highest-indexed CUE or START event with
            // a cue for this light decides: if that cue is numbered 7 the result is 8, and a light
            // with no cue starts at 1.
            while (i-- > 0)
            {
                CQEvent evt = Events[i];
                if ((evt.EventType == CQEventType.CUE) || (evt.EventType == CQEventType.START))
                {
                    CQCue cue = evt.getCueForOperator(cueLightName);
                    if (cue != null)
                    {
                        return cue.CueNumber + 1;
                    }
                }
            }
            return 1;
        }

        public int VideoLength { get; set; }

        /// <summary>
        /// Upper bound when moving event eventNo: the next event's scheduled time, or, for the last
        /// or only event, the video length less 1000, so a 60000 video gives 59000.
        /// </summary>
        public int GetMaximumEventTime(int eventNo)
        {
            // single cue case:

            if ((eventNo == 0) && (Events.Count == 1))
            {
                return VideoLength - 1000;
            }

            // last event case:

            int lastEventNo = Events.Count - 1;
            if (eventNo == lastEventNo)
            {
                return VideoLength - 1000;
            }

            // case where there are more cues. 

            int nextEventNo = eventNo + 1;
            return Events[nextEventNo].ScheduledTime;
        }

        /// <summary>
        /// Tells whether the cue light has a cue in the sequence that starts at seqStartEvent,
        /// ignoring the event at index apartFromEventNo; a negative index ignores none.
        /// </summary>
        public bool IsStandbyInUse(CueLight cueLight, CQEvent seqStartEvent, int apartFromEventNo)
        {
            // case where there is only one sequence for the cue light.

            if (seqStartEvent.IsSequenceEnd)
            {
                // For a one-event sequence, any non-negative apartFromEventNo returns false
                // without checking which index it names.
                if (apartFromEventNo >= 0)
                {
                    return false;
                }

                return (seqStartEvent.getCueForOperator(cueLight.CueLightName) != null);
            }

            // case where there are multiple sequences for the cue light.

            int eventIndex = Events.IndexOf(seqStartEvent);

            if (eventIndex == -1)
            {
                return false;
            }

            // Walks forward from the start; the sequence-end event is still checked for a cue
            // before the walk stops at it.
            while (eventIndex < Events.Count)
            {
                CQEvent evt = Events[eventIndex];

                if ((evt.getCueForOperator(cueLight.CueLightName) != null) && (eventIndex != apartFromEventNo))
                {
                    return true;
                }

                if (evt.IsSequenceEnd)
                {
                    return false;
                }

                eventIndex++;


            }

            return false;
        }

        public void RefactorSequence(CQEvent evt)
        {
            showRefactoring.RefactorSequence(evt);
        }

        // Clone() 
       // 
       // Returns a new show instance of the current show. 

       public CQShow Clone()
       {
           // The default constructor gives the clone its own CQShowRefactoring and a START event;
           // that START is dropped when EventsConfig is replaced below by a clone of this show's
           // events.
           CQShow clone = new CQShow();
           // ShowName must not be null here. TestShow, TestShowPathToVideo and DownloadFilename
           // are not carried over to the clone.
           clone.ShowName = (String) ShowName.Clone();
           clone.ShowType = ShowType;
           clone.VideoUpdated = VideoUpdated;
           clone.VideoLength = VideoLength;

           // The backing field is copied directly, so both shows refer to the same data folder.
           clone.pathToShowData = pathToShowData;
           clone.ShowProperties = ShowProperties.Clone();
           clone.CueLightsConfig = CueLightsConfig.Clone();
           clone.EventsConfig = EventsConfig.Clone();

           return clone;

       }

       // Returns all the required operators as a Collection 
       // of Strings. 

       public Collection<String> RequiredOperators()
       {
           // Distinct operator names in order of first appearance across every event's cues;
           // Contains is a linear search, so the cost grows with the number of cues times the
           // number of distinct names.
           Collection<String> operators = new Collection<String>();

           foreach (CQEvent evt in Events)
           {
               foreach (CQCue cue in evt.OperatorCues)
               {
                   String cueLightName = cue.OperatorName;
                   if (!operators.Contains(cueLightName))
                   {
                       operators.Add(cueLightName);
                   }
               }
              
           }

           return operators;
       }

       /// <summary>
       /// Case-sensitive ordinal match against each cue's operator name; operatorName must not be
       /// null because Equals is called on it.
       /// </summary>
       public bool IsOperatorRequired(String operatorName)
       {
           foreach (CQEvent evt in Events)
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
        /// Backing field for PathToShowData, also reassigned by RenameShow and copied by Clone.
        /// </summary>
        private string pathToShowData;
       /// <summary>
       /// Created in each constructor with this show as its owner; RefactorShow and
       /// RefactorSequence hand their work to it.
       /// </summary>
       private CQShowRefactoring showRefactoring;
    }
}
