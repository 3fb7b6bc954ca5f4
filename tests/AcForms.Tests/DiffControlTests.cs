/*
 * Tests DiffControl's saving of camera setup data as readable files and comparison files, its
 * translation of each setup code, and its error boxes. Each test gets a fresh instance, so the
 * constructor loads words.csv into the shared word table and makes a new temporary folder, and
 * Dispose deletes that folder with everything in it. Camera data are passed as dictionaries keyed
 * from 1, and the saved files are read back as UTF-16 lines. Message boxes are closed by a timer
 * so that a test that opens one does not block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcForms;
using Xunit;

namespace AcForms.Tests
{
    /// <summary>
    /// DiffControl's jobs with the word files that ship with the library.
    /// </summary>
    public class DiffControlTests : IDisposable
    {
        /// <summary>A camera's setup data as the camera sends it.</summary>
        private const string CAMERA = "PRIP4ADDR1,\"192\"\r\nPRIP4ADDR2,\"168\"\r\nPRIP4ADDR3,\"0\"\r\nPRIP4ADDR4,\"10\"\r\n" +
                                      "UNAME,\"1,\"admin\"\"\r\nPREPOSINAME,\"1,2\"\r\n";

        /// <summary>The same camera after its users and presets were changed.</summary>
        private const string CAMERA_AFTER = "PRIP4ADDR1,\"192\"\r\nPRIP4ADDR2,\"168\"\r\nPRIP4ADDR3,\"0\"\r\nPRIP4ADDR4,\"10\"\r\n" +
                                            "UNAME,\"1,\"admin\",2,\"guest\"\"\r\nPREPOSINAME,\"1,2,3\"\r\n";

        /// <summary>The folder that a test saves into.</summary>
        private readonly string m_selectedPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DiffControlTests()
        {
            // Asserting 0 makes a missing or unreadable words.csv fail at setup rather than in a
            // later assertion.
            Assert.Equal(0, SharedInstance.WordingCtrl.LoadWordFile(Path.Combine(SharedInstance.DataPath, "words.csv")));
            // A GUID folder name keeps each test's output apart from every other test's.
            Directory.CreateDirectory(m_selectedPath);
        }

        public void Dispose()
        {
            Directory.Delete(m_selectedPath, true);
        }

        /// <summary>One dictionary entry a camera, numbered from 1.</summary>
        private static Dictionary<int, string> Cameras(params string[] values)
        {
            // The Select index starts at 0, so Cameras("a", "b") gives {1: "a", 2: "b"}.
            return values.Select((value, index) => new { value, index }).ToDictionary(camera => camera.index + 1, camera => camera.value);
        }

        /// <summary>The timestamped folder that a save created.</summary>
        private string SavedFolder()
        {
            // Single throws unless there is exactly one subfolder, so a save that creates none, or
            // more than one, fails the test.
            return Directory.GetDirectories(m_selectedPath).Single();
        }

        /// <summary>The lines of a written file, which is UTF-16.</summary>
        private static string[] ReadLines(params string[] pathParts)
        {
            // Encoding.Unicode is UTF-16 little-endian.
            return File.ReadAllLines(Path.Combine(pathParts), Encoding.Unicode);
        }

        /// <summary>Runs an action, closing each message box that it opens; returns their captions and texts.</summary>
        private static List<string> CloseMessageBoxes(Action action)
        {
            List<string> boxes = new List<string>();
            // A Windows Forms timer ticks on the thread's message loop, and a modal box pumps
            // messages, so Tick runs while the box is open; without it, action would wait for a
            // click.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 100;
                timer.Tick += (sender, e) =>
                {
                    // ToList copies the open forms first, because closing a form changes OpenForms
                    // during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        // Mono's message box is a form that keeps its text in msgbox_text.
                        FieldInfo textField = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        // Form.Text is the box's caption, so an entry reads "caption: text".
                        boxes.Add(form.Text + ": " + textField.GetValue(form));
                        form.Close();
                    }
                };
                timer.Start();
                // If action opens no box, the list stays empty. Disposing the timer at the end of
                // the using block stops it.
                action();
            }
            return boxes;
        }

        [Fact]
        public void SaveCGIFileWritesBeforeAndAfterFilePerCamera()
        {
            // Camera 2 changes from CAMERA to CAMERA_AFTER. Files are named after each camera's
            // address under Before and After.
            new DiffControl().SaveCGIFile(Cameras("10.0.0.1", "10.0.0.2"), Cameras(CAMERA, CAMERA),
                                          Cameras("10.0.0.1", "10.0.0.2"), Cameras(CAMERA, CAMERA_AFTER), m_selectedPath);
            string folder = SavedFolder();
            // The four PRIP4ADDR octets 192, 168, 0 and 10 become one address line.
            Assert.Contains("Network\tIP address\t192.168.0.10", ReadLines(folder, "Before", "10.0.0.1.csv"));
            Assert.Contains("User\tUser names\t1[admin]", ReadLines(folder, "Before", "10.0.0.2.csv"));
            Assert.Contains("User\tUser names\t1[admin] 2[guest]", ReadLines(folder, "After", "10.0.0.2.csv"));
            // Camera 1 did not change, but it still gets an After file.
            Assert.True(File.Exists(Path.Combine(folder, "After", "10.0.0.1.csv")));
        }

        [Fact]
        public void SaveDiffFileListsCodesThatChanged()
        {
            new DiffControl().SaveDiffFile(Cameras("10.0.0.1"), Cameras(CAMERA),
                                           Cameras("10.0.0.9"), Cameras(CAMERA_AFTER), m_selectedPath);
            // The unchanged PRIP4ADDR codes have no rows; only UNAME and PREPOSINAME differ.
            Assert.Equal(new[]
            {
                "\t\tBefore\tAfter",
                "\t\t10.0.0.9\t10.0.0.9",
                "User\tUser names\t1[admin]\t1[admin] 2[guest]",
                "Preset\tPreset positions\t1/2\t1/2/3",
            }, ReadLines(SavedFolder(), "Diff.csv"));
            // A comparison-only save writes Diff.csv and no Before or After folder.
            Assert.Single(Directory.GetFileSystemEntries(SavedFolder()));
        }

        [Fact]
        public void SaveCGIAndDiffFileWritesBoth()
        {
            new DiffControl().SaveCGIAndDiffFile(Cameras("10.0.0.1"), Cameras(CAMERA),
                                                 Cameras("10.0.0.1"), Cameras(CAMERA_AFTER), m_selectedPath);
            string folder = SavedFolder();
            Assert.Contains("Preset\tPreset positions\t1/2", ReadLines(folder, "Before", "10.0.0.1.csv"));
            Assert.Contains("Preset\tPreset positions\t1/2/3", ReadLines(folder, "After", "10.0.0.1.csv"));
            Assert.Contains("Preset\tPreset positions\t1/2\t1/2/3", ReadLines(folder, "Diff.csv"));
        }

        [Fact]
        public void SaveCGIFileWithFileNamesWritesNamedFilesInNewFolder()
        {
            // With a file-name dictionary, camera 1 is saved as entrance.csv and camera 2 as
            // hall.csv, directly in the new folder.
            new DiffControl().SaveCGIFile(Cameras("10.0.0.1", "10.0.0.2"), Cameras(CAMERA, CAMERA_AFTER),
                                          Cameras("entrance", "hall"), m_selectedPath);
            string folder = SavedFolder();
            Assert.Contains("User\tUser names\t1[admin]", ReadLines(folder, "entrance.csv"));
            Assert.Contains("User\tUser names\t1[admin] 2[guest]", ReadLines(folder, "hall.csv"));
        }

        [Fact]
        public void SaveCGIFileOfOneCameraWritesIntoChosenFolderUnlessEmpty()
        {
            DiffControl diffControl = new DiffControl();
            // The one-camera overload writes into the given folder itself, with no timestamped
            // folder.
            diffControl.SaveCGIFile("10.0.0.1", CAMERA, m_selectedPath, "camera");
            Assert.Contains("Network\tIP address\t192.168.0.10", ReadLines(m_selectedPath, "camera.csv"));
            // An empty address or empty setup data writes nothing, so camera.csv stays the only
            // entry.
            diffControl.SaveCGIFile("", CAMERA, m_selectedPath, "no address");
            diffControl.SaveCGIFile("10.0.0.1", "", m_selectedPath, "no data");
            Assert.Single(Directory.GetFileSystemEntries(m_selectedPath));
        }

        [Fact]
        public void MakeSetdataCGIDiffDataAnswersAfterValuesOfChangedCodes()
        {
            // The expected values are the after values without their outer quotes; the inner
            // quotes of UNAME are kept.
            Dictionary<string, string> diffData = new DiffControl().MakeSetdataCGIDiffData(CAMERA, CAMERA_AFTER);
            Assert.Equal(new Dictionary<string, string>
            {
                { "UNAME", "1,\"admin\",2,\"guest\"" },
                { "PREPOSINAME", "1,2,3" },
            }, diffData);
        }

        /// <summary>The four setup data lines of an address, its codes made from a format.</summary>
        private static string Address(string codeFormat, string address)
        {
            string[] octets = address.Split('.');
            return string.Concat(Enumerable.Range(0, 4).Select(i => string.Format(codeFormat, i + 1) + ",\"" + octets[i] + "\"\r\n"));
        }

        [Fact]
        public void TranslationRulesOfEachCode()
        {
            // " ..." splits into " " and three empty parts, and the expected secondary address is
            // blank. NEWCODE has no row in the word file, so its expected line has no category,
            // and the code itself stands as the name.
            string setupData = "TIMEDATE,\"2026,12,13,9,5,0\"\r\n" +
                               "STIMES_MON,\"3\"\r\nSTIMES_WEEK,\"5\"\r\nSTIMES_DOTW,\"0\"\r\nSTIMES_HOUR,\"2\"\r\nSTIMES_AMPM,\"0\"\r\n" +
                               "STIMEE_MON,\"10\"\r\nSTIMEE_WEEK,\"4\"\r\nSTIMEE_DOTW,\"6\"\r\nSTIMEE_HOUR,\"3\"\r\nSTIMEE_AMPM,\"1\"\r\n" +
                               Address("PRIP4ADDR{0}", "192.168.0.10") + Address("PRIP4ADDR{0}_2", " ...") +
                               Address("EIP{0}", "192.168.1.10") + Address("EMASK{0}", "255.255.255.0") +
                               Address("EDGW{0}", "192.168.0.1") + Address("PRISRV{0}", "192.168.0.2") +
                               Address("SECSRV{0}", "192.168.0.3") + Address("PRISRVIP{0}", "192.168.0.4") +
                               Address("SECSRVIP{0}", "192.168.0.5") +
                               "UNAME,\"1,\"admin\",12,\"guest\"\"\r\nPREPOSINAME,\"1, 2,3\"\r\nNEWCODE,\"raw value\"\r\n";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under the invariant culture the day and month names come out as in the expected
            // lines; the finally block restores the culture for later tests.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                new DiffControl().SaveCGIFile("10.0.0.1", setupData, m_selectedPath, "camera");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // The expected lines trace the rules. Start month 3, week 5, day 0, hour 2, AM gives
            // "March/Last week Sunday/2 AM". End month 10, week 4, day 6, hour 3, PM gives
            // "October/4th week Saturday/3 PM". Preset "1, 2,3" is trimmed to "1/2/3".
            Assert.Equal(new[]
            {
                "Date and time\tDate and time\tSunday 13 December 2026 09:05:00",
                "Date and time\tSummer time start\tMarch/Last week Sunday/2 AM",
                "Date and time\tSummer time end\tOctober/4th week Saturday/3 PM",
                "Network\tIP address\t192.168.0.10",
                "Network\tSecondary IP address\t",
                "Network\tVirtual secondary IP address\t192.168.1.10",
                "Network\tSubnet mask\t255.255.255.0",
                "Network\tDefault gateway\t192.168.0.1",
                "Network\tPrimary DNS server\t192.168.0.2",
                "Network\tSecondary DNS server\t192.168.0.3",
                "Server\tPrimary VMS server IP address\t192.168.0.4",
                "Server\tSecondary VMS server IP address\t192.168.0.5",
                "User\tUser names\t1[admin] 12[guest]",
                "Preset\tPreset positions\t1/2/3",
                "\tNEWCODE\traw value",
            }, ReadLines(m_selectedPath, "camera.csv"));
        }

        [Fact]
        public void ComparisonFileStaysAlignedWhenMiddleCameraLacksCode()
        {
            // The middle camera has only address lines and no UNAME.
            string withoutUsers = Address("PRIP4ADDR{0}", "192.168.0.11");
            new DiffControl().SaveDiffFile(Cameras("10.0.0.1", "10.0.0.2", "10.0.0.3"), Cameras(CAMERA, withoutUsers, CAMERA),
                                           Cameras("10.0.0.1", "10.0.0.2", "10.0.0.3"), Cameras(CAMERA, withoutUsers, CAMERA_AFTER),
                                           m_selectedPath);
            // Each camera takes a before and an after cell, so the four empty cells belong to
            // unchanged camera 1 and to camera 2, which lacks the code.
            Assert.Contains("User\tUser names\t\t\t\t\t1[admin]\t1[admin] 2[guest]", ReadLines(SavedFolder(), "Diff.csv"));
        }

        [Fact]
        public void FailedSaveShowsSaveErrorBox()
        {
            DiffControl diffControl = new DiffControl();
            // "missing/camera" names a subfolder that does not exist, so the write fails and the
            // save error box opens.
            List<string> boxes = CloseMessageBoxes(() => diffControl.SaveCGIFile("10.0.0.1", CAMERA, m_selectedPath, "missing/camera"));
            Assert.Equal(new[] { "Error: The setup data files could not be saved." }, boxes);
        }

        /// <summary>A word file whose rows name one setup data code twice.</summary>
        private const string DUPLICATE_CODE = "Word ID\t\t\t\t\t\t\t\t\tSetup data\tCategory\tOutput\n" +
                                              "77402000\t\t\t\t\t\t\t\t\tUNAME\t\t1\n77402000\t\t\t\t\t\t\t\t\tUNAME\t\t1\n";

        /// <summary>
        /// The three cases are a header with a blank where DUPLICATE_CODE has Category, one code
        /// named in two rows, and null, where no file exists.
        /// </summary>
        [Theory]
        [InlineData("Word ID\t\t\t\t\t\t\t\t\tSetup data\t\tOutput\n")]
        [InlineData(DUPLICATE_CODE)]
        [InlineData(null)]
        public void UnreadableWordFileShowsErrorBoxAndSavesNothing(string wordFileText)
        {
            string wordFile = Path.Combine(SharedInstance.DataPath, "words_SendCameraCGI.csv");
            string shippedWordFile = wordFile + ".shipped";
            // The shipped word file is moved aside and restored in the finally block, so later
            // tests read it unchanged.
            File.Move(wordFile, shippedWordFile);
            try
            {
                if (wordFileText != null)
                {
                    File.WriteAllText(wordFile, wordFileText);
                }
                DiffControl diffControl = null;
                // The error box opens while DiffControl is being built, so the constructor runs
                // inside CloseMessageBoxes, and the lambda assigns the new instance to
                // diffControl.
                List<string> boxes = CloseMessageBoxes(() => diffControl = new DiffControl());
                Assert.Equal(new[] { "Error: The word file could not be read." }, boxes);
                diffControl.SaveCGIAndDiffFile(Cameras("10.0.0.1"), Cameras(CAMERA), Cameras("10.0.0.1"), Cameras(CAMERA_AFTER), m_selectedPath);
                diffControl.SaveCGIFile("10.0.0.1", CAMERA, m_selectedPath, "camera");
                // After the failed word file read, neither save writes anything into the folder.
                Assert.Empty(Directory.GetFileSystemEntries(m_selectedPath));
            }
            finally
            {
                // File.Delete does nothing when the file is absent, which is the null case.
                File.Delete(wordFile);
                File.Move(shippedWordFile, wordFile);
            }
        }
    }
}
