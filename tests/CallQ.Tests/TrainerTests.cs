/*
 * Checks the trainer side: which zip layouts the download and archive validators accept, how
 * TrainerShowList builds its list from built-in and imported shows, and when a TrainerCQShowDef
 * counts as installed and valid. The archives come from TestSupport.MakeZip, whose info entry
 * always holds show info for Archived Show and whose other entries hold placeholder text. The list
 * test changes CQGlobals.CurrentActivationState and resets it to null in finally, because every
 * later test sees that static value.
 */
using System.IO;
using System.Linq;
using MelbeNix;
using WelraRo;
using WelraRo.Activation;
using WelraRo.ErrorHandling;
using Xunit;
using static CallQ.Tests.TestSupport;

namespace CallQ.Tests
{
    public class TrainerTests
    {
        public TrainerTests() { Init(); }

        [Fact]
        public void DownloadValidatorAcceptsACompleteArchiveAndRefusesOneWithoutTheShowFile()
        {
            // A complete download needs no show info entry: the show file, details, prompt copy,
            // thumbnail and video are enough.
            TrainerShowDownloadValidator.ValidateShowArchiveFile(MakeZip(CQGlobals.ShowFilename, CQGlobals.ShowDetailsFilename,
                CQGlobals.ShowPromptCopyFilename, CQGlobals.ShowThumbnailFilename, "DrSpook.mp4"));

            string noShowFile = MakeZip(CQGlobals.ShowInfoFilename, CQGlobals.ShowDetailsFilename,
                CQGlobals.ShowPromptCopyFilename, CQGlobals.ShowThumbnailFilename, "DrSpook.mp4");
            // Swapping the show file for the info file is refused with the incomplete-file
            // message.
            CQApplicationException ex = Assert.Throws<CQApplicationException>(() => TrainerShowDownloadValidator.ValidateShowArchiveFile(noShowFile));
            Assert.Equal(TrainerShowDownloadValidator.ERRMSG_FILE_INCOMPLETE, ex.Message);
        }

        [Fact]
        public void ArchiveValidatorReadsAStudioExportAndRefusesOneWithoutVideo()
        {
            string export = MakeZip(CQGlobals.ShowFilename, CQGlobals.ShowInfoFilename, CQGlobals.ShowThumbnailFilename, "Hamlet.mp4");
            // With a show file, info, thumbnail and video present, the validator returns the info
            // read from the archive.
            Assert.Equal("Archived Show", CQShowArchiveValidator.ValidateShowArchiveFile(export).ShowName);

            string backup = MakeZip(CQGlobals.ShowFilename, CQGlobals.ShowInfoFilename, CQGlobals.ShowThumbnailFilename);
            Assert.Equal(CQShowArchiveValidator.ERRMSG_VIDEO_MISSING,
                Assert.Throws<CQApplicationException>(() => CQShowArchiveValidator.ValidateShowArchiveFile(backup)).Message);
            // With no info entry the info error is expected, even though the video is present.
            Assert.Equal(CQShowArchiveValidator.ERRMSG_SHOW_INFO_INVALID,
                Assert.Throws<CQApplicationException>(() => CQShowArchiveValidator.ValidateShowArchiveFile(MakeZip(CQGlobals.ShowFilename, "Hamlet.mp4"))).Message);
        }

        [Fact]
        public void ShowListOffersImportedShowsOnlyWhenLicensed()
        {
            string imported = Path.Combine(NewFolder(), "imported");
            string showDir = Path.Combine(imported, "Hamlet");
            Directory.CreateDirectory(showDir);
            // Besides the four placeholder files, the Hamlet folder gets a show file and an info
            // file that names it Hamlet.
            foreach (string f in new[] { "a", "b", "c", "d" }) WriteFile(Path.Combine(showDir, f));
            WriteFile(WinPath(imported, "Hamlet", CQGlobals.ShowFilename));
            File.WriteAllText(WinPath(imported, "Hamlet", CQGlobals.ShowInfoFilename), ShowInfoText("Hamlet"));
            CQGlobals.TrainerImportedShowsDataPath = imported;

            try
            {
                // No activation state counts as a trial: the list holds 11 shows, none of them
                // imported, and the first is marked Trial Show.
                CQGlobals.CurrentActivationState = null;
                TrainerShowList trial = new TrainerShowList();
                Assert.Equal(11, trial.TalsaLixShowList.Count);
                Assert.DoesNotContain(trial.TalsaLixShowList, s => s is TrainerImportedShowDef);
                Assert.Equal("Trial Show", trial.TalsaLixShowList[0].ShowStatus);

                CQGlobals.CurrentActivationState = new CQActivationState();
                TrainerShowList licensed = new TrainerShowList();
                // Once activated, the list holds 10 shows with the imported Hamlet last; the
                // refresh below leaves the other 9.
                Assert.Equal(10, licensed.TalsaLixShowList.Count);
                Assert.Equal("Hamlet", licensed.TalsaLixShowList.Last().ShowName);
                Assert.Equal(CQShowType.TRAINER_IMPORTED_SHOW, licensed.TalsaLixShowList.Last().ShowType);

                // Pointing the imported path at a folder that does not exist and refreshing drops
                // Hamlet, leaving 9.
                CQGlobals.TrainerImportedShowsDataPath = Path.Combine(imported, "missing");
                licensed.Refresh();
                Assert.Equal(9, licensed.TalsaLixShowList.Count);
            }
            finally
            {
                CQGlobals.CurrentActivationState = null;
            }
        }

        [Fact]
        public void TrainerShowIsInstalledWithItsShowFileAndValidWithItsVideoAndPromptCopy()
        {
            CQGlobals.TrainerCQShowsDataPath = Path.Combine(NewFolder(), "cqshows");
            // The show is looked for under TrainerCQShowsDataPath, in the folder named by
            // InstallDirectory.
            TrainerCQShowDef show = new TrainerCQShowDef(true) { ShowName = "Dr Spook", InstallDirectory = "DrSpook", VideoFileName = "DrSpook.mp4" };
            Assert.False(show.IsInstalled);

            WriteFile(WinPath(CQGlobals.TrainerCQShowsDataPath, "DrSpook", CQGlobals.ShowFilename));
            // The show file alone makes the show installed but not valid; validity also needs the
            // named video and the prompt copy.
            Assert.True(show.IsInstalled);
            Assert.False(show.IsValid);

            WriteFile(WinPath(CQGlobals.TrainerCQShowsDataPath, "DrSpook", "DrSpook.mp4"));
            WriteFile(WinPath(CQGlobals.TrainerCQShowsDataPath, "DrSpook", CQGlobals.ShowPromptCopyFilename));
            Assert.True(show.IsValid);
        }
    }
}
