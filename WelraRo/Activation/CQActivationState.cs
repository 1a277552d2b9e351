/*
 * Holds the outcome of a licence validation and activation attempt. It reduces the raw return
 * codes, dates and trial flag to one CQActivationResult plus a user-facing message. The
 * code-taking constructors store their inputs and then call CalculateActivationResult, which reads
 * IsTrial and ExpiryDate, so those must already be set. The parameterless constructor instead
 * assigns every field, including the result, directly. Date strings pass through ParseDnaDate,
 * while the display properties and LogDebug only read the stored state.
 */
using WelraRo.ErrorHandling;
using System;
using System.Globalization;

namespace WelraRo.Activation
{
    public class CQActivationState
    {
        public int ActivationReturnCode;
        public int ValidationReturnCode;
        public String ActivationKey;
        public DateTime ActivationDate;
        public DateTime ExpiryDate;
        public Boolean IsTrial;
        public String ActivationMessage;
        public CQActivationResult ActivationResult;

        public String ActivationDateDDMMMYYYY
        {
            get
            {
                // MMMM gives the full month name here, while ExpiryDateDDMMMYYYY uses the
                // abbreviated MMM; both format with the current culture.
                return ActivationDate.ToString("dd MMMM yyyy");
            }
        }

        public String ActivationTypeString
        {
            get
            {
                if (IsTrial)
                {
                    return "Trial";
                }
                else
                {
                    return "Active";
                }
            }
        }

        public String ExpiryDateDDMMMYYYY
        {
            get
            {
                return ExpiryDate.ToString("dd MMM yyyy");
            }
        }

        public String DnaValidationMessage = "";
        /// <summary>
        /// Set only on the activation-error path of CalculateActivationResult and left empty
        /// otherwise.
        /// </summary>
        public String DnaActivationMessage = "";

        public CQActivationState(int activationReturnCode, int validationReturnCode, String activationKey, String activationDate, String expiryDate, Boolean trial)
        {
            this.ActivationReturnCode = activationReturnCode;
            this.ValidationReturnCode = validationReturnCode;
            this.ActivationKey = activationKey;
            this.ActivationDate = ParseDnaDate(activationDate);
            this.ExpiryDate = ParseDnaDate(expiryDate);
            this.IsTrial = trial;
            // Must run last, because it reads the IsTrial and ExpiryDate values assigned above.
            CalculateActivationResult();
        }

        /// <summary>
        /// Special constructor for a dev CQ key
        /// </summary>
        public CQActivationState()
        {
            this.ValidationReturnCode = 0;
            this.ActivationReturnCode = 0;
            this.ActivationKey = "CallQ Developer";
            this.IsTrial = false;
            this.ActivationDate = ParseDnaDate("12/31/2025");
            this.ExpiryDate = ParseDnaDate("12/31/2025");
            this.ActivationMessage = "CallQ exempt licence";
            this.ActivationResult = CQActivationResult.ACTIVATED;
        }


        public CQActivationState(int validationErrorCode, int activationErrorCode)
        {
            this.ActivationReturnCode = activationErrorCode;
            this.ValidationReturnCode = validationErrorCode;
            // Leaves IsTrial false, the key null and both dates at their default value. A pair of
            // zero codes would therefore reach the expiry check with a default ExpiryDate, giving
            // a large negative day count and an EXPIRING result.
            CalculateActivationResult();
        }

        public void LogDebug()
        {
            CQLogger.Debug("============= Activation State =============", CQLogger.LicenceManager);
            CQLogger.Debug("ValidationReturnCode   " + ValidationReturnCode.ToString(), CQLogger.LicenceManager);
            CQLogger.Debug("ActivationReturnCode   " + ActivationReturnCode.ToString(), CQLogger.LicenceManager);
            // The key itself is never written to the log; a non-empty key appears only as
            // asterisks.
            CQLogger.Debug("ActivationKey          " + (String.IsNullOrEmpty(ActivationKey) ? "" : "********"), CQLogger.LicenceManager);
            CQLogger.Debug("ValidationResult       " + ValidationReturnCode.ToString() + " " + softworkz.DNA.DNA_Error(this.ValidationReturnCode), CQLogger.LicenceManager);
            CQLogger.Debug("ActivationDate         " + ActivationDate.ToString(), CQLogger.LicenceManager);
            CQLogger.Debug("ExpiryDate             " + ExpiryDate.ToString(), CQLogger.LicenceManager);
            CQLogger.Debug("Trial                  " + IsTrial.ToString(), CQLogger.LicenceManager);
            CQLogger.Debug("Message                " + ActivationMessage, CQLogger.LicenceManager);
            CQLogger.Debug("ActivationResult       " + ActivationResult.ToString(), CQLogger.LicenceManager);
            CQLogger.Debug("DNA Activation Message " + DnaActivationMessage);
            CQLogger.Debug("============= Activation State =============", CQLogger.LicenceManager);
        }

        private void CalculateActivationResult()
        {
            // The order of checks sets precedence. Validation codes 15 and 16 win over everything,
            // then any other positive validation code, then a positive activation code, then the
            // trial flag. Only a non-trial success reaches the date check, and negative codes are
            // treated like zero.
            if (ValidationReturnCode == 15 ||
                ValidationReturnCode == 16)
            {
                if (IsTrial)
                {
                    ActivationMessage = "Your CallQ trial has expired";
                    ActivationResult = CQActivationResult.TRIALEXPIRED;
                    return;
                }
                ActivationMessage = "Your CallQ licence has expired";
                ActivationResult = CQActivationResult.EXPIRED;
                return;
            }

            if (ValidationReturnCode > 0)
            {
                // All the validation codes that are not success mean not activated.
                ActivationMessage = "CallQ has not been activated";
                ActivationResult = CQActivationResult.NOTACTIVATED;
                return;
            }

            if (ActivationReturnCode > 0)
            {
                // These are errors returned from the activation code.
                ActivationMessage = softworkz.DNA.DNA_Error(this.ActivationReturnCode);
                ActivationResult = CQActivationResult.NOTACTIVATED;
                // Copied here as well because CQActivateOrTrialWindow shows DnaActivationMessage,
                // not ActivationMessage, when a trial is refused.
                DnaActivationMessage = softworkz.DNA.DNA_Error(this.ActivationReturnCode);
                return;
            }

            if (IsTrial)
            {
                ActivationMessage = "Trial activated";
                ActivationResult = CQActivationResult.TRIALACTIVATED;
                return;
            }

            // If gone this far, then CQ is activated, but may be close to expiry (2 weeks)
            int days = GetDaysToExpiry();
            // Example: an expiry 3 days away gives 3 and EXPIRING, while exactly 14 days away
            // gives ACTIVATED. An expiry already passed, or left at the default, gives a negative
            // count that also lands here.
            if (days < 14)
            {
                ActivationMessage = "Your CallQ licence will expire in " + days + " days";
                ActivationResult = CQActivationResult.EXPIRING;
                return;
            }

            ActivationMessage = "CallQ is activated";
            ActivationResult = CQActivationResult.ACTIVATED;
        }

        private DateTime ParseDnaDate(String dnaDateStr)
        {
            DateTime actDate;
            // Uses exact invariant M/dd/yyyy, so the day needs two digits while the month may have
            // one. A failed parse, including a null or empty string, returns the default DateTime
            // rather than throwing.
            if (DateTime.TryParseExact(dnaDateStr, "M/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out actDate))
            {
                return actDate;
            }
            return new DateTime();
        }

        private int GetDaysToExpiry()
        {
            DateTime now = DateTime.Now;
            // Both sides are cut to midnight, so TotalDays is a whole number and the conversion
            // does no rounding; a past expiry gives a negative result.
            return Convert.ToInt32((ExpiryDate.Date - now.Date).TotalDays);
        }
    }
}
