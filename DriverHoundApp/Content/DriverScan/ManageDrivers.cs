/*
 * Lets the user choose one of two driver-management tasks and then sends them to that task's page.
 * Two radio buttons hold the choice, and InitializeComponent checks the ignore-list one. Clicking
 * either icon checks its button. The Next button reads which button is checked and redirects
 * through UIManager to driverScan_ManageIgnoreList or driverScan_ManageRemoveDrivers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.DriverHound.UI;
using DriverHoundApp.Controls;
using Cytebex.Utils.UILib;
using System.Resources;


namespace DriverHoundApp.Content.DriverScan
{
    /// <summary>
    /// Step 1 of driver management. It chooses between editing the ignore list and removing
    /// drivers.
    /// </summary>
    public class ManageDrivers : ContentControl
    {
        private System.ComponentModel.IContainer components;
        private Cytebex.DriverHound.UI.LabelEx label6;
        private Cytebex.DriverHound.UI.LabelEx label3;
        private Cytebex.DriverHound.UI.LabelEx label2;
        private Cytebex.DriverHound.UI.LabelEx label1;
        private System.Windows.Forms.PictureBox pbManageIgnore;
        private System.Windows.Forms.PictureBox pbRemoveDrivers;
        /// <summary>
        /// Both radio buttons are added straight to this control, so WinForms treats them as one
        /// group: checking one unchecks the other.
        /// </summary>
        private System.Windows.Forms.RadioButton rbRemoveDrivers;
        private System.Windows.Forms.RadioButton rbManageIgnore;
        /// <summary>
        /// InitializeComponent wires its Click to nextButton1_Click and sets Grayed to false, so
        /// Next works as soon as the page shows.
        /// </summary>
        private DriverHoundApp.Controls.NextButton nextButton1;
        private DriverHoundApp.Controls.StatusBar statusBar1;

        public ManageDrivers()
        {
            InitializeComponent();
            // InitializeComponent gives the picture boxes no image, so the icons are set here;
            // with SizeMode AutoSize each box takes its image's size rather than the 44×44 set
            // there.
            pbManageIgnore.Image = DriverHoundApp.Layout.manageingore_icon;
            // Clicking an icon checks its radio button, so each icon and its button act as one
            // choice.
            pbManageIgnore.Click += (d, e) =>
            {
                rbManageIgnore.Checked = true;
            };
            pbRemoveDrivers.Image = DriverHoundApp.Layout.removedrivers_icon;
            pbRemoveDrivers.Click += (d, e) =>
            {
                rbRemoveDrivers.Checked = true;
            };
        }

        private void nextButton1_Click(object sender, EventArgs e)
        {
            // The ignore-list option is checked by default. Whenever it is not checked, Next goes
            // to driver removal.
            if (rbManageIgnore.Checked == true)
            {
                UIManager.Instance.UIRedirect("driverScan_ManageIgnoreList");
            }
            else
            {
                UIManager.Instance.UIRedirect("driverScan_ManageRemoveDrivers");
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageDrivers));
            this.label6 = new Cytebex.DriverHound.UI.LabelEx();
            this.label3 = new Cytebex.DriverHound.UI.LabelEx();
            this.label2 = new Cytebex.DriverHound.UI.LabelEx();
            this.label1 = new Cytebex.DriverHound.UI.LabelEx();
            this.rbRemoveDrivers = new System.Windows.Forms.RadioButton();
            this.rbManageIgnore = new System.Windows.Forms.RadioButton();
            this.pbManageIgnore = new System.Windows.Forms.PictureBox();
            this.pbRemoveDrivers = new System.Windows.Forms.PictureBox();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.pbManageIgnore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRemoveDrivers)).BeginInit();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(91, 188);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(452, 16);
            this.label6.TabIndex = 27;
            this.label6.Text = "Select this option to permanently delete drivers from your computer";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Myriad Web Pro", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(1, 101, 71);
            this.label3.Location = new System.Drawing.Point(91, 162);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 15);
            this.label3.TabIndex = 24;
            this.label3.Text = "Remove Drivers";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Myriad Web Pro", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(1, 101, 71);
            this.label2.Location = new System.Drawing.Point(91, 113);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(123, 15);
            this.label2.TabIndex = 23;
            this.label2.Text = "Manage Ignore List";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(91, 137);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(452, 17);
            this.label1.TabIndex = 22;
            this.label1.Text = "Select this option to manage which drivers are  overlooked during a driver scan";
            // 
            // rbRemoveDrivers
            // 
            this.rbRemoveDrivers.AutoSize = true;
            this.rbRemoveDrivers.Location = new System.Drawing.Point(16, 178);
            this.rbRemoveDrivers.Name = "rbRemoveDrivers";
            this.rbRemoveDrivers.Size = new System.Drawing.Size(14, 13);
            this.rbRemoveDrivers.TabIndex = 17;
            this.rbRemoveDrivers.UseVisualStyleBackColor = true;
            // 
            // rbManageIgnore
            // 
            this.rbManageIgnore.AutoSize = true;
            this.rbManageIgnore.Checked = true;
            this.rbManageIgnore.Location = new System.Drawing.Point(16, 123);
            this.rbManageIgnore.Name = "rbManageIgnore";
            this.rbManageIgnore.Size = new System.Drawing.Size(14, 13);
            this.rbManageIgnore.TabIndex = 16;
            this.rbManageIgnore.TabStop = true;
            this.rbManageIgnore.UseVisualStyleBackColor = true;
            // 
            // pbManageIgnore
            // 
            this.pbManageIgnore.Location = new System.Drawing.Point(41, 110);
            this.pbManageIgnore.Name = "pbManageIgnore";
            this.pbManageIgnore.Size = new System.Drawing.Size(44, 44);
            this.pbManageIgnore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbManageIgnore.TabIndex = 21;
            this.pbManageIgnore.TabStop = false;
            // 
            // pbRemoveDrivers
            // 
            this.pbRemoveDrivers.Location = new System.Drawing.Point(41, 160);
            this.pbRemoveDrivers.Name = "pbRemoveDrivers";
            this.pbRemoveDrivers.Size = new System.Drawing.Size(44, 44);
            this.pbRemoveDrivers.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbRemoveDrivers.TabIndex = 20;
            this.pbRemoveDrivers.TabStop = false;
            // 
            // nextButton1
            // 
            this.nextButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton1.BackgroundImage")));
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Grayed = false;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 15;
            this.nextButton1.Click += new System.EventHandler(this.nextButton1_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar1.BackgroundImage")));
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(255, 153, 0);
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Management Type";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 1:";
            this.statusBar1.TabIndex = 14;
            // 
            // ManageDrivers
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbManageIgnore);
            this.Controls.Add(this.pbRemoveDrivers);
            this.Controls.Add(this.rbRemoveDrivers);
            this.Controls.Add(this.rbManageIgnore);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.statusBar1);
            this.Name = "ManageDrivers";
            this.Size = new System.Drawing.Size(577, 396);
            ((System.ComponentModel.ISupportInitialize)(this.pbManageIgnore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRemoveDrivers)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
