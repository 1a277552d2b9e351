/*
 * Static table of known cue operators keyed by name, used to list the names and to look up an
 * operator or its standby wave. Lookups use the dictionary's default case-sensitive comparer, so
 * "alex" finds nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace WelraRo.Operators
{
    internal class CueOperators
    {
        /// <summary>
        /// "Jordán" is a second key for the same data, so getOperatorByName("Jordán").OperatorName
        /// is "Jordan". "NONE" maps to null, so it appears in OperatorNames while both lookups
        /// return null for it.
        /// </summary>
        private static Dictionary<string, CueOperator> operatorsByName = new Dictionary<string, CueOperator>
        {      
                { "Alex", new CueOperator("Alex", "StandingByAlex.wav") },
                { "Blake", new CueOperator("Blake", "StandingByBlake.wav") },
                { "Casey", new CueOperator("Casey", "StandingByCasey.wav") },
                { "Dana", new CueOperator("Dana", "StandingByDana.wav") },
                { "Ellis", new CueOperator("Ellis", "StandingByEllis.wav") },
                { "Finn", new CueOperator("Finn", "StandingByFinn.wav") },
                { "Glenn", new CueOperator("Glenn", "StandingByGlenn.wav") },
                { "Harper", new CueOperator("Harper", "StandingByHarper.wav") },
                { "Jordan", new CueOperator("Jordan", "StandingByJordan.wav") },
                { "Jordán", new CueOperator("Jordan", "StandingByJordan.wav") },
                { "Kim", new CueOperator("Kim", "StandingByKim.wav") },
                { "Lane", new CueOperator("Lane", "StandingByLane.wav") },
                { "NONE", null }
             
        };

        public static List<string> OperatorNames
        {
            get
            {
                // Builds a new list on each call, so callers may change it without touching the
                // table.
                return operatorsByName.Keys.ToList();
            }
        }

        public static string getReadyWave(string operatorName) {
            // Unlike getOperatorByName, this has no null guard: ContainsKey throws
            // ArgumentNullException for a null name. Unknown names and "NONE" both give null.
            if (operatorsByName.ContainsKey(operatorName) && operatorsByName[operatorName] != null)
            {
                return operatorsByName[operatorName].ReadyWave;
            }
            return null;
        }

        public static CueOperator getOperatorByName(string operatorName) {
            if (operatorName == null)
            {
                return null;
            }
            if (operatorsByName.ContainsKey(operatorName))
            {
                return operatorsByName[operatorName];

            }
            return null;
        }

    }
}
