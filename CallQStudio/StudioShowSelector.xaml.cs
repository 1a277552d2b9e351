/*
 * Swaps one area between the show list and the selected show's details. Picking a show in the list
 * is reported to the menu window, which can then call DisplayShowDetails, and DisplayShowList
 * brings the list back. Setting MenuWindow passes the same window on to the details panel.
 */
using System.Windows;
using System.Windows.Controls;
using WelraRo;

namespace CallQStudio
{
    /// <summary>
    /// Switches between the list of Studio shows and the details of the selected show.
    /// </summary>
    public partial class StudioShowSelector : UserControl
    {
        private StudioMenuWindow menuWindow;

        public StudioShowSelector()
        {
            InitializeComponent();
            ShowDetails.ShowSelector = this;
        }

        public StudioMenuWindow MenuWindow
        {
            get { return menuWindow; }
            set
            {
                menuWindow = value;
                ShowDetails.MenuWindow = value;
            }
        }

        private void ShowList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CQShowDef showDef = ShowList.SelectedItem as CQShowDef;
            // Ignores the cleared selection that DisplayShowList causes, and any selection made
            // before a menu window is set.
            if (showDef == null || MenuWindow == null) return;
            MenuWindow.ShowSelectionChanged(showDef);
        }

        public void DisplayShowDetails(CQShowDef showDef)
        {
            ShowDetails.SetShow(showDef);
            ShowList.Visibility = Visibility.Collapsed;
            ShowDetails.Visibility = Visibility.Visible;
        }

        public void DisplayShowList()
        {
            // Clearing the selection lets the same show be picked again later, because selecting
            // an already selected item raises no change.
            ShowList.SelectedItem = null;
            ShowList.Visibility = Visibility.Visible;
            ShowDetails.Visibility = Visibility.Collapsed;
        }
    }
}
