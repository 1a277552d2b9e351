/*
 * Forwards each non-null CQShowDef picked in ShowListBox to the assigned TrainerShowSelector, and
 * lets callers clear that selection.
 */
using WelraRo;
using System.Windows;
using System.Windows.Controls;

namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for TrainerShowSelectorList.xaml
    /// </summary>
    public partial class TrainerShowSelectorList : UserControl
    {
        /// <summary>
        /// Must be set before any non-null selection, since SelectionChanged calls it without a
        /// check.
        /// </summary>
        public TrainerShowSelector ShowSelector;

        public TrainerShowSelectorList()
        {
            InitializeComponent();
        }


        public void SelectionChanged(object sender, RoutedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            if (listBox == null) return;

            CQShowDef showDef = (CQShowDef)listBox.SelectedItem;
            // A cleared selection, such as SelectNone makes, arrives as null and is not forwarded.
            if (showDef == null) return;

            ShowSelector.ShowSelectionChanged(showDef);
        }

        public void SelectNone()
        {
            ShowListBox.SelectedItem = null;
        }
    }
}
