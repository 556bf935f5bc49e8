/*
 * Keeps the user's chosen shortcuts as a list of codes and turns those codes into ShortcutItem
 * objects using a fixed table of sixteen code-to-title pairs. The code list passed to the
 * constructor is held and changed in place, so additions and removals are visible to whoever owns
 * it. GetUserShortcuts looks each stored code up in the table.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Cytebex.DriverHound.CommonEntities;

namespace Cytebex.DriverHound.DataAccess
{
    public class ShortcutsManager
    {
        /// <summary>
        /// Keys are the shortcut codes and values the titles shown with them; every code in
        /// UserCodes must be a key here.
        /// </summary>
        public Dictionary<string, string> Items { get; private set; } = new Dictionary<string, string>
        {
            {"driverScan_Scan","Driver Scan"},
            {"driverScan_Results","Scan Results"}, 
            {"driverScan_History","Scan History"}, 
            {"driverScan_Manage","Manage Drivers"}, 
            {"directx_UpdateDirectX","Update DirectX"},
            {"backup_Backup","Backup"},
            {"backup_Export","Export"}, 
            {"backup_CreateIndex","Create Index"},
            {"backup_CreatePackage","Windows Export"},
            {"restore_Restore","Restore"},
            {"restore_OpenIndex","Open Index"},
            {"restore_OpenPackage","Windows Import"}, 
            {"settings_General","General Settings"}, 
            {"settings_Scheduling","Scheduling"},
            {"settings_SystemInfo","System Info"}, 
            {"settings_Feedback","Feedback"}, 
        };

        public StringCollection UserCodes { get; private set; }

        public ShortcutsManager(StringCollection userCodes)
        {

            // Without a saved list, the user starts with only the Driver Scan shortcut; a supplied
            // collection is used as is, not copied.
            UserCodes = userCodes ?? new StringCollection() { "driverScan_Scan" };
        }

        public void AddUserShortcut(ShortcutItem shortcut)
        {
            // The check keeps each code at most once; new codes go to the end.
            if (!UserCodes.Contains(shortcut.Code))
            {
                UserCodes.Add(shortcut.Code);
            }
        }

        public void RemoveUserShortcut(ShortcutItem shortcut)
        {
            if (UserCodes.Contains(shortcut.Code))
            {
                UserCodes.Remove(shortcut.Code);
            }
        }

        public List<ShortcutItem> GetTotalShortcuts()
        {
            var result = new List<ShortcutItem>();
            foreach (var pair in Items)
            {
                result.Add(new ShortcutItem(pair.Value, pair.Key));
            }

            return result;
        }

        public List<ShortcutItem> GetUserShortcuts()
        {
            var result = new List<ShortcutItem>();
            foreach (string code in UserCodes)
            {
                // An unknown code throws KeyNotFoundException, so a saved list holding codes that
                // are not in the table fails here.
                result.Add(new ShortcutItem(Items[code], code));
            }

            return result;
        }
    }
}
