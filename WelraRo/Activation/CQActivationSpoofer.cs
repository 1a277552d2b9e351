using WelraRo.ErrorHandling;
using System;

namespace WelraRo.Activation
{
    public class CQActivationSpoofer
    {
        public CQActivationSpoofer()
        {
        }

        /// <summary>
        /// Blocks on the modal selector, then switches on its CloseOption. EXCEPTION and any value
        /// not listed both throw CQActivationException instead of returning a state.
        /// </summary>
        public CQActivationState GetDevActivationOption()
        {
            CQActivationDevSelector selector = new CQActivationDevSelector();
            selector.ShowDialog();
            switch (selector.CloseOption)
            {
                case CQActivationResult.NOTACTIVATED:
                    return GetDevNotActivatedState(CQGlobals.TALSALIX_PRODUCT_KEY);
                case CQActivationResult.TRIALACTIVATED:
                    return GetDevActivatedTrialState(CQGlobals.TALSALIX_PRODUCT_KEY);
                case CQActivationResult.TRIALEXPIRED:
                    return GetDevExpiredTrialState(CQGlobals.TALSALIX_PRODUCT_KEY);
                case CQActivationResult.ACTIVATED:
                    return GetDevActivatedState(CQGlobals.TALSALIX_PRODUCT_KEY);
                case CQActivationResult.EXPIRING:
                    return GetDevExpiringState(CQGlobals.TALSALIX_PRODUCT_KEY);
                case CQActivationResult.EXPIRED:
                    return GetDevExpiredState(CQGlobals.TALSALIX_PRODUCT_KEY);
                case CQActivationResult.EXCEPTION:
                    throw new CQActivationException("Dev Startup Exception");
                default:
                    throw new CQActivationException("Dev Startup Exception");
            }
        }

        public static CQActivationState GetDevNotActivatedState(String productKey)
        {
            // new DateTime() is the default value, so both dates end up as the default DateTime.
            // With activation code 4 and validation code 0, the state resolves to NOTACTIVATED.
            String activationDateStr = String.Format("{0:M/dd/yyyy}", new DateTime());
            String expiryDateStr = String.Format("{0:M/dd/yyyy}", new DateTime());
            return new CQActivationState(4, 0, "", activationDateStr, expiryDateStr, false);
        }

        public static CQActivationState GetDevActivatedState(String productKey)
        {
            DateTime activationDate = DateTime.Now.AddMonths(-2);
            String activationDateStr = String.Format("{0:M/dd/yyyy}", activationDate);
            // Expiry three months ahead is far beyond the 14-day threshold in
            // CalculateActivationResult, so with zero codes and no trial flag this targets
            // ACTIVATED.
            DateTime expiryDate = DateTime.Now.AddMonths(3);
            String expiryDateStr = String.Format("{0:M/dd/yyyy}", expiryDate);
            return new CQActivationState(0, 0, "Test Key", activationDateStr, expiryDateStr, false);
        }

        public static CQActivationState GetDevExpiringState(String productKey)
        {
            DateTime activationDate = DateTime.Now.AddMonths(2);
            String activationDateStr = String.Format("{0:M/dd/yyyy}", activationDate);
            // Expiry three days ahead gives a day count of 3, which is under the 14-day threshold,
            // so this non-trial state with zero codes targets EXPIRING.
            DateTime expiryDate = DateTime.Now.AddDays(3);
            String expiryDateStr = String.Format("{0:M/dd/yyyy}", expiryDate);
            return new CQActivationState(0, 0, "Test Key", activationDateStr, expiryDateStr, false);
        }

        public static CQActivationState GetDevExpiredState(String productKey)
        {
            DateTime activationDate = DateTime.Now.AddMonths(-2);
            String activationDateStr = String.Format("{0:M/dd/yyyy}", activationDate);
            DateTime expiryDate = DateTime.Now.AddDays(-3);
            String expiryDateStr = String.Format("{0:M/dd/yyyy}", expiryDate);
            // Validation code 16 sends the state to EXPIRED whatever the dates are, since that
            // check runs first.
            return new CQActivationState(0, 16, "Test Key", activationDateStr, expiryDateStr, false);
        }

        public static CQActivationState GetDevActivatedTrialState(String productKey)
        {
            DateTime activationDate = DateTime.Now.AddDays(-7);
            String activationDateStr = String.Format("{0:M/dd/yyyy}", activationDate);
            DateTime expiryDate = DateTime.Now.AddDays(3);
            String expiryDateStr = String.Format("{0:M/dd/yyyy}", expiryDate);
            // Trial flag with zero codes resolves to TRIALACTIVATED; expiry dates are never
            // checked for trials.
            return new CQActivationState(0, 0, "Test Key", activationDateStr, expiryDateStr, true);
        }

        public static CQActivationState GetTrialActivationFailedState(String productKey)
        {
            // Activation code 12 with empty date strings: both dates parse to the default value,
            // and the state resolves to NOTACTIVATED with DnaActivationMessage set from
            // DNA_Error(12).
            return new CQActivationState(12, 0, "", "", "", true);
        }

        public static CQActivationState GetDevExpiredTrialState(String productKey)
        {
            DateTime activationDate = DateTime.Now.AddMonths(-2);
            String activationDateStr = String.Format("{0:M/dd/yyyy}", activationDate);
            DateTime expiryDate = DateTime.Now.AddDays(-20);
            String expiryDateStr = String.Format("{0:M/dd/yyyy}", expiryDate);
            // Validation code 16 together with the trial flag resolves to TRIALEXPIRED.
            return new CQActivationState(0, 16, "Test Key", activationDateStr, expiryDateStr, true);
        }

        public static CQActivationState GetSpoofDNAActivatedState(String ProductKey, String activationCode)
        {
            // The two-argument constructor takes the validation code first, so this is validation
            // 0 and activation 10, which resolves to NOTACTIVATED. Any other code string falls
            // back to the activated dev state.
            if ("EEEEEEEEEEEE".Equals(activationCode))
            {
                return new CQActivationState(0, 10);
            }
            return GetDevActivatedState(ProductKey);
        }

        public static int GetSpoofDNA1stActivation(String activationCode)
        {
            // Returns fixed integers for three specific strings and 19 for anything else,
            // including null, because Equals is called on the literal rather than on the argument.
            if ("111111111111".Equals(activationCode))
            {
                return 20;
            }
            if ("999999999999".Equals(activationCode))
            {
                return 8;
            }
            if ("XXXXXXXXXXXX".Equals(activationCode))
            {
                return 1;
            }
            return 19;
        }
    }
}
