/*
 * Contract for the central manager. It holds selectors and content pages keyed by code, tracks the
 * current and previous page, and reacts to menu selections and redirects.
 */
namespace Cytebex.Utils.UILib
{
    using System.Collections.Generic;

    public interface IUIManager
    {
        event System.EventHandler OnRedirected;
        void MenuItemSelected(string itemCode, string selectorCode);
        void UIRedirect(string contentCode);
        Dictionary<string, IItemSelector> Selectors { get; }
        Dictionary<string, IContentControl> ContentControls { get; }
        IContentControl CurrentContent { get; set; }
        IContentControl PreviousContent { get; set; }
    }
}
