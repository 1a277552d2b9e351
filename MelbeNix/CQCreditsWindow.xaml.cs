/*
 * Shows a credits dialog for one show: the constructor builds a CQShowDetails from the show's name
 * and install directory and copies its name and last-update value into two labels, and OK closes
 * it.
 */
using System.Windows;
using WelraRo;
using WelraRo.Handlers;

namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for CQCreditsWindow.xaml
    /// </summary>
    public partial class CQCreditsWindow : Window
    {
        public CQCreditsWindow(TrainerCQShowDef show)
        {
            InitializeComponent();

            CQShowDetails showDetails = new CQShowDetails(show.ShowName, show.InstallDirectory);

            lblShowName.Content = showDetails.ShowName;
            lblShowUpdated.Content = showDetails.LastUpdate;
        }
        
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
