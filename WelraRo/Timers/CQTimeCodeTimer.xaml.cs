/*
 * Shows the video's time code as hours, minutes, seconds and frames on eight digit controls. The
 * constructor only creates the timer, so Initialise must supply the time code data and video
 * controller, and Start must be called. Each 10 ms tick reads the video position, hands it to the
 * time code data, and reads back the time and frame number to show. The digit methods remember the
 * last value drawn in each place and redraw only the places that change.
 */
using WelraRo.Handlers;
using System;
using System.Windows.Controls;

namespace WelraRo.Timers
{
    /// <summary>
    /// Interaction logic for CQTimeCodeTimer.xaml
    /// </summary>
    public partial class CQTimeCodeTimer : UserControl
    {
        private CQTimeCodeData TimeCodeData;
        private System.Windows.Forms.Timer timer;
        private CQVideoController VideoController;

        private readonly int TIMER_INTERVAL = 10;

        /// <summary>
        /// Starting every cache at -1, which no digit 0 to 9 can equal, makes the first update draw
        /// every place.
        /// </summary>
        private int CurrentHoursTens = -1;
        private int CurrentMinutesTens = -1;
        private int CurrentSecondsTens = -1;
        private int CurrentHoursSingles = -1;
        private int CurrentMinutesSingles = -1;
        private int CurrentSecondsSingles = -1;
        private int CurrentFrameTens = -1;
        private int CurrentFrameSingles = -1;

        public CQTimeCodeTimer()
        {
            InitializeComponent();

            timer = new System.Windows.Forms.Timer();
            timer.Interval = TIMER_INTERVAL;
            timer.Tick += new EventHandler(Timer_Tick);
        }

        public void Initialise(CQTimeCodeData timeCodeData, CQVideoController videoController)
        {
            TimeCodeData = timeCodeData;
            VideoController = videoController;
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
            CQLogger.Debug("TimeCde Updayte STart");
            // Only the controller is tested here; Update expects Initialise to have set
            // TimeCodeData as well.
            if (VideoController == null) { return; }
            int videoPosition = VideoController.GetVideoPosition();
            CQLogger.Debug(string.Format("TimeCde Updayte video pos {0}", videoPosition));
            // The position is stored before DisplayedTimeCode and DisplayedFrameNumber are read,
            // because both are read back from this same data object after the update.
            TimeCodeData.VideoTime = videoPosition;

            TimeSpan t = TimeCodeData.DisplayedTimeCode;

            int h = t.Hours;
            int m = t.Minutes;
            int s = t.Seconds;
            int frameNumber = TimeCodeData.DisplayedFrameNumber;

            DisplayTime(h, m, s);
            DisplayFrameNumber(frameNumber);
        }
        #pragma warning restore S3149

        private void Timer_Tick(object sender, System.EventArgs e)
        {
            if (VideoController == null) { return; }
            Update();
        }

        /// <summary>
        /// Each place is compared with its cached digit, and only changed places are set and
        /// invalidated. Example: going from 13:59:59 to 14:00:00 redraws the hours units and all
        /// four minute and second places, but not the hours tens, which stays 1.
        /// </summary>
        private void DisplayTime(int hrs, int mns, int scs)
        {
            int tmpVal;

            tmpVal = hrs / 10;
            if (tmpVal != CurrentHoursTens)
            {
                CurrentHoursTens = tmpVal;
                TenHours.DisplayCharacter = (char)('0' + tmpVal);
                TenHours.InvalidateVisual();
            }
            tmpVal = hrs % 10;
            if (tmpVal != CurrentHoursSingles)
            {
                CurrentHoursSingles = tmpVal;
                SingleHours.DisplayCharacter = (char)('0' + tmpVal);
                SingleHours.InvalidateVisual();
            }

            tmpVal = mns / 10;
            if (tmpVal != CurrentMinutesTens)
            {
                CurrentMinutesTens = tmpVal;
                TenMinutes.DisplayCharacter = (char)('0' + tmpVal);
                TenMinutes.InvalidateVisual();
            }
            tmpVal = mns % 10;
            if (tmpVal != CurrentMinutesSingles)
            {
                CurrentMinutesSingles = tmpVal;
                SingleMinutes.DisplayCharacter = (char)('0' + tmpVal);
                SingleMinutes.InvalidateVisual();
            }

            tmpVal = scs / 10;
            if (tmpVal != CurrentSecondsTens)
            {
                CurrentSecondsTens = tmpVal;
                TenSeconds.DisplayCharacter = (char)('0' + tmpVal);
                TenSeconds.InvalidateVisual();
            }
            tmpVal = scs % 10;
            if (tmpVal != CurrentSecondsSingles)
            {
                CurrentSecondsSingles = tmpVal;
                SingleSeconds.DisplayCharacter = (char)('0' + tmpVal);
                SingleSeconds.InvalidateVisual();
            }
        }

        /// <summary>
        /// Frame numbers are split the same way, e.g. frame 24 shows '2' and '4'; each pair of
        /// places shows values from 0 to 99.
        /// </summary>
        private void DisplayFrameNumber(int val)
        {
            int tmpVal;

            tmpVal = val / 10;
            if (tmpVal != CurrentFrameTens)
            {
                CurrentFrameTens = tmpVal;
                TenFrames.DisplayCharacter = (char)('0' + tmpVal);
                TenFrames.InvalidateVisual();
            }
            tmpVal = val % 10;
            if (tmpVal != CurrentFrameSingles)
            {
                CurrentFrameSingles = tmpVal;
                SingleFrames.DisplayCharacter = (char)('0' + tmpVal);
                SingleFrames.InvalidateVisual();
            }
        }
    }
}
