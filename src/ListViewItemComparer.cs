/*
 * Orders device list rows by one column, using either subitem text or the row's image index, and
 * negates the result for descending order. Column 1 text goes through ConvertIp and a byte-order
 * swap before being compared as a number.
 */
using Lorvolin.Bus.AdminConsole.AcFileIO;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Lorvolin.Bus.AdminConsole.AcForms
{
	internal class ListViewItemComparer : IComparer
	{
		private int _sortColumn;

		private SortOrder _sortOrder;

		private CmnMainFormWithDeviceList.SortKeyDeviceList _sortKey;

		public ListViewItemComparer()
		{
			// Leaves the column at 0 and the sort key at its enum default.
			this._sortOrder = SortOrder.Ascending;
		}

		public ListViewItemComparer(int sortColumn, SortOrder sortOrder, CmnMainFormWithDeviceList.SortKeyDeviceList sortKey)
		{
			this._sortColumn = sortColumn;
			this._sortOrder = sortOrder;
			this._sortKey = sortKey;
		}

		public int Compare(object x, object y)
		{
			if (x == null || y == null)
			{
				return -1;
			}
			else
			{
				ListViewItem itemX = (ListViewItem)x;
				ListViewItem itemY = (ListViewItem)y;
				// A negative column, or a row lacking the column, counts as equal instead of
				// throwing on the SubItems index.
				if (0 > this._sortColumn || itemX.SubItems.Count <= this._sortColumn || itemY.SubItems.Count <= this._sortColumn)
				{
					return 0;
				}
				else
				{
					int compareResult = 0;
					try
					{
						if (CmnMainFormWithDeviceList.SortKeyDeviceList.ColumnText == this._sortKey)
						{
							if (1 == this._sortColumn)
							{
								int addressX = ConvertIp.ToInt(itemX.SubItems[this._sortColumn].Text);
								int addressY = ConvertIp.ToInt(itemY.SubItems[this._sortColumn].Text);
								addressX = System.Net.IPAddress.HostToNetworkOrder(addressX);
								addressY = System.Net.IPAddress.HostToNetworkOrder(addressY);
								// Compared as unsigned, so addresses from 128.0.0.0 up sort after
								// the lower ones and far-apart addresses cannot overflow.
								compareResult = ((uint)addressX).CompareTo((uint)addressY);
							}
							else
							{
								compareResult = itemX.SubItems[this._sortColumn].Text.CompareTo(itemY.SubItems[this._sortColumn].Text);
							}
						}
						else if (CmnMainFormWithDeviceList.SortKeyDeviceList.Icon == this._sortKey)
						{
							// Subtraction gives the order directly; for example, indexes 3 and 1
							// give 2, placing X after Y.
							compareResult = itemX.ImageIndex - itemY.ImageIndex;
						}
					}
					catch (Exception)
					{
						// A failed address conversion or comparison treats the pair as equal
						// rather than aborting the whole sort.
						compareResult = 0;
					}
					if (SortOrder.Descending == this._sortOrder)
					{
						// Negating reverses the ascending result; for example, 2 becomes -2, so X
						// now sorts before Y.
						compareResult = -compareResult;
					}
					return compareResult;
				}
			}
		}
	}
}
