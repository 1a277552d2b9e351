using System.Windows.Controls;

namespace CallQEditor
{
    /// <summary>
    /// The header row over the cue-light rows of EditorCueLightConfigPanel.
    /// </summary>
    public partial class EditorCueLightConfigLabels : UserControl
    {
        /// <summary>
        /// Layout only; everything this header shows comes from the XAML loaded here.
        /// </summary>
        public EditorCueLightConfigLabels()
        {
            InitializeComponent();
        }
    }
}
