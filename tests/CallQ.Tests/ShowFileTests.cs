/*
 * Checks that a show saved with SaveShow and read back through a CQShowDef keeps its properties,
 * thresholds, time code settings, cue light table and events. It also checks that a file without
 * threshold attributes falls back to defaults. Two further tests cover the cue light table itself:
 * operator cues added to an event stay in channel order, a repeated channel replaces the earlier
 * entry, and Clone copies entries rather than sharing them. One test assigns the static
 * CQEvent.CueLightsConfig, which is why the assembly runs its tests one at a time.
 */
using System.Linq;
using System.Xml;
using WelraRo;
using WelraRo.Components;
using WelraRo.Cues;
using Xunit;

namespace CallQ.Tests
{
    public class ShowFileTests
    {
        /// <summary>
        /// Touching TestSupport runs its static constructor, which registers the pack URI scheme
        /// before any CQGlobals member is used.
        /// </summary>
        public ShowFileTests() { TestSupport.Init(); }

        [Fact]
        public void SavedShowLoadsBackTheSame()
        {
            CQShow show = new CQShow();
            show.ShowName = "Round Trip";
            show.PathToShowData = TestSupport.NewFolder();
            show.ShowType = CQShowType.STUDIO_SHOW;
            show.ShowDescription = "Act one";
            show.ShowProperties.ShowCredits = "Sam";
            show.ShowProperties.ShowDate = "1 Jan 2026";
            show.ShowProperties.DirectoryName = "RoundTrip";
            show.ShowLanguage = "es";
            // The assertions below expect these to load as 3000 and 500: the early value is scaled
            // by 1000, while the sub-second late value comes back as given.
            show.ShowEarlyThreshold = 3;
            show.ShowSubSecondLateThreshold = 500;
            show.UseTimeCode = true;
            show.TimeCodeOffset = 3600000;
            show.TimeCodeFramesPerSecond = 25;
            show.TimeCodeStartingFrameNumber = 0;
            show.CueingModeConcurrentStandbys = true;
            // Channels are added out of order, 2 before 1, but the loaded table is expected sorted
            // by channel, LX then Sound.
            show.CueLightsConfig.AddCueLightConfig(new CueLightConfig("2", "Sound", "Blake"));
            show.CueLightsConfig.AddCueLightConfig(new CueLightConfig("1", "LX", "Alex"));
            // A new show already holds a START event at index 0, so this cue and standby go onto
            // that event rather than onto a new one.
            show.Events[0].OperatorCues.Add(new CQCue("Sound", 1, 0));
            show.Events[0].Standbys.Add(new CQStandby("Sound"));

            // Marking the cue as both the start and the end of a sequence makes it its own
            // sequence start, which the last assertion checks after loading.
            CQEvent cue = new CQEvent(10000, CQEventType.CUE) { IsSequenceStart = true, IsSequenceEnd = true, EventDescription = "Blackout" };
            cue.OperatorCues.Add(new CQCue("LX", 5, 1));
            cue.OperatorCues.Add(new CQCue("Sound", 7, 0));
            cue.Standbys.Add(new CQStandby("LX"));
            cue.Standbys.Add(new CQStandby("Sound"));
            show.EventsConfig.AddEvent(cue);
            // Events go in through EventsConfig and are expected back as START, CUE, STOP.
            show.EventsConfig.AddEvent(new CQEvent(20000, CQEventType.STOP));

            show.SaveShow();
            // A new CQShow is built from a show definition rather than reusing the saved instance,
            // so every value checked below has come from the file.
            CQShow loaded = new CQShow(new TestShowDef(show.ShowName, show.PathToShowData));

            Assert.Equal("Act one", loaded.ShowDescription);
            Assert.Equal("Sam", loaded.ShowProperties.ShowCredits);
            Assert.Equal("1 Jan 2026", loaded.ShowProperties.ShowDate);
            Assert.Equal("RoundTrip", loaded.ShowProperties.DirectoryName);
            Assert.Equal("es", loaded.ShowLanguage);
            Assert.Equal(3000, loaded.CalculatedEarlyThreshold);
            Assert.Equal(500, loaded.CalculatedLateThreshold);
            Assert.True(loaded.CueingModeConcurrentStandbys);
            Assert.True(loaded.UseTimeCode);
            Assert.Equal(3600000, loaded.TimeCodeData.ConfiguredOffset);
            Assert.Equal(25, loaded.TimeCodeData.ConfiguredFPS);
            Assert.Equal(0, loaded.TimeCodeData.ConfiguredStartingFrame);

            Assert.Equal(new[] { "LX", "Sound" }, loaded.CueLightsConfig.CueLightConfigs.Select(c => c.CueLightName));
            Assert.Equal(new[] { "Alex", "Blake" }, loaded.CueLightsConfig.CueLightConfigs.Select(c => c.OperatorName));

            Assert.Equal(new[] { CQEventType.START, CQEventType.CUE, CQEventType.STOP }, loaded.Events.Select(e => e.EventType));
            Assert.Equal(new[] { "Sound" }, loaded.Events[0].Standbys.Select(s => s.CueLightName));
            CQEvent loadedCue = loaded.Events[1];
            Assert.Equal(10000, loadedCue.ScheduledTime);
            Assert.Equal("Blackout", loadedCue.EventDescription);
            // Cue names join the light name, number and point: 5 and 1 give LX5.1, while a point
            // of 0 is dropped, giving Sound7.
            Assert.Equal(new[] { "LX5.1", "Sound7" }, loadedCue.OperatorCues.Select(c => c.CueName));
            Assert.Equal(new[] { "LX", "Sound" }, loadedCue.Standbys.Select(s => s.CueLightName));
            // The standby's first cue is expected spelled out as 5point1 rather than in the dotted
            // form used by the cue name.
            Assert.Equal("5point1", loadedCue.getStandbyForOperator("LX").FirstCue);
            Assert.Same(loadedCue, loaded.Events[1].sequenceStartEvent);
        }

        [Fact]
        public void AShowFileWithoutThresholdsLoadsTheDefaults()
        {
            CQShow show = new CQShow();
            show.ShowName = "No Thresholds";
            show.PathToShowData = TestSupport.NewFolder();
            show.SaveShow();
            // The file is edited as XML between the save and the load, so only the two threshold
            // attributes are missing.
            XmlDocument xml = CQXmlUtils.ReadEncodedXml(show.PathToShowFile);
            XmlElement properties = (XmlElement)xml.GetElementsByTagName("showProperties").Item(0);
            properties.RemoveAttribute("earlyThreshold");
            properties.RemoveAttribute("lateThreshold");
            CQXmlUtils.WriteEncodedXml(xml, show.PathToShowFile);

            CQShow loaded = new CQShow(new TestShowDef(show.ShowName, show.PathToShowData));

            // With both attributes gone, each threshold is expected to load as 2000.
            Assert.Equal(2000, loaded.CalculatedEarlyThreshold);
            Assert.Equal(2000, loaded.CalculatedLateThreshold);
        }

        [Fact]
        public void AddOperatorCueKeepsChannelOrder()
        {
            CQShowCueLightsConfig config = new CQShowCueLightsConfig();
            config.AddCueLightConfig(new CueLightConfig("3", "Fly", "Casey"));
            config.AddCueLightConfig(new CueLightConfig("1", "LX", "Alex"));
            config.AddCueLightConfig(new CueLightConfig("2", "Sound", "Blake"));
            // CQEvent reads its cue light table from this static field, so it must be set before
            // AddOperatorCue, and it stays set for later tests.
            CQEvent.CueLightsConfig = config;

            CQEvent evt = new CQEvent(5000, CQEventType.CUE);
            evt.AddOperatorCue(new CQCue("Fly", 1, 0));
            evt.AddOperatorCue(new CQCue("LX", 1, 0));
            evt.AddOperatorCue(new CQCue("Sound", 1, 0));

            // The cues are added as Fly, LX, Sound but are expected in channel order 1, 2, 3: LX,
            // Sound, Fly.
            Assert.Equal(new[] { "LX", "Sound", "Fly" }, evt.OperatorCues.Select(c => c.OperatorName));
        }

        [Fact]
        public void CueLightTableReplacesAChannelAndClonesDeep()
        {
            CQShowCueLightsConfig config = new CQShowCueLightsConfig();
            config.AddCueLightConfig(new CueLightConfig("1", "LX", "Alex"));
            // A second entry on channel 1 replaces LX rather than adding a row.
            config.AddCueLightConfig(new CueLightConfig("1", "Lights", "Dana"));
            CQShowCueLightsConfig clone = config.Clone();
            clone.CueLightConfigs[0].CueLightName = "Changed";

            // Renaming the clone's entry leaves the original as Lights, so Clone copies each entry
            // and not only the list.
            Assert.Single(config.CueLightConfigs);
            Assert.Equal("Lights", config.CueLightConfigs[0].CueLightName);
        }

        /// <summary>
        /// Hands the show name and folder to the CQShow constructor; every other member returns a
        /// fixed value.
        /// </summary>
        class TestShowDef : CQShowDef
        {
            readonly string path;
            public TestShowDef(string name, string path) { ShowName = name; this.path = path; }
            public override bool IsInstalled { get { return true; } }
            public override string PathToShowData { get { return path; } }
            public override string PathToThumbnail { get { return null; } }
            public override CQShowType ShowType { get { return CQShowType.STUDIO_SHOW; } }
            public override bool IsValid { get { return true; } }
            public override string ShowStatus { get { return ""; } }
            public override string ShowSource { get { return ""; } }
        }
    }
}
