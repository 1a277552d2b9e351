/*
 * Read-only pairing of an operator name with the file name of its standby wave; both values are
 * fixed in the constructor.
 */
namespace WelraRo.Operators
{
    internal class CueOperator
    {
        private string operatorName;
        private string readyWave;





        public CueOperator(string operatorName, string readyWave)
        {
            this.operatorName = operatorName;
            this.readyWave = readyWave;

        }

        public string OperatorName
        {
            get{
                return (operatorName);
            }
        }

        public string ReadyWave
        {
            get
            {
                return (readyWave);
            }
        }

    }
}
