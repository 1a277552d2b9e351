/*
 * Kinds of marker placed on the video timeline for cueing.
 */
namespace WelraRo
{
    public enum CQVideoMarkerType { GOGO, GOSTART, CALLSTANDBYS, EVENTLATE, STOP };
}
