namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// The console's log, one for the program (SharedInstance.AppLog). The library itself writes
    /// nothing to it.
    /// </summary>
    public class AppLogCtrl
    {
    }
}
