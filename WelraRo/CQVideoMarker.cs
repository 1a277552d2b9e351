/*
 * Pairs a scheduled time with an event and a marker type; DebugString dereferences VideoEvent, so
 * that event must be non-null when it is called.
 */
using System;
using WelraRo.Cues;

namespace WelraRo
{
	
	public class CQVideoMarker
	{
	   public int ScheduledTime { get; set; }
	   public CQEvent VideoEvent;
	   public CQVideoMarkerType MarkerType { get; set; }
	   
		public CQVideoMarker(int scheduledTime, CQEvent videoEvent, CQVideoMarkerType markerType)
		{
			ScheduledTime = scheduledTime;
			VideoEvent = videoEvent;
			MarkerType = markerType;
		}
		
		public string DebugString()
		{
			return String.Format("scheduledTime:{0}, evt:{1}, mtype:{2}", ScheduledTime, VideoEvent.DebugString, MarkerType);
		}
	}
}
