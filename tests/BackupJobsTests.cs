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
using Cytebex.Utils.UILib;
using DriverHoundApp;
using DriverHoundApp.Helpers;
using DriverHoundApp.Navigation;
using Xunit;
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
        private readonly string machine = Environment.GetEnvironmentVariable("DH_MACHINE");
        private readonly Machine copy = new Machine();
        private readonly IUIManager ui;
        private readonly DHForm form;
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public BackupJobsTests()
        {
            Directory.CreateDirectory(folder);
            // A machine of its own, since the jobs change its drivers and disc.
            Environment.SetEnvironmentVariable("DH_MACHINE", copy.Folder);
            Environment.SetEnvironmentVariable("SystemRoot", Path.Combine(copy.Folder, "Windows"));
            // The user's data (backups and their list) inside the test's folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            typeof(UIManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Program.Initialize(new string[0]);
            ui = UIManager.Instance;
            form = new DHForm(new string[0]);
            form.Show();
            var advertisements = (BackgroundWorker)typeof(DHForm).GetField("advertisementsWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            WaitWhile(() => advertisements.IsBusy);
        }

        public void Dispose()
        {
            form.Dispose();
            SynchronizationContext.SetSynchronizationContext(context);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            Environment.SetEnvironmentVariable("DH_MACHINE", machine);
            Environment.SetEnvironmentVariable("SystemRoot", Path.Combine(machine, "Windows"));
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

            // Internal: the unregistered copy is sent to the registration page.
            Menu("restore");
            Choose("rbInternal");
            Assert.Equal("settings_Registration", ui.CurrentContent.Code);
            // Past the check, as the page goes on for a registered copy.
            ui.UIRedirect("restore_InternalBackup");
            Field<DataGridView>(ui.CurrentContent, "grid").Rows[0].Selected = true;
            Click("nextButton");
            Completed("restore_Completed", "restore_Restore");
            Assert.Equal("8.15.10.2000", DisplayDriver().CurrentDriverVersion);

            // A file and a disc, picked on the restore page.
            foreach (string backup in new[] { file, disc })
            {
                Menu("restore");
                Choose(backup == file ? "rbFile" : "rbCD");
                Assert.Equal("settings_Registration", ui.CurrentContent.Code);
                Answer(Field<FileDialog>(ui.ContentControls["restore_SelectRestore"], "openFileDialog"), backup);
                WaitWhile(() => ScreenBlocker.IsBlocked, () => ui.UIRedirect("restore_SelectRestore"));
                Completed("restore_Completed", "restore_Restore");
                Assert.Equal("8.17.12.5000", DisplayDriver().CurrentDriverVersion);
                RemoveDisplayDriver();
            }
        }

        private void BackUp(string type, string file = null)
        {
            Menu("backup");
            Choose(type);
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

        /// <summary>The job's last page, which goes back to the job's first after a while.</summary>
        private void Completed(string code, string next)
        {
            Assert.Equal(code, ui.CurrentContent.Code);
            WaitWhile(() => ui.CurrentContent.Code == code);
            Assert.Equal(next, ui.CurrentContent.Code);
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

        private FileDialog answered;
        private string answer;

        /// <summary>The file the user picks when the page opens this file dialog next.</summary>
        private void Answer(FileDialog dialog, string file)
        {
            answered = dialog;
            answer = file;
            // The folder the dialog opens in (else the last one it showed, which may be gone).
            dialog.InitialDirectory = Path.GetDirectoryName(file);
        }

        /// <summary>
        /// Starts what is given, then runs the window while the condition holds (a minute at
        /// most): the file dialog of Answer gets its file typed in and confirmed, any other
        /// dialog is closed.
        /// </summary>
        private void WaitWhile(Func<bool> condition, Action start = null)
        {
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (answered != null && dialog == Field<Form>(answered, "form", typeof(CommonDialog)))
                    {
                        Field<ComboBox>(answered, "fileNameComboBox", typeof(FileDialog)).Text = answer;
                        // Clicked after this tick, so that a message the dialog shows gets closed.
                        dialog.BeginInvoke(new MethodInvoker(Field<Button>(answered, "openSaveButton", typeof(FileDialog)).PerformClick));
                        answered = null;
                    }
                    else
                        dialog.Close();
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

        private static T Field<T>(object owner, string name, Type type = null)
        {
            return (T)(type ?? owner.GetType()).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
