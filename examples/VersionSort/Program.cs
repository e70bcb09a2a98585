using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Utils.Data;
using Utils.Data.Comparer;
using Utils.Dlg;

namespace VersionSort
{
    /// <summary>
    /// Sorts the version strings given on the command line, prints the highest, then lets the user
    /// pick a file from a worker thread.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var versions = new List<string>(args);
            versions.Sort(new CVersionNumberComparator());
            Console.WriteLine("sorted: " + string.Join(" ", versions));
            Console.WriteLine("highest: " + VersionData.GetMax(args.Select(VersionData.FromString).ToArray()));

            var worker = new Thread(() =>
            {
                var dlg = new CFileOpenDlgThreadApartmentSafe { Title = "Pick a file" };
                var result = dlg.ShowDialog();
                Console.WriteLine("dialog: " + result + " " + dlg.FilePath);
            });
            worker.Start();
            worker.Join();
        }
    }
}
