/*
 * Window that shows a help file from the application's "Help Files" folder in a web browser
 * control. The URL is built in the constructor and navigated to only once the browser has loaded.
 * Dragging anywhere on the window moves it.
 */
using WelraRo;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelraRo.Dialogs
{
    /// <summary>
    /// Interaction logic for CQHelpViewer.xaml
    /// </summary>
    public partial class CQHelpViewer : Window
    {

        string HelpFileUrl;

        public CQHelpViewer(string fileName)
        {
            CQLogger.Debug("CQHelpViewer()", CQLogger.Data);
            try
            {
                InitializeComponent();
                this.MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;
             
                HelpFileUrl = "file:///" + CQGlobals.TalsaLixAppBaseDir + "Help Files/" + fileName;
            }
            catch (Exception ex)
            {

                // Errors are logged and not rethrown, so the window can still be shown with
                // HelpFileUrl left null.
                CQLogger.ApplicationException(ex);
            }
        }



        private void WebBrowserLoaded(object sender, EventArgs e)
        {
            webBrowser.Navigate(HelpFileUrl);
        }


        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            DragMove();

        }
        private void Quit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
