/*
 * Hosts the maximized editor main window and routes keyboard input to its timer and cue light
 * panel. Each key goes through CQIntKeyboardHandler, which maps it to a CQKey. HandleKeyPress then
 * starts or resets the timer, or clicks the matching standby or GO light. Closing is handed to the
 * EditorController given through the write-only property, so that must be assigned before the
 * window closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using WelraRo;
using WelraRo.Handlers;
using WelraRo.Dialogs;
using WelraRo.Components;
using System.ComponentModel;

/*--- ========================================================================================== ---
*	EditorMainWindow
* --- ========================================================================================== ---*/
namespace CallQEditor
{

    public partial class EditorMainWindow : Window
    {
        // Main controller
        private EditorController editorController;
        public EditorController EditorController
        {
            set
            {
                this.editorController = value;
            }
        }

        // Keyboard handler
        private CQIntKeyboardHandler KeyboardHandler;

        /*  ------------------------------------------------------  CueLights */
        public CueLightPanel CueLights // used by the proxy
        {
            get
            {
                return this.operatorPanel;
            }
        }

        public EditorMainWindow()
        {
            try
            {
                // An exception from InitializeComponent is logged rather than rethrown, and the
                // constructor goes on to wire the key and closing handlers.
                InitializeComponent();
            }
            catch (Exception e)
            {
                CQLogger.ApplicationException(e);
            }

            KeyboardHandler = new CQIntKeyboardHandler();
            this.WindowState = WindowState.Maximized;

            // Handler routed event is defined by calling base class KeyDown()
            this.KeyDown += new KeyEventHandler(MainWindow_KeyDown);

            // handler to send key-up events to keyboard handler
            this.KeyUp += new KeyEventHandler(MainWindow_KeyUp);

            // Closing event is defined by calling base class Closing()
            this.Closing += new CancelEventHandler(OnWindowClosing);
        }

        /*  ------------------------------------------------------  OnWindowClosing */
        public void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // editorController must be set before this runs, and the controller can cancel the
            // close through e.
            this.editorController.HandleWindowClosing(e);
        }

        /*  ------------------------------------------------------  get/set CueGrid */
        public EditorCueGrid CueGrid
        {
            get
            {
                return editorCueGrid;
            }
        }

        /*  ------------------------------------------------------  MainWindow_KeyUp
        Handler for triggering key press event
        */
        private new void MainWindow_KeyUp(object sender, KeyEventArgs e)
        {
            KeyboardHandler.HandleKeyUp(e);
            // Key-up is passed on so the keyboard handler can track released keys, and every key
            // is marked handled.
            e.Handled = true;
        }


        /*  ------------------------------------------------------  MainWindow_KeyDown
        Handler for triggering key press event
        */
        private new void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            HandleKeyPress(e);
            // Every key is marked handled, whether or not it mapped to an action.
            e.Handled = true;
        }

        /*  ------------------------------------------------------  HandleKeyPress
        Entry point for key events, perform input validation. Processing delegated
        to CueLight equivalent of button click.
        */
        public void HandleKeyPress(KeyEventArgs e)
        {
            CQKey key = KeyboardHandler.HandleKeyPress(e);
            // Keys that the handler does not map are ignored.
            if (key == CQKey.NONE)
            {
                return;
            }

            if (key == CQKey.TIMER_START)
            {
                timerDisplay.Start();
                return;
            }

            if (key == CQKey.TIMER_RESET)
            {
                timerDisplay.Stop();
                // Reset follows Stop, so the display returns to its start while not running.
                timerDisplay.Reset();
                return;
            }

            // Standby mappings are checked before GO mappings, so a key mapped to both only clicks
            // standby.
            CueLight cueLight = operatorPanel.GetSbCueLight(key);
            if (cueLight != null)
            {
                cueLight.BtnStandby_Click();
                return;
            }

            cueLight = operatorPanel.GetGoCueLight(key);
            if (cueLight != null)
            {
                cueLight.BtnGo_Click();
                return;
            }

        }

        /*  ------------------------------------------------------  VideoProgress */
        public EditorVideoProgress VideoProgress
        {
            get
            {
                return videoProgress;
            }
        }
    }
}
