using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// The word table: the texts that the console shows, looked up by word id.
    /// </summary>
    public class WordingCtrl
    {
        /// <summary>The texts by word id.</summary>
        private Dictionary<int, string> m_words = new Dictionary<int, string>();

        /// <summary>
        /// Reads a word file: UTF-8, one word a line, word id, a tab, then the text. Lines that do
        /// not start that way are skipped.
        /// </summary>
        /// <param name="strFileName">The path of the word file.</param>
        /// <returns>0 on success, -1 when the file cannot be read.</returns>
        public int LoadWordFile(string strFileName)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(strFileName, Encoding.UTF8);
            }
            catch (Exception)
            {
                return -1;
            }
            foreach (string line in lines)
            {
                int tabIndex = line.IndexOf('\t');
                int wordId;
                if (tabIndex > 0 && Int32.TryParse(line.Substring(0, tabIndex), out wordId))
                {
                    m_words[wordId] = line.Substring(tabIndex + 1);
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the text of a word, or an empty string for an id that the table lacks.
        /// </summary>
        public string GetWord(int wordId)
        {
            string word;
            if (m_words.TryGetValue(wordId, out word) == false)
            {
                word = "";
            }
            return word;
        }
    }
}
