/*
 * Shows a WinForms SaveFileDialog on its own thread that requests a single-threaded apartment, and
 * waits for it to close. It uses the same CFileDlgBase inputs as the open dialog: FilePath seeds
 * the file name and receives the chosen path on OK, while DialogSuccess only reports that the
 * thread was started and joined.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Utils.Dlg
{
    public class CFileSaveDlgThreadApartmentSafe : CFileDlgBase
    {
        public override DialogResult ShowDialog()
        {
            var dlgRes = DialogResult.Cancel;
            // runs on the new thread
            var thread1 = new Thread(() =>
            {
                var saveFileDialog1 = new SaveFileDialog();

                saveFileDialog1.RestoreDirectory = true;

                if (!string.IsNullOrEmpty(FilePath))
                    saveFileDialog1.FileName = FilePath;
                if (!string.IsNullOrEmpty(Filter))
                    saveFileDialog1.Filter = Filter;
                if (!string.IsNullOrEmpty(DefaultExt))
                    saveFileDialog1.DefaultExt = DefaultExt;
                if (!string.IsNullOrEmpty(Title))
                    saveFileDialog1.Title = Title;
                if (!string.IsNullOrEmpty(InitialDirectory))
                    saveFileDialog1.InitialDirectory = InitialDirectory;

                var form = new Form();
                form.StartPosition = FormStartPosition.Manual;
                form.Location = StartupLocation;
                form.DesktopLocation = StartupLocation;

                form.Width = 0;
                form.Height = 0;

                dlgRes = saveFileDialog1.ShowDialog(form);
                if (dlgRes == DialogResult.OK) FilePath = saveFileDialog1.FileName;
                saveFileDialog1.Dispose();
                form.Dispose();
            });

            // run and wait for the thread to finish
            try
            {
                // run the new thread in a Single Thread Apartment
                thread1.TrySetApartmentState(ApartmentState.STA);

                thread1.Start();

                while (!thread1.IsAlive) Thread.Sleep(1);
                Thread.Sleep(1);

                // Waits until the dialog closes so dlgRes and FilePath can be read safely.
                thread1.Join();
                DialogSuccess = true;
            }
            catch (Exception exp)
            {
                DialogSuccess = false;
            }

            return dlgRes;
        }
    }
}
