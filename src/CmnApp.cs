using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcFileIO;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Lorvolin.Bus.AdminConsole.AcForms
{
	public class CmnApp
	{
		public static Lorvolin.Bus.AdminConsole.AcCommon.WordingCtrl WordCtrl
		{
			get
			{
				return SharedInstance.WordingCtrl;
			}
		}

		public static Lorvolin.Bus.AdminConsole.AcCommon.AppLogCtrl AppLog
		{
			get
			{
				return Lorvolin.Bus.AdminConsole.AcCommon.SharedInstance.AppLog;
			}
		}

		public static bool EnableLogging
		{
			get
			{
				return Lorvolin.Bus.AdminConsole.AcCommon.SharedInstance.EnableLog;
			}
		}

		protected virtual int LoadWordFile(string strFileName)
		{
			return -1;
		}

		protected virtual int CheckSystemRequire()
		{
			return -1;
		}

		/// <summary>
		/// Reports whether the named mutex exists, so a second console can detect the first one
		/// running.
		/// </summary>
		public static bool IsAliveMainConsole()
		{
			bool result;
			try
			{
				// Other exceptions, such as access denied, are not caught and reach the caller.
				Mutex.OpenExisting(Lorvolin.Bus.AdminConsole.AcCommon.SharedInstance.MainMutex).Dispose();
				result = true;
			}
			catch (WaitHandleCannotBeOpenedException)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns false on any failure; an existing folder counts as success.
		/// </summary>
		protected bool CreateWorkDirectory()
		{
			bool result = true;
			try
			{
				Directory.CreateDirectory(Lorvolin.Bus.AdminConsole.AcCommon.SharedInstance.WorkPath);
			}
			catch (System.Exception)
			{
				result = false;
			}
			return result;
		}
	}
}
