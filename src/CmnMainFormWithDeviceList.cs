using System.Windows.Forms;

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

        /// <summary>
        /// The device list, one row a device: column 0 the device with its status icon (the item's
        /// ImageIndex), column 1 its IP address, further columns as the deriving window needs. The
        /// deriving window adds the columns and the rows.
        /// </summary>
        protected ListView m_deviceList;

        /// <summary>The column that the list was last sorted by, -1 before the first sort.</summary>
        private int m_sortColumn = -1;

        /// <summary>The order that the list was last sorted in.</summary>
        private SortOrder m_sortOrder = SortOrder.Ascending;

        /// <summary>
        /// Creates the window with an empty device list that fills it.
        /// </summary>
        public CmnMainFormWithDeviceList()
        {
            m_deviceList = new ListView();
            m_deviceList.View = View.Details;
            m_deviceList.FullRowSelect = true;
            m_deviceList.Dock = DockStyle.Fill;
            m_deviceList.ColumnClick += DeviceList_ColumnClick;
            Controls.Add(m_deviceList);
        }

        /// <summary>
        /// Sorts the rows by the clicked column: column 0 by status icon, the others by their text.
        /// A new column sorts ascending; a second click on the same column flips the order.
        /// </summary>
        private void DeviceList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == m_sortColumn && m_sortOrder == SortOrder.Ascending)
            {
                m_sortOrder = SortOrder.Descending;
            }
            else
            {
                m_sortOrder = SortOrder.Ascending;
            }
            m_sortColumn = e.Column;
            SortKeyDeviceList sortKey = (e.Column == 0) ? SortKeyDeviceList.Icon : SortKeyDeviceList.ColumnText;
            m_deviceList.ListViewItemSorter = new ListViewItemComparer(e.Column, m_sortOrder, sortKey);
        }
    }
}
