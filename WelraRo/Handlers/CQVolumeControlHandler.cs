/*
 * Callbacks that receive the new volume value for each of three channels.
 */
namespace WelraRo.Handlers
{
    public interface CQVolumeControlHandler
    {
        void channel1VolumeChanged(double newVal);
        void channel2VolumeChanged(double newVal);
        void channel3VolumeChanged(double newVal);
    }
}
