namespace WelraRo
{
    public class CQCredit
    {
        private string CreditName { get; set; }
        private string CreditValue { get; set; }
    }
}
