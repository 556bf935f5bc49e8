/*
 * Exercises two settings pages directly with no main window. The scheduling page saves a daily
 * task that starts the program in scheduled scan mode, reads it back on a new page and removes it;
 * the DirectX page shows both versions and opens only a web download address. Private fields and
 * event handlers are reached by reflection through Field and Call.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommonUtils.SchedTasks;
using Cytebex.Common.Scheduler.UI;
using Cytebex.DriverHound.DataHolder;
using DriverHoundApp;
using DriverHoundApp.Content.DX;
using DriverHoundApp.Content.Settings;
using Xunit;
using static DriverHound.Tests.Forms;

namespace DriverHound.Tests
{
    public class PagesTests
    {
        [Fact]
        public void TheSchedulingPageKeepsATaskThatStartsTheProgramForAScheduledScanAndRemovesIt()
        {
            // This page is never shown; its save handler is called directly, so only the saving
            // path runs here.
            using (var page = new Scheduling())
            {
                var scheduler = Field<WndScheduler>(page, "wndScheduler1");
                Field<CheckBox>(scheduler, "chkEnabled").Checked = true;
                // The combo box index is set from the enum value, so this holds only while the
                // list's items follow ScheduleFrequency's order.
                Field<ComboBox>(scheduler, "cbFrequency").SelectedIndex = (int)ScheduleFrequency.Daily;
                Call(page, "btnSave_Click");

                ScheduledTask task = ScheduledTask.Find("DriverHound");
                Assert.Equal(Application.ExecutablePath, task.Command);
                Assert.Equal(ScheduleFrequency.Daily, task.Frequency);
                try
                {
                    // Starting the program with the task's own arguments must switch on scheduled
                    // scan mode.
                    Program.Initialize(new[] { task.Arguments });
                    Assert.True(DataHolder.ScheduledScanMode);
                }
                finally
                {
                    // Scheduled scan mode is shared static state, so it is reset even when the
                    // assertion fails, keeping it out of later tests.
                    DataHolder.ScheduledScanMode = false;
                }

                // The page shown again reads the schedule back.
                using (var form = new Form())
                {
                    // The second page is hosted in a shown form so that whatever it does when it
                    // loads has run before its fields are read; disposing the form disposes it
                    // too.
                    var again = new Scheduling();
                    form.Controls.Add(again);
                    form.Show();
                    var shown = Field<WndScheduler>(again, "wndScheduler1");
                    Assert.True(Field<CheckBox>(shown, "chkEnabled").Checked);
                    Assert.Equal((int)ScheduleFrequency.Daily, Field<ComboBox>(shown, "cbFrequency").SelectedIndex);
                }

                // Saving with the schedule switched off must delete the task, which Find then
                // reports as null.
                Field<CheckBox>(scheduler, "chkEnabled").Checked = false;
                Call(page, "btnSave_Click");
                Assert.Null(ScheduledTask.Find("DriverHound"));
            }
        }

        [Fact]
        public void TheDirectXPageShowsTheInstalledAndTheServedVersionAndOffersTheNewerOne()
        {
            string installed = null, latest = null;
            bool offered = false;
            var page = new DXInfo();
            using (var form = new Form())
            {
                form.Controls.Add(page);
                var refresh = Field<Control>(page, "btnRefresh");
                // Refresh appears once both versions are known, just before the comparison.
                refresh.VisibleChanged += (s, e) =>
                {
                    if (!refresh.Visible) return;
                    // BeginInvoke posts the reads behind the handler that showed the button, so
                    // the labels and the link are read after the comparison has updated them; the
                    // form is then closed.
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        installed = Field<Control>(page, "lblCurrentVer").Text;
                        latest = Field<Control>(page, "lblLatestVer").Text;
                        offered = Field<LinkLabel>(page, "lnkDownload").Visible;
                        form.Close();
                    }));
                };
                Run(form);
            }
            Assert.Equal("DirectX 9.0 (4.9.0.904)", installed);
            Assert.Equal("DirectX End-User Runtime (June 2010) (9.29.1974.0)", latest);
            Assert.True(offered);

            // The feed's download address opens in the browser; one that is no web address does not.
            string log = Path.Combine(Environment.GetEnvironmentVariable("DH_MACHINE"), "tools.log");
            // The page's private download address and link handler are reached by reflection, so
            // the handler can be called with addresses of the test's choosing.
            FieldInfo url = typeof(DXInfo).GetField("_latestVersionUrl", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo open = typeof(DXInfo).GetMethod("lnkDownload_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
            string served = (string)url.GetValue(page);
            // The file address goes first and the served one last, which also leaves the field
            // holding the served address; waiting for the served address in the log gives the
            // earlier attempt time to appear there too.
            foreach (string address in new[] { "file:///etc/passwd", served })
            {
                url.SetValue(page, address);
                // The handler's sender is the page and the event arguments carry no link, so it
                // can only use the address in the field.
                open.Invoke(page, new object[] { page, new LinkLabelLinkClickedEventArgs(null) });
            }
            // The address is opened asynchronously, so the log is polled for up to 10 seconds
            // before the assertions.
            SpinWait.SpinUntil(() => File.Exists(log) && File.ReadAllText(log).Contains(served), 10000);
            Assert.Contains("FileProtocolHandler " + served, File.ReadAllText(log));
            Assert.DoesNotContain("/etc/passwd", File.ReadAllText(log));
        }

        /// <summary>
        /// Calls a private event handler by name with the owner itself as sender and empty event
        /// arguments; it throws if no such instance method exists.
        /// </summary>
        private static void Call(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }
    }
}
