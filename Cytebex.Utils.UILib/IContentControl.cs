/*
 * Contract that lets a manager find a content page by its code and show, hide or initialize it.
 */
namespace Cytebex.Utils.UILib
{
    using System.Collections.Generic;

    public interface IContentControl
    {
        string Code { get; set; }
        void ShowMe();
        void HideMe();
        void Initialize();
        Dictionary<string, string> Selections { get; set; }
    }
}
