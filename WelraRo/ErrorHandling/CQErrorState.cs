/*
 * Holds a mutable set of values for error handling: media time, cueing mode, the current event,
 * the event that started the current sequence, and a checkpoint standby time. It offers two debug
 * dumps. Both dumps read CurrentEvent's DebugString, and LogDebug also reads
 * CurrentSeqStartEvent's, so those events must be set before either is used.
 */
using WelraRo.Cues;

namespace WelraRo.ErrorHandling
{
    public class CQErrorState
    {
        public int MediaTime { get; set; }

        public CQCueingMode CueingMode { get; set; }

        public CQEvent CurrentEvent { get; set; }

        public CQEvent CurrentSeqStartEvent { get; set; }

        public int CheckpointStandbyTime { get; set; }

        /// <summary>
        /// One-line summary. It leaves out CurrentSeqStartEvent, which only LogDebug writes.
        /// </summary>
        public string DebugString
        {
            get
            {
                return string.Format("ErrorState: medTime:{0},CueingMode:{1},CurrentEvent:{2}, CheckpointStandbyTime:{3}",
                    this.MediaTime,
                    this.CueingMode,
                    this.CurrentEvent.DebugString,
                    this.CheckpointStandbyTime);
            }
        }

        /// <summary>
        /// Writes a header and then each value as its own debug line under the
        /// CQLogger.ErrorHandling category.
        /// </summary>
        public void LogDebug()
        {
            CQLogger.Debug("ErrorState:",CQLogger.ErrorHandling);
            CQLogger.Debug("MediaTime:" + this.MediaTime.ToString(), CQLogger.ErrorHandling);
            CQLogger.Debug("CueingMode:" + this.CueingMode.ToString(), CQLogger.ErrorHandling);
            CQLogger.Debug("CurrentEvent:" + this.CurrentEvent.DebugString, CQLogger.ErrorHandling);
            CQLogger.Debug("CurrentSeqStartEvent:" + this.CurrentSeqStartEvent.DebugString, CQLogger.ErrorHandling);
            CQLogger.Debug("CheckpointStandbyTime:" + this.CheckpointStandbyTime.ToString(), CQLogger.ErrorHandling);
        }
    }
}
