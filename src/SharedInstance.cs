using System;
using System.IO;

namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// The console's shared state: one word table and one log for the program, and the names and
    /// folders that every part of the console uses.
    /// </summary>
    public static class SharedInstance
    {
        /// <summary>The word table of the program.</summary>
        public static WordingCtrl WordingCtrl { get; } = new WordingCtrl();

        /// <summary>The log of the program.</summary>
        public static AppLogCtrl AppLog { get; } = new AppLogCtrl();

        /// <summary>Whether logging is on; off until a program turns it on.</summary>
        public static bool EnableLog { get; set; }

        /// <summary>The name of the mutex that a running main console holds.</summary>
        public static string MainMutex
        {
            get { return "Lorvolin.Bus.AdminConsole.MainConsole"; }
        }

        /// <summary>The work folder, <c>Work</c> in the program folder.</summary>
        public static string WorkPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Work"); }
        }

        /// <summary>The folder of the word files, <c>Data</c> in the program folder.</summary>
        public static string DataPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); }
        }
    }
}
