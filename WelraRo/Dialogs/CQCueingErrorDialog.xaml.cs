/*
 * Shows an error message and a restart hint in two text blocks. OK only closes the window and
 * returns no choice to the caller.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Dialogs
{
    /// <summary>
    /// Interaction logic for CQCueingErrorDialog.xaml
    /// </summary>
    public partial class CQCueingErrorDialog : Window
    {
        public CQCueingErrorDialog(string errorString, string restartString)
        {
            InitializeComponent();
            errorText.Text = errorString;
            restartText.Text = restartString;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
