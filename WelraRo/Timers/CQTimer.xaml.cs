/*
 * A stopwatch display: the Stopwatch holds the elapsed time, and a 50 ms forms timer only redraws
 * it as hours, minutes and seconds while running. Stop and Reset redraw at once, so the digits are
 * current after either.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;

namespace WelraRo.Timers
{
    /// <summary>
    /// The stage manager's stopwatch, shown like CQClock.
    /// </summary>
    public partial class CQTimer : UserControl
    {
        private System.Windows.Forms.Timer timer;
        private Stopwatch stopwatch = new Stopwatch();

        public CQTimer()
        {
            InitializeComponent();

            timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += new EventHandler(Timer_Tick);
            Display();
        }

        public void Start()
        {
            stopwatch.Start();
            timer.Start();
        }

        public void Stop()
        {
            stopwatch.Stop();
            timer.Stop();
            Display();
        }

        public void Reset()
        {
            // Stopwatch.Reset also stops the count, but it does not stop the redraw timer, which
            // keeps showing zeros.
            stopwatch.Reset();
            Display();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Display();
        }

        private void Display()
        {
            TimeSpan t = stopwatch.Elapsed;
            // Only the component values are shown: 1:05:42 sets the digits 0 1 0 5 4 2, and whole
            // days past 23 hours are not displayed.
            SetDigits(TenHours, SingleHours, t.Hours);
            SetDigits(TenMinutes, SingleMinutes, t.Minutes);
            SetDigits(TenSeconds, SingleSeconds, t.Seconds);
        }

        private static void SetDigits(CQClockSevenSegment tens, CQClockSevenSegment singles, int value)
        {
            tens.DisplayCharacter = (char)('0' + value / 10);
            singles.DisplayCharacter = (char)('0' + value % 10);
            tens.InvalidateVisual();
            singles.InvalidateVisual();
        }
    }
}
