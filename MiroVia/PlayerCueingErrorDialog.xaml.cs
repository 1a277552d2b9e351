/*
 * A modal error window owned by the player window, which can be dragged by pressing the left mouse
 * button anywhere on it. It shows an error and the restart text. When OK is pressed it hides, and
 * if it holds restart data, it hands that data to the controller's RestartShow.
 */
using System.Windows;
using System.Windows.Input;
using WelraRo;

namespace MiroVia
{
    /// <summary>
    /// Interaction logic for PlayerCueingErrorDialog.xaml
    /// </summary>
    public partial class PlayerCueingErrorDialog : Window
    {
        PlayerController playerController;
        CQRestartData restartData;
        public PlayerCueingErrorDialog(Window owner, PlayerController playerController)
        {
            InitializeComponent();
            this.MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;
            Owner = owner;
            this.playerController = playerController;
        }
        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        /// <summary>
        /// ShowDialog blocks the caller until OK hides the window, so the show stays paused until
        /// the operator acknowledges.
        /// </summary>
        public void ShowCueingError(string errorString, CQRestartData restartData)
        {
            this.restartData = restartData;
            errorText.Text = errorString;
            restartText.Text = restartData.RestartText;
            this.ShowDialog();
        }
        /// <summary>
        /// Clears the restart data, so OK only hides the window and does not restart.
        /// </summary>
        public void ShowCueingError(string errorString, string restartString)
        {
            this.restartData = null;
            errorText.Text = errorString;
            restartText.Text = restartString;
            this.ShowDialog();
        }

        /// <summary>
        /// Hide, not Close, is used because a closed WPF window cannot be shown again, and this
        /// instance is reused for every error.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
            if (restartData != null) playerController.RestartShow(restartData);
        }
    }
}
