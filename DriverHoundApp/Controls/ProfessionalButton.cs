/*
 * A fixed-size 208 by 38 user control whose whole appearance is the professional_button background
 * image from the Layout resources; unlike the download and scan buttons, it sets no hand cursor.
 */
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;

namespace DriverHoundApp.Controls
{
    /// <summary>
    /// This is a control to show the "Go Professional" button.
    /// </summary>
    public class ProfessionalButton : UserControl
    {
        private IContainer components;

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
            this.SuspendLayout();
            // 
            // ProfessionalButton
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = DriverHoundApp.Layout.professional_button;
            this.Name = "ProfessionalButton";
            this.Size = new Size(208, 38);
            this.ResumeLayout(false);
        }

        public ProfessionalButton()
        {
            InitializeComponent();
        }
    }
}
