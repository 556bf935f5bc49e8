/*
 * Borderless splash form clipped to rounded corners that shows the product version.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonUtils;
using Cytebex.DriverHound;
using Cytebex.DriverHound.Configuration;

namespace DriverHoundApp.Dialogs
{
    public partial class SplashScreenDialog : Form
    {
        public SplashScreenDialog()
        {
            this.InitializeComponent();
            // The region is built after InitializeComponent so Width and Height already hold the
            // designer size; corners use a 10 by 10 rounding.
            this.Region = System.Drawing.Region.FromHrgn(
                Helper.CreateRoundedRectangleRegion(0, 0, this.Width, this.Height,
                10, 10));

            // A failure applying the font is only logged; the version text is set regardless.
            try
            {
                lblVersion.Font = new Font("Tahoma", 12, FontStyle.Regular, GraphicsUnit.Pixel);
                lblVersion.ForeColor = Color.FromArgb(153, 153, 153);
            }
            catch (AccessViolationException ex)
            { Cytebex.Utils.Log.Logger.LogException(ex); }

            lblVersion.Text = "VERSION " + AppSettings.ProductVersion;
        }
    }
}
