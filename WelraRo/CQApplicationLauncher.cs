/*
 * Contract for starting an application and reporting its numeric ID.
 */
namespace WelraRo
{
    public interface CQApplicationLauncher
    {
        void LaunchApplication();
		int GetApplicationID();
	}
}
