/*
 * Holds one page's undo record: the last action taken on its text and on the page, a cursor
 * position, saved text, a tab, and two flags that say whether a text or tab undo may be applied.
 * The class only stores these values, and callers set and read the fields.
 */
using System;
using System.Windows.Forms;

namespace LormeRio
{
    /// <summary>
    /// Summary description for UndoManage.
    /// </summary>
    public class UndoManager
    {
        public ActionType ActionTypeText;		// Last Action User Did to Text
        public ActionType ActionTypeNote;		// Last Action User Did to Page
        public int intCursorlocation;			// Location best for undoing step
        public string strText;					// Clean Old Text
        public TabPage tpLastTab;					// Sserious need to the right tab in focus
        public bool boolTextUndo;				// If we are eligble for text undo.
        public bool boolTabUndo;				// If we are eligble for a tab undo
        public string strOrigText;

        /// <summary>
        /// Starts with both action kinds unknown, empty strings rather than null, and both undo
        /// flags off, so nothing is undoable until a caller records a change. tpLastTab stays null.
        /// </summary>
        public UndoManager()
        {
            ActionTypeText = ActionType.ACTION_UNKWN;
            ActionTypeNote = ActionType.ACTION_UNKWN;
            intCursorlocation = 0;
            strText = "";
            strOrigText = "";
            boolTextUndo = false;
            boolTabUndo = false;
        }
    }
}
