/*
 * Error dialog with two buttons whose labels the caller supplies. After it closes, the caller
 * reads CloseOption to learn which button was pressed.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Dialogs
{
    /// <summary>
    /// Interaction logic for EditorCueingErrorDialog.xaml
    /// </summary>
    public partial class EditorCueingErrorDialog : Window
    {

        public static readonly int OPTION1 = 1;
        public static readonly int OPTION2 = 2;

        /// <summary>
        /// Stays 0 when the window is closed without either button, for example from the window
        /// frame; the buttons set OPTION1 (1) or OPTION2 (2).
        /// </summary>
        private int closeOption = 0;
        public EditorCueingErrorDialog(string errorType, string errorString, string button1Text, string button2Text)
        {
            InitializeComponent();
            this.errorType.Text = errorType;
            errorText.Text = errorString;
            button1.Content = button1Text;
            button2.Content = button2Text;
        }

        public int CloseOption {
            get { return this.closeOption; }
        }
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            closeOption = OPTION1;
            Close();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            closeOption = OPTION2;
            Close();
        }
    }
}
