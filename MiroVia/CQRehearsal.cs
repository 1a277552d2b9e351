using System;
using System.Windows;
using MiroVia;
using WelraRo;

namespace CallQRehearsal
{
    /// <summary>
    /// A rehearsal: the player run so that the show goes on after an error.
    /// Errors are counted on the window instead of stopping the show.
    /// </summary>
    public class CQRehearsal
    {
        private readonly PlayerMainWindow mainWindow;
        public PlayerController PlayerController;
        private readonly Window MenuWindow;
        private readonly CQCueingOptions PreviousCueingOptions;

        public CQRehearsal(CQShow show, string dsmName, Window menuWindow)
        {
            MenuWindow = menuWindow;
            // The global cueing options are replaced for the rehearsal and restored when its
            // window closes. With show stops off, errors are counted and the video keeps running.
            PreviousCueingOptions = CQGlobals.CueingOptions;
            CQGlobals.CueingOptions = new CQCueingOptions { CueWithShowStops = false, UK_CueLights = CQGlobals.UK_CueLights };

            mainWindow = new PlayerMainWindow();
            mainWindow.Closed += RehearsalWindowClosed;
            mainWindow.Show();

            PlayerController = new PlayerController(show, mainWindow, dsmName);
        }

        public void RehearsalWindowClosed(object sender, EventArgs e)
        {
            CQGlobals.CueingOptions = PreviousCueingOptions;
            MenuWindow.Show();
        }
    }
}
