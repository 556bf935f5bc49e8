/*
 * Setting CategoriesFileName to a non-empty value rebuilds the check boxes from the categories
 * file and replaces any earlier set. Each box carries its DeviceGroup in Tag. SelectedCategories
 * reads the groups back from that Tag, and the mouse handlers raise DeviceGroupMouseMove with the
 * hovered group, or with null when the pointer leaves a box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverStore;

namespace Cytebex.DriverHound.UI.Scan
{
    /// <summary>
    /// One check box per device group of the categories file, in two columns, each with the
    /// group's icon (DeviceIconsDirectory + Icon + DeviceIconsExt) when that file exists. Every
    /// group starts checked. The groups are read when CategoriesFileName is set, so the icon
    /// folder and extension are set first.
    /// </summary>
    public class CategoriesControl : UserControl
    {
        private const int RowHeight = 26;
        private const int Columns = 2;

        /// <summary>
        /// This list holds only the generated boxes, so a reload can remove them without touching
        /// any other child control.
        /// </summary>
        private readonly List<CheckBox> boxes = new List<CheckBox>();
        private string categoriesFileName;

        public event CategoryMouseMove DeviceGroupMouseMove;

        public string DeviceIconsDirectory { get; set; }

        public string DeviceIconsExt { get; set; }

        public string CategoriesFileName
        {
            get { return categoriesFileName; }
            set
            {
                categoriesFileName = value;
                // A null or empty name is stored but leaves the current boxes in place.
                if (!string.IsNullOrEmpty(value))
                {
                    LoadCategories();
                }
            }
        }

        /// <summary>
        /// The checked groups, in the file's order.
        /// </summary>
        public List<DeviceGroup> SelectedCategories
        {
            get
            {
                var selected = new List<DeviceGroup>();
                foreach (CheckBox box in boxes)
                {
                    if (box.Checked)
                    {
                        selected.Add((DeviceGroup)box.Tag);
                    }
                }
                return selected;
            }
        }

        private void LoadCategories()
        {
            SuspendLayout();
            // Old boxes are detached and disposed first, so loading a second file replaces the
            // boxes instead of adding to them.
            foreach (CheckBox box in boxes)
            {
                Controls.Remove(box);
                box.Dispose();
            }
            boxes.Clear();

            IList<DeviceGroup> groups = CategoryManager.GetCategories(categoriesFileName);
            // The column width is fixed at load time from the current Width. For example, a Width
            // of 300 gives columns 150 wide, and the boxes are not resized later.
            int columnWidth = Width / Columns;
            for (int i = 0; i < groups.Count; i++)
            {
                DeviceGroup group = groups[i];
                var box = new CheckBox();
                box.AutoSize = false;
                box.Checked = true;
                box.Text = group.DisplayName;
                box.Tag = group;
                // Boxes fill rows left to right. With columnWidth 150, box i = 3 goes to column 3
                // % 2 = 1 and row 3 / 2 = 1, which places it at (150, 26).
                box.Location = new Point(i % Columns * columnWidth, i / Columns * RowHeight);
                box.Size = new Size(columnWidth, RowHeight);
                box.TextImageRelation = TextImageRelation.ImageBeforeText;
                box.ImageAlign = ContentAlignment.MiddleLeft;
                // The path is plain concatenation, so the directory needs its trailing separator
                // and the extension needs its dot.
                string icon = DeviceIconsDirectory + group.Icon + DeviceIconsExt;
                if (File.Exists(icon))
                {
                    box.Image = Image.FromFile(icon);
                }
                box.MouseMove += box_MouseMove;
                box.MouseLeave += box_MouseLeave;
                boxes.Add(box);
                Controls.Add(box);
            }
            ResumeLayout();
        }

        private void box_MouseMove(object sender, MouseEventArgs e)
        {
            if (DeviceGroupMouseMove != null)
            {
                // The sender is always a generated box, so its Tag is always a DeviceGroup.
                DeviceGroupMouseMove((DeviceGroup)((CheckBox)sender).Tag);
            }
        }

        private void box_MouseLeave(object sender, EventArgs e)
        {
            if (DeviceGroupMouseMove != null)
            {
                // Null tells listeners that no group is under the pointer any more.
                DeviceGroupMouseMove(null);
            }
        }
    }
}
