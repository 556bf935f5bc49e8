/*
 * Announces a finished installation and, a fixed time after each showing, sends the user back to
 * the scan screen through UIManager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DriverHoundApp.Controls;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Content.DriverScan
{
    /// <summary>
    /// The end of an installation of driver updates, from the install or the finishing page.
    /// </summary>
    public class InstallCompleted : ContentControl
    {
        private IContainer components;
        private DriverHoundApp.Controls.StatusBar statusBar1;
        private Timer redirectTimer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            statusBar1 = new DriverHoundApp.Controls.StatusBar();
            SuspendLayout();
            statusBar1.Font = new Font("Myriad Web Pro", 18f, FontStyle.Bold, GraphicsUnit.Point);
            statusBar1.ForeColor = Color.FromArgb(255, 153, 0);
            statusBar1.ItemType = StatusItemType.Image;
            statusBar1.Location = new Point(10, 13);
            statusBar1.Name = "statusBar1";
            statusBar1.Size = new Size(533, 55);
            statusBar1.Status = "Installation Completed!";
            statusBar1.StatusImage = null;
            statusBar1.StatusText = "";
            statusBar1.TabIndex = 0;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(statusBar1);
            Name = "InstallCompleted";
            Size = new Size(545, 409);
            ResumeLayout(false);
        }

        public InstallCompleted()
        {
            InitializeComponent();
            // The image replaces the null one that InitializeComponent sets.
            statusBar1.StatusImage = DriverHoundApp.Layout.completed;
        }

        protected override void NowWillShow()
        {
            // After 2000 ms the page returns to the start of the scan.
            redirectTimer = new Timer
            {
                Interval = 2000
            };
            // A new timer is made on every showing. Starting it before attaching Tick is harmless
            // because ticks are raised on the UI thread, which is busy running this method.
            redirectTimer.Start();
            redirectTimer.Tick += new EventHandler(redirectTimer_Tick);
        }

        private void redirectTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so that each timer leaves the page only once.
            redirectTimer.Stop();
            UIManager.Instance.UIRedirect("driverScan_Scan");
        }
    }
}
