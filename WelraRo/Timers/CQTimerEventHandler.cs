/*
 * Callback invoked when a timer completes.
 */
namespace WelraRo.Timers
{
    public interface CQTimerEventHandler
    {
        void HandleTimerComplete();
    }
}
