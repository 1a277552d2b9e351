/*
 * Builds the product banner: it labels the program, shows the version with the current keyboard
 * input language, and, when CQGlobals holds an activation state, shows its licence type and
 * expiry.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelraRo.Components
{
    /// <summary>
    /// Interaction logic for CQBanner.xaml
    /// </summary>
    public partial class CQBanner : UserControl
    {
        public CQBanner()
        {
            // Set before InitializeComponent so bindings in the markup resolve against this
            // control's properties.
            DataContext = this;

            InitializeComponent();

            lblProgram.Content = $"CallQ Trainer";

            string lngCode = InputLanguageManager.Current.CurrentInputLanguage.ToString();
            lblVersion.Content = $"Version {CQGlobals.TALSALIX_VERSION} ({lngCode})";

            // With no activation state, the licence and expiry labels keep whatever the markup
            // gave them.
            if (CQGlobals.CurrentActivationState == null)
            {
                return;
            }

            lblActivationState.Content = $"Licence {CQGlobals.CurrentActivationState.ActivationTypeString}";
            lblExpiry.Content = $"Expiry {CQGlobals.CurrentActivationState.ExpiryDateDDMMMYYYY}";
        }

        public static readonly DependencyProperty BannerTextProperty =
                                    DependencyProperty.Register("BannerText", typeof(string), typeof(CQBanner));

        public string CallQAppLogo => CQGlobals.TALSALIX_APP_LOGO;
        public string WelcomeText => $"Welcome to {CQGlobals.TALSALIX_PRODUCT_NAME}";
    }
}
