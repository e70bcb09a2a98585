/*
 * Wraps a raw window handle as an IWin32Window so it can be passed as an owner to WinForms
 * dialogs.
 */
using System;
using System.Windows.Forms;

namespace Utils.Dlg
{
    public class CWin32WindowWrapper : IWin32Window
    {
        private IntPtr m_hwnd;

        public CWin32WindowWrapper(IntPtr handle)
        {
            this.m_hwnd = handle;
        }

        public virtual IntPtr Handle
        {
            get { return this.m_hwnd; }
        }
    }
}
