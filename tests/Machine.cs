using System;
using System.Diagnostics;
using System.IO;

namespace DriverHound.Tests
{
    /// <summary>
    /// A copy of the stand-in machine (stubs/machine) in a temporary folder, and the programs of
    /// the output folder started on it through stubs/start.
    /// </summary>
    public class Machine : IDisposable
    {
        public static readonly string Root = FindRoot();

        public string Folder { get; private set; }

        private string previous;

        public Machine()
        {
            Folder = Path.Combine(Path.GetTempPath(), "dh-machine-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(Root, "stubs", "machine"), Folder);
        }

        public string ToolsLog
        {
            get
            {
                string path = Path.Combine(Folder, "tools.log");
                return File.Exists(path) ? File.ReadAllText(path) : "";
            }
        }

        /// <summary>Runs a program through stubs/start and returns its exit code.</summary>
        public int Start(string program, params string[] args)
        {
            using (var process = Begin(program, args))
            {
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException(program);
                }
                return process.ExitCode;
            }
        }

        /// <summary>Starts a program through stubs/start and leaves it running.</summary>
        public Process Begin(string program, params string[] args)
        {
            var info = new ProcessStartInfo(Path.Combine(Root, "stubs", "start"),
                program + " " + string.Join(" ", args));
            info.UseShellExecute = false;
            info.EnvironmentVariables["DH_MACHINE"] = Folder;
            return Process.Start(info);
        }

        /// <summary>
        /// Makes this the machine of the tests' own process (DH_MACHINE, SystemRoot) until it is
        /// disposed.
        /// </summary>
        public Machine Use()
        {
            previous = Environment.GetEnvironmentVariable("DH_MACHINE");
            SetMachine(Folder);
            return this;
        }

        public void Dispose()
        {
            if (previous != null)
                SetMachine(previous);
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        private static void SetMachine(string folder)
        {
            Environment.SetEnvironmentVariable("DH_MACHINE", folder);
            Environment.SetEnvironmentVariable("SystemRoot", Path.Combine(folder, "Windows"));
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "DriverHound.slnx")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }
}
