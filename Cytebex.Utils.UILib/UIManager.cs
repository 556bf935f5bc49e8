/*
 * Switches between registered content controls by string code and keeps every registered item
 * selector in step with the control being shown. One shared instance holds both registries, which
 * callers fill through Selectors and ContentControls before navigating. A menu choice goes through
 * MenuItemSelected, which asks the named selector for a content code and passes it to UIRedirect.
 * UIRedirect hides the old controls, shows the new one, updates the selectors and then raises
 * OnRedirected.
 */
using System;
using System.Collections.Generic;

namespace Cytebex.Utils.UILib
{
    public class UIManager : IUIManager
    {
        #region IUIManager Members

        private Dictionary<string, IItemSelector> selectors = new Dictionary<string,IItemSelector>();
        private Dictionary<string, IContentControl> contentControls =new Dictionary<string,IContentControl>();
        /// <summary>
        /// Created on the first read of Instance; the private constructor keeps other code from
        /// calling new.
        /// </summary>
        private static IUIManager instance;
        public event EventHandler OnRedirected;
        

        public static IUIManager Instance
        {
            get 
            {
                if(instance==null)
                {
                    instance = new UIManager();
                }
                return instance; 
            }
        }

        static UIManager()
        {
        }

        private UIManager()
        {
        }

        private IContentControl loadPageFromExternalAssembly(string pageCode)
        {
            return null;
        }

        private IContentControl previousContent;
        public IContentControl PreviousContent
        {
            get
            {
                return previousContent;
            }
            set
            {
                previousContent = value;
            }
        }

        private IContentControl currentContent;
        public IContentControl CurrentContent
        {
            get
            {
                return currentContent;
            }
            set
            {
                currentContent = value;
            }
        }

        public Dictionary<string, IItemSelector> Selectors
        {
            get
            {
                return selectors;
            }
        }

        public Dictionary<string, IContentControl> ContentControls
        {
            get { return contentControls; }
        }

        /// <summary>
        /// Both codes must be registered, since an unknown selectorCode or an unregistered returned
        /// content code makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public void MenuItemSelected(string itemCode, string selectorCode)
        {
            UIRedirect(selectors[selectorCode].CodeForMenuItem(itemCode));
        }

        public void UIRedirect(string contentCode)
        {
            // On the first redirect there is no current control, so nothing is hidden.
            if (currentContent != null)
            {
                if (previousContent != null)
                {
                    previousContent.HideMe();
                }
                currentContent.HideMe(); 
            }

            this.previousContent = currentContent;
            // If contentCode is not registered, the indexer throws here, after the outgoing
            // control has already been hidden and moved to PreviousContent.
            currentContent = contentControls[contentCode];
            currentContent.ShowMe();
            

            // A selector with an entry in the new control's Selections gets that item selected;
            // any other selector is cleared, so no highlight carries over from the previous page.
            foreach (string selectorCode in selectors.Keys)
            {
                if (currentContent.Selections.ContainsKey(selectorCode))
                {
                    selectors[selectorCode].SelectItemProgrammatically(currentContent.Selections[selectorCode],contentCode);
                }
                else
                {
                    selectors[selectorCode].ClearSelection(contentCode);
                }
            }

            // Raised only after the new control is shown and all selectors are updated.
            if (OnRedirected != null)
                OnRedirected(this, EventArgs.Empty);
        }

        #endregion
    }
}
