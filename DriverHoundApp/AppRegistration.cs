/*
 * Stores the licence key in a registry value and keeps an in-memory registration state that raises
 * events when it changes. Callers save or clear the key through Register, Unregister or
 * UpdateRegistrationState, then report the check's outcome through SetState. SetState fires
 * RegistrationSucceded only on a move into Registered and UnregistrationSucceded only on a move
 * out of it. Validate just returns the cached CurrentState, so CompleteRegistration does its agent
 * and shortcut cleanup only when that state is Registered.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;
using System.IO;

using Microsoft.Win32;
using DriverHoundApp.Dialogs;
using Cytebex.Utils.UILib;
using System.Windows.Forms;
using Cytebex.DriverHound.Configuration;
using CommonUtils;


namespace DriverHoundApp
{
    public delegate void Registration();
    public delegate void Unregistration();

    public static class AppRegistration
    {
        #region Registry keys

        public static string LicenseKey
        {
            get { return Convert.ToString(AppPathes.ReadAppDashboardRegistryValue("LicenseKey")); }
            // Private, so within this class only Register and UpdateRegistrationState write the
            // key.
            private set { AppPathes.CommonAppDataRegistry.SetValue("LicenseKey", value); }
        }

        #endregion

        #region Events and delegates

        private static Registration _registration;
        public static event Registration RegistrationSucceded
        {
            add
            {
                // Lock-free subscribe: snapshot the field, combine the handler into it, and let
                // CompareExchange swap it in only if the field still holds the snapshot; otherwise
                // retry from the value another thread wrote, so no concurrent add or remove is
                // lost.
                Registration current = _registration;
                Registration tempRegistration;
                do
                {
                    tempRegistration = current;
                    Registration newRegistration = (Registration)Delegate.Combine(tempRegistration, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _registration, newRegistration, tempRegistration);
                } while (current != tempRegistration);
            }
            remove
            {
                Registration current = _registration;
                Registration tempRegistration;
                do
                {
                    tempRegistration = current;
                    // Same retry loop as add, with Delegate.Remove in place of Combine.
                    Registration newRegistration = (Registration)Delegate.Remove(tempRegistration, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _registration, newRegistration, tempRegistration);
                } while (current != tempRegistration);
            }
        }
        public static void InvokeRegistrationSucceded()
        {
            // Copying to a local first means an unsubscribe that empties the field between the
            // null check and the call cannot cause a NullReferenceException.
            var registration = _registration;
            if (registration != null)
                registration();
        }

        /// <summary>
        /// Unregistered until the activation of a stored key answers that it is valid.
        /// </summary>
        public static RegistartionState CurrentState { get; set; } = RegistartionState.Unregistered;

        private static Unregistration _unregistration;
        public static event Unregistration UnregistrationSucceded
        {
            add
            {
                Unregistration current = _unregistration;
                Unregistration tempUnregistration;
                do
                {
                    tempUnregistration = current;
                    Unregistration newUnregistration = (Unregistration)Delegate.Combine(tempUnregistration, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _unregistration, newUnregistration, tempUnregistration);
                } while (current != tempUnregistration);
            }
            remove
            {
                Unregistration current = _unregistration;
                Unregistration tempUnregistration;
                do
                {
                    tempUnregistration = current;
                    Unregistration newUnregistration = (Unregistration)Delegate.Remove(tempUnregistration, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _unregistration, newUnregistration, tempUnregistration);
                } while (current != tempUnregistration);
            }
        }
        public static void InvokeUnregistrationSucceded()
        {
            var unregistration = _unregistration;
            if (unregistration != null)
                unregistration();
        }

        #endregion

        #region Methods 

        public static void Register(string key)
        {
            LicenseKey = key;
        }

        public static void Unregister()
        {
            // Overwrites the key with an empty value rather than deleting it, unlike
            // UpdateRegistrationState(key, false).
            Register(string.Empty);
        }

        public static RegistartionState Validate()
        {
            // Performs no check of its own; it reports whatever SetState or the public setter last
            // stored.
            return CurrentState;
        }

        /// <summary>
        /// Sets the state and tells the menus and links when the copy turns registered or stops
        /// being so.
        /// </summary>
        public static void SetState(RegistartionState state)
        {
            // Captured before the overwrite so only real transitions fire events: calling
            // SetState(Registered) twice raises RegistrationSucceded once, and Unregistered
            // followed by Unregistered raises nothing.
            bool wasRegistered = CurrentState == RegistartionState.Registered;
            CurrentState = state;
            if (state == RegistartionState.Registered && !wasRegistered)
                InvokeRegistrationSucceded();
            else if (state != RegistartionState.Registered && wasRegistered)
                InvokeUnregistrationSucceded();
        }

        public static void UpdateRegistrationState(string key, bool registered)
        {
            if (registered) LicenseKey = key;
            else
            {
                // RegistryKey.DeleteValue(name) throws when the value is absent, so it is deleted
                // only if present.
                if (AppPathes.CommonAppDataRegistry.GetValue("LicenseKey") != null)
                    AppPathes.CommonAppDataRegistry.DeleteValue("LicenseKey");
            }
            // The Upgraded flag is written on both paths, 1 when registered and 0 otherwise.
            AppPathes.CommonAppDataRegistry.SetValue("Upgraded", registered ? 1 : 0);
        }

        public static void RequestRegistration(IWin32Window parentForm)
        {
            var dialog = new RegistrationDialog(false);
            var ds = dialog.ShowDialog(parentForm);
            // Any result other than Yes skips the page, but the redirect to the registration
            // settings happens either way.
            if (ds == DialogResult.Yes) Helper.OpenRegistrationPage();
            UIManager.Instance.UIRedirect("settings_Registration");
        }


        public static void CompleteRegistration()
        {
            if (Validate() != RegistartionState.Registered) return;
            // Stops every running process named DHAgent.
            var agentProcesses = Process.GetProcessesByName("DHAgent");
            foreach (var process in agentProcesses)
                process.Kill();
            // A failure to remove the autostart entry is only logged, so the shortcut cleanup
            // below still runs.
            try
            {
                CommonUtils.SystemUtils.AutostartUtil.UnSetAutoStart("DHAgent", false);
            }
            catch (Exception e)
            {
                Cytebex.Utils.Log.Logger.LogException(e);
            }
            string appSymlinkPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
            appSymlinkPath = Path.Combine(appSymlinkPath, "DriverHound");
            // Both the folder and the file are checked before File.Delete, so a missing shortcut
            // is silently skipped.
            if (Directory.Exists(appSymlinkPath))
            {
                appSymlinkPath = Path.Combine(appSymlinkPath, "Upgrade DriverHound.lnk");
                if (File.Exists(appSymlinkPath)) File.Delete(appSymlinkPath);
            }
        }

        #endregion
    }
}
