/*
 * Checks a zip show archive in a fixed order and throws a CQApplicationException carrying the
 * first check that fails. The file must exist and open as a zip. It must hold the show file and a
 * show info entry that parses as valid with a non-blank name. When a video is required, it must
 * also hold at least one other file entry. On success the parsed show info is returned, and the
 * archive is closed whether the method returns or throws.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using WelraRo.ErrorHandling;

namespace WelraRo
{
    /// <summary>
    /// Checks a show archive: a .cqs export (show file, show info, thumbnail and video) or,
    /// without the video, a backup. Returns the show info it holds.
    /// </summary>
    public class CQShowArchiveValidator
    {
        public static readonly string ERRMSG_FILE_NOT_FOUND = "The show archive file cannot be found";
        public static readonly string ERRMSG_FILE_CANNOT_BE_OPENED = "The show archive file cannot be opened";
        public static readonly string ERRMSG_SHOW_FILE_MISSING = "The show archive does not contain a show file";
        public static readonly string ERRMSG_SHOW_INFO_INVALID = "The show archive does not contain valid show information";
        public static readonly string ERRMSG_VIDEO_MISSING = "The show archive does not contain a video file";

        public static CQShowInfo ValidateShowArchiveFile(string fileName)
        {
            // The one-argument form requires a video, as an export does.
            return ValidateShowArchiveFile(fileName, true);
        }

        public static CQShowInfo ValidateShowArchiveFile(string fileName, bool videoRequired)
        {
            if (!File.Exists(fileName))
            {
                throw new CQApplicationException(ERRMSG_FILE_NOT_FOUND);
            }

            ZipArchive archive;
            try
            {
                archive = ZipFile.OpenRead(fileName);
            }
            catch (Exception)
            {
                throw new CQApplicationException(ERRMSG_FILE_CANNOT_BE_OPENED);
            }

            using (archive)
            {
                // Entries are looked up by their full path, so the show file must sit at the root
                // of the archive.
                if (archive.GetEntry(CQGlobals.ShowFilename) == null)
                {
                    throw new CQApplicationException(ERRMSG_SHOW_FILE_MISSING);
                }

                ZipArchiveEntry infoEntry = archive.GetEntry(CQGlobals.ShowInfoFilename);
                if (infoEntry == null)
                {
                    throw new CQApplicationException(ERRMSG_SHOW_INFO_INVALID);
                }
                CQShowInfo showInfo;
                using (StreamReader reader = new StreamReader(infoEntry.Open()))
                {
                    showInfo = new CQShowInfo(CQXmlUtils.EncodeDecodeString(reader.ReadToEnd()));
                }
                // A missing info entry and invalid info both give the same message.
                if (!showInfo.isValid || String.IsNullOrWhiteSpace(showInfo.ShowName))
                {
                    throw new CQApplicationException(ERRMSG_SHOW_INFO_INVALID);
                }

                if (videoRequired && !archive.Entries.Any(e => IsVideoEntry(e.Name)))
                {
                    throw new CQApplicationException(ERRMSG_VIDEO_MISSING);
                }
                return showInfo;
            }
        }

        /// <summary>
        /// Any entry that is not one of the three known files counts as a video. Folder entries
        /// have an empty Name and are excluded by the length check.
        /// </summary>
        private static bool IsVideoEntry(string name)
        {
            return name != CQGlobals.ShowFilename && name != CQGlobals.ShowInfoFilename && name != CQGlobals.ShowThumbnailFilename && name.Length > 0;
        }
    }
}
