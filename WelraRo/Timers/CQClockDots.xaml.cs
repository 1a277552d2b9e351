using System.Windows.Controls;

namespace WelraRo.Timers
{
    /// <summary>
    /// The separator between two pairs of CQClockSevenSegment digits.
    /// </summary>
    public partial class CQClockDots : UserControl
    {
        /// <summary>
        /// Its look is defined in XAML, and CQTimerDots inherits it unchanged.
        /// </summary>
        public CQClockDots()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// The separator between the digits of the timers.
    /// </summary>
    public class CQTimerDots : CQClockDots
    {
    }
}
