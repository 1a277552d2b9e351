/*
 * Play, pause and ten-second back and forward buttons that call the TrainerMediaViewer in
 * MediaViewer, which must be set before any click; CueForward clamps the skips to the viewer's
 * segment.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelbeNix
{
    public partial class TrainerMediaViewerControlButtons : UserControl
    {

        public TrainerMediaViewer MediaViewer { get; set; }

        public TrainerMediaViewerControlButtons()
        {
			InitializeComponent();
		}

		private void BtnPause_Click(object sender, RoutedEventArgs e)
		{
			MediaViewer.PauseVideo();	
		}

		private void BtnPlay_Click(object sender, RoutedEventArgs e)
		{
			MediaViewer.PlayVideo();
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
