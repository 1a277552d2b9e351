/*
 * Plays a looped audience sound whose volume a dispatcher timer moves toward a target in steps of
 * 0.05 every 100 ms, never setting it above MAX_VOLUME. Start opens the audio the first time and
 * plays it. Fade and FadeUp set the target and start the timer, and Stop halts both and resets the
 * volume to zero.
 */
using System;
using System.Windows.Media;
using System.Windows.Threading;
using WelraRo;

namespace MiroVia
{
    /// <summary>
    /// The audience in the auditorium: a looped sound that fades up at front-of-house
    /// clearance, fades down when the curtain goes up, and never goes above MAX_VOLUME.
    /// </summary>
    public class CQAudience
    {
        private static readonly int FADE_STEP_MILLIS = 100;
        private static readonly double FADE_STEP = 0.05;

        private readonly MediaPlayer player = new MediaPlayer();
        private readonly DispatcherTimer fadeTimer = new DispatcherTimer();
        private double maxVolume = CQGlobals.INITIAL_FOH_VOLUME;
        private double targetVolume;
        private bool opened;

        public CQAudience()
        {
            player.MediaEnded += Player_MediaEnded;
            player.Volume = 0;
            fadeTimer.Interval = TimeSpan.FromMilliseconds(FADE_STEP_MILLIS);
            fadeTimer.Tick += FadeTimer_Tick;
        }

        public double MAX_VOLUME
        {
            get { return maxVolume; }
            set
            {
                maxVolume = value;
                // Lowering the limit also lowers a pending fade target and the current volume, so
                // a fade in progress cannot finish above the new limit.
                if (targetVolume > maxVolume) targetVolume = maxVolume;
                if (player.Volume > maxVolume) player.Volume = maxVolume;
            }
        }

        public void Start()
        {
            if (!opened)
            {
                player.Open(new Uri(CQGlobals.AudienceAudioPath));
                opened = true;
            }
            player.Play();
        }

        public void Stop()
        {
            fadeTimer.Stop();
            player.Stop();
            player.Volume = 0;
        }

        // Fades the audience down to silence.
        public void Fade()
        {
            targetVolume = 0;
            fadeTimer.Start();
        }

        // Fades the audience up to MAX_VOLUME.
        public void FadeUp()
        {
            targetVolume = maxVolume;
            fadeTimer.Start();
        }

        private void FadeTimer_Tick(object sender, EventArgs e)
        {
            double volume = player.Volume;
            // Steps toward the target without overshooting it: from 0.62 toward 0 the next value
            // is 0.57, and from 0.02 it is clamped to 0.
            volume = volume < targetVolume ? Math.Min(targetVolume, volume + FADE_STEP) : Math.Max(targetVolume, volume - FADE_STEP);
            player.Volume = Math.Min(volume, maxVolume);
            // When the target is reached the timer stops. A fade to silence also pauses playback,
            // so a later FadeUp is heard only once Start plays the sound again.
            if (player.Volume == targetVolume)
            {
                fadeTimer.Stop();
                if (targetVolume == 0) player.Pause();
            }
        }

        private void Player_MediaEnded(object sender, EventArgs e)
        {
            // Rewinding and replaying each time the sound ends makes it loop.
            player.Position = TimeSpan.Zero;
            player.Play();
        }
    }
}
