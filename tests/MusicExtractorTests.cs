/*
 * Checks MainViewModel.DurationToSeconds and that Language's texts follow G.Language.
 */
using System.Linq;
using AbSettings;
using MusicExtractor.Utils;
using MusicExtractor.ViewModel;
using Xunit;

namespace Tests
{
    public class MusicExtractorTests
    {
        [Fact]
        public void DurationToSecondsReadsHoursMinutesAndSeconds()
        {
            // 0*3600 + 3*60 + 25 = 205; empty, colonless or non-digit input gives 0.
            Assert.Equal(205, MainViewModel.DurationToSeconds("00:03:25"));
            Assert.Equal(0, MainViewModel.DurationToSeconds(""));
            Assert.Equal(0, MainViewModel.DurationToSeconds("0325"));
            Assert.Equal(0, MainViewModel.DurationToSeconds("ab:cd:ef"));
        }

        [Fact]
        public void LanguageFollowsTheChosenLanguageFile()
        {
            // G.Language is shared and saved to the settings file, so the finally block puts back
            // the earlier language even when the assertion fails.
            var english = G.Language;
            try
            {
                G.Language = G.GetLanguages().Single(l => l.Name == "Deutsch");
                Assert.Equal("Kein Video", Language.Instance.NoVideoHint);
            }
            finally
            {
                G.Language = english;
            }
        }
    }
}
