/*
 * A modal-style window where the user picks save or open, and a standard or display version, via
 * buttons and a radio choice. The choice is reported as one of the integer constants through
 * Result, which the caller reads after the window closes.
 */
namespace MelbeNix
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TrainerPromptCopySelectDialog.xaml
    /// </summary>
    public partial class TrainerPromptCopySelectDialog : Window
    {
        public const int DIALOG_CANCELLED = 0;
        public const int SAVE_STANDARD = 1;
        public const int OPEN_STANDARD = 2;
        public const int SAVE_DISPLAY = 3;
        public const int OPEN_DISPLAY = 4;

        /// <summary>
        /// Only the three button handlers change Result, so closing the window any other way leaves
        /// it at DIALOG_CANCELLED.
        /// </summary>
        public int Result = DIALOG_CANCELLED;
        
        public TrainerPromptCopySelectDialog()
        {
            InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            this.Result = DIALOG_CANCELLED;
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            // A checked display radio gives OPEN_DISPLAY (4); otherwise OPEN_STANDARD (2).
            this.Result = this.radioDisplayVersion.IsChecked.Value ? OPEN_DISPLAY : OPEN_STANDARD;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            this.Result = this.radioDisplayVersion.IsChecked.Value ? SAVE_DISPLAY : SAVE_STANDARD;
        }
    }
}
