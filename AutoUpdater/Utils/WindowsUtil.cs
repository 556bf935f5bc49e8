using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AutoUpdater.Utils
{
    public static class WindowsUtil
    {
        /// <summary>
        /// Button message that shows or hides the UAC shield.
        /// </summary>
        private const uint BCM_SETSHIELD = 0x160C;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("shell32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsUserAnAdmin();

        /// <summary>
        /// Windows Vista (NT 6.0) or later.
        /// </summary>
        public static bool AtLeastVista()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }

        /// <summary>
        /// Shows or hides the UAC shield on a button; the button needs FlatStyle.System.
        /// </summary>
        public static void SetButtonShield(Button button, bool showShield)
        {
            SendMessage(new HandleRef(button, button.Handle), BCM_SETSHIELD, IntPtr.Zero, showShield ? new IntPtr(1) : IntPtr.Zero);
        }
    }
}
