/*
 * Resolves Windows special folders to file-system paths by passing a CSIDL code to the shell's
 * SHGetSpecialFolderPath. The public constants name those codes and the flag bits that sit above
 * them. The Environment.SpecialFolder overload casts its enum and forwards to the integer
 * overload, which alone holds the native call and the path buffer.
 */
using System;
using System.Security.Permissions;
using System.Management;
using System.Text;
using System.Runtime.InteropServices;

namespace CommonUtils
{
    public class SystemFolders
    {


        // Windows Constants
        public const Int32 CSIDL_DESKTOP = 0;
        /// <summary>
        /// CSIDL_INTERNET, CSIDL_PRINTERS, CSIDL_DRIVES and CSIDL_NETWORK denote virtual shell
        /// folders with no file-system path, so GetSpecialFolder gives no usable path for them.
        /// </summary>
        public const Int32 CSIDL_INTERNET = 1;
        public const Int32 CSIDL_PROGRAMS = 2;
        public const Int32 CSIDL_CONTROLS = 3;
        public const Int32 CSIDL_PRINTERS = 4;
        public const Int32 CSIDL_PERSONAL = 5;
        public const Int32 CSIDL_FAVORITES = 6;
        public const Int32 CSIDL_STARTUP = 7;
        public const Int32 CSIDL_RECENT = 8;
        public const Int32 CSIDL_SENDTO = 9;
        public const Int32 CSIDL_BITBUCKET = 10;
        public const Int32 CSIDL_STARTMENU = 11;
        /// <summary>
        /// Has the same value as CSIDL_PERSONAL, so both constants select the same folder.
        /// </summary>
        public const Int32 CSIDL_MYDOCUMENTS = 5;
        public const Int32 CSIDL_MYMUSIC = 13;
        public const Int32 CSIDL_MYVIDEO = 14;
        public const Int32 CSIDL_DESKTOPDIRECTORY = 16;
        public const Int32 CSIDL_DRIVES = 17;
        public const Int32 CSIDL_NETWORK = 18;
        public const Int32 CSIDL_NETHOOD = 19;
        public const Int32 CSIDL_FONTS = 20;
        public const Int32 CSIDL_TEMPLATES = 21;
        /// <summary>
        /// The CSIDL_COMMON_ codes select the all-users variant of a folder, e.g.
        /// CSIDL_COMMON_DESKTOPDIRECTORY (25) against the current user's CSIDL_DESKTOPDIRECTORY
        /// (16).
        /// </summary>
        public const Int32 CSIDL_COMMON_STARTMENU = 22;
        public const Int32 CSIDL_COMMON_PROGRAMS = 23;
        public const Int32 CSIDL_COMMON_STARTUP = 24;
        public const Int32 CSIDL_COMMON_DESKTOPDIRECTORY = 25;
        public const Int32 CSIDL_APPDATA = 26;
        public const Int32 CSIDL_PRINTHOOD = 27;
        public const Int32 CSIDL_LOCAL_APPDATA = 28;
        public const Int32 CSIDL_ALTSTARTUP = 29;
        public const Int32 CSIDL_COMMON_ALTSTARTUP = 30;
        public const Int32 CSIDL_COMMON_FAVORITES = 31;
        public const Int32 CSIDL_INTERNET_CACHE = 32;
        public const Int32 CSIDL_COOKIES = 33;
        public const Int32 CSIDL_HISTORY = 34;
        public const Int32 CSIDL_COMMON_APPDATA = 35;
        public const Int32 CSIDL_WINDOWS = 36; /* GetWindowsDirectory() */
        public const Int32 CSIDL_SYSTEM = 37; /* GetSystemDirectory() */
        public const Int32 CSIDL_PROGRAM_FILES = 38; /* C:\Program Files */
        public const Int32 CSIDL_MYPICTURES = 39; /* My Pictures, new for Win2K */
        public const Int32 CSIDL_PROFILE = 40; /* USERPROFILE */
        public const Int32 CSIDL_SYSTEMX86 = 41; /* x86 system directory on RISC */
        public const Int32 CSIDL_PROGRAM_FILESX86 = 42;/* x86 C:\Program Files on RISC */
        public const Int32 CSIDL_PROGRAM_FILES_COMMON = 43; /* C:\Program Files\Common */
        public const Int32 CSIDL_PROGRAM_FILES_COMMONX86 = 44; /* x86 Program Files\Common on RISC */
        public const Int32 CSIDL_COMMON_TEMPLATES = 45; /* All Users\Templates */
        public const Int32 CSIDL_COMMON_DOCUMENTS = 46; /* All Users\Documents */
        public const Int32 CSIDL_COMMON_ADMINTOOLS = 47; /* All Users\Start Menu\Programs\Administrative Tools */
        public const Int32 CSIDL_ADMINTOOLS = 48; /* <user name>\Start Menu\Programs\Administrative Tools */
        public const Int32 CSIDL_CONNECTIONS = 49; /* Network and Dial-up Connections */
        public const Int32 CSIDL_COMMON_MUSIC = 53; /* All Users\My Music */
        public const Int32 CSIDL_COMMON_PICTURES = 54; /* All Users\My Pictures */
        public const Int32 CSIDL_COMMON_VIDEO = 55; /* All Users\My Video */
        public const Int32 CSIDL_RESOURCES = 56; /* Resource Direcotry */
        public const Int32 CSIDL_RESOURCES_LOCALIZED = 57; /* Localized Resource Direcotry */
        public const Int32 CSIDL_COMMON_OEM_LINKS = 58; /* Links to All Users OEM specific apps */
        public const Int32 CSIDL_CDBURN_AREA = 59; /* USERPROFILE\Local Settings\Application Data\Microsoft\CD Burning */
        public const Int32 CSIDL_COMPUTERSNEARME = 61;    // Computers Near Me (computered from Workgroup membership)

        // FLAGS
        public const Int32 CSIDL_FLAG_CREATE = 0x8000;
        /// <summary>
        /// Every folder code here fits below 0x100 and every flag is a single higher bit, so a flag
        /// OR-ed into a code never overlaps it: CSIDL_APPDATA | CSIDL_FLAG_CREATE is 26 | 0x8000 =
        /// 0x801A.
        /// </summary>
        public const Int32 CSIDL_FLAG_DONT_VERIFY = 0x4000;
        public const Int32 CSIDL_FLAG_DONT_UNEXPAND = 0x2000;
        public const Int32 CSIDL_FLAG_NO_ALIAS = 0x1000;
        public const Int32 CSIDL_FLAG_PER_USER_INIT = 0x0800;


        /// <summary>
        /// No CharSet is given, so the default ANSI marshaling applies and the path travels through
        /// the system code page. The marshaler passes the StringBuilder as a writable buffer, and
        /// the bool result reports success.
        /// </summary>
        [DllImport("shell32.dll")]
        static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

        /// <summary>
        /// fCreate is passed as false, so a folder that does not yet exist is not created.
        /// </summary>
        public static string GetSpecialFolder(Int32 code)
        {

            // A capacity of 260 characters matches MAX_PATH, the longest path the shell call
            // writes into the buffer.
            var path = new StringBuilder(260);

            SHGetSpecialFolderPath(IntPtr.Zero, path, code, false);

            // Only the characters before the first null that the native call wrote become the
            // result.
            return path.ToString();
        }

        /// <summary>
        /// The Environment.SpecialFolder values are the CSIDL codes.
        /// </summary>
        public static string GetSpecialFolder(Environment.SpecialFolder folder)
        {
            // Casting the enum gives its CSIDL number, e.g.
            // Environment.SpecialFolder.ApplicationData becomes 26.
            return GetSpecialFolder((Int32)folder);
        }
    }


}
