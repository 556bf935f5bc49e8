/*
 * Deserializes a layout XML string in the constructor. PrepareUI then builds the described
 * controls by reflection, adds them to the parent control and registers them with
 * UIManager.Instance. Content controls are built first, then selectors with their menus, then the
 * parent-child selector links, and last the manager is redirected to a content code. Names in
 * IgnoresList are skipped as content controls and removed from child menus.
 */
namespace Cytebex.Utils.UILib.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    using Cytebex.Utils.Log;
    
    using Selector;

    public class UIComposer
    {
        #region Properties
        /// <summary>
        /// Must be filled before PrepareUI, which is the only place it is read.
        /// </summary>
        public List<string> IgnoresList { get; set; }
        public string LayoutXml { get; private set; }
        public Control ParentControl { get; private set; }
        protected Layout UILayout { get; set; }
        #endregion
        #region Events
        #endregion
        #region Constructors
        /// <summary>
        /// Parses the XML at once, so a malformed layout makes construction fail. The error is
        /// logged and rethrown, with the original kept as the inner exception.
        /// </summary>
        public UIComposer(string layoutXml, Control parentControl)
        {
            IgnoresList = new List<string>();
            LayoutXml = layoutXml;
            ParentControl = parentControl;
            try
            {
                UILayout = CreateLayout();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                throw new Exception("Cannot create layout", ex);
            }
        }
        #endregion
        #region Public Methods
        public void PrepareUI()
        {
            foreach (Content.ContentControlLayout ccl in UILayout.ContentControlLayouts)
            {
                // Ignored controls are neither created nor registered.
                if (IgnoresList.Contains(ccl.Name))
                {
                    continue;
                }
                // Builds an assembly-qualified name: for example, "A.Page" and "A" give "A.Page,
                // A". If no such type is found, Type.GetType returns null and CreateInstance
                // throws.
                string assemblyString = string.Format("{0}, {1}", ccl.ClassName, ccl.AssemblyName);
                Type contentControlType = Type.GetType(assemblyString);
                // The type needs a public parameterless constructor, must derive from Control and
                // must implement IContentControl, or a cast throws InvalidCastException.
                Control contentControl = (Control) Activator.CreateInstance(contentControlType);
                contentControl.Size = ccl.Size;
                contentControl.Location = ccl.Location;
                IContentControl icntCtrl = (IContentControl) contentControl;
                icntCtrl.Code = ccl.Name;
                // Created hidden, so nothing shows until ShowMe or Show is called.
                contentControl.Hide();
                Type stringType = typeof(string);
                foreach (Content.Property p in ccl.StringProperties)
                {
                    // Only public string properties are set. Unknown names and other property
                    // types are skipped without error.
                    PropertyInfo pi = contentControlType.GetProperty(p.Name);
                    if (pi == null || pi.PropertyType != stringType)
                    {
                        continue;
                    }
                    pi.SetValue(icntCtrl, p.Value, null);
                }

                // Replaces whatever the control's constructor put there. Add throws on a repeated
                // SelectorName.
                icntCtrl.Selections = new Dictionary<string, string>();
                foreach (Content.Selection sel in ccl.Selections)
                {
                    icntCtrl.Selections.Add(sel.SelectorName, sel.SelectorItemName);
                }
                
                ParentControl.Controls.Add(contentControl);
                // Name becomes the key, so two layouts with the same Name make Add throw
                // ArgumentException.
                UIManager.Instance.ContentControls.Add(icntCtrl.Code, icntCtrl);
            }

            foreach (SelectorLayout slayout in UILayout.SelectorLayouts)
            {
                // Same reflection steps as for content controls; here the type must implement
                // IItemSelector.
                string assemblyString = string.Format("{0}, {1}", slayout.ClassName, slayout.AssemblyName);
                Type selectorType = Type.GetType(assemblyString);
                Control selectorControl = (Control)Activator.CreateInstance(selectorType);
                selectorControl.Size = slayout.Size;
                selectorControl.Location = slayout.Location;
                IItemSelector itemSelector = (IItemSelector)selectorControl;
                itemSelector.Code = slayout.Name;
                // Items and Titles are filled in step, so index i in one list matches index i in
                // the other.
                itemSelector.Items = new List<string>();
                itemSelector.Titles = new List<string>();
                foreach (Selector.MenuItem mi in slayout.Menu.MenuItems)
                {
                    itemSelector.Items.Add(mi.Name);
                    itemSelector.Titles.Add(mi.Title);

                    // Names and titles are projected into lists at matching indexes, so a removal
                    // by index keeps them aligned.
                    List<string> names = mi.ChildItems.ConvertAll<string>(ChildMenuItem.GetNames);
                    List<string> titles = mi.ChildItems.ConvertAll<string>(ChildMenuItem.GetTitles);
                    // Example: names [a, b, c], titles [A, B, C] and b ignored give idx 1, and the
                    // lists become [a, c] and [A, C].
                    for (int i = 0; i < this.IgnoresList.Count; i++)
                    {
                        if (names.Contains(IgnoresList[i]))
                        {
                            int idx = names.IndexOf(IgnoresList[i]);
                            names.Remove(names[idx]);
                            titles.Remove(titles[idx]);
                        }
                    }
                    // These dictionaries are read from the selector, not replaced, so its class
                    // must supply them non-null. A repeated menu item Name throws on Add.
                    itemSelector.ConfigForChildMenu.Add(mi.Name, names);
                    itemSelector.TitlesForChildMenu.Add(mi.Name, titles);
                }
                // Fills the map that SelectorControl.CodeForMenuItem reads to find the content
                // code for a menu item.
                foreach (ContentAssignement ca in slayout.Menu.ContentAssignements)
                {
                    itemSelector.ContentForMenuItem.Add(ca.MenuItemName, ca.ControlName);
                }

                ParentControl.Controls.Add(selectorControl);
                // Runs after the menu data is filled, so the selector can draw from Items and
                // Titles.
                itemSelector.Drawme();
                UIManager.Instance.Selectors.Add(itemSelector.Code, itemSelector);
            }

            // A second pass is needed because a child selector may appear after its parent in the
            // layout and is only registered once the first pass ends. An unknown child name throws
            // KeyNotFoundException.
            foreach (SelectorLayout slayout in UILayout.SelectorLayouts)
            {
                string childSelectorName = slayout.ChildSelectorName;
                if (!string.IsNullOrEmpty(childSelectorName))
                {
                    IItemSelector itemSelectorParent = UIManager.Instance.Selectors[slayout.Name];
                    IItemSelector itemSelectorChild = UIManager.Instance.Selectors[childSelectorName];
                    itemSelectorParent.Child = itemSelectorChild;
                }
            }

            // No redirect happens when there are no content controls, for example when all of them
            // are ignored. Otherwise the first key in the dictionary's enumeration order is used.
            if (UIManager.Instance.ContentControls.Count > 0)
            {
                string[] keys = new string[UIManager.Instance.ContentControls.Count];
                UIManager.Instance.ContentControls.Keys.CopyTo(keys, 0);
                UIManager.Instance.UIRedirect(keys[0]);
            }
        }
        protected Layout CreateLayout()
        {
            // Size and Point would otherwise serialize Width, Height, X and Y as child elements.
            // These overrides read them as attributes instead, for example Width="200"
            // Height="100".
            XmlAttributeOverrides xmlAttributeOverrides = new XmlAttributeOverrides();
            XmlAttributes attributes = new XmlAttributes();
            attributes.XmlAttribute = new XmlAttributeAttribute("Height");
            xmlAttributeOverrides.Add(typeof(Size), "Height", attributes);
            XmlAttributes attributesW = new XmlAttributes();
            attributesW.XmlAttribute = new XmlAttributeAttribute("Width");
            xmlAttributeOverrides.Add(typeof(Size), "Width", attributesW);
            XmlAttributes attributesX = new XmlAttributes();
            attributesX.XmlAttribute = new XmlAttributeAttribute("X");
            xmlAttributeOverrides.Add(typeof(Point), "X", attributesX);
            XmlAttributes attributesY = new XmlAttributes();
            attributesY.XmlAttribute = new XmlAttributeAttribute("Y");
            xmlAttributeOverrides.Add(typeof(Point), "Y", attributesY);
            XmlSerializer ser = new XmlSerializer(typeof(Layout), xmlAttributeOverrides);
            using (StringReader sr = new StringReader(this.LayoutXml))
            {
                // Deserialize throws InvalidOperationException on malformed XML, and the
                // constructor wraps that exception.
                return (Layout)ser.Deserialize(sr);
            }
        }
        #endregion

    }
}
