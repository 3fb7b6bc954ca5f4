using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;

namespace Lorvolin.Bus.AdminConsole.AcForms
{
    /// <summary>
    /// The common base form of the console's windows.
    /// </summary>
    public class CmnForm : Form
    {
        /// <summary>
        /// Returns the text of a word from the shared word table, or an empty string for an
        /// unknown id.
        /// </summary>
        public static string GetWord(int wordId)
        {
            return SharedInstance.WordingCtrl.GetWord(wordId);
        }

        /// <summary>
        /// Shows a modal error message box with an OK button, its text and caption taken from the
        /// word table.
        /// </summary>
        /// <param name="msgWordId">The word id of the message.</param>
        /// <param name="titleWordId">The word id of the caption.</param>
        public void ShowErrMsg(int msgWordId, int titleWordId)
        {
            MessageBox.Show(GetWord(msgWordId), GetWord(titleWordId), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
