/*
 * Checks that AddFirst puts the newest entry in front, counted in sdwCount, and that RemoveFirst
 * drops it so the older entry is first again.
 */
using GUI;
using Xunit;

namespace Touch2.Tests
{
    public class LinkedDictionaryTests
    {
        [Fact]
        public void NewestKeyComesFirstAndRemoveFirstFallsBack()
        {
            var clHistory = new LinkedDictionary<int, string>();
            clHistory.AddFirst(1, "home");
            clHistory.AddFirst(2, "lights");
            Assert.Equal("lights", clHistory.clFirst);
            Assert.Equal(2, clHistory.sdwCount);

            clHistory.RemoveFirst();
            Assert.Equal("home", clHistory.clFirst);
            Assert.False(clHistory.Contains(2));
        }
    }
}
