/*
 * Turns camera setup data text, one `KEY,"value"` line per item, into readable tab-separated
 * files: one file per camera, and a diff table that compares before and after values across
 * cameras. The constructor loads a tab-separated wording file once into four dictionaries keyed by
 * set data code. Those dictionaries hold the display name, category, Output column and conversion
 * table for each code. Each save method then runs the same pipeline per camera:
 * MakeSetDataDictionary parses the raw text, Translation replaces codes and values with display
 * text, and SaveCGIFileExec or SaveCGIFileExec2 writes the rows. The diff path also fills
 * m_diffData through DiffCheck, which SaveDiffFileExec then writes. The save methods set
 * m_directoryBasePath and the before/after folder fields on each call, and failures are reported
 * in error dialogs instead of being returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Lorvolin.Bus.AdminConsole.AcCommon;

namespace Lorvolin.Bus.AdminConsole.AcForms
{

    /// <summary>
    /// 差分出力CSVの作成を行う使用部品クラスです。
    /// </summary>
    public class DiffControl
    {
        #region 列挙体定義
        /// <summary>
        /// ワードID
        /// </summary>
        private enum eWordID
        {
            /// <summary>
            /// The numeric values, not the names, are what this class uses: each member is cast to
            /// int and passed to CmnForm.GetWord, and the returned text becomes a folder name, a
            /// file name or a header cell.
            /// </summary>
            Dummy = 0,
            /// <summary>
            /// 設定前ディレクトリ名
            /// </summary>
            BeforDirectoryName = 77401000,
            /// <summary>
            /// 設定後ディレクトリ名
            /// </summary>
            AfterDirectoryName = 77401001,
            /// <summary>
            /// 差分出力ファイル名(CSVファイル)
            /// </summary>
            DiffFileName = 77401002,
            /// <summary>
            /// 設定前ラベル
            /// </summary>
            BeforWord = 77401003,
            /// <summary>
            /// 設定後ラベル
            /// </summary>
            AfterWord = 77401004,
            /// <summary>
            /// [0030] フォント名
            /// </summary>
            FontFaceName = 10000000,
            /// <summary>
            /// [0031] フォントサイズ
            /// </summary>
            FontSize = 10000001,
        };

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        private enum eErrMsg
        {
            /// <summary>
            /// These values are cast to int and given to m_errForm.ShowErrMsg as the message and
            /// title numbers; ErrPopupTitle is the second argument of each such call in this class.
            /// </summary>
            Dummy = 0,
            /// <summary>
            /// エラータイトル
            /// </summary>
            ErrPopupTitle = 10223041,
            /// <summary>
            /// cgiファイル保存エラー
            /// </summary>
            ErrCGIFileSave = 77401005,
            /// <summary>
            /// 差分CSVファイル保存エラー
            /// </summary>
            ErrDiffFileSave = 77401006,
            /// <summary>
            /// ワードファイル読み込みエラー
            /// </summary>
            ErrReadWordFile = 77401007,
        };
        #endregion

        #region 定数定義
        /// <summary>ワードファイル名</summary>
        private const string WORDFILENAME = "words_SendCameraCGI.csv";
        /// <summary>ワードファイルにおけるセットデータコード欄のキーワード</summary>
        private const string KEY_SETUPDATA = "Setup data";
        /// <summary>ワードファイルにおけるカテゴリ番号欄のキーワード</summary>
        private const string KEY_CATEGORY = "Category";
        /// <summary>ワードファイルにおける出力IDのキーワード</summary>
        private const string KEY_OUTPUT = "Output";
        #endregion

        #region 外部変数
        /// <summary>
        /// Used only for ShowErrMsg calls: from the constructor when the wording file fails to
        /// load, and from CheckCGISaveFlag and CheckDiffSaveFlag after a save.
        /// </summary>
        private CmnForm m_errForm = new CmnForm();
        #endregion

        #region 内部変数
        /// <summary>ワードファイルにあるセットデータとワード番号の対応表</summary>
        private Dictionary<string, string> m_wordNumberDictionary;
        /// <summary>ワードファイルにあるセットデータとカテゴリ番号の対応表</summary>
        private Dictionary<string, string> m_categoryDictionary;
        /// <summary>ワードファイルにあるセットデータと変換表の対応表</summary>
        private Dictionary<string, Dictionary<string, string>> m_choicesCorection;
        /// <summary>ワードファイルにあるセットデータと、IDの対応表</summary>
        private Dictionary<string, string> m_outputDictionary;

        /// <summary>CSVファイルの保存ディレクトリのフルパス</summary>
        private string m_directoryBasePath;
        /// <summary>CSVファイル保存時における設定前ディレクトリのフルパス</summary>
        private string m_beforDirectoryPath;
        /// <summary>CSVファイル保存時における設定後ディレクトリのフルパス</summary>
        private string m_afterDirectoryPath;

        /// <summary>差分CSV作成のため、カメラIDごとに、セットデータの翻訳値を保存する辞書</summary>
        private Dictionary<string, Dictionary<int, List<string>>> m_diffData;

        /// <summary>ワードファイル読み込みが正常終了したかを判定するフラグ</summary>
        private bool m_wordFileFlag = true;
        #endregion

        #region メソッド
        /// <summary>
        /// ワードファイルを読み込み、DiffControlインスタンスを生成します。
        /// </summary>
        public DiffControl()
        {
            // The dictionaries must exist before LoadWordingFile runs, because it adds rows into
            // them. If loading fails partway, the rows already added stay in place.
            m_wordNumberDictionary = new Dictionary<string, string>();
            m_categoryDictionary = new Dictionary<string, string>();
            m_choicesCorection = new Dictionary<string, Dictionary<string, string>>();
            m_outputDictionary = new Dictionary<string, string>();
            // The result is kept in m_wordFileFlag. Every Save method returns at once without
            // writing when it is false. MakeSetdataCGIDiffData does not check it, because it only
            // parses and compares raw text.
            if (LoadWordingFile() == true)
            {
                m_wordFileFlag = true;
            }
            else
            {
                // The dialog is raised from inside the constructor, so creating the object is
                // enough to show it. The instance is still created and only its save methods
                // become no-ops.
                m_errForm.ShowErrMsg((int)eErrMsg.ErrReadWordFile, (int)eErrMsg.ErrPopupTitle);
                m_wordFileFlag = false;
            }
        }

        /// <summary>
        /// 指定ディレクトリに設定前および設定後のセットアップデータからなるCGIファイルを用意された形で保存します。
        /// </summary>
        /// <param name="beforIPAdderDic">設定作業を始める前のカメラIPアドレス対応表。</param>
        /// <param name="beforCGIResultDic">設定作業を始める前のセットアップデータ対応表。</param>
        /// <param name="afterIPAdderDic">設定作業を終えたカメラIPアドレス対応表。</param>
        /// <param name="afterCGIResultDic">設定作業を終えた後のセットアップデータ対応表。</param>
        /// <param name="selectedPath">設定前のディレクトリと設定後のディレクトリを保存するディレクトリのパス。</param>
        public void SaveCGIFile(Dictionary<int, string> beforIPAdderDic,
                                Dictionary<int, string> beforCGIResultDic,
                                Dictionary<int, string> afterIPAdderDic,
                                Dictionary<int, string> afterCGIResultDic,
                                string selectedPath)
        {
            // Without a loaded wording file no translation is possible, so nothing is created on
            // disk, not even the timestamped folder.
            if (m_wordFileFlag == false)
            {
                return;
            }
            // Null dictionaries become empty ones, so the ContainsKey and Keys calls below need no
            // null checks. A null result map then simply yields no files for that side.
            NullArgumentSupport(ref beforIPAdderDic, ref beforCGIResultDic, ref afterIPAdderDic, ref afterCGIResultDic);
            bool saveCGIFileResult = true;


            // Must run before the loop. It creates a new timestamped folder under selectedPath
            // with before and after subfolders, and sets m_beforDirectoryPath and
            // m_afterDirectoryPath, which SaveCGIFileExec writes into.
            CreateSaveCGIDirctory(selectedPath);
            Dictionary<string, List<String>> beforTranslatedDataDic = new Dictionary<string, List<String>>();
            Dictionary<string, List<string>> afterTranslatedDataDic = new Dictionary<string, List<string>>();
            // The camera list is the union of both IP maps. For example, before {1,2} and after
            // {2,3} give [1,2,3], so a camera present on only one side still gets its one file.
            List<int> cameraIdList = MakeCameraIDIterator(beforIPAdderDic, afterIPAdderDic);
            Dictionary<string, string> beforDataDictionary;
            Dictionary<string, string> afterDataDictionary;

            foreach (int cameraId in cameraIdList)
            {
                // A camera with no entry, or a null entry, in this side's result map gets no file
                // for that side. The other side is still handled independently.
                if (beforCGIResultDic.ContainsKey(cameraId) &&
                    beforCGIResultDic[cameraId] != null)
                {
                    beforDataDictionary = MakeSetDataDictionary(beforCGIResultDic[cameraId]);
                    beforTranslatedDataDic = Translation(beforDataDictionary);
                    // The file is named after the camera's IP address on this side. A failed write
                    // only clears the flag and the loop goes on, so the other cameras are still
                    // written.
                    if (SaveCGIFileExec(m_beforDirectoryPath, beforIPAdderDic[cameraId], beforTranslatedDataDic) == false)
                    {
                        saveCGIFileResult = false;
                    }
                }

                if (afterCGIResultDic.ContainsKey(cameraId) &&
                         afterCGIResultDic[cameraId] != null)
                {
                    afterDataDictionary = MakeSetDataDictionary(afterCGIResultDic[cameraId]);
                    afterTranslatedDataDic = Translation(afterDataDictionary);
                    if (SaveCGIFileExec(m_afterDirectoryPath, afterIPAdderDic[cameraId], afterTranslatedDataDic) == false)
                    {
                        saveCGIFileResult = false;
                    }
                }
            }
            // However many writes failed, at most one error dialog is shown, after all cameras
            // have been tried.
            CheckCGISaveFlag(saveCGIFileResult);
        }

        /// <summary>
        /// SETdataCGI関連の辞書変数を基に、差分出力用のCSVを作成します。
        /// </summary>
        /// <param name="beforIPAdderDic">記録した時のSETdataCGIデータ対応表</param>
        public void SaveDiffFile(Dictionary<int, string> beforIPAdderDic,
                                Dictionary<int, string> beforCGIResultDic,
                                Dictionary<int, string> afterIPAdderDic,
                                Dictionary<int, string> afterCGIResultDic,
                                string selectedPath)
        {
            // Same guard as in SaveCGIFile: with no wording data, no folder is created and no
            // dialog is shown here.
            if (m_wordFileFlag == false)
            {
                return;
            }
            NullArgumentSupport(ref beforIPAdderDic, ref beforCGIResultDic, ref afterIPAdderDic, ref afterCGIResultDic);
            bool beforFlag;
            bool afterFlag;
            bool saveDiffFileResult = true;
            // These two variables are reused across cameras. When a side is missing they still
            // hold the previous camera's data, but DiffCheck only runs when both flags are true,
            // so a stale value is never compared.
            Dictionary<string, List<String>> beforTranslatedDataDic = new Dictionary<string, List<String>>();
            Dictionary<string, List<string>> afterTranslatedDataDic = new Dictionary<string, List<string>>();
            // A new table on each call, so rows from an earlier save cannot leak into this diff
            // file. DiffCheck fills it and SaveDiffFileExec reads it.
            m_diffData = new Dictionary<string, Dictionary<int, List<string>>>();
            // Collects, in loop order, the cameras that had both before and after data.
            // SaveDiffFileExec uses this list for its column order.
            List<int> diffIdList = new List<int>();
            // Creates only the timestamped base folder. The diff file goes straight into it, with
            // no before/after subfolders.
            CreateSaveDiffDirctory(selectedPath);

            List<int> cameraIdList = MakeCameraIDIterator(beforIPAdderDic, afterIPAdderDic);

            Dictionary<string, string> beforDataDictionary;
            Dictionary<string, string> afterDataDictionary;
            foreach (int cameraId in cameraIdList)
            {
                // The flag ends false when the before result has no entry for this camera or the
                // entry is null. The same rule applies to afterFlag below.
                beforFlag = true;
                if (beforCGIResultDic.ContainsKey(cameraId))
                {
                    if (beforCGIResultDic[cameraId] != null)
                    {
                        beforDataDictionary = MakeSetDataDictionary(beforCGIResultDic[cameraId]);
                        beforTranslatedDataDic = Translation(beforDataDictionary);
                    }
                    else
                    {
                        beforFlag = false;
                    }
                }
                else
                {
                    beforFlag = false;
                }

                afterFlag = true;
                if (afterCGIResultDic.ContainsKey(cameraId))
                {
                    if (afterCGIResultDic[cameraId] != null)
                    {
                        afterDataDictionary = MakeSetDataDictionary(afterCGIResultDic[cameraId]);
                        afterTranslatedDataDic = Translation(afterDataDictionary);
                    }
                    else
                    {
                        afterFlag = false;
                    }
                }
                else
                {
                    afterFlag = false;
                }
                // Only cameras with data on both sides are diffed. With before {1,2} and after
                // {2,3}, camera 2 is the only one that appears in the diff columns.
                if (beforFlag == true && afterFlag == true)
                {
                    DiffCheck(beforTranslatedDataDic, afterTranslatedDataDic, cameraId);
                    diffIdList.Add(cameraId);
                }
            }
            // The header row of IP addresses is built from the after map, so each listed camera's
            // after IP labels its two columns.
            saveDiffFileResult = SaveDiffFileExec(diffIdList, afterIPAdderDic);
            CheckDiffSaveFlag(saveDiffFileResult);
        }

        /// <summary>
        /// SETdataCGI関連の辞書変数を基に、指定ディレクトリに設定前および設定後のセットアップデータからなるCGIファイルを保存すると同時に、
        /// 差分出力用のCSVファイルも保存します。
        /// </summary>
        public void SaveCGIAndDiffFile(Dictionary<int, string> beforIPAdderDic,
                                        Dictionary<int, string> beforCGIResultDic,
                                        Dictionary<int, string> afterIPAdderDic,
                                        Dictionary<int, string> afterCGIResultDic,
                                        string selectedPath)
        {
            if (m_wordFileFlag == false)
            {
                return;
            }

            // Combines the two methods above in one pass: each side's CGI file is written as soon
            // as it is translated, and the same translations feed DiffCheck.
            NullArgumentSupport(ref beforIPAdderDic, ref beforCGIResultDic, ref afterIPAdderDic, ref afterCGIResultDic);
            bool beforFlag;
            bool afterFlag;
            bool saveCGIFileResult = true;
            bool saveDiffFileResult = true;
            Dictionary<string, List<String>> beforTranslatedDataDic = new Dictionary<string, List<String>>();
            Dictionary<string, List<string>> afterTranslatedDataDic = new Dictionary<string, List<string>>();
            // A new diff table on each call, for the same reason as in SaveDiffFile.
            m_diffData = new Dictionary<string, Dictionary<int, List<string>>>();
            List<int> diffIdList = new List<int>();
            // This call also creates the timestamped base folder, so the diff file lands next to
            // the before and after subfolders of the same run.
            CreateSaveCGIDirctory(selectedPath);
            List<int> cameraIdList = MakeCameraIDIterator(beforIPAdderDic, afterIPAdderDic);
            Dictionary<string, string> beforDataDictionary;
            Dictionary<string, string> afterDataDictionary;
            foreach (int cameraId in cameraIdList)
            {
                beforFlag = true;
                if (beforCGIResultDic.ContainsKey(cameraId))
                {
                    if (beforCGIResultDic[cameraId] != null)
                    {
                        beforDataDictionary = MakeSetDataDictionary(beforCGIResultDic[cameraId]);
                        beforTranslatedDataDic = Translation(beforDataDictionary);
                        // A side's file is written even when the other side is missing. The diff
                        // for this camera still needs both sides.
                        if (SaveCGIFileExec(m_beforDirectoryPath, beforIPAdderDic[cameraId], beforTranslatedDataDic) == false)
                        {
                            saveCGIFileResult = false;
                        }
                    }
                    else
                    {
                        beforFlag = false;
                    }
                }
                else
                {
                    beforFlag = false;
                }

                afterFlag = true;
                if (afterCGIResultDic.ContainsKey(cameraId))
                {
                    if (afterCGIResultDic[cameraId] != null)
                    {
                        afterDataDictionary = MakeSetDataDictionary(afterCGIResultDic[cameraId]);
                        afterTranslatedDataDic = Translation(afterDataDictionary);
                        if (SaveCGIFileExec(m_afterDirectoryPath, afterIPAdderDic[cameraId], afterTranslatedDataDic) == false)
                        {
                            saveCGIFileResult = false;
                        }
                    }
                    else
                    {
                        afterFlag = false;
                    }
                }
                else
                {
                    afterFlag = false;
                }
                // A failed CGI write does not block the diff: both flags only depend on whether
                // data was present, not on whether the write succeeded.
                if (beforFlag == true && afterFlag == true)
                {
                    DiffCheck(beforTranslatedDataDic, afterTranslatedDataDic, cameraId);
                    diffIdList.Add(cameraId);
                }
            }
            // The diff file is written even if some CGI files failed. Up to two dialogs can
            // follow, the CGI one first.
            saveDiffFileResult = SaveDiffFileExec(diffIdList, afterIPAdderDic);
            CheckCGISaveFlag(saveCGIFileResult);
            CheckDiffSaveFlag(saveDiffFileResult);
        }

        /// <summary>
        /// ディレクトリパスとIPアドレスから、CGIファイルのみを保存します。
        /// </summary>
        private bool SaveCGIFileExec(string saveFolderPath, string cameraIP, Dictionary<string, List<string>> TranslatedData)
        {
            // Writes one camera's translated rows to a file named `<IP>.csv` in the given folder,
            // and reports any failure as false instead of throwing.
            StreamWriter sw = null;
            string csvFileName;string category;string setdataWord;string translatedValue;
            string lineString;

            try
            {
                // Path.Combine joins the folder and the name. An IP string containing characters
                // not allowed in file names makes the writer constructor throw, which is caught
                // below.
                csvFileName = Path.Combine(saveFolderPath, cameraIP + ".csv");
                // False means an existing file with this name is overwritten. Encoding.Unicode
                // writes UTF-16 little-endian text.
                sw = new StreamWriter(csvFileName, false, Encoding.Unicode);
                // One line per translated code, in the dictionary's enumeration order. Cells are
                // separated by tabs, not commas, despite the extension.
                foreach (string setdataName in TranslatedData.Keys)
                {
                    // A code missing from the wording file gets an empty category cell, so every
                    // line keeps three cells, for example `\tTITLE\tCam A`.
                    if (m_categoryDictionary.TryGetValue(setdataName, out category) == false)
                    {
                        category = "";
                    }
                    // Translation always stores the display name at index 0 and the display value
                    // at index 1.
                    setdataWord = TranslatedData[setdataName][0];
                    translatedValue = TranslatedData[setdataName][1];
                    lineString = category + "\t" + setdataWord + "\t" + translatedValue;
                    sw.WriteLine(lineString);
                }
            }
            catch
            {
                // Any exception (bad path, access denied, disk error) makes the result false. The
                // finally block still closes a writer that was opened.
                return false;
            }
            finally
            {
                // The writer is null when its own constructor threw, and then there is nothing to
                // close.
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// SETdataCGI関連の辞書変数を基に、指定ディレクトリにセットアップデータからなるCGIファイルのみを保存できます。
        /// </summary>
        public void SaveCGIFile(Dictionary<int, string> ipAdderDic,
                                 Dictionary<int, string> cgiResultDic,
                                 Dictionary<int, string> fileNameDic,
                                 string selectedPath)
        {
            if (m_wordFileFlag == false)
            {
                return;
            }
            // The two-dictionary overload of NullArgumentSupport, for this per-camera save without
            // a before/after split.
            NullArgumentSupport(ref ipAdderDic, ref cgiResultDic);

            // A null file-name map becomes empty, in the same way as the other dictionaries.
            if (fileNameDic == null)
            {
                fileNameDic = new Dictionary<int, string>();
            }

            bool saveCGIFileResult = true;


            Dictionary<string, List<String>> TranslatedDataDic = new Dictionary<string, List<String>>();

            m_diffData = new Dictionary<string, Dictionary<int, List<string>>>();
            // Files go directly into the new timestamped folder, not into before/after subfolders.
            CreateSaveDiffDirctory(selectedPath);

            

            Dictionary<string, string> dataDictionary;
            // Driven by the IP map's keys, so a camera that has a result but no IP entry gets no
            // file.
            foreach (int cameraId in ipAdderDic.Keys)
            {
                if (cgiResultDic.ContainsKey(cameraId) &&
                    cgiResultDic[cameraId] != null)
                {
                    dataDictionary = MakeSetDataDictionary(cgiResultDic[cameraId]);
                    TranslatedDataDic = Translation(dataDictionary);
                    // The file name comes from fileNameDic for this camera instead of the IP
                    // address. The writer adds `.csv`.
                    if (SaveCGIFileExec2(m_directoryBasePath, 
                                         fileNameDic[cameraId], 
                                         TranslatedDataDic) == false)
                    {
                        saveCGIFileResult = false;
                    }
                }
            }
            CheckCGISaveFlag(saveCGIFileResult);
        }

        /// <summary>
        /// ディレクトリパスとファイル名から、CGIファイルのみを保存します。
        /// </summary>
        private bool SaveCGIFileExec2(string saveFolderPath, string saveFileName, Dictionary<string, List<string>> TranslatedData)
        {
            // Identical to SaveCGIFileExec except that the caller supplies the file name stem
            // instead of an IP address.
            StreamWriter sw = null;
            string csvFileName; string category; string setdataWord; string translatedValue;
            string lineString;

            try
            {
                // The `.csv` extension is always appended, so saveFileName should be passed
                // without it.
                csvFileName = Path.Combine(saveFolderPath, saveFileName + ".csv");
                // Overwrites any existing file and writes UTF-16 little-endian, like
                // SaveCGIFileExec.
                sw = new StreamWriter(csvFileName, false, Encoding.Unicode);
                foreach (string setdataName in TranslatedData.Keys)
                {
                    if (m_categoryDictionary.TryGetValue(setdataName, out category) == false)
                    {
                        category = "";
                    }
                    setdataWord = TranslatedData[setdataName][0];
                    translatedValue = TranslatedData[setdataName][1];
                    lineString = category + "\t" + setdataWord + "\t" + translatedValue;
                    sw.WriteLine(lineString);
                }
            }
            catch
            {
                // Failures are reported as false, and the caller turns them into a single dialog.
                return false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// ワードファイルを読み込みます。
        /// </summary>
        /// <returns>読込結果</returns>
        private bool LoadWordingFile()
        {
            // Reads the wording file and fills the four lookup dictionaries, all keyed by the set
            // data code in the column whose header is KEY_SETUPDATA.
            string readString ="";
            string[] csvLine = new string[0];
            // The file is looked for in SharedInstance.DataPath under the fixed name in
            // WORDFILENAME.
            string WordingFilePath =
                Path.Combine(SharedInstance.DataPath, WORDFILENAME);
            StreamReader sr = null;
            try
            {
                // The file is read as UTF-8. A missing file makes the constructor throw, which the
                // outer catch turns into false.
                sr = new StreamReader(WordingFilePath, Encoding.UTF8);

                int indexNumber = -1; //ワードファルにおける「セットアップデータ名」の列番号
                int categoryNumber = -1; //ワードファイルにおける「データカテゴリーナンバー」の列番号
                int outputNumber = -1; //ワードファイルにおける「切り替え値」列番号

                //1行目の項目名が仕様と異なった場合はエラー返却
                readString = sr.ReadLine();
                // The first line is a tab-separated header. On an empty file ReadLine returns null
                // and Split throws, which also fails the load.
                csvLine = readString.Split('\t');
                // Headers are matched exactly, including case and spaces. If a header appears
                // twice, the later column wins.
                for (int i = 0; i < csvLine.Length; i++)
                {
                    if (csvLine[i] == KEY_SETUPDATA)
                    {
                        indexNumber = i;
                    }
                    else if (csvLine[i] == KEY_CATEGORY)
                    {
                        categoryNumber = i;
                    }
                    else if (csvLine[i] == KEY_OUTPUT)
                    {
                        outputNumber = i;
                    }
                }
                // Only the set data column and the category column are required. If the Output column
                // is missing, outputNumber stays -1, and indexing with it throws on the first data
                // row, which fails the load.
                if (indexNumber < 0 || categoryNumber < 0)
                {
                    return false;
                }

                // Reads data rows until end of file. Any exception inside ends the whole load as a
                // failure, not just the current row.
                while ((readString = sr.ReadLine()) != null)
                {
                    // Blank lines are skipped without splitting.
                    if (readString != "")
                    {
                        csvLine = readString.Split('\t');
                        // Rows with fewer than ten cells are silently ignored, whatever columns
                        // the header located.
                        if (csvLine.Length > 9)
                        {
                            // Column 0 holds the word number for the display name. Rows with no
                            // code or no word number are skipped. A code repeated on a later row
                            // makes Add throw and fails the load.
                            if (csvLine[indexNumber] != "" && csvLine[0] != "")
                            {
                                //セットデータと参照ワード番号の対応表を作る
                                m_wordNumberDictionary.Add(csvLine[indexNumber], csvLine[0]);

                                //セットデータとカテゴリーナンバーの対応表を作る。
                                //もしカテゴリーナンバーに無い場合は、空文字を登録する。
                                if (csvLine[categoryNumber] == "")
                                {
                                    // An empty category cell is stored as an empty string, so
                                    // SaveCGIFileExec and SaveDiffFileExec still find an entry.
                                    m_categoryDictionary.Add(csvLine[indexNumber], "");
                                }
                                else
                                {
                                    try
                                    {
                                        // The category cell is read as a word number and its word
                                        // is stored. A non-numeric cell makes Parse throw, and the
                                        // catch below stores an empty string instead.
                                        m_categoryDictionary.Add(csvLine[indexNumber],
                                                             CmnForm.GetWord(Int32.Parse(csvLine[categoryNumber])));
                                    }
                                    catch
                                    {
                                        m_categoryDictionary.Add(csvLine[indexNumber], "");
                                    }
                                }

                                //OutputのIDを、セットデータと対応させる
                                m_outputDictionary.Add(csvLine[indexNumber], csvLine[outputNumber]);

                                //セットデータの内容変換が必要な場合、変換表を作り対応させる
                                int corectionStartColumn = outputNumber + 1;
                                // Conversion pairs start in the cell right after the Output
                                // column. For example, with Output in column 5, cells 6 to 10 of
                                // "0","1234","1","1235","" give the table {"0"→"1234","1"→"1235"}.
                                if (csvLine.Length > corectionStartColumn && csvLine[corectionStartColumn] != "")
                                {
                                    Dictionary<string, string> choicesCorrectionDic = new Dictionary<string, string>();
                                    int colomnCnt = 0;
                                    // Stops at the first empty raw-value cell. The check at the
                                    // end of the body also stops the loop at the end of the row.
                                    while (csvLine[corectionStartColumn + colomnCnt] != "")
                                    {
                                        // Each raw value maps to the word number in the next cell. A
                                        // raw value in the last cell with no partner makes
                                        // csvLine[...+1] throw, and a repeated raw value in one row
                                        // makes Add throw; either fails the load.
                                        choicesCorrectionDic.Add(csvLine[corectionStartColumn + colomnCnt],
                                                                 csvLine[corectionStartColumn + colomnCnt + 1]);
                                        // Moves to the next raw-value/word-number pair.
                                        colomnCnt += 2;
                                        // Leaves the loop when the next raw value would be past
                                        // the last cell, so a row may end without a trailing empty
                                        // cell.
                                        if (csvLine.Length <= corectionStartColumn + colomnCnt)
                                        {
                                            break;
                                        }
                                    }
                                    // The conversion table is stored under the set data code,
                                    // which TranslationValue looks tables up by.
                                    m_choicesCorection.Add(csvLine[indexNumber], choicesCorrectionDic);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // A missing or unreadable wording file, or a row that cannot be loaded, fails the
                // load, and the constructor shows the read-error dialog.
                return false;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
            // True only when the header held both required columns and every data row was read
            // without an exception.
            return true;
        }


        /// <summary>
        /// 指定ディレクトリにセットアップデータの比較用のCSVファイルを保存するための空ディレクトリを設定前用と設定後用とそれぞれ作成します
        /// </summary>
        /// <param name="selectedPath">作成先を示すディレクトリのパス</param>
        private void CreateSaveCGIDirctory(string selectedPath)
        {
            // This runs first so that m_directoryBasePath is the new timestamped folder that the
            // two subfolders are created under.
            CreateSaveDiffDirctory(selectedPath);

            // The before folder's name is the text CmnForm.GetWord returns for BeforDirectoryName.
            // The path is kept in a field for SaveCGIFileExec.
            m_beforDirectoryPath = Path.Combine(m_directoryBasePath, CmnForm.GetWord((int)eWordID.BeforDirectoryName));
            if (!Directory.Exists(m_beforDirectoryPath))
            {
                Directory.CreateDirectory(m_beforDirectoryPath);
            }

            // The after folder is built the same way, from AfterDirectoryName.
            m_afterDirectoryPath = Path.Combine(m_directoryBasePath, CmnForm.GetWord((int)eWordID.AfterDirectoryName));
            if (!Directory.Exists(m_afterDirectoryPath))
            {
                Directory.CreateDirectory(m_afterDirectoryPath);
            }
        }

        /// <summary>
        /// 指定ディレクトリに差分出力のCSVファイルを保存するための空ディレクトリを作成します。
        /// </summary>
        /// <param name="selectedPath">作成先を示すディレクトリのパス</param>
        private void CreateSaveDiffDirctory(string selectedPath)
        {
            // The folder is named by local time to the second (year, month, day, underscore, hour,
            // minute, second). Two saves within the same second share a folder, and files with
            // equal names are overwritten.
            m_directoryBasePath =
                Path.Combine(selectedPath, DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            if (!Directory.Exists(m_directoryBasePath))
            {
                Directory.CreateDirectory(m_directoryBasePath);
            }
        }

        /// <summary>
        /// カメラアドレスの辞書から、カメラIDのみを取り出し、順序付きのリストにして返却する
        /// </summary>
        private List<int> MakeCameraIDIterator(Dictionary<int, string> beforIPAdderDic,
                                             Dictionary<int, string> afterIPAdderDic)
        {
            // Keeps the before IDs in their enumeration order, then appends the after-only IDs.
            // For example, before keys {3,1} and after keys {1,5} give [3,1,5], with no
            // duplicates.
            int[] beforIdIterator = new int[beforIPAdderDic.Keys.Count];
            List<int> cameraIdList = new List<int>();
            beforIPAdderDic.Keys.CopyTo(beforIdIterator, 0);
            cameraIdList.AddRange(beforIdIterator);

            foreach (int id in afterIPAdderDic.Keys)
            {
                // List.Contains is a linear search, so each after ID is compared with every ID
                // already listed.
                if (cameraIdList.Contains(id) == false)
                {
                    cameraIdList.Add(id);
                }
            }
            return cameraIdList;
        }

        /// <summary>
        /// GetCameraSetdataCGIで取得したセットアップデータから、データIDと中身を取り出して対応させた辞書にして返却
        /// </summary>
        /// <param name="cgiResult">GetCameraSetdataCGIで取得したセットアップデータ</param>
        private Dictionary<string, string> MakeSetDataDictionary(string cgiResult)
        {
            // Maps each code to its raw value, still quoted text with any commas inside it, as
            // separateKeyAndValue cuts it.
            Dictionary<string, string> setData = new Dictionary<string, string>();

            // Splitting on CR and LF separately turns each CRLF into an extra empty piece. The
            // whitespace check below skips those.
            String[] csvLines = cgiResult.Split(new char[] { '\r', '\n' });
            foreach (string csvLine in csvLines)
            {
                // Lines that are empty or only whitespace are skipped and never reach
                // separateKeyAndValue.
                if (csvLine.Trim().CompareTo("") != 0)
                {
                    string[] element = separateKeyAndValue(csvLine);
                    // When a code repeats, the later line's value replaces the earlier one instead
                    // of throwing.
                    if (setData.ContainsKey(element[0]))
                    {
                        setData[element[0]] = element[1];
                    }
                    else
                    {
                        setData.Add(element[0], element[1]);
                    }
                }
            }

            return setData;
        }

        /// <summary>
        /// CpfeatureCGIのCSVデータをキーと値に分割し、二つの文字列の配列の形で返却
        /// </summary>
        /// <param name="dataString">CpfeatureCGIのCSVデータ</param>
        private string[] separateKeyAndValue(string dataString)
        {
            // Expects `KEY,"value"`: the key is the text before the first comma, and the value is
            // the rest with its first and last characters dropped. For example, `TITLE,"Cam, A"`
            // gives TITLE and Cam, A.
            string[] keyAndValue = new string[2];
            StringBuilder keyBuilder = new StringBuilder();
            // Only the first comma splits, so commas inside the value survive. The line needs at
            // least one comma and two characters after it, otherwise Substring or Remove throws.
            int splitIndex = dataString.IndexOf(',');
            keyAndValue[0] = dataString.Substring(0, splitIndex);
            string valueString = dataString.Substring(splitIndex + 1);
            valueString = valueString.Remove(0, 1);
            keyAndValue[1] = valueString.Remove(valueString.Length - 1);
            return keyAndValue;
        }

        /// <summary>
        /// CGI上で取得できるセットアップデータの値を、人が読みやすい文字表示に変換する。
        /// </summary>
        /// <param name="setdataDic">GetCameraSetdataCGIで取得したセットアップデータ</param>
        /// <returns>
        /// GetCameraSetdataCGIで取得できるセットアップデータの内容を、英語表示の文字列に翻訳した
        /// セットアップデータ
        /// </returns>
        private Dictionary<string, List<string>> Translation(Dictionary<string, string> setdataDic)
        {
            // The result maps each kept code to a two-element list: display name at index 0 and
            // display value at index 1, the layout that the writers and DiffCheck index into.
            Dictionary<string, List<string>> TranslatedDataDic = new Dictionary<string, List<string>>();
            List<string> TranslatedKeyValue;
            string wordNumber = "";
            string TranslatedKey;
            string TranslatedValue;
            foreach (string setdataName in setdataDic.Keys)
            {
                // Codes whose Output cell is empty are left out of the result, so they appear in
                // neither the per-camera files nor the diff.
                if (CheckDisuseItem(setdataName) == true)
                {
                    continue;
                }
                TranslatedKeyValue = new List<string>();
                // Codes listed in the wording file get a display name from their word number.
                // Int32.Parse needs that number to be an integer, and nothing here catches a
                // failure.
                if (m_wordNumberDictionary.TryGetValue(setdataName, out wordNumber) == true)
                {
                    TranslatedKey = CmnForm.GetWord(Int32.Parse(wordNumber));
                    // A blank word falls back to the raw code, so the name cell is never empty.
                    if (TranslatedKey.Trim() == "")
                    {
                        TranslatedKeyValue.Add(setdataName);
                    }
                    else
                    {
                        TranslatedKeyValue.Add(TranslatedKey);
                    }
                    TranslatedValue = "";
                    // The combined formats are tried first. Only codes without a special case go
                    // through the conversion table.
                    if (TryUniqueTranslationValue(setdataName, setdataDic, out TranslatedValue) == true)
                    {
                        TranslatedKeyValue.Add(TranslatedValue);
                    }
                    else
                    {
                        TranslatedKeyValue.Add(TranslationValue(setdataName, setdataDic[setdataName]));
                    }
                }
                else
                {
                    // Codes absent from the wording file pass through with their raw code as name
                    // and raw value as value.
                    TranslatedKeyValue.Add(setdataName);
                    TranslatedKeyValue.Add(setdataDic[setdataName]);
                }
                TranslatedDataDic.Add(setdataName, TranslatedKeyValue);
            }
            return TranslatedDataDic;
        }

        /// <summary>
        /// 廃止した項目を比較対象外とする為、ワードファイルのOutput欄が空ならば項目を比較対象から外す。
        /// </summary>
        /// <param name="setdataItemName">セットアップデータの項目</param>
        private bool CheckDisuseItem(string setdataItemName)
        {
            // Only a code that is in the wording file and has an empty Output cell counts as
            // discontinued. Unknown codes return false and stay in the output.
            string outputID = "";
            if (m_outputDictionary.TryGetValue(setdataItemName, out outputID) == true)
            {
                if (outputID == "")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 通信で取得できるセットアップデータの値を、セットアップデータ項目に従い、
        /// そのままの値では人が読みにくいものを読みやすい単位で羅列することを試みます。
        /// </summary>
        /// <param name="setdataItemName">通信で取得できるセットアップデータ項目</param>
        /// <param name="setdataDic">通信で取得できるセットアップデータ</param>
        /// <returns>TryUniqueTranslationValueの試みで成功したならば真</returns>
        private bool TryUniqueTranslationValue(string setdataItemName,
                                               Dictionary<string, string> setdataDic,
                                               out string translatedValue)
        {
            // Each case may read other codes from the same setdataDic. Those codes must be
            // present, or the indexer throws and the exception leaves Translation.
            switch (setdataItemName)
            {
                #region 日付、日時表示
                case "TIMEDATE":
                    // The raw value is six comma-separated numbers, year, month, day, hour, minute
                    // and second, without leading zeros. A null provider means the current culture
                    // is used, both here and for the "F" full pattern.
                    DateTime dateTime = DateTime.ParseExact(setdataDic[setdataItemName], "yyyy,M,d,H,m,s", null);
                    translatedValue = dateTime.ToString("F");
                    // Commas in the culture's full date text are removed, so the cell holds no
                    // commas.
                    if (translatedValue.Contains(","))
                    {
                        translatedValue = translatedValue.Replace(",", "");
                    }
                    return true;
                #endregion
                #region 開始時刻の表示
                case "STIMES_MON":
                    // Joins five start-time codes, each passed through its own conversion table,
                    // as month/week day-of-week/hour am-pm. The week, day, hour and AM/PM codes
                    // still get their own rows too.
                    string timeMonth = TranslationValue(setdataItemName, setdataDic[setdataItemName]);
                    string timeWeekDotw = TranslationValue("STIMES_WEEK", setdataDic["STIMES_WEEK"]) +
                                          " " + TranslationValue("STIMES_DOTW", setdataDic["STIMES_DOTW"]);
                    string timeHourAmpm = TranslationValue("STIMES_HOUR", setdataDic["STIMES_HOUR"]) + " " +
                                           TranslationValue("STIMES_AMPM", setdataDic["STIMES_AMPM"]);
                    translatedValue = timeMonth + "/" + timeWeekDotw + "/" + timeHourAmpm;
                    return true;
                #endregion
                #region 終了時刻の表示
                case "STIMEE_MON":
                    // The same layout as the start time, built from the STIMEE_ codes.
                    string timeEndMonth = TranslationValue(setdataItemName, setdataDic[setdataItemName]);
                    string timeEndWeekDotw = TranslationValue("STIMEE_WEEK", setdataDic["STIMEE_WEEK"]) +
                                             " " + TranslationValue("STIMEE_DOTW", setdataDic["STIMEE_DOTW"]);
                    string timeEndHourAmpm = TranslationValue("STIMEE_HOUR", setdataDic["STIMEE_HOUR"]) + " " +
                                              TranslationValue("STIMEE_AMPM", setdataDic["STIMEE_AMPM"]);
                    translatedValue = timeEndMonth + "/" + timeEndWeekDotw + "/" + timeEndHourAmpm;
                    return true;
                #endregion
                #region カメラIPアドレス
                case "PRIP4ADDR1":
                    // An empty first octet makes the whole address empty, and the other three
                    // octets are not read.
                    if (setdataDic[setdataItemName].Trim() == "")
                    {
                        translatedValue = "";
                    }
                    else
                    {
                        // Joins the four octet codes with dots. For example, 192, 168, 0 and 10
                        // give 192.168.0.10.
                        translatedValue = setdataDic[setdataItemName] + "." +
                                           setdataDic["PRIP4ADDR2"] + "." +
                                           setdataDic["PRIP4ADDR3"] + "." +
                                           setdataDic["PRIP4ADDR4"];
                    }
                    return true;
                #endregion
                #region セカンダリカメラIPアドレス
                // Same pattern as the primary address, using the _2 octet codes.
                case "PRIP4ADDR1_2":
                    if (setdataDic[setdataItemName].Trim() == "")
                    {
                        translatedValue = "";
                    }
                    else
                    {
                        translatedValue = setdataDic[setdataItemName] + "." +
                                           setdataDic["PRIP4ADDR2_2"] + "." +
                                           setdataDic["PRIP4ADDR3_2"] + "." +
                                           setdataDic["PRIP4ADDR4_2"];
                    }
                    return true;
                #endregion
                #region 仮想セカンダリIPアドレス
                // Same four-octet join for the EIP codes. The other address cases below repeat it
                // with their own prefixes.
                case "EIP1":
                    if (setdataDic[setdataItemName].Trim() == "")
                    {
                        translatedValue = "";
                    }
                    else
                    {
                        translatedValue = setdataDic[setdataItemName] + "." +
                                           setdataDic["EIP2"] + "." +
                                           setdataDic["EIP3"] + "." +
                                           setdataDic["EIP4"];
                    }
                    return true;
                #endregion
                #region サブネットマスク
                case "EMASK1":
                    if (setdataDic[setdataItemName].Trim() == "")
                    {
                        translatedValue = "";
                    }
                    else
                    {
                        translatedValue = setdataDic[setdataItemName] + "." +
                                           setdataDic["EMASK2"] + "." +
                                           setdataDic["EMASK3"] + "." +
                                           setdataDic["EMASK4"];
                    }
                    return true;
                #endregion
                #region デフォルトゲートウェイ
                case "EDGW1":
                    if (setdataDic[setdataItemName].Trim() == "")
                    {
                        translatedValue = "";
                    }
                    else
                    {
                        translatedValue = setdataDic[setdataItemName] + "." +
                                           setdataDic["EDGW2"] + "." +
                                           setdataDic["EDGW3"] + "." +
                                           setdataDic["EDGW4"];
                    }
                    return true;
                #endregion
                #region プライマリDNSサーバアドレス
                case "PRISRV1":
                    if (setdataDic[setdataItemName].Trim() == "")
                    {
                        translatedValue = "";
                    }
                    else
                    {
                        translatedValue = setdataDic[setdataItemName] + "." +
                                           setdataDic["PRISRV2"] + "." +
                                           setdataDic["PRISRV3"] + "." +
                                           setdataDic["PRISRV4"];
                    }
                    return true;
                #endregion
                #region セカンダリDNSサーバアドレス
                case "SECSRV1":
                    if (setdataDic[setdataItemName].Trim() == "")
                    {
                        translatedValue = "";
                    }
                    else
                    {
                        translatedValue = setdataDic[setdataItemName] + "." +
                                           setdataDic["SECSRV2"] + "." +
                                           setdataDic["SECSRV3"] + "." +
                                           setdataDic["SECSRV4"];
                    }
                    return true;
                #endregion
                #region プライマリVMSサーバIPアドレス
                case "PRISRVIP1":
                    if (setdataDic[setdataItemName].Trim() == "")
                    {
                        translatedValue = "";
                    }
                    else
                    {
                        translatedValue = setdataDic[setdataItemName] + "." +
                                           setdataDic["PRISRVIP2"] + "." +
                                           setdataDic["PRISRVIP3"] + "." +
                                           setdataDic["PRISRVIP4"];
                    }
                    return true;
                #endregion
                #region セカンダリVMSサーバIPアドレス
                case "SECSRVIP1":
                    if (setdataDic[setdataItemName].Trim() == "")
                    {
                        translatedValue = "";
                    }
                    else
                    {
                        translatedValue = setdataDic[setdataItemName] + "." +
                                           setdataDic["SECSRVIP2"] + "." +
                                           setdataDic["SECSRVIP3"] + "." +
                                           setdataDic["SECSRVIP4"];
                    }
                    return true;
                #endregion
                #region ユーザー名
                case "UNAME":
                    // The raw value mixes numbers and quoted names. It is split into a flat list
                    // first, then paired.
                    string nameInfo = setdataDic[setdataItemName];
                    List<string> nameInfoList = new List<string>();
                    StringBuilder nameInfoBuilder = new StringBuilder();

                    Boolean inQuotationMarks = false;
                    Boolean inNumber = false;
                    // Walks the raw value with a quoted/unquoted state. A quoted run becomes one
                    // entry, and each run of digits outside quotes becomes its own entry. For
                    // example, 1,"admin",12,"guest" gives the list 1, admin, 12, guest.
                    foreach (char infoChar in nameInfo)
                    {
                        if (inQuotationMarks == false)
                        {
                            if (infoChar == '\"')
                            {
                                inQuotationMarks = true;
                                // A new builder at each opening quote keeps the text of one quoted
                                // run from joining the next.
                                nameInfoBuilder = new StringBuilder();
                            }
                            else
                            {
                                // A digit that follows a digit extends the number already listed.
                                if (Char.IsNumber(infoChar) && inNumber)
                                {
                                    nameInfoList[nameInfoList.Count - 1] += infoChar;
                                }
                                else if (Char.IsNumber(infoChar))
                                {
                                    nameInfoList.Add(infoChar.ToString());
                                }
                            }
                            // Only updated outside quotes, so a number right after a closing quote
                            // starts a new entry.
                            inNumber = Char.IsNumber(infoChar);
                        }
                        else
                        {
                            if (infoChar == '\"')
                            {
                                nameInfoList.Add(nameInfoBuilder.ToString());
                                inQuotationMarks = false;
                            }
                            else
                            {
                                nameInfoBuilder.Append(infoChar);
                            }
                        }
                    }
                    // Entries are paired in order, number then name. The list from
                    // 1,"admin",12,"guest" becomes `1[admin] 12[guest]`.
                    nameInfoBuilder = new StringBuilder();
                    for (int i = 0; i < nameInfoList.Count; i = i + 2)
                    {
                        nameInfoBuilder.Append(nameInfoList[i] + "[" + nameInfoList[i + 1] + "] ");
                    }
                    // Drops the trailing space added after the last pair. An empty list leaves
                    // nothing to drop.
                    if (nameInfoBuilder.Length > 0)
                    {
                        nameInfoBuilder.Remove(nameInfoBuilder.Length - 1, 1);
                    }
                    translatedValue = nameInfoBuilder.ToString();
                    return true;
                #endregion
                #region プレポジション番号
                case "PREPOSINAME":
                    // Split on commas, trimmed, joined with slashes. For example, `1, 2, 3`
                    // becomes `1/2/3`.
                    string[] positionNum = setdataDic[setdataItemName].Split(',');
                    nameInfoBuilder = new StringBuilder();
                    for (int i = 0; i < positionNum.Length; i++)
                    {
                        nameInfoBuilder.Append(positionNum[i].Trim() + "/");
                    }
                    // Split always returns at least one element, so the builder ends with a '/' to
                    // remove.
                    nameInfoBuilder.Remove(nameInfoBuilder.Length - 1, 1);
                    translatedValue = nameInfoBuilder.ToString();
                    return true;
                #endregion
                default:
                    // False tells Translation to fall back to the conversion table for this code.
                    translatedValue = "";
                    return false;
            }
        }

        /// <summary>
        /// 予め用意されているワードファイルの置換表を利用し、通信で取得できるセットアップデータの値を人が読みやすい英語表示に翻訳を試みます。
        /// </summary>
        /// <param name="setdataName">通信で取得するセットアップデータ項目</param>
        /// <param name="value">通信で取得する値</param>
        /// <returns>置換表に沿って翻訳した文字列、または変換前値の文字列</returns>
        private string TranslationValue(string setdataName, string value)
        {
            string translatedValue;
            string translatedWordNumber;
            // There are three fallbacks to the raw value: the code has no table, the value is not
            // in the table, or the word number does not parse. For example, with {"0"→"1234"}, "0"
            // gives GetWord(1234) and "2" gives "2".
            if (m_choicesCorection.ContainsKey(setdataName) == true)
            {
                if (m_choicesCorection[setdataName].TryGetValue(value, out translatedWordNumber) == false)
                {
                    translatedValue = value;
                }
                else
                {
                    try
                    {
                        translatedValue = CmnForm.GetWord(Int32.Parse(translatedWordNumber));
                    }
                    catch
                    {
                        translatedValue = value;
                    }
                }
            }
            else
            {
                translatedValue = value;
            }
            return translatedValue;
        }

        /// <summary>
        /// TranslationValueで読み解かれたセットアップデータの文字列を差異比較します。
        /// <para>
        /// CameraIDごとに編集前と編集後のデータを比較し、
        /// 異なる場合に編集前データと編集後データを記録します。同じ場合は空文字を記録します。
        /// </para>
        /// </summary>
        private void DiffCheck(
            Dictionary<string, List<string>> beforTranslatedDataDic,
            Dictionary<string, List<string>> afterTranslatedDataDic,
            int cameraID)
        {
            List<string> valuePair;
            // Compares display values at index 1, not raw values. Every code in the before data
            // must also be in the after data, or the indexer throws. Codes that are only in the
            // after data are not compared.
            foreach (string setdataItemName in beforTranslatedDataDic.Keys)
            {
                valuePair = new List<string>();
                // Equal values are stored as two empty strings. SaveDiffFileExec relies on this to
                // drop a row when no camera changed.
                if (beforTranslatedDataDic[setdataItemName][1] == afterTranslatedDataDic[setdataItemName][1])
                {
                    valuePair.AddRange(new string[] { "", "" });
                }
                else
                {
                    valuePair.Add(beforTranslatedDataDic[setdataItemName][1]);
                    valuePair.Add(afterTranslatedDataDic[setdataItemName][1]);
                }
                // m_diffData is keyed by code, then by camera. Each camera appears once in the
                // caller's list, so Add never sees a repeated camera for a code within one save.
                if (m_diffData.ContainsKey(setdataItemName))
                {
                    m_diffData[setdataItemName].Add(cameraID, valuePair);
                }
                else
                {
                    Dictionary<int, List<string>> diffDataDic = new Dictionary<int, List<string>>();
                    diffDataDic.Add(cameraID, valuePair);
                    m_diffData.Add(setdataItemName, diffDataDic);
                }
            }
        }

        /// <summary>
        /// 記録したデータを差分出力するCSVファイルとして保存します。
        /// </summary>
        /// <param name="diffIdList">
        /// 記録で取得できたカメラIDのリスト
        /// </param>
        /// <param name="afterIPAdderDic">IPアドレス一覧</param>
        private bool SaveDiffFileExec(List<int> diffIdList, Dictionary<int, string> afterIPAdderDic)
        {
            StreamWriter sw = null;
            string diffCSVFileName;
            StringBuilder sb;
            try
            {
                // The diff file is written directly in the timestamped base folder, named by the
                // DiffFileName word plus `.csv`, and overwrites any file of that name.
                diffCSVFileName = Path.Combine(m_directoryBasePath, CmnForm.GetWord((int)eWordID.DiffFileName) + ".csv");
                sw = new StreamWriter(diffCSVFileName, false, Encoding.Unicode);

                // The two leading tabs leave the category and name columns empty in both header
                // rows.
                sb = new StringBuilder("\t\t");
                foreach (int cameraId in diffIdList)
                {
                    // Each camera gets two columns, labeled with the before and after words.
                    sb.Append(CmnForm.GetWord((int)eWordID.BeforWord) + "\t" +
                              CmnForm.GetWord((int)eWordID.AfterWord) + "\t");
                }
                // Drops the trailing tab. With no cameras the row is just the two leading tabs,
                // one of which is removed.
                sb.Remove(sb.Length - 1, 1);
                sw.WriteLine(sb.ToString());

                sb = new StringBuilder("\t\t");
                foreach (int cameraId in diffIdList)
                {
                    // The second header row repeats each camera's after IP over both of its
                    // columns.
                    sb.Append(afterIPAdderDic[cameraId] + "\t" + afterIPAdderDic[cameraId] + "\t");
                }
                sb.Remove(sb.Length - 1, 1);
                sw.WriteLine(sb.ToString());

                // One candidate row per code, with cameras in diffIdList order so the cells line
                // up under the headers.
                foreach (String key in m_diffData.Keys)
                {
                    sb = new StringBuilder();
                    foreach (int cameraId in diffIdList)
                    {
                        if (m_diffData[key].ContainsKey(cameraId))
                        {
                            sb.Append(m_diffData[key][cameraId][0] + "\t");
                            sb.Append(m_diffData[key][cameraId][1] + "\t");
                        }
                        else
                        {
                            // A camera missing this code gets two empty cells, like the other
                            // cameras, so the columns to its right stay aligned.
                            sb.Append("\t\t");
                        }
                    }
                    // A row is written only if some cell holds text. For example, with two cameras
                    // and no change on either, the row is four tabs and is dropped.
                    if (sb.ToString().Replace("\t", "") != "")
                    {
                        string category = "";
                        // A code missing from the category table gets an empty category, keeping
                        // the row's first cell in place.
                        if (m_categoryDictionary.TryGetValue(key, out category) == false)
                        {
                            category = "";
                        }
                        string wordNumber = "";
                        string setdataItemName = "";
                        // The name comes from the word number when the code is known, and
                        // otherwise the raw code is used.
                        if (m_wordNumberDictionary.TryGetValue(key, out wordNumber) == true)
                        {
                            setdataItemName = CmnForm.GetWord(Int32.Parse(wordNumber));
                        }
                        else
                        {
                            setdataItemName = key;
                        }
                        // The name is inserted first and the category second, both at index 0, so
                        // the row reads category, name, then each camera's before and after cells.
                        sb.Insert(0, setdataItemName + "\t");
                        sb.Insert(0, category + "\t");
                        // Removes the trailing tab left by the last camera's after cell.
                        sb.Remove(sb.Length - 1, 1);
                        sw.WriteLine(sb.ToString());
                    }
                }
            }
            catch
            {
                // Any failure, including a write error midway, returns false. Rows already written
                // remain in the file after the finally block closes it.
                return false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// CGIファイル作成の成否を検証し、失敗していたらエラーメッセージウィンドウを表示
        /// </summary>
        private void CheckCGISaveFlag(bool cgiSaveFlag)
        {
            // Shows the CGI save error dialog once when any per-camera write failed.
            if (cgiSaveFlag == false)
            {
                m_errForm.ShowErrMsg((int)eErrMsg.ErrCGIFileSave, (int)eErrMsg.ErrPopupTitle);
            }
        }

        /// <summary>
        /// 差分CSVファイル作成の成否を検証し、失敗していたらエラーメッセージウィンドウを表示
        /// </summary>
        private void CheckDiffSaveFlag(bool diffSaveFlag)
        {
            // Shows the diff save error dialog when SaveDiffFileExec returned false.
            if (diffSaveFlag == false)
            {
                m_errForm.ShowErrMsg((int)eErrMsg.ErrDiffFileSave, (int)eErrMsg.ErrPopupTitle);
            }
        }

        /// <summary>
        /// 辞書型引数の有効性を認識し、Nullならばインスタンスにして返却する
        /// </summary>
        private void NullArgumentSupport(
            ref Dictionary<int, string> beforIPAdderDic,
            ref Dictionary<int, string> beforCGIResultDic,
            ref Dictionary<int, string> afterIPAdderDic,
            ref Dictionary<int, string> afterCGIResultDic
        )
        {
            // The public methods pass their own parameters by ref, so only those parameters are
            // replaced. Objects held by callers are not touched.
            if (beforIPAdderDic == null)
            {
                beforIPAdderDic = new Dictionary<int, string>();
            }
            if (beforCGIResultDic == null)
            {
                beforCGIResultDic = new Dictionary<int, string>();
            }
            if (afterIPAdderDic == null)
            {
                afterIPAdderDic = new Dictionary<int, string>();
            }
            if (afterCGIResultDic == null)
            {
                afterCGIResultDic = new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// Two-dictionary form, for the save that works on a single set of cameras.
        /// </summary>
        private void NullArgumentSupport(
            ref Dictionary<int, string> ipAdderDic,
            ref Dictionary<int, string> cgiResultDic
        )
        {
            if (ipAdderDic == null)
            {
                ipAdderDic = new Dictionary<int, string>();
            }
            if (cgiResultDic == null)
            {
                cgiResultDic = new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// Unlike CreateSaveDiffDirctory, this uses selectedPath as it is, so files land directly
        /// in the chosen folder with no timestamped subfolder.
        /// </summary>
        private void CreateSaveSetDataDirctory(string selectedPath)
        {
            m_directoryBasePath = selectedPath;
            if (!Directory.Exists(m_directoryBasePath))
            {
                Directory.CreateDirectory(m_directoryBasePath);
            }
        }

        #region 階層追加対応
        /// <summary>単独時の保存処理
        /// <para>ファイル名を自由に指定して保存できる</para>
        /// </summary>
        /// <param name="ipAdder">IPアドレス</param>
        /// <param name="cgiResult">GetCGIファイルの中身</param>
        /// <param name="selectedPath">保存先</param>
        /// <param name="saveFileName">ファイル保存名</param>
        public void SaveCGIFile(string ipAdder,
                                string cgiResult,
                                string selectedPath,
                                string saveFileName)
        {
            // Single-camera save: the caller picks both the folder and the file name.
            if (m_wordFileFlag == false)
            {
                return;
            }

            // Null or empty input returns silently, without a dialog. ipAdder is checked here
            // only, and the file is named by saveFileName.
            if(string.IsNullOrEmpty(ipAdder) || string.IsNullOrEmpty(cgiResult))
            {
                return;
            }

            bool saveCGIFileResult = true;

            Dictionary<string, List<String>> TranslatedDataDic = new Dictionary<string, List<String>>();

            m_diffData = new Dictionary<string, Dictionary<int, List<string>>>();
            // This makes m_directoryBasePath the chosen folder itself, which SaveCGIFileExec2
            // writes into.
            CreateSaveSetDataDirctory(selectedPath);

            Dictionary<string, string> dataDictionary;

            dataDictionary = MakeSetDataDictionary(cgiResult);
            TranslatedDataDic = Translation(dataDictionary);
            // saveFileName gets `.csv` appended, and an existing file of that name is overwritten.
            if (SaveCGIFileExec2(m_directoryBasePath,
                                 saveFileName,
                                 TranslatedDataDic) == false)
            {
                saveCGIFileResult = false;
            }

            CheckCGISaveFlag(saveCGIFileResult);
        }
        #endregion

        #region サーバー抽出用設定ファイル保存対応
        /// <summary>サーバー抽出用ファイル中身作成
        /// <para>サーバークラウド抽出に使うSetDataCGIファイル用処理</para>
        /// </summary>
        /// <param name="beforSetdataResult">編集前データ</param>
        /// <param name="afterSetdataResult">編集後データ</param>
        public Dictionary<string, string> MakeSetdataCGIDiffData(string beforSetdataResult,
                                                                string afterSetdataResult)
        {
            // 返却用
            Dictionary<string, string> extractionSetData = new Dictionary<string, string>();

            //編集前設定
            Dictionary<string, string> beforDictSetData = MakeSetDataDictionary(beforSetdataResult);
            //編集後設定
            Dictionary<string, string> afterDictSetData = MakeSetDataDictionary(afterSetdataResult);

            // Returns the raw after value for each code whose raw text differs. For example,
            // before {A:"1",B:"2"} and after {A:"1",B:"3"} give {B:"3"}. Values are not translated
            // or filtered by Output. Every before code must exist in the after data, and codes
            // only in the after data are not returned.
            foreach (var key in beforDictSetData.Keys)
            {
                var beforValue = beforDictSetData[key];
                var afterValue = afterDictSetData[key];

                if (beforValue != afterValue)
                {
                    extractionSetData.Add(key, afterValue);
                }
            }

            return extractionSetData;
        }
        #endregion

        #endregion
    }
}
