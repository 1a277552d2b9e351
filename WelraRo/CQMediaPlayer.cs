/*
 * Declares playback control for a video: play, pause, stop, volume, seeking, integer position and
 * duration, source, calibration and closing, plus a replaceable video controller.
 */
using WelraRo;
using WelraRo.Handlers;
using System;
using System.Windows.Controls;

namespace WelraRo
{
    public interface CQMediaPlayer
	{
		void setVideoController(CQVideoController videoController);
		CQVideoController getVideoController();

        void PlayVideo();
		void SetVolume(double value);
		void PauseVideo();
		void StopVideo();

		void UpdateVideoPosition(TimeSpan position);
		void UpdateVideoPosition();

        int GetVideoPosition();
		int GetVideoDuration();
		void SetVideoSource(Uri videoSource);
		void CalibrateMediaPlayer();
        void Close();
	}
}
