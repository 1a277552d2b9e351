/*
 * Code-behind for a user control that only loads its markup; its content and layout come from
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CallQStudio
{
    /// <summary>
    /// Interaction logic for StudioMenuShowTemplate.xaml
    /// </summary>
    public partial class StudioMenuShowTemplate : UserControl
    {
        public StudioMenuShowTemplate()
        {
            InitializeComponent();
        }
    }
}
