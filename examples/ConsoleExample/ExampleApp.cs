using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcForms;

namespace ConsoleExample
{
    /// <summary>
    /// The example console application: saves cameras' setup data before and after a change as
    /// readable files and a comparison file, then lists the cameras.
    /// </summary>
    internal class ExampleApp : CmnApp
    {
        /// <summary>
        /// Loads the word file into the program's word table.
        /// </summary>
        protected override int LoadWordFile(string strFileName)
        {
            return WordCtrl.LoadWordFile(strFileName);
        }

        /// <summary>
        /// Reads each camera's <c>&lt;ip&gt;.txt</c> from the before and after folders, saves the
        /// files into the output folder and shows the device list.
        /// </summary>
        /// <param name="args">The before folder, the after folder and the output folder.</param>
        public void Run(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: ConsoleExample.exe <before folder> <after folder> <output folder>");
                return;
            }
            CreateWorkDirectory();
            LoadWordFile(Path.Combine(SharedInstance.DataPath, "words.csv"));

            // Cameras are numbered from 1 in the order of their file names.
            string[] ipAddresses = Directory.GetFiles(args[0], "*.txt").Concat(Directory.GetFiles(args[1], "*.txt"))
                .Select(Path.GetFileNameWithoutExtension).Distinct().OrderBy(name => name, StringComparer.Ordinal).ToArray();
            Dictionary<int, string> beforIPAdderDic = new Dictionary<int, string>();
            Dictionary<int, string> beforCGIResultDic = new Dictionary<int, string>();
            Dictionary<int, string> afterIPAdderDic = new Dictionary<int, string>();
            Dictionary<int, string> afterCGIResultDic = new Dictionary<int, string>();
            for (int i = 0; i < ipAddresses.Length; i++)
            {
                ReadCamera(args[0], ipAddresses[i], i + 1, beforIPAdderDic, beforCGIResultDic);
                ReadCamera(args[1], ipAddresses[i], i + 1, afterIPAdderDic, afterCGIResultDic);
            }

            DiffControl diffControl = new DiffControl();
            diffControl.SaveCGIAndDiffFile(beforIPAdderDic, beforCGIResultDic, afterIPAdderDic, afterCGIResultDic, args[2]);

            ExampleMainForm mainForm = new ExampleMainForm();
            for (int i = 0; i < ipAddresses.Length; i++)
            {
                // The changed codes are counted for a camera with setup data from both folders.
                string changes = "";
                if (beforCGIResultDic.ContainsKey(i + 1) && afterCGIResultDic.ContainsKey(i + 1))
                {
                    changes = diffControl.MakeSetdataCGIDiffData(beforCGIResultDic[i + 1], afterCGIResultDic[i + 1]).Count.ToString();
                }
                mainForm.AddCamera(i + 1, ipAddresses[i], changes);
            }
            Application.Run(mainForm);
        }

        /// <summary>
        /// Adds a camera's address and setup data when its file is in the folder.
        /// </summary>
        private static void ReadCamera(string folder, string ipAddress, int cameraId,
                                       Dictionary<int, string> ipAdderDic, Dictionary<int, string> cgiResultDic)
        {
            string path = Path.Combine(folder, ipAddress + ".txt");
            if (File.Exists(path))
            {
                ipAdderDic.Add(cameraId, ipAddress);
                cgiResultDic.Add(cameraId, File.ReadAllText(path));
            }
        }
    }
}
