using System;
using System.Windows.Controls;

namespace WelraRo.Components
{
    /// <summary>
    /// One operator's cue in a CueEventDisplay: the operator, the cue number and the cue point.
    /// </summary>
    public partial class CueDisplay : UserControl
    {
        public CueDisplay()
        {
            InitializeComponent();
        }

        public int CueNumber
        {
            // -1 if the text isn't a number.
            get { return CQXmlUtils.convertStringToInteger(cueNumberTxt.Text); }
        }

        public int CuePointNumber
        {
            // Non-numeric text parses to -1, which is clamped here to 0.
            get { return Math.Max(0, CQXmlUtils.convertStringToInteger(cuePointTxt.Text)); }
        }
    }
}
