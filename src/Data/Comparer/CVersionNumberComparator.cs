/*
 * Orders version strings by parsing each with VersionData.FromString and comparing the results
 * with Equals and the > operator, returning -1, 0 or 1.
 */
using System;
using System.Collections.Generic;

namespace Utils.Data.Comparer
{
    public class CVersionNumberComparator : System.Collections.Generic.IComparer<string>
    {
        public int Compare(string x, string y)
        {
            // A null on either side compares equal to anything, e.g. Compare(null, "1.0") is 0.
            if (x == null || y == null)
            {
                return 0;
            }

            VersionData verxData = VersionData.FromString(x);
            VersionData veryData = VersionData.FromString(y);

            if (verxData == null || veryData == null)
            {
                return 0;
            }

            if (verxData.Equals(veryData))
            {
                return 0;
            }
            else if (verxData > veryData)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }
}
