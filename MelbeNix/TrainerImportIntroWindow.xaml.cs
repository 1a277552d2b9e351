/*
 * Intro dialog shown before a trainer import that records the user's choice in CloseOption:
 * Continue sets it true, Cancel sets it false, and each click is logged before the window closes.
 * The caller reads CloseOption once the dialog has closed.
 */
using WelraRo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for TrainerImportIntroWindow.xaml
    /// </summary>
    public partial class TrainerImportIntroWindow : Window
    {

        /// <summary>
        /// Stays false if the window is closed any other way, since that is the field's default
        /// value.
        /// </summary>
        public bool CloseOption;

        public TrainerImportIntroWindow(Window owner)
        {
            InitializeComponent();
            Owner = owner;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);

        }

        private void BtnContinueClick(object sender, RoutedEventArgs e)
        {
            CQLogger.Debug("Continue Click", CQLogger.Data);
            CloseOption = true;
            this.Close();
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            CQLogger.Debug("Cancel Click", CQLogger.Data);
            CloseOption = false;
            this.Close();
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
