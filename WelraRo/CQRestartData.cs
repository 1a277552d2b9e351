/*
 * Bundles a restart time and text, the current and previous sequence-end events, a cueing mode and
 * a clear-standbys flag, with a one-line debug rendering.
 */
using System;

using WelraRo.Cues;

namespace WelraRo
{
	public class CQRestartData
	{
		public int RestartTime { get; set; }
		public String RestartText { get; set; }
		public CQEvent CurrentEvent { get; set; }
		public CQEvent PreviousSequenceEndEvent { get; set; }
		public CQCueingMode CueingMode { get; set; }
		public bool ClearStandbys { get; set; }

		public string DebugString
		{
			// Dereferences CurrentEvent, so that event must be set before reading;
			// PreviousSequenceEndEvent is left out of the text.
			get { return String.Format("restartTime:{0}, restartText:{1}, CurrentEvent:{2}, CueingMode:{3}, ClearStandbys{4}", 
			                           RestartTime, 
			                           RestartText, 
			                           CurrentEvent.DebugString, 
			                           CueingMode.ToString(), 
			                           ClearStandbys); }
		}
		
	}
}
