/*
 * Kinds of event in a cue sequence, from start to stop.
 */
namespace WelraRo.Cues
{
    public enum CQEventType { START, CUE, CHECKPOINT, STOP };
}
