using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcFileIO;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvolin.Bus.AdminConsole.AcForms
{
	/// <summary>
	/// Orders device list rows by one column, either as text, as an address in numeric order, or by
	/// status icon index. Descending order negates the result.
	/// </summary>
	internal class ListViewItemComparer : IComparer
	{
		private int _sortColumn;

		private System.Windows.Forms.SortOrder _sortOrder;

		private CmnMainFormWithDeviceList.SortKeyDeviceList _softKey;

		public ListViewItemComparer()
		{
			this._sortOrder = System.Windows.Forms.SortOrder.Ascending;
		}

		public ListViewItemComparer(int sortColumn, System.Windows.Forms.SortOrder sortOrder, CmnMainFormWithDeviceList.SortKeyDeviceList sortKey)
		{
			this._sortColumn = sortColumn;
			this._sortOrder = sortOrder;
			this._softKey = sortKey;
		}

		public int Compare(object x, object y)
		{
			int result;
			if (x == null || y == null)
			{
				result = -1;
			}
			else
			{
				System.Windows.Forms.ListViewItem listViewItem = (System.Windows.Forms.ListViewItem)x;
				System.Windows.Forms.ListViewItem listViewItem2 = (System.Windows.Forms.ListViewItem)y;
				// A column missing from either row makes the pair compare equal rather than throw.
				if (0 > this._sortColumn || listViewItem.SubItems.Count <= this._sortColumn || listViewItem2.SubItems.Count <= this._sortColumn)
				{
					result = 0;
				}
				else
				{
					int num = 0;
					try
					{
						if (CmnMainFormWithDeviceList.SortKeyDeviceList.ColumnText == this._softKey)
						{
							if (1 == this._sortColumn)
							{
								int @int = ConvertIp.ToInt(listViewItem.SubItems[this._sortColumn].Text);
								int int2 = ConvertIp.ToInt(listViewItem2.SubItems[this._sortColumn].Text);
								// Swapping to network order makes the first octet the most
								// significant, so integer order follows dotted order on
								// little-endian hosts.
								@int = System.Net.IPAddress.HostToNetworkOrder(@int);
								int2 = System.Net.IPAddress.HostToNetworkOrder(int2);
								// Compared as unsigned, so addresses from 128.0.0.0 up sort after
								// the lower ones and far-apart addresses cannot overflow.
								num = ((uint)@int).CompareTo((uint)int2);
							}
							else
							{
								num = listViewItem.SubItems[this._sortColumn].Text.CompareTo(listViewItem2.SubItems[this._sortColumn].Text);
							}
						}
						else if (CmnMainFormWithDeviceList.SortKeyDeviceList.Icon == this._softKey)
						{
							num = listViewItem.ImageIndex - listViewItem2.ImageIndex;
						}
					}
					catch (System.Exception)
					{
						// Text that fails to convert leaves the pair equal instead of aborting the
						// sort.
						num = 0;
					}
					if (System.Windows.Forms.SortOrder.Descending == this._sortOrder)
					{
						num = -num;
					}
					result = num;
				}
			}
			return result;
		}
	}
}
