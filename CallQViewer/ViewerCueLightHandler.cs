/*
 * Relays cue-light events to the viewer by passing each go, standby and standby-notification
 * callback unchanged to the ViewerController supplied at construction.
 */
using WelraRo.Components;
using WelraRo.Handlers;

namespace CallQViewer
{
    class ViewerCueLightHandler : CQCueLightEventHandler
    {
        /// <summary>
        /// Assigned only in the constructor; every event method dereferences it, so it must be
        /// non-null before events arrive.
        /// </summary>
        private ViewerController controller;

        public ViewerCueLightHandler(ViewerController viewerController)
        {
            controller = viewerController;
        }

        public void HandleGo(CueLight cueLight)
        {
            controller.HandleGo(cueLight);
        }

        public void HandleNotifyStandby(CueLight cueLight)
        {
            controller.HandleNotifyStandby(cueLight);
        }

        public void HandleStandby(CueLight cueLight)
        {
            controller.HandleStandby(cueLight);
        }
    }
}
