/*
 * Declares an abstract contract that turns a CQErrorState into CQRestartData; each subclass
 * decides how to derive the restart data.
 */
using WelraRo.Cues;
using WelraRo.ErrorHandling;
using System.Windows.Threading;

namespace WelraRo.Handlers
{
    public abstract class CQCheckpointHandler
    {
        public abstract CQRestartData GetRestartData(CQErrorState errorState);
    }

}
