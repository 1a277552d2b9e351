/*
 * An editor row for one cue light: a name box and an operator combo filled from
 * CueOperators.OperatorNames. Reading CueLightConfig builds a new config from ChannelNumber, the
 * typed name and the selected operator, and gives null when the name is empty. Writing it fills
 * the two fields.
 */
using System.Windows;
using System.Windows.Controls;
using WelraRo.Operators;

namespace WelraRo.Components
{
    /// <summary>
    /// Interaction logic for CueLightConfigControl.xaml
    /// </summary>
    public partial class CueLightConfigControl : UserControl
    {
        /// <summary>
        /// Holds the last value passed to the setter. The getter ignores it and reads the UI fields
        /// instead.
        /// </summary>
        private CueLightConfig cueLightConfig;

        public string ChannelNumber { get; set; }

        /// <summary>
        /// Locks only the name box. The operator combo stays editable.
        /// </summary>
        public void SetNonModifiable()
        {
            txtCueLightName.IsEnabled = false;
        }


        public CueLightConfigControl()
        {
            InitializeComponent();
            DataContext = this;

            comboOperator.ItemsSource = CueOperators.OperatorNames;
        }

        public CueLightConfig CueLightConfig
        {
            get
            {
                // A null or empty name marks the channel as unused, so the panel leaves it out.
                if (txtCueLightName.Text == null)
                {
                    return null;
                }

                if (txtCueLightName.Text.Equals(""))
                {
                    return null;
                }

                // With no selection, or a non-string value, `as string` yields null, so the config
                // gets a null operator name.
                return new CueLightConfig(ChannelNumber, txtCueLightName.Text, comboOperator.SelectedValue as string);
            }
            set
            {
                cueLightConfig = value;
                // The value must not be null, because it is dereferenced at once.
                this.txtCueLightName.Text = cueLightConfig.CueLightName;
                this.comboOperator.SelectedValue = cueLightConfig.OperatorName;

            }
        }


    }
}
