/*
 * Hosts six seek buttons that step the video back or forward by one second, thirty seconds or five
 * minutes. Each button's clickAction is wired to a private handler that forwards to the matching
 * Controller method. The OperatorMode setter enables the buttons only while the editor is stopped
 * and turns them off during playback, recording and either paused mode.
 */
using WelraRo;
using System.Windows;
using System.Windows.Controls;

namespace CallQEditor
{
    /// <summary>
    /// Interaction logic for EditorVideoControls.xaml
    /// </summary>
    public partial class EditorVideoControls : UserControl
    {
       
        /// <summary>
        /// May be null; until it is set, every button click does nothing.
        /// </summary>
        public EditorController Controller { get; set; }

        public EditorVideoControls()
        {
            InitializeComponent();
            // Wired after InitializeComponent because that call is what creates the named buttons.
            Btn5mBack.clickAction = this.Handle5mBackClick;
            Btn30sBack.clickAction = this.Handle30sBackClick;
            Btn1sBack.clickAction = this.Handle1sBackClick;
            Btn1sForward.clickAction = this.Handle1sForwardClick;
            Btn30sForward.clickAction = this.Handle30sForwardClick;
            Btn5mForward.clickAction = this.Handle5mForwardClick;

        }

        /// <summary>
        /// Write-only: sets IsEnabled to the same value on all six buttons at once.
        /// </summary>
        public bool IsActive
        {
            set
            {
                if (value == true)
                {
                    Btn1sBack.IsEnabled =  true;
                    Btn30sBack.IsEnabled = true;
                    Btn5mBack.IsEnabled = true;
                    Btn1sForward.IsEnabled = true;
                    Btn30sForward.IsEnabled = true;
                    Btn5mForward.IsEnabled = true;
                }
                else
                {
                    Btn1sBack.IsEnabled = false;
                    Btn30sBack.IsEnabled = false;
                    Btn5mBack.IsEnabled = false;
                    Btn1sForward.IsEnabled = false;
                    Btn30sForward.IsEnabled = false;
                    Btn5mForward.IsEnabled = false;
                }
            }
        }

        public CQOperatorMode OperatorMode
        {
            set
            {
                // A mode not listed here leaves the buttons as they were.
                switch (value)
                {
                    case CQOperatorMode.PAUSED_PLAYBACK:
                        {
                            // The paused modes also disable seeking, so the position can be moved
                            // only from the stopped state.
                            IsActive = false;
                            break;
                        }

                    case CQOperatorMode.PAUSED_RECORD:
                        {
                            IsActive = false;
                            break;
                        }
                    case CQOperatorMode.PLAYBACK:
                        {
                            IsActive = false;
                            break;
                        }

                    case CQOperatorMode.RECORDING:
                        {
                            IsActive = false;
                            break;
                        }

                    // Stopped is the only mode that enables the seek buttons.
                    case CQOperatorMode.STOPPED:
                        {
                            IsActive = true;
                            break;
                        }

                }
            }
        }

      
        /// <summary>
        /// Each handler checks Controller first, so a click before it is assigned is ignored rather
        /// than throwing.
        /// </summary>
        private void Handle1sBackClick()
        {
            if (Controller != null)
            {
                Controller.Handle1sBack();
            }
        }


        private void Handle30sBackClick()
        {
            if (Controller != null)
            {
                Controller.Handle30sBack();
            }
        }

        private void Handle5mBackClick()
        {
            if (Controller != null)
            {
                Controller.Handle5mBack();
            }
        }

        private void Handle5mForwardClick()
        {
            if (Controller != null)
            {
                Controller.Handle5mForward();
            }
        }


        private void Handle30sForwardClick()
        {
            if (Controller != null)
            {
                Controller.Handle30sForward();
            }
        }

        /// <summary>
        /// The six handlers differ only in which Controller method they call.
        /// </summary>
        private void Handle1sForwardClick()
        {
            if (Controller != null)
            {
                Controller.Handle1sForward();
            }
        }
    }
}
