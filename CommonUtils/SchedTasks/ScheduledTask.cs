/*
 * Models one Task Scheduler task that has a single program action and a calendar trigger running
 * daily, weekly on one day, or monthly on one day of every month. Save turns the properties into
 * task XML with ToXml and hands it to schtasks through a temporary file. Find asks schtasks for a
 * task's XML and reads the same elements back, so a saved task round-trips. Every schtasks call
 * goes through RunTool, whose exit code alone decides success.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace CommonUtils.SchedTasks
{
    public enum ScheduleFrequency
    {
        Daily,
        Weekly,
        Monthly
    }

    /// <summary>
    /// A Windows Task Scheduler task that starts a program on a calendar schedule. It is created,
    /// read and deleted through Windows' schtasks tool, as the scheduler's task XML.
    /// </summary>
    public class ScheduledTask
    {
        /// <summary>
        /// Elements made by Add are placed in this namespace, and Find's "t" prefix maps to it, so
        /// queries match the default namespace of scheduler task XML.
        /// </summary>
        const string TaskNamespace = "http://schemas.microsoft.com/windows/2004/02/mit/task";
        /// <summary>
        /// The pattern renders exactly 19 characters with no zone offset, so Start is written and
        /// read as local time. Find relies on that length.
        /// </summary>
        const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss";

        public string Name { get; set; }
        public string Command { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }

        public ScheduleFrequency Frequency { get; set; }

        /// <summary>
        /// The first run; its time of day is the time of every run.
        /// </summary>
        public DateTime Start { get; set; }

        /// <summary>
        /// Used by weekly tasks.
        /// </summary>
        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// Used by monthly tasks, 1 to 31.
        /// </summary>
        public int DayOfMonth { get; set; }

        public ScheduledTask()
        {
            // Find keeps these defaults when a queried task has no calendar trigger: today at noon
            // and day 1. DayOfWeek stays Sunday, its zero value.
            Start = DateTime.Today.AddHours(12);
            DayOfMonth = 1;
        }

        /// <summary>
        /// Returns null when the scheduler has no task of that name.
        /// </summary>
        public static ScheduledTask Find(string name)
        {
            string output;
            // Any nonzero exit code gives null, not only an unknown name.
            if (RunTool(string.Format("/Query /TN \"{0}\" /XML", name), out output) != 0)
            {
                return null;
            }

            var document = new XmlDocument();
            document.LoadXml(output);
            var ns = new XmlNamespaceManager(document.NameTable);
            ns.AddNamespace("t", TaskNamespace);

            var task = new ScheduledTask { Name = name };
            XmlNode exec = document.SelectSingleNode("/t:Task/t:Actions/t:Exec", ns);
            if (exec != null)
            {
                task.Command = Text(exec, "t:Command", ns);
                task.Arguments = Text(exec, "t:Arguments", ns);
                task.WorkingDirectory = Text(exec, "t:WorkingDirectory", ns);
            }

            XmlNode trigger = document.SelectSingleNode("/t:Task/t:Triggers/t:CalendarTrigger", ns);
            // Without a calendar trigger, the schedule keeps the constructor defaults.
            if (trigger == null)
            {
                return task;
            }
            string start = Text(trigger, "t:StartBoundary", ns);
            if (!string.IsNullOrEmpty(start))
            {
                // A boundary may carry a zone suffix; only the local date and time are kept.
                task.Start = DateTime.ParseExact(start.Substring(0, Math.Min(start.Length, 19)), DateFormat, CultureInfo.InvariantCulture);
            }

            // ToXml names the weekday element with DayOfWeek.ToString, so its local name, such as
            // Monday, parses straight back. When several days are listed only the first is kept,
            // and weekly wins over monthly.
            XmlNode day = trigger.SelectSingleNode("t:ScheduleByWeek/t:DaysOfWeek/*", ns);
            XmlNode dayOfMonth = trigger.SelectSingleNode("t:ScheduleByMonth/t:DaysOfMonth/t:Day", ns);
            if (day != null)
            {
                task.Frequency = ScheduleFrequency.Weekly;
                task.DayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), day.LocalName);
            }
            else if (dayOfMonth != null)
            {
                task.Frequency = ScheduleFrequency.Monthly;
                // Only the first listed day of the month is read.
                task.DayOfMonth = int.Parse(dayOfMonth.InnerText, CultureInfo.InvariantCulture);
            }
            else
            {
                // Any other schedule, such as a ScheduleByDay with a longer interval, reads as
                // daily.
                task.Frequency = ScheduleFrequency.Daily;
            }
            return task;
        }

        /// <summary>
        /// Creates the task, or replaces the one of the same name.
        /// </summary>
        public void Save()
        {
            // Each save gets a random name in the temp folder, so concurrent saves do not share a
            // file. The finally below removes it even when writing or schtasks fails.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            try
            {
                // schtasks reads task XML in UTF-16.
                File.WriteAllText(file, ToXml(), Encoding.Unicode);
                string output;
                if (RunTool(string.Format("/Create /TN \"{0}\" /XML \"{1}\" /F", Name, file), out output) != 0)
                {
                    throw new InvalidOperationException("Cannot create the scheduled task " + Name + ": " + output);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Returns false when there was no such task.
        /// </summary>
        public static bool Delete(string name)
        {
            string output;
            return RunTool(string.Format("/Delete /TN \"{0}\" /F", name), out output) == 0;
        }

        private string ToXml()
        {
            var document = new XmlDocument();
            // The declaration names UTF-16 to match the Encoding.Unicode file Save writes.
            // StringWriter's encoding is also UTF-16, so the saved declaration agrees.
            document.AppendChild(document.CreateXmlDeclaration("1.0", "UTF-16", null));
            XmlElement root = Add(document, "Task", null);
            root.SetAttribute("version", "1.2");

            XmlElement trigger = Add(Add(root, "Triggers", null), "CalendarTrigger", null);
            Add(trigger, "StartBoundary", Start.ToString(DateFormat, CultureInfo.InvariantCulture));
            Add(trigger, "Enabled", "true");
            switch (Frequency)
            {
                case ScheduleFrequency.Daily:
                    Add(Add(trigger, "ScheduleByDay", null), "DaysInterval", "1");
                    break;
                case ScheduleFrequency.Weekly:
                    XmlElement week = Add(trigger, "ScheduleByWeek", null);
                    // The weekday name becomes the element name, such as Monday, which is the form
                    // Find parses back.
                    Add(Add(week, "DaysOfWeek", null), DayOfWeek.ToString(), null);
                    Add(week, "WeeksInterval", "1");
                    break;
                case ScheduleFrequency.Monthly:
                    XmlElement month = Add(trigger, "ScheduleByMonth", null);
                    Add(Add(month, "DaysOfMonth", null), "Day", DayOfMonth.ToString(CultureInfo.InvariantCulture));
                    XmlElement months = Add(month, "Months", null);
                    // MonthNames holds 13 entries with the last one empty, hence the length test.
                    // The result is January through December, so the task runs every month.
                    foreach (string name in CultureInfo.InvariantCulture.DateTimeFormat.MonthNames)
                    {
                        if (name.Length > 0)
                        {
                            Add(months, name, null);
                        }
                    }
                    break;
            }

            XmlElement exec = Add(Add(root, "Actions", null), "Exec", null);
            // A null Command still yields an empty Command element, since Add only skips setting
            // the text.
            Add(exec, "Command", Command);
            // Empty Arguments and WorkingDirectory are left out, so Find reads them back as null.
            if (!string.IsNullOrEmpty(Arguments))
            {
                Add(exec, "Arguments", Arguments);
            }
            if (!string.IsNullOrEmpty(WorkingDirectory))
            {
                Add(exec, "WorkingDirectory", WorkingDirectory);
            }

            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                document.Save(writer);
                return writer.ToString();
            }
        }

        private static XmlElement Add(XmlNode parent, string name, string text)
        {
            // The root is added to the document itself, which has no OwnerDocument, while deeper
            // elements take their parent's owner.
            XmlDocument document = parent as XmlDocument ?? parent.OwnerDocument;
            XmlElement element = document.CreateElement(name, TaskNamespace);
            if (text != null)
            {
                element.InnerText = text;
            }
            parent.AppendChild(element);
            return element;
        }

        private static string Text(XmlNode node, string path, XmlNamespaceManager ns)
        {
            XmlNode child = node.SelectSingleNode(path, ns);
            return child == null ? null : child.InnerText;
        }

        /// <summary>
        /// Runs schtasks and returns its exit code, with what it printed.
        /// </summary>
        private static int RunTool(string arguments, out string output)
        {
            var startInfo = new ProcessStartInfo("schtasks.exe", arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            using (Process process = Process.Start(startInfo))
            {
                // Standard error is drained in the background while standard output is read, so a
                // full error pipe cannot stall the tool before it exits.
                var error = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    // Error text is only added on failure, where Save puts it in its exception
                    // message.
                    output += error.Result;
                }
                return process.ExitCode;
            }
        }
    }
}
