using System;

namespace WelraRo
{
    // Turns the video position into the time code shown: shifted by the configured
    // offset, counted from the starting frame, at the configured frames per second.

    public class CQTimeCodeData
    {
        public CQTimeCodeData()
        {
            ConfiguredFPS = 24;
            ConfiguredStartingFrame = 1;
        }

        public int ConfiguredOffset { get; set; }           // milliseconds
        public int ConfiguredFPS { get; set; }
        public int ConfiguredStartingFrame { get; set; }

        public int VideoTime { get; set; }                  // milliseconds

        private int DisplayedMilliseconds
        {
            get { return Math.Max(0, VideoTime + ConfiguredOffset); }
        }

        public TimeSpan DisplayedTimeCode
        {
            // Integer division drops the milliseconds, so 61999 ms shows as 00:01:01 and the 999
            // ms remainder goes to the frame number.
            get { return TimeSpan.FromSeconds(DisplayedMilliseconds / 1000); }
        }

        public int DisplayedFrameNumber
        {
            // At 24 fps a 999 ms remainder gives 1 + 999*24/1000 = 1 + 23 = 24, so frames run from
            // the starting frame to starting frame plus fps minus one.
            get { return ConfiguredStartingFrame + (DisplayedMilliseconds % 1000) * ConfiguredFPS / 1000; }
        }
    }
}
