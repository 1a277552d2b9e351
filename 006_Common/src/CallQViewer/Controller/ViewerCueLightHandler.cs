using WelraRo.Components;
using WelraRo.Handlers;

namespace CallQViewer
{
    class ViewerCueLightHandler : CQCueLightHandler
    {
        private ViewerController controller;

        public ViewerCueLightHandler(ViewerController viewerController)
        {
            controller = viewerController;
        }

        public override void HandleGo(CueLight cueLight)
        {
            controller.HandleGo(cueLight);
        }

        public override void HandleNotifyStandby(CueLight cueLight)
        {
            controller.HandleNotifyStandby(cueLight);
        }

        public override void HandleStandby(CueLight cueLight)
        {
            controller.HandleStandby(cueLight);
        }
    }
}
