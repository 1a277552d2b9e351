/*
 * Transport bar of record, play, pause and stop image buttons for the editor. The constructor
 * points each button's click delegate at a handler that forwards to EditorController. The
 * controller drives the buttons back through the write-only OperatorMode property, which sets both
 * which lamps are lit and which buttons can be pressed. Clicks that arrive before Controller is
 * assigned are dropped.
 */
using System.Windows;
using System.Windows.Controls;

using WelraRo;
using WelraRo.Components;
using WelraRo.Operators;

namespace CallQEditor
{
    /// <summary>
    /// Interaction logic for EditorControls.xaml
    /// </summary>
    public partial class EditorControls : UserControl
    {
        /// <summary>
        /// This is assigned after construction, and until then the button handlers do nothing.
        /// </summary>
        public EditorController Controller { get; set; }

        public EditorControls()
        {
            InitializeComponent();

            // Each image button's clickAction delegate is pointed at the matching handler below.
            RecordButton.clickAction = new CQControlImageButton.ClickAction(HandleRecordClick);
            PlayButton.clickAction = new CQControlImageButton.ClickAction(HandlePlayClick);
            PauseButton.clickAction = new CQControlImageButton.ClickAction(HandlePauseClick);
            StopButton.clickAction = new CQControlImageButton.ClickAction(HandleStopClick);

            // Only record and play are switched off here; pause and stop keep their initial state
            // until OperatorMode is first set.
            RecordButton.SetOff();
            PlayButton.SetOff();
        }



        /// <summary>
        /// Maps a mode to lamp states and enabled buttons. While recording or playing, only pause
        /// and stop can be pressed. When paused, pause and the lit mode button (record or play)
        /// stay enabled but stop does not. When stopped, only record and play are enabled. An
        /// unlisted mode leaves every button unchanged.
        /// </summary>
        public CQOperatorMode OperatorMode
        {
            set
            {
                switch (value)
                {
                    case CQOperatorMode.RECORDING:
                        RecordButton.SetOn();
                        PlayButton.SetOff();
                        PauseButton.SetOff();
                        StopButton.SetOff();
                        // The running mode's own button is disabled so a second press cannot be
                        // sent while it runs.
                        RecordButton.IsEnabled = false;
                        PlayButton.IsEnabled = false;
                        PauseButton.IsEnabled = true;
                        StopButton.IsEnabled = true;
                        break;
                    case CQOperatorMode.PLAYBACK:
                        RecordButton.SetOff();
                        PlayButton.SetOn();
                        PauseButton.SetOff();
                        StopButton.SetOff();
                        RecordButton.IsEnabled = false;
                        PlayButton.IsEnabled = false;
                        PauseButton.IsEnabled = true;
                        StopButton.IsEnabled = true;
                        break;
                    // Play and pause are both lit, so the paused state still shows that playback
                    // was the active mode.
                    case CQOperatorMode.PAUSED_PLAYBACK:
                        RecordButton.SetOff();
                        PlayButton.SetOn();
                        PauseButton.SetOn();
                        StopButton.SetOff();
                        RecordButton.IsEnabled = false;
                        PlayButton.IsEnabled = true;
                        PauseButton.IsEnabled = true;
                        StopButton.IsEnabled = false;
                        break;
                    case CQOperatorMode.PAUSED_RECORD:
                        RecordButton.SetOn();
                        PlayButton.SetOff();
                        PauseButton.SetOn();
                        StopButton.SetOff();
                        RecordButton.IsEnabled = true;
                        PlayButton.IsEnabled = false;
                        PauseButton.IsEnabled = true;
                        StopButton.IsEnabled = false;
                        break;
                    case CQOperatorMode.STOPPED:
                        RecordButton.SetOff();
                        PlayButton.SetOff();
                        PauseButton.SetOff();
                        StopButton.SetOff();
                        RecordButton.IsEnabled = true;
                        PlayButton.IsEnabled = true;
                        PauseButton.IsEnabled = false;
                        StopButton.IsEnabled = false;
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Forwards to the controller, and is ignored while Controller is null, as are the three
        /// handlers below.
        /// </summary>
        public void HandleRecordClick()
        {
            if (Controller == null) { return; }
            Controller.HandleRecordClick();
        }

        private void HandlePlayClick()
        {
            if (Controller == null) { return; }
            Controller.HandlePlayClick();
        }

        private void HandlePauseClick()
        {
            if (Controller == null) { return; }
            Controller.HandlePauseClick();
        }

        private void HandleStopClick()
        {
            if (Controller == null) { return; }
            Controller.HandleStopClick();
        }
    }
}
