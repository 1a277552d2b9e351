/*
 * A message window: setText fills its text, and the OK button hides and then closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Dialogs
{
    /// <summary>
    /// Interaction logic for CQMessageBox.xaml
    /// </summary>
    public partial class CQMessageBox : Window
    {
        public CQMessageBox()
        {
            InitializeComponent();
            // Applies the style resource keyed by the Window type; FindResource throws if it is
            // not found.
            this.Style = (Style)this.FindResource(typeof(Window));
        }

        public void setText(String text)
        {
            messageText.Text = text;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            Close();
        }
    }
}
