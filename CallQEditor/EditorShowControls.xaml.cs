using System.Windows.Controls;
using WelraRo;
using WelraRo.Components;
using System;

namespace CallQEditor
{
    /*************************************************EditorShowControls
         *
         * This holds the editor controls that apply when the editor opens a 
         * specific show object. Buttons include exit, undo, save, and config
         * 
         */
    public partial class EditorShowControls : UserControl
    {
        /*  ------------------------------------------------------  Controller */
        public EditorController Controller { get; set; }

        /*  ------------------------------------------------------  EditorControls Constructor 
        Wires the click actions of the show control buttons.
        */
        public EditorShowControls()
        {
            // InitializeComponent must run first, because the named buttons only exist after it
            // and are used straight away below.
            InitializeComponent();

            // Each button calls a handler on this control, and the handler passes the click on to
            // the controller.
            BtnExit.clickAction = this.HandleExitClick;
            BtnUndo.clickAction = this.HandleUndoClick;
            BtnSave.clickAction = this.HandleSaveClick;
            BtnConfig.clickAction = this.HandleConfigClick;
        }

        /*  ------------------------------------------------------  IsActive
        Boolean property to set general activity of editor control buttons.
        Used to deactivate buttons while dialogs have focus
        */
        public bool IsActive
        {
            // This is write-only, and all four buttons are always switched together, so no single
            // button can be left enabled on its own.
            set
            {
                BtnConfig.IsEnabled = value;
                BtnSave.IsEnabled = value;
                BtnExit.IsEnabled = value;
                BtnUndo.IsEnabled = value;
            }
        }

        //-------------------------------------------------- OperatorMode
        public CQOperatorMode OperatorMode
        {
            set
            {
                // Only STOPPED enables the buttons. Every other mode, including any mode added
                // later, goes to the default branch and disables them.
                switch (value)
                {
                    case CQOperatorMode.PAUSED_PLAYBACK:
                        IsActive = false;
                        return;
                    case CQOperatorMode.PLAYBACK:
                        IsActive = false;
                        return;
                    case CQOperatorMode.STOPPED:
                        IsActive = true;
                        return;
                    case CQOperatorMode.PAUSED_RECORD:
                        IsActive = false;
                        return;
                    default:
                        IsActive = false;
                        return;
                }
            }
        }

        /*  ------------------------------------------------------  HandleExitClick
        Event handler to respond to the BtnExit button being clicked.
        Calls the controller to return editor to SelectShow mode.
        */
        public void HandleExitClick()
        {
            // A click that arrives before Controller is assigned is ignored rather than throwing.
            // The undo, save and config handlers below follow the same rule.
            if (this.Controller == null)
            {
                return;
            }

            Controller.HandleExitClick();
        }

        /*  ------------------------------------------------------  HandleUndoClick */
        public void HandleUndoClick()
        {
            if (this.Controller == null)
            {
                return;
            }

            Controller.HandleUndoClick();
        }

        /*  ------------------------------------------------------  HandleSaveClick */
        public void HandleSaveClick()
        {
            if (this.Controller == null)
            {
                return;
            }

            Controller.HandleSaveClick();
        }

        /*  ------------------------------------------------------  HandleConfigClick */
        public void HandleConfigClick()
        {
            if (this.Controller == null)
            {
                return;
            }

            Controller.HandleConfigClick();
        }
    }
}
