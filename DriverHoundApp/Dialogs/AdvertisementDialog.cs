/*
 * Modal prompt for one advertisement, with Yes, No and a checkbox the caller reads through
 * IgnoreInFuture after ShowDialog returns. Both buttons close the dialog through their
 * DialogResult values. Yes also opens Url in the browser when Url is an absolute http or https
 * address.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cytebex.DriverHound.Configuration;
using Cytebex.Utils.Log;

namespace DriverHoundApp.Dialogs
{
    public class AdvertisementDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private Cytebex.DriverHound.UI.LabelEx lblText;
        private System.Windows.Forms.CheckBox cbIgnoreInFuture;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvertisementDialog));
            this.lblText = new Cytebex.DriverHound.UI.LabelEx();
            this.cbIgnoreInFuture = new System.Windows.Forms.CheckBox();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblText.Location = new System.Drawing.Point(12, 9);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(344, 62);
            this.lblText.TabIndex = 0;
            // 
            // cbIgnoreInFuture
            // 
            this.cbIgnoreInFuture.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbIgnoreInFuture.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbIgnoreInFuture.Location = new System.Drawing.Point(12, 103);
            this.cbIgnoreInFuture.Name = "cbIgnoreInFuture";
            this.cbIgnoreInFuture.Size = new System.Drawing.Size(344, 24);
            this.cbIgnoreInFuture.TabIndex = 1;
            this.cbIgnoreInFuture.Text = "Do not display this message in future";
            this.cbIgnoreInFuture.UseVisualStyleBackColor = true;
            // 
            // btnYes
            // 
            this.btnYes.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnYes.Location = new System.Drawing.Point(200, 74);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 2;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnNo.Location = new System.Drawing.Point(281, 74);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 3;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = true;
            // 
            // AdvertisementDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(368, 132);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.cbIgnoreInFuture);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvertisementDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DriverHound";
            this.ResumeLayout(false);
        }

        public string MessageText
        {
            get
            {
                return lblText.Text;
            }
            set
            {
                lblText.Text = value;
            }
        }

        public bool IgnoreInFuture
        {
            get
            {
                return cbIgnoreInFuture.Checked;
            }
            set
            {
                cbIgnoreInFuture.Checked = value;
            }
        }
        

        /// <summary>
        /// Set by the constructor and read only by btnYes_Click.
        /// </summary>
        public string Url
        {
            get;
            set;
        }

        public AdvertisementDialog(string message, string url)
        {
            InitializeComponent();

            MessageText = message;
            Url = url;
        }


        private void btnYes_Click(object sender, EventArgs e)
        {
            Uri uri;
            // Any other value, such as a relative path or a mailto address, is skipped silently
            // while the dialog still closes with Yes.
            if (Uri.TryCreate(Url, UriKind.Absolute, out uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                CommonUtils.Helper.OpenBrowser(uri.AbsoluteUri);
            }
        }
    }
}
