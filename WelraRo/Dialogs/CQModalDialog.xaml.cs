/*
 * Provides a styled modal message box with a title, an optional heading, a message and up to three
 * buttons: yes, no and cancel. CQModalDialogConfig carries the texts, and any optional text left
 * null hides its element. Two shorter constructors build fixed layouts without a config. After
 * ShowDialog returns, callers read CloseOption to tell yes from anything else, and DialogCancelled
 * to tell cancel from no. Every constructor applies the application's Window style and makes the
 * window draggable by the left mouse button.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Input;

namespace WelraRo.Dialogs
{
    /// <summary>
    /// Interaction logic for CQModalDialog.xaml
    /// </summary>
    public partial class CQModalDialog : Window
    {
        /// <summary>
        /// Set only by the config constructor; the other two constructors leave it null.
        /// </summary>
        private CQModalDialogConfig config;

        /// <summary>
        /// True only when the Cancel button closed the dialog. Cancel and No both leave
        /// DialogResult false, so this is the only way to tell them apart.
        /// </summary>
        public bool DialogCancelled
        {
            get;
            set;
        }

        public CQModalDialog(CQModalDialogConfig config)
        {
            InitializeComponent();

            this.DialogCancelled = false; // the dialog has been cancelled if cancel button is clicked

            // This looks up the style keyed by the Window type. A derived window does not pick up
            // a style keyed by its base type, so the style is applied here. FindResource throws if
            // no such resource exists.
            this.Style = (Style)this.FindResource(typeof(Window));

            this.config = config;

            this.Owner = config.Owner;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(Handle_MouseLeftButtonDown);

            // The Show flags test for null only, so an empty string still shows its element, just
            // with no text.
            if (config.ShowTitleText)
                TxtTitle.Content = config.TitleText;
            else
                TxtTitle.Visibility = System.Windows.Visibility.Collapsed;

            if (config.ShowHeadingText)
            {
                TxtHeading.Text = config.HeadingText;
            }
            else
            {
                // The separator collapses together with the heading, so no divider is left with
                // nothing above it.
                TxtHeading.Visibility = System.Windows.Visibility.Collapsed;
                Separator2.Visibility = System.Windows.Visibility.Collapsed;
            }

            // cancel button
            if (config.ShowCancelButton)
            {
                // An omitted button is made Hidden, not Collapsed, so unlike the title and heading
                // it still takes up its layout space.
                this.CancelButton.Content = config.CancelButtonText;
                this.CancelButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
                this.CancelButton.Visibility = System.Windows.Visibility.Hidden;
            // no button
            if (config.ShowNoButton)
            {
                this.NoButton.Content = config.NoButtonText;
                this.NoButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
                this.NoButton.Visibility = System.Windows.Visibility.Hidden;

            // yes button
            YesButton.Content = config.YesButtonText;
            // The yes button is never hidden; its caption comes from YesButtonText, set just
            // above.
            TxtMessage.Text = config.MessageText;
        }

        /// <summary>
        /// Fixed layout with a title, a message and a yes button. It hides only the heading and the
        /// no button; the cancel button and Separator2 keep whatever visibility the XAML gives
        /// them.
        /// </summary>
        public CQModalDialog(Window owner, string titleText, string messageText, string yesButtonText)
        {
            InitializeComponent();

            this.DialogCancelled = false; // the dialog has been cancelled if cancel button is clicked

            this.Style = (Style)this.FindResource(typeof(Window));

            this.Owner = owner;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(Handle_MouseLeftButtonDown);

            TxtTitle.Content = titleText;
            TxtHeading.Visibility = System.Windows.Visibility.Collapsed;
            NoButton.Visibility = System.Windows.Visibility.Hidden;
            YesButton.Content = yesButtonText;
            TxtMessage.Text = messageText;
        }

        /// <summary>
        /// Message-only layout with an OK button. The title is not set.
        /// </summary>
        public CQModalDialog(Window owner, string messageText)
        {
            InitializeComponent();

            this.DialogCancelled = false; // the dialog has been cancelled if cancel button is clicked

            this.Style = (Style)this.FindResource(typeof(Window));

            this.Owner = owner;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(Handle_MouseLeftButtonDown);


            TxtHeading.Visibility = System.Windows.Visibility.Collapsed;
            NoButton.Visibility = System.Windows.Visibility.Hidden;
            YesButton.Content = "OK";
            TxtMessage.Text = messageText;
        }

        /// <summary>
        /// This is the only handler that sets DialogResult to true. Setting DialogResult requires
        /// the window to have been opened with ShowDialog.
        /// </summary>
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// DialogCancelled is set before closing so it is already true when ShowDialog returns to
        /// the caller.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogCancelled = true;
            DialogResult = false;
            Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// True only after Yes. A null DialogResult, as on a window not shown with ShowDialog,
        /// reads as false.
        /// </summary>
        public bool CloseOption
        {
            get
            {
                if (DialogResult.HasValue)
                    return DialogResult.Value;
                else
                    return false;
            }
        }

        void Handle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }


    }

    /// <summary>
    /// Holds the dialog's texts. Owner and the three button captions are fixed at construction;
    /// title, heading and message can be changed afterwards. A null optional text hides its
    /// element.
    /// </summary>
    public class CQModalDialogConfig
    {
        private Window owner; // required

        private string titleText; // required
        private string headingText; // optional
        private string messageText; // required

        private string noButtonText; // optional
        private string yesButtonText; // required
        private string cancelButtonText; // optional

        public Window Owner
        {
            get { return owner; }
        }
        public string TitleText
        {
            get { return titleText; }
            set { titleText = value; }
        }
        public string HeadingText
        {
            get { return headingText; }
            set { headingText = value; }
        }
        public string MessageText
        {
            get { return messageText; }
            set { messageText = value; }
        }
        public string NoButtonText
        {
            get { return noButtonText; }
        }
        public string YesButtonText
        {
            get { return yesButtonText; }
        }
        public string CancelButtonText
        {
            get { return cancelButtonText; }
        }

        /// <summary>
        /// These flags are computed on every read, so setting TitleText or HeadingText to null
        /// after construction hides that element in any dialog built from this config later.
        /// </summary>
        public bool ShowTitleText
        {
            get { return titleText != null; }
        }
        public bool ShowHeadingText
        {
            get { return headingText != null; }
        }
        public bool ShowNoButton
        {
            get { return noButtonText != null; }
        }
        public bool ShowCancelButton
        {
            get { return cancelButtonText != null; }
        }

        /// <summary>
        /// Full form. Pass null for heading, no or cancel text to leave that element out.
        /// </summary>
        public CQModalDialogConfig(Window owner, string titleText, string headingText, string messageText, string noButtonText, string yesButtonText, string cancelButtonText)
        {
            this.owner = owner;
            this.titleText = titleText;
            this.headingText = headingText;
            this.messageText = messageText;
            this.noButtonText = noButtonText;
            this.yesButtonText = yesButtonText;
            this.cancelButtonText = cancelButtonText;
        }

        /// <summary>
        /// Same as the full form with no cancel button.
        /// </summary>
        public CQModalDialogConfig(Window owner, string titleText, string headingText, string messageText, string noButtonText, string yesButtonText)
        {
            this.owner = owner;
            this.titleText = titleText;
            this.headingText = headingText;
            this.messageText = messageText;
            this.noButtonText = noButtonText;
            this.yesButtonText = yesButtonText;
            this.cancelButtonText = null;
        }

        /// <summary>
        /// Yes button only; no and cancel are both null.
        /// </summary>
        public CQModalDialogConfig(Window owner, string titleText, string headingText, string messageText, string yesButtonText)
        {
            this.owner = owner;
            this.titleText = titleText;
            this.headingText = headingText;
            this.messageText = messageText;
            this.noButtonText = null;
            this.yesButtonText = yesButtonText;
            this.cancelButtonText = null;
        }
    }
}
