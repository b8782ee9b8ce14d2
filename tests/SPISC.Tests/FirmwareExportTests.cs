using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CALRATOR.ModBus.SPISC;
using CALRATOR.ModBusAPI;
using Xunit;

namespace SPISC.Tests
{
    /// <summary>
    /// Firmware update (FormUniFWReflash on FWUniReflasher) against the device stand-in, and
    /// recording to Excel (DataExporterExcel) with and without the Excel stand-in.
    /// </summary>
    public class FirmwareExportTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fwexport-" + Guid.NewGuid().ToString("N"));

        public FirmwareExportTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            RemoveExcelStandIn();
            // Only IOException is swallowed. A file still held open leaves the folder behind.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        #region Firmware

        /// <summary>A small firmware image: 300 bytes, so the last block is padded.</summary>
        private static byte[] MakeFirmware()
        {
            // 300 is no multiple of 128 or 256, so the last record or block is only partly filled.
            byte[] fw = new byte[300];
            for (int i = 0; i < fw.Length; i++)
                fw[i] = (byte)(i * 7 + 3);
            return fw;
        }

        /// <summary>Intel HEX of data linked at 0x08004000: an ULBA record, 16-byte data records, EOF.</summary>
        private static string ToIntelHex(byte[] data)
        {
            StringBuilder hex = new StringBuilder();
            Action<int, int, byte[]> line = (address, type, bytes) =>
            {
                // A record is byte count, the low 16 address bits (high byte first), type, then
                // data. The upper address bits come from the type 4 record.
                byte[] rec = new byte[] { (byte)bytes.Length, (byte)(address >> 8), (byte)address, (byte)type }.Concat(bytes).ToArray();
                byte sum = 0;
                foreach (byte b in rec) sum += b;
                // The checksum makes all bytes of the record sum to 0 mod 256. When they already
                // do, (byte)0x100 gives 0x00.
                hex.Append(':').Append(BitConverter.ToString(rec).Replace("-", "")).AppendFormat("{0:X2}\r\n", (byte)(0x100 - sum));
            };
            // Type 4 sets the upper address to 0x0800, so data at 0x4000 lands at 0x08004000.
            line(0, 4, new byte[] { 0x08, 0x00 });
            for (int i = 0; i < data.Length; i += 16)
                line(0x4000 + i, 0, data.Skip(i).Take(16).ToArray());
            // Type 5, start linear address. It adds no bytes to the image.
            line(0, 5, new byte[] { 0x08, 0x00, 0x41, 0x01 });
            // Type 1, end of file: ":00000001FF", which the malformed-file test removes.
            line(0, 1, new byte[0]);
            return hex.ToString();
        }

        private static ModBusMasterDevice Connect(StandIn standIn)
        {
            ModBusMasterDeviceRTU m = new ModBusMasterDeviceRTU();
            m.PortSettings = new SerialPortIOSettings(standIn.PortName, 9600, Parity.None, StopBits.One);
            m.AddSlaveDevice(new Device_TFG2S_VRG_01());
            Assert.True(m.Connect(), m.ErrorMessage);
            return m;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Clicks a button of the shown form and pumps messages until the operation has ended
        /// (the form enables "Записать" again). Any message box that comes up is closed, so a
        /// refusal does not hang the test. Returns the form's log.
        /// </summary>
        private static string Click(Form form, string button)
        {
            // A Forms timer ticks on the UI thread, also inside a message box's own loop. A box
            // opened during PerformClick is closed that way too.
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer())
            {
                closer.Interval = 200;
                closer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        if (f != form && f.Modal)
                            f.Close();
                };
                closer.Start();
                Find<Button>(form, button).PerformClick();
                Stopwatch sw = Stopwatch.StartNew();
                // A refusal leaves "buttonWrite" enabled, so the wait ends at once. The 120 s
                // limit bounds a write that never ends.
                while (!Find<Button>(form, "buttonWrite").Enabled && sw.ElapsedMilliseconds < 120000)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Application.DoEvents();
            }
            return Find<TextBox>(form, "textBoxLog").Text;
        }

        private static FormUniFWReflash OpenForm(ModBusMasterDevice mdev, string file, int blockSize)
        {
            FormUniFWReflash form = new FormUniFWReflash(mdev);
            form.Show();
            Find<TextBox>(form, "textBoxFile").Text = file;
            Find<ComboBox>(form, "comboBoxBlockSize").SelectedItem = blockSize;
            return form;
        }

        [Fact]
        public void IntelHexFirmwareIsWrittenInStandardFileRecords()
        {
            byte[] fw = MakeFirmware();
            string file = Path.Combine(folder, "fw.hex");
            File.WriteAllText(file, ToIntelHex(fw));

            using (StandIn s = new StandIn("unit = 1\n"))
            {
                ModBusMasterDevice mdev = Connect(s);
                try
                {
                    using (FormUniFWReflash form = OpenForm(mdev, file, 128))
                    {
                        string log = Click(form, "buttonWrite");
                        Assert.Contains("Запись прошивки завершена", log);
                    }
                    string state = s.State();

                    // 128-byte records of file 0xAA from the header at 0x3E00 (record 0x7C) to the
                    // image end: header 0x7C-0x7F, firmware 0x80-0x82.
                    string[] records = state.Split('\n').Where(l => l.StartsWith("file 0x00AA record ")).ToArray();
                    // 0x7C * 128 = 0x3E00 and 0x80 * 128 = 0x4000. The 300 firmware bytes fill
                    // three records: 128 + 128 + 44.
                    Assert.Equal(7, records.Length);
                    // Substring(28) skips "file 0x00AA record 0xNNNN = ", leaving the
                    // space-separated hex bytes.
                    Func<int, byte[]> record = n => records.Single(l => l.StartsWith(string.Format("file 0x00AA record 0x{0:X4} = ", n)))
                        .Substring(28).Trim().Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray();
                    // part(record(0x7C), 8, 13) takes header bytes 8..20 as little-endian words.
                    // 2C 01 00 00 is 300, 00 40 00 00 is 0x4000, 04 00 03 01 is 0x01030004, then
                    // one erased 0xFF.
                    Func<byte[], int, int, byte[]> part = (a, from, count) => a.Skip(from).Take(count).ToArray();

                    // Header words 2, 3, 4: firmware length, 0x4000, 0x01030004; word 32 (record
                    // 0x7D) 0xAA55CC33; the rest erased.
                    Assert.Equal(new byte[] { 0x2C, 0x01, 0, 0, 0, 0x40, 0, 0, 4, 0, 3, 1, 0xFF }, part(record(0x7C), 8, 13));
                    // Word 32 is header byte 128, the first byte of record 0x7D. 33 CC 55 AA read
                    // little-endian is 0xAA55CC33, followed by 124 erased bytes.
                    Assert.Equal(new byte[] { 0x33, 0xCC, 0x55, 0xAA }.Concat(Enumerable.Repeat((byte)0xFF, 124)), record(0x7D));
                    // Intel HEX data from 0x08004000 is the firmware; the last record is padded.
                    Assert.Equal(part(fw, 0, 128), record(0x80));
                    // 300 - 256 = 44 firmware bytes, then 84 bytes of 0xFF to fill 128.
                    Assert.Equal(part(fw, 256, 44).Concat(Enumerable.Repeat((byte)0xFF, 84)), record(0x82));
                }
                finally
                {
                    mdev.Disconnect();
                }
            }
        }

        [Fact]
        public void BinaryFirmwareWrittenIn4KBlocksPassesTheCheck()
        {
            string file = Path.Combine(folder, "fw.bin");
            File.WriteAllBytes(file, MakeFirmware());

            using (StandIn s = new StandIn("unit = 1\n"))
            {
                ModBusMasterDevice mdev = Connect(s);
                try
                {
                    using (FormUniFWReflash form = OpenForm(mdev, file, 256))
                    {
                        Assert.Contains("Запись прошивки завершена", Click(form, "buttonWrite"));
                        // 256-byte 4K calls at linear addresses 0x3E00..0x4100.
                        Assert.Contains("file4k 0x0000 address 0x00003E00 = ", s.State());
                        // The header 0x3E00..0x3FFF is two 256-byte blocks. The firmware
                        // 0x4000..0x412B is two more, the last at 0x4100.
                        Assert.Contains("file4k 0x0000 address 0x00004100 = ", s.State());

                        Assert.Contains("Проверка завершена: данные совпадают", Click(form, "buttonCheck"));

                        // A changed file no longer matches what the device holds.
                        byte[] changed = MakeFirmware();
                        // Byte 299 is the last one, inside the block at 0x4100.
                        changed[299] ^= 0xFF;
                        File.WriteAllBytes(file, changed);
                        Assert.Contains("Проверка прошивки не пройдена (DataNotFound)", Click(form, "buttonCheck"));
                    }
                }
                finally
                {
                    mdev.Disconnect();
                }
            }
        }

        [Fact]
        public void NoAnswerToTheLastBlockFailsTheWriteAndTheCheck()
        {
            string file = Path.Combine(folder, "fw.bin");
            File.WriteAllBytes(file, MakeFirmware());

            // The last 256-byte block is at 0x4100; its write and its check get no answer.
            using (StandIn s = new StandIn("unit = 1\nsilent file4k write 0x4100\nsilent file4k check 0x4100\n"))
            {
                ModBusMasterDevice mdev = Connect(s);
                try
                {
                    using (FormUniFWReflash form = OpenForm(mdev, file, 256))
                    {
                        Assert.Contains("Запись прошивки не выполнена", Click(form, "buttonWrite"));
                        Assert.Contains("Проверка прошивки не пройдена", Click(form, "buttonCheck"));
                    }
                }
                finally
                {
                    mdev.Disconnect();
                }
            }
        }

        [Fact]
        public void MissingOrMalformedFirmwareFileIsRefused()
        {
            string hex = ToIntelHex(MakeFirmware());
            string badSum = Path.Combine(folder, "bad.hex");
            File.WriteAllText(badSum, hex.Replace(":10400000", ":10400001"));
            string noEnd = Path.Combine(folder, "noend.hex");
            // Without the type 1 record the file has no end.
            File.WriteAllText(noEnd, hex.Replace(":00000001FF\r\n", ""));
            string empty = Path.Combine(folder, "empty.bin");
            File.WriteAllBytes(empty, new byte[0]);

            using (StandIn s = new StandIn("unit = 1\n"))
            {
                ModBusMasterDevice mdev = Connect(s);
                try
                {
                    using (FormUniFWReflash form = OpenForm(mdev, Path.Combine(folder, "none.hex"), 128))
                    {
                        Assert.Contains("Файл прошивки не найден: ", Click(form, "buttonWrite"));
                        Find<TextBox>(form, "textBoxFile").Text = badSum;
                        Assert.Contains("Файл прошивки повреждён (строка 2): ", Click(form, "buttonWrite"));
                        Find<TextBox>(form, "textBoxFile").Text = noEnd;
                        Assert.Contains("Файл прошивки повреждён (нет записи конца файла): ", Click(form, "buttonWrite"));
                        Find<TextBox>(form, "textBoxFile").Text = empty;
                        Assert.Contains("Файл прошивки пуст: ", Click(form, "buttonWrite"));
                    }
                    Assert.DoesNotContain("file", s.State());
                }
                finally
                {
                    mdev.Disconnect();
                }
            }
        }

        #endregion

        #region Excel

        /// <summary>The folder CreateObject searches: the one of SPISC.exe (and the test's base folder).</summary>
        private static string[] ProgramFolders()
        {
            // GetFullPath and TrimEnd('/') make one folder written two ways compare equal, so
            // Distinct keeps it once.
            return new[] { Path.GetDirectoryName(typeof(DataExporterExcel).Assembly.Location), AppDomain.CurrentDomain.BaseDirectory }
                .Select(d => Path.GetFullPath(d).TrimEnd('/')).Distinct().ToArray();
        }

        private static void RemoveExcelStandIn()
        {
            foreach (string dir in ProgramFolders())
                File.Delete(Path.Combine(dir, "ExcelStandIn.dll"));
        }

        /// <summary>
        /// Puts stubs/out/excel/ExcelStandIn.dll next to SPISC.exe, building it first if needed
        /// (dotnet build stubs/excel/ExcelStandIn.csproj -o stubs/out/excel).
        /// </summary>
        private static void PlaceExcelStandIn()
        {
            DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test's folder to the one holding stubs/excel.
            while (d != null && !File.Exists(Path.Combine(d.FullName, "stubs", "excel", "ExcelStandIn.csproj")))
                d = d.Parent;
            Assert.True(d != null, "stubs/excel/ExcelStandIn.csproj not found");
            string dll = Path.Combine(d.FullName, "stubs", "out", "excel", "ExcelStandIn.dll");
            // An existing DLL is used as it is. Only a missing one is built.
            if (!File.Exists(dll))
            {
                ProcessStartInfo psi = new ProcessStartInfo("dotnet", "build stubs/excel/ExcelStandIn.csproj -o stubs/out/excel");
                psi.WorkingDirectory = d.FullName;
                psi.UseShellExecute = false;
                // WaitForExit has no limit, so the test waits for the build however long it takes.
                using (Process p = Process.Start(psi))
                    p.WaitForExit();
                Assert.True(File.Exists(dll), "ExcelStandIn.dll was not built");
            }
            // Overwrites, so both folders hold the same build.
            foreach (string dir in ProgramFolders())
                File.Copy(dll, Path.Combine(dir, "ExcelStandIn.dll"), true);
        }

        [Fact]
        public void ExcelRecordingWritesHeaderAndRowsThroughTheStandIn()
        {
            PlaceExcelStandIn();
            string file = Path.Combine(folder, "АвтоОпрос");

            // As Form1 does: the version enables the check box, then one exporter per tick.
            Assert.Equal("заглушка", DataExporterExcel.GetExcelVersion());
            DataExporterExcel export = new DataExporterExcel();
            Assert.True(export.Open(file, false));
            Assert.Equal("заглушка", export.Version);
            for (int pass = 0; pass < 3; pass++)
            {
                // CurrentRow is 1 only before the first write, so the header goes in once, as row
                // 1.
                if (export.CurrentRow == 1)
                    export.WriteStartHeader(new[] { "Штамп времени", "Расход", "Давление" });
                export.WriteData(new object[] { "12:00:0" + pass, 1.5 + pass, "нет" });
            }
            export.Close();

            string[] lines = File.ReadAllLines(file);
            // The numbers are joined with the current culture's decimal separator, which the
            // exporter's output has to match.
            Assert.Equal(new[] { "Штамп времени\tРасход\tДавление", "12:00:00\t" + 1.5 + "\tнет", "12:00:01\t" + 2.5 + "\tнет", "12:00:02\t" + 3.5 + "\tнет" }, lines);
        }

        [Fact]
        public void WithoutExcelTheVersionIsNullAndOpenFails()
        {
            RemoveExcelStandIn();
            Assert.Null(DataExporterExcel.GetExcelVersion());
            Assert.False(new DataExporterExcel().Open(Path.Combine(folder, "АвтоОпрос"), false));
        }

        #endregion
    }
}
