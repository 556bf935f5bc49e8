/*
 * Makes a label act as a clickable link. Setting Url to non-empty text marks it active. Being
 * active switches the cursor to a hand and underlines the font. A click on an active control
 * passes Url to CommonUtils.Helper.OpenBrowser.
 */
using Cytebex.DriverHound.UI;
using System.Windows.Forms;
using System;
using System.Drawing;

namespace DriverHoundApp.Controls
{
    public class HyperLink : LabelEx
    {
        private bool _isActive;
        private string _url;

        public string Url
        {
            get { return _url; }
            set
            {
                // Url only changes IsActive while it is false, so clearing Url later leaves the
                // link active and clickable.
                if (!IsActive)
                {
                    IsActive = !string.IsNullOrEmpty(value);
                }
                _url = value;
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                // Cursor and Font must be changed on the control's own thread, so calls from other
                // threads are marshalled there with Invoke.
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(UpdateCursor));
                }
                else
                {
                    UpdateCursor();   
                }
            }
        }

        private void UpdateCursor()
        {
            Cursor = _isActive ? Cursors.Hand : Cursors.Arrow;
            // The new font keeps the family and size but replaces the whole style, so bold or
            // italic set on the label is dropped.
            Font = new Font(Font, _isActive ? FontStyle.Underline : FontStyle.Regular);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (IsActive)
            {
                CommonUtils.Helper.OpenBrowser(Url);
            }
        }
    }
}
