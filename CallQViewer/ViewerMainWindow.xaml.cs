using System.Windows;

namespace CallQViewer
{
    /// <summary>
    /// The watch window: the show video and the cue lights.
    /// </summary>
    public partial class ViewerMainWindow : Window
    {
        public ViewerMainWindow()
        {
            // Builds the controls declared in XAML, such as videoControl and CueLights.
            InitializeComponent();
        }
    }
}
