/*
 * Holds Win32 menu item flag values and the system-command message number. mfUnchecked, mfString
 * and mfByCommand all equal zero, so they cannot be told apart.
 */
namespace Utils
{
    public enum ItemFlags
    {
        mfUnchecked = 0x00000000,
        mfGrayed = 0x00000001,
        mfDisabled = 0x00000002,
        mfString = 0x00000000,
        mfChecked = 0x00000008,
        mfPopup = 0x00000010,
        mfBarBreak = 0x00000020,
        mfBreak = 0x00000040,
        mfByCommand = 0x00000000,
        mfByPosition = 0x00000400,
        mfSeparator = 0x00000800
    }

    public enum WindowMessages
    {
        wmSysCommand = 0x0112
    }
}
