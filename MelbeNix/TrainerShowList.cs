/*
 * Builds the observable list of shows the trainer offers. Built-in shows come from private factory
 * methods, each returning a new TrainerCQShowDef whose constructor receives a licensed flag.
 * LoadTalsaLixShows chooses which factories run from CQGlobals.LicencedShowList.
 * AppendImportedShows then scans the imported-shows folder and adds a TrainerImportedShowDef for
 * each complete show folder, unless the licence is a trial. The constructor and Refresh run these
 * two steps in that order, so built-in shows always come before imported ones.
 */
using System.Collections.ObjectModel;
using System.IO;
using WelraRo;

namespace MelbeNix
{
    /// <summary>
    /// The list of shows available in the trainer: the shows supplied for the licence plus any imported shows.
    /// </summary>
    public class TrainerShowList
    {
        /// <summary>
        /// The constructor creates this collection and Refresh only clears and refills it, so the
        /// same instance stays in place and bound views see changes through collection
        /// notifications. Assigning a new collection through the public setter would replace that
        /// instance.
        /// </summary>
        public ObservableCollection<CQShowDef> TalsaLixShowList { get; set; }

        public TrainerShowList()
        {
            TalsaLixShowList = new ObservableCollection<CQShowDef>();
            // The loading order here matches Refresh, so the list looks the same whether it is
            // freshly built or refreshed.
            LoadTalsaLixShows();
            AppendImportedShows();
        }

        /// <summary>
        /// Clears first because LoadTalsaLixShows and AppendImportedShows only append; calling them
        /// without the clear would duplicate every entry.
        /// </summary>
        public void Refresh()
        {
            TalsaLixShowList.Clear();
            LoadTalsaLixShows();
            AppendImportedShows();
        }

        private void AppendImportedShows()
        {
            // Trial licences never see imported shows, because the method returns before touching
            // the file system.
            if (CQGlobals.IsTrial())
            {
                return;
            }

            string importedShowsPath = CQGlobals.TrainerImportedShowsDataPath;
            DirectoryInfo importedShowsDir = new DirectoryInfo(importedShowsPath);
            // A missing imported-shows folder is treated as having no imported shows, not as an
            // error.
            if (!importedShowsDir.Exists)
            {
                return;
            }
            // Only immediate subfolders are examined. Each one is a candidate show, and it is
            // skipped silently when anything it needs is missing.
            foreach (DirectoryInfo showDir in importedShowsDir.GetDirectories())
            {
                string showDirName = showDir.Name;
                // This is a second DirectoryInfo for the same path. GetFiles counts only files
                // directly in the folder, not files in nested folders.
                DirectoryInfo showDirInfo = new DirectoryInfo(showDir.FullName);
                // A folder needs at least four files of any kind before the named files are
                // checked. For example, a folder holding only the show file and the info file (two
                // files) is skipped even though both files exist.
                if (showDirInfo.GetFiles().Length < 4)
                {
                    continue;
                }

                // Paths are joined with a literal backslash, in Windows path form. The show file
                // must exist even though only the info file is read here.
                string showFile = importedShowsPath + "\\" + showDirName + "\\" + CQGlobals.ShowFilename;
                if (!File.Exists(showFile))
                {
                    continue;
                }

                string showInfoFile = importedShowsPath + "\\" + showDirName + "\\" + CQGlobals.ShowInfoFilename;
                if (!File.Exists(showInfoFile))
                {
                    continue;
                }

                // A null result from CQXmlUtils, or parsed info whose ShowName is null, leaves the
                // folder out of the list.
                string showInfoText = CQXmlUtils.ReadEncodedFileAsString(showInfoFile);
                if (showInfoText != null)
                {
                    CQShowInfo showInfo = new CQShowInfo(showInfoText);
                    if (showInfo.ShowName != null)
                    {
                        // Imported entries are built only from the parsed CQShowInfo.
                        TalsaLixShowList.Add(new TrainerImportedShowDef(showInfo));
                    }
                }
            }
        }

        /// <summary>
        /// Each ForTesting accessor returns a fresh licensed instance from the matching factory on
        /// every call. The object is neither taken from nor added to TalsaLixShowList.
        /// </summary>
        public CQShowDef GetDrSpookForTesting()
        {
            return DrSpook(true);
        }

        public CQShowDef GetDrSpookTrialForTesting()
        {
            return DrSpookTrial(true);
        }

        public CQShowDef GetMotherTongueForTesting()
        {
            return MotherTongue(true);
        }

        public CQShowDef GetMotherTongueExtractForTesting()
        {
            return MotherTongueExtract(true);
        }

        public CQShowDef GetBrocheroForTesting()
        {
            return Brochero(true);
        }

        public CQShowDef GetBrocheroTrialForTesting()
        {
            return BrocheroTrial(true);
        }

        public CQShowDef GetTheMikadoExtractForTesting()
        {
            return TheMikadoExtract(true);
        }

        public CQShowDef GetAsYouLikeItPart1ForTesting()
        {
            return AsYouLikeItPart1(true);
        }

        public CQShowDef GetAsYouLikeItPart2ForTesting()
        {
            return AsYouLikeItPart2(true);
        }

        /// <summary>
        /// Appends without clearing, in the order listed for each case, which is the order views
        /// show them. Case 0 adds 11 shows, of which only the two trial shows are licensed. Case 1
        /// adds 9 licensed full shows and no trial shows. Case 9 adds 11 licensed shows, including
        /// DrSpookTest but not Carnegie. Any other value adds only the two trial shows.
        /// </summary>
        public void LoadTalsaLixShows()
        {
            switch (CQGlobals.LicencedShowList)
            {
                case 0:
                    // The trial factories are always passed true, so the trial shows are licensed
                    // in every case that includes them.
                    TalsaLixShowList.Add(DrSpookTrial(true));
                    TalsaLixShowList.Add(BrocheroTrial(true));
                    TalsaLixShowList.Add(DrSpook(false));
                    TalsaLixShowList.Add(Carnegie(false));
                    TalsaLixShowList.Add(MotherTongueExtract(false));
                    TalsaLixShowList.Add(MotherTongue(false));
                    TalsaLixShowList.Add(TheMikadoExtract(false));
                    TalsaLixShowList.Add(Brochero(false));
                    TalsaLixShowList.Add(AsYouLikeItExtract(false));
                    TalsaLixShowList.Add(AsYouLikeItPart1(false));
                    TalsaLixShowList.Add(AsYouLikeItPart2(false));
                    return;
                case 1:
                    TalsaLixShowList.Add(DrSpook(true));
                    TalsaLixShowList.Add(Carnegie(true));
                    TalsaLixShowList.Add(MotherTongueExtract(true));
                    TalsaLixShowList.Add(MotherTongue(true));
                    TalsaLixShowList.Add(TheMikadoExtract(true));
                    TalsaLixShowList.Add(Brochero(true));
                    TalsaLixShowList.Add(AsYouLikeItExtract(true));
                    TalsaLixShowList.Add(AsYouLikeItPart1(true));
                    TalsaLixShowList.Add(AsYouLikeItPart2(true));
                    // Each case returns right after adding its shows, so no case falls through
                    // into the next; C# requires each case to end this way.
                    return;
                case 9:
                    TalsaLixShowList.Add(DrSpookTest(true));
                    TalsaLixShowList.Add(DrSpookTrial(true));
                    TalsaLixShowList.Add(BrocheroTrial(true));
                    TalsaLixShowList.Add(MotherTongue(true));
                    TalsaLixShowList.Add(MotherTongueExtract(true));
                    TalsaLixShowList.Add(DrSpook(true));
                    TalsaLixShowList.Add(AsYouLikeItExtract(true));
                    TalsaLixShowList.Add(TheMikadoExtract(true));
                    TalsaLixShowList.Add(AsYouLikeItPart1(true));
                    TalsaLixShowList.Add(AsYouLikeItPart2(true));
                    TalsaLixShowList.Add(Brochero(true));
                    return;
                default:
                    TalsaLixShowList.Add(DrSpookTrial(true));
                    TalsaLixShowList.Add(BrocheroTrial(true));
                    return;
            }
        }

        /// <summary>
        /// Each factory creates a new TrainerCQShowDef with the caller's licensed flag and fills in
        /// fixed names and text, so two calls never share an object. DrSpookTest sets no
        /// ThumbnailName and does not set IsBundled.
        /// </summary>
        private TrainerCQShowDef DrSpookTest(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.ShowName = "Dr Spook Test";
            show.InstallDirectory = "DrSpookTest";
            show.DownloadFileName = "DrSpookTest.cqs";
            show.VideoFileName = "DrSpookTest.mp4";
            show.ShowRunningTime = "2:40";
            show.ShowDescription = drSpookDesc;
            return show;
        }

        private TrainerCQShowDef DrSpookTrial(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.ShowName = "Dr Spook Trial";
            show.InstallDirectory = "DrSpookTrial";
            show.ThumbnailName = "DrSpookThumbnail.jpg";
            show.DownloadFileName = "DrSpookTrial.cqs";
            show.VideoFileName = "DrSpookTrial.mp4";
            show.ShowRunningTime = "2:40";
            show.ShowDescription = drSpookDesc;
            // Only the two trial factories set IsBundled; every other factory leaves it at the
            // class default.
            show.IsBundled = true;
            return show;
        }

        private TrainerCQShowDef BrocheroTrial(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.ShowName = "Brochero Trial";
            show.InstallDirectory = "BrocheroTrial";
            show.ThumbnailName = "BrocheroTrialThumbnail.jpg";
            show.DownloadFileName = "BrocheroTrial.cqs";
            show.VideoFileName = "BrocheroTrial.mp4";
            show.ShowRunningTime = "7:12";
            show.ShowDescription = brocheroDesc;
            show.IsBundled = true;
            return show;
        }

        private TrainerCQShowDef DrSpook(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.ShowName = "Dr Spook";
            show.ThumbnailName = "DrSpookThumbnail.jpg";
            show.InstallDirectory = "DrSpook";
            show.DownloadFileName = "DrSpook.cqs";
            show.VideoFileName = "DrSpook.mp4";
            // Running times are stored as text exactly as written. The trial and test entries use
            // minutes:seconds, while the full shows use hours:minutes:seconds.
            show.ShowRunningTime = "00:13:40";
            show.ShowDescription = drSpookDesc;
            return show;
        }

        private TrainerCQShowDef TheMikadoExtract(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.ShowName = "The Mikado Extract";
            show.ThumbnailName = "TheMikadoExtractThumbnail.jpg";
            show.InstallDirectory = "TheMikadoExtract";
            show.DownloadFileName = "TheMikadoExtract.cqs";
            show.VideoFileName = "TheMikadoExtract.mp4";
            show.ShowRunningTime = "00:14:50";
            show.ShowDescription = theMikadoDesc;
            return show;
        }

        private TrainerCQShowDef AsYouLikeItExtract(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.ShowName = "As You Like It Extract";
            show.ThumbnailName = "AsYouLikeItExtractThumbnail.jpg";
            show.InstallDirectory = "AsYouLikeItExtract";
            show.VideoFileName = "AsYouLikeItExtract.mp4";
            show.DownloadFileName = "AsYouLikeItExtract.cqs";
            show.ShowRunningTime = "00:17:40";
            show.ShowDescription = ayliDesc;
            return show;
        }

        private TrainerCQShowDef AsYouLikeItPart1(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.ShowName = "As You Like It - Part 1";
            show.ThumbnailName = "AsYouLikeItPart1Thumbnail.jpg";
            show.InstallDirectory = "AsYouLikeItPart1";
            show.VideoFileName = "AsYouLikeItPart1.mp4";
            show.DownloadFileName = "AsYouLikeItPart1.cqs";
            show.ShowRunningTime = "01:12:28";
            show.ShowDescription = ayliDesc;
            return show;
        }

        private TrainerCQShowDef AsYouLikeItPart2(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.ShowName = "As You Like It - Part 2";
            show.ThumbnailName = "AsYouLikeItPart2Thumbnail.jpg";
            show.VideoFileName = "AsYouLikeItPart2.mp4";
            show.InstallDirectory = "AsYouLikeItPart2";
            show.DownloadFileName = "AsYouLikeItPart2.cqs";
            show.ShowRunningTime = "01:28:32";
            show.ShowDescription = ayliDesc;
            return show;
        }

        private TrainerCQShowDef Brochero(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.ShowName = "Brochero";
            show.ThumbnailName = "BrocheroThumbnail.jpg";
            show.VideoFileName = "Brochero.mp4";
            show.InstallDirectory = "Brochero";
            show.DownloadFileName = "Brochero.cqs";
            show.ShowRunningTime = "00:29:32";
            show.ShowDescription = brocheroDesc;
            return show;
        }

        private TrainerCQShowDef MotherTongue(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            // MotherTongue and MotherTongueExtract are both returned with Has2UpPromptCopy set to
            // true.
            show.Has2UpPromptCopy = true;
            show.ShowName = "Mother Tongue";
            show.ThumbnailName = "MotherTongue.png";
            show.VideoFileName = "MotherTongue.mp4";
            show.InstallDirectory = "MotherTongue";
            show.DownloadFileName = "MotherTongue.cqs";
            show.ShowRunningTime = "01:11:02";
            show.ShowDescription = motherTongueDesc;
            return show;
        }

        private TrainerCQShowDef MotherTongueExtract(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.Has2UpPromptCopy = true;
            show.ShowName = "Mother Tongue Extract";
            show.ThumbnailName = "MotherTongueExtract.png";
            show.VideoFileName = "MotherTongueExtract.mp4";
            show.InstallDirectory = "MotherTongueExtract";
            show.DownloadFileName = "MotherTongueExtract.cqs";
            show.ShowRunningTime = "00:38:44";
            show.ShowDescription = motherTongueDesc;
            show.Has2UpPromptCopy = true;
            return show;
        }

        private TrainerCQShowDef Carnegie(bool isLicenced)
        {
            TrainerCQShowDef show = new TrainerCQShowDef(isLicenced);
            show.Has2UpPromptCopy = true;
            show.ShowName = "Carnegie";
            show.ThumbnailName = "CarnegieThumbnail.jpg";
            show.VideoFileName = "Carnegie.mp4";
            show.InstallDirectory = "Carnegie";
            show.DownloadFileName = "Carnegie.cqs";
            show.ShowRunningTime = "00:53:48";
            show.ShowDescription = carnegieDesc;
            show.Has2UpPromptCopy = false;
            // Carnegie is the only factory that sets HasMoreNotes, pointing MoreNotes at a PDF
            // file name and giving it its own title.
            show.HasMoreNotes = true;
            show.MoreNotes = "Carnegie Credits.pdf";
            show.MoreNotesTitle = "Carnegie Show Credits";
            return show;
        }

        /// <summary>
        /// The description texts are shared static strings, and several factories use the same one:
        /// drSpookDesc and ayliDesc are each used by three. Every description begins and ends with
        /// a CRLF pair.
        /// </summary>
        private static readonly string drSpookDesc = "\r\nA spooky tale, but not so scary to cue!\r\nPrompt copy also shows blocking technique.\r\n";
        private static readonly string theMikadoDesc = "\r\nAn extract from Gilbert and Sullivan’s best loved comic operetta. \r\nCue to a musical score.\r\n";
        private static readonly string brocheroDesc = "\r\nAn Argentinian production offering Spanish speaking show-callers the opportunity to cue using a digital prompt copy.\r\n";
        private static readonly string ayliDesc = "\r\nGender roles, nature and politics are confused in Shakespeare’s pastoral comedy. Slow and steady cueing sequences.\r\n";
        private static readonly string motherTongueDesc = "\r\nIn this devised show the company combines the epic and sci-fi, comedy and poetry. Mother Tongue is an atmospheric reimagining of the origin story of Babel.\r\n";
        private static readonly string carnegieDesc = "\r\nThis extract is from a semi-staged concert performance filmed at Carnegie Hall  Dunfermline in May 2019 to mark the centenary of Andrew Carnegie's death. Sam Porter, Carnegie's great-great-great grandson stars as Andrew Carnegie.\r\nDigital prompt copy offering cueing to a score, libretto and script. Includes a cue synopsis.\r\n";
    }
}
