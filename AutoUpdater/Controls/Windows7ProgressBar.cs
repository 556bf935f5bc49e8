using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AutoUpdater.Utils;

namespace AutoUpdater.Controls
{
    /// <summary>
    /// The colour of the progress bar (Vista and later): green, red or yellow.
    /// </summary>
    public enum ProgressBarState
    {
        Normal = 1,
        Error = 2,
        Pause = 3
    }

    /// <summary>
    /// A progress bar that shows its State as its colour and, with ShowInTaskbar, its value and
    /// state on the taskbar button of its ContainerControl (Windows 7 and later). Where the
    /// taskbar list cannot be had it stays a plain progress bar.
    /// </summary>
    public class Windows7ProgressBar : ProgressBar
    {
        private const uint PBM_SETSTATE = 0x410;

        private static ITaskbarList3 taskbarList;
        private static bool taskbarListCreated;

        private bool showInTaskbar;
        private ProgressBarState state = ProgressBarState.Normal;

        /// <summary>
        /// The window whose taskbar button shows the progress.
        /// </summary>
        public ContainerControl ContainerControl { get; set; }

        public bool ShowInTaskbar
        {
            get { return showInTaskbar; }
            set
            {
                showInTaskbar = value;
                UpdateTaskbar();
            }
        }

        public new int Value
        {
            get { return base.Value; }
            set
            {
                base.Value = value;
                UpdateTaskbar();
            }
        }

        public ProgressBarState State
        {
            get { return state; }
            set
            {
                state = value;
                WindowsUtil.SendMessage(new HandleRef(this, Handle), PBM_SETSTATE, (IntPtr)(int)value, IntPtr.Zero);
                UpdateTaskbar();
            }
        }

        private void UpdateTaskbar()
        {
            if (!showInTaskbar || ContainerControl == null || TaskbarList == null)
            {
                return;
            }

            IntPtr window = ContainerControl.Handle;
            TaskbarList.SetProgressState(window, state == ProgressBarState.Error ? TBPF_ERROR : state == ProgressBarState.Pause ? TBPF_PAUSED : TBPF_NORMAL);
            TaskbarList.SetProgressValue(window, (ulong)(Value - Minimum), (ulong)(Maximum - Minimum));
        }

        /// <summary>
        /// The shell's taskbar list, made on first use; null before Windows 7 or without COM.
        /// </summary>
        private static ITaskbarList3 TaskbarList
        {
            get
            {
                if (!taskbarListCreated)
                {
                    taskbarListCreated = true;
                    try
                    {
                        taskbarList = (ITaskbarList3)new CTaskbarList();
                        taskbarList.HrInit();
                    }
                    catch (Exception)
                    {
                        taskbarList = null;
                    }
                }
                return taskbarList;
            }
        }

        #region Windows interop

        private const int TBPF_NORMAL = 0x2;
        private const int TBPF_ERROR = 0x4;
        private const int TBPF_PAUSED = 0x8;

        [ComImport, Guid("56FDF344-FD6D-11d0-958A-006097C9A090"), ClassInterface(ClassInterfaceType.None)]
        private class CTaskbarList
        {
        }

        /// <summary>
        /// ITaskbarList3 up to the methods used; the vtable order must be kept.
        /// </summary>
        [ComImport, Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ITaskbarList3
        {
            // ITaskbarList
            [PreserveSig] int HrInit();
            [PreserveSig] int AddTab(IntPtr hwnd);
            [PreserveSig] int DeleteTab(IntPtr hwnd);
            [PreserveSig] int ActivateTab(IntPtr hwnd);
            [PreserveSig] int SetActiveAlt(IntPtr hwnd);

            // ITaskbarList2
            [PreserveSig] int MarkFullscreenWindow(IntPtr hwnd, [MarshalAs(UnmanagedType.Bool)] bool fullscreen);

            // ITaskbarList3
            [PreserveSig] int SetProgressValue(IntPtr hwnd, ulong completed, ulong total);
            [PreserveSig] int SetProgressState(IntPtr hwnd, int flags);
        }

        #endregion
    }
}
