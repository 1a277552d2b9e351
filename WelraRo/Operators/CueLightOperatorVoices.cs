/*
 * Plays an operator's standby voice through one lazily created CueLightSoundPlayer per operator
 * name. Operators with no voice file are skipped, and nothing plays while the shared static flag
 * is set. The Volume set here is pushed to every existing player and applied again before each
 * play.
 */
using System.Collections.Generic;
using WelraRo.Components;

namespace WelraRo.Operators
{
    // The operators' "standing by" voices, one sound player per operator.

    public class CueLightOperatorVoices
    {
        /// <summary>
        /// Static, so setting it silences all instances at once.
        /// </summary>
        public static bool SuppressOperatorVoices { get; set; }

        public static List<string> EditorSelectableOperatorNames
        {
            get { return CueOperators.OperatorNames; }
        }

        private readonly Dictionary<string, CueLightSoundPlayer> players = new Dictionary<string, CueLightSoundPlayer>();
        private double volume = CQGlobals.INITIAL_OPERATORS_VOLUME;

        public double Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                foreach (CueLightSoundPlayer player in players.Values)
                {
                    player.Volume = value;
                }
            }
        }

        public void PlayVoiceForOperator(string operatorName)
        {
            if (SuppressOperatorVoices || GetVoiceFileForOperator(operatorName) == null)
            {
                return;
            }

            CueLightSoundPlayer player;
            if (!players.TryGetValue(operatorName, out player))
            {
                player = new CueLightSoundPlayer(operatorName);
                players[operatorName] = player;
            }
            // A player created after the last Volume change still gets the current volume here.
            player.Volume = volume;
            player.Play();
        }

        public string GetVoiceFileForOperator(string operatorName)
        {
            string waveName = operatorName == null ? null : CueOperators.getReadyWave(operatorName);
            // A null name, or no wave for the operator, gives null, which PlayVoiceForOperator
            // treats as nothing to play.
            return waveName == null ? null : CQGlobals.TalsaLixAppBaseDir + @"Audio\" + waveName;
        }
    }
}
