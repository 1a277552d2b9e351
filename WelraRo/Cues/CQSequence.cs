/*
 * Groups a start and end event under a sequence number and derives display text from them. The
 * sequence name is the start event's standby text, and the duration is the end event's scheduled
 * time minus the start event's.
 */
using System;

namespace WelraRo.Cues
{
    public class CQSequence
    {
        public int SequenceNumber;

        public CQEvent StartEvent;

        private CQEvent EndEvent;

        public CQSequence(int sequenceNumber, CQEvent startEvent, CQEvent endEvent)
        {
            SequenceNumber = sequenceNumber;
            StartEvent = startEvent;
            EndEvent = endEvent;
        }

        private int StartTime => StartEvent.ScheduledTime;

        private int EndTime => EndEvent.ScheduledTime;

        private int Duration => EndTime - StartTime;

        public string SequenceName => StandbyDisplayString;

        public string SequenceDuration
        {
            get
            {
                // The difference is read as milliseconds, so a start at 10000 and an end at 105000
                // give 95000, which shows as 01:35.
                TimeSpan timeSpan = TimeSpan.FromMilliseconds(Duration);
                // The backslash escapes the colon, which a custom TimeSpan format needs before it
                // treats the colon as literal text.
                String displayStringFormat = "mm\\:ss";
                return timeSpan.ToString(displayStringFormat);
            }
        }

        /*
        * Text to be displayed in standby mode; equivalent to StartEvent.StandbyText
        */
        public string StandbyDisplayString => StartEvent.StandbyText;

    }
}
