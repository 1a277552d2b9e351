/*
 * Edits one show event through clones of the event and of its sequence start event, and the caller
 * reads the results after the window is hidden. The caller builds the dialog with the show and
 * then calls AddEvent or EditEvent with a row index, which fills the thumbnail selector,
 * parameters panel, cue display and operator panel. Cue light clicks arrive through the
 * CQCueLightEventHandler methods. These add or remove GO cues on the working event and standbys on
 * the working sequence start, setting Tainted. OK validates the cues, copies the window back into
 * the working event and sets CLOSE_OK, then the caller reads the Updated properties.
 */
using System.Windows;
using System.Windows.Input;
using WelraRo;
using WelraRo.Cues;
using WelraRo.Components;
using WelraRo.Handlers;
using WelraRo.Dialogs;
using System.Collections.Generic;

namespace CallQEditor
{
    /*--- ========================================================================================== ---
    *	EditorEventEditDialog
    * --- ========================================================================================== ---*/
    /// <summary>
    /// Interaction logic for EventEditDialog.xaml
    /// </summary>
    public partial class EditorEventEditDialog : Window, CQCueLightEventHandler
    {
        // response constants
        public static readonly int CLOSE_OK = 1;
        /// <summary>
        /// closeOption starts at 0 and only the OK and Cancel handlers set it, so a hidden, reused
        /// dialog keeps its last value until one of them runs again.
        /// </summary>
        public static readonly int CLOSE_CANCEL = 2;

        // display modes
        public static readonly int ADD_EVENT = 1;
        public static readonly int EDIT_EVENT = 2;

        // dialog configurations
        private CQModalDialogConfig ConfirmNewStandbyDialogConfig;
        /// <summary>
        /// Both are built once in ConfigureDialogs from the constructor, and every confirmation
        /// creates a fresh CQModalDialog from them.
        /// </summary>
        private CQModalDialogConfig CannotDeleteStandbyDialogConfig;

        // show
        private readonly CQShow CurrentShow;

        // event being edited
        private CQEvent OriginalEvent;
        /// <summary>
        /// OriginalSequenceStart is the edited event's sequenceStartEvent. The handlers only change
        /// the working copies, while the originals feed the IsStandbyInUse checks.
        /// </summary>
        private CQEvent OriginalSequenceStart;
        private CQEvent WorkingCopyEvent;
        private CQEvent WorkingCopySequenceStart;
        /// <summary>
        /// This is the index of the edited event in CurrentShow.Events, and it is passed to
        /// IsStandbyInUse together with the light and the sequence start.
        /// </summary>
        private int UpdateEventRowNo;

        /* -------------------------------------------------- StandbysUpdated */
        public bool StandbysUpdated
        {
            get
            {
                // Until EditEvent has loaded an event that has a sequence start, there is no
                // working copy, and nothing is reported as changed.
                if (WorkingCopySequenceStart == null)
                {
                    return false;
                }
                // UpdateCues and the standby handlers set Tainted whenever they add or remove a
                // standby.
                return WorkingCopySequenceStart.Tainted;
            }
        }

        /* -------------------------------------------------- UpdatedEvent */
        public CQEvent UpdatedEvent
        {
            get
            {
                // This is null until EditEvent loads an event.
                return WorkingCopyEvent;
            }
        }

        /* -------------------------------------------------- UpdatedStandbys */
        public CQEvent UpdatedSequenceStart
        {
            get
            {
                return WorkingCopySequenceStart;
            }
        }

        /* -------------------------------------------------- CloseOption */
        public int CloseOption
        {
            get { return closeOption; }
        }
        private int closeOption;

        /*  ------------------------------------------------------  Constructor */
        public EditorEventEditDialog(CQShow show)
        {
            CurrentShow = show;
            // InitializeComponent must run first so that operatorPanel and ThumbnailSelector exist
            // before they are configured.
            InitializeComponent();
            ConfigureDialogs();
            MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;
            operatorPanel.Configure(CurrentShow.CueLightsConfig);
            // Registering this dialog makes cue light clicks call HandleGo and HandleStandby
            // below.
            operatorPanel.SetCueLightEventHandler(this);
            ThumbnailSelector.VideoFileName = CurrentShow.PathToVideoFile;
        }

        /*  ------------------------------------------------------  AddEvent */
        public void AddEvent(int rowNo)
        {
            // Adding reuses the edit path, so the new event must already sit in CurrentShow.Events
            // at rowNo or nothing is loaded.
            TxtTitle.Content = "Add New Event";
            EditEvent(rowNo);
        }

        /*  ------------------------------------------------------  EditEvent */
        public void EditEvent(int rowNo)
        {
            // An out-of-range row returns without loading anything and leaves the previous fields
            // as they were. Negative indexes are not checked here.
            if (rowNo >= CurrentShow.Events.Count) return;

            OriginalEvent = CurrentShow.Events[rowNo];
            if (OriginalEvent.EventType == CQEventType.STOP)
            {
                EditStopEvent(rowNo);
            }

            // event must have an associated sequence start or it is invalid
            OriginalSequenceStart = OriginalEvent.sequenceStartEvent;
            if (OriginalSequenceStart == null) return;

            // Edits go to the clones, so the originals stay available for the in-use checks and
            // Cancel can simply hide the window.
            WorkingCopyEvent = OriginalEvent.Clone();
            WorkingCopySequenceStart = OriginalSequenceStart.Clone();

            // This limits the selectable time to the range the show reports for this row. The
            // messages below are shown at either end.
            ThumbnailSelector.SetBounds(CurrentShow.GetMinimumEventTime(rowNo), CurrentShow.GetMaximumEventTime(rowNo));
            ThumbnailSelector.LowThresholdMessage = "Cannot go before the previous cue";
            ThumbnailSelector.HighThresholdMessage = "Cannot go beyond the next cue";

            ThumbnailSelector.VideoTime = OriginalEvent.ScheduledTime;
            // rowNo == UpdateEventRowNo == index in show.Events
            UpdateEventRowNo = rowNo;

            // The working copies and UpdateEventRowNo must already be set, because the window fill
            // and the later handlers read them.
            SetWindowFromEvent();

        }

        /*  ------------------------------------------------------  EditStopEvent
        Edit the custom edit stop event
        */
        private void EditStopEvent(int rowNo)
        {
        }

        /*  ------------------------------------------------------  MainWindow_MouseLeftButtonDown
        Handler for initating window motion due to mouse dragging.
        Routed event will propagate up the hierarchy until it is
        handled by an enclosing panel. In this case, it will propagate
        up to the main window.
        */
        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left button stays down. It is only valid during
            // a left-button press, which this handler supplies.
            DragMove();
        }

        /*  ------------------------------------------------------  GetError
        return error message if Save produced an error
        */
        private string GetError()
        {
            // A cue whose CueNumber and CuePointNumber are both 0 is rejected. For example, cues
            // 0/0 and 3/0 fail because of the first, while 0/2 passes. An empty cue list returns
            // null.
            foreach (CQCue cue in cueEventDisplay.getCues())
            {
                if (cue.CueNumber == 0 && cue.CuePointNumber == 0)
                {
                    return "Invalid Cue Number";
                }
            }
            return null;
        }

        /*  ------------------------------------------------------  SetEventFromWindow */
        private void SetEventFromWindow()
        {
            if (WorkingCopyEvent == null) return;
            // The time comes from ThumbnailSelector, which keeps it within the bounds set in
            // EditEvent.
            WorkingCopyEvent.ScheduledTime = ThumbnailSelector.VideoTime;
            ParamsPanel.SetEventFromWindow(WorkingCopyEvent);
            // UpdateCues runs last, so it checks the EventType of the working event after
            // ParamsPanel has written its values.
            UpdateCues();
        }

        /*  ------------------------------------------------------  UpdateCues */
        private void UpdateCues()
        {
            // Only START and CUE events get their operator cues and standbys rebuilt here; other
            // types keep theirs unchanged.
            if (WorkingCopyEvent.EventType != CQEventType.START &&
                WorkingCopyEvent.EventType != CQEventType.CUE)
            {
                return;
            }

            // remove existing operator cues
            WorkingCopyEvent.OperatorCues.Clear();

            // The list is rebuilt from the cue display, which GO clicks keep up to date.
            foreach (CQCue cue in cueEventDisplay.getCues())
            {
                WorkingCopyEvent.AddOperatorCue(cue);
            }

            // Add standbys to associated sequence start event
            CQEvent seqStartEvent = WorkingCopySequenceStart;
            // Every operator with a cue gets a standby on the sequence start, and only missing
            // ones are added. For example, cues for A and B with only A on standby adds B and sets
            // Tainted.
            foreach (CQCue cue in cueEventDisplay.getCues())
            {
                if (!seqStartEvent.isStandbyForOperator(cue.OperatorName))
                {
                    seqStartEvent.AddStandbyForOperator(cue.OperatorName);
                    seqStartEvent.Tainted = true;
                }
            }
        }

        /*  ------------------------------------------------------  SetWindowFromEvent */
        private void SetWindowFromEvent()
        {
            if (WorkingCopyEvent == null) return;
            ParamsPanel.SetWindowFromEvent(WorkingCopyEvent);

            // The standby lights are taken from WorkingCopyEvent.sequenceStartEvent rather than
            // from WorkingCopySequenceStart.
            cueEventDisplay.setCueEvent(WorkingCopyEvent);
            operatorPanel.SetStandbys(WorkingCopyEvent.sequenceStartEvent);
            operatorPanel.SetSteadyGos(WorkingCopyEvent);
        }

        /* -------------------------------------------------- OKButton_Click */
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            CQLogger.Debug("OK Click");
            // On a validation error the message is shown and the window stays open with nothing
            // copied back.
            string err = GetError();
            if (err != null)
            {
                errorMessage.Content = err;
                return;
            }
            SetEventFromWindow();
            closeOption = CLOSE_OK;
            // Window_Closing turns this close into a hide, so the caller can still read the
            // results.
            this.Close();
        }

        /* -------------------------------------------------- CancelButton_Click */
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            closeOption = CLOSE_CANCEL;
            this.Close();
        }

        // called by parameters panel
        public int TimeValue
        {
            get { return 0; } // unused
        }

        public List<CQCue> GetCues()
        {
            return cueEventDisplay.getCues();
        }
        /* -------------------------------------------------- CQCueLightEventHandler routines */
        void CQCueLightEventHandler.HandleGo(CueLight cueLight)
        {
            // Lights with no configured operator ignore clicks.
            if (!cueLight.IsConfigured) return;

            // GO toggles: a light already in GO state is turned off, and any other state turns it
            // on.
            if (cueLight.goState == CueLightState.GO)
            {
                HandleGoOff(cueLight);
            }
            else
            {
                HandleGoOn(cueLight);
            }
        }

        private void HandleGoOff(CueLight cueLight)
        {
            // Policy - GO turned off; Shallow standby can also be turned off, but a deep standby
            // remembered from before cannot be deleted
            cueLight.SetGreenOff();
            // The cue is removed from both the working event and the display to keep them in step,
            // since OK rebuilds the cues from the display.
            WorkingCopyEvent.RemoveCueForOperator(cueLight.CueLightName);
            cueEventDisplay.removeCue(cueLight.CueLightName);

            // The standby stays while IsStandbyInUse reports it as in use. Otherwise the red
            // light, the standby and the Tainted flag are updated too.
            if (!CurrentShow.IsStandbyInUse(cueLight, OriginalEvent.sequenceStartEvent, UpdateEventRowNo))
            {
                cueLight.SetRedOff();
                WorkingCopySequenceStart.RemoveStandbyForOperator(cueLight.CueLightName);
                WorkingCopySequenceStart.Tainted = true;
            }
        }

        private void HandleGoOn(CueLight cueLight)
        {
            // Policy - standby will be automatically set to ready if not already, with confirmation.
            if (!cueLight.IsReady())
            {
                // A light that is not ready needs confirmation first, and declining aborts the
                // whole GO, so no cue is added.
                CQModalDialog dialog = new CQModalDialog(ConfirmNewStandbyDialogConfig);
                dialog.ShowDialog();
                if (!dialog.CloseOption) return;

                cueLight.SetRedOn();
                CQStandby newStandby = new CQStandby(cueLight.CueLightName);
                WorkingCopySequenceStart.Standbys.Add(newStandby);
                WorkingCopySequenceStart.Tainted = true;
            }

            cueLight.SetSteadyGo();
            // This cue is created with fixed arguments, while the display adds its own entry by
            // name. On OK, UpdateCues replaces OperatorCues with the display's cues.
            CQCue cue = new CQCue(cueLight.CueLightName, 1, 5);
            cueEventDisplay.addCue(cueLight.CueLightName);
            WorkingCopyEvent.OperatorCues.Add(cue);
        }

        void CQCueLightEventHandler.HandleStandby(CueLight cueLight)
        {
            if (!cueLight.IsConfigured) return;

            // A light that is fully off gets a standby, and any other state goes to HandleSbOff.
            if (cueLight.IsOff())
            {
                HandleSbOn(cueLight);
            }
            else
            {
                HandleSbOff(cueLight);
            }
        }

        private void HandleSbOn(CueLight cueLight)
        {
            // Every new standby asks for confirmation first. Declining leaves the light and the
            // data unchanged.
            CQModalDialog dialog = new CQModalDialog(ConfirmNewStandbyDialogConfig);
            dialog.ShowDialog();
            if (!dialog.CloseOption) return;

            // Policy - SB will go red to blue
            cueLight.SetReady();
            WorkingCopySequenceStart.AddStandbyForOperator(cueLight.CueLightName);
            WorkingCopySequenceStart.Tainted = true;

            // If GO switch is on, SB will handle itself. 
            // Otherwise, set it to blue here.
            if (!cueLight.IsReady())
            {
                cueLight.SetRedOn();
            }
        }

        private void HandleSbOff(CueLight cueLight)
        {
            // Policy - Cannot handle SB off if GO is on
            if (cueLight.IsGreenOn())
            {
                // A standby under an active GO stays. Turning the GO off first may remove the
                // standby as well.
                return;
            }

            // Policy - Cannot handle SB off if it is required by another cue
            if (CurrentShow.IsStandbyInUse(cueLight, OriginalSequenceStart, UpdateEventRowNo))
            {
                // Standbys that other cues rely on are kept, and a dialog tells the user why.
                CQModalDialog dialog = new CQModalDialog(CannotDeleteStandbyDialogConfig);
                dialog.ShowDialog();
                return;
            }

            cueLight.SetOff();
            WorkingCopySequenceStart.RemoveStandbyForOperator(cueLight.CueLightName);
            WorkingCopySequenceStart.Tainted = true;
        }

        void CQCueLightEventHandler.HandleNotifyStandby(CueLight cueLight)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding the window keeps the instance alive, so its owner
            // can read the results and show it again.
            e.Cancel = true;
            Visibility = Visibility.Hidden;
        }

        /*  ------------------------------------------------------  ConfigureDialogs */
        private void ConfigureDialogs()
        {
            // The handlers treat a true dialog.CloseOption from ConfirmNewStandbyDialogConfig as
            // consent to add the standby. The cannot-delete dialog only informs the user.
            CannotDeleteStandbyDialogConfig = new CQModalDialogConfig(this, "Delete Standby",
                "Cannot delete this standby", "This standby is required for other cues in this sequence", null, "Continue");
            ConfirmNewStandbyDialogConfig = new CQModalDialogConfig(this, "Add New Standby",
                null, "Do you want to add a new standby to this sequence", "Cancel", "OK");

        }

        private void CueEventDisplay_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void ParamsPanel_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
