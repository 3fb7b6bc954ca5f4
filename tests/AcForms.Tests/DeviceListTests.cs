/*
 * Sorting of the device list is tested through a small form that derives from the main window.
 * Each test builds rows, raises the list's column click as a header click would, and reads back
 * one column's texts in the list's new row order. The base form's handler sets the sort order and
 * key, and the list's item order then shows the result.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcForms;
using Xunit;

namespace AcForms.Tests
{
    /// <summary>
    /// Sorting the device list by clicking its column headers.
    /// </summary>
    public class DeviceListTests
    {
        /// <summary>A console's main window as a console program derives it.</summary>
        private class DeviceListForm : CmnMainFormWithDeviceList
        {
            /// <summary>
            /// Each row array is an icon index followed by the cell texts, so a three-cell row has
            /// no Name cell.
            /// </summary>
            public DeviceListForm(params string[][] rows)
            {
                m_deviceList.Columns.Add("No.");
                m_deviceList.Columns.Add("IP address");
                m_deviceList.Columns.Add("Name");
                foreach (string[] row in rows)
                {
                    // The first cell of a test row is its status icon index.
                    ListViewItem item = new ListViewItem(row.Skip(1).ToArray());
                    // No image list is set, so the index only serves as the sort key for column 0.
                    item.ImageIndex = int.Parse(row[0]);
                    m_deviceList.Items.Add(item);
                }
                // The list sorts once its window exists, as in a running console.
                Show();
            }

            public void ClickColumn(int column)
            {
                // OnColumnClick is protected, so it is called through reflection; it raises
                // ColumnClick, which the base form's handler sorts on.
                typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(m_deviceList, new object[] { new ColumnClickEventArgs(column) });
            }

            public string[] Column(int column)
            {
                // Items holds the rows in sorted order, so this reads the rows top to bottom.
                return m_deviceList.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text).ToArray();
            }
        }

        [Fact]
        public void AddressColumnSortsNumericallyAndSecondClickReverses()
        {
            using (DeviceListForm form = new DeviceListForm(
                new[] { "0", "1", "192.168.0.1", "c" },
                new[] { "0", "2", "10.0.0.10", "a" },
                new[] { "0", "3", "10.0.0.2", "b" }))
            {
                form.ClickColumn(1);
                Assert.Equal(new[] { "10.0.0.2", "10.0.0.10", "192.168.0.1" }, form.Column(1));
                // A second click on the same column turns ascending into descending.
                form.ClickColumn(1);
                Assert.Equal(new[] { "192.168.0.1", "10.0.0.10", "10.0.0.2" }, form.Column(1));
            }
        }

        [Fact]
        public void OtherColumnsSortByTextAndFirstColumnByIcon()
        {
            using (DeviceListForm form = new DeviceListForm(
                new[] { "1", "1", "10.0.0.1", "beta" },
                new[] { "0", "2", "10.0.0.2", "gamma" },
                new[] { "2", "3", "10.0.0.3", "alpha" }))
            {
                form.ClickColumn(2);
                Assert.Equal(new[] { "alpha", "beta", "gamma" }, form.Column(2));
                // Column 0 is a new column, so it sorts ascending by icon: the icons 1, 0, 2 give
                // rows 2, 1, 3.
                form.ClickColumn(0);
                Assert.Equal(new[] { "2", "1", "3" }, form.Column(0));
            }
        }

        [Fact]
        public void BadAddressAndShortRowLeaveTheSortRunning()
        {
            using (DeviceListForm form = new DeviceListForm(
                new[] { "0", "1", "10.0.0.9", "b" },
                new[] { "0", "2", "no address", "c" },
                new[] { "0", "3", "10.0.0.1", "a" }))
            {
                // "no address" is not an IPv4 address; the test only checks that all three rows
                // survive the sort.
                form.ClickColumn(1);
                Assert.Equal(3, form.Column(1).Length);
            }
            using (DeviceListForm form = new DeviceListForm(
                new[] { "0", "1", "10.0.0.1", "b" },
                new[] { "0", "2", "10.0.0.2" },
                new[] { "0", "3", "10.0.0.3", "a" }))
            {
                // The second row has no Name cell, so column 2 is missing for it during the sort.
                form.ClickColumn(2);
                Assert.Equal(3, form.Column(0).Length);
            }
        }
    }
}
