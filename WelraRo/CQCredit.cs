/*
 * Holds a single credit as a name and a value, both strings.
 */
namespace WelraRo
{
    public class CQCredit
    {
        public string CreditName { get; set; }
        public string CreditValue { get; set; }
    }
}
