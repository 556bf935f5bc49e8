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
            var advertisements = (BackgroundWorker)typeof(DHForm).GetField("advertisementsWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            WaitWhile(() => advertisements.IsBusy);
        }

        public void Dispose()
        {
            form.Dispose();
            SynchronizationContext.SetSynchronizationContext(context);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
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
            Assert.Equal("backup_Completed", ui.CurrentContent.Code);
            BackupInfo backup = new BackupManager().GetBackups(AppPathes.GetPath(ItemType.BackupsInfoPath)).Single();
            Assert.StartsWith(AppPathes.GetPath(ItemType.BackupsFolderPath), backup.Path);
            Assert.Equal(5, new BackupManager().OpenBackup(backup.Path).Drivers.Count);

            // A file the user names.
            Menu("backup");
            Choose("rbFile");
            string file = Path.Combine(folder, "drivers.dhb");
            Answer(Field<FileDialog>(ui.CurrentContent, "saveBackupDialog"), file);
            Click("nextButton1");
            Assert.Equal("backup_Completed", ui.CurrentContent.Code);
            Assert.Equal(5, new BackupManager().OpenBackup(file).Drivers.Count);

            // A disc: the recorder's disc gets the backup.
            Menu("backup");
            Choose("rbCD");
            Click("nextButton1");
            Assert.Equal("backup_Completed", ui.CurrentContent.Code);
            string disc = Path.Combine(Environment.GetEnvironmentVariable("DH_MACHINE"), "disc", "CdRom0");
            Assert.Equal(5, new BackupManager().OpenBackup(Directory.GetFiles(disc, "*.dhb").Single()).Drivers.Count);
            Assert.Single(new BackupManager().GetBackups(AppPathes.GetPath(ItemType.BackupsInfoPath)));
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
                        Field<Button>(answered, "openSaveButton", typeof(FileDialog)).PerformClick();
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
