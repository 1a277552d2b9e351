/*
 * Edits an event's description and its early and late timing thresholds. It maps each threshold
 * combo box position to a pair of values: whole seconds and sub-second milliseconds.
 * SetWindowFromEvent loads an event into the controls, and SetEventFromWindow writes the controls
 * back. Both combos use the same ten-position scale: index 0 is unset, index 1 is half a second,
 * and indices 2–9 are one to eight seconds. For STOP events only the description is edited and
 * both combos are disabled.
 */
using WelraRo;
using WelraRo.Cues;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CallQEditor
{
    public partial class EditorEventParametersPanel : System.Windows.Controls.UserControl
    {
        internal CQShow CurrentShow { get; set; }

        public EditorEventParametersPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the panel's values into the event. The description is always written first, so
        /// STOP events still get it.
        /// </summary>
        public void SetEventFromWindow(CQEvent evt)
        {
            CQLogger.Debug("Set event from panel");

            evt.EventDescription = txtDescription.Text;

            // A STOP event returns here, so its stored thresholds are left exactly as they were.
            if (evt.EventType == CQEventType.STOP)
                return;
   
            CQLogger.Debug(string.Format("Early Selected == {0} {1}", ComboEarlyThreshold.SelectedIndex, ComboEarlyThreshold.Text));
            // Both halves of each threshold come from the same index, so they stay paired. For
            // example, index 3 gives 2 seconds and -1 sub-second, and index 1 gives 1 second and
            // 500.
            evt.EventEarlyThreshold = GetThresholdFromSelectedIndex(ComboEarlyThreshold.SelectedIndex);
            CQLogger.Debug(string.Format("Early == {0}", evt.EventEarlyThreshold));
            evt.EventSubSecondEarlyThreshold = GetSubSecondThresholdFromSelectedIndex(ComboEarlyThreshold.SelectedIndex);
            CQLogger.Debug(string.Format("SSEarly == {0}", evt.EventSubSecondEarlyThreshold));

            CQLogger.Debug(string.Format("Late Selected == {0} {1}", ComboLateThreshold.SelectedIndex, ComboLateThreshold.Text));
            evt.EventLateThreshold = GetThresholdFromSelectedIndex(ComboLateThreshold.SelectedIndex);
            CQLogger.Debug(string.Format("Late == {0}", evt.EventLateThreshold));
            evt.EventSubSecondLateThreshold = GetSubSecondThresholdFromSelectedIndex(ComboLateThreshold.SelectedIndex);
            CQLogger.Debug(string.Format("SSLate == {0}", evt.EventSubSecondLateThreshold));
        }

        /// <summary>
        /// Loads the event into the controls. It is the inverse of SetEventFromWindow.
        /// </summary>
        internal void SetWindowFromEvent(CQEvent evt)
        {
            CQLogger.Debug("SetWindowFromEvent");
  
            // Disabling the combos for STOP events matches the early return in SetEventFromWindow,
            // which ignores their values.
            ComboEarlyThreshold.IsEnabled = (evt.EventType != CQEventType.STOP);
            ComboLateThreshold.IsEnabled = (evt.EventType != CQEventType.STOP);

            ComboEarlyThreshold.SelectedIndex = GetIndexForEarlyThreshold(evt);
            ComboLateThreshold.SelectedIndex = GetIndexForLateThreshold(evt);

            txtDescription.Text = evt.EventDescription;
        }


        /// <summary>
        /// Sub-second half of the mapping. Only index 1 yields 500 ms. Every other index, including
        /// -1 when nothing is selected, yields -1.
        /// </summary>
        private int GetSubSecondThresholdFromSelectedIndex(int comboSelectedIndex)
        {
            switch (comboSelectedIndex)
            {
                case 0:
                    return -1;  // Unset
                case 1:
                    return 500; // 0.5 S
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Whole-second half of the mapping. Indices 1 and 2 both yield 1, so only the sub-second
        /// value tells them apart. Out-of-range indices, such as -1 for no selection, yield -1.
        /// </summary>
        private int GetThresholdFromSelectedIndex(int comboSelectedIndex)
        {
            switch (comboSelectedIndex)
            {
                case 0:
                    return -1;  // Unset
                case 1:
                    return 1; // 1 S
                case 2:
                    return 1; // 1 S
                case 3:
                    return 2; // 2 S
                case 4:
                    return 3; // 3 S
                case 5:
                    return 4; // 4 S
                case 6:
                    return 5; // 5 S
                case 7:
                    return 6; // 6 S
                case 8:
                    return 7; // 7 S
                case 9:
                    return 8; // 8 S
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Turns the event's stored pair back into a combo index. Both values at zero or below give
        /// index 0. A sub-second value of exactly 500 is checked before the whole seconds, so a
        /// pair saved from index 1 (1 and 500) returns to index 1 rather than 2. Otherwise whole
        /// seconds n from 1 to 8 give index n+1. Anything else falls to 0, such as 9 seconds, or 0
        /// seconds with a sub-second value of 250.
        /// </summary>
        private int GetIndexForEarlyThreshold(CQEvent evt)
        {
            CQLogger.Debug(string.Format("GetIndexForEarlyThreshold Thresh=={0} SSThresh=={1}", evt.EventEarlyThreshold, evt.EventSubSecondEarlyThreshold));
            if ( (evt.EventSubSecondEarlyThreshold <= 0) && (evt.EventEarlyThreshold <= 0))
                return 0;

            if (evt.EventSubSecondEarlyThreshold == 500)
            {
                CQLogger.Debug("returning 1");
                return 1;
            }

            switch (evt.EventEarlyThreshold)
            {
                case 1:
                    CQLogger.Debug("returning 2");
                    return 2;
                case 2:
                    CQLogger.Debug("returning 3");
                    return 3;
                case 3:
                    CQLogger.Debug("returning 4");
                    return 4;
                case 4:
                    return 5;
                case 5:
                    return 6;
                case 6:
                    return 7;
                case 7:
                    return 8;
                case 8:
                    return 9;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Applies the same rules to the late pair. For example, late 3 with sub-second -1 gives
        /// index 4, and sub-second 500 gives index 1 whatever the whole seconds are.
        /// </summary>
        private int GetIndexForLateThreshold(CQEvent evt)
        {
            CQLogger.Debug(string.Format("GetIndexForLateThreshold Thresh=={0} SSThresh=={1}", evt.EventLateThreshold, evt.EventSubSecondLateThreshold));
            if ((evt.EventSubSecondLateThreshold <= 0) && (evt.EventLateThreshold <= 0))
            {
                CQLogger.Debug("returning 0");
                return 0;
            }

            if (evt.EventSubSecondLateThreshold == 500)
            {
                CQLogger.Debug("returning 1");
                return 1;
            }

            switch (evt.EventLateThreshold)
            {
                case 1:
                    CQLogger.Debug("returning 2");
                    return 2;
                case 2:
                    CQLogger.Debug("returning 3");
                    return 3;
                case 3:
                    CQLogger.Debug("returning 4");
                    return 4;
                case 4:
                    return 5;
                case 5:
                    return 6;
                case 6:
                    return 7;
                case 7:
                    return 8;
                case 8:
                    return 9;
                default:
                    return 0;
            }
        }
    }
}
