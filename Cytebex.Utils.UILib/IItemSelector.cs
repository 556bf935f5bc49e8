/*
 * Contract for a menu-like selector control. It holds item codes with titles at matching indexes,
 * the child-menu entries for each item and the content code each item opens, and it can drive a
 * child selector.
 */
namespace Cytebex.Utils.UILib
{
    using System.Collections.Generic;

    public interface IItemSelector 
    {
        void SelectItemProgrammatically(string menuItemCode, string contentCode);
        void ClearSelection(string contentCode);
        string CodeForMenuItem(string munuItemCode);
        List<string> Items { get; set; }
        IItemSelector Child { get; set; }
        /// <summary>
        /// Keyed by menu item name; the value lists the child items shown when that item is
        /// selected.
        /// </summary>
        Dictionary<string, IEnumerable<string>> ConfigForChildMenu { get; }
        Dictionary<string, IEnumerable<string>> TitlesForChildMenu { get; }
        Dictionary<string, string> ContentForMenuItem { get; }
        void Drawme();
        string Code { get; set; }
        List<string> Titles { get; set; }
        void LockNavigation(bool isLocked);
    }
}
