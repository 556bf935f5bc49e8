/*
 * Base user control for pages that are shown and hidden by code. ShowMe turns on double buffering
 * for each direct child, calls the NowWillShow hook and then makes the control visible.
 */
namespace Cytebex.Utils.UILib
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;

    public class ContentControl : UserControl, IContentControl
    {
        #region Properties

        public string Code { get; set; }
        public string Tip { get; set; }
        [Browsable(false)]
        public Dictionary<string, string> Selections { get; set; }

        #endregion

        public ContentControl()
        {
            // Starts empty so entries can be added without a null check. UIComposer replaces it
            // with a new dictionary when it builds the control from a layout.
            Selections = new Dictionary<string, string>();
        }

        protected virtual void NowWillShow()
        {
            
        }

        public void ShowMe()
        {
            // Only direct children are changed; controls nested inside them keep their own
            // setting.
            foreach (Control ctrl in Controls)
            {
                SetDoubleBuffered(ctrl);
            }

            // Hook for subclasses. It runs after buffering is set and before the control becomes
            // visible.
            NowWillShow();

            Show();
        }

        public void HideMe()
        {
            Hide();
        }

        public virtual void Initialize() { }

        public static void SetDoubleBuffered(Control c)
        {
        //rdp check
        if (SystemInformation.TerminalServerSession)
            return;

        // DoubleBuffered is protected on Control, so it is reached through reflection with
        // non-public instance binding flags.
        PropertyInfo aProp =
            typeof(Control).GetProperty("DoubleBuffered",
            BindingFlags.NonPublic | BindingFlags.Instance);

        aProp.SetValue(c, true, null);
        }
    }
}
