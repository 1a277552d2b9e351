/*
 * Wraps a WPF MediaPlayer that plays an operator's ready sound. The file is located at
 * TalsaLixAppBaseDir + "Audio\" + the wave name from CueOperators. Play and the end-of-media
 * handler both rewind to zero, so every Play starts from the beginning.
 */
using System;
using WelraRo.Operators;
using System.Windows.Media;

namespace WelraRo.Components
{
    class CueLightSoundPlayer
    {
        private MediaPlayer soundPlayer;

        public CueLightSoundPlayer(string operatorName)
        {
            soundPlayer = new MediaPlayer();
            soundPlayer.Volume = CQGlobals.INITIAL_OPERATORS_VOLUME;
            soundPlayer.MediaEnded += new EventHandler(SoundPlayer_MediaEnded);

            string waveName = CueOperators.getReadyWave(operatorName);
            Uri soundUri = new Uri(CQGlobals.TalsaLixAppBaseDir + @"Audio\" + waveName);

            // Rebuilds an absolute URI from the combined path's AbsoluteUri string before opening
            // it.
            Uri uri = new Uri(soundUri.AbsoluteUri, UriKind.Absolute);
            // This replaces INITIAL_OPERATORS_VOLUME from above, so the sound stays silent until
            // Volume is set.
            soundPlayer.Volume = 0;
            soundPlayer.Open(uri);

        }

        private void SoundPlayer_MediaEnded(object sender, EventArgs e)
        {
            // Stopping and rewinding when playback ends leaves the player ready to replay from
            // zero.
            soundPlayer.Stop();
            soundPlayer.Position = new TimeSpan(0);
        }

        public void Play()
        {
            soundPlayer.Position = new TimeSpan(0);
            soundPlayer.Play();
        }

        public double Volume
        {
            get { return soundPlayer.Volume; }
            set { soundPlayer.Volume = value; }
        }
    }
}
