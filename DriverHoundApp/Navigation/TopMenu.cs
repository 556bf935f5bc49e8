/*
 * Horizontal menu bar that turns the base selector's Items and Titles into a row of
 * TopMenuButtons. InitUI rebuilds the row. A click reports the button's item and this menu's Code
 * to UIManager. SelectMenuItem, ClearSelection and LockNavigation set the buttons' Active and
 * Enabled states, and InitUI must have run first because buttons is indexed by Items.Count.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using Cytebex.Utils.UILib.Layout;
using Cytebex.DriverHound.Configuration;

namespace DriverHoundApp.Navigation
{
	public class TopMenu : SelectorControl
	{
		#region Private variables

		private System.ComponentModel.IContainer components;

		#endregion

		#region Construction / destruction

		private TopMenuButton[] buttons;

		#endregion

		#region Overridden technical methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TopMenu
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "TopMenu";
			this.Size = new System.Drawing.Size(525, 28);
			this.BackColor = Color.FromArgb(1, 101, 71);
			this.ResumeLayout(false);
		}

		#endregion

		#region Overridden methods

		public TopMenu()
		{
			InitializeComponent();
			this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		}

		#endregion

		#region Private methods

		void TopMenu_Click(object sender, EventArgs e)
		{
			string item = ((TopMenuButton)sender).Tag.ToString();
			// Tag holds the item code set in InitUI, so it identifies the chosen entry.
			UIManager.Instance.MenuItemSelected(item, Code);
		}

		#endregion

		protected override void InitUI()
		{
			int left = 0;
			// Each old button is disposed, which also takes it out of the menu.
			while (Controls.Count > 0)
				Controls[0].Dispose();

			// Titles is read in step with Items, so it needs at least Items.Count entries.
			buttons = new TopMenuButton[Items.Count];
			//show buttons
			for (int i = 0; i < Items.Count; i++)
			{
				buttons[i] = new TopMenuButton();
				buttons[i].Text = Titles[i];
				buttons[i].Tag = Items[i];

				buttons[i].Left = left;
				buttons[i].Top = 0;
				
				buttons[i].Click += TopMenu_Click;
				// Each button sits 2 pixels right of the previous one; for example, 90-pixel
				// buttons land at 0, 92 and 184.
				left += buttons[i].Width + 2;

				this.Controls.Add(buttons[i]);
			}
		}

		public override void LockNavigation(bool isLocked)
		{
			foreach (TopMenuButton btn in Controls)
			{
				btn.Enabled = !isLocked;
			}
		}

		protected override void SelectMenuItem(string item)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				// Only the matching button becomes active and the rest are reset, so an unknown
				// item leaves none active.
				if (buttons[i].Tag.ToString() == item)
					buttons[i].Active = true;
				else
					buttons[i].Active = false;
			}
		}

		protected override void ClearSelection()
		{
			for (int i = 0; i < Items.Count; i++)
			{
				buttons[i].Active = false;
			}
		}

	}
}
