/*
 * Holds a show name and event number as strings, both private.
 */
namespace WelraRo.Cues
{
    class CQTimedEvent
    {
        string ShowName { get; set; }
        string EventNumber { get; set; }


    }
}
