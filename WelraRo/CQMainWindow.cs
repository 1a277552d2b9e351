/*
 * Declares what a main window exposes: its media player, clock, timer and WPF MediaElement.
 */
using WelraRo.Handlers;
using WelraRo.Timers;
using System.Windows.Controls;

namespace WelraRo
{
    public interface CQMainWindow
    {
        CQMediaPlayer GetMediaPlayer();

        CQClock GetClock();

        CQTimer GetTimer();

        MediaElement GetMediaElement();
    }
}
