/*
 * Writes a show thumbnail image into the show's data folder, but only if one is not already there.
 * It grabs a frame from the video at the show's thumbnail offset and falls back to a copy of the
 * default icon if the grab throws.
 */
using WelraRo;
using WelraRo.Cues;
using System;
using System.IO;

namespace CallQEditor
{
    public class EditorThumbnailSaver
    {
        public static void SaveThumbnail(CQShow show)
        {
            string thumbnailFile = show.PathToShowData + "/" + CQGlobals.ShowThumbnailFilename;
            /* If we already have a Show icon */
            if (File.Exists(thumbnailFile))
            {
                return;
            }

            CQVideoGrabber thumbnailGrabber = new CQVideoGrabber(show.FullPathToVideo, show.VideoThumbnailOffset, thumbnailFile);

            /* Allow time for removal of temp videos */
            System.Threading.Thread.Sleep(2000);

            try
            {
                thumbnailGrabber.WritePng();
            }
            catch (Exception ex)
            {
                // Any exception from the grab is logged and then replaced by the default icon, so
                // the show still ends up with a thumbnail.
                CQLogger.ApplicationException(ex);
                WriteDefaultThumbnail(thumbnailFile);
            }

        }

        private static void WriteDefaultThumbnail(string destFile)
        {
            File.Copy(CQGlobals.PATH_TO_DEFAULT_SHOW_ICON, destFile);
        }
    }
}
