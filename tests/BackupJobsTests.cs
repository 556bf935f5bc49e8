using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.Configuration;
using Cytebex.DriverHound.DataHolder;
using Cytebex.DriverHound.DataHolder.DataAccess;
using Cytebex.DriverHound.DriverManagement;
using Cytebex.DriverHound.DriverStore;
using Cytebex.DriverHound.Index;
using Cytebex.DriverHound.UI.Drivers;
using Cytebex.DriverHound.UI.Scan;
using Cytebex.Utils.UILib;
using DriverHoundApp;
using DriverHoundApp.Helpers;
using DriverHoundApp.Navigation;
using Xunit;
using static DriverHound.Tests.Forms;
using Timer = System.Windows.Forms.Timer;

namespace DriverHound.Tests
{
    /// <summary>
    /// The backup, restore, export, index and Windows package jobs, through their pages in the
    /// main window as its menus and buttons join them.
    /// </summary>
    public class BackupJobsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dh-backup-" + Guid.NewGuid().ToString("N"));
        private readonly string userData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        // A machine of its own, since the jobs change its drivers and disc.
        private readonly Machine copy = new Machine().Use();
        private readonly IUIManager ui;
        private readonly DHForm form;
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public BackupJobsTests()
        {
            Directory.CreateDirectory(folder);
            // The user's data (backups and their list) inside the test's folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            typeof(UIManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Program.Initialize(new string[0]);
            ui = UIManager.Instance;
            form = new DHForm(new string[0]);
            form.Show();
            var advertisements = Field<BackgroundWorker>(form, "advertisementsWorker");
            WaitWhile(() => advertisements.IsBusy);
        }

        public void Dispose()
        {
            form.Dispose();
            SynchronizationContext.SetSynchronizationContext(context);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            copy.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void BackupPutsTheCheckedDriversInTheBackupFolderInAFileAndOnADisc()
        {
            // Internal: the backup folder, listed for the restore page.
            Menu("backup");
            Assert.Equal("backup_Backup", ui.CurrentContent.Code);
            Choose("rbInternal");
            Assert.Equal("backup_SelectDrivers", ui.CurrentContent.Code);
            Click("nextButton1");
            Completed("backup_Completed", "backup_Backup");
            BackupInfo backup = new BackupManager().GetBackups(AppPathes.GetPath(ItemType.BackupsInfoPath)).Single();
            Assert.StartsWith(AppPathes.GetPath(ItemType.BackupsFolderPath), backup.Path);
            Assert.Equal(5, new BackupManager().OpenBackup(backup.Path).Drivers.Count);

            // A file the user names.
            Menu("backup");
            Choose("rbFile");
            string file = Path.Combine(folder, "drivers.dhb");
            Answer(Field<FileDialog>(ui.CurrentContent, "saveBackupDialog"), file);
            Click("nextButton1");
            Completed("backup_Completed", "backup_Backup");
            Assert.Equal(5, new BackupManager().OpenBackup(file).Drivers.Count);

            // A disc: the recorder's disc gets the backup.
            Menu("backup");
            Choose("rbCD");
            Click("nextButton1");
            Completed("backup_Completed", "backup_Backup");
            string disc = Path.Combine(Environment.GetEnvironmentVariable("DH_MACHINE"), "disc", "CdRom0");
            Assert.Equal(5, new BackupManager().OpenBackup(Directory.GetFiles(disc, "*.dhb").Single()).Drivers.Count);
            Assert.Single(new BackupManager().GetBackups(AppPathes.GetPath(ItemType.BackupsInfoPath)));

            // A driver whose INF file is gone makes the backup fail: the page says so and stays.
            Menu("backup");
            Choose("rbFile");
            string failed = Path.Combine(folder, "failed.dhb");
            Answer(Field<FileDialog>(ui.CurrentContent, "saveBackupDialog"), failed);
            File.Delete(Path.Combine(copy.Folder, "Windows", "inf", "oem5.inf"));
            Click("nextButton1");
            Assert.Equal("backup_SelectDrivers", ui.CurrentContent.Code);
            Assert.False(File.Exists(failed));
        }

        [Fact]
        public void RestoreWaitsForTheRegistrationThenBringsBackTheDriverOfTheBackupFolderAFileOrADisc()
        {
            // The file and the disc get a newer display driver, the backup folder the older one.
            bool reboot;
            int status;
            Assert.True(DriverInstaller.InstallDriver("17", Path.Combine(Machine.Root, "stubs", "server", "catalog", "contoso_display_8.17.12.5000", "cdxdisp.inf"),
                out reboot, "Contoso Display Adapter", out status, @"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4"));
            string file = Path.Combine(folder, "drivers.dhb");
            BackUp("rbFile", file);
            BackUp("rbCD");
            string disc = Directory.GetFiles(Path.Combine(copy.Folder, "disc", "CdRom0"), "*.dhb").Single();
            RemoveDisplayDriver();
            BackUp("rbInternal");
            RemoveDisplayDriver();
            Assert.Null(DisplayDriver().CurrentDriverVersion);
            // Two more internal backups, of 4 drivers and of 3, neither with a display driver.
            BackUp("rbInternal");
            BackUp("rbInternal", drivers: 3);

            // Internal: the unregistered copy is sent to the registration page.
            Menu("restore");
            Choose("rbInternal");
            Assert.Equal("settings_Registration", ui.CurrentContent.Code);
            // Past the check, as the page goes on for a registered copy.
            ui.UIRedirect("restore_InternalBackup");
            // The list sorted by its Drivers column (3, 4, 5), as a click on the header sorts it:
            // delete on the first row removes the 3-driver backup, Next on the last row restores
            // the 5-driver one.
            var grid = Field<DataGridView>(ui.CurrentContent, "grid");
            List<BackupInfo> backups = new BackupManager().GetBackups(AppPathes.GetPath(ItemType.BackupsInfoPath));
            grid.Sort(grid.Columns["Drivers"], ListSortDirection.Ascending);
            WaitWhile(() => false, () => typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(3, 0) }), DialogResult.Yes);
            Assert.Equal(new[] { 5, 4 }, backups.Where(b => File.Exists(b.Path)).Select(b => b.Drivers.Count));
            grid.Sort(grid.Columns["Drivers"], ListSortDirection.Ascending);
            grid.Rows[1].Selected = true;
            Click("nextButton");
            Completed("restore_Completed", "restore_Restore");
            Assert.Equal("8.15.10.2000", DisplayDriver().CurrentDriverVersion);

            // A file and a disc, picked on the restore page.
            foreach (string backup in new[] { file, disc })
            {
                Menu("restore");
                Choose(backup == file ? "rbFile" : "rbCD");
                Assert.Equal("settings_Registration", ui.CurrentContent.Code);
                if (backup == file)
                {
                    // The file choice cancelled goes back to the restore choice, and a restore
                    // starts again on the next visit.
                    WaitWhile(() => ScreenBlocker.IsBlocked, () => ui.UIRedirect("restore_SelectRestore"));
                    Assert.Equal("restore_Restore", ui.CurrentContent.Code);
                }
                Answer(Field<FileDialog>(ui.ContentControls["restore_SelectRestore"], "openFileDialog"), backup);
                WaitWhile(() => ScreenBlocker.IsBlocked, () => ui.UIRedirect("restore_SelectRestore"));
                Completed("restore_Completed", "restore_Restore");
                Assert.Equal("8.17.12.5000", DisplayDriver().CurrentDriverVersion);
                RemoveDisplayDriver();
            }
        }

        [Fact]
        public void ExportCopiesEachCheckedDriverIntoAFolderNamedAfterItsDevice()
        {
            Menu("backup");
            Click(Left("backup_Export"));
            Assert.Equal("backup_WelcomeExport", ui.CurrentContent.Code);
            Click("nextButton");
            Assert.Equal("backup_Export", ui.CurrentContent.Code);
            Click("nextButton1");
            string export = Path.Combine(folder, "export");
            Answer(Field<FolderBrowserDialog>(ui.CurrentContent, "folderBrowserDialog"), export);
            Click("btnSelectFolder");
            Click("nextButton1");
            Completed("backup_ExportCompleted", "backup_WelcomeExport");

            Assert.Equal(new[] { "Contoso Display Adapter", "Fabrikam Gigabit Ethernet Controller", "HID-compliant mouse", "Northwind High Definition Audio", "Woodgrove USB 3.0 eXtensible Host Controller" },
                Directory.GetDirectories(export).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "cdisp.cat", "cdisp.sys", "cdispum.dll", "oem3.inf" },
                Directory.GetFiles(Path.Combine(export, "Contoso Display Adapter")).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void CreateIndexSavesTheCheckedDevicesInAnIndexFile()
        {
            Menu("backup");
            Click(Left("backup_CreateIndex"));
            Assert.Equal("backup_WelcomeIndex", ui.CurrentContent.Code);
            Click("nextButton");
            Assert.Equal("backup_CreateIndex", ui.CurrentContent.Code);
            Click("nextButton1");
            string index = Path.Combine(folder, "pc.dhi");
            Answer(Field<FileDialog>(ui.CurrentContent, "saveIndexDialog"), index);
            Click("customButton1");
            Click("nextButton1");
            Completed("backup_CreateIndexCompleted", "backup_WelcomeIndex");

            Assert.Equal(5, new IndexManager().Import(index).Devices.Length);

            // An index that cannot be written (a folder of that name) is told, and the page stays.
            Click("nextButton");
            Click("nextButton1");
            Field<TextBox>(ui.CurrentContent, "textBox1").Text = folder;
            Click("nextButton1");
            WaitWhile(() => Field<BackgroundWorker>(ui.CurrentContent, "exportWorker").IsBusy);
            Assert.Equal("backup_IndexFolder", ui.CurrentContent.Code);
        }

        [Fact]
        public void OpenIndexWaitsForTheRegistrationThenDownloadsTheNewerDriversOfItsDevicesIntoABackup()
        {
            // The index of an offline PC: this one, with its older drivers.
            string index = Path.Combine(folder, "pc.dhi");
            new IndexManager().Export(DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories(), false, ScanType.Index, false)
                .SearchResults.Values.SelectMany(d => d).ToList(), index);
            Menu("restore");
            Click(Left("restore_OpenIndex"));
            Answer(Field<FileDialog>(ui.CurrentContent, "dlgOpenIndexFile"), index);
            Click("btnSelectFolder");
            Click("nextButton1");
            Assert.Equal("settings_Registration", ui.CurrentContent.Code);

            // Past the check, as the page goes on for a registered copy.
            WaitWhile(() => ScreenBlocker.IsBlocked, () => ui.UIRedirect("restore_OpenIndexOpen"));
            string backup = Path.Combine(folder, "for the offline pc.dhb");
            Answer(Field<FileDialog>(ui.CurrentContent, "dlgSaveFile"), backup);
            Click("nextButton1");
            Completed("restore_OpenIndexCompleted", "restore_OpenIndex");

            BackupInfo opened = new BackupManager().OpenBackup(backup);
            Assert.Equal(new[] { "Contoso Display Adapter 8.17.12.5000", "Fabrikam Gigabit Ethernet Controller 1.4.3.2", "Woodgrove USB 3.0 eXtensible Host Controller 1.16.61.1" },
                opened.Drivers.Select(d => d.DeviceName + " " + d.CurrentDriverVersion).OrderBy(n => n));
            Assert.All(opened.Drivers, d => Assert.True(File.Exists(Path.Combine(opened.Path, d.InfFilePath.Replace('\\', '/').TrimStart('/')))));
        }

        [Fact]
        public void WindowsExportWaitsForTheRegistrationThenPacksTheDriversOfTheChosenWindowsVersion()
        {
            Menu("backup");
            Click(Left("backup_CreatePackage"));
            // Windows 7, 32 bit.
            Field<ComboBox>(ui.CurrentContent, "cmbWindows").SelectedIndex = 3;
            Field<ComboBox>(ui.CurrentContent, "cmbArch").SelectedIndex = 1;
            Click("nextButton1");
            Assert.Equal("backup_WinExportSelectDrivers", ui.CurrentContent.Code);
            Click("nextButton1");
            Assert.Equal("backup_WinExportSelectFile", ui.CurrentContent.Code);
            string package = Path.Combine(folder, "windows 7.dhu");
            Answer(Field<FileDialog>(ui.CurrentContent, "saveFileDialog"), package);
            Click("btnSelectFolder");
            Click("nextButton");
            Assert.Equal("settings_Registration", ui.CurrentContent.Code);

            // Past the check, as the page goes on for a registered copy. A package that cannot be
            // written (a folder of that name) is told, and the page stays.
            Assert.Equal(package, DataHolder.WindowsExportFileName);
            DataHolder.WindowsExportFileName = folder;
            bool packed = false;
            Field<BackgroundWorker>(ui.ContentControls["backup_WinExportDownloadDrivers"], "backgroundWorker").RunWorkerCompleted += (s, e) => packed = true;
            WaitWhile(() => !packed, () => ui.UIRedirect("backup_WinExportDownloadDrivers"));
            Assert.True(packed);
            Assert.Equal("backup_WinExportDownloadDrivers", ui.CurrentContent.Code);
            DataHolder.WindowsExportFileName = package;
            ui.UIRedirect("backup_WinExportDownloadDrivers");
            Completed("backup_WinExportCompleted", "backup_WinExportSelectDrivers");
            WaitWhile(() => ScreenBlocker.IsBlocked);

            // The 32 bit network driver, and no USB driver, which the catalog has for 64 bit only.
            BackupInfo opened = new BackupManager().OpenBackup(package);
            Assert.Equal(new[] { "Contoso Display Adapter 8.17.12.5000", "Fabrikam Gigabit Ethernet Controller 1.5.0.1", "Northwind High Definition Audio 6.0.1.8000" },
                opened.Drivers.Select(d => d.DeviceName + " " + d.CurrentDriverVersion).OrderBy(n => n));
            Assert.All(opened.Drivers, d => Assert.True(File.Exists(Path.Combine(opened.Path, d.InfFilePath.Replace('\\', '/').TrimStart('/')))));
        }

        [Fact]
        public void WindowsImportWaitsForTheRegistrationThenInstallsThePackagesDrivers()
        {
            // A package with the newer display driver, as the Windows export packs one.
            string drivers = Path.Combine(folder, "package");
            string display = Directory.CreateDirectory(Path.Combine(drivers, "Contoso Display Adapter")).FullName;
            foreach (string file in Directory.GetFiles(Path.Combine(Machine.Root, "stubs", "server", "catalog", "contoso_display_8.17.12.5000")))
                File.Copy(file, Path.Combine(display, Path.GetFileName(file)));
            string package = Path.Combine(folder, "windows 7.dhu");
            new BackupManager().CreateIndexBackup(new List<Driver> { new Driver
            {
                DeviceId = @"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4&REV_02\4&1A2B3C4D&0&0010", DeviceName = "Contoso Display Adapter", Id = "Contoso Display Adapter",
                InfFilePath = @"\Contoso Display Adapter\cdxdisp.inf", CurrentDriverVersion = "8.17.12.5000", CurrentDriverDate = new DateTime(2021, 6, 15),
                HardwareIds = new[] { new HardwareId { Value = @"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4" } }, Files = new string[0]
            } }, package, drivers);

            Menu("restore");
            Click(Left("restore_OpenPackage"));
            Answer(Field<FileDialog>(ui.CurrentContent, "openFileDialog"), package);
            Click("btnSelectFolder");
            Click("nextButton1");
            Assert.Equal("settings_Registration", ui.CurrentContent.Code);

            // Past the check, as the page goes on for a registered copy.
            var restore = Field<RestoreControl>(ui.ContentControls["restore_OpenPackage"], "restoreControl");
            restore.BackupFileName = package;
            restore.StartRestore(InstallationType.Package);
            Completed("restore_ImportCompleted", "restore_OpenPackage");
            Assert.Equal("8.17.12.5000", DisplayDriver().CurrentDriverVersion);
        }

        private void BackUp(string type, string file = null, int drivers = int.MaxValue)
        {
            Menu("backup");
            Choose(type);
            foreach (ScanDriverItem item in Field<ScanDriversControl>(ui.CurrentContent, "scanDriversControl").CheckedDrivers.Where(d => !string.IsNullOrEmpty(d.DriverInstance?.InfFilePath)).Skip(drivers))
                item.Checked = false;
            if (file != null)
                Answer(Field<FileDialog>(ui.CurrentContent, "saveBackupDialog"), file);
            Click("nextButton1");
            Completed("backup_Completed", "backup_Backup");
        }

        private static Driver DisplayDriver()
        {
            return DeviceScanner.Instance.ScanDevices(CategoryManager.GetCategories(), false, ScanType.Scan, false)
                .SearchResults.Values.SelectMany(d => d).SingleOrDefault(d => d.Name == "Contoso Display Adapter")?.CurrentDriver ?? new Driver();
        }

        private static void RemoveDisplayDriver()
        {
            new DriverRemover().Remove(DisplayDriver().InfFilePath, @"PCI\VEN_1AB4&DEV_0A10&SUBSYS_00011AB4&REV_02");
        }

        /// <summary>Waits for the job's last page, which goes back to the job's first after a while.</summary>
        private void Completed(string code, string next)
        {
            WaitWhile(() => ui.CurrentContent.Code != code);
            Assert.Equal(code, ui.CurrentContent.Code);
            WaitWhile(() => ui.CurrentContent.Code == code);
            Assert.Equal(next, ui.CurrentContent.Code);
        }

        private Control Left(string item)
        {
            var left = (LeftMenu)ui.Selectors["LeftMenu"];
            return left.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<LeftMenuButton>()).Single(b => (string)b.Tag == item);
        }

        /// <summary>Clicks the top menu's item, as the user would.</summary>
        private void Menu(string item)
        {
            var top = (TopMenu)ui.Selectors["TopMenu"];
            Click(top.Controls.Cast<Control>().Single(c => (string)c.Tag == item));
        }

        /// <summary>Ticks a radio button of the current page and presses its Next.</summary>
        private void Choose(string radio)
        {
            Field<RadioButton>(ui.CurrentContent, radio).Checked = true;
            Click("nextButton1");
        }

        private void Click(string control)
        {
            Click(Field<Control>(ui.CurrentContent, control));
        }

        /// <summary>
        /// Clicks, then runs the window while the page works (blocked screen, or the same page
        /// with a worker or a download running), a minute at most.
        /// </summary>
        private void Click(Control control)
        {
            WaitWhile(() => ScreenBlocker.IsBlocked,
                () => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty }));
        }

        private CommonDialog answered;
        private string answer;

        /// <summary>The file or folder the user picks when the page opens this dialog next.</summary>
        private void Answer(CommonDialog dialog, string path)
        {
            answered = dialog;
            answer = path;
            // The folder a file dialog opens in (else the last one it showed, which may be gone).
            if (dialog is FileDialog)
                ((FileDialog)dialog).InitialDirectory = Path.GetDirectoryName(path);
        }

        /// <summary>
        /// Starts what is given, then runs the window while the condition holds (a minute at
        /// most): the dialog of Answer gets its file or folder and is confirmed, any other dialog
        /// gets the answer given.
        /// </summary>
        private void WaitWhile(Func<bool> condition, Action start = null, DialogResult reply = DialogResult.Cancel)
        {
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (answered != null && dialog == Field<Form>(answered, "form"))
                    {
                        Button ok;
                        if (answered is FileDialog)
                        {
                            Field<ComboBox>(answered, "fileNameComboBox").Text = answer;
                            ok = Field<Button>(answered, "openSaveButton");
                        }
                        else
                        {
                            typeof(FolderBrowserDialog).GetField("selectedPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(answered, answer);
                            ok = Field<Button>(answered, "okButton");
                        }
                        // Clicked after this tick, so that a message the dialog shows gets closed.
                        dialog.BeginInvoke(new MethodInvoker(ok.PerformClick));
                        answered = null;
                    }
                    else
                        dialog.DialogResult = reply;
                }
            };
            closer.Start();
            if (start != null)
                start();
            Stopwatch watch = Stopwatch.StartNew();
            while (condition() && watch.ElapsedMilliseconds < 60000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            closer.Stop();
        }
    }
}
