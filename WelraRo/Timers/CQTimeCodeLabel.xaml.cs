/*
 * Runs a 50 ms timer from construction that calls Update on every tick. Update reads the video
 * position and adds a one-hour offset to it; with no video controller set, it returns at once.
 */
using WelraRo.Handlers;
using System;
using System.Windows.Controls;

namespace WelraRo.Timers
{
    /// <summary>
    /// Interaction logic for CQTimeCodeLabel.xaml
    /// </summary>
    public partial class CQTimeCodeLabel : UserControl
    {
        private System.Windows.Forms.Timer timer;
        private TimeSpan OffsetFromVideoTime { get; set; }

        private readonly int TIMER_INTERVAL = 50;
        private int FrameUpdateInterval;
        /// <summary>
        /// Stores the per-frame interval as 1000 divided by the rate, e.g. 25 gives 40; setting 0
        /// throws DivideByZeroException.
        /// </summary>
        public int FramesPerSecond { set { FrameUpdateInterval = 1000 / value; } }

        private CQVideoController VideoController;

        public CQTimeCodeLabel()
        {
            InitializeComponent();

            // The arguments are days, hours, minutes and seconds, giving a one-hour offset, so
            // video time 0:02:05 becomes 1:02:05.
            OffsetFromVideoTime = new TimeSpan(0, 1, 0, 0);

            FramesPerSecond = 25;

            /// setup our timer
            timer = new System.Windows.Forms.Timer();
            timer.Interval = TIMER_INTERVAL;
            timer.Tick += new EventHandler(Timer_Tick);

            Start();
        }

        public void Start()
        {
            if (timer.Enabled) { return; }
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

#pragma warning disable S3149
        public void Update()
        {
            if (VideoController == null) { return; }

            TimeSpan videoTime = VideoController.VideoTimeSpan;
            TimeSpan t = videoTime.Add(OffsetFromVideoTime);

            int h = t.Hours;
            int m = t.Minutes;
            int s = t.Seconds;
            int ms = t.Milliseconds;
        }
#pragma warning restore S3149

        private void Timer_Tick(object sender, System.EventArgs e)
        {
            Update();
        }
    }
}
