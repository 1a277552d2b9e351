/*
 * Opens a video file in a MediaPlayer and, once it has opened, moves its position to 1000 ticks
 * (0.1 ms).
 */
using System;
using System.Windows.Media;

namespace WelraRo.Components
{
    public class CQTestMedia
    {
        public MediaPlayer mp;

        public CQTestMedia(string videoFileName)
        {
            mp = new MediaPlayer();
            mp.MediaOpened += MediaPlayer_MediaOpened;
            mp.Open(new Uri(videoFileName));
        }

        private void MediaPlayer_MediaOpened(object sender, EventArgs e)
        {
            mp.Position = new TimeSpan(1000);
        }
    }
}
