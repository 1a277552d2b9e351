/*
 * Plays a show's video between its first and last cue times, in a window that can be dragged with
 * the left mouse button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Threading;

using WelraRo;

namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for TrainerWatchShowWindow.xaml
    /// </summary>
    public partial class TrainerWatchShowWindow : Window
    {
        public TrainerWatchShowWindow(CQShow show)
        {
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);

            int fromCue = show.FirstCueTime;
            int toCue = show.LastCueTime;

            // PathToVideoFile must be an absolute path, or the Uri constructor throws.
            MediaViewer.SetVideoSource(new Uri(show.PathToVideoFile, UriKind.Absolute), fromCue, toCue);
            MediaViewer.OwningWindow = this;
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down, which this handler guarantees.
            DragMove();
        }

        private void Media_Opened(object sender, RoutedEventArgs e)
        {
        }

        private void Quit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
