using System;
using System.Linq;
using System.Xml;

namespace WelraRo.Cues
{
    /*
     * Represents a Cue in the model.
     * 
     * In addition to the cue number and operator, a cue may have a description, and is marked as "complete" when its time has elapsed.
     * 
     * Cues with no description are called "short cues". 
     */
    public class CQCue
    {
        /*
         * Cue Name built from Operator Name and Cue Number. 
         * If the Cue Point is not 0, the name returned is of the form Operator + Cue# + "." + Cue Point#. 
         * Otherwise, it has the form Operator + Cue#.
         */
        public string CueName
        {
            get
            {
                // A point of 0 is left out, so the names "LX12.0" and "LX12" both give the same
                // cue.
                if (CuePointNumber != 0)
                    return string.Format("{0}{1}.{2}", OperatorName, CueNumber, CuePointNumber);
                else
                    return string.Format("{0}{1}", OperatorName, CueNumber);
            }
            set
            {
                // OperatorName must already be set, because the prefix is removed by its length
                // only. For example, with OperatorName "LX", the value "LX12.3" leaves "12.3".
                String number = value.Substring(OperatorName.Length);
                String cueNumberString;
                String pointString;
                // The split happens at the first dot. "12.3" gives CueNumber 12 and CuePointNumber
                // 3. Text that isn't a whole number on either side makes Int32.Parse throw.
                if (number.Contains("."))
                {
                    cueNumberString = number.Substring(0, number.IndexOf("."));
                    pointString = number.Substring(number.IndexOf(".") + 1);
                }
                else
                {
                    cueNumberString = number;
                    // With no dot the point is 0, so "LX12" reads back unchanged from the getter.
                    pointString = "0";
                }
                CueNumber = Int32.Parse(cueNumberString);
                CuePointNumber = Int32.Parse(pointString);
            }
        }

        public string CueSpeechText
        {
            get
            {
                // Spoken form. For example, cue 12 point 3 is read as "12point3".
                if (CuePointNumber == 0)
                    return CueNumber.ToString();
                else
                    return CueNumber.ToString() + "point" + CuePointNumber.ToString();
            }
        }


        /*Cue Number Component of Cue Name*/
        public int CueNumber { get; set; }

        /*Cue Point Number Component of Cue Name*/
        public int CuePointNumber { get; set; }

        /*Cue Name Prefix, spoken by narrator, read by operator*/
        public string OperatorName { get; set; }

        /*
         * Description of the cue as received from or to be sent to Qlab or other consumer
         */
        public string Description { get; set; }

        /*
         * Returns Cue  Number String. 
         * If the Cue Point is not 0, the name returned is of the form Cue# + "." + Cue Point#. 
         * Otherwise, it is the simple Cue#.
         */
        public string CueNumberString
        {
            get
            {
                if (CuePointNumber != 0)
                    return string.Format("{0}.{1}", CueNumber, CuePointNumber);
                else
                    return string.Format("{0}", CueNumber);
            }
        }

        /*
         *Whether this cue is complete.
         *A Cue is completed when it is fired by Q, or when the narrator
         *calls its name with no cue pending.
         */
        public bool IsComplete { get; private set; }

        /*
         *The media time at which this cue was completed.
         */
        private int actualTime;

        /*
         *The result of the completion of this cue.
         */
        private CQCueResult result;

        /*
        * Constructor for new cue with blank name; all set to zero or blank.  New cue is not compete and is have result NOT_RUN
        */
        public CQCue()
        {
            IsComplete = false;
            result = CQCueResult.NOT_RUN;
        }

        /*
        * Constructor for blank cue with Cue Name; all set to zero or blank.  New cue is not compete and is have result NOT_RUN
        */
        public CQCue(string operatorName, int cueNumber, int cuePointNumber)
        {
            OperatorName = operatorName;
            CueNumber = cueNumber;
            CuePointNumber = cuePointNumber;
            IsComplete = false;
            result = CQCueResult.NOT_RUN;
        }

        /*
        * Constructor new Cue from Cue Name.  All other set to zero or blank.  New cue is not compete and is have result NOT_RUN
        */
        public CQCue(string operatorName, string cueName)
        {
            OperatorName = operatorName;
            CueName = cueName;
            IsComplete = false;
            result = CQCueResult.NOT_RUN;
        }

        /*
        * Constructor for new cue from Xml (either Rundown file, or from QLab).
        */
        public CQCue(XmlNode xmlNode)
        {
            // With no "name" attribute the numeric attributes are read. Otherwise the number comes
            // from parsing the name.
            if (CQXmlUtils.GetAttributeValue(xmlNode, "name") == null)
            {
                OperatorName = CQXmlUtils.GetAttributeValue(xmlNode, "operator");
                CueNumber = CQXmlUtils.GetAttributeValueAsInteger(xmlNode, "cueNumber");
                CuePointNumber = CQXmlUtils.GetAttributeValueAsInteger(xmlNode, "cuePointNumber");
                Description = CQXmlUtils.GetAttributeValue(xmlNode, "description");
            }
            else
            {
                // The operator is assigned before CueName because the CueName setter strips the
                // operator prefix.
                OperatorName = CQXmlUtils.GetAttributeValue(xmlNode, "operator");
                CueName = CQXmlUtils.GetAttributeValue(xmlNode, "name");
                Description = CQXmlUtils.GetAttributeValue(xmlNode, "description");
            }

            IsComplete = false;
            result = CQCueResult.NOT_RUN;
        }

        /*
        * Get Xml Node for this cue
        */
        public XmlNode GetXmlNode(XmlDocument xmlDoc)
        {
            XmlNode xmlNode = xmlDoc.CreateElement("cue");
            // No "name" attribute is written, so a node from here is read back through the numeric
            // branch of the XML constructor.
            CQXmlUtils.AddAttribute(xmlDoc, xmlNode, "operator", OperatorName);
            CQXmlUtils.AddAttribute(xmlDoc, xmlNode, "cueNumber", CueNumber.ToString());
            CQXmlUtils.AddAttribute(xmlDoc, xmlNode, "cuePointNumber", CuePointNumber.ToString());
            CQXmlUtils.AddAttribute(xmlDoc, xmlNode, "description", Description);
            return xmlNode;
        }

        /*
         * Reset the cue such that {@link #isComplete()} is false and {@link #getResult()} is {@link Result#NOT_RUN}.  This puts the Cue back in the state it would be in if it had just been parsed.
         */
        public void Reset()
        {
            // The stored actualTime is left as it was.
            this.result = CQCueResult.NOT_RUN;
            this.IsComplete = false;
        }

        /*
        * Declare the cue to be complete and assign it the specified media timestamp and result.
        * Note:: may check (isComplete() so Cue is complete once this is called
        */
        public void setComplete(int mediaTime, CQCueResult cueResult)
        {
            // Any earlier result and time are overwritten, and nothing checks whether the cue was
            // already complete.
            this.result = cueResult;
            this.actualTime = mediaTime;
            IsComplete = true;
        }

        /*
        * Get copy of this cue
        */
        public CQCue Clone()
        {
            // Only the name parts and the description are copied. The copy starts incomplete with
            // result NOT_RUN, whatever state this cue is in.
            return new CQCue { CueNumber = CueNumber, CuePointNumber = CuePointNumber, OperatorName = OperatorName, Description = Description };
        }

        public string DebugString
        {
            get
            {
                return string.Format("[Cue:{0}/{1} complete: [{2}]", OperatorName, CueName, IsComplete);
            }
        }
    }
}
