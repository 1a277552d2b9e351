/*
 * Holds a show's display, video, threshold, language, cueing-mode and timecode settings and
 * converts them to and from the showProperties element of the show XML. Thresholds exist in two
 * forms: whole values, multiplied by 1000 when used, and sub-second values used as they are, with
 * CalculatedEarlyThreshold and CalculatedLateThreshold choosing between them. The XML constructor
 * reads the attributes and replaces non-positive whole thresholds with defaults, and GetXmlNode
 * writes them back so that a reload yields the same calculated values. The three timecode settings
 * live in the TimeCode object rather than in this class.
 */
using WelraRo.ErrorHandling;
using System;
using System.Xml;

namespace WelraRo
{
    public class CQShowProperties
    {
        /// <summary>
        /// Created in both constructors; TimeCodeData and the three TimeCode* properties read and
        /// write through this object.
        /// </summary>
        public CQTimeCodeData TimeCode;

        public CQShowProperties()
        {
            TimeCode = new CQTimeCodeData();
            // Whole thresholds are stored as the defaults divided by 1000 with integer division,
            // so any remainder below 1000 is dropped.
            ShowEarlyThreshold = CQGlobals.DEFAULT_EARLY_THRESHOLD / 1000;
            ShowLateThreshold = CQGlobals.DEFAULT_LATE_THRESHOLD / 1000;

            // -1 marks a sub-second threshold as unset: the calculated thresholds and GetXmlNode
            // only use values above 0.
            ShowSubSecondEarlyThreshold = -1;
            ShowSubSecondLateThreshold = -1;

            ShowLanguage = "en";
        }
        
        public CQShowProperties(XmlDocument xmlDoc)
        {
            TimeCode = new CQTimeCodeData();

            // A null document leaves the same bare state as a document without the element:
            // thresholds stay 0 and the language null, unlike the parameterless constructor's
            // defaults.
            if (xmlDoc == null)
            {
                return; // empty, unmodified Show Document
            }

            // Only the first showProperties element found anywhere in the document is used.
            XmlNodeList nodes = xmlDoc.GetElementsByTagName("showProperties");
            if (nodes.Count == 0)
            {
                return;
            }


            XmlNode node = nodes.Item(0);

            ShowDate = CQXmlUtils.GetAttributeValue(node, "showDate");
            StreamVideo = CQXmlUtils.GetAttributeValueAsBool(node, "streamVideo", false);
            VideoFileName = CQXmlUtils.GetAttributeValue(node, "videoFilename");
            VideoURL = CQXmlUtils.GetAttributeValue(node, "videoURL");
            VideoThumbnailOffset = CQXmlUtils.GetAttributeValueAsInteger(node, "videoThumbnailOffset");
            VideoDirectoryName = CQXmlUtils.GetAttributeValue(node, "videoDirectoryName");
            DirectoryName = CQXmlUtils.GetAttributeValue(node, "directory");
            
            // Sub-second thresholds are taken as read and not normalized below, so a non-positive
            // value simply leaves them inactive.
            ShowEarlyThreshold = CQXmlUtils.GetAttributeValueAsInteger(node, "earlyThreshold");
            ShowLateThreshold = CQXmlUtils.GetAttributeValueAsInteger(node, "lateThreshold");
            ShowSubSecondEarlyThreshold = CQXmlUtils.GetAttributeValueAsInteger(node, "subSecondEarlyThreshold");
            ShowSubSecondLateThreshold = CQXmlUtils.GetAttributeValueAsInteger(node, "subSecondLateThreshold");

            // language is missing in shows created before language option added - set to English

            string lang =  CQXmlUtils.GetAttributeValue(node, "language");
            if (lang == null)
            {
                ShowLanguage = "en";
            }
            else
            {
                ShowLanguage = lang;
            }

            // The timecode setters write into the TimeCode object, which is why it is created
            // before anything is read.
            UseTimeCode = CQXmlUtils.GetAttributeValueAsBool(node, "useTimeCode", false);
            TimeCodeOffset = CQXmlUtils.GetAttributeValueAsInteger(node, "timeCodeOffset", 0);
            TimeCodeFramesPerSecond = CQXmlUtils.GetAttributeValueAsInteger(node, "timeCodeFramesPerSecond", 24);
            TimeCodeStartingFrameNumber = CQXmlUtils.GetAttributeValueAsInteger(node, "timeCodeStartingFrameNumber", 1);

            CQLogger.Debug(String.Format("Use TimeCode {0}", UseTimeCode));
            CQLogger.Debug(String.Format("TC Offset {0}", TimeCodeOffset));
            CQLogger.Debug(String.Format("TC FPS {0}", TimeCodeFramesPerSecond));
            CQLogger.Debug(String.Format("TC SFN {0}", TimeCodeStartingFrameNumber));

            CueingModeConcurrentStandbys = CQXmlUtils.GetAttributeValueAsBool(node, "cueingModeConcurrentStandbys", false);
            CueingModeSuppressThankYou = CQXmlUtils.GetAttributeValueAsBool(node, "cueingModeSuppressThankYou", false);
            CueingModeSuppressOperatorResponses = CQXmlUtils.GetAttributeValueAsBool(node, "cueingModeSuppressOperatorResponses", false);


            // A non-positive whole threshold, including 0, is reset to the default in whole units,
            // so after loading both whole thresholds hold the default or a positive stored value.
            if (ShowEarlyThreshold <= 0)
            {
                ShowEarlyThreshold = CQGlobals.DEFAULT_EARLY_THRESHOLD / 1000;
            }

            if (ShowLateThreshold <= 0 )
            {
                ShowLateThreshold = CQGlobals.DEFAULT_LATE_THRESHOLD / 1000;
            }


           

            ShowDescription = CQXmlUtils.GetAttributeValue(node, "showDescription");
            ShowCredits = CQXmlUtils.GetAttributeValue(node, "showCredits");
        }

        /// <summary>
        /// Each call builds a new element and writes every setting as an attribute, with booleans
        /// as the strings true and false; sub-second thresholds are written only when positive.
        /// </summary>
        internal XmlNode GetXmlNode(XmlDocument xmlDoc)
        {
            XmlNode showProperties = xmlDoc.CreateElement("showProperties");

            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "showDescription", ShowDescription);
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "showCredits", ShowCredits);
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "showDate", ShowDate);
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "directory", DirectoryName);
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "videoFilename", VideoFileName);
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "videoDirectoryName", VideoDirectoryName);
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "videoURL", VideoURL);
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "streamVideo",StreamVideo ? "true" : "false");

            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "useTimeCode", UseTimeCode ? "true" : "false");
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "timeCodeOffset", TimeCodeOffset.ToString());
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "timeCodeFramesPerSecond", TimeCodeFramesPerSecond.ToString());
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "timeCodeStartingFrameNumber", TimeCodeStartingFrameNumber.ToString());

            // With a positive sub-second value, the whole threshold is written as 1: sub-second
            // 300 gives subSecondEarlyThreshold 300 and earlyThreshold 1, which passes the reload
            // check for non-positive values, and CalculatedEarlyThreshold again returns 300.
            if (ShowSubSecondEarlyThreshold > 0)
            {
                CQXmlUtils.AddAttribute(xmlDoc, showProperties, "subSecondEarlyThreshold", ShowSubSecondEarlyThreshold.ToString());
                CQXmlUtils.AddAttribute(xmlDoc, showProperties, "earlyThreshold", "1");
            }
            else
            {
                CQXmlUtils.AddAttribute(xmlDoc, showProperties, "earlyThreshold", ShowEarlyThreshold.ToString());
            }

            if (ShowSubSecondLateThreshold > 0)
            {
                CQXmlUtils.AddAttribute(xmlDoc, showProperties, "subSecondLateThreshold", ShowSubSecondLateThreshold.ToString());
                CQXmlUtils.AddAttribute(xmlDoc, showProperties, "lateThreshold", "1");
            }
            else
            {
                CQXmlUtils.AddAttribute(xmlDoc, showProperties, "lateThreshold", ShowLateThreshold.ToString());
            }

            
            
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "videoThumbnailOffset", VideoThumbnailOffset.ToString());
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "language", ShowLanguage);

            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "cueingModeSuppressThankYou", CueingModeSuppressThankYou ? "true" : "false");
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "cueingModeConcurrentStandbys", CueingModeConcurrentStandbys ? "true" : "false");
            CQXmlUtils.AddAttribute(xmlDoc, showProperties, "cueingModeSuppressOperatorResponses", CueingModeSuppressOperatorResponses ? "true" : "false");

            if (UseTimeCode)
            {
                CQXmlUtils.AddAttribute(xmlDoc, showProperties, "useTimeCode", "true");
            }
            
           
            return showProperties;
        }

        /// <summary>
        /// Picks the effective early threshold: a positive sub-second value as is, else a positive
        /// whole value times 1000, else the global default. Sub-second -1 with whole value 2 gives
        /// 2000; sub-second 500 gives 500 whatever the whole value.
        /// </summary>
        public int CalculatedEarlyThreshold
        {
            get
            {
                if (ShowSubSecondEarlyThreshold > 0)
                {
                    return ShowSubSecondEarlyThreshold;
                }
                if (ShowEarlyThreshold > 0)
                {
                    return ShowEarlyThreshold * 1000;
                }
                return CQGlobals.DEFAULT_EARLY_THRESHOLD;
            }
        }

        /// <summary>
        /// Same order of choice as the early threshold, applied to the late values.
        /// </summary>
        public int CalculatedLateThreshold
        {
            get
            {
                if (this.ShowSubSecondLateThreshold > 0)
                {
                    return this.ShowSubSecondLateThreshold;
                }
                if (this.ShowLateThreshold > 0)
                {
                    return this.ShowLateThreshold * 1000;
                }

                return CQGlobals.DEFAULT_LATE_THRESHOLD;
            }

        }

        /// <summary>
        /// These three timecode properties hold nothing here; they read and write the Configured
        /// values of the TimeCode object.
        /// </summary>
        public int TimeCodeOffset
        {
            get
            {
                return TimeCodeData.ConfiguredOffset;
            }
            set
            {
                TimeCodeData.ConfiguredOffset = value;
            }

        }

        public int TimeCodeFramesPerSecond
        {
            get
            {
                return TimeCodeData.ConfiguredFPS;
            }
            set
            {
                TimeCodeData.ConfiguredFPS = value;
            }

        }

        public int TimeCodeStartingFrameNumber
        {
            get
            {
                return TimeCodeData.ConfiguredStartingFrame;
            }
            set
            {
                TimeCodeData.ConfiguredStartingFrame = value;
            }

        }

        public CQTimeCodeData TimeCodeData
        {
            get
            {
                return TimeCode;
            }
        }
        public string ShowDate { get; set; }

        public int ShowEarlyThreshold { get; set; }

        public int ShowSubSecondEarlyThreshold { get; set; }
        public int ShowLateThreshold { get; set; }
        public int ShowSubSecondLateThreshold { get; set; }

        public bool UseTimeCode { get; set; }
        public int  VideoThumbnailOffset { get; set; }
        public bool ThumbnailUpdated { get; set; }
        public string ShowDescription { get; set; }
        public string ShowCredits { get; set; }
        public string VideoFileName { get; set; }
        public string VideoURL { get; set; }
        public bool   StreamVideo { get; set; }
        public string VideoDirectoryName { get; set; }
        public string DirectoryName { get; set; }
        public bool   CueingModeSuppressThankYou { get; set; }
        public bool   CueingModeConcurrentStandbys { get; set; }
        public bool   CueingModeSuppressOperatorResponses { get; set; }
        public string ShowLanguage { get; set; }

        public void LogDebug()
        {
            CQLogger.Debug(String.Format("\r\nShowProperties Directory: {0} VideoDir:{1} Video Filename:{2} \r\nEarlyThreshold:{3} LateThrehold:{4} \r\nShowSubSecondEarlyThreshold: {5}\r\nShowSubSecondLateThreshold: {6}\r\nCalculatedEarlyThreshold: {7}\r\nCalculatedLateThreshold: {8}\r\nShowDescription:{9}", DirectoryName, VideoDirectoryName, VideoFileName,  ShowEarlyThreshold, ShowLateThreshold, ShowSubSecondEarlyThreshold, ShowSubSecondLateThreshold, CalculatedEarlyThreshold, CalculatedLateThreshold, ShowDescription), CQLogger.Data);
        }

        public CQShowProperties Clone()
        {
            // The parameterless constructor gives the clone its own new TimeCode object and
            // default thresholds, which the copies below then overwrite; a property added to this
            // class is only cloned if it is also copied here.
            CQShowProperties clone = new CQShowProperties();
            clone.ShowDate = ShowDate;                                                               
            clone.ShowDescription = ShowDescription;                                                    
            clone.ShowCredits = ShowCredits;                                                        
            clone.StreamVideo = StreamVideo;                                                        
            clone.VideoFileName = VideoFileName;                                                       
            clone.VideoDirectoryName = VideoDirectoryName;                                                  
            clone.VideoURL = VideoURL;                                                           
            clone.DirectoryName = DirectoryName;                                                       
            clone.CueingModeSuppressThankYou = CueingModeSuppressThankYou;                                              
            clone.CueingModeConcurrentStandbys = CueingModeConcurrentStandbys;                                              
            clone.CueingModeSuppressOperatorResponses = CueingModeSuppressOperatorResponses;                                       
            clone.ShowLanguage = ShowLanguage;

            clone.ShowEarlyThreshold = ShowEarlyThreshold;
            clone.ShowLateThreshold = ShowLateThreshold;
            clone.ShowSubSecondEarlyThreshold = ShowSubSecondEarlyThreshold;
            clone.ShowSubSecondLateThreshold = ShowSubSecondLateThreshold;

            clone.VideoThumbnailOffset = VideoThumbnailOffset;
            clone.ThumbnailUpdated = ThumbnailUpdated;

            clone.UseTimeCode = UseTimeCode;
            // Copying through the setters writes the three configured timecode values into the
            // clone's own TimeCode object instead of sharing this one.
            clone.TimeCodeOffset = TimeCodeOffset;
            clone.TimeCodeFramesPerSecond = TimeCodeFramesPerSecond;
            clone.TimeCodeStartingFrameNumber = TimeCodeStartingFrameNumber;
            return clone;
        }
    }
}
