/*
 * Time code entry control with hour, minute, second and frame combo boxes plus a frame rate
 * selector, exposed as integer properties. The offset property converts between the time combo
 * texts and milliseconds, and Validate decides whether its getter returns a real value or 0.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CallQEditor
{
    /// <summary>
    /// Interaction logic for EditorTimeCodeValue.xaml
    /// </summary>
    public partial class EditorTimeCodeValue : UserControl
    {
        public EditorTimeCodeValue()
        {
            InitializeComponent();
            // One pass fills every list with two-digit text: hours 00-23, minutes and seconds
            // 00-59, frames 01-30.
            for (int i = 0; i < 60; i++)
            {
                if (i < 24) ComboHH.Items.Add(i.ToString("D2"));
                ComboMM.Items.Add(i.ToString("D2"));
                ComboSS.Items.Add(i.ToString("D2"));
                if (i >= 1 && i <= 30) FrameNo.Items.Add(i.ToString("D2"));
            }
        }

        private void NumericOnly(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled when the typed text contains any non-digit stops that input from
            // reaching the control.
            e.Handled = IsTextNotNumeric(e.Text);
        }
        static private bool IsTextNotNumeric(string str)
        {
            Regex reg = new Regex("[^0-9]");
            return reg.IsMatch(str);
        }

        public int TimeCodeStartingFrameNumber
        {
            // Falls back to frame 1 when the frame text is empty or not an integer.
            get { return IsNumeric(FrameNo.Text) ? int.Parse(FrameNo.Text) : 1; }
            set
            {
                FrameNo.Text = value.ToString("D2");
            }
        }

        public int TimeCodeFPS
        {
            get {
                // Index 0 means 24 fps and index 1 means 30; any other index, including no
                // selection (-1), reads as 24.
                switch (FrameRate.SelectedIndex)
                {
                    case 0:
                        return 24;
                    case 1:
                        return 30;
                    default:
                        return 24;
                }
            }
            set {
                switch (value)
                {
                    case 24:
                        FrameRate.SelectedIndex = 0;
                        break;
                    case 30:
                        FrameRate.SelectedIndex = 1;
                        break;
                    // Unsupported rates select index 0, so they read back as 24.
                    default:
                        FrameRate.SelectedIndex = 0;
                        break;
                }
            }
        }

        public int TimeCodeOffSetMS
        {
            get {
                var validation = Validate();
                // Any non-numeric field makes the offset 0, which also keeps IntValue's -1
                // fallback from reaching the parse.
                if (validation != null) return 0;

                int hourValue = IntValue(ComboHH.Text);
                int minValue = IntValue(ComboMM.Text);
                int secondValue = IntValue(ComboSS.Text);

                // For example 1, 2 and 3 become "1:2:3", parsed as 1 h 2 min 3 s, giving 3723000
                // ms.
                return (int) TimeSpan.Parse(String.Format("{0}:{1}:{2}",hourValue,minValue,secondValue)).TotalMilliseconds;
            }
            set
            {

                // Integer division drops the milliseconds and TimeSpan.Hours drops whole days;
                // e.g. 3723456 ms gives 3723 s, shown as 01, 02, 03.
                int hours = TimeSpan.FromSeconds(value / 1000).Hours;
                int minutes = TimeSpan.FromSeconds(value / 1000).Minutes;
                int seconds = TimeSpan.FromSeconds(value / 1000).Seconds;
                ComboHH.Text = hours.ToString("D2");
                ComboMM.Text = minutes.ToString("D2");
                ComboSS.Text = seconds.ToString("D2");
            }
        }

        /// <summary>
        /// Returns an error message, or null when all three time fields parse as integers.
        /// </summary>
        public String Validate()
        {
            if (!IsNumeric(ComboHH.Text) || !IsNumeric(ComboMM.Text) || !IsNumeric(ComboSS.Text)) return "Invalid time code offset";
            return null;
        }
        private int IntValue(String s)
        {
            int parseResult;
            if (Int32.TryParse(s,out parseResult)) return parseResult;
            return -1;
        }
        private bool IsNumeric(String s)
        {
            int parseResult;
            return Int32.TryParse(s, out parseResult);
        }
    }
}
