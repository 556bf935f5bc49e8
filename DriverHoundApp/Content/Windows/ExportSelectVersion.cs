/*
 * Asks for a target Windows version and architecture from two drop-down lists. On Next, it stores
 * them in DataHolder as major and minor version numbers plus an architecture string, then
 * redirects to the driver selection screen. Both lists start on a placeholder, and one shared
 * change handler keeps the Next button grayed while either list is still on it. Clicking Next
 * while grayed shows a message naming the unset list and stays on the screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DriverHoundApp.Properties;
using Cytebex.Utils.UILib;
using Cytebex.DriverHound.DataHolder;

namespace DriverHoundApp.Content.Windows
{
    public class ExportSelectVersion : ContentControl    {
        private System.ComponentModel.IContainer components;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private DriverHoundApp.Controls.CustomHeaderLabel customHeaderLabel1;
        private DriverHoundApp.Controls.NextButton nextButton1;
        /// <summary>
        /// The item order fixes what each index means: 0 is the placeholder, 1 is 32 bit and 2 is
        /// 64 bit. The click and change handlers read indexes, not text.
        /// </summary>
        private ComboBox cmbArch;
        private ComboBox cmbWindows;
        private DriverHoundApp.Controls.CustomHeaderLabel customHeaderLabel2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose call, while the base
            // cleanup runs either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSelectVersion));
            this.customHeaderLabel1 = new DriverHoundApp.Controls.CustomHeaderLabel();
            this.statusBar1 = new DriverHoundApp.Controls.StatusBar();
            this.nextButton1 = new DriverHoundApp.Controls.NextButton();
            this.cmbArch = new System.Windows.Forms.ComboBox();
            this.cmbWindows = new System.Windows.Forms.ComboBox();
            this.customHeaderLabel2 = new DriverHoundApp.Controls.CustomHeaderLabel();
            this.SuspendLayout();
            // 
            // customHeaderLabel1
            // 
            this.customHeaderLabel1.AutoSize = true;
            this.customHeaderLabel1.Font = new System.Drawing.Font("Myriad Web Pro", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.customHeaderLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(101)))), ((int)(((byte)(71)))));
            this.customHeaderLabel1.Location = new System.Drawing.Point(19, 86);
            this.customHeaderLabel1.Name = "customHeaderLabel1";
            this.customHeaderLabel1.Size = new System.Drawing.Size(56, 15);
            this.customHeaderLabel1.TabIndex = 1;
            this.customHeaderLabel1.Text = "Version:";
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Myriad Web Pro", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.statusBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.statusBar1.IsGrayed = false;
            this.statusBar1.ItemType = DriverHoundApp.Controls.StatusItemType.Text;
            this.statusBar1.Location = new System.Drawing.Point(10, 13);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(533, 55);
            this.statusBar1.Status = "Select Windows Version...";
            this.statusBar1.StatusImage = null;
            this.statusBar1.StatusText = "Step 1:";
            this.statusBar1.TabIndex = 0;
            // 
            // nextButton1
            // 
            this.nextButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("nextButton1.BackgroundImage")));
            this.nextButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton1.Grayed = true;
            this.nextButton1.Location = new System.Drawing.Point(397, 342);
            this.nextButton1.Name = "nextButton1";
            this.nextButton1.Size = new System.Drawing.Size(109, 37);
            this.nextButton1.TabIndex = 4;
            this.nextButton1.Click += new System.EventHandler(this.nextButton1_Click);
            // 
            // cmbArch
            // 
            this.cmbArch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbArch.Font = new System.Drawing.Font("Myriad Web Pro", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cmbArch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.cmbArch.FormattingEnabled = true;
            this.cmbArch.Items.AddRange(new object[] {
            "- Select -",
            "32 bit",
            "64 bit"});
            this.cmbArch.Location = new System.Drawing.Point(126, 113);
            this.cmbArch.Name = "cmbArch";
            this.cmbArch.Size = new System.Drawing.Size(176, 24);
            this.cmbArch.TabIndex = 6;
            this.cmbArch.SelectedIndexChanged += new System.EventHandler(this.cmb_SelectedValueChanged);
            // 
            // cmbWindows
            // 
            this.cmbWindows.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWindows.Font = new System.Drawing.Font("Myriad Web Pro", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cmbWindows.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.cmbWindows.FormattingEnabled = true;
            this.cmbWindows.Items.AddRange(new object[] {
            "- Select -",
            "Windows XP",
            "Windows Vista",
            "Windows 7"});
            this.cmbWindows.Location = new System.Drawing.Point(126, 81);
            this.cmbWindows.Name = "cmbWindows";
            this.cmbWindows.Size = new System.Drawing.Size(176, 24);
            this.cmbWindows.TabIndex = 5;
            this.cmbWindows.SelectedValueChanged += new System.EventHandler(this.cmb_SelectedValueChanged);
            // 
            // customHeaderLabel2
            // 
            this.customHeaderLabel2.AutoSize = true;
            this.customHeaderLabel2.Font = new System.Drawing.Font("Myriad Web Pro", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.customHeaderLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(101)))), ((int)(((byte)(71)))));
            this.customHeaderLabel2.Location = new System.Drawing.Point(19, 118);
            this.customHeaderLabel2.Name = "customHeaderLabel2";
            this.customHeaderLabel2.Size = new System.Drawing.Size(85, 15);
            this.customHeaderLabel2.TabIndex = 7;
            this.customHeaderLabel2.Text = "Architecture:";
            // 
            // ExportSelectVersion
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.customHeaderLabel2);
            this.Controls.Add(this.cmbArch);
            this.Controls.Add(this.cmbWindows);
            this.Controls.Add(this.nextButton1);
            this.Controls.Add(this.customHeaderLabel1);
            this.Controls.Add(this.statusBar1);
            this.Name = "ExportSelectVersion";
            this.Size = new System.Drawing.Size(545, 409);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public ExportSelectVersion()
        {
            InitializeComponent();
            // Index 0 is the "- Select -" placeholder. Setting it raises the change handler, which
            // keeps Next grayed until both lists hold a real choice.
            cmbArch.SelectedIndex = 0;
            cmbWindows.SelectedIndex = 0;
        }

        /// <summary>
        /// Next still gets clicks while grayed, so it first says which list is unset. The version
        /// list is checked first, so at most one message appears.
        /// </summary>
        private void nextButton1_Click(object sender, EventArgs e)
        {
            if (cmbWindows.SelectedIndex == 0)
            {
                MessageBox.Show(Resources.ExportSelectVersionMessage, "DriverHound");
            }
            else if (cmbArch.SelectedIndex == 0)
            {
                MessageBox.Show(Resources.ExportSelectArchitectureMessage, "DriverHound");
            }

            // Grayed exactly when either list is on its placeholder, so this never runs after a
            // message above.
            if (!nextButton1.Grayed)
            {
                // Indexes follow the designer item order, so reordering the items changes the
                // stored version. XP stores 5.1 for 32 bit and 5.2 for 64 bit, Vista 6.0 and
                // Windows 7 6.1.
                if (cmbWindows.SelectedIndex == 1)
                {
                    DataHolder.UpgradeOSVersionMajor = 5;
                    if (cmbArch.SelectedIndex == 1)
                    {
                        DataHolder.UpgradeOSVersionMinor = 1;
                    }
                    else
                    {
                        DataHolder.UpgradeOSVersionMinor = 2;
                    }
                }
                else if (cmbWindows.SelectedIndex == 2)
                {
                    DataHolder.UpgradeOSVersionMajor = 6;
                    DataHolder.UpgradeOSVersionMinor = 0;
                }
                else if (cmbWindows.SelectedIndex == 3)
                {
                    DataHolder.UpgradeOSVersionMajor = 6;
                    DataHolder.UpgradeOSVersionMinor = 1;
                }
                // Index 0 cannot reach this point, so exactly one of these two branches stores the
                // architecture string.
                if (cmbArch.SelectedIndex == 1)
                {
                    DataHolder.UpgradeOSArch = "ntx86";
                }
                else if (cmbArch.SelectedIndex == 2)
                {
                    DataHolder.UpgradeOSArch = "ntamd64";
                }
                // This is reached only with both lists set, so the next screen gets a version and
                // an architecture written just above.
                UIManager.Instance.UIRedirect("backup_WinExportSelectDrivers");
            }
        }

        /// <summary>
        /// cmbArch raises this through SelectedIndexChanged and cmbWindows through
        /// SelectedValueChanged. For a combo box, both fire when a new entry is picked.
        /// </summary>
        private void cmb_SelectedValueChanged(object sender, EventArgs e)
        {
            // Handles both lists. Next is enabled only when neither sits on index 0.
            if (cmbArch.SelectedIndex != 0 && cmbWindows.SelectedIndex != 0)
            {
                nextButton1.Grayed = false;
            }
            else
            {
                nextButton1.Grayed = true;
            }
        }
    }
}
