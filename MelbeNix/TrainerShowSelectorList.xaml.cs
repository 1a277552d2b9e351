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
        public TrainerShowSelector ShowSelector;

        public TrainerShowSelectorList()
        {
            InitializeComponent();
        }


        public void SelectionChanged(object sender, RoutedEventArgs e)
        {
            ListBox l = (ListBox)sender;
            if (l == null) return;

            CQShowDef showDef = (CQShowDef)l.SelectedItem;
            if (showDef == null) return;

            ShowSelector.ShowSelectionChanged(showDef);
        }

        public void SelectNone()
        {
            ShowListBox.SelectedItem = null;
        }
    }
}
