using System.Drawing;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcForms;

namespace ConsoleExample
{
    /// <summary>
    /// The example console's main window: one row a camera, with its number and a status icon,
    /// its IP address and how many of its codes changed.
    /// </summary>
    internal class ExampleMainForm : CmnMainFormWithDeviceList
    {
        /// <summary>The status icon of a camera whose setup data did not change.</summary>
        private const int ICON_UNCHANGED = 0;
        /// <summary>The status icon of a camera whose setup data changed.</summary>
        private const int ICON_CHANGED = 1;

        /// <summary>
        /// Creates the window with the device list's columns and status icons.
        /// </summary>
        public ExampleMainForm()
        {
            Text = "Cameras";
            ClientSize = new Size(360, 160);
            ImageList statusIcons = new ImageList();
            statusIcons.Images.Add(Square(Color.SeaGreen));
            statusIcons.Images.Add(Square(Color.OrangeRed));
            m_deviceList.SmallImageList = statusIcons;
            m_deviceList.Columns.Add("No.", 80);
            m_deviceList.Columns.Add("IP address", 140);
            m_deviceList.Columns.Add("Changes", 80);
        }

        /// <summary>
        /// Adds a camera's row.
        /// </summary>
        public void AddCamera(int number, string ipAddress, string changes)
        {
            ListViewItem item = new ListViewItem(new[] { number.ToString(), ipAddress, changes });
            item.ImageIndex = (changes == "" || changes == "0") ? ICON_UNCHANGED : ICON_CHANGED;
            m_deviceList.Items.Add(item);
        }

        /// <summary>
        /// A plain 16 by 16 square of one colour.
        /// </summary>
        private static Bitmap Square(Color color)
        {
            Bitmap square = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(square))
            {
                graphics.Clear(color);
            }
            return square;
        }
    }
}
