/*
 * Displays a show's prompt-copy PDF in an embedded web browser inside a window that can be dragged
 * by any left-button press. The constructor builds the file URL, and the browser's Loaded handler
 * navigates to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for CQPromptCopyWindow.xaml
    /// </summary>
    public partial class CQPromptCopyWindow : Window
    {
        private string PromptCopyUrl;
        private TrainerCQShowDef show;

        public CQPromptCopyWindow(TrainerCQShowDef show)
        {
            this.show = show;
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);

            PromptCopyUrl = "file:///" + show.PathToShowData + "/cqpromptcopy.pdf";

        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void WebBrowserLoaded(object sender, EventArgs e)
        {
            webBrowser.Navigate(PromptCopyUrl);
        }

        private void Quit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
