/*
 * Holds a three-part version number (major, minor, release build) together with a path, creation
 * time, ID and post-executable string, and gives it value semantics. Equality, hashing and every
 * comparison operator look only at the three numeric parts, so the other fields never affect
 * equality or ordering. FromString parses text into an instance and ToString writes it back as
 * dotted text. GetMin and GetMax scan arrays with the < and > operators.
 */
using System;

namespace Utils.Data
{
	public class VersionData
	{
		#region member variables
		private int m_iMajorVersion;
		private int m_iMinorVersion;
		private int m_iReleaseBuildVersion;
		private string m_strVersionPath;
		private DateTime m_daDateCreated;
		private int m_iID;
		private string m_strPostExecutable;
		#endregion

		#region properties
		public int MajorVersion
		{
			get { return m_iMajorVersion; }
			set { m_iMajorVersion = value; }
		}
		public int MinorVersion
		{
			get { return m_iMinorVersion; }
			set { m_iMinorVersion = value; }
		}
		public int ReleaseBuildVersion
		{
			get { return m_iReleaseBuildVersion; }
			set { m_iReleaseBuildVersion = value; }
		}
		public string VersionPath
		{
			get { return m_strVersionPath; }
			set { m_strVersionPath = value; }
		}
		public DateTime DateCreated
		{
			get { return m_daDateCreated; }
			set { m_daDateCreated = value; }
		}
		public int ID
		{
			get { return m_iID; }
			set { m_iID = value; }
		}
		public string PostExecutable
		{
			get { return m_strPostExecutable; }
			set { m_strPostExecutable = value; }
		}
		#endregion

		/// <summary>
		/// DateCreated takes the local clock time of construction, and ID is left at 0.
		/// </summary>
		public VersionData()
		{
			m_iMajorVersion = 0;
			m_iMinorVersion = 0;
			m_iReleaseBuildVersion = 0;
			m_strVersionPath = "";
			m_daDateCreated = DateTime.Now;
			m_strPostExecutable = " ";
		}

		public override bool Equals(object obj)
		{
			// If parameter is null return false.
			if (obj == null) return false;

			// If parameter cannot be cast to VersionData return false.
			VersionData v = obj as VersionData;
			// The cast to object makes this a plain reference null test rather than a call to the
			// overloaded == operator, which would call back into Equals.
			if ((object)v == null) return false;

			// Return true if the fields match:
			return (m_iMajorVersion == v.MajorVersion)
				&& (m_iMinorVersion == v.MinorVersion)
				&& (m_iReleaseBuildVersion == v.ReleaseBuildVersion);
		}

		public override int GetHashCode()
		{
			// For small values the shifts place each part in its own bit range: 1.2.3 gives 1 ^
			// 2048 ^ 3145728 = 3147777.
			return m_iMajorVersion ^ (m_iMinorVersion << 10) ^ (m_iReleaseBuildVersion << 20);
		}

		public static bool operator ==(VersionData a, VersionData b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
				return true;

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
				return false;

			// Return true if the fields match:
			return a.Equals(b);
		}

		public static bool operator !=(VersionData a, VersionData b) { return !(a == b); }

		public static bool operator >(VersionData a, VersionData b)
		{
			// Any null operand makes every ordering operator return false, even >= and <= with
			// both sides null, although == reports two nulls as equal.
			if (a == null || b == null) return false;
			if (a.Equals(b)) return false;
			// Parts are compared in the order major, minor, release build, and the first that
			// differs decides: 1.10.0 > 1.9.5 because 10 > 9.
			if (a.MajorVersion > b.MajorVersion) return true;
			else if (a.MajorVersion < b.MajorVersion) return false;
			else if (a.MinorVersion > b.MinorVersion) return true;
			else if (a.MinorVersion < b.MinorVersion) return false;
			else if (a.ReleaseBuildVersion > b.ReleaseBuildVersion) return true;
			else if (a.ReleaseBuildVersion < b.ReleaseBuildVersion) return false;
			return false;
		}

		public static bool operator <(VersionData a, VersionData b)
		{
			if (a == null || b == null) return false;
			if (a.Equals(b)) return false;
			// Equality is already ruled out, so not greater means strictly less.
			return (!(a > b));
		}

		public static bool operator >=(VersionData a, VersionData b)
		{
			if (a == null || b == null) return false;
			if (a.Equals(b)) return true;
			return (a > b);
		}

		public static bool operator <=(VersionData a, VersionData b)
		{
			if (a == null || b == null) return false;
			if (a.Equals(b)) return true;
			return (a<b);
		}

		public override string ToString()
		{
			// Writes the dotted form that FromString reads back, for example 1.2.3.
			return (MajorVersion.ToString() + "." + MinorVersion.ToString() + "." + ReleaseBuildVersion.ToString());
		}

		/// <summary>
		/// A null strVersion throws. A part that is missing, not a number or outside the int range
		/// stays 0, and parts after the third are ignored. Empty parts between adjacent separators
		/// are skipped, so "1, 2, 3" parses as 1.2.3.
		/// </summary>
		public static VersionData FromString(string strVersion)
		{
			char[] aSeparators = new char[] { ' ', ',', '.', ':','\t' };
			string[] strParsedVersion = strVersion.Split(aSeparators, StringSplitOptions.RemoveEmptyEntries);

			// Input made only of separators, such as " . ", has no parts, so the method returns
			// null rather than 0.0.0.
			if (strParsedVersion == null || strParsedVersion.Length <= 0)
				return null;

			VersionData retVal = new VersionData();

			if (strParsedVersion.Length >= 1)
			{
				try
				{
					int iNewVersionElement = Convert.ToInt32(strParsedVersion[0]);
					retVal.MajorVersion = iNewVersionElement;
				}
				catch (Exception) 
				{

				}
			}
			if (strParsedVersion.Length >= 2)
			{
				try
				{
					int iNewVersionElement = Convert.ToInt32(strParsedVersion[1]);
					retVal.MinorVersion = iNewVersionElement;
				}
				catch (Exception) 
				{

				}
			}
			if (strParsedVersion.Length >= 3)
			{
				try
				{
					int iNewVersionElement = Convert.ToInt32(strParsedVersion[2]);
					retVal.ReleaseBuildVersion= iNewVersionElement;
				}
				catch (Exception)
				{

				}
			}
			return retVal;
		}

        public static VersionData GetMin(VersionData[] versions)
        {
            VersionData min = null;
            // A null array throws, while an empty array or one of only null entries returns null.
            // A null entry never replaces a kept value because < is false for a null operand, and
            // among equal versions the first one found is kept.
            foreach (VersionData v in versions)
            {
                if (min == null)
                {
                    min = v;
                    continue;
                }
                if (v < min) min = v;
            }
            return min;
        }

        public static VersionData GetMax(VersionData[] versions)
        {
            VersionData max = null;
            // Same scan as GetMin but using >, so the earliest of several equal maxima is
            // returned.
            foreach (VersionData v in versions)
            {
                if (max == null)
                {
                    max = v;
                    continue;
                }
                if (v > max) max = v;
            }
            return max;
        }
	}
}
