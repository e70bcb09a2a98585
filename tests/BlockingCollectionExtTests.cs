/*
 * Tests the Remove and Clear extension methods that Utils.Ext adds to BlockingCollection.
 */
using System.Collections.Concurrent;
using System.Linq;
using Utils.Ext;
using Xunit;

namespace Utils.Tests
{
    public class BlockingCollectionExtTests
    {
        [Fact]
        public void RemoveTakesOutOnlyThePresentItem()
        {
            var collection = new BlockingCollection<int> { 1, 2, 3, 4 };

            Assert.True(collection.Remove(3));
            // Sorting before comparing checks only which items remain, not the order that Remove
            // leaves them in.
            Assert.Equal(new[] { 1, 2, 4 }, collection.OrderBy(i => i));
            // An absent item gives false and changes nothing.
            Assert.False(collection.Remove(9));
            Assert.Equal(new[] { 1, 2, 4 }, collection.OrderBy(i => i));
        }

        [Fact]
        public void ClearEmptiesTheCollection()
        {
            var collection = new BlockingCollection<string> { "a", "b" };
            collection.Clear();
            Assert.Empty(collection);
        }
    }
}
