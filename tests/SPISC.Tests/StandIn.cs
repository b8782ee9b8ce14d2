using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

// Forms and serial ports must not be used by two tests at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SPISC.Tests
{
    /// <summary>
    /// Test helper: starts the device stand-in (stubs/modbus_slave.py behind socat) on a fresh
    /// pseudo-terminal and stops it again. The data text uses the format documented at the top of
    /// stubs/modbus_slave.py. The test process must run with LD_PRELOAD=stubs/out/libptyshim.so
    /// (built by stubs/build.sh) for Mono's SerialPort to open the port.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        private static int counter;

        private readonly string folder;
        private readonly string statePath;
        private readonly Process socat;
        private readonly StringBuilder socatErrors = new StringBuilder();

        /// <summary>
        /// Writes the data text to a temporary file, starts socat and the slave, and waits until
        /// the port link exists.
        /// </summary>
        public StandIn(string dataText)
        {
            string stubs = FindStubsFolder();
            this.folder = Path.Combine("/tmp", string.Format("standin-{0}-{1}-{2}",
                Process.GetCurrentProcess().Id, Interlocked.Increment(ref counter), Guid.NewGuid().ToString("N").Substring(0, 8)));
            Directory.CreateDirectory(this.folder);
            string dataPath = Path.Combine(this.folder, "data.dat");
            this.statePath = Path.Combine(this.folder, "state.txt");
            this.PortName = Path.Combine(this.folder, "tty");
            File.WriteAllText(dataPath, dataText);

            // socat splits the EXEC command on blanks, so the script is named relative to its
            // folder (the working directory) and the files live in a blank-free /tmp folder.
            ProcessStartInfo psi = new ProcessStartInfo(FindProgram("socat"),
                string.Format("pty,raw,echo=0,link={0} \"EXEC:/usr/bin/python3 modbus_slave.py {1} --state {2}\"",
                    this.PortName, dataPath, this.statePath));
            psi.WorkingDirectory = stubs;
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            this.socat = new Process();
            this.socat.StartInfo = psi;
            this.socat.ErrorDataReceived += (s, e) => { lock (this.socatErrors) this.socatErrors.AppendLine(e.Data); };
            this.socat.Start();
            this.socat.BeginErrorReadLine();

            // The slave writes the (empty) state file once it has read the data file.
            Stopwatch sw = Stopwatch.StartNew();
            while (!(File.Exists(this.PortName) && File.Exists(this.statePath)))
            {
                if (this.socat.HasExited || sw.ElapsedMilliseconds > 10000)
                {
                    Thread.Sleep(200);
                    string errors;
                    lock (this.socatErrors) errors = this.socatErrors.ToString();
                    this.Dispose();
                    throw new InvalidOperationException("The device stand-in did not start: " + errors);
                }
                Thread.Sleep(20);
            }
        }

        /// <summary>Serial port path to open (a link to the pseudo-terminal).</summary>
        public string PortName { get; private set; }

        /// <summary>
        /// Text dump of the slave after writes: "hr 0xADDR = 0xVALUE" for every register written,
        /// then "file 0xFILE record 0xREC = hex bytes" and "file4k 0xFILE address 0xADDR = hex
        /// bytes" for every file record received.
        /// </summary>
        public string State()
        {
            return File.Exists(this.statePath) ? File.ReadAllText(this.statePath) : "";
        }

        /// <summary>Stops socat (the slave ends with its input) and removes the files.</summary>
        public void Dispose()
        {
            try
            {
                if (!this.socat.HasExited)
                {
                    this.socat.Kill();
                    this.socat.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            this.socat.Dispose();
            try
            {
                Directory.Delete(this.folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>Walks up from the test binaries to the folder holding stubs/modbus_slave.py.</summary>
        private static string FindStubsFolder()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string stubs = Path.Combine(d.FullName, "stubs");
                if (File.Exists(Path.Combine(stubs, "modbus_slave.py")))
                    return stubs;
            }
            throw new DirectoryNotFoundException("stubs/modbus_slave.py not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>Finds a program on PATH (or in /usr/bin).</summary>
        private static string FindProgram(string name)
        {
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            foreach (string dir in (path + ":/usr/local/bin:/usr/bin:/bin").Split(':'))
            {
                if (dir.Length > 0 && File.Exists(Path.Combine(dir, name)))
                    return Path.Combine(dir, name);
            }
            throw new FileNotFoundException(name + " not found; install it (apt-get install " + name + ")");
        }
    }
}
