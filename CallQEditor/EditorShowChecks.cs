/*
 * Validates a loaded CQShow before the editor acts on it, and reports the first problem found in a
 * modal dialog instead of letting an exception escape. Each public method runs private helpers in
 * a fixed order, and each helper signals failure by throwing CQApplicationException with one of
 * the fixed messages. The public method catches that exception, copies its message into the single
 * dialog config built in the constructor, shows the dialog and returns false. A true result means
 * every requested check passed.
 */
using WelraRo;
using WelraRo.Dialogs;
using WelraRo.ErrorHandling;
using System.IO;
using System.Windows;

namespace CallQEditor
{
   public class EditorShowChecks
    {
        private static readonly string SHOW_NOT_LOADED_TEXT = @"
The show cannot be loaded. Please check the show configuration
";

        private static readonly string VIDEO_NOT_FOUND_TEXT = @"
The video file configured for this show cannot be found. Please check the show configuration
";

        private static readonly string NO_CUE_LIGHTS_TEXT = @"
There are no cue lights defined for this show. Please check the show configuration
";

        private static readonly string NO_CUES_TEXT = @"
There are no cues defined for this show. Please check the show configuration
";

        private readonly Window OwningWindow;
        /// <summary>
        /// Every failure path shares this config, and MessageText is overwritten just before each
        /// dialog is shown.
        /// </summary>
        private readonly CQModalDialogConfig ExceptionDialogConfig;

        public EditorShowChecks(Window owningWindow)
        {
            OwningWindow = owningWindow;
            ExceptionDialogConfig = new CQModalDialogConfig(OwningWindow, "CallQ Studio", "Show Error", "", "Continue");
        }

        /// <summary>
        /// The null checks run every time, then only the flagged checks, in the order cue lights,
        /// video, cues. With all three flags true it runs the same checks as CheckShow(show).
        /// </summary>
        public bool CheckShow(CQShow show, bool checkCueLights, bool checkVideo, bool checkCues)
        {
            try
            {
                CheckNotNull(show);
                if (checkCueLights) CheckCueLightsDefined(show);
                if (checkVideo) CheckVideoFound(show);
                if (checkCues) CheckCuesDefined(show);
               
            }
            catch (CQApplicationException ex)
            {
                ExceptionDialogConfig.MessageText = ex.Message;
                CQModalDialog dialog = new CQModalDialog(ExceptionDialogConfig);
                dialog.ShowDialog();
                return false;
            }
            return true;
        }


        /// <summary>
        /// Only the null checks apply here, so a show with no cue lights, no cues or no video file
        /// still passes.
        /// </summary>
        public bool CheckShowForBackup(CQShow show)
        {
            try
            {
                CheckNotNull(show);
            }
            catch (CQApplicationException ex)
            {
                ExceptionDialogConfig.MessageText = ex.Message;
                CQModalDialog dialog = new CQModalDialog(ExceptionDialogConfig);
                dialog.ShowDialog();
                return false;
            }
            return true;
        }

        public bool CheckShow(CQShow show)
        {
 
                try
                {
                    CheckNotNull(show);
                    CheckCueLightsDefined(show);
                    CheckVideoFound(show);
                    CheckCuesDefined(show);
                }
                catch (CQApplicationException ex)
                {
                    ExceptionDialogConfig.MessageText = ex.Message;
                    CQModalDialog dialog = new CQModalDialog(ExceptionDialogConfig);
                    dialog.ShowDialog();
                    return false;
                }
                return true;
        }

        /// <summary>
        /// A show passes with three or more events. With exactly two it passes only if the first
        /// event has operator cues: a count of 2 with Events[0].OperatorCues.Count of 0 throws, and
        /// a count of 2 with one cue passes.
        /// </summary>
        private void CheckCuesDefined(CQShow show)
        {
            // Empty cues array contains CQEventTypes.Info = END marker, CQEventTypes.EndOfVideo entries only
            if (show.Events.Count < 2 || (show.Events.Count == 2 && show.Events[0].OperatorCues.Count == 0))
                throw new CQApplicationException(NO_CUES_TEXT);
        }

        private void CheckVideoFound(CQShow show)
        {
            // A streamed show has no local file to test, so the existence check is skipped.
            if (show.StreamVideo) return;

            // File.Exists returns false rather than throwing for a null or empty path, so an unset
            // path also fails here.
            if (!File.Exists(show.PathToVideoFile))
                throw new CQApplicationException(VIDEO_NOT_FOUND_TEXT);
        }

        /// <summary>
        /// Every missing part gives the same not-loaded message. This runs first in each public
        /// method so the helpers after it can use show and its CueLightsConfig.
        /// </summary>
        private void CheckNotNull(CQShow show)
        {
            if (show == null) throw new CQApplicationException(SHOW_NOT_LOADED_TEXT);
            if (show.EventsConfig == null) throw new CQApplicationException(SHOW_NOT_LOADED_TEXT);
            if (show.CueLightsConfig == null) throw new CQApplicationException(SHOW_NOT_LOADED_TEXT);
            if (show.ShowProperties == null) throw new CQApplicationException(SHOW_NOT_LOADED_TEXT);
        }

        private void CheckCueLightsDefined(CQShow show)
        {
            if (show.CueLightsConfig.CueLightConfigs.Count == 0)
            {
                throw new CQApplicationException(NO_CUE_LIGHTS_TEXT);
            }
        }

     
    }
}
