/*
 * Callbacks a cue light raises for go, standby and standby notification.
 */
using WelraRo.Components;

namespace WelraRo.Handlers
{
    public interface CQCueLightEventHandler
    {
        void HandleGo(CueLight cueLight);
        void HandleStandby(CueLight cueLight);
        void HandleNotifyStandby(CueLight cueLight);
    }
}
