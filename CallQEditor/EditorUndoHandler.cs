/*
 * Keeps an undo history of show snapshots. The constructor stores a clone of the starting show,
 * and Push appends a clone after each change. Pop drops the newest entry and returns a refactored
 * clone of the entry before it, or of the starting show when none remain. PendingCount tracks how
 * many pushes can still be undone and drives UpdatesPending.
 */
using WelraRo;
using WelraRo.Cues;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CallQEditor
{
    public class EditorUndoHandler
    {
        List<CQShow> PendingUpdates;
        int PendingCount;
        CQShow InitialShow;

        public EditorUndoHandler(CQShow show)
        {
            PendingCount = 0;
            PendingUpdates = new List<CQShow>();
            InitialShow = show.Clone();
        }

        /// <summary>
        /// Returns the entry before the newest one without removing anything; with zero or one
        /// entries that is the initial show. Example: with three entries it returns index 1. Unlike
        /// Pop, it returns the stored instance rather than a clone.
        /// </summary>
        public CQShow GetRollbackShow()
        {
            if(PendingUpdates.Count == 0)
            {
                return InitialShow;
            }

            if (PendingUpdates.Count == 1)
            {
                return InitialShow;
            }

            int index = PendingUpdates.Count - 2;
            
            return PendingUpdates[index];

        }

        public void Push(CQShow show)
        {
            CQShow copiedShow = show.Clone();

            PendingUpdates.Add(copiedShow);
            PendingCount = PendingCount + 1;
        }

        public bool UpdatesPending()
        {
            return PendingCount > 0;
        }

        public CQShow Pop()
        {
            int index;

            if(PendingUpdates.Count > 0)
            {
                index = PendingUpdates.Count - 1;
                PendingUpdates.RemoveAt(index);
            }

            if (PendingUpdates.Count > 0)
            {
                index = PendingUpdates.Count - 1;
                // The caller gets a clone, so edits it makes do not change the snapshot still held
                // in the history.
                CQShow returnedShow = PendingUpdates[index].Clone();
                returnedShow.RefactorShow();

                PendingCount = PendingCount - 1;

                return returnedShow;
            }
            else
            {
                CQShow returnedShow = InitialShow.Clone();
                returnedShow.RefactorShow();

                PendingCount = 0;

                return returnedShow;
            }               
        }

        public void ClearUpdates()
        {
            PendingUpdates = new List<CQShow>();
            PendingCount = 0;
        }
    }
}
