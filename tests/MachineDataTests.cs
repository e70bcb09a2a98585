/*
 * Tests how MachineData records computer-system info, local addresses and running processes, and
 * that its equality and ordering rest on SysGUID alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using SystemUtils;
using Utils.Data;
using Xunit;

namespace Utils.Tests
{
    public class MachineDataTests
    {
        [Fact]
        public void AddDataOfComputerSystemSetsMachineName()
        {
            var machine = new MachineData();
            var data = new SortedList<string, string> { { "Name", "HOST1" } };

            // AddData keeps the very list passed in under its type, and for the computer-system
            // type it copies the list's Name entry into MachineName.
            Assert.True(machine.AddData(data, enInfoType.computerSystem));
            Assert.Equal("HOST1", machine.MachineName);
            Assert.Same(data, machine.InfoData[enInfoType.computerSystem]);
        }

        [Fact]
        public void LocalIpsAndRunningProcessesAreRecorded()
        {
            var machine = new MachineData();
            machine.LocalIpsAr = new[] { IPAddress.Loopback };
            // Mono reads a process name only when asked, and throws for a process that has exited
            // since GetProcesses: reading the names first keeps them and leaves such processes out.
            machine.RunningProcessesAr = Process.GetProcesses().Where(p =>
            {
                try { return p.ProcessName != null; }
                catch (InvalidOperationException) { return false; }
            }).ToArray();

            // LocalIps gives the addresses set through LocalIpsAr as text.
            Assert.Equal(new[] { "127.0.0.1" }, machine.LocalIps);
            Process self = Process.GetCurrentProcess();
            // RunningProcesses is keyed by the process id as a string, and each entry maps
            // MachineData.s_strProcessName to the process name.
            Assert.Equal(self.ProcessName, machine.RunningProcesses[self.Id.ToString()][MachineData.s_strProcessName]);
        }

        [Fact]
        public void EqualsAndCompareToUseSysGuid()
        {
            var a = new MachineData { SysGUID = "A", MachineName = "one" };
            var a2 = new MachineData { SysGUID = "A", MachineName = "two" };
            var b = new MachineData { SysGUID = "B" };

            // a and a2 differ in MachineName but share SysGUID, so they are equal and compare as
            // 0, while "A" sorts before "B".
            Assert.True(a.Equals(a2));
            Assert.False(a.Equals(b));
            Assert.Equal(0, a.CompareTo(a2));
            Assert.True(a.CompareTo(b) < 0);
            // Comparing with an object that is not a MachineData gives -1.
            Assert.Equal(-1, a.CompareTo("A"));
        }
    }
}
