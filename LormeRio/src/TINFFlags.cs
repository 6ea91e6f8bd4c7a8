/*
 * Shared enumerations whose members step by 1000 (0x3E8), each ending in an unknown member, plus a
 * one-method interface for opening a file by name.
 */
namespace LormeRio
{
    public enum DocDataType
    {
        TI83PAPPVAR = 0x03E8,
        TI89APPVAR = 0X07d0,
        TI92PAPPVAR = 0X0bb8,
        TIVOYAGE200APPVAR = 0x0fa0,
        TITEXTFILE = 0x1388,
        TIRICHEDITFILE = 0x1770,
        TIWORDDOC = 0x1b58,
        TIUNKNOWN = 0x1f40
    }
    
    public enum FormType 
    {
        NewForm = 0x03E8,
        OpenForm = 0X07d0,
        UnknownFormType = 0X0bb8
    }

    public enum NoteFolioInternalError
    {
        FILENOTFOUND = 0x03e8,
        PREF_COMM_FAIL = 0X07d0,
        DETECT_COMM_FAIL = 0X0bb8,
        INSERT_MISMATCH = 0X0fa0,
        /// <summary>
        /// 0x186A0 is 100000, far past the 1000-step run.
        /// </summary>
        UNKNOWN = 0x186A0
    }

    public interface IMRUClient
    {
        void OpenMRUFile(string fileName);
    }

    /// <summary>
    /// ACTION_UNKWN is 0x1F40, or 8000, which skips 6000 and 7000.
    /// </summary>
    public enum ActionType { CUT_DELETE_TXT = 0x3E8, PASTE_TXT = 0x7d0, REPLACE_TXT = 0xbb8, INSERT_TXT = 0xfa0, NEW_NOTE = 0x1388, ACTION_UNKWN = 0x1F40 }


}
