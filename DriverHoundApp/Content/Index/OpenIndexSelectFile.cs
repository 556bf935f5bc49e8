/*
 * Lets the user choose a .dhi index file and keeps the chosen path in
 * DataHolder.OpenIndexSelectedFile, which OpenIndexOpen later reads. Next does nothing until a
 * path exists. Once one does, registration is required before the redirect to the open step.
 */
using System;
using System.Windows.Forms;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.Utils.Log;
using Cytebex.Utils.UILib;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.DriverHound.DataHolder;


namespace DriverHoundApp.Content.Index
{
    public partial class OpenIndexSelectFile : ContentControl
    {
        public OpenIndexSelectFile()
        {
            InitializeComponent();

            btnSelectFolder.Text = "Select Folder...";
        }

        protected override void NowWillShow()
        {
            // Restores the path when the user comes back to this screen; with no stored path the
            // text box keeps its current text.
            if (!string.IsNullOrEmpty(DataHolder.OpenIndexSelectedFile))
            {
                txtSelectedFile.Text = DataHolder.OpenIndexSelectedFile;
            }
        }

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            if (dlgOpenIndexFile.ShowDialog(this) == DialogResult.OK)
            {
                // A cancelled dialog leaves both the stored path and the text box unchanged.
                DataHolder.OpenIndexSelectedFile = dlgOpenIndexFile.FileName;
                txtSelectedFile.Text = DataHolder.OpenIndexSelectedFile;
            }
        }

        private void nextButton1_Click(object sender, EventArgs e)
        {
            // With no file chosen the click is ignored and no message is shown.
            if (!string.IsNullOrEmpty(DataHolder.OpenIndexSelectedFile))
            {
                // Any result other than Registered asks for registration and stays on this screen. The
                // check runs only once a file is chosen.
                if (AppRegistration.Validate() != RegistartionState.Registered)
                {
                    AppRegistration.RequestRegistration(this);
                    return;
                }

                UIManager.Instance.UIRedirect("restore_OpenIndexOpen");
            }
        }

    }
}
