/*
 * Callbacks for media open and end, markers, position changes, cueing and timer ticks from video
 * playback.
 */
namespace WelraRo.Handlers
{
    public interface CQVideoEventHandler
    {
        void HandleMediaOpened();
        void HandleVideoMarkerEvent(CQVideoMarker  videoMarker);
        void HandleVideoPositionEvent(int videoPosition);
        void HandleVideoCued(int newVideoTime);
        void HandleMediaEnded();
        void HandleVideoTimerTick();
    }
}
