/*
 * Checks that CompareString.Compare gives a full 100 for the same words reordered with
 * punctuation, and scores by edit distance otherwise.
 */
using Xunit;

namespace Summonizer.Tests
{
    public class CompareStringTests
    {
        [Fact]
        public void Compare_IgnoresWordOrderAndPunctuation_AndScoresByEditDistance()
        {
            Assert.Equal(100, CompareString.Compare("Beat It", "It, Beat"));
            // Distance 3 over the longer length 7: round(4 / 7 * 100).
            Assert.Equal(57, CompareString.Compare("kitten", "sitting"));
        }
    }
}
