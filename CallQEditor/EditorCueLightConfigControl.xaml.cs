using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using WelraRo.Operators;
using WelraRo.Components;
using WelraRo;

namespace CallQEditor
{
    /// <summary>
    /// Interaction logic for EditorCueLightConfigControl.xaml
    /// </summary>
    public partial class EditorCueLightConfigControl : UserControl
    {
        /// <summary>
        /// Assigned by the owning panel after construction; until then operator changes are
        /// ignored.
        /// </summary>
        private EditorCueLightConfigPanel configPanel;

        public EditorCueLightConfigPanel ConfigPanel { set { configPanel = value; } }
        public string ChannelNumber { get; set; }

        private bool initialisingConfig = false;


        public EditorCueLightConfigControl()
        {
            InitializeComponent();
            DataContext = this;

            comboOperator.ItemsSource = CueLightOperatorVoices.EditorSelectableOperatorNames;
        }

        public string EnteredText
        {
            // return trimmed string to avoid user accidentally entering name that looks unique but is not
            get
            {
                return txtCueLightName.Text.Trim();
            }
        }


        public void SetNonModifiable()
        {
        }

        private void ComboOperator_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection can change before the panel has attached itself, and there is then nowhere
            // to play the voice.
            if (configPanel == null)
            {
                return;
            }
            string opName = comboOperator.SelectedValue as string;

            if (opName == null) { return; }
            // True only while the CueLightConfig setter selects the stored operator, so loading a
            // config never plays a voice.
            if (initialisingConfig) { return; }

            configPanel.PlayVoiceForOperator(opName);
        }

        public void SetOn()
        {
            StandbyLight.Source = (ImageSource)Resources["redOn"];
            GoLight.Source = (ImageSource)Resources["greenOn"];
            comboOperator.IsEnabled = true;
        }

        public void SetOff()
        {
            StandbyLight.Source = (ImageSource)Resources["redOff"];
            GoLight.Source = (ImageSource)Resources["greenOff"];
            comboOperator.IsEnabled = false;
        }

        public CueLightConfig CueLightConfig
        {
            get
            {
                // A blank or spaces-only name means this channel has no cue light, so the panel
                // leaves it out of the show config.
                if (EnteredText == null) { return null; }
                if (EnteredText.Equals("")) { return null; }
                return new CueLightConfig(ChannelNumber, EnteredText, comboOperator.SelectedValue as string);
            }

            set
            {
                // Null switches the row off: lamps off, operator choice disabled and the name
                // emptied.
                if (value == null)
                {
                    // Cleared before the text so that a later lost focus sees an empty box with no
                    // config and does nothing.
                    cueLightConfig = null;
                    SetOff();
                    txtCueLightName.Clear();
                    return;
                }
                // record my cue light config (if we later change the name we can record the name in welraro
                cueLightConfig = value;
                // do this first to ensure on
                SetOn();
                // block responsing to selection change whilst initialising
                initialisingConfig = true;
                comboOperator.SelectedValue = cueLightConfig.OperatorName;
                // start listening for changes again
                initialisingConfig = false;
                // set after op name so we can see if our owner needs to create a SERVER_CUE_LIGHT
                // message (if there are pre-existing cues)
                txtCueLightName.Text = cueLightConfig.CueLightName;
            }
        }

        // just used to check if the control has actually changed since last time it lost focus
        private CueLightConfig cueLightConfig = null;

        /// <summary>
        /// Compares the box with the last accepted config to tell add, delete and rename apart. The
        /// panel may put the text back through RevertNameChange.
        /// </summary>
        private void HandleCueLightNameLostFocus(object sender, EventArgs args)
        {
            // do nothing if nothing changed (to avoid infinite loops as we set the initial name which changes the textbox
            // test if empty
            if (String.IsNullOrEmpty(txtCueLightName.Text) && cueLightConfig == null) { return; }
            // test if new
            if (cueLightConfig == null) { HandleCueLightNameAdded(); return; }
            // test if deleted
            if (String.IsNullOrEmpty(txtCueLightName.Text)) { HandleCueLightNameDeleted(); return; }
            // still here - test if changed - if changed then update cue light in WelraRo
            if (txtCueLightName.Text.Equals(cueLightConfig.CueLightName)) { return; }
            HandleCueLightNameUpdated();
        }

        private void HandleCueLightNameAdded()
        {
            // A name of only spaces is not reported as an addition.
            if (String.IsNullOrEmpty(EnteredText)) { return; }
            configPanel.HandleCueLightAdded(this, txtCueLightName.Text);
        }

        /// <summary>
        /// Restores the last accepted name, or an empty box if this row had none.
        /// </summary>
        public void RevertNameChange()
        {
            if (cueLightConfig == null)
            {
                txtCueLightName.Text = "";
            }
            else
            {
                txtCueLightName.Text = cueLightConfig.CueLightName;
            }
        }

        private void HandleCueLightNameDeleted()
        {
            // Passes the stored name, because the box is already empty by now.
            configPanel.HandleCueLightDeleted(this, cueLightConfig.CueLightName);
        }

        /// <summary>
        /// Reached only when the text differs from the stored name. The panel may revert it before
        /// the stored config is rebuilt below.
        /// </summary>
        private void HandleCueLightNameUpdated()
        {
            configPanel.HandleCueLightChanged(this, cueLightConfig.CueLightName, txtCueLightName.Text);
            // a reverted rename puts the old name back; an accepted one is now the name to compare with
            cueLightConfig = new CueLightConfig(ChannelNumber, txtCueLightName.Text, cueLightConfig.OperatorName);
        }
    }
}
