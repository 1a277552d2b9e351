namespace WelraRo.Cues
{
    /*
     * Structure containing the complete name for CallQ (or other programs) to find a Cue.
     * CallQ can look up cues and cue lights according to these values.
     */
    public class CQCueName
    {
        public string CueLightName { get; set; }
        public int CueNumber { get; set; }
        public int CuePointNumber { get; set; }

        /// <summary>
        /// Values are stored as given, and nothing here validates them.
        /// </summary>
        public CQCueName(string cueLightName, int cueNumber, int cuePointNumber)
        {
            CueLightName = cueLightName;
            CueNumber = cueNumber;
            CuePointNumber = cuePointNumber;
        }
    }
}
