/*
 * Shows a WinForms OpenFileDialog on a new thread that requests a single-threaded apartment and
 * blocks the caller until it closes. CFileDlgBase holds the shared inputs and results. FilePath is
 * both the starting file name and, after OK, the chosen file. DialogSuccess tells whether the
 * thread was started and joined without an exception, not whether the user confirmed.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Utils.Dlg
{
    public class CFileDlgBase
    {
        public string FilePath { get; set; }

        public bool DialogSuccess { get; set; }

        public string Filter { get; set; }

        public string DefaultExt { get; set; }

        public string Title { get; set; }

        public string InitialDirectory { get; set; }

        public Point StartupLocation { get; set; }


        /// <summary>
        /// The base version shows nothing and returns Cancel.
        /// </summary>
        public virtual DialogResult ShowDialog()
        {
            return DialogResult.Cancel;
        }
    }

    public class CFileOpenDlgThreadApartmentSafe : CFileDlgBase
    {
        public override DialogResult ShowDialog()
        {
            // Captured by the lambda, written on the worker thread and read here only after Join.
            var dlgRes = DialogResult.Cancel;
            // runs on the new thread
            var thread1 = new Thread(() =>
            {
                var openFileDialog1 = new OpenFileDialog();

                openFileDialog1.Multiselect = false;
                openFileDialog1.RestoreDirectory = true;

                // Empty or null properties leave the dialog's own defaults in place.
                if (!string.IsNullOrEmpty(FilePath))
                    openFileDialog1.FileName = FilePath;
                if (!string.IsNullOrEmpty(Filter))
                    openFileDialog1.Filter = Filter;
                if (!string.IsNullOrEmpty(DefaultExt))
                    openFileDialog1.DefaultExt = DefaultExt;
                if (!string.IsNullOrEmpty(Title))
                    openFileDialog1.Title = Title;
                if (!string.IsNullOrEmpty(InitialDirectory))
                    openFileDialog1.InitialDirectory = InitialDirectory;

                // A zero-size form placed at StartupLocation is passed as the owner. It is never
                // shown.
                var form = new Form();
                form.StartPosition = FormStartPosition.Manual;
                form.Location = StartupLocation;
                form.DesktopLocation = StartupLocation;

                form.Width = 0;
                form.Height = 0;

                dlgRes = openFileDialog1.ShowDialog(form);
                if (dlgRes == DialogResult.OK) FilePath = openFileDialog1.FileName;
                openFileDialog1.Dispose();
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

                // Join blocks until the dialog closes, so dlgRes and FilePath are final
                // afterwards.
                thread1.Join();
                // Set to true even when the user cancels, because it only reflects that the thread
                // ran to completion.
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
