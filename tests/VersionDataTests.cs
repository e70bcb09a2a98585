/*
 * Tests parsing, formatting, ordering and min/max of VersionData, and the sorting of version
 * strings with CVersionNumberComparator.
 */
using System.Collections.Generic;
using Utils.Data;
using Utils.Data.Comparer;
using Xunit;

namespace Utils.Tests
{
    public class VersionDataTests
    {
        [Fact]
        public void FromStringRoundTripsAndOrders()
        {
            VersionData v123 = VersionData.FromString("1.2.3");
            VersionData v120 = VersionData.FromString("1.2");
            VersionData v200 = VersionData.FromString("2.0.0");
            // Parts may also be separated by a comma and a space, so "1, 2, 3" equals "1.2.3".
            VersionData same = VersionData.FromString("1, 2, 3");

            Assert.Equal("1.2.3", v123.ToString());
            Assert.True(v123 == same);
            Assert.True(v120 < v123 && v123 > v120 && v120 <= v123 && v200 >= v123 && v120 != v123);
            Assert.False(v123 > same || v123 < same);
            // GetMin and GetMax give back the instance itself, not a copy.
            Assert.Same(v120, VersionData.GetMin(new[] { v123, v200, v120 }));
            Assert.Same(v200, VersionData.GetMax(new[] { v123, v200, v120 }));
        }

        [Fact]
        public void FromStringKeepsZeroForBadPartsAndOrderingWithNullIsFalse()
        {
            // A part that is not a number becomes 0, so "1.x.3" gives 1.0.3.
            Assert.Equal("1.0.3", VersionData.FromString("1.x.3").ToString());
            VersionData v = VersionData.FromString("1.0.0");
            // Every ordering operator gives false when compared with null, and so does ==.
            Assert.False(v > null || v < null || v >= null || v <= null);
            Assert.False(v == null);
        }

        [Fact]
        public void ComparatorSortsVersionStrings()
        {
            var versions = new List<string> { "1, 10, 0", "1.10.1", "1.9.2", "0.9" };
            versions.Sort(new CVersionNumberComparator());
            // Parts compare as numbers: 1.9.2 comes before 1.10.0 because 9 < 10, although as text
            // "1.9" would sort after "1.10". Both separator forms sort together in one list.
            Assert.Equal(new[] { "0.9", "1.9.2", "1, 10, 0", "1.10.1" }, versions);
        }
    }
}
