/*
 * Shows the current local time on six digit controls. The timer starts in the constructor and
 * keeps running until Stop or Dispose is called, and two buttons switch between 24-hour and
 * 12-hour display.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Timers
{
    /// <summary>
    /// Interaction logic for CQClock.xaml
    /// </summary>
    public partial class CQClock : UserControl, IDisposable
    {
        private System.Windows.Forms.Timer timer;
        private bool hr24 = true;

        public CQClock()
        {
            InitializeComponent();

            /// setup our timer
            timer = new System.Windows.Forms.Timer();
            // Ticking every 50 ms means a change of second reaches the display within about 50 ms.
            timer.Interval = 50;
            timer.Tick += new EventHandler(Timer_Tick);

            timer.Start();

        }

        public void Stop()
        {
            timer.Stop();
        }

        private void Timer_Tick(object sender, System.EventArgs e)
        {
            DateTime t = DateTime.Now;          // local time

            int h = t.Hour;
            int m = t.Minute;
            int s = t.Second;

            // In 12-hour mode, 13 to 23 become 1 to 11 and hour 0 becomes 12, while 12 stays 12;
            // for example, 00:30 shows as 12:30.
            if (h > 12 && !hr24)
            {
                h -= 12;
            }

            if (h == 0 && !hr24)
            {
                h = 12;
            }

            // Each two-digit value is split into a tens character and a units character, e.g. 7
            // minutes gives '0' and '7'; all six digits are redrawn on every tick.
            TenHours.DisplayCharacter = (char)('0' + (h / 10));
            SingleHours.DisplayCharacter = (char)('0' + h % 10);

            TenMinutes.DisplayCharacter = (char)('0' + (m / 10));
            SingleMinutes.DisplayCharacter = (char)('0' + m % 10);

            TenSeconds.DisplayCharacter = (char)('0' + (s / 10));
            SingleSeconds.DisplayCharacter = (char)('0' + s % 10);

            TenHours.InvalidateVisual();
            SingleHours.InvalidateVisual();

            TenMinutes.InvalidateVisual();
            SingleMinutes.InvalidateVisual();

            TenSeconds.InvalidateVisual();
            SingleSeconds.InvalidateVisual();

        }

        private void Btn12_Click(object sender, RoutedEventArgs e)
        {
            hr24 = false;
        }

        private void Btn24_Click(object sender, RoutedEventArgs e)
        {
            hr24 = true;
        }

        #region IDisposable implementation

        /// <summary>
        /// Releases the timer, whereas Stop only halts it.
        /// </summary>
        public void Dispose()
        {
            timer.Dispose();
        }

        #endregion
    }
}
