/*
 * Lists the internal backups, lets the user pick one for the next restore step, and lets them
 * delete backups. Each time the screen is shown, NowWillShow clears the shared DataHolder choice
 * and calls BindData. BindData reads the backup list and the system restore points, then fills one
 * grid row per backup, or redirects when there are none. The Next handler copies the selected
 * row's backup into DataHolder before redirecting. The Action-column click deletes a backup file
 * and then calls BindData again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DriverHoundApp.Content.Restore;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.UILib;
using Cytebex.DriverHound;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;

namespace DriverHoundApp.Content.Restore
{
    /// <summary>
    /// This content is used for selecting an internal backup in the Restore section.
    /// </summary>
    public class SelectInternalBackup : ContentControl
    {
        private IContainer components;
        private DriverHoundApp.Controls.NextButton nextButton1;
        private DriverHoundApp.Controls.BackButton backButton1;
        private DataGridView grid;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.BackButton backButton;
        private DriverHoundApp.Controls.NextButton nextButton;
        private Panel panel1;
        private DataGridViewTextBoxColumn Date;
        private DataGridViewTextBoxColumn Drivers;
        private DataGridViewImageColumn restorePointColumn;
        private DataGridViewTextBoxColumn Action;
        private LabelEx lblNoBackups;
        /// <summary>
        /// Holds the list from the latest BindData call and is replaced on every rebind; the
        /// handlers read rows' Tags rather than indexing this list.
        /// </summary>
        private List<BackupInfo> _backups;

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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectInternalBackup));
            this.grid = new DataGridView();
            this.Date = new DataGridViewTextBoxColumn();
            this.Drivers = new DataGridViewTextBoxColumn();
            this.restorePointColumn = new DataGridViewImageColumn();
            this.Action = new DataGridViewTextBoxColumn();
            this.panel1 = new Panel();
            this.lblNoBackups = new LabelEx();
            this.nextButton = new DriverHoundApp.Controls.NextButton();
            this.backButton = new DriverHoundApp.Controls.BackButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            ((ISupportInitialize)(this.grid)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToResizeColumns = false;
            this.grid.AllowUserToResizeRows = false;
            this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grid.BackgroundColor = Color.White;
            this.grid.BorderStyle = BorderStyle.None;
            this.grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(241, 241, 241);
            dataGridViewCellStyle1.Font = new Font("Myriad Web Pro", 13F, FontStyle.Bold, GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = Color.FromArgb(0, 101, 71);
            dataGridViewCellStyle1.Padding = new Padding(5);
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new DataGridViewColumn[] {
            this.Date,
            this.Drivers,
            this.restorePointColumn,
            this.Action});
            this.grid.Cursor = Cursors.Default;
            this.grid.Dock = DockStyle.Fill;
            this.grid.EnableHeadersVisualStyles = false;
            this.grid.GridColor = Color.FromArgb(204, 204, 204);
            this.grid.Location = new Point(1, 1);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Myriad Web Pro", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(0, 101, 71);
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.grid.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grid.RowHeadersVisible = false;
            this.grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.ForeColor = Color.FromArgb(102, 102, 102);
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle3.SelectionForeColor = Color.FromArgb(52, 52, 52);
            this.grid.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.grid.RowTemplate.DefaultCellStyle.BackColor = Color.White;
            this.grid.RowTemplate.DefaultCellStyle.ForeColor = Color.FromArgb(102, 102, 102);
            this.grid.RowTemplate.DefaultCellStyle.Padding = new Padding(3);
            this.grid.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.FromArgb(224, 224, 224);
            this.grid.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.FromArgb(52, 52, 52);
            this.grid.RowTemplate.Height = 28;
            this.grid.ScrollBars = ScrollBars.Vertical;
            this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid.Size = new Size(531, 230);
            this.grid.TabIndex = 5;
            this.grid.CellClick += new DataGridViewCellEventHandler(this.grid_CellClick);
            this.grid.CellMouseMove += new DataGridViewCellMouseEventHandler(this.grid_CellMouseMove);
            // 
            // Date
            // 
            dataGridViewCellStyle4.Font = new Font("Myriad Web Pro", 13F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Date.DefaultCellStyle = dataGridViewCellStyle4;
            this.Date.HeaderText = "Date";
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            // 
            // Drivers
            // 
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Font = new Font("Myriad Web Pro", 13F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Drivers.DefaultCellStyle = dataGridViewCellStyle5;
            this.Drivers.HeaderText = "Drivers";
            this.Drivers.Name = "Drivers";
            this.Drivers.ReadOnly = true;
            // 
            // restorePointColumn
            // 
            this.restorePointColumn.HeaderText = "Restore Point";
            this.restorePointColumn.Name = "restorePointColumn";
            this.restorePointColumn.ReadOnly = true;
            this.restorePointColumn.Resizable = DataGridViewTriState.True;
            // 
            // Action
            // 
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = Color.White;
            dataGridViewCellStyle6.Font = new Font("Myriad Web Pro", 13F, FontStyle.Underline, GraphicsUnit.Pixel);
            this.Action.DefaultCellStyle = dataGridViewCellStyle6;
            this.Action.HeaderText = "Action";
            this.Action.Name = "Action";
            this.Action.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(204, 204, 204);
            this.panel1.Controls.Add(this.grid);
            this.panel1.Location = new Point(10, 75);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(1);
            this.panel1.Size = new Size(533, 232);
            this.panel1.TabIndex = 9;
            // 
            // lblNoBackups
            // 
            this.lblNoBackups.Font = new Font("Myriad Web Pro Condensed", 24F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel, ((byte)(0)));
            this.lblNoBackups.ForeColor = Color.FromArgb(102, 102, 102);
            this.lblNoBackups.Location = new Point(3, 71);
            this.lblNoBackups.Name = "lblNoBackups";
            this.lblNoBackups.Size = new Size(545, 247);
            this.lblNoBackups.TabIndex = 10;
            this.lblNoBackups.Text = "You do not have any backups.";
            this.lblNoBackups.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // nextButton
            // 
            this.nextButton.BackgroundImage = ((Image)(resources.GetObject("nextButton.BackgroundImage")));
            this.nextButton.Cursor = Cursors.Hand;
            this.nextButton.Grayed = false;
            this.nextButton.Location = new Point(397, 342);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new Size(109, 37);
            this.nextButton.TabIndex = 8;
            this.nextButton.Click += new EventHandler(this.nextButton_Click);
            // 
            // backButton
            // 
            this.backButton.BackgroundImage = ((Image)(resources.GetObject("backButton.BackgroundImage")));
            this.backButton.Cursor = Cursors.Hand;
            this.backButton.Location = new Point(272, 342);
            this.backButton.Name = "backButton";
            this.backButton.Size = new Size(109, 37);
            this.backButton.TabIndex = 7;
            this.backButton.Click += new EventHandler(this.backButton_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new Font("Myriad Web Pro", 18F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.statusBar1.ForeColor = Color.FromArgb(255, 153, 0);
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new Size(533, 55);
            this.statusBar1.Status = "Select Internal Backup...";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 2:";
            this.statusBar1.TabIndex = 6;
            // 
            // SelectInternalBackup
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.lblNoBackups);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.statusBar1);
            this.Name = "SelectInternalBackup";
            this.Size = new Size(550, 386);
            ((ISupportInitialize)(this.grid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectInternalBackup"/> class.
        /// </summary>
        public SelectInternalBackup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs each time the screen is shown. It clears any earlier choice, so only the Next
        /// button can set a backup for the following step.
        /// </summary>
        protected override void NowWillShow()
        {
            Cytebex.DriverHound.DataHolder.DataHolder.SelectedInternalBackup = null;
            BindData();
        }

        /// <summary>
        /// Each row holds its backup in its Tag, which the Next and delete handlers read, so a
        /// sorted list still acts on the row shown.
        /// </summary>
        private void BindData()
        {
            var manager = new Cytebex.DriverHound.DataHolder.DataAccess.BackupManager();
            string path = AppPathes.GetPath(ItemType.BackupsInfoPath);
            var tickImage = DriverHoundApp.Layout.tick;
            // This 1x1 bitmap fills the image cell for rows without a restore point, so the column
            // shows a blank instead of its default placeholder image.
            var emptyImage = new Bitmap(1, 1);

            // Rows are cleared first because BindData runs again after each delete, and without
            // this the old rows would stay alongside the new ones.
            grid.Rows.Clear();
            _backups = manager.GetBackups(path);
            // Restore points are fetched once per bind and reused for every backup in the loop
            // below.
            List<RestorePoint> restorePoints = SystemRestore.FindRestorePoints();

            // The grid and the no-backups label sit in almost the same area, so exactly one of
            // them is made visible.
            bool isAvailable = _backups.Count != 0;
            grid.Visible = isAvailable;
            lblNoBackups.Visible = !isAvailable;

            // With no backups, no rows are added and the user is sent to the no-backups screen.
            if (!isAvailable)
            {
                // This redirect leaves the screen, so the early return keeps the loop from running
                // on an empty list.
                UIManager.Instance.UIRedirect( "restore_NoInternalBackups" );
                return;
            }

            foreach (var backup in _backups)
            {
                bool hasRestorePoint = false;
                // A sequence of zero or less means no restore point was recorded. A tick appears
                // only if a system restore point with that sequence still exists. SingleOrDefault
                // throws if two restore points share the number.
                if (backup.RestorePointSequence > 0)
                {
                    hasRestorePoint = restorePoints.SingleOrDefault(p => p.SequenceNumber == backup.RestorePointSequence) != null;
                }

                // The cell order must match the column order Date, Drivers, restorePointColumn,
                // Action.
                grid.Rows[grid.Rows.Add(backup.Date.ToString("MM/dd/yy, HH:mm"), backup.Drivers.Count, (hasRestorePoint ? tickImage : emptyImage), "delete")].Tag = backup;
            }
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            // With no row selected, Next does nothing.
            if (grid.SelectedRows.Count == 0) return;

            // SelectedRows[0] is the only selection possible, because MultiSelect is false and
            // FullRowSelect is on.
            Cytebex.DriverHound.DataHolder.DataHolder.SelectedInternalBackup = (BackupInfo)grid.SelectedRows[0].Tag;
            // The backup must be stored before the redirect, since the next screen reads it from
            // DataHolder.
            UIManager.Instance.UIRedirect("restore_SelectRestore");
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            UIManager.Instance.UIRedirect("restore_Restore");
        }

        /// <summary>
        /// Column index 3 is hard-coded here and in grid_CellMouseMove, so reordering the grid's
        /// columns means updating both checks.
        /// </summary>
        private void grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 3 is the Action column. A row index of -1 is the header, so header clicks are
            // ignored.
            if (e.ColumnIndex == 3 && e.RowIndex >= 0)
            {
                var result = MessageBox.Show(Properties.Resources.DeleteInternalBackupMessage, "DriverHound", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // BindData runs only after File.Delete returns, so if the delete throws, the
                    // grid and _backups keep their old contents.
                    System.IO.File.Delete(((BackupInfo)grid.Rows[e.RowIndex].Tag).Path);
                    // Rebinding rebuilds both the rows and _backups after the delete.
                    BindData();
                }
            }
        }

        /// <summary>
        /// Over the header row the ColumnIndex is still 3 for the Action column, so the hand cursor
        /// also appears there even though header clicks do nothing.
        /// </summary>
        private void grid_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The hand cursor appears only over the Action column, where a click offers to delete.
            grid.Cursor = (e.ColumnIndex == 3) ? Cursors.Hand : Cursors.Arrow;
        }
    }
}
