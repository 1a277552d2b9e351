/*
 * Holds a standby call for one cue light: its name, the labels of the first and last cue it
 * covers, and a count raised by AddCueCount. getCues formats those into a label whose shape
 * depends on the count. Only the light name goes into and comes back from XML, so loaded standbys
 * have null cue labels and a count of 0 until cues are counted again.
 */
using System.Xml;


namespace WelraRo.Cues
{
    public class CQStandby
    {
        public string CueLightName
        {
            get { return cueLightName; }
            set { cueLightName = value; }
        }
        public string FirstCue
        {
            get { return firstCue; }
            set { firstCue = value; }
        }
        public string LastCue
        {
            get { return lastCue; }
            set { lastCue = value; }
        }
        /// <summary>
        /// There is no setter; the count starts at 0 in every constructor and changes only through
        /// AddCueCount or a Clone.
        /// </summary>
        public int CueCount
        {
            get { return cueCount; }
        }
        public void AddCueCount()
        {
            cueCount++;
        }

        public XmlNode GetXmlNode(XmlDocument xmlDoc)
        {
            XmlNode standbyNode = xmlDoc.CreateElement("standby");
            // Only the operator attribute is written; first/last cue labels and the count are not
            // saved.
            CQXmlUtils.AddAttribute(xmlDoc, standbyNode, "operator", this.cueLightName);
            return standbyNode;
        }

        public CQStandby()
        {
            this.cueCount = 0;
        }

        public CQStandby(string cueLightName)
        {
            this.cueCount = 0;
            this.cueLightName = cueLightName;
            this.firstCue = null;
            this.lastCue = null;
        }

        public CQStandby(XmlNode xmlNode)
        {
            this.cueCount = 0;
            // The cue labels are null and the count is 0 whatever the XML holds, which matches
            // what GetXmlNode writes.
            this.cueLightName = CQXmlUtils.GetAttributeValue(xmlNode, "operator");
            this.firstCue = null;
            this.lastCue = null;
        }

        public CQStandby(string cueLightName, string firstCue, string lastCue)
        {
            this.cueCount = 0;
            this.cueLightName = cueLightName;
            this.firstCue = firstCue;
            this.lastCue = lastCue;
        }

        public string StandbyText
        {
            get { return "Standby"; }
        }

        public string Cues
        {
            get { return this.getCues(); }
        }

        public string getCues()
        {
            // Formats by count, for example with cues "5" and "8": count 1 gives "5", count 2
            // gives "5&8", and 3 or more gives "5-8". A count of 0 gives "", whatever labels are
            // set.
            if (this.CueCount == 0)
                return "";
            else if (this.CueCount == 1)
                return this.firstCue;
            else if (this.CueCount == 2)
                return this.firstCue + "&" + this.lastCue;
            else
                return this.firstCue + "-" + this.lastCue;

        }

        public CQStandby Clone()
        {
            // The count is copied through the private field because CueCount has no setter.
            CQStandby result = new CQStandby();
            result.cueLightName = this.cueLightName;
            result.firstCue = this.firstCue;
            result.lastCue = this.lastCue;
            result.cueCount = this.cueCount;
            return result;
        }

        private string cueLightName;
        private string firstCue;
        private string lastCue;
        private int cueCount;

        public string DisplayString
        {
            // Light name followed directly by the formatted cue range, for example "LX5-8".
            get { return this.cueLightName + this.getCues(); }
        }

        public string DebugString
        {
            get { return "Stby: " + this.cueLightName + "(" + this.CueCount.ToString() + ")\n"; }
        }
    }
}
