/*
 * Offers every available shortcut as a checkbox and keeps three things in step when one is
 * toggled: the ShortcutsManager's user codes, the buttons of the left menu, and the codes saved in
 * UserSettings. The saved codes seed the manager in the constructor, and each box starts checked
 * when its code is among the manager's UserCodes. The left menu is looked up on the first showing.
 * From then on, its InitUICompleted event re-adds the user's buttons each time the menu is rebuilt
 * while this page is current.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DriverHoundApp.Controls;
using DriverHoundApp.Navigation;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.Dashboard
{
	/// <summary>
	/// The start page. The user's shortcuts (ShortcutsManager) are buttons of the left menu under
	/// the dashboard's own item; a tick in the list of all shortcuts adds or removes one, and the
	/// choice is kept in UserSettings.
	/// </summary>
	public class Dashboard : ContentControl
	{
		private readonly ShortcutsManager shortcuts;
		private LeftMenu leftMenu;

		public Dashboard()
		{
			InitializeComponent();
			// A null setting reaches ShortcutsManager as null, while a saved empty array becomes
			// an empty collection.
			string[] codes = UserSettings.Default.Shortcuts;
			StringCollection userCodes = null;
			if (codes != null)
			{
				userCodes = new StringCollection();
				userCodes.AddRange(codes);
			}
			shortcuts = new ShortcutsManager(userCodes);
			statusBar1.StatusImage = DriverHoundApp.Layout.dashboard_icon;

			foreach (ShortcutItem item in shortcuts.GetTotalShortcuts())
			{
				CustomCheckBox box = new CustomCheckBox();
				box.AutoSize = true;
				box.Font = labelEx1.Font;
				box.ForeColor = labelEx1.ForeColor;
				box.Text = item.Title;
				box.Tag = item;
				// Checked is set before the handler is attached, so restoring the saved state
				// neither saves settings nor touches the menu.
				box.Checked = shortcuts.UserCodes.Contains(item.Code);
				box.CheckedChanged += new EventHandler(shortcut_CheckedChanged);
				pnlShortcuts.Controls.Add(box);
			}
		}

		protected override void NowWillShow()
		{
			// The left menu is rebuilt on every page change, after this runs; its buttons for the
			// shortcuts are added each time it shows the dashboard's item.
			if (leftMenu == null)
			{
				// First throws if no LeftMenu is registered among the selectors; the null check
				// above makes the handler attach only once.
				leftMenu = UIManager.Instance.Selectors.Values.OfType<LeftMenu>().First();
				leftMenu.InitUICompleted += new EventHandler(leftMenu_InitUICompleted);
			}
		}

		private void leftMenu_InitUICompleted(object sender, EventArgs e)
		{
			// The menu raises this event on every page, so buttons are added only while the
			// dashboard is the current content.
			if (UIManager.Instance.CurrentContent != this)
				return;
			foreach (ShortcutItem item in shortcuts.GetUserShortcuts())
				leftMenu.AddButton(item.Code, item.Title);
		}

		private void shortcut_CheckedChanged(object sender, EventArgs e)
		{
			CustomCheckBox box = (CustomCheckBox)sender;
			ShortcutItem item = (ShortcutItem)box.Tag;
			if (box.Checked)
			{
				shortcuts.AddUserShortcut(item);
				// leftMenu stays null until the page has first been shown; before then, only the
				// manager and the settings change.
				if (leftMenu != null)
					leftMenu.AddButton(item.Code, item.Title);
			}
			else
			{
				shortcuts.RemoveUserShortcut(item);
				if (leftMenu != null)
					leftMenu.RemoveButton(item.Code);
			}

			UserSettings settings = UserSettings.Default;
			// The whole current list of codes is written and saved on every toggle, not just the
			// one that changed.
			settings.Shortcuts = shortcuts.UserCodes.Cast<string>().ToArray();
			settings.Save();
		}

		#region Component Designer generated code

		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
			this.labelEx1 = new DriverHoundApp.Controls.CustomLabel();
			this.pnlShortcuts = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// statusBar1
			// 
			this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
			this.statusBar1.IsGrayed = false;
			this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Image;
			this.statusBar1.Location = new System.Drawing.Point(10, 13);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(533, 55);
			this.statusBar1.Status = "Dashboard";
			this.statusBar1.StatusImage = null;
			this.statusBar1.StatusText = "";
			this.statusBar1.TabIndex = 0;
			// 
			// labelEx1
			// 
			this.labelEx1.AutoSize = true;
			this.labelEx1.Font = new System.Drawing.Font("Myriad Web Pro", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.labelEx1.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this.labelEx1.Location = new System.Drawing.Point(39, 85);
			this.labelEx1.Name = "labelEx1";
			this.labelEx1.Size = new System.Drawing.Size(300, 15);
			this.labelEx1.TabIndex = 1;
			this.labelEx1.Text = "Shortcuts shown in the menu on the left:";
			// 
			// pnlShortcuts
			// 
			this.pnlShortcuts.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.pnlShortcuts.Location = new System.Drawing.Point(42, 110);
			this.pnlShortcuts.Name = "pnlShortcuts";
			this.pnlShortcuts.Size = new System.Drawing.Size(480, 280);
			this.pnlShortcuts.TabIndex = 2;
			// 
			// Dashboard
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pnlShortcuts);
			this.Controls.Add(this.labelEx1);
			this.Controls.Add(this.statusBar1);
			this.Name = "Dashboard";
			this.Size = new System.Drawing.Size(545, 409);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private DriverHoundApp.Controls.StatusBar statusBar1;
		private DriverHoundApp.Controls.CustomLabel labelEx1;
		private FlowLayoutPanel pnlShortcuts;
	}
}
