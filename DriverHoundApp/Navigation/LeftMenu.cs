/*
 * Left navigation menu that builds one button per menu item, skips tags on the ignore list, and
 * swaps the register and professional buttons to match the registration state. InitUI rebuilds the
 * buttons from Items and Titles and then raises InitUICompleted. A click passes the button's tag
 * and this menu's Code to UIManager. The buttons array is filled only by InitUI, and it is what
 * SelectMenuItem and ClearSelection walk.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cytebex.DriverHound.UI;
using System.Windows.Forms;
using Cytebex.Utils.UILib;
using DriverHoundApp.Controls;
using Cytebex.Utils.Log;
using Cytebex.DriverHound.Configuration;

namespace DriverHoundApp.Navigation
{
    public partial class LeftMenu : SelectorControl
    {
        /// <summary>
        /// Raised at the end of each InitUI, after the new buttons are shown.
        /// </summary>
        public event EventHandler InitUICompleted;

        public LeftMenu()
        {
            // Created first so that IgnoreItem and InitUI can use it whatever happens below.
            Ignores = new List<string>();

            try
            {
                InitializeComponent();
            }
            catch (Exception exc)
            {
                Logger.LogException("Error:", exc);
            }

            this.BackgroundImage = DriverHoundApp.Layout.left_menu_header;

            // Only the registered state is handled here; otherwise the designer defaults stay,
            // with the register button visible and the professional button hidden.
            if (AppRegistration.Validate() == RegistartionState.Registered)
            {
                if (InvokeRequired)
                {
                    MethodInvoker registrationLocked = () =>
                        {
                            registerButton1.Hide();
                            professionalButton1.Show();
                        };
                    Invoke(registrationLocked);
                }
                else
                {
                    registerButton1.Hide();
                    professionalButton1.Show();
                }
            }

            AppRegistration.RegistrationSucceded += AppRegistration_RegistrationSucceded;
            AppRegistration.UnregistrationSucceded += AppRegistration_UnregistrationSucceded;
        }

        /// <summary>
        /// Reverse of the registration handler: it shows the register button again, and marshals to
        /// the UI thread when raised from another thread.
        /// </summary>
        private void AppRegistration_UnregistrationSucceded()
        {
            if (InvokeRequired)
            {
                MethodInvoker registrationUnlocked = () =>
                    {
                        registerButton1.Show();
                        professionalButton1.Hide();
                    };
                this.Invoke(registrationUnlocked);
            }
            else
            {
                registerButton1.Show();
                professionalButton1.Hide();
            }
        }

        private void AppRegistration_RegistrationSucceded()
        {
            if (InvokeRequired)
            {
                MethodInvoker registrationLocked = () =>
                    {
                        registerButton1.Hide();
                        professionalButton1.Show();
                    };
                this.Invoke(registrationLocked);
            }
            else
            {
                registerButton1.Hide();
                professionalButton1.Show();
            }
        }
        // Добавить пункты
        protected override void InitUI()
        {
            // Hidden while rebuilding so the flow panel isn't shown half-filled.
            buttonsPanel.Visible = false;

            for (int i = 0; i < buttonsPanel.Controls.Count; i++)
            {
                try
                {
                    // The i-- keeps the index in place after RemoveAt, so the next control, now
                    // shifted down, is not skipped; controls that are not menu buttons stay.
                    if (buttonsPanel.Controls[i] is LeftMenuButton)
                        buttonsPanel.Controls.RemoveAt(i--);
                }
                catch (Exception exc)
                {
                    Logger.LogException(exc);
                }
            }

            // Sized to Items.Count, so ignored items leave null slots at their index; that keeps
            // buttons[i] aligned with Items[i] and Titles[i].
            buttons = new LeftMenuButton[Items.Count];

            for (int i = 0; i < Items.Count; i++)
            {
                if (Ignores.Contains(Items[i]))
                    continue;
                else
                {
                    buttons[i] = new LeftMenuButton();
                    buttons[i].Text = Titles[i];
                    buttons[i].Tag = Items[i];
                    buttons[i].Left = 9;
                    buttons[i].Margin = new Padding(0, 0, 0, 13);
                    buttons[i].Click += new EventHandler(LeftMenu_Click);
                    buttons[i].Name = Items[i];
                    buttonsPanel.Controls.Add(buttons[i]);
                }
            }

            buttonsPanel.Visible = true;
            if (InitUICompleted != null)
                InitUICompleted(this, EventArgs.Empty);
        }

        public void AddButton(string code, string title)
        {
            // Duplicate codes are ignored: if a control with that name is already in the panel,
            // found by key, nothing is added.
            if (buttonsPanel.Controls.ContainsKey(code))
                return;

            LeftMenuButton button = new LeftMenuButton();
            button.Name = code;
            button.Text = title;
            button.Tag = code;
            button.Left = 9;
            button.Margin = new Padding(0, 0, 0, 13);
            button.Click += LeftMenu_Click;
            buttonsPanel.Controls.Add(button);

            // SendToBack moves the control to the end of the Controls collection, and the flow
            // panel lays out in collection order, so Manage Shortcuts stays the last entry.
            foreach (LeftMenuButton control in buttonsPanel.Controls)
            {
                if (control.Text == "Manage Shortcuts")
                {
                    control.SendToBack();
                }
            }
        }

        public void RemoveButton(string code)
        {
            // Removes by Name, which AddButton and InitUI both set to the item code; an unknown
            // code leaves the panel as it is.
            buttonsPanel.Controls.RemoveByKey(code);
        }

        public override void LockNavigation(bool isLocked)
        {
            foreach (Control button in buttonsPanel.Controls)
                button.Enabled = !isLocked;
        }

        List<string> Ignores;

        private void LeftMenu_Click(object sender, EventArgs e)
        {
            string action = (string)(sender as LeftMenuButton).Tag;
            UIManager.Instance.MenuItemSelected(action, Code);
        }

        private LeftMenuButton[] buttons;

        /// <summary>
        /// Marks the button whose tag equals item as active and all others as inactive; null slots
        /// from ignored items are skipped.
        /// </summary>
        protected override void SelectMenuItem(string item)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i] != null)
                {
                    if (buttons[i].Tag.ToString() == item)
                        buttons[i].Active = true;
                    else
                        buttons[i].Active = false;
                }
            }
        }

        protected override void ClearSelection()
        {
            for (int i = 0; i < buttons.Length; i++)
                if (buttons[i] != null)
                    buttons[i].Active = false;
        }

        /// <summary>
        /// Hiding is applied at once to existing controls by Tag, and the list makes later InitUI
        /// runs skip the tag; un-ignoring removes only one entry if the tag was added twice.
        /// </summary>
        public void IgnoreItem(string tag, bool ignore)
        {
            if (ignore)
                Ignores.Add(tag);
            else
            {
                if (Ignores.Contains(tag))
                    Ignores.Remove(tag);
            }

            foreach (Control control in buttonsPanel.Controls)
            {
                if ((string)control.Tag == tag)
                    control.Visible = !ignore;
            }
        }

        private void registerButton1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Calls the helper first, then redirects to the settings_Registration page.
        /// </summary>
        private void registerButton1_Click(object sender, EventArgs e)
        {
            CommonUtils.Helper.OpenRegistrationPage();
            UIManager.Instance.UIRedirect("settings_Registration");
        }
    }
}
