/*
 * Outcomes an activation check can report, including trial and error cases.
 */
namespace WelraRo.Activation
{
    public enum CQActivationResult { ACTIVATED, TRIALACTIVATED, EXPIRED, NOTACTIVATED, TRIALEXPIRED, EXPIRING, EXCEPTION };
}
