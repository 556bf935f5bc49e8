/*
 * Base selector control that stores menu items, titles, child-menu entries and
 * menu-item-to-content mappings, and leaves drawing and visual selection to subclasses through
 * virtual hooks. Drawme calls InitUI. SelectItemProgrammatically calls SelectMenuItem when the
 * item differs from the remembered one, records the content code, then refills and redraws any
 * child selector from this item's child-menu lists.
 */
namespace Cytebex.Utils.UILib
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class SelectorControl : UserControl, IItemSelector
    {
        #region Properties
        public string Code { get; set; }
        public List<string> Items { get; set; }
        public List<string> Titles { get; set; }
        private IItemSelector child;
        public IItemSelector Child { get { return child; } set { child = value; } }
 
        /// <summary>
        /// Created here and exposed only through getters, so callers fill them in place; UIComposer
        /// fills them before calling Drawme.
        /// </summary>
        private Dictionary<string, string> contentForMenuItem = new Dictionary<string, string>();
        private Dictionary<string, IEnumerable<string>> configForChildMenu = new Dictionary<string, IEnumerable<string>>();
        private Dictionary<string, IEnumerable<string>> titlesForChildMenu = new Dictionary<string, IEnumerable<string>>();

        public virtual void LockNavigation(bool isLocked)
        {
        }

        #endregion
        #region Events
        #endregion
        #region Public Methods
        public Dictionary<string, IEnumerable<string>> ConfigForChildMenu
        {
            get { return configForChildMenu; }
        }

        public Dictionary<string, IEnumerable<string>> TitlesForChildMenu
        {
            get
            {
                return titlesForChildMenu;
            }
        }

        public Dictionary<string, string> ContentForMenuItem
        {
            get { return contentForMenuItem; }
        }

        public void Drawme()
        {
            InitUI();
        }

        public void ClearSelection(string contentCode)
        {
            // Stores the content code before calling the hook, so an override of ClearSelection
            // can read it.
            currentContentCode = contentCode;
            ClearSelection();
        }

        public void SelectItemProgrammatically(string menuItemCode, string contentCode)
        {
            if (menuItemCode != currentMenuItemCode)
            {
                SelectMenuItem(menuItemCode);
            }

            this.currentContentCode = contentCode;
            if (child != null)
            {
                // The child gets new lists each time, so it never shares this selector's stored
                // sequences. An item with no child-menu entry throws KeyNotFoundException.
                child.Items = new List<string>();
                child.Items.AddRange(configForChildMenu[menuItemCode]);
                child.Titles = new List<string>(titlesForChildMenu[menuItemCode]);
                child.Drawme();
            }
        }

        public string CodeForMenuItem(string menuItemCode)
        {
            // Throws KeyNotFoundException when no assignment exists for the item.
            return contentForMenuItem[menuItemCode];
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// Empty virtual hooks; subclasses override them to draw the control and update its visual
        /// selection.
        /// </summary>
        protected virtual void SelectMenuItem(string item) { }
        protected virtual void ClearSelection() { }
        protected virtual void InitUI() { }

        private string defaultContentCode;
        private string currentContentCode;
        private string currentMenuItemCode;
        #endregion

    }
}
