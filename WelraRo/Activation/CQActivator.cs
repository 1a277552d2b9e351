/*
 * Decides at startup whether the application may run and opens the matching window.
 * CheckAndLaunchApplication gets an activation state from one of three sources: a spoofed state
 * for a listed development machine, a newly constructed state for an exempt product or machine, or
 * otherwise a state read from the DNA library once its DLL passes a SHA-1 check. It then launches
 * the application or shows the trial, expiry or activate-or-trial window, and those windows call
 * back into QueryDNA1stActivation, Activate, StartTrial and LaunchApplication.
 * DNA_ACTIVATION_DISABLED, set only by the development branch of GetActivationState, redirects
 * those calls to CQActivationSpoofer, so GetActivationState must run first for the redirect to
 * apply.
 */
using System;
using System.Management;
using System.Windows;
using WelraRo.Operators;

namespace WelraRo.Activation
{
    public class CQActivator
    {
        /// <summary>
        /// Read once in the constructor through WMI and compared with serial numbers held in
        /// CQGlobals to pick the development or exemption branch.
        /// </summary>
        readonly string BiosSerialNumber;
        readonly string ProductKey;
        readonly string CDMPath;

        readonly CQApplicationLauncher Launcher;
        readonly CQActivationSpoofer ActivationSpoofer;

        public static readonly int TRAINER = 1;
        public static readonly int STUDIO = 2;

        /// <summary>
        /// Expected SHA-1 digest of the DNA DLL as upper-case hex; DNA_SHA1_Check compares its
        /// computed digest against this with an ordinal comparison.
        /// </summary>
        static readonly string UnShuffledSHA1 = "A11149BBE00CECEAEFE7E93394D55A1981D755D2";
        
        public static string IAINS_DEV_LAPTOP = "NXHUUEK001041047182N00";
        public static string IAINS_DEMO_LAPTOP = "NXSHWEK009647014552600";

        public static string GAILS_LAPTOP = "NXHS7EK0050260CD363400";
        public static string GAILS_OLD_LAPTOP = "NXSHWEK010647013382600";

        public static string GERMANS_WINDOWS_LAPTOP = "NXMLTAL0385140A2583400";
        public static string GERMANS_MAC_PARALLELS = "Parallels-8C 16 EB 99 63 DE 4B A3 AA 55 D1 4C 64 09 03 84";

        /// <summary>
        /// False until GetActivationState takes the development branch; once true, queries,
        /// activation and trials go to CQActivationSpoofer instead of the DNA library.
        /// </summary>
        bool DNA_ACTIVATION_DISABLED;

        public CQActivator(CQApplicationLauncher launcher)
        {
            Launcher = launcher;
            ProductKey = CQGlobals.TALSALIX_PRODUCT_KEY;
            CDMPath = CQGlobals.TALSALIX_CDM_PATH;
            BiosSerialNumber = GetBiosSerialNo();
            ActivationSpoofer = new CQActivationSpoofer();
        }
        /// <summary>
        /// Trial-activated and trial-expired both open the trial status window, and expired and
        /// expiring both open the expiring window. EXCEPTION and any result not listed open
        /// nothing, so startup ends without a window from here.
        /// </summary>
        public void CheckAndLaunchApplication()
        {
            CQActivationState state = GetActivationState();
            switch (state.ActivationResult)
            {
                case CQActivationResult.ACTIVATED:
                    LaunchApplication(state);
                    break;

                case CQActivationResult.TRIALACTIVATED:
                    ShowTrialStatus(state);
                    break;

                case CQActivationResult.TRIALEXPIRED:
                    ShowTrialStatus(state);
                    break;

                case CQActivationResult.EXPIRED:
                    ShowExpiring(state);
                    break;

                case CQActivationResult.EXPIRING:
                    ShowExpiring(state);
                    break;

                case CQActivationResult.NOTACTIVATED:
                    ShowActivateOrTrial(state);
                    break;

                case CQActivationResult.EXCEPTION:
                    break;
            }
        }

        /// <summary>
        /// The development check runs before the exemption check, and the DNA library is checked
        /// and validated only when neither applies. The development branch also sets the global
        /// licence flags.
        /// </summary>
        private CQActivationState GetActivationState()
        {           
            if(DevLicenceCheck())
            {
                CQGlobals.DevLicence = true;
                DNA_ACTIVATION_DISABLED = true;
                CQGlobals.SerialNumberExempt = true;
                return ActivationSpoofer.GetDevActivationOption();
            }
            else if(FreeLicenceExemptionCheck())
            {                
                CQGlobals.SerialNumberExempt = true;
                return new CQActivationState();
            }

            CheckDNA();
            return GetCurrentActivationState(ProductKey);
        }

        /// <summary>
        /// If the integrity check fails, a message box is shown and the process exits, so code
        /// after a CheckDNA call can rely on the DLL hash having matched.
        /// </summary>
        private void CheckDNA()
        {
            softworkz.DNA.DNA_SetCDMPathName(CDMPath);
            if(!CheckDNALib())
            {
                string message = "The Activation Library appears corrupt - Please Reinstall CallQ";
                string caption = "CallQ Activation Check";
                MessageBoxButton button = MessageBoxButton.OK;
                MessageBoxImage icon = MessageBoxImage.Exclamation;
                MessageBox.Show(message, caption, button, icon, MessageBoxResult.Yes);
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// True only when DNA_SHA1_Check returns 0; a hash mismatch (1) and a missing file (4) both
        /// count as failure.
        /// </summary>
        private bool CheckDNALib()
        {
            softworkz.DNA.DNA_SetCDMPathName(CQGlobals.TALSALIX_CDM_PATHNAME);
            return DNA_SHA1_Check() == 0;
        }

        /// <summary>
        /// The state and operator voices are stored in CQGlobals before Launcher.LaunchApplication
        /// runs, so the launched application can read them.
        /// </summary>
        public void LaunchApplication(CQActivationState state)
        {
            CQGlobals.CurrentActivationState = state;
            CQGlobals.OperatorVoices = new CueLightOperatorVoices();
            Launcher.LaunchApplication();
        }

        /// <summary>
        /// If WMI returns several Win32_BIOS objects, the last one wins; a null SerialNumber
        /// becomes "", so the result is never null.
        /// </summary>
        private string GetBiosSerialNo()
        {
            string serialNo = "";
            ManagementObjectSearcher mSearcher = new ManagementObjectSearcher("Select * From Win32_BIOS");
            foreach (ManagementObject queryObj in mSearcher.Get())
            {
                object serialValue = queryObj["SerialNumber"];
                serialNo = serialValue != null ? serialValue.ToString() : "";
            }

            return serialNo;
        }

        private bool DevLicenceCheck()
        {
            return CQGlobals.IAINS_DEV_LAPTOP.Equals(BiosSerialNumber);
        }

        /// <summary>
        /// A corporate product is always exempt. Otherwise the machine is exempt only before a
        /// fixed cutoff date and only when its serial equals one of five serials in CQGlobals;
        /// after the cutoff this returns false for every machine.
        /// </summary>
        private bool FreeLicenceExemptionCheck()
        {
            if (CQGlobals.TALSALIX_PRODUCT == CQProduct.CORPORATE)
                return true;

            DateTime now = DateTime.Now;
            DateTime expiry = new DateTime(2024, 12, 31);

            if (DateTime.Compare(now, expiry) > 0)
            {
                return false;
            }

            if (BiosSerialNumber == null)
            {
                return false;
            }

            if (CQGlobals.IAINS_DEMO_LAPTOP.Equals(BiosSerialNumber)
                || CQGlobals.GAILS_LAPTOP.Equals(BiosSerialNumber)
                || CQGlobals.GAILS_OLD_LAPTOP.Equals(BiosSerialNumber)
                || CQGlobals.GERMANS_WINDOWS_LAPTOP.Equals(BiosSerialNumber)
                || CQGlobals.GERMANS_MAC_PARALLELS.Equals(BiosSerialNumber))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the raw integer result, which CQActivationWindow maps to its forms and messages.
        /// </summary>
        public int QueryDNA1stActivation(string activationCode)
        {
            if(DNA_ACTIVATION_DISABLED)
            {
                return CQActivationSpoofer.GetSpoofDNA1stActivation(activationCode);
            }
            else
            {
                return softworkz.DNA.DNA_Query(ProductKey, activationCode);
            }
        }

        /// <summary>
        /// Calls DNA_Validate for the status, then reads the activation code, trial flag,
        /// activation date and expiry date from the library's parameters; a trial is flagged only
        /// when EVAL_CODE is exactly "1".
        /// </summary>
        private CQActivationState GetCurrentActivationState(string productKey)
        {
            int status = softworkz.DNA.DNA_Validate(productKey);

            string activationCodeStr = softworkz.DNA.DNA_Param("ACTIVATION_CODE");
            bool isTrial = softworkz.DNA.DNA_Param("EVAL_CODE") == "1";
            string activationDateStr = softworkz.DNA.DNA_Param("ACTIVATION_DATE");
            string expiryDateStr = softworkz.DNA.DNA_Param("EXPIRY_DATE");

            return new CQActivationState(0, status, activationCodeStr, activationDateStr, expiryDateStr, isTrial);
        }

        /// <summary>
        /// A positive DNA_Activate result is wrapped as the second constructor argument of the
        /// state; any other result leads to re-reading the whole state from the library through
        /// GetCurrentActivationState.
        /// </summary>
        public CQActivationState Activate(string activationCode, string email, string password)
        {
            if (DNA_ACTIVATION_DISABLED)
            {
                return CQActivationSpoofer.GetSpoofDNAActivatedState(ProductKey, activationCode);
            }
            else
            {
                int result = softworkz.DNA.DNA_Activate(ProductKey, activationCode, password, email);
                if (result > 0)
                {
                    return new CQActivationState(0, result);
                }
                else
                {
                    return GetCurrentActivationState(ProductKey);
                }
            }            
        }

        /// <summary>
        /// The library integrity check runs here before the evaluation call and exits the process
        /// on failure. A positive result goes into the first constructor argument with the trial
        /// flag set, unlike Activate, which uses the second.
        /// </summary>
        public CQActivationState StartTrial()
        {
            if(DNA_ACTIVATION_DISABLED)
            {
                return CQActivationSpoofer.GetDevActivatedTrialState(ProductKey);
            }

            this.CheckDNA();

            int result = softworkz.DNA.DNA_EvaluateNow(ProductKey);
            if (result > 0)
            {
                return new CQActivationState(result, 0, "", "", "", true);
            }
            else
            {
                return GetCurrentActivationState(ProductKey);
            }
        }

        private void ShowActivateOrTrial(CQActivationState state)
        {
            CQActivateOrTrialWindow window = new CQActivateOrTrialWindow(this, state);
            window.ShowDialog();
        }

        private void ShowTrialStatus( CQActivationState state)
        {
            CQTrialStatusWindow window = new CQTrialStatusWindow(this, state);
            window.ShowDialog();
        }

        private void ShowExpiring(CQActivationState state)
        {
            CQExpiringWindow window = new CQExpiringWindow( this, state);
            window.ShowDialog();
        }

        /// <summary>
        /// Returns 0 when the DLL at CQGlobals.DNADLLPath hashes to UnShuffledSHA1, 1 when the hash
        /// differs, and 4 when the file does not exist. Each digest byte is written as two
        /// upper-case hex digits, for example 0x0A becomes "0A", so the 20-byte digest gives 40
        /// characters to compare.
        /// </summary>
        public static int DNA_SHA1_Check()
        {
            string dnaPath = CQGlobals.DNADLLPath;
            if (System.IO.File.Exists(dnaPath))
            {
                System.IO.FileStream fs = new System.IO.FileStream(dnaPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                byte[] SHA1Hash = sha1.ComputeHash(fs);
                fs.Close();

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (byte b in SHA1Hash)
                {
                    sb.Append(b.ToString("x2").ToUpper());
                }

                if (!string.Equals(sb.ToString(), UnShuffledSHA1, StringComparison.Ordinal))
                {
                    return 1;
                }

                return 0;
            }
            else
            {
                return 4;
            }

        }
    }
}
