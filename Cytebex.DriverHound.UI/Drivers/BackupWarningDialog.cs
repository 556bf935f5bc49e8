/*
 * Builds a fixed-size, topmost modal prompt, centered on its parent, that warns that a driver
 * backup came from another PC and asks the user to confirm installing it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cytebex.DriverHound.UI.Drivers
{
    /// <summary>
    /// Yes and No set DialogResult.Yes and DialogResult.No, so ShowDialog returns the user's answer
    /// without any click handlers.
    /// </summary>
    public class BackupWarningDialog : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// With AutoScaleMode None and pixel-sized fonts, this fixed layout is not rescaled for
        /// system DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnYes = new System.Windows.Forms.Button();
            this.lblMessage = new Cytebex.DriverHound.UI.LabelEx();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.btnYes.DialogResult = DialogResult.Yes;
            this.btnYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
            this.btnYes.Location = new System.Drawing.Point(163, 56);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(80, 23);
            this.btnYes.TabIndex = 2;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(317, 39);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "This backup was created on another PC. Are you sure you want to install these dri" +
                "vers?\r\n";
            this.button2.DialogResult = DialogResult.No;
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
            this.button2.Location = new System.Drawing.Point(249, 56);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "No";
            this.button2.UseVisualStyleBackColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(341, 91);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackupWarningDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Restore";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnYes;
        private LabelEx lblMessage;
        private System.Windows.Forms.Button button2;

        public BackupWarningDialog()
        {
            InitializeComponent();
        }
    }
}
