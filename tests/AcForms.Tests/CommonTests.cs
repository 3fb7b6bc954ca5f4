using System;
using System.IO;
using System.Threading;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcForms;
using Xunit;

// The word table and the forms are shared by the whole program, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AcForms.Tests
{
    /// <summary>
    /// The word table, the main console's mutex and the work folder.
    /// </summary>
    public class CommonTests
    {
        /// <summary>A console application as a console program derives it.</summary>
        private class TestApp : CmnApp
        {
            public bool CreateWork()
            {
                return CreateWorkDirectory();
            }
        }

        [Fact]
        public void WordFileAnswersItsWordsAndBlankForOthers()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            File.WriteAllText(path, "990001\tCamera name\r\nno word here\r\n990002\tÄnderung\r\n");
            try
            {
                Assert.Equal(0, SharedInstance.WordingCtrl.LoadWordFile(path));
                Assert.Equal("Camera name", CmnForm.GetWord(990001));
                Assert.Equal("Änderung", CmnForm.GetWord(990002));
                Assert.Equal("", CmnForm.GetWord(990003));
                Assert.Equal(-1, SharedInstance.WordingCtrl.LoadWordFile(path + ".missing"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MainConsoleIsAliveOnlyWhileItsMutexIsHeld()
        {
            Assert.False(CmnApp.IsAliveMainConsole());
            using (new Mutex(true, SharedInstance.MainMutex))
            {
                Assert.True(CmnApp.IsAliveMainConsole());
            }
        }

        [Fact]
        public void WorkDirectoryIsCreatedAndMayAlreadyExist()
        {
            if (Directory.Exists(SharedInstance.WorkPath))
            {
                Directory.Delete(SharedInstance.WorkPath, true);
            }
            TestApp app = new TestApp();
            Assert.True(app.CreateWork());
            Assert.True(Directory.Exists(SharedInstance.WorkPath));
            Assert.True(app.CreateWork());
        }
    }
}
