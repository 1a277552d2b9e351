/*
 * Opens the viewer window for a show and then builds its controller. When that window closes, the
 * controller is closed and the menu window is shown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WelraRo;

namespace CallQViewer
{ 
    public class CQViewer
    {
        private readonly Window MenuWindow;

        ViewerMainWindow mainWindow;
        public ViewerController viewerController;

        public CQViewer(CQShow show, Window menuWindow)
        {
            this.MenuWindow = menuWindow;
            this.mainWindow = new ViewerMainWindow();
            mainWindow.Closed += ViewerWindowClosed;
            mainWindow.Show();
            viewerController = new ViewerController(show, mainWindow);
        }

        public void ViewerWindowClosed(object sender, EventArgs e)
        {
            viewerController.Close();
            MenuWindow.Show();
        }
    }
}
