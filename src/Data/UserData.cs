/*
 * Holds one user's identity, session timing and state as plain read/write properties over private
 * fields. The parameterless constructor fills strings with empty values and marks the database ID
 * as -1, while the copy constructor clones another instance field by field. Equality and ordering
 * use different keys: Equals matches on user name plus SID, and CompareTo orders by user name
 * alone, so sorting and lookup can treat two objects differently.
 */
using System;

namespace Utils.Data
{
    /// <summary>
    /// Data class representing each dialer person.
    /// </summary>
    public class UserData : IComparable
    {

        //
        // Data Members
        //

        private string m_strUserName;
        private string m_strUserDomain;
        private DateTime m_daLoggedInDate;
        private string m_strSID;
        private bool m_bAlive;
        private bool m_bExiting;
        private int m_iCounter;
        private string m_strUserFullName;
        private DateTime m_daLastTick;
        private Int64 m_lDatabaseId;
        private string[] m_strarBlockedProcs;

        //
        // Properties
        //
        public string UserName
        {
            get { return m_strUserName; }
            set { m_strUserName = value; }
        }
        public string UserDomain
        {
            get { return m_strUserDomain; }
            set { m_strUserDomain = value; }
        }
        public DateTime LoggedInDate
        {
            get { return m_daLoggedInDate; }
            set { m_daLoggedInDate = value; }
        }
        public string SID
        {
            get { return m_strSID; }
            set { m_strSID = value; }
        }

        public bool IsAlive
        {
            get { return m_bAlive; }
            set { m_bAlive = value; }
        }

        public bool IsExiting
        {
            get { return m_bExiting; }
            set { m_bExiting = value; }
        }

        public int Counter
        {
            get { return m_iCounter; }
            set { m_iCounter = value; }
        }

        public string FullName
        {
            get { return m_strUserFullName; }
            set { m_strUserFullName = value; }
        }

        public DateTime LastTickTime
        {
            get { return m_daLastTick; }
            set { m_daLastTick = value; }
        }

        public Int64 ID
        {
            get { return m_lDatabaseId; }
            set { m_lDatabaseId = value; }
        }

        public string[] BlockedProcs
        {
            get { return m_strarBlockedProcs; }
            set { m_strarBlockedProcs = value; }
        }

        /// <summary>
        /// Copies every field.
        /// BlockedProcs shares the same array instance rather than a copy. A null argument throws.
        /// </summary>
        public UserData(UserData data)
        {
            m_strUserName = data.UserName;
            m_strUserDomain = data.UserDomain;
            m_strSID = data.SID;
            m_iCounter = data.Counter;
            LoggedInDate = data.LoggedInDate;
            m_bAlive = data.IsAlive;
            m_bExiting = data.IsExiting;
            m_lDatabaseId = data.ID;
            m_strUserFullName = data.FullName;
            m_daLastTick = data.LastTickTime;
            this.BlockedProcs = data.BlockedProcs;
        }

        /// <summary>
        /// Only the listed fields are set here. m_strUserFullName stays null and both DateTime
        /// fields keep default(DateTime), which is DateTime.MinValue, until a caller assigns them.
        /// </summary>
        public UserData()
        {
            m_strUserName = "";
            m_strUserDomain = "";
            m_strSID = "";
            m_iCounter = 0;
            m_bAlive = false;
            m_bExiting = false;
            m_lDatabaseId = -1;
            m_strarBlockedProcs = null;
        }

        public override bool Equals(object obj)
        {
            // check classes
            if (obj == null || this.GetType() != obj.GetType())
                return false;

            // Only name and SID are compared, ordinally and case-sensitively. Domain, ID, counters
            // and flags are ignored, so two objects with name "a" and SID "S-1" are equal even if
            // their domains differ. An argument of any other runtime type, including a subclass,
            // returns false before the cast.
            return (m_strUserName.Equals(((UserData)obj).UserName) &&
                    m_strSID.Equals(((UserData)obj).SID));
        }

        // gots to do to use in Collections
        // really only compares the name, not really a full compare
        public int CompareTo(object obj)
        {
            // This ordering looks at the user name only, using culture-sensitive string
            // comparison. Two objects with the same name but different SIDs compare as 0 here even
            // though Equals returns false. A non-UserData argument throws InvalidCastException,
            // and null throws NullReferenceException.
            return m_strUserName.CompareTo(((UserData)obj).UserName);
        }
    }


}
