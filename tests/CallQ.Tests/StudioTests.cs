/*
 * Tests two parts of the studio side: StudioShowList scanning the project data folder named in
 * CQGlobals, and StudioShowRestorer installing a backup zip into that folder. Each test points
 * CQGlobals.StudioProjectDataPath at a fresh path that is not created yet. Paths are compared in
 * the backslash-joined form the program builds.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using CallQStudio;
using WelraRo;
using WelraRo.Cues;
using Xunit;
using static CallQ.Tests.TestSupport;

namespace CallQ.Tests
{
    public class StudioTests
    {
        public StudioTests() { Init(); }

        [Fact]
        public void ShowListFindsTheShowsOnDiskAndSkipsAFolderWithoutAShowFile()
        {
            // The projects folder is named but not created, so the first Refresh runs against a
            // missing folder and is expected to list nothing.
            string projects = Path.Combine(NewFolder(), "projects");
            CQGlobals.StudioProjectDataPath = projects;
            StudioShowList list = new StudioShowList();
            list.Refresh();
            Assert.Empty(list.ListOfShows());

            Directory.CreateDirectory(Path.Combine(projects, "Hamlet"));
            // Empty gets no show file and is expected to be skipped, while Hamlet gets a
            // placeholder show file and a real info file.
            Directory.CreateDirectory(Path.Combine(projects, "Empty"));
            WriteFile(WinPath(projects, "Hamlet", CQGlobals.ShowFilename));
            File.WriteAllText(WinPath(projects, "Hamlet", CQGlobals.ShowInfoFilename), ShowInfoText("Hamlet"));
            list.Refresh();

            StudioShowDef show = Assert.IsType<StudioShowDef>(Assert.Single(list.ListOfShows()));
            // ListOfShows is expected to return the ShowList instance itself, not a copy.
            Assert.Same(list.ShowList, list.ListOfShows());
            Assert.Equal("Hamlet", show.ShowName);
            // The description can only have come from the info file written by ShowInfoText.
            Assert.Equal("A show # in one act", show.ShowDescription);
            Assert.Equal(CQShowType.STUDIO_SHOW, show.ShowType);
            Assert.Equal(WinPath(projects, "Hamlet"), show.PathToShowData);
        }

        [Fact]
        public void ABackedUpShowRestoresIntoAnEmptyProjectFolderWithItsEvents()
        {
            string source = NewFolder();
            CQShow show = new CQShow { ShowName = "Macbeth", PathToShowData = source };
            CQEvent cue = new CQEvent(10000, CQEventType.CUE) { IsSequenceStart = true, IsSequenceEnd = true };
            cue.OperatorCues.Add(new CQCue("LX", 1, 0));
            // The new show's START event stays at index 0, and the cue and STOP are appended after
            // it.
            show.Events.Add(cue);
            show.Events.Add(new CQEvent(20000, CQEventType.STOP));
            show.SaveShow();
            new CQShowInfo("Macbeth", "Sam", "1 Jan 2026", "Scottish").SaveShowInfo(source);

            // laid out as StudioShowBackuper writes it
            string backup = Path.Combine(NewFolder(), "Macbeth.zip");
            using (ZipArchive archive = ZipFile.Open(backup, ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(show.PathToShowFile, CQGlobals.ShowFilename);
                archive.CreateEntryFromFile(show.PathToShowInfoFile, CQGlobals.ShowInfoFilename);
                archive.CreateEntry(CQGlobals.ShowThumbnailFilename);
            }

            CQGlobals.StudioProjectDataPath = Path.Combine(NewFolder(), "projects");
            // This archive holds no video, which the one-argument call in TrainerTests refuses;
            // with false it is expected to pass and return the info that InstallBackup takes.
            CQShowInfo info = CQShowArchiveValidator.ValidateShowArchiveFile(backup, false);
            StudioShowRestorer.InstallBackup(backup, info);

            string restored = Path.Combine(WinPath(CQGlobals.StudioProjectDataPath, "Macbeth"), CQGlobals.ShowFilename);
            // The restored show file is read straight into an events config, so this check covers
            // only the events.
            CQShowEventsConfig events = new CQShowEventsConfig(CQXmlUtils.ReadEncodedXml(restored));
            Assert.Equal(new[] { CQEventType.START, CQEventType.CUE, CQEventType.STOP }, events.EventList.Select(e => e.EventType));
            Assert.Equal("LX1", events.EventList[1].OperatorCues[0].CueName);
        }
    }
}
