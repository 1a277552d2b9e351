/*
 * Runs the two-step activation dialog. The user first enters an activation code, which is checked
 * locally for length and allowed characters and then queried through CQActivator. The query result
 * opens either the first-activation form (password and email, each entered twice) or the
 * subsequent-activation form (password only), and sets the FirstActivation flag that decides which
 * validation path the Activate button takes. Both paths pass the code and credentials to
 * CQActivator.Activate. On success the inputs are locked and Run, which launches with the stored
 * ActivationState, appears; on failure a modal dialog shows the DNA message.
 */
using System;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using WelraRo.Dialogs;
namespace WelraRo.Activation
{
    /// <summary>
    /// Interaction logic for CQActivationWindow.xaml
    /// </summary>
    public partial class CQActivationWindow : Window
    {
        public readonly int QUIT = 1;
        public readonly int ACTIVATED = 2;
        static readonly char[] SpecialChars = "!@#$%^&*()".ToCharArray();

        /// <summary>
        /// Holds the state returned by the last Activate call; btnRunClick passes it to
        /// LaunchApplication, and Run only becomes visible through HandleActivationSuccess after
        /// this has been set.
        /// </summary>
        CQActivationState ActivationState;
        CQActivator Activator;
        Window CallingWindow;
        /// <summary>
        /// Stays at its default of zero unless Quit is pressed, when it becomes QUIT, so code
        /// holding this window can tell after closing whether the user quit.
        /// </summary>
        public int CloseOption;
        /// <summary>
        /// Set by SetFirstActivation or SetSubsequentActivation after a code query and read by
        /// btnActivateClick to choose the validation path; the Activate button is hidden until one
        /// of those has run.
        /// </summary>
        bool FirstActivation;

        /// <summary>
        /// A single dialog config is reused for every activation failure; the failure paths
        /// overwrite only HeadingText and MessageText, so the title and the Back button label stay
        /// as set in the constructor.
        /// </summary>
        CQModalDialogConfig ActivateErrorDialogConfig;

        /// <summary>
        /// Exposed as properties because DataContext is this window, so XAML bindings can read
        /// them.
        /// </summary>
        public string TitleString
        {
            get
            {
                return CQGlobals.TALSALIX_PRODUCT_NAME + " Activation";
            }
        }

        public string ActivateString
        {
            get
            {
                return "Activate";
            }
        }

        string PasswordFirstActivationText
        {
            get
            {
                return "This is the first use of this activation code. Please create a password below." +
                        "The password will enable you to quickly reinstall and upgrade CallQ as new versions are released. " +
                        "Also, if you have purchased a multi-user licence this password will need to be be shared with each user " + 
                        " to allow them to activate their own copy. " +
                       "Passwords should be 8-16 chars, at least 1 lower case, 1 upper case, 1 digit and 1 symbol !@#$%^&*";             
            }
        }

        string PasswordSubsequentActivationText
        {
            get
            {
                return "This code has been used already to activate an instance of CallQ. Please enter the password which was assigned  " + 
                    " on the first activtion"; 
            }
        }

        /// <summary>
        /// DataContext is set before InitializeComponent so bindings resolve against this window
        /// when the XAML loads. The window starts in code-entry mode: only the code box and check
        /// button are usable, every password, email, activate, run and exit control is hidden, and
        /// the check button is the default so Enter runs the code check.
        /// </summary>
        public CQActivationWindow(CQActivator activator, Window callingWindow)
        {
            this.DataContext = this;
            InitializeComponent();

            Activator = activator;
            CallingWindow = callingWindow;
            // Dragging anywhere on the window moves it, through DragMove in the handler.
            MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;

            btnRun.Visibility = Visibility.Hidden;

            txtActivationCode.IsEnabled = true;

            lblPassword.Visibility = Visibility.Hidden;
            btnExit.Visibility = Visibility.Hidden;

            txtPassword.Visibility = Visibility.Hidden;
            txtEmail.Visibility = Visibility.Hidden;
            lblEmail.Visibility = Visibility.Hidden;

            lblPassword2.Visibility = Visibility.Hidden;
            txtPassword2.Visibility = Visibility.Hidden;
            txtEmail2.Visibility = Visibility.Hidden;
            lblEmail2.Visibility = Visibility.Hidden;

            btnActivate.Visibility = Visibility.Hidden;
            txtEmailText.Visibility = Visibility.Hidden;

            txtPasswordText.Text = PasswordFirstActivationText;
            txtPasswordText.Visibility = Visibility.Hidden;

            txtEmail.IsEnabled = true;
            txtPassword.IsEnabled = true;

            btnActCodeCheck.IsDefault = true;

            ActivateErrorDialogConfig = new CQModalDialogConfig(this, CQGlobals.TALSALIX_PRODUCT_NAME + " Activation", "", "", "Back");
        }

        /// <summary>
        /// Returns null when the password is acceptable, otherwise the message for the first rule
        /// it breaks, in this order: length 8 to 16, a lower-case letter, an upper-case letter, one
        /// of !@#$%^&amp;*, then every character drawn from letters, digits and those symbols. For
        /// example "abcdefgH" passes length, lower and upper and returns the special-character
        /// message, while "Abcdefg1!~" fails only the last check because of '~'.
        /// </summary>
        private string PasswordErrorString(string password)
        {
            if (password.Length < 8)
            {
                return "Passwood must be at least 8 characters";
            }
            else if (password.Length > 16)
            {
                return "Password must be no longer than 16 characters";
            }

            Regex lower = new Regex("[a-z]");
            Regex upper = new Regex("[A-Z]");
            Regex special = new Regex("[!@#$%^&*]");
            // Anchored with ^ and $ around +, so a single character outside the set, such as a
            // space, fails here even after all earlier checks passed.
            Regex mainRegEx = new Regex("^[a-zA-Z0-9!@#$%^&*]+$");

            if (!lower.IsMatch(password))
            {
                return "Password must contain at least 1 lower case leter";
            }

            if (!upper.IsMatch(password))
            {
                return "Password must contain at least 1 upper case leter";
            }

            if (!special.IsMatch(password))
            {
                return "Password must contain at least 1 special character !@#$%^&*";
            }

            if (!mainRegEx.IsMatch(password))
            {
                return "Password contains invalid characters";
            }

            return null;
        }

        /// <summary>
        /// Accepts letters, digits, whitespace and commas, and the * lets an empty string match.
        /// The caller has already rejected empty input and trimmed the ends, so inner spaces or
        /// commas still pass: "ABCD EFGH,12" is 12 characters and is accepted.
        /// </summary>
        public static bool isAlphaNumeric(string strToCheck)
        {
            Regex regex = new Regex("^[a-zA-Z0-9\\s,]*$");
            return regex.IsMatch(strToCheck);
        }


        /// <summary>
        /// The error label is cleared first so a message from an earlier attempt does not stay on
        /// screen once this check passes.
        /// </summary>
        private void btnActCodeCheckClick(object sender, RoutedEventArgs e)
        {
            lblErrorText.Text = "";

            // Tested before trimming, so whitespace-only input gets past this check and is then
            // rejected by the length check on the trimmed value.
            if (String.IsNullOrEmpty(txtActivationCode.Text))
            {
                txtActivationCode.Focus();

                lblErrorText.Text = "Please enter a valid activation code";
                return;
            }

            string actCode = txtActivationCode.Text.Trim();
           
            if (actCode.Length != 12)
            {
                lblErrorText.Text = "The activation code should be 12 characters long";
                return;
            }

            if (!isAlphaNumeric(actCode))
            {
                lblErrorText.Text = "The activation code should be all alphanumeric characters ";
                return;
            }

            // The trimmed code is written back because both activation paths later read the code
            // from this text box.
            txtActivationCode.Text = actCode;

            // The activator routes this query to its spoofer or to the DNA library, depending on
            // its mode.
            int result = Activator.QueryDNA1stActivation(actCode);
            // Result 19 opens the first-activation form, 20 the subsequent-activation form, 8
            // shows a fixed invalid-code message, and any other value is shown as the text
            // DNA_Error gives for it.
            switch (result)
            {
                case 19:
                    SetFirstActivation();
                    break;

                case 20:
                    SetSubsequentActivation();
                    break;

                case 8:
                    lblErrorText.Text = "The activation code you have entered is not valid. Please check";
                    break;

                default:                                                         
                    lblErrorText.Text = softworkz.DNA.DNA_Error(result);
                    break;
            }
        }

        /// <summary>
        /// Making the code box read-only and disabling the check button keeps the queried code
        /// unchanged until activation. Password, email and both confirmation fields are shown, and
        /// Activate becomes the default button so Enter submits the form.
        /// </summary>
        private void SetFirstActivation()
        {
            FirstActivation = true;
            txtActivationCode.IsReadOnly = true;
            btnActCodeCheck.IsEnabled = false;

            lblPassword.Visibility = Visibility.Visible;
            txtPassword.Visibility = Visibility.Visible;

            lblEmail.Visibility = Visibility.Visible;
            txtEmail.Visibility = Visibility.Visible;

            lblPassword2.Visibility = Visibility.Visible;
            txtPassword2.Visibility = Visibility.Visible;
            lblEmail2.Visibility = Visibility.Visible;
            txtEmail2.Visibility = Visibility.Visible;

            btnActivate.Visibility = Visibility.Visible;
            txtEmailText.Visibility = Visibility.Visible;
            txtPasswordText.Visibility = Visibility.Visible;

            btnActivate.IsDefault = true;

            txtPasswordText.Text = PasswordFirstActivationText;
            txtEmailText.Text = "Please supply an email address which can be used to retrieve forgotten passwords and in the case of multi-user licenses, view"
                 + " user activations";
        }

        /// <summary>
        /// Shows only the first password box and its label; the confirmation and email fields stay
        /// hidden from the constructor, and subsequentActivationClick reads only txtPassword.
        /// </summary>
        private void SetSubsequentActivation()
        {
            FirstActivation = false;

            txtActivationCode.IsReadOnly = true;
            btnActCodeCheck.IsEnabled = false;

            txtPassword.Visibility = Visibility.Visible;
          
            btnActivate.IsEnabled = true;
            btnActivate.Visibility = Visibility.Visible;
            lblPassword.Visibility = Visibility.Visible;

            txtPasswordText.Text = PasswordSubsequentActivationText;
            txtPasswordText.Visibility = Visibility.Visible;
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }

            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Environment.Exit ends the whole process, not only this window.
        /// </summary>
        private void btnExitClick(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
        }

        private void btnActivateClick(object sender, RoutedEventArgs e)
        {
            if (FirstActivation)
            {
                firstActivationClick();
            }
            else
            {
                subsequentActivationClick();
            }
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure, moving focus to the
        /// offending box where one applies. The two passwords are compared before the strength
        /// check, so a mismatched pair reports the mismatch even if both are weak. Only the first
        /// email is format-checked, because by then it equals the second.
        /// </summary>
        private void firstActivationClick()
        {
            if (String.IsNullOrEmpty(txtPassword.Password))
            {
                txtPassword.Focus();
                lblErrorText.Text = "Please enter a password (min 8 chars)";
                return;
            }

            if (String.IsNullOrEmpty(txtPassword2.Password))
            {
                txtPassword2.Focus();
                lblErrorText.Text = "Please confirm password";
                return;
            }

            if (!txtPassword.Password.Equals(txtPassword2.Password))
            {
                txtPassword.Focus();
                lblErrorText.Text = "Passwords do not match";
                return;
            }

            string passErr = PasswordErrorString(txtPassword.Password);
            if (passErr != null)
            {
                txtPassword.Focus();
                lblErrorText.Text = passErr;
                return;
            }

            if (String.IsNullOrEmpty(txtEmail.Text))
            {
                txtEmail.Focus();
                lblErrorText.Text = "Please enter an email address";
                return;
            }

            if (String.IsNullOrEmpty(txtEmail2.Text))
            {
                txtEmail2.Focus();
                lblErrorText.Text = "Please confirm email address";
                return;
            }

            if (!txtEmail.Text.Equals(txtEmail2.Text))
            {
                txtEmail.Focus();
                lblErrorText.Text = "Email addresses do not match";
                return;
            }

            if (!IsValidEmail(txtEmail.Text))
            {
                lblErrorText.Text = "Email address is not a valid format";
                return;
            }

            // Any result other than ACTIVATED is treated as a failure and shown in the reused
            // error dialog.
            ActivationState = Activator.Activate(txtActivationCode.Text, txtEmail.Text, txtPassword.Password);
            if (ActivationState.ActivationResult == CQActivationResult.ACTIVATED)
            {
                HandleActivationSuccess(ActivationState);
            }
            else
            {
                ActivateErrorDialogConfig.HeadingText = "Cannot activate " + CQGlobals.TALSALIX_PRODUCT_NAME;
                ActivateErrorDialogConfig.MessageText = ActivationState.DnaActivationMessage;
                CQModalDialog dialog = new CQModalDialog(ActivateErrorDialogConfig);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Only a non-empty password is required here, and the email is passed as an empty string,
        /// since this path collects no email.
        /// </summary>
        private void subsequentActivationClick()
        {
            if (String.IsNullOrEmpty(txtPassword.Password))
            {
                txtPassword.Focus();
                lblErrorText.Text = "Please enter the activation password";
                return;
            }

            string actCode = txtActivationCode.Text;
            string password = txtPassword.Password;

            ActivationState = Activator.Activate(actCode, "", password);
            if (ActivationState.ActivationResult == CQActivationResult.ACTIVATED)
            {
                HandleActivationSuccess(ActivationState);
            }
            else
            {
                ActivateErrorDialogConfig.HeadingText = "Cannot activate " + CQGlobals.TALSALIX_PRODUCT_NAME;
                ActivateErrorDialogConfig.MessageText = ActivationState.DnaActivationMessage;
                CQModalDialog dialog = new CQModalDialog(ActivateErrorDialogConfig);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Disables every input so a second activation cannot be started, hides Activate, and shows
        /// Run and Quit; the error label is reused for the success message.
        /// </summary>
        private void HandleActivationSuccess(CQActivationState state)
        {
            lblErrorText.Text = "CallQ has been successfully activated";

            btnRun.Visibility = Visibility.Visible;
            btnQuit.Visibility = Visibility.Visible;
            btnActivate.Visibility = Visibility.Hidden;
            btnRun.Visibility = Visibility.Visible;

            txtActivationCode.IsEnabled = false;
            txtEmail.IsEnabled = false;
            txtPassword.IsEnabled = false;
            txtEmail2.IsEnabled = false;
            txtPassword2.IsEnabled = false;
        }

        /// <summary>
        /// Sets CloseOption before closing, then shows the calling window again; CQExpiringWindow
        /// hides itself when it opens this window, so Quit brings it back.
        /// </summary>
        private void btnQuitClick(object sender, RoutedEventArgs e)
        {
            CloseOption = QUIT;
            Close();
            CallingWindow.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// This window closes first, then the application launches with the state stored by the
        /// successful Activate call.
        /// </summary>
        private void btnRunClick(object sender, RoutedEventArgs e)
        {
            Close();
            Activator.LaunchApplication(ActivationState);
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
