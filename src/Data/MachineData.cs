/*
 * Holds an identification snapshot of one machine. The snapshot includes its name, a GUID string,
 * its local IP addresses, info lists grouped by enInfoType category, and per-item string
 * dictionaries for running processes, installed software and services. The RunningProcessesAr
 * setter turns Process objects into dictionaries keyed by process Id, reading each property on its
 * own so that one unreadable property does not drop the whole process. AddData stores a category's
 * list and, for computerSystem, copies that list's "Name" entry into MachineName. Equals and
 * CompareTo both look only at the SysGUID string.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Diagnostics;
using SystemUtils;

namespace Utils.Data
{
    /// <summary>
    /// This class stores a Machines Identification Data.
    /// </summary>
    public class MachineData : IComparable
    {
        /// <summary>
        /// These are the keys of each per-process dictionary built by RunningProcessesAr.
        /// </summary>
        public const string s_strProcessName = "ProcessName";
        public const string s_strStartTime = "StartTime";
        public const string s_strMainWindowTitle = "MainWindowTitle";
        public const string s_strPrivateMemorySize = "PrivateMemorySize";
        public const string s_strPagedMemorySize = "PagedMemorySize";
        public const string s_strFileName = "FileName";
        public const string s_strThreadCount = "ThreadCount";
        public const string s_strTotalProcessorTime = "TotalProcessorTime";
        public const string s_strDescription = "Description";

        private string m_strMachineName;
        private string m_strSystemGuid;
        private LinkedList<string> m_ipLocalAdresses = new LinkedList<string>();
        /// <summary>
        /// Each category holds one sorted list, and AddData replaces a category's list as a whole
        /// instead of merging into it.
        /// </summary>
        private Dictionary<enInfoType, SortedList<string, string>> m_Data;
        /// <summary>
        /// Keys are process Ids as strings, so the SortedList orders them by string comparison
        /// rather than by number.
        /// </summary>
        private SortedList<string, Dictionary<string, string>> m_liRunningProcesses = new SortedList<string, Dictionary<string, string>>();
        private SortedList<string, Dictionary<string, string>> m_liInstalledSoftware = new SortedList<string, Dictionary<string, string>>();
        private SortedList<string, Dictionary<string, string>> m_liInstalledServices = new SortedList<string, Dictionary<string, string>>();
        private string[] m_strarHardware;
        private IPAddress m_ipRemoteConnectionIp;
        private long m_lDbId;
        private string[] m_strarBlockedProcs;

        /// <summary>
        /// The constructor sets defaults: an empty name and GUID, IPAddress.None and an ID of -1.
        /// The hardware and blocked-process arrays stay null until they are assigned.
        /// </summary>
        public MachineData()
        {
            m_strMachineName = "";
            m_Data = new Dictionary<enInfoType, SortedList<string, string>>();
            m_strSystemGuid = "";
            m_ipRemoteConnectionIp = IPAddress.None;
            m_lDbId = -1;
            m_strarBlockedProcs = null;
        }

        public string MachineName
        {
            get { return (m_strMachineName); }
            set { m_strMachineName = value; }
        }

        public string SysGUID
        {
            get { return m_strSystemGuid; }
            set { m_strSystemGuid = value; }
        }

        /// <summary>
        /// There is no setter, but callers get the live dictionary and can still change its
        /// contents.
        /// </summary>
        public Dictionary<enInfoType, SortedList<string, string>> InfoData
        {
            get { return m_Data; }
        }

        public LinkedList<string> LocalIps
        {
            get { return m_ipLocalAdresses; }
            set { m_ipLocalAdresses = value; }
        }

        public IPAddress[] LocalIpsAr
        {
            // This setter refills the existing list instead of replacing the reference, storing
            // each address in its string form. A null array throws in the foreach.
            set { m_ipLocalAdresses.Clear(); foreach (IPAddress ipad in value)m_ipLocalAdresses.AddLast(ipad.ToString()); }
        }

        public SortedList<string, Dictionary<string, string>> RunningProcesses
        {
            get { return m_liRunningProcesses; }
            set { m_liRunningProcesses = value; }
        }

        public Process[] RunningProcessesAr
        {
            set
            {
                // A null value leaves the previous process list untouched, while an empty array
                // clears it.
                if (value == null) return;
                m_liRunningProcesses.Clear();
                foreach (Process proc in value)
                {
                    Dictionary<string, string> dicProc = new Dictionary<string, string>();
                    dicProc.Add(s_strProcessName, proc.ProcessName);
                    // Each property read has its own try block because these reads can throw, for
                    // example for processes that have exited or cannot be accessed. A failed read
                    // only leaves out that key, so consumers must check whether a key exists
                    // before using it.
                    try
                    {
                        dicProc.Add(s_strStartTime, proc.StartTime.ToString());
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        dicProc.Add(s_strMainWindowTitle, proc.MainWindowTitle);
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        dicProc.Add(s_strPrivateMemorySize, (proc.PrivateMemorySize64).ToString());
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        dicProc.Add(s_strPagedMemorySize, (proc.PagedMemorySize64).ToString());
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        // MainModule is read again for the Description entry below, so each of the
                        // two reads can fail independently.
                        dicProc.Add(s_strFileName, proc.MainModule.FileName);
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        dicProc.Add(s_strThreadCount, (proc.Threads.Count).ToString());
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        // Processor time is stored as total milliseconds, formatted with the
                        // current culture's number format.
                        dicProc.Add(s_strTotalProcessorTime, (proc.TotalProcessorTime.TotalMilliseconds).ToString());
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        // If FileDescription is null, ToString throws, the exception is caught
                        // here, and the Description key is left out.
                        dicProc.Add(s_strDescription, proc.MainModule.FileVersionInfo.FileDescription.ToString());
                    }
                    catch (Exception)
                    {
                    }
                    // Add throws if the same Id appears twice in the array, and that exception is
                    // not caught here.
                    m_liRunningProcesses.Add(proc.Id.ToString(), dicProc);
                }
            }
        }

        public SortedList<string, Dictionary<string, string>> InstalledSoftware
        {
            get { return m_liInstalledSoftware; }
            set { m_liInstalledSoftware = value; }
        }

        public SortedList<string, Dictionary<string, string>> InstalledServices
        {
            get { return m_liInstalledServices; }
            set { m_liInstalledServices = value; }
        }

        public string[] InstalledHardware
        {
            get { return m_strarHardware; }
            set { m_strarHardware = value; }
        }

        public IPAddress RemoteConnectingIp
        {
            get { return m_ipRemoteConnectionIp; }
            set { m_ipRemoteConnectionIp = value; }
        }

        public long ID
        {
            get { return m_lDbId; }
            set { m_lDbId = value; }
        }

        public string[] BlockedProcs
        {
            get { return m_strarBlockedProcs; }
            set { m_strarBlockedProcs = value; }
        }

        /// <summary>
        /// Adds Data of enInfoType defined, stores data as Sorted List.
        /// </summary>
        /// <param name="data">Data sorted by string</param>
        /// <param name="type">Data category</param>
        public bool AddData(SortedList<string, string> data, enInfoType type)
        {
            // For the computerSystem category, data must contain a "Name" key, or the indexer
            // throws KeyNotFoundException before anything is stored. Otherwise the method always
            // returns true.
            if (type.Equals(enInfoType.computerSystem))
                m_strMachineName = data["Name"];
            // Assigning through the indexer overwrites an existing entry for this category instead
            // of throwing.
            m_Data[type] = data;
            return true;
        }

        /// <summary>
        /// Override
        /// </summary>
        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so an instance of a subclass never equals a
            // MachineData instance, and the reverse holds too.
            if (obj == null || !this.GetType().Equals(obj.GetType())) return false;
            return m_strSystemGuid.Equals(((MachineData)obj).SysGUID);
        }

        /// <summary>
        /// Compares this instance with the obj instance.
        /// </summary>
        public int CompareTo(object obj)
        {
            // An object of a different type always sorts before this instance with -1, and a null
            // obj throws when GetType is called.
            if (!obj.GetType().Equals(this.GetType())) return -1;
            // This is string.CompareTo, so the GUID strings are compared with culture-sensitive
            // rules rather than ordinal ones.
            return m_strSystemGuid.CompareTo(((MachineData)obj).SysGUID);
        }
    }
}
