/*
 * Lets the user move a show's stop event to a new time by picking a video frame on a thumbnail
 * selector. The constructor binds the selector to the show's video, EditEvent sets its bounds and
 * start time, and the OK handler copies the chosen time out for the caller to read after the
 * window closes.
 */
using WelraRo;
using WelraRo.Cues;
using WelraRo.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CallQEditor
{
    public partial class EditorStopEventEditDialog : Window
    {

        public static readonly int CLOSE_OK = 1;
        public static readonly int CLOSE_CANCEL = 2;

        /// <summary>
        /// Stays 0 if the window is closed by any route other than the two buttons.
        /// </summary>
        public int CloseOption { get; private set; }
        /// <summary>
        /// Written only on OK; after Cancel it keeps whatever value it had before.
        /// </summary>
        public int UpdatedStopEventTime;

        CQShow CurrentShow;

        public EditorStopEventEditDialog(CQShow show)
        {
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);

            CurrentShow = show;

            ThumbnailSelector.VideoFileName = show.PathToVideoFile;
         
        }

        public void EditEvent(CQEvent evt, int rowNo)
        {
            /* Can only edit the Stop Event */
            if (evt.EventType != CQEventType.STOP)
            {
                return;
            }

            // The limits come from the show for this row, so the selector cannot move the stop
            // outside that span.
            ThumbnailSelector.SetBounds(CurrentShow.GetMinimumEventTime(rowNo), CurrentShow.GetMaximumEventTime(rowNo));
            ThumbnailSelector.LowThresholdMessage = "Cannot go before the previous cue";
            ThumbnailSelector.HighThresholdMessage = "Cannot go beyond the end of video";

            ThumbnailSelector.VideoTime = evt.ScheduledTime;
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            UpdatedStopEventTime = ThumbnailSelector.VideoTime;
            CloseOption = CLOSE_OK;
            this.Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            CloseOption = CLOSE_CANCEL;
            this.Close();
        }
    }
}
