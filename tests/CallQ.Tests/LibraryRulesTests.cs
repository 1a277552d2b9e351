/*
 * Checks three rules away from the UI. The first is which CQActivationResult a set of return
 * codes, an expiry date and a trial flag produce. The second is how CQTimeCodeData turns video
 * time into a time code and a frame. The third is which CQShowChecker messages a bad or unsaved
 * show gets.
 */
using System;
using System.IO;
using WelraRo;
using WelraRo.Activation;
using WelraRo.ErrorHandling;
using Xunit;

namespace CallQ.Tests
{
    public class LibraryRulesTests
    {
        public LibraryRulesTests() { TestSupport.Init(); }

        static string Date(int daysFromNow)
        {
            // Dates are relative to today and written as month/day/year in the invariant culture,
            // so the rows keep their meaning on any day and in any locale.
            return DateTime.Now.AddDays(daysFromNow).ToString("M/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        [Theory]
        [InlineData(0, 0, 100, false, CQActivationResult.ACTIVATED)]
        [InlineData(0, 0, 100, true, CQActivationResult.TRIALACTIVATED)]
        [InlineData(0, 15, -1, true, CQActivationResult.TRIALEXPIRED)]
        [InlineData(0, 16, -1, false, CQActivationResult.EXPIRED)]
        [InlineData(0, 0, 5, false, CQActivationResult.EXPIRING)]
        [InlineData(0, 3, 100, false, CQActivationResult.NOTACTIVATED)]
        [InlineData(5, 0, 100, false, CQActivationResult.NOTACTIVATED)]
        public void ActivationStateFollowsTheReturnCodes(int activationCode, int validationCode, int expiresInDays, bool trial, CQActivationResult expected)
        {
            // The activation date is always 30 days back; only the codes, the expiry offset and
            // the trial flag vary per row.
            CQActivationState state = new CQActivationState(activationCode, validationCode, "KEY", Date(-30), Date(expiresInDays), trial);
            Assert.Equal(expected, state.ActivationResult);
        }

        [Fact]
        public void TimeCodeIsShiftedByTheOffsetAndCountedInFrames()
        {
            CQTimeCodeData tc = new CQTimeCodeData { ConfiguredOffset = 3600000, ConfiguredFPS = 25, ConfiguredStartingFrame = 1 };
            tc.VideoTime = 61500;

            // 3 600 000 + 61 500 = 3 661 500 ms. The whole seconds, 3661, give 1:01:01. The
            // remaining 500 ms give 500 × 25 / 1000 = 12 frames, plus starting frame 1 = 13.
            Assert.Equal(new TimeSpan(1, 1, 1), tc.DisplayedTimeCode);
            Assert.Equal(13, tc.DisplayedFrameNumber);
        }

        [Fact]
        public void ShowCheckerRefusesABadShowWithItsMessage()
        {
            CQShowChecker checker = new CQShowChecker();
            CQShow unnamed = new CQShow { ShowName = " ", PathToShowData = TestSupport.NewFolder() };
            CQShow unsaved = new CQShow { ShowName = "Unsaved", PathToShowData = TestSupport.NewFolder() };

            // A whitespace name fails the name check before any folder is touched.
            Assert.Contains("no name", Assert.Throws<CQShowConfigurationException>(() => checker.ValidateShowCreate(unnamed)).Message);
            Assert.Contains("not been saved", Assert.Throws<CQShowConfigurationException>(() => checker.ValidateShowExport(unsaved)).Message);
            Assert.Throws<CQShowConfigurationException>(() => checker.ValidateCopySourceShow(unsaved));
            Assert.Throws<CQShowConfigurationException>(() => checker.ValidateShowUpdate(new CQShow { ShowName = "Gone", PathToShowData = unsaved.PathToShowData + "-gone" }));
        }

        [Fact]
        public void ShowCreateMakesTheFolderThatSaveNeeds()
        {
            // The New subfolder does not exist yet, so create makes it; after SaveShow the show
            // file exists and the export check must pass without throwing.
            CQShow show = new CQShow { ShowName = "New", PathToShowData = Path.Combine(TestSupport.NewFolder(), "New") };
            new CQShowChecker().ValidateShowCreate(show);
            show.SaveShow();
            new CQShowChecker().ValidateShowExport(show);
        }
    }
}
