/*
 * Status header that shows a step marker, either a text label or a picture, beside a caption on a
 * background image. ItemType chooses which marker is visible, StatusText and StatusImage fill
 * them, and Status sets the caption.
 */
using System.Drawing;
using System.Windows.Forms;
using DriverHoundApp.Properties;
using Cytebex.DriverHound.UI;

namespace DriverHoundApp.Controls
{
    public partial class StatusBar : UserControl
    {
        /// <summary>
        /// Width in pixels of the marker zone at the left, used to center the image horizontally.
        /// </summary>
        private const int StatusZoneWidth = 81;
        private StatusItemType itemType;

        public StatusBar()
        {
            InitializeComponent();

            BackgroundImage = DriverHoundApp.Layout.status_bar;
        }

        public string Status
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        public bool IsGrayed
        {
            get { return BackgroundImage == DriverHoundApp.Layout.status_bar; }

            set
            {
                BackgroundImage = (value ? DriverHoundApp.Layout.status_bar_grayed : DriverHoundApp.Layout.status_bar);
            }
        }

        public StatusItemType ItemType
        {
            get
            {
                return itemType;
            }
            set
            {
                itemType = value;
                if (itemType == StatusItemType.Image)
                {
                    pbStatus.Visible = true;
                    lblStatus.Visible = false;
                }
                else
                {
                    pbStatus.Visible = false;
                    lblStatus.Visible = true;
                }
            }
        }


        public string StatusText
        {
            get { return lblStatus.Text; }

            set
            {
                lblStatus.Text = value;
            }
        }

        public Image StatusImage
        {
            get { return pbStatus.Image; }

            set
            {
                pbStatus.Image = value;
                // A null image leaves the picture box size and position as they were. Otherwise
                // the box takes the image size and is centered vertically in the bar and
                // horizontally in the marker zone; e.g. a 43 by 30 image in a 55-pixel-high bar
                // lands at Top (55-30)/2 = 12 and Left (81-43)/2 = 19, with integer division.
                if (pbStatus.Image != null)
                {
                    pbStatus.Width = value.Width;
                    pbStatus.Height = value.Height;
                    pbStatus.Top = (Height - pbStatus.Height) / 2;
                    pbStatus.Left = (StatusZoneWidth - pbStatus.Width) / 2;
                }
            }
        }
    }
}
