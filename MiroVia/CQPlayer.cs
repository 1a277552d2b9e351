/*
 * Opens the player window for one show and hands the show, that window and the name on to a
 * PlayerController, which does all the cueing work. When the player window closes, the menu window
 * passed in is shown again.
 */
using WelraRo;
using WelraRo.Components;
using WelraRo.Cues;
using System;
using System.IO;
using System.Windows;

namespace MiroVia
{
    public class CQPlayer
    {
        public static CQShow testShow;

        private PlayerMainWindow mainWindow;
        public PlayerController PlayerController;
        private readonly Window MenuWindow;
        /// <summary>
        /// The player window is shown before the controller is built, because the PlayerController
        /// constructor reads the window's controls and registers itself with it.
        /// </summary>
        public CQPlayer(CQShow show, string dsmName, Window menuWindow)
        {
            MenuWindow = menuWindow;
            mainWindow = new PlayerMainWindow();
            // Subscribing before Show means the menu window comes back however the player window
            // ends, including when the show report closes it.
            mainWindow.Closed += PlayerWindowClosed;
            mainWindow.Show();

            PlayerController = new PlayerController(show, mainWindow, dsmName);
        }
        /// <summary>
        /// Runs three checks in order: cue light setup, then events, then the video path. It
        /// returns the first failure as a message; null means all three passed.
        /// </summary>
        string validateStudioShow(CQShow show)
        {
            if (show.CueLightsConfig.CueLightConfigs.Count == 0)
            {
                return "The cue light configuration is incomplete";
            };
            if (show.Events.Count == 0)
            {
                return "There are no cues defined";
            }
            if (!File.Exists(show.PathToVideoFile))
            {
                CQLogger.Debug("video file not found", CQLogger.Data);
                return "The file containing the video cannot be found " + show.PathToVideoFile;
            }
            return null;
        }

        public void PlayerWindowClosed(object sender, EventArgs e)
        {
            MenuWindow.Show();
        }

        protected void quitApplication()
        {
            Application.Current.Shutdown();
        }
    }
}
