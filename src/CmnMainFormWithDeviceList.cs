namespace Lorvolin.Bus.AdminConsole.AcForms
{
    /// <summary>
    /// The common main window of a console with a device list.
    /// </summary>
    public class CmnMainFormWithDeviceList : CmnForm
    {
        /// <summary>
        /// What the device list is sorted by.
        /// </summary>
        public enum SortKeyDeviceList
        {
            /// <summary>The text of the sorted column.</summary>
            ColumnText,
            /// <summary>The status icon of the row.</summary>
            Icon,
        }
    }
}
