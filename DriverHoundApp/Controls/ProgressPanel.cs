/*
 * Overlays a form while work runs. Show renders the containing form into a bitmap, halves its
 * brightness and uses it as the background. A status bar with an image, plus an optional text
 * label, sits on top. A left-button drag on the panel moves the parent window as if its title bar
 * were dragged. FindForm must return a form when Show is called.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DriverHoundApp.Controls
{
    public class ProgressPanel : Panel
    {
        /// <summary>
        /// These two values make the window treat a click as a press on its caption.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HTCAPTION = 0x2;
        private IContainer components;
        private StatusBar statusBar1;
        private Cytebex.DriverHound.UI.LabelEx statusLabel;

        [DllImport("User32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The constructor calls this first and then overwrites the graying, image and location set
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressPanel));
            statusBar1 = new StatusBar();
            SuspendLayout();
            // 
            // statusBar1
            // 
            statusBar1.Font = new Font("Myriad Web Pro", 18F, FontStyle.Bold, GraphicsUnit.Point);
            statusBar1.ForeColor = Color.FromArgb(((int) (((byte) (255)))), ((int) (((byte) (153)))), ((int) (((byte) (0)))));
            statusBar1.IsGrayed = false;
            statusBar1.ItemType = StatusItemType.Image;
            statusBar1.Location = new Point(0, 0);
            statusBar1.Name = "statusBar1";
            statusBar1.Size = new Size(533, 55);
            statusBar1.Status = "label1";
            statusBar1.StatusImage = null;
            statusBar1.StatusText = "label2";
            statusBar1.TabIndex = 0;
            // 
            // ProgressPanel
            // 
            BackColor = Color.White;
            Controls.Add(statusBar1);
            Name = "CustomContentDialog";
            Size = new Size(796, 546);
            Text = "CustomContentDialog";
            ResumeLayout(false);
        }

        public string Status
        {
            get { return statusBar1.Status; }
            set { statusBar1.Status = value; }
        }

        public ProgressPanel()
        {
            InitializeComponent();
            MouseDown += ProgressPanel_MouseDown;
            statusBar1.IsGrayed = true;
            statusBar1.ItemType = StatusItemType.Image;
            statusBar1.StatusImage = global::DriverHoundApp.Layout.progress;
            statusBar1.Location = new Point(245, 78);

            statusLabel = new Cytebex.DriverHound.UI.LabelEx();
            Controls.Add(statusLabel);
            statusLabel.Font = new Font("Tahoma", 13f, FontStyle.Bold, GraphicsUnit.Point);
            statusLabel.ForeColor = Color.White;
            statusLabel.BackColor = Color.FromArgb(255, 128, 128, 128);
            statusLabel.Width = 400;
            statusLabel.Height = 33;
            // The label stays hidden until SetStatusText gives it non-empty text.
            statusLabel.Visible = false;
            statusLabel.Top = 374;
            statusLabel.Left = 250;
        }

        /// <summary>
        /// Because this hides Panel.Show with new, a call through a Control or Panel reference
        /// skips the screenshot.
        /// </summary>
        public new void Show()
        {
            BackgroundImage = GetScreen(FindForm());
            base.Show();
        }

        public void SetStatusText(string status)
        {
            statusLabel.Text = status;
            statusLabel.Visible = !string.IsNullOrEmpty(status);
        }

        private void ProgressPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The panel's mouse capture is released first so the parent can take over the
                // synthesized caption press and start a move.
                ReleaseCapture();
                SendMessage(Parent.Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
            }
        }

        private static Image GetScreen(Form parentForm)
        {
            var screenshot = new Bitmap(parentForm.Width, parentForm.Height);
            using (var screenUnit = Graphics.FromImage(screenshot))
            {
                screenUnit.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                parentForm.DrawToBitmap(screenshot,
                                        new Rectangle(0, 0, parentForm.Width, parentForm.Height));
                // Scales red, green and blue by 0.5 and leaves alpha unchanged. For example, a
                // pixel (200, 100, 50) becomes (100, 50, 25).
                var martix =
                    new ColorMatrix(new float[][]
                                        {
                                            new float[] {0.5f, 0, 0, 0, 0}, new float[] {0, 0.5f, 0, 0, 0},
                                            new float[] {0, 0, 0.5f, 0, 0}, new float[] {0, 0, 0, 1, 0},
                                            new float[] {0, 0, 0, 0, 1}
                                        });
                var atrr = new ImageAttributes();
                var rectangle = new Rectangle(0, 0, screenshot.Width, screenshot.Height);
                atrr.SetColorMatrix(martix);
                // Draws the bitmap back onto itself through the matrix, darkening the captured
                // image in place.
                screenUnit.DrawImage(screenshot, rectangle, 0, 0, screenshot.Width, screenshot.Height, GraphicsUnit.Pixel, atrr);
            }
            return screenshot;
        }
    }
}
