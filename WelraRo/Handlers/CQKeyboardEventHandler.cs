/*
 * Defines twelve standby keys, twelve go keys, timer start and reset, plus DUMMY and NONE, and a
 * handler for key press and release events.
 */
using System.Windows.Input;


namespace WelraRo.Handlers
{
    public enum CQKey { SB01, SB02, SB03, SB04, SB05, SB06, SB07, SB08, SB09, SB10, SB11, SB12, GO01, GO02, GO03, GO04, GO05, GO06, GO07, GO08, GO09, GO10, GO11, GO12, TIMER_START, TIMER_RESET, DUMMY, NONE };


    public interface CQKeyboardEventHandler
    {
        void HandleKeyUp(KeyEventArgs e);
        void HandleKeyPress(KeyEventArgs e);
    }
}
