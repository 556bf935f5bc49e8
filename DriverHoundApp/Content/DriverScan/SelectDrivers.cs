/*
 * Builds a checkable tree of devices that have driver updates, grouped under their categories, and
 * turns the user's checks into the update list used by the download step. NowWillShow resets the
 * selection and appends every update in the scan response to the scan history file. It then
 * matches each found device to its update by device id and starts with all categories checked. The
 * Download click walks the tree recursively and copies checked device updates into
 * DataHolder.ScanSelectedDrivers before the registration check and redirect. Clicking a row's
 * "Ignore" link writes the device to the ignores file and removes its node.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataAccess;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.UI;
using Cytebex.DriverHound.UI.Tree;
using Cytebex.Utils.UILib;
using Cytebex.DriverHound.Managers;
using Cytebex.DriverHound.DataHolder.DataAccess;
using DriverHoundApp.Properties;

namespace DriverHoundApp.Content.DriverScan
{
    public partial class SelectDrivers : ContentControl
    {        
        /// <summary>
        /// Pixel x where each device row's "Ignore" link is drawn. The click handler also uses it
        /// as the start of a 45-pixel hit band, from 450 to 495.
        /// </summary>
        private const int IgnoreOffset = 450;
        /// <summary>
        /// Device names longer than 55 characters are shortened for display, and the full name goes
        /// into the tooltip.
        /// </summary>
        private const int DriverNameLength = 55;

        protected string UpdatesCountLabel
        {
            get { return lblDriversCount.Text; }
            set { lblDriversCount.Text = value; }
        }

        /// <summary>
        /// Accumulates the updates for checked device rows. It is rebuilt on each show and each
        /// Download click, and copied to DataHolder.ScanSelectedDrivers.
        /// </summary>
        private List<DriverUpdate> driverUpdates = new List<DriverUpdate>();

        public SelectDrivers()
        {
            InitializeComponent();
           
            pictureBox1.Image = DriverHoundApp.Layout.scanningresults_text;

            treeUpdates.CheckBoxes = true;
            treeUpdates.PlusImage = DriverHoundApp.Layout.plus;
            treeUpdates.MinusImage = DriverHoundApp.Layout.minus;
            treeUpdates.CheckBoxCheckedImage = DriverHoundApp.Layout.checkbox_checked;
            treeUpdates.CheckBoxUncheckedImage = DriverHoundApp.Layout.checkbox_unchecked;
            treeUpdates.CheckBoxMixedImage = DriverHoundApp.Layout.checkbox_mixed;
        }

        protected override void NowWillShow()
        {
            // The selection is cleared before the null check, so an earlier selection never
            // survives a visit with no scan results.
            this.driverUpdates = new List<DriverUpdate>();
            DataHolder.ScanSelectedDrivers = new DriverUpdate[0];

            // With no scan results this returns before Nodes.Clear, so any tree from an earlier
            // visit stays on screen.
            if (DataHolder.ScanFoundDevices == null) return;

            treeUpdates.Nodes.Clear();

            SaveHistory();

            string ignoreText = "Ignore";

            Font ignoreFont = new Font("Tahoma", 13, FontStyle.Underline, GraphicsUnit.Pixel);
            Color linkColor = Color.FromArgb(255, 1, 101, 71);

            var categories = CategoryManager.GetCategories();
            var driversList = DataHolder.ScanFoundDevices.SearchResults;

            int count = 0;

            foreach (var category in categories)
            {
                Image icon = Image.FromFile(CategoryManager.IconForCategory(category.Icon));
                var categoryNode = new ExtendedTreeNode(category.DisplayName, string.Empty, icon);
                foreach (DeviceCategory sub in category.DeviceCategories)
                {
                    // Sub-categories with no found devices are skipped; the results dictionary is
                    // keyed by sub-category code.
                    if (!driversList.ContainsKey(sub.Code)) continue;

                    foreach (Device devie in driversList[sub.Code])
                    {
                        // A device without a current driver has no device id to match against the
                        // update list.
                        if (devie == null || devie.CurrentDriver == null) continue;

                        DriverUpdate update = null;
                        // Linear search that takes the first update whose DeviceId equals the
                        // device's current driver id. Devices with no match get no row and are not
                        // counted.
                        foreach (DriverUpdate item in DataHolder.ScanUpdatesResponse.DeviceDrivers)
                        {
                            if (item.DeviceId == devie.CurrentDriver.DeviceId)
                            {
                                update = item;
                                break;
                            }
                        }

                        if (update != null)
                        {
                            ExtendedTreeNode deviceNode = new ExtendedTreeNode();
                            deviceNode.Text = CommonUtils.Helper.ShortString(devie.Name, DriverNameLength);
                            if (devie.Name.Length > DriverNameLength)
                                deviceNode.ToolTipText = devie.Name;
                            // Tag keeps the full name for the ignore dialog, and the click handler
                            // only acts on rows whose Tag is non-null. Value carries the device
                            // id, which Download maps back to an update.
                            deviceNode.Tag = devie.Name;
                            deviceNode.Value = update.DeviceId;

                            deviceNode.LinkColor = linkColor;
                            deviceNode.LinkFont = ignoreFont;
                            deviceNode.LinkOffset = IgnoreOffset;
                            deviceNode.LinkText = ignoreText;

                            SetNodeStyle(ref deviceNode, false);

                            categoryNode.Nodes.Add(deviceNode);
                            count++;
                        }
                    }
                }

                // Categories that gained no device rows are left out of the tree entirely.
                if (categoryNode.Nodes.Count > 0)
                {
                    SetNodeStyle(ref categoryNode, true);
                    treeUpdates.Nodes.Add(categoryNode);
                }
            }

            // select all nodes
            foreach (ExtendedTreeNode cat in treeUpdates.Nodes)
            {
                // One toggle per top-level category, which is relied on to start the whole tree
                // selected.
                treeUpdates.ToggleCheckBoxState(cat);
            }

            UpdatesCountLabel = count.ToString();
            // The plural caption is used only for more than one update. For example, a count of 1
            // or 0 shows the singular image and a count of 3 shows the plural one.
            pictureBox1.Image = count > 1 ? DriverHoundApp.Layout.scanningresults_text : DriverHoundApp.Layout.scanningresults_singular_text;
        }

        /// <summary>
        /// Category rows get bold red 13-pixel Tahoma; device rows get regular black.
        /// </summary>
        private void SetNodeStyle(ref ExtendedTreeNode node, bool group)
        {
            if (group)
            {
                node.NodeFont = new Font("Tahoma", 13, FontStyle.Bold, GraphicsUnit.Pixel);
                node.ForeColor = Color.FromArgb(255, 204, 0, 0);
            }
            else
            {
                node.NodeFont = new Font("Tahoma", 13, FontStyle.Regular, GraphicsUnit.Pixel);
                node.ForeColor = Color.Black;
            }
        }

        private void nextButton1_Click(object sender, System.EventArgs e)
        {
            DataHolder.ScanSelectedDrivers = new DriverUpdate[0];
            this.driverUpdates = new List<DriverUpdate>();

            foreach (ExtendedTreeNode node in treeUpdates.Nodes)
            {
                // Same test as in EnumerateDriversNodes: a row counts only if it is checked and
                // carries a device id in Value.
                if (node.State == ExtendedCheckBoxState.Checked && !string.IsNullOrEmpty(node.Value))
                {
                    foreach (var update in DataHolder.ScanUpdatesResponse.DeviceDrivers)
                    {
                        // Contains stops the same update from being added twice when several rows
                        // share a device id. The break keeps only the first matching update.
                        if (update != null && update.DeviceId == node.Value && !this.driverUpdates.Contains(update))
                        {
                            this.driverUpdates.Add(update);
                            break;
                        }
                    }
                }

                // Reassigned after every node, so when the loop ends it holds everything collected
                // from the whole tree.
                DataHolder.ScanSelectedDrivers = this.driverUpdates.ToArray();

                EnumerateDriversNodes(node);
            }

            // The selection is already saved in DataHolder before this check, so a registration
            // request does not lose it.
            if (AppRegistration.Validate() != RegistartionState.Registered)
            {
                AppRegistration.RequestRegistration(this);
                return;
            }

            UIManager.Instance.UIRedirect("driverScan_Download");
        }

        /// <summary>
        /// Depth-first recursion applying the same checked-row rule at every level below the
        /// top-level nodes.
        /// </summary>
        private void EnumerateDriversNodes(ExtendedTreeNode parent)
        {
            if (parent.Nodes.Count == 0) return;

            foreach (ExtendedTreeNode node in parent.Nodes)
            {
                if (node.State == ExtendedCheckBoxState.Checked && !string.IsNullOrEmpty(node.Value))
                {
                    foreach (var update in DataHolder.ScanUpdatesResponse.DeviceDrivers)
                    {
                        if (update != null && update.DeviceId == node.Value && !this.driverUpdates.Contains(update))
                        {
                            this.driverUpdates.Add(update);
                            break;
                        }
                    }
                }

                DataHolder.ScanSelectedDrivers = this.driverUpdates.ToArray();

                EnumerateDriversNodes(node);
            }
        }

        /// <summary>
        /// Writes one history entry per display of this screen. The entry lists every update in the
        /// scan response, not just the checked ones, each with result None.
        /// </summary>
        private void SaveHistory()
        {
            var res = new InstallationResult();
            res.SessionID = DataHolder.ScanSessionID;
            res.InstanceID = AppPathes.InstanceID;
            res.Date = System.DateTime.Now;
            var path = AppPathes.GetPath(ItemType.ScanHistoryFilePath);

            foreach (var item in DataHolder.ScanUpdatesResponse.DeviceDrivers)
            {
                var info = new DriverInstallationInfo();
                info.DeviceID = item.DeviceId;
                info.ProposionID = item.PropositionId;
                info.DriverID = item.DriverId;
                info.NewDate = item.NewDate;
                info.NewVersion = item.NewVersion;
                info.Result = DriverInstallationResult.None;

                res.Drivers.Add(info);
            }

            new ScanHistoryManager().AppendResults(path, new List<InstallationResult>() { res });
        }

        private void treeUpdates_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {            
            // Hit test for the "Ignore" link: x must fall strictly between 450 and 495 on a row
            // whose Tag is set.
            if (e.X > IgnoreOffset && e.X < IgnoreOffset + 45 && e.Node.Tag != null)
            {
                ExtendedTreeNode node = (ExtendedTreeNode)e.Node;

                DialogResult res = MessageBox.Show(this, string.Format(Properties.Resources.DeviceIgnoreMessageFormat, node.Tag.ToString()), "DriverHound", MessageBoxButtons.YesNo);
                if (res == DialogResult.Yes)
                {
                    var manager = new IgnoreManager(AppPathes.GetPath(ItemType.IgnoresFilePath));
                    IgnoredDriver dr = new IgnoredDriver();
                    dr.Code = node.Value;
                    dr.Name = node.Tag.ToString();
                    manager.IgnoreDriver(dr);                    

                    // When this is the category's last device, the category is removed too, so no
                    // empty group is left behind.
                    if (e.Node.Parent.Nodes.Count == 1)
                    {
                        e.Node.Parent.Remove();
                    }
                    e.Node.Remove();
                    // Ignoring the last remaining device leaves nothing to update, so the user is
                    // sent to the up-to-date screen.
                    if (treeUpdates.Nodes.Count == 0)
                    {
                        UIManager.Instance.UIRedirect("driverScan_UpToDate");
                    }
                }
            }            
        }
    }
}
