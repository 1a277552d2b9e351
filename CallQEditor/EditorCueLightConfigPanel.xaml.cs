/*
 * Holds twelve cue light channel controls, each tagged with a two-digit channel number and linked
 * back to this panel, and converts their contents to and from a CQShowCueLightsConfig. Each
 * control reports added, renamed and deleted names here when its name box loses focus. The panel
 * checks for duplicates case-insensitively and asks ShowEventsConfig whether cues already use the
 * old name. It then shows a modal dialog and either accepts the change or tells the control to
 * revert. Accepted renames that carry existing cues are rewritten through ShowEventsConfig and set
 * CuesUpdated. ShowEventsConfig must be assigned before any delete or rename reaches the panel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using WelraRo.Operators;
using WelraRo.Components;
using WelraRo.Dialogs;
using WelraRo;

namespace CallQEditor
{
    /// <summary>
    /// Interaction logic for EditorCueLightConfigPanel.xaml
    /// </summary>
    public partial class EditorCueLightConfigPanel : UserControl
    {
        public EditorShowConfigWindow OwningWindow { get; set; }

        public CQShowEventsConfig ShowEventsConfig { get; set; }

        /// <summary>
        /// This is the number of channels. configControls index i holds channel i+1, and every loop
        /// below runs over indices 0 to 11.
        /// </summary>
        private const int CUE_LIGHT_COUNT = 12;

        /// <summary>
        /// Plays the sample voice when an operator is picked in a channel's combo box.
        /// </summary>
        private CueLightOperatorVoices OperatorVoices = new CueLightOperatorVoices();

        /// <summary>
        /// These dialog settings are built once and reused. The handlers overwrite HeadingText and
        /// MessageText before each dialog, so the text shown reflects the latest names.
        /// </summary>
        private readonly CQModalDialogConfig cueLightAddedDuplicateDialogConfig;
        private readonly CQModalDialogConfig cueLightRenamedCuesExistDialogConfig;
        private readonly CQModalDialogConfig cueLightRenamedDuplicateDialogConfig;
        private readonly CQModalDialogConfig cueLightDeletedDialogConfig;

        // to track whether any of the following references to thie panel have been executed already
        public bool CuesUpdated { get; set; }



        /// <summary>
        /// Channel controls in channel order, filled in the constructor, so index 0 is channel
        /// "01".
        /// </summary>
        private readonly EditorCueLightConfigControl[] configControls = new EditorCueLightConfigControl[CUE_LIGHT_COUNT];

        public EditorCueLightConfigPanel()
        {
            InitializeComponent();

            // These two-digit strings become the ChannelNumber inside each CueLightConfig that the
            // controls build.
            cueLightConfig01.ChannelNumber = "01";
            cueLightConfig02.ChannelNumber = "02";
            cueLightConfig03.ChannelNumber = "03";
            cueLightConfig04.ChannelNumber = "04";
            cueLightConfig05.ChannelNumber = "05";
            cueLightConfig06.ChannelNumber = "06";
            cueLightConfig07.ChannelNumber = "07";
            cueLightConfig08.ChannelNumber = "08";
            cueLightConfig09.ChannelNumber = "09";
            cueLightConfig10.ChannelNumber = "10";
            cueLightConfig11.ChannelNumber = "11";
            cueLightConfig12.ChannelNumber = "12";

            configControls[0] = cueLightConfig01;
            configControls[1] = cueLightConfig02;
            configControls[2] = cueLightConfig03;
            configControls[3] = cueLightConfig04;
            configControls[4] = cueLightConfig05;
            configControls[5] = cueLightConfig06;
            configControls[6] = cueLightConfig07;
            configControls[7] = cueLightConfig08;
            configControls[8] = cueLightConfig09;
            configControls[9] = cueLightConfig10;
            configControls[10] = cueLightConfig11;
            configControls[11] = cueLightConfig12;

            // Each control calls back into this panel for added, renamed and deleted names and for
            // voice playback, so this link must exist before the user can edit.
            configControls[0].ConfigPanel = this;
            configControls[1].ConfigPanel = this;
            configControls[2].ConfigPanel = this;
            configControls[3].ConfigPanel = this;
            configControls[4].ConfigPanel = this;
            configControls[5].ConfigPanel = this;
            configControls[6].ConfigPanel = this;
            configControls[7].ConfigPanel = this;
            configControls[8].ConfigPanel = this;
            configControls[9].ConfigPanel = this;
            configControls[10].ConfigPanel = this;
            configControls[11].ConfigPanel = this;

            CuesUpdated = false;

            // Only the rename dialog has two choices. HandleCueLightChanged renames the cues when
            // the dialog's CloseOption is true and otherwise reverts. The other three dialogs
            // offer only Cancel.
            cueLightRenamedCuesExistDialogConfig = new CQModalDialogConfig(OwningWindow, "Rename Cue Light", "Cues already defined", "", "Undo Cuelight Change", "Yes Rename Cues");
            cueLightDeletedDialogConfig = new CQModalDialogConfig(OwningWindow, "Delete Cue Light", "Cues already defined", "", "Cancel");
            cueLightAddedDuplicateDialogConfig = new CQModalDialogConfig(OwningWindow, "Add New Cue Light", "", "", "Cancel");
            cueLightRenamedDuplicateDialogConfig = new CQModalDialogConfig(OwningWindow, "Rename Cue Light", "", "", "Cancel");
        }

        public void PlayVoiceForOperator(string opName)
        {
            OperatorVoices.PlayVoiceForOperator(opName);
        }

        /// <summary>
        /// The getter builds a fresh show config from the channels whose trimmed name is not empty,
        /// leaving blank channels out. For example, names on channels 01 and 05 give two entries.
        /// </summary>
        public CQShowCueLightsConfig CueLightsConfig
        {
            get
            {
                CQShowCueLightsConfig showConfig = new CQShowCueLightsConfig();
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    // CueLightConfig creates a new object on every read, so the check and the add
                    // each build their own instance from the same control state.
                    if (configControls[i].CueLightConfig != null)
                    {
                        showConfig.AddCueLightConfig(configControls[i].CueLightConfig);
                    }
                }
                return showConfig;
            }
            set
            {
                // The setter clears every channel first, so channels absent from the incoming
                // config end up blank and switched off. It then places each config at the index
                // given by its CueLightNumber.
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    configControls[i].CueLightConfig = null;
                }
                foreach (CueLightConfig config in value.CueLightConfigs)
                {
                    configControls[config.CueLightNumber].CueLightConfig = config;
                }
            }
        }

        /// <summary>
        /// Counts channels with non-empty trimmed text, including names typed but not yet accepted
        /// by a focus change.
        /// </summary>
        public int DefinedCueLightsCount
        {
            get
            {
                int defined = 0;
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    if (!String.IsNullOrEmpty(configControls[i].EnteredText))
                    {
                        defined++;
                    }
                }
                return defined;
            }
        }

        /// <summary>
        /// Lists names longer than five characters, each preceded by a space. With "Stage",
        /// "FlyLeft" and "Desk" the result is " FlyLeft", because "Stage" has exactly five
        /// characters. When every name fits, the result is an empty string.
        /// </summary>
        public String TooLongCueLightNames
        {
            get
            {
                string allNames = "";
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    string name = configControls[i].EnteredText;
                    if (!String.IsNullOrEmpty(name) && name.Length > 5)
                    {
                        allNames += " " + name;
                    }
                }
                return allNames;
            }
        }

        /// <summary>
        /// Collects names that occur again on a later channel, comparing exactly, so case matters.
        /// With "Fly" on channels 01 and 04, only the channel 01 entry is listed, because the
        /// forward search from channel 04 finds nothing after it.
        /// </summary>
        public String NonUniqueCueLightNames
        {
            get
            {
                string allNames = "";
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    string name = configControls[i].EnteredText;
                    if (!String.IsNullOrEmpty(name) && !CheckUniqueCueLightName(name, i + 1))
                    {
                        allNames += " " + name;
                    }
                }
                return allNames;
            }
        }

        /// <summary>
        /// Returns false if any other channel's trimmed name equals the updated control's text when
        /// both are upper-cased, so "fly" clashes with "FLY". An empty entry never counts as a
        /// duplicate.
        /// </summary>
        private bool CheckNotDuplicateCueLightName(EditorCueLightConfigControl updatedControl)
        {
            string name = updatedControl.txtCueLightName.Text;
            if (name == null) { return true; }
            if (name.Equals("")) { return true; }
            for (int i = 0; i < CUE_LIGHT_COUNT; i++)
            {
                EditorCueLightConfigControl existingControl = configControls[i];
                // don't want to check against our own control
                if (updatedControl == existingControl)
                {
                    continue;
                }
                string existingName = existingControl.EnteredText;
                if (name.ToUpper().Equals(existingName.ToUpper()))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The search starts at ndx and only looks forward, so the caller passes the position just
        /// after the name's own channel.
        /// </summary>
        private bool CheckUniqueCueLightName(string cueLightName, int ndx)
        {
            for (; ndx < CUE_LIGHT_COUNT; ndx++)
            {
                string chkName = configControls[ndx].EnteredText;
                if (cueLightName.Equals(chkName))
                {
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Called when a blank channel gets a name. A unique name lights the channel. A duplicate
        /// shows a Cancel-only dialog, and RevertNameChange then empties the box because the
        /// control has no stored config yet.
        /// </summary>
        internal void HandleCueLightAdded(EditorCueLightConfigControl control, string cueLightName)
        {
            // check for duplicates
            if (CheckNotDuplicateCueLightName(control))
            {
                control.SetOn();
            }
            else
            {
                cueLightAddedDuplicateDialogConfig.HeadingText = "Duplicate Cue Light";
                cueLightAddedDuplicateDialogConfig.MessageText = "There is already a cue light named " + control.EnteredText;
                CQModalDialog dlg = new CQModalDialog(cueLightAddedDuplicateDialogConfig);
                dlg.ShowDialog();
                control.RevertNameChange();
            }
        }

        /// <summary>
        /// A deletion goes ahead silently unless ShowEventsConfig reports cues that need that
        /// operator. In that case a dialog is shown and the old name is restored, so a light that
        /// has cues cannot be removed here.
        /// </summary>
        internal void HandleCueLightDeleted(EditorCueLightConfigControl control, string cueLightName)
        {
            if (!ShowEventsConfig.IsOperatorRequired(cueLightName))
            {
                return;
            }

            CQModalDialog dlg = new CQModalDialog(cueLightDeletedDialogConfig);
            dlg.ShowDialog();
            control.RevertNameChange();
        }

        // this handles renaming of cue lights
        internal void HandleCueLightChanged(EditorCueLightConfigControl control, string oldName, string newName)
        {

            // check for duplicates
            if (!CheckNotDuplicateCueLightName(control))
            {
                // Handles a rename. The duplicate check runs before the cues check, so a clashing
                // new name is rejected without touching any cues.
                cueLightRenamedDuplicateDialogConfig.HeadingText = "Renaming cue light from " + oldName + " to " + newName;
                cueLightRenamedDuplicateDialogConfig.MessageText = "There is already a cue light named " + newName + ".";
                CQModalDialog dlg = new CQModalDialog(cueLightRenamedDuplicateDialogConfig);
                dlg.ShowDialog();
                control.RevertNameChange();
                return;
            }

            // When no cues use the old name, the rename needs no confirmation, and the control
            // then records the new name itself.
            if (!ShowEventsConfig.IsOperatorRequired(oldName))
            {
                return;
            }

            cueLightRenamedCuesExistDialogConfig.HeadingText = "Renaming cue light from " + oldName + " to " + newName;
            cueLightRenamedCuesExistDialogConfig.MessageText = "There are already cues defined for " + oldName 
                + ". Do you want to rename these all to " + newName;
            CQModalDialog dlgCues = new CQModalDialog(cueLightRenamedCuesExistDialogConfig);
            dlgCues.ShowDialog();
            // Accepting rewrites every cue for oldName to newName and sets CuesUpdated so the
            // owner can tell the events config changed. Declining puts the old name back.
            if (dlgCues.CloseOption)
            {
                ShowEventsConfig.RenameOperator(oldName, newName);
                CuesUpdated = true;
            }
            else
            {
                control.RevertNameChange();
            }
        }

        // returns the CueLightConfig control that has been set up to the specified operator name
        // looks up in config controls - hence has to be after the parent control for this panel (where initializeComponent called)
        public EditorCueLightConfigControl GetCueLightForOperatorName(string operatorName)
        {
            // Returns the first channel, in channel order, whose trimmed name exactly equals
            // operatorName, or null when none matches.
            for (int i = 0; i < CUE_LIGHT_COUNT; i++)
            {
                if (operatorName.Equals(configControls[i].EnteredText))
                {
                    return configControls[i];
                }
            }
            return null;
        }
    }
}
