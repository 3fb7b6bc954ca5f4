/*
 * Exposes the shared instance's wording control, application log and logging flag as static
 * properties. It also checks through a named mutex whether the main console is running, and
 * creates the work directory. The two virtual checks return -1 unless a subclass overrides them.
 */
using Lorvolin.Bus.AdminConsole.AcCommon;
using System;
using System.IO;
using System.Threading;

namespace Lorvolin.Bus.AdminConsole.AcForms
{
	public class CmnApp
	{
		public static WordingCtrl WordCtrl
		{
			get
			{
				return SharedInstance.WordingCtrl;
			}
		}

		public static AppLogCtrl AppLog
		{
			get
			{
				return SharedInstance.AppLog;
			}
		}

		public static bool EnableLogging
		{
			get
			{
				return SharedInstance.EnableLog;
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

		public static bool IsAliveMainConsole()
		{
			try
			{
				// Opening and at once disposing the named mutex only tests that it exists; a
				// missing mutex throws and yields false.
				Mutex.OpenExisting(SharedInstance.MainMutex).Dispose();
				return true;
			}
			catch (WaitHandleCannotBeOpenedException)
			{
				return false;
			}
		}

		protected bool CreateWorkDirectory()
		{
			try
			{
				Directory.CreateDirectory(SharedInstance.WorkPath);
			}
			catch (Exception)
			{
				// Any failure to create the directory is reported as false instead of being
				// thrown.
				return false;
			}
			return true;
		}
	}
}
