/*
 * Next button whose image switches to an inactive version when it is disabled or grayed.
 */
using System;
using System.Windows.Forms;
using DriverHoundApp.Properties;

namespace DriverHoundApp.Controls
{
    public partial class NextButton : UserControl
    {
        private bool _grayed = false;
        public bool Grayed
        {
            get { return _grayed; }

            set
            {
                // Grayed and Enabled both set BackgroundImage, so whichever changed last decides
                // the image shown; Grayed does not change Enabled, so a grayed button still raises
                // clicks.
                BackgroundImage = (value ? DriverHoundApp.Layout.next_button_inactive : DriverHoundApp.Layout.next_button);
                _grayed = value;
            }
        }

        public NextButton()
        {
            InitializeComponent();
            EnabledChanged += new EventHandler(NextButton_EnabledChanged);
            Enabled = true;
            Grayed = false;
        }

        void NextButton_EnabledChanged(object sender, EventArgs e)
        {
            BackgroundImage = (Enabled ? DriverHoundApp.Layout.next_button : DriverHoundApp.Layout.next_button_inactive);
        }
    }
}
