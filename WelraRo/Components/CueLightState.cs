/*
 * States a cue light can be in, from off to go.
 */
namespace WelraRo.Components
{
    public enum CueLightState { OFF, STANDBY, READY, GO, CANCEL_STANDBY };
}
