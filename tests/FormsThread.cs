using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit.Sdk;

[assembly: DriverHound.Tests.FormsThread]

namespace DriverHound.Tests
{
    /// <summary>
    /// Before each test, points Mono's WindowsFormsSynchronizationContext at the test's thread. Mono's
    /// posts every callback (a BackgroundWorker's progress and completion, ...) to one control, made on
    /// the thread that made the process's first control; after a test that ends with an asynchronous
    /// operation still open, xunit goes on with the next tests on another thread, where a form's
    /// background work would never report back.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly)]
    public class FormsThreadAttribute : BeforeAfterTestAttribute
    {
        private static readonly FieldInfo InvokeControl =
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);

        public override void Before(MethodInfo methodUnderTest)
        {
            if (!((Control)InvokeControl.GetValue(null)).InvokeRequired)
                return;
            // A new control installs the context on this thread; the test starts with the one it has.
            SynchronizationContext context = SynchronizationContext.Current;
            var control = new Control();
            control.CreateControl();
            InvokeControl.SetValue(null, control);
            SynchronizationContext.SetSynchronizationContext(context);
        }
    }

    /// <summary>What the tests of the pages and forms do to them.</summary>
    public static class Forms
    {
        /// <summary>The value of a non-public field, declared by the owner's type or a base type.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>
        /// Runs the form's message loop until it closes (at most a minute), so that background work
        /// reports back on this thread.
        /// </summary>
        public static void Run(Form form)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using (var timeout = new System.Windows.Forms.Timer { Interval = 60000 })
            {
                timeout.Tick += (s, e) => form.Close();
                timeout.Start();
                try
                {
                    Application.Run(form);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
            }
        }
    }
}
