/*
 * Tests the text helpers in Functions: filtered characters becoming spaces under default settings,
 * dropping remix brackets, and removing characters XML forbids.
 */
using Summonizer.Config;
using Xunit;

namespace Summonizer.Tests
{
    public class FunctionsTests
    {
        [Fact]
        public void CleanInputSongText_TurnsFilteredCharsIntoSpaces()
        {
            // Passes only while the default CharsToFilter includes the underscore.
            Assert.Equal("Daft Punk - One More Time",
                Functions.CleanInputSongText("Daft_Punk - One_More_Time", new SummonizerSettings()));
        }

        [Fact]
        public void RemoveRemix_DropsRemixAndMixBrackets_KeepsOthers()
        {
            Assert.Equal("One More Time", Functions.RemoveRemix("One More Time (Club Remix)"));
            Assert.Equal("One More Time", Functions.RemoveRemix("One More Time [Original Mix]"));
            Assert.Equal("One More Time (Live)", Functions.RemoveRemix("One More Time (Live)"));
        }

        [Fact]
        public void CleanInvalidXmlChars_DropsControlChars_KeepsTabsNewlinesAndPairs()
        {
            Assert.Equal("a\tb\r\nc\U0001F3B5", Functions.CleanInvalidXmlChars("a\u0001\tb\r\n\u001Fc\U0001F3B5\uD800"));
        }
    }
}
