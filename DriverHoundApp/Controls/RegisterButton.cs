/*
 * A clickable 208 by 38 control that paints an image resource as its background and shows a hand
 * cursor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DriverHoundApp.Content.Windows;
using DriverHoundApp.Properties;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.UILib;

namespace DriverHoundApp.Controls
{
    public class RegisterButton : UserControl
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Auto-scaling is turned off, so the control keeps its fixed size whatever the form's font
        /// or DPI.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BackgroundImage = DriverHoundApp.Layout.upgrade_button;
            Cursor = Cursors.Hand;
            Name = "RegisterButton";
            Size = new Size(208, 38);
            ResumeLayout(false);
        }

        public RegisterButton()
        {
            InitializeComponent();
        }
    }
}
