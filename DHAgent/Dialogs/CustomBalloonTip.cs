/*
 * Shows a fixed 300 by 100 topmost window, kept off the taskbar and without a control box, that
 * holds a bold title, a message, a close mark and a link. Clicking the message starts the program
 * at the path AppPathes returns, and the link opens RegisterUrl in a browser. Each of the three
 * actions closes the window.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommonUtils;
using Cytebex.DriverHound.Configuration;

namespace DHAgent.Dialogs
{
    /// <summary>
    /// The agent's balloon: a small borderless window with a title, the message, a close box and
    /// the registration link. A click on the message starts the main window.
    /// </summary>
    public class CustomBalloonTip : Form
    {
        #region [ Private Fields ] ==========================================================

        Label _titleLabel;
        Label _messageLabel;
        Label _closeLabel;
        LinkLabel _registerLink;

        #endregion ===========================================================================

        #region [ Public Properties ]

        /// <summary>
        /// Must be set before the link is clicked, because it is passed unchanged to
        /// Helper.OpenBrowser.
        /// </summary>
        public string RegisterUrl { get; set; }

        #endregion

        #region [ Constructors ] ============================================================

        public CustomBalloonTip(string title, string message)
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            // With manual placement the caller's Location is used as is; NotifyManagaer sets it
            // near the bottom right of the screen.
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Info;
            ClientSize = new Size(300, 100);

            _titleLabel = new Label { Text = title, Location = new Point(10, 8), AutoSize = true };
            // Derives the bold font from the form's current Font, so the title follows the default
            // font size.
            _titleLabel.Font = new Font(Font, FontStyle.Bold);
            // At x 282 in the 300-wide client area, the close mark sits at the right edge.
            _closeLabel = new Label { Text = "x", Location = new Point(282, 6), AutoSize = true, Cursor = Cursors.Hand };
            _closeLabel.Click += delegate { Close(); };
            _messageLabel = new Label { Text = message, Location = new Point(10, 30), Size = new Size(280, 40), Cursor = Cursors.Hand };
            _messageLabel.Click += messageLabel_Click;
            _registerLink = new LinkLabel { Text = "Register DriverHound", Location = new Point(10, 75), AutoSize = true };
            _registerLink.LinkClicked += registerLink_LinkClicked;
            Controls.AddRange(new Control[] { _titleLabel, _closeLabel, _messageLabel, _registerLink });
        }

        #endregion ===========================================================================

        #region [ Private Methods ] ============================================================

        private void messageLabel_Click(object sender, EventArgs e)
        {
            // GetFullPath resolves a relative path against the current directory before the
            // program is started.
            Process.Start(Path.GetFullPath(AppPathes.GetPath(ItemType.DriverHoundAppPath)));
            Close();
        }

        private void registerLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Helper.OpenBrowser(RegisterUrl);
            Close();
        }

        #endregion ==============================================================================
    }
}
