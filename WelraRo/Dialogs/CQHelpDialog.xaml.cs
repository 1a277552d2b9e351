/*
 * Shows a caller-supplied FlowDocument as help text, with a title, in a window owned by the given
 * window. The document is restyled black on white first, and pressing the left mouse button
 * anywhere on the window drags it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Input;

namespace WelraRo.Dialogs
{
    public partial class CQHelpDialog : Window
    {
        private RichTextBox HelpTextBox = new RichTextBox();

        public CQHelpDialog(Window owningWindow, string titleText, FlowDocument helpDocument)
        {
            InitializeComponent();

            this.Owner = owningWindow;


            // These settings change the document object passed in, so the caller's reference keeps
            // them after the dialog closes.
            helpDocument.Background = (Brush)Brushes.White;
            helpDocument.Foreground = (Brush)Brushes.Black;
            helpDocument.IsEnabled = false;

            this.HelpScroller.Document = helpDocument;
            this.TxtTitle.Content = titleText;

            this.MouseLeftButtonDown += new MouseButtonEventHandler(Handle_MouseLeftButtonDown);        
        }

        void Handle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is down, which holds here because this
            // runs only on MouseLeftButtonDown.
            DragMove();
        }


        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
