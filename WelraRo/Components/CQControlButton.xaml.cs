/*
 * A labelled text button that sends clicks to a single delegate supplied by the caller, and keeps
 * an on/off flag that SetOn, SetOff and Toggle change.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Components
{
    /// <summary>
    /// Interaction logic for CQControlButton.xaml
    /// </summary>
    public partial class CQControlButton : UserControl
    {
        public delegate void ClickAction();
        /// <summary>
        /// Holds one handler only: assigning it replaces any earlier one, and while it is null
        /// clicks do nothing.
        /// </summary>
        public ClickAction clickAction;

        public string LabelText { get; set; }
        /// <summary>
        /// Reads and writes the inner button's content directly, and the getter yields null when
        /// that content is not a string.
        /// </summary>
        public string ButtonText { get { return TextButton.Content as string; } set { TextButton.Content = value; } }
        public string ButtonFontSize { get; set; }
        public string OnColour { get; set; }

        bool IsOn = false;

        public CQControlButton()
        {
            InitializeComponent();
            DataContext = this;
        }

        public void SetOn()
        {
            IsOn = true;
        }

        public void Toggle()
        {
            if (IsOn)
            {
                SetOff();
            } else
            {
                SetOn();
            }
        }

        public void SetOff()
        {
            IsOn = false;
        }

        private void Button_Clicked(object sender, RoutedEventArgs e)
        {
            {
                if (clickAction != null)
                {
                    clickAction();
                }
            }
        }
    }
}
