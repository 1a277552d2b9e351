/*
 * Fills an about box with the product name, version and licence details from CQGlobals, and picks
 * what the licence labels show from the current activation result; both buttons only close the
 * window.
 */
using System.Windows;
using System.Windows.Controls;
using WelraRo.Activation;

namespace WelraRo.Dialogs
{
    /// <summary>
    /// Interaction logic for CQAboutDialog.xaml
    /// </summary>
    public partial class CQAboutDialog : Window
    {
        public CQAboutDialog()
        {
            InitializeComponent();

            this.lblProduct.Content = CQGlobals.TALSALIX_PRODUCT;
            this.lblVersion.Content = CQGlobals.TALSALIX_VERSION;

            // Each branch below overwrites both of these labels, so neither value set here is what
            // the dialog shows.
            this.lblLicenceType.Content = "CQGlobals.CurrentLicence.IsTrialLicence";
            this.lblLicenceExpiry.Content = "CQGlobals.CurrentLicence.ValidTo.ToShortDateString()";

            CQActivationState a = CQGlobals.CurrentActivationState;
            // ACTIVATED and EXPIRING put the expiry date, in DDMMMYYYY form, into both the
            // activation date and licence expiry labels and call the licence Activated. Any other
            // result shows the raw activation and expiry values and calls it Trial.
            if (a.ActivationResult == CQActivationResult.ACTIVATED || a.ActivationResult == CQActivationResult.EXPIRING)
            {    
                this.lblActivationDate.Content = a.ExpiryDateDDMMMYYYY;
                this.lblActivationCode.Content = "";
                this.lblLicenceExpiry.Content = a.ExpiryDateDDMMMYYYY;
                this.lblLicenceType.Content = "Activated";
                this.lblActivationCode.Content = a.ActivationKey;
            }
            else
            {
                this.lblActivationDate.Content = a.ActivationDate;
                this.lblActivationCode.Content = a.ActivationKey;
                this.lblLicenceExpiry.Content = a.ExpiryDate;
                this.lblLicenceType.Content = "Trial";
            }


        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Does the same as the OK button.
        /// </summary>
        private void UpdateLicence_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
