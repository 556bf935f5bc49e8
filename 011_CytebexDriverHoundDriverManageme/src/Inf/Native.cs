namespace Cytebex.DriverHound.DriverManagement.Inf
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    public static class Native
    {
        public const int INF_STYLE_OLDNT = 0x00000001;
        public const int INF_STYLE_WIN4 = 0x00000002;

        /// <summary>
        /// Imports without a CharSet resolve to the ANSI "A" entry points and marshal strings as
        /// ANSI. SetupOpenInfFile is the exception: it binds explicitly to the Unicode "W" export.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupGetLineText(
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context,
            IntPtr InfHandle,
            string Section,
            string Key,
            StringBuilder ReturnBuffer,
            int ReturnBufferSize,
            out uint RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupGetFieldCount([MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context);

        /// <summary>
        /// Field index 0 is the line's key and 1 its first value. RequiredSize includes the
        /// terminating null, so it can size a second call.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupGetStringField(
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context,
            int fieldIndex,
            StringBuilder ReturnBuffer,
            int ReturnBufferSize,
            out uint RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupGetMultiSzField(
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context,
            int fieldIndex,
            byte[] ReturnBuffer,
            int ReturnBufferSize,
            out uint RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupGetIntField(
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context,
            int fieldIndex,
            out int IntegerValue);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupGetBinaryField(
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context,
            int fieldIndex,
            byte[] ReturnBuffer,
            int ReturnBufferSize,
            out uint RequiredSize);

        /// <summary>
        /// Returns INVALID_HANDLE, not IntPtr.Zero, when the file cannot be opened. The handle must
        /// be released with SetupCloseInfFile.
        /// </summary>
        [DllImport("setupapi.dll", EntryPoint = "SetupOpenInfFileW", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr SetupOpenInfFile(
            [MarshalAs(UnmanagedType.LPTStr)] string FileName,
            [MarshalAs(UnmanagedType.LPTStr)] string InfClass,
            int InfStyle,
            out uint ErrorLine);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern void SetupCloseInfFile(IntPtr InfHandle);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupInstallFromInfSection(
            IntPtr Owner,
            IntPtr InfHandle,
            string SectionName,
            uint Flags,
            IntPtr RelativeKeyRoot,
            IntPtr SourceRootPath,
            uint CopyFlags,
            IntPtr MsgHandler,
            IntPtr Context,
            IntPtr DeviceInfoSet,
            IntPtr DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupFindFirstLine(
            IntPtr InfHandle,
            string Section,
            string Key,
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupFindNextLine(
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT contextIn,
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT contextOut);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupFindNextMatchLine(
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT contextIn,
            string key,
            [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT contextOut);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int SetupEnumInfSections(
            IntPtr infHandle,
            uint index,
            StringBuilder ReturnBuffer,
            int ReturnBufferSize,
            out uint RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern int pSetupInfCacheBuild(int undocumented);

        public static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);

        /// <summary>
        /// Must keep the native field order and sizes. It is only filled and passed by ref by
        /// SetupAPI, never read here.
        /// </summary>
        public struct INFCONTEXT
        {
            private IntPtr Inf;
            private IntPtr CurrentInf;
            private uint Section;
            private uint Line;
        }
    }
}
