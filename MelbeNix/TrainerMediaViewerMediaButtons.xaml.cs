/*
 * Back and forward ten-second skip buttons only, calling CueForward on the TrainerMediaViewer in
 * MediaViewer, which must be assigned before either button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelbeNix
{
    public partial class TrainerMediaViewerMediaButtons : UserControl
    {

        public TrainerMediaViewer MediaViewer { get; set; }

        public TrainerMediaViewerMediaButtons()
        {
			InitializeComponent();
		}

		private void BtnBack10s_Click(object sender, RoutedEventArgs e)
		{
			MediaViewer.CueForward(-10);
		}

		private void BtnForward10s_Click(object sender, RoutedEventArgs e)
		{
			MediaViewer.CueForward(10);
		}
	}
}
