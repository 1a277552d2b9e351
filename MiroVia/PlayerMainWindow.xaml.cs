/*
 * Forwards the window's key presses, key releases and closing to the PlayerController once one is
 * set, and ignores them before that. SetErrorCount writes a count into the error label.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace MiroVia
{
    /// <summary>
    /// The player's window: video, lamps, clock, stopwatch, time code and volumes.
    /// Keys and closing are handed to the PlayerController.
    /// </summary>
    public partial class PlayerMainWindow : Window
    {
        public PlayerController PlayerController { get; set; }

        public PlayerMainWindow()
        {
            InitializeComponent();
            KeyDown += MainWindow_KeyDown;
            KeyUp += MainWindow_KeyUp;
            Closing += OnWindowClosing;
        }

        public void SetErrorCount(int errorCount)
        {
            LblErrorCount.Content = errorCount.ToString();
        }

        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (PlayerController == null) return;
            PlayerController.HandleKeyPress(e);
            // Marking the key as handled stops other handlers from processing it further.
            e.Handled = true;
        }

        private void MainWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (PlayerController == null) return;
            PlayerController.HandleKeyUp(e);
            e.Handled = true;
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (PlayerController == null) return;
            PlayerController.HandleWindowClosing();
            // Closing is never cancelled here: the controller first gets the closing notice and is
            // then shut down, in that order.
            PlayerController.ShutDown();
        }
    }
}
