/*
 * Yes/no dialog: the caller supplies every text, then reads Confirm after the window closes to
 * learn which button was pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelraRo.Dialogs
{
    /// <summary>
    /// Interaction logic for CQConfirmDialog.xaml
    /// </summary>
    public partial class CQConfirmDialog : Window
    {
        /// <summary>
        /// Stays false unless Yes is clicked, so closing the window any other way counts as no.
        /// </summary>
        public bool Confirm { get; set; }

        public CQConfirmDialog(Window owner, string titleText, string headingText, string messageText, string yesButtonText, string noButtonText)
        {
            Owner = owner;
            InitializeComponent();

            this.MouseLeftButtonDown += Handle_MouseLeftButtonDown;
            TitleBar.BannerText = titleText;
            TitleBar.AboutButtonVisible = "hidden";
            TitleBar.HelpButtonVisible = "hidden";
            TxtHeading.Text = headingText;
            TxtMessage.Text = messageText; 

            BtnNo.Content = noButtonText;
            BtnYes.Content = yesButtonText;

            // Applies the Window-keyed style explicitly, because WPF looks up implicit styles by
            // the exact type and would not apply it to this subclass. FindResource throws if no
            // such resource exists.
            Style = (Style)FindResource(typeof(Window));
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Confirm = true;
            Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Confirm = false;
            Close();
        }

        private void Handle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Any left-button press on the window starts a drag, so the window can be moved by its
            // body.
            DragMove();

        }

    }
}
