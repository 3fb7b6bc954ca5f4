using System;
using System.Threading;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcForms;

namespace ConsoleExample
{
    /// <summary>
    /// The start of the example console program.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Runs the console unless a main console already runs, holding the main console's mutex
        /// while it runs.
        /// </summary>
        /// <param name="args">The before folder, the after folder and the output folder.</param>
        [STAThread]
        private static void Main(string[] args)
        {
            if (CmnApp.IsAliveMainConsole())
            {
                return;
            }
            using (Mutex mainMutex = new Mutex(true, SharedInstance.MainMutex))
            {
                new ExampleApp().Run(args);
            }
        }
    }
}
