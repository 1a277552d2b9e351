/*
 * Shows a sequence start event's standbys as a read-only list. The constructor adds each CQStandby
 * to StandbyList and leaves it empty when Standbys is null, and OK just closes the dialog.
 */
using System.Windows;

using WelraRo.Cues;

namespace CallQEditor
{
    /*********************************************** EditorSequenceStandbyDialog
     * 
     * Handles Sequence Standby Dialog interactions
     */
    public partial class EditorSequenceStandbyDialog : Window
    {
        public EditorSequenceStandbyDialog(CQEvent seqStartEvent)
        {
            InitializeComponent();
            if (seqStartEvent.Standbys == null)
                return;
            foreach (CQStandby standby in seqStartEvent.Standbys)
            {
                this.StandbyList.Items.Add(standby);
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
