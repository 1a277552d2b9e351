/*
 * Operator modes, stored as a byte: recording, playback, stopped, or paused.
 */
namespace WelraRo
{
    public enum CQOperatorMode : byte { RECORDING, PLAYBACK, STOPPED, PAUSED_PLAYBACK, PAUSED_RECORD };

}
