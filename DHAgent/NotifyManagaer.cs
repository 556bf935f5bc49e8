/*
 * Runs the tray icon and decides when to pop up a balloon reporting the last scan result. Start
 * must be called once, after FirstRun and FirstRunTimeOut are set. On a first run the automatic
 * balloon waits until a timer fires; otherwise it is tried at once. The driver count from the last
 * saved response picks the message. The _messageVisible flag, cleared when the balloon closes,
 * stops automatic balloons from piling up, and MessageShown is raised after each balloon appears.
 */
using System;
using System.Windows.Forms;
using CommonUtils;
using DHAgent.Dialogs;
using DHAgent.Properties;
using Cytebex.DriverHound.ClientConnection;
using Cytebex.DriverHound.Configuration;
using System.Drawing;
using Cytebex.DriverHound.DriverStore;
using DHAgent.Helpers;

namespace DHAgent
{
    public class NotifyManagaer
    {
        #region [ Private Fields ] ==========================================================

        NotifyIcon _notifyIcon = null;
        /// <summary>
        /// True once automatic balloons are allowed: at once when FirstRun is false, otherwise
        /// after the first timer tick.
        /// </summary>
        bool _firstRunTimedOut;
        bool _messageVisible;
        Timer _firstRunTimer;
        CustomBalloonTip _tip;
        
        #endregion ===========================================================================

        #region [ Public Events ] ===========================================================

        public event EventHandler MessageShown;
        #endregion ===========================================================================

        #region [ Public Properties ]

        public bool FirstRun { get; set; }

        public TimeSpan FirstRunTimeOut { get; set; }

        public string ScanHistoryPath { get; set; }

        #endregion
        
        #region [ Public Methods ] ============================================================

        public void Start()
        {
            _notifyIcon = new NotifyIcon();
            _notifyIcon.Icon = new System.Drawing.Icon(AppPathes.GetPath(ItemType.AgentIconFilePath));
            _notifyIcon.Visible = true;
            _notifyIcon.Click += notifyIcon_Click;
            _notifyIcon.Text = "DriverHound Agent";			
            _firstRunTimedOut = !FirstRun;

            if (FirstRun)
            {          
                _firstRunTimer = new Timer();
                // TotalMilliseconds is truncated to int. The Windows Forms timer rejects intervals
                // below one millisecond, so FirstRunTimeOut must be at least that long.
                _firstRunTimer.Interval = (int)FirstRunTimeOut.TotalMilliseconds;
                _firstRunTimer.Tick +=firstRunTimer_Tick;
                _firstRunTimer.Start();
            }
            TryShowToolTip(false);
        }

        #endregion ==========================================================================


        #region [ Private Methods ] ============================================================

        private void notifyIcon_Click(object sender, EventArgs e)
        {
            TryShowToolTip(true);
        }

        private void firstRunTimer_Tick(object sender, EventArgs e)
        {
            if (Helpers.AppRegistration.Validate() == Helpers.RegistartionState.Registered)
            {
                Application.Exit();
            }
            // The timer is stopped so it fires only once, after which the held-back automatic
            // balloon is tried.
            _firstRunTimer.Stop();
            _firstRunTimedOut = true;
            TryShowToolTip(false);
        }

        /// <summary>
        /// This procedure will detect if first time message sould be show to user.
        /// </summary>
        private void TryShowToolTip(bool forceShow)
        {
            // Without forceShow, nothing appears before the first-run delay ends or while a
            // balloon is open. An icon click passes forceShow and skips both checks.
            if (!forceShow && (!_firstRunTimedOut || _messageVisible))
            {
                return;
            }
            int updatesCount = GetUpdatesCount();
            string msg;
            // For example, 3 drivers fills ScannedMessageFormat with 3 and 1 gives the singular
            // text. A count of -1, meaning no readable response, gives NotScannedMessage, and 0
            // shows nothing.
            if (updatesCount == 1)
            {
                msg = Resources.ScannedMessageFormatSingular;
            }
            else if (updatesCount > 1)
            {
                msg = String.Format(DHAgent.Properties.Resources.ScannedMessageFormat, updatesCount);
            }
            else if (updatesCount == -1)
            {
                msg = Resources.NotScannedMessage;
            }
            else
            {
                return;
            }
            _messageVisible = true;
            _tip = new CustomBalloonTip("DriverHound", msg);
            Rectangle workingRegion = Screen.PrimaryScreen.WorkingArea;
            // Places the balloon 20 pixels in from the right and bottom of the primary screen's
            // working area, measured from that area's Width and Height.
            _tip.Location = new Point(workingRegion.Width - _tip.Width - 20, workingRegion.Height - _tip.Height - 20);
            _tip.RegisterUrl = "http://www.cytebex.com/products/driverhound/plans.php";
            // Clears the flag when the balloon closes, which lets the next automatic balloon show.
            _tip.Closed += delegate(object snd, EventArgs evt)
            {
                _messageVisible = false;
            };
            _tip.Show();
            if (MessageShown != null)
            {
                MessageShown(this, EventArgs.Empty);
            }        
        }

        /// <summary>
        /// Returns the number of device drivers in the last stored response. It returns -1 when
        /// there is no response, no driver list, or any exception while reading it.
        /// </summary>
        private int GetUpdatesCount()
        {
            try
            {
                string path = AppPathes.GetPath(ItemType.LastResponsePath);
                Connection connection = new Connection(path);
                DriverResponse response = connection.GetLastResponse(path);
                if (response != null && response.DeviceDrivers != null)
                {
                    return response.DeviceDrivers.Length;
                }
                return -1;
            }
            catch(Exception)
            {
                return -1;
            }
        }
        #endregion ==============================================================================
    }
}
