using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utils.Dlg;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Shows the dialogs under Xvfb and answers them with xdotool, as a user would. One class, so
    /// that no two dialogs are open at once. The dialogs start in the temporary folder, which stays:
    /// Mono remembers the last folder, and its dialog takes no typed path in one that is gone.
    /// </summary>
    public class FileDialogTests
    {
        private static string Xdotool(string arguments)
        {
            var start = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }

        /// <summary>
        /// Calls ShowDialog from a worker thread, waits for the window titled dlg.Title, types text
        /// into it (when given) and presses key.
        /// </summary>
        private static DialogResult ShowAndAnswer(CFileDlgBase dlg, string text, string key)
        {
            Task<DialogResult> shown = Task.Run(() => dlg.ShowDialog());
            string window = "";
            for (int i = 0; i < 100 && window == ""; i++)
            {
                Thread.Sleep(200);
                window = Xdotool("search --name \"" + dlg.Title + "\"").Split('\n')[0];
            }
            Assert.NotEqual("", window);
            Thread.Sleep(1000);
            if (text != null)
                Xdotool("type --window " + window + " \"" + text + "\"");
            Xdotool("key --window " + window + " " + key);
            Assert.True(shown.Wait(30000));
            return shown.Result;
        }

        [Fact]
        public void OpenGivesTheTypedPathOfAnExistingFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllText(file, "x");
            var dlg = new CFileOpenDlgThreadApartmentSafe { Title = "Utils open test", Filter = "Text files|*.txt|All files|*.*", InitialDirectory = Path.GetTempPath() };

            Assert.Equal(DialogResult.OK, ShowAndAnswer(dlg, file, "Return"));
            Assert.Equal(file, dlg.FilePath);
            Assert.True(dlg.DialogSuccess);
            File.Delete(file);
        }

        [Fact]
        public void OpenCancelledKeepsThePresetPath()
        {
            var dlg = new CFileOpenDlgThreadApartmentSafe { Title = "Utils cancel test", FilePath = "preset.txt" };

            Assert.Equal(DialogResult.Cancel, ShowAndAnswer(dlg, null, "Escape"));
            Assert.Equal("preset.txt", dlg.FilePath);
        }

        [Fact]
        public void SaveGivesTheFullPathOfANewName()
        {
            string name = Path.GetRandomFileName() + ".txt";
            var dlg = new CFileSaveDlgThreadApartmentSafe { Title = "Utils save test", InitialDirectory = Path.GetTempPath() };

            Assert.Equal(DialogResult.OK, ShowAndAnswer(dlg, name, "Return"));
            Assert.Equal(Path.Combine(Path.GetTempPath(), name), dlg.FilePath);
        }
    }
}
