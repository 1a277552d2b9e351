/*
 * Captures a still frame from a local video file. The constructor opens the file in a muted,
 * scrubbing MediaPlayer, seeks to the requested millisecond and blocks for two seconds while the
 * asynchronous load proceeds. A frame is then drawn at the video's natural size into a 96 dpi
 * bitmap, frozen and kept in CapturedFrame. GetBitmapFrame(int) seeks again before capturing and
 * returns that field, and WritePng encodes it to the destination file.
 */
using System;
using System.IO;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Threading;

using System.Threading;

using WelraRo.ErrorHandling;

namespace WelraRo
{
	public class CQVideoGrabber
	{
		private MediaPlayer mp = new MediaPlayer();
        private DispatcherTimer watchdogTimer = new DispatcherTimer();
        private bool VideoOpened { get; set; }
        public bool VideoLoaded
        {
            get
            {
                // Returns false until the media has reported a duration and non-zero dimensions,
                // and also when the requested position lies past the end; for example, a 5000 ms
                // clip with position 6000 gives false.
                if (player == null) return false;

				Duration duration = player.NaturalDuration;
				if (!duration.HasTimeSpan) return false;

				int totalMillis = (int)duration.TimeSpan.TotalMilliseconds;
				if (VideoPosition > totalMillis) return false;

				if (player.NaturalVideoWidth == 0) return false;
				if (player.NaturalVideoHeight == 0) return false;

				return true;
            }
        }

		BitmapFrame CapturedFrame;
		MediaPlayer player;
		int VideoPosition;
		string DestFile;

		public CQVideoGrabber(string videoURL, int videoPosition, string destFile)
		{
			VideoOpened = false;
			VideoPosition = videoPosition;				// time in ms
			DestFile = destFile;
			
			player = new MediaPlayer();
			// Scrubbing lets a paused player update its frame after each seek, which makes a frame
			// available without playing.
			player.ScrubbingEnabled = true;
			player.Volume = 0;
                        
            // For a missing file VideoOpened stays false, so later captures do nothing.
            if (!File.Exists(videoURL))
                return;

            player.Open(new Uri(videoURL));
			player.Position = TimeSpan.FromMilliseconds(VideoPosition);
			player.Pause();

			// Blocks the calling thread; if loading takes longer than two seconds, VideoLoaded is
			// still false and no frame is taken.
			System.Threading.Thread.Sleep(2000);
                        
            VideoOpened = true;

        }

        private void GetBitmapFrame()
        {
            if (!VideoOpened) return;

            if (!VideoLoaded) return;

			int w = player.NaturalVideoWidth;
			int h = player.NaturalVideoHeight;
            var renderTarget = new RenderTargetBitmap(w, h, 96, 96, PixelFormats.Pbgra32);
			
			DrawingVisual dv = new DrawingVisual();
			using (DrawingContext dc = dv.RenderOpen())
			{
				dc.DrawVideo(player, new Rect(0, 0, w, h));
			}
            renderTarget.Render(dv);
			// Freezing makes the frame read-only and usable from other threads.
			CapturedFrame = BitmapFrame.Create(renderTarget).GetCurrentValueAsFrozen() as BitmapFrame;

           }
        
        /// <summary>
        /// If the new capture does not happen, this returns the frame from an earlier capture, or
        /// null if there was none.
        /// </summary>
        public BitmapFrame GetBitmapFrame(int videoPosition)
        {
        	player.Position = TimeSpan.FromMilliseconds(videoPosition);
			player.Pause();
			System.Threading.Thread.Sleep(2000);
            GetBitmapFrame();
            return CapturedFrame;
        }

        public void WritePng()
		{
			if (!VideoLoaded)
				throw new CQApplicationException("Video not loaded");

			GetBitmapFrame();
			
			if (CapturedFrame == null)
				throw new CQApplicationException("Frame not captured");
			
			try {
				BitmapEncoder encoder = new PngBitmapEncoder();
				encoder.Frames.Add(CapturedFrame);
				using (var fileStream = System.IO.File.Create(DestFile))
				{
				    encoder.Save(fileStream);
				}
			} catch(Exception e) {
            	// Only the message survives; the original exception type and stack trace are not
            	// kept.
            	throw new CQApplicationException(e.Message);
			}
		}

	}
}
