/*
 * Opens the editor window for a show, attaches an EditorController to it, and when that window
 * closes refreshes the application's main window if it can reload its menu, then shows the menu
 * window passed in.
 */
using System;
using System.Windows;

using WelraRo;

namespace CallQEditor
{
    public class CQEditor
    {
        public static CQShow TestShow;

        private EditorMainWindow MainWindow;
        public EditorController EditorController;

        private Window MenuWindow;

        public CQEditor(CQShow editingShow, Window menuWindow)
        {
            MenuWindow = menuWindow;

            MainWindow = new EditorMainWindow();
            // The handler is attached before Show so the close is always caught.
            MainWindow.Closed += new EventHandler(EditorWindowClosed);
            MainWindow.Show();
            EditorController = new EditorController(editingShow, MainWindow);
        }

        public void EditorWindowClosed(Object sender, EventArgs e)
        {
            Window appMainWindow = Application.Current.MainWindow;
            if (appMainWindow != null && appMainWindow is EditorReloadableMenuWindow)
            {
                (appMainWindow as EditorReloadableMenuWindow).ReloadMenu();
            }

            // The menu window is shown again even when no reload took place.
            MenuWindow.Show();
        }

        protected void quitApplication()
        {
            System.Windows.Application.Current.Shutdown();
        }
    }
}
