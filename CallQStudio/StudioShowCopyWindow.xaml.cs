/*
 * Window where the user picks an existing studio show and types a name for a copy of it. The
 * ShowList setter fills the names for the source combo, which the constructor binds and sets to
 * its first entry. Continue validates the new name (not blank, not already a complete show) and
 * only then stores the trimmed source and target names and sets CloseOption to true; Cancel closes
 * with it false. The caller reads SourceShowName, TargetShowName and CloseOption once the window
 * has closed.
 */
using WelraRo;
using WelraRo.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace CallQStudio
{
    /// <summary>
    /// Interaction logic for StudioShowCopyWindow.xaml
    /// </summary>
    public partial class StudioShowCopyWindow : Window
    {

        private bool closeOption;
        private StudioShowList showList;

        public String SourceShowName { get; set; }

        public String TargetShowName { get; set; }



        public bool CloseOption { get { return closeOption; } }

        public ObservableCollection<string> sourceShows { get; set; }

        public StudioShowList ShowList
        {
            get { return showList; }
            set
            {
                showList = value;
                // A fresh collection is made on each assignment, so setting ShowList after
                // construction does not reach the combo, which keeps the instance it was given in
                // the constructor.
                sourceShows = new ObservableCollection<string>();
                foreach (CQShowDef showDef in showList.ListOfShows())
                {
                    sourceShows.Add(showDef.ShowName);
                }
            }
        }

        public ObservableCollection<string> cmbContent { get; set; }


        public StudioShowCopyWindow(StudioShowList showList)
        {
            ShowList = showList;
            InitializeComponent();
            comboSourceShow.ItemsSource = sourceShows;
            comboSourceShow.SelectedIndex = 0;
        }




        private void NewShow_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)        {

        }

        private void ComboSourceShow_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }



        private Boolean ValidateCopy()
        {
            if (!ValidateNewShowName())
            {
                return false;
            }

            if (!ValidateDuplicateShowName())
            {
                return false;
            }

            return true;
        }

        Boolean ValidateNewShowName()
        {
            if (String.IsNullOrWhiteSpace(TxtNewShowName.Text)) // User didn't enter anything into the name textbox
            {
                lblErrorMessage.Content = "Please enter a name for the new show";
                return false;
            }
            return true;
        }
    

        /// <summary>
        /// A name counts as taken only when its folder exists and holds both the show info file and
        /// the show file; a folder with only the info file, for example, passes this check.
        /// </summary>
        Boolean ValidateDuplicateShowName()
        {
            // The trimmed text is used, so "  Gala  " and "Gala" map to the same folder.
            string newShowName = TxtNewShowName.Text.Trim();
            var pathToFolder = CQGlobals.StudioProjectDataPath + "\\" + newShowName;
            if (!Directory.Exists(pathToFolder)) // Target directory not created
            {
                return true;
            }
         

            if (!File.Exists(pathToFolder + "\\" + CQGlobals.ShowInfoFilename)) // Show info file not present
            {
                return true;
            }

            if (!File.Exists(pathToFolder + "\\" + CQGlobals.ShowFilename)) // Show file not present
            {
                return true;
            }

            lblErrorMessage.Content = "A show with this name already exists";

            return false;

        }

        private void BtnContinueClick(object sender, RoutedEventArgs e)
        {
            if (ValidateCopy())
            {
                SourceShowName = comboSourceShow.Text.Trim();
                TargetShowName = TxtNewShowName.Text.Trim();
                // CloseOption becomes true only on this path, after both checks pass.
                closeOption = true;
                this.Close();
            }
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            closeOption = false;
            this.Close();
        }
    }
}
