/*
 * Lets the user enter a new stage manager name. ShowDialog(currentName) resets the result and the
 * fields before showing the window. OK accepts only non-blank text and sets CloseOption, while
 * Cancel and the window's close button just hide the window.
 */
using System.ComponentModel;
using System.Windows;

namespace MelbeNix
{
    /// <summary>
    /// Changes the stage manager's name. The menu makes it once and reuses it, so it hides instead of closing.
    /// </summary>
    public partial class TrainerDsmNameChangeDialog : Window
    {
        public bool CloseOption { get; private set; }
        public string UpdatedDsmName { get; private set; }

        public TrainerDsmNameChangeDialog()
        {
            InitializeComponent();
            Closing += OnWindowClosing;
        }

        public bool? ShowDialog(string currentName)
        {
            // Reset on every opening, so a cancel after an earlier OK does not report success.
            CloseOption = false;
            TxtDsmName.Text = currentName;
            LblErrorMessage.Content = "";
            TxtDsmName.Focus();
            return ShowDialog();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // A name made only of spaces is refused. The accepted name keeps its original spacing,
            // because only the check trims it.
            if (TxtDsmName.Text.Trim().Equals(""))
            {
                LblErrorMessage.Content = "Please enter your name";
                return;
            }
            UpdatedDsmName = TxtDsmName.Text;
            CloseOption = true;
            Hide();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Cancelling the close keeps the window for reuse; hiding it still ends the modal
            // ShowDialog call.
            e.Cancel = true;
            Hide();
        }
    }
}
