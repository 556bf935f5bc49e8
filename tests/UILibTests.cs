/*
 * Composes a main-window layout from XML through UIComposer and checks that the UIManager
 * singleton shows the right page as menu items are picked. The XML declares two content pages and
 * two selectors, with the top menu naming the left menu as its child. After composition the first
 * assigned page is current and its Tip comes from its string properties. Picking the restore item
 * in the top menu switches the visible page and fills the left menu with that item's child
 * entries.
 */
using System.Reflection;
using System.Windows.Forms;
using Cytebex.Utils.UILib;
using Cytebex.Utils.UILib.Layout;
using Xunit;

namespace DriverHound.Tests
{
    public class UILibTests
    {
        // Two pages and a top menu whose child menu is the left menu, as a main window lays them.
        private const string LayoutXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Layout>
  <ContentControls>
    <ContentControl AssemblyName=""Cytebex.Utils.UILib"" ClassName=""Cytebex.Utils.UILib.ContentControl"" Name=""scan_Scan"">
      <Size Width=""545"" Height=""409"" /><Location X=""235"" Y=""58"" />
      <Selections><Selection SelectorName=""TopMenu"" SelectorItemName=""scan"" /><Selection SelectorName=""LeftMenu"" SelectorItemName=""scan_Scan"" /></Selections>
      <StringProperties><Property Name=""Tip"" Value=""Press Scan."" /></StringProperties>
    </ContentControl>
    <ContentControl AssemblyName=""Cytebex.Utils.UILib"" ClassName=""Cytebex.Utils.UILib.ContentControl"" Name=""restore_Restore"">
      <Size Width=""545"" Height=""409"" /><Location X=""235"" Y=""58"" />
      <Selections><Selection SelectorName=""TopMenu"" SelectorItemName=""restore"" /><Selection SelectorName=""LeftMenu"" SelectorItemName=""restore_Restore"" /></Selections>
    </ContentControl>
  </ContentControls>
  <SelectorControls>
    <SelectorControl AssemblyName=""Cytebex.Utils.UILib"" ClassName=""Cytebex.Utils.UILib.SelectorControl"" Name=""TopMenu"" ChildSelectorName=""LeftMenu"">
      <Size Width=""545"" Height=""28"" /><Location X=""235"" Y=""30"" />
      <Menu>
        <MenuItems>
          <MenuItem Name=""scan"" Title=""Driver Scan""><ChildMenu><ChildMenuItem Name=""scan_Scan"" Title=""Driver Scan"" /></ChildMenu></MenuItem>
          <MenuItem Name=""restore"" Title=""Restore""><ChildMenu><ChildMenuItem Name=""restore_Restore"" Title=""Restore"" /><ChildMenuItem Name=""restore_OpenIndex"" Title=""Open Index"" /></ChildMenu></MenuItem>
        </MenuItems>
        <ContentAssignements><Assignement MenuItemName=""scan"" ControlName=""scan_Scan"" /><Assignement MenuItemName=""restore"" ControlName=""restore_Restore"" /></ContentAssignements>
      </Menu>
    </SelectorControl>
    <SelectorControl AssemblyName=""Cytebex.Utils.UILib"" ClassName=""Cytebex.Utils.UILib.SelectorControl"" Name=""LeftMenu"">
      <Size Width=""215"" Height=""460"" /><Location X=""10"" Y=""80"" />
      <Menu><MenuItems /><ContentAssignements><Assignement MenuItemName=""restore_Restore"" ControlName=""restore_Restore"" /></ContentAssignements></Menu>
    </SelectorControl>
  </SelectorControls>
</Layout>";

        /// <summary>
        /// The scan page starts current; after restore is picked in TopMenu, restore is current and
        /// visible, scan is hidden, and LeftMenu lists restore's two child items.
        /// </summary>
        [Fact]
        public void ComposesTheLayoutAndShowsTheChosenPage()
        {
            // A fresh manager, as at a program's start.
            typeof(UIManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            using (var form = new Form())
            {
                // Controls are created from the AssemblyName and ClassName in the XML and placed
                // on this form.
                new UIComposer(LayoutXml, form).PrepareUI();
                form.Show();
                IUIManager ui = UIManager.Instance;
                var scan = (ContentControl)ui.ContentControls["scan_Scan"];
                var restore = (ContentControl)ui.ContentControls["restore_Restore"];
                Assert.Same(scan, ui.CurrentContent);
                Assert.Equal("Press Scan.", scan.Tip);

                ui.MenuItemSelected("restore", "TopMenu");

                Assert.Same(restore, ui.CurrentContent);
                Assert.True(restore.Visible);
                Assert.False(scan.Visible);
                // restore_OpenIndex is listed even though no page is assigned to it, so the child
                // list comes from ChildMenu and not from the assignments.
                Assert.Equal(new[] { "restore_Restore", "restore_OpenIndex" }, ui.Selectors["LeftMenu"].Items);
            }
        }
    }
}
