/*
 * A tab control whose pages are NoteFolioTabPage objects, each carrying its own UndoManager and
 * cursor position, so undo state travels with its page.
 */
using System.Windows.Forms;

namespace LormeRio
{
    /// <summary>
    /// Summary description for NoteFolioTabCtrl.
    /// </summary>
    public class NoteFolioTabCtrl : System.Windows.Forms.TabControl
    {
        public NoteFolioTabCtrl()
        {
        }

        public void AddNewTabPage(NoteFolioTabPage NewPage)
        {
            this.TabPages.Add(NewPage);
        }
    }

    public class NoteFolioTabPage : System.Windows.Forms.TabPage
    {
        public UndoManager tabUndoData = new UndoManager();
        // -- Cursor Function Data
        public int intCursorLocation = 0;

        /// <summary>
        /// The argument becomes the tab caption.
        /// </summary>
        public NoteFolioTabPage(string strText)
        {
            this.Text = strText;
        }
    }
}
