/*
 * Dialog for editing one video URL: the caller loads the text box with SetVideoURL, shows the
 * window, then reads CloseOption and GetVideoURL after it closes. OK closes the window only when
 * the text is an absolute http or https URI, and otherwise shows an error and stays open.
 */
using System;
using System.Windows;

namespace CallQEditor
{
    /// <summary>
    /// Interaction logic for EditorEditVideoURLWindow.xaml
    /// </summary>
    public partial class EditorEditVideoURLWindow : Window
    {
        public static readonly int CLOSE_OK = 1;
        public static readonly int CLOSE_CANCEL = 2;
        /// <summary>
        /// Stays 0 if the window closes without either button being used.
        /// </summary>
        public int CloseOption { get; private set; }

        public EditorEditVideoURLWindow()
        {
            InitializeComponent();
        }

        public void SetVideoURL(String videoURL)
        {
            txtVideoURL.Text = videoURL;
        }

        public String GetVideoURL()
        {
            return txtVideoURL.Text;
        }

        private bool Validate()
        {

            if (!(Uri.TryCreate(txtVideoURL.Text, UriKind.Absolute, out var uriResult)
                && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps)))
            {
                LblErrorMessage.Content = "Invalid URL - Please re-enter";
                return false;
            }
            else
            {
                // Clears a message left by an earlier failed attempt.
                LblErrorMessage.Content = "";
            }

            return true;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (!Validate())
            {
                return;
            }

            CloseOption = CLOSE_OK;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CloseOption = CLOSE_CANCEL;
            Close();
        }
    }
}
