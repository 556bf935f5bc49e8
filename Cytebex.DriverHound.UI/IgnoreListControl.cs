/*
 * Lists the ignored devices and drivers read from IgnoresFileName in a read-only grid and lets the
 * user remove them from the ignore list. Each DataBind builds a new IgnoreManager and rebinds the
 * grid to fresh rows. The remove handlers call the manager's StopIgnoring methods and then rebind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Managers;

namespace Cytebex.DriverHound.UI {
	public partial class IgnoreListControl : Cytebex.Utils.UILib.ContentControl {

		private IIgnoreManager _ignoreManager;

		/// <summary>
		/// One grid row, tagged with whether it came from the device or the driver list.
		/// </summary>
		private class DataItem {
			public enum ItemType { Device, Driver };

			public string Name { get; set; }

			/// <summary>
			/// Browsable(false) keeps Code out of the columns the grid generates, while removal
			/// still reads it.
			/// </summary>
			[System.ComponentModel.Browsable(false)]
			public string Code { get; set; }

			public ItemType Type { get; set; }
		}


		public string IgnoresFileName { get; set; }

		public IgnoreListControl() {
			InitializeComponent();
		}

		private void IgnoreListControl_Load( object sender, EventArgs e ) {
			DataBind();
		}

		public void DataBind() {
			// IgnoresFileName must be set before the control loads, since the manager is created
			// from it here.
			_ignoreManager = new IgnoreManager( IgnoresFileName );

			List<DataItem> items = new List<DataItem>();

			foreach( IgnoredDevice idev in _ignoreManager.IgnoredDevices ) {
				DataItem item = new DataItem();
				item.Name = idev.Name;
				item.Code = idev.Code;
				item.Type = DataItem.ItemType.Device;
				items.Add( item );
			}
			foreach( IgnoredDriver idrv in _ignoreManager.IgnoredDriver ) {
				DataItem item = new DataItem();
				item.Name = idrv.Name;
				item.Code = idrv.Code;
				item.Type = DataItem.ItemType.Driver;
				items.Add( item );
			}

			grid.DataSource = items;
		}

		private void btnRemoveSelected_Click( object sender, EventArgs e ) {
			foreach( DataGridViewRow row in grid.SelectedRows ) {
				DataItem item = (DataItem)row.DataBoundItem;

				if( item.Type == DataItem.ItemType.Device ) {
					// A new IgnoredDevice is built from the row's Code and Name instead of the
					// object the manager returned.
					IgnoredDevice idev = new IgnoredDevice();
					idev.Code = item.Code;
					idev.Name = item.Name;
					_ignoreManager.StopIgnoringDevice( idev );
				}
				else {
					IgnoredDriver idrv = new IgnoredDriver();
					idrv.Code = item.Code;
					idrv.Name = item.Name;
					_ignoreManager.StopIgnoringDriver( idrv );
				}
			}

			DataBind();
		}

		private void btnRemoveAll_Click( object sender, EventArgs e ) {
			foreach( IgnoredDevice idev in _ignoreManager.IgnoredDevices ) {
				_ignoreManager.StopIgnoringDevice( idev );
			}
			foreach( IgnoredDriver idrv in _ignoreManager.IgnoredDriver ) {
				_ignoreManager.StopIgnoringDriver( idrv );
			}

			// Rebinding reloads the manager from the file, so the grid shows what is left.
			DataBind();
		}

	}
}
