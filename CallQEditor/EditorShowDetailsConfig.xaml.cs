/*
 * Code-behind for a show details panel hosted in the show configuration window. Clicks on the
 * video file browse and video URL edit buttons are passed to the window held in OwningWindow,
 * which the host must assign because the control only stores the reference. Radio buttons switch
 * between the local-file and remote-URL input controls, and the Checked handlers also report the
 * chosen source to that window. A time code checkbox shows or hides the time code value control,
 * and the help button builds a formatted help document and shows it in a modal dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WelraRo;
using WelraRo.Dialogs;

namespace CallQEditor
{
    /// <summary>
    /// Interaction logic for EditorShowDetailsConfig.xaml
    /// </summary>
    public partial class EditorShowDetailsConfig : UserControl
    {
        /// <summary>
        /// Set by the hosting window; the browse and edit click handlers do nothing while it is
        /// null.
        /// </summary>
        public EditorShowConfigWindow OwningWindow;

        public EditorShowDetailsConfig()
        {
            InitializeComponent();
        }
        private void VideoFile_Browse_Click(object sender, RoutedEventArgs e)
        {
            if (OwningWindow == null) return;
            OwningWindow.HandleBrowseVideoFile();
        }
        private void VideoURL_Edit_Click(object sender, RoutedEventArgs e)
        {
            if (OwningWindow == null) return;
            OwningWindow.HandleEditVideoURL();
        }
        /// <summary>
        /// Hidden rather than Collapsed keeps each control's layout space reserved, so switching
        /// between the file and URL options does not move the surrounding controls.
        /// </summary>
        public void ShowRemoteVideoURLOptions()
        {
            LblVideoFilePath.Visibility = Visibility.Hidden;
            TxtVideoFilename.Visibility = Visibility.Hidden;
            BtnVideoFileBrowse.Visibility = Visibility.Hidden;
            TxtVideoURL.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Inverse of ShowRemoteVideoURLOptions: the three file-path controls become visible and
        /// the URL box is hidden.
        /// </summary>
        public void ShowLocalVideoFileOptions()
        {
            LblVideoFilePath.Visibility = Visibility.Visible;
            TxtVideoFilename.Visibility = Visibility.Visible;
            BtnVideoFileBrowse.Visibility = Visibility.Visible;
            TxtVideoURL.Visibility = Visibility.Hidden;
        }

        private void RadioRemoteVideoURL_Click(object sender, RoutedEventArgs e)
        {
            ShowRemoteVideoURLOptions();
        }

        private void RadioLocalVideoFile_Click(object sender, RoutedEventArgs e)
        {
            ShowLocalVideoFileOptions();
        }

        private void VideoSourceHelp_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Unlike the radio click handlers, this tells the owning window which source was selected
        /// as well as changing visibility.
        /// </summary>
        private void VideoSourceLocalFileChecked(object sender, RoutedEventArgs e)
        {
            CQLogger.Debug("Local File");
            TxtVideoFilename.Visibility = Visibility.Visible;
            OwningWindow.VideoSourceLocalFile();
        }
        private void VideoSourceURLChecked(object sender, RoutedEventArgs e)
        {
            CQLogger.Debug("URL");
            TxtVideoFilename.Visibility = Visibility.Hidden;
            OwningWindow.VideoSourceURL();
        }

        private void TxtVideoFilename_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Only visibility changes here; the time code values stay in the TimeCodeValue control
        /// whether or not it is shown.
        /// </summary>
        private void CheckedTimeCode(object sender, RoutedEventArgs e)
        {
            TimeCodeValue.Visibility = Visibility.Visible;

        }

        private void UncheckedTimeCode(object sender, RoutedEventArgs e)
        {
            TimeCodeValue.Visibility = Visibility.Hidden;
        }
        private void TimeCodeHelpButton_Click(object sender, RoutedEventArgs e)
        {
            // OwningWindow becomes the dialog's owner, and ShowDialog blocks until the user closes
            // the help.
            CQHelpDialog helpDialog = new CQHelpDialog(OwningWindow,"Show Time Code Help",CreateTimeCodeHelpDocument());
            helpDialog.ShowDialog();
        }

        /// <summary>
        /// Builds the help text as alternating blocks, a bold heading paragraph followed by a body
        /// paragraph, five pairs in all. The leading and trailing CRLF in each body run adds blank
        /// lines around it.
        /// </summary>
        private FlowDocument CreateTimeCodeHelpDocument()
        {
            FlowDocument fd = new FlowDocument();

            Paragraph p = new Paragraph();
            p.Inlines.Add(new Bold(new Run("Display a running timecode")));
            fd.Blocks.Add(p);

            p = new Paragraph();
            p.Inlines.Add(new Run("\r\nIf your show uses a timecode for cueing purposes, then check this box. The running timecode will be displayed in the recording window and when the show is being cued in Trainer mode. If you do not rely on a timecode for cueing, then leave this unchecked.\r\n"));
            fd.Blocks.Add(p);

            p = new Paragraph();
            p.Inlines.Add(new Bold(new Run("Show Timecode")));
            fd.Blocks.Add(p);
            p = new Paragraph();
            p.Inlines.Add(new Run("\r\nChecking this option causes a timecode to be displayed below the video file, during both recording the show in CallQ Studio and cueing the show in Trainer mode. The timecode is displayed as HH:MM:SS:<frame number>.\r\n"));
            fd.Blocks.Add(p);

            p = new Paragraph();
            p.Inlines.Add(new Bold(new Run("Frames Per Second")));
            fd.Blocks.Add(p);
            p = new Paragraph();
            p.Inlines.Add(new Run("\r\nSpecify the frame rate of the video file configured in this show. Supported values are 24 and 30 Frames Per Second\r\n"));
            fd.Blocks.Add(p);

            p = new Paragraph();
            p.Inlines.Add(new Bold(new Run("Initial Time")));
            fd.Blocks.Add(p);
            p = new Paragraph();
            p.Inlines.Add(new Run("\r\nThe value specified here defines the initial timecode at the start of the video file for your show, given as hours, minutes and seconds.\r\n"));
            fd.Blocks.Add(p);

            p = new Paragraph();
            p.Inlines.Add(new Bold(new Run("Initial Frame No.")));
            fd.Blocks.Add(p);
            p = new Paragraph();
            p.Inlines.Add(new Run("\r\nSpecify the initial frame number of the video file configured in this show. Support values are 1-24 and 1-30 depending on the specified Frame Rate\r\n"));
            fd.Blocks.Add(p);


            return fd;
        }
    }

}
