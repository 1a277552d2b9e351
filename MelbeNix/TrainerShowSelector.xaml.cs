/*
 * Hosts a show list and a show-details panel and toggles which one is visible, passing selection
 * events up to the owning TrainerMenuWindow. The constructor gives both child controls a reference
 * back to this selector.
 */
using System.Windows;
using System.Windows.Controls;
using WelraRo;

namespace MelbeNix
{
    /// <summary>
    /// Switches between the list of shows and the details of the selected show.
    /// </summary>
    public partial class TrainerShowSelector : UserControl
    {
        private TrainerMenuWindow menuWindow;

        public TrainerShowSelector()
        {
            InitializeComponent();
            ShowList.ShowSelector = this;
            ShowDetails.ShowSelector = this;
        }

        public TrainerMenuWindow MenuWindow
        {
            get
            {
                return menuWindow;
            }
            set
            {
                // The details panel receives the window as well, so set this property before any
                // details are shown. ShowSelectionChanged dereferences MenuWindow and needs it to
                // be set.
                ShowDetails.MenuWindow = value;
                menuWindow = value;
            }
        }

        public void ShowSelectionChanged(CQShowDef showDef)
        {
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
            ShowList.Visibility = Visibility.Visible;
            ShowList.SelectNone();
            ShowDetails.Visibility = Visibility.Collapsed;
        }
    }
}
