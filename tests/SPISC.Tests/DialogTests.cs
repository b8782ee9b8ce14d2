using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using CALRATOR.ModBus.SPISC;
using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;
using GALDELIX;
using SPUDBClient;
using Xunit;

namespace SPISC.Tests
{
    /// <summary>
    /// The dialogs Form1 opens: port settings control, variable value and definition dialogs,
    /// the modem call and hang-up forms against the device stand-in in modem mode, and the journal
    /// and archive read dialogs against it.
    /// </summary>
    public class DialogTests
    {
        private const string ModemData = "unit = 1\nmodem = 1\nbusy = 5551234\nhr 0x0010 = 1234\n";

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The search goes through nested controls. A name that is not there throws at [0]
            // instead of giving null.
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>Pumps messages until done() or 60 s.</summary>
        private static void Pump(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 60000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // One more pass handles messages queued as done() turned true. On timeout the loop
            // just returns, and the caller's asserts decide.
            Application.DoEvents();
        }

        /// <summary>A master on the stand-in's port with one variable, hr 0x0010, as index 0.</summary>
        private static ModBusMasterDeviceRTU Connect(StandIn s, ModBusVariable v)
        {
            ModBusMasterDeviceRTU m = new ModBusMasterDeviceRTU();
            m.PortSettings = new SerialPortIOSettings(s.PortName, 9600, Parity.None, StopBits.One);
            Device_TFG2S_VRG_01 dev = new Device_TFG2S_VRG_01();
            // The device's own map and groups are cleared so the given variable is index 0, which
            // the tests pass as the second argument of Read/WriteVariableValue.
            dev.GetVariablesIList().Clear();
            dev.GroupsList.Clear();
            dev.AddVariable(v);
            m.AddSlaveDevice(dev);
            Assert.True(m.Connect(), m.ErrorMessage);
            return m;
        }

        /// <summary>
        /// Shows the dialog as Form1 does (ShowDialog); the message boxes it raises are closed,
        /// and their captions returned.
        /// </summary>
        private static List<string> ShowDialogTakingBoxes(Form dialog)
        {
            // The dialog is disposed once it has closed, whatever boxes it raised.
            using (dialog)
                return Form1Tests.Answer(() => dialog.ShowDialog(), null, dialog);
        }

        /// <summary>A journal table as Form1's dataGridViewJournal: five columns.</summary>
        private static DataGridView JournalTable()
        {
            DataGridView table = new DataGridView();
            table.ColumnCount = 5;
            // Otherwise the empty new-row line counts in Rows, and a wait on Rows.Count > 0 ends
            // at once.
            table.AllowUserToAddRows = false;
            return table;
        }

        [Fact]
        public void ReadDialogsShowAFailedRequestOrRead()
        {
            Action<string, Func<ModBusMasterDevice, Form>> failing = (data, open) =>
            {
                using (StandIn s = new StandIn(data))
                {
                    ModBusMasterDeviceRTU m = Connect(s, new ModBusVariableUInt16("A", 0x0010, ModBusMemSegment.Holding, false, false));
                    try
                    {
                        Assert.Contains("Ошибка ввода/вывода", ShowDialogTakingBoxes(open(m)));
                    }
                    finally
                    {
                        m.Disconnect();
                    }
                }
            };
            // Nothing held at 256: the request write is refused.
            failing("unit = 1\n", m => new FormReadSPiArchieves(m, 0, DateTime.Today, FormReadSPiArchieves.ReadMode.SpiPart, -1, 1));
            failing("unit = 1\n", m => new FormReadSPiJournal(m, 0, DateTime.Today, 50, 5, JournalTable()));
            // 256..258 held: the request is taken, the read of 257..260 refused.
            failing("unit = 1\nhr 256..258 = 0\n", m => new FormReadSPiJournal(m, 0, DateTime.Today, 50, 5, JournalTable()));
        }

        [Fact]
        public void CancelledJournalReadStopsReadingTheDevice()
        {
            // Every read of 257..260 is answered, so 100 records take some seconds.
            using (StandIn s = new StandIn("unit = 1\nhr 256..260 = 0\n"))
            {
                ModBusMasterDeviceRTU m = Connect(s, new ModBusVariableUInt16("A", 0x0010, ModBusMemSegment.Holding, false, false));
                try
                {
                    int requests = 0;
                    // Counts every state event the master raises. Interlocked keeps the count
                    // exact whichever thread raises it.
                    m.ConnectionStateChangedEvent += (o, e) => Interlocked.Increment(ref requests);
                    DataGridView table = JournalTable();
                    FormReadSPiJournal f = new FormReadSPiJournal(m, 0, DateTime.Today, 50, 100, table);
                    // Show, not ShowDialog, so the test keeps the thread and pumps messages
                    // itself.
                    f.Show();
                    // The first row means reading has begun, so the cancel lands while most of the
                    // 100 records are still due.
                    Pump(() => table.Rows.Count > 0);
                    Find<Button>(f, "buttonCancel").PerformClick();
                    f.Dispose();
                    int atClose = requests;
                    Stopwatch sw = Stopwatch.StartNew();
                    Pump(() => sw.ElapsedMilliseconds > 1500);
                    // Allows one event from an exchange still under way at the click.
                    Assert.InRange(requests - atClose, 0, 1);
                }
                finally
                {
                    m.Disconnect();
                }
            }
        }

        [Fact]
        public void PortControlGivesBackTheLoadedOrTypedSettings()
        {
            using (Form host = new Form())
            {
                COMPortSettingsUserControl c = new COMPortSettingsUserControl();
                c.Name = "comPortSettingsUserControl";
                host.Controls.Add(c);
                host.Show();

                // As Form1_Load loads the saved settings; 31250 and StopBits.None are not offered.
                ((ISerialPortSettings)c).LoadSerialPortIOSettings(new SerialPortIOSettings("/dev/ttyUSB0", 31250, Parity.Even, StopBits.None), false);
                // Values the lists do not offer (31250, StopBits.None) come back as loaded, not as
                // the nearest offered item.
                SerialPortIOSettings p = c.GetSerialPortIOSettings();
                Assert.Equal("/dev/ttyUSB0", p.SerialPortName);
                Assert.Equal(31250, p.SerialPortBaudRate);
                Assert.Equal(Parity.Even, p.SerialPortParity);
                Assert.Equal(StopBits.None, p.SerialPortStopBits);

                // A port the list does not hold is typed in.
                Find<ComboBox>(c, "comboBoxPortName").Text = "/dev/ttyUSB7 ";
                // The trailing space typed in is trimmed from the name.
                Assert.Equal("/dev/ttyUSB7", c.GetSerialPortIOSettings().SerialPortName);
            }
        }

        [Fact]
        public void ValueDialogRefusesEmptyOrBadTextAndGivesYesForAGoodValueThatIsWritten()
        {
            ModBusVariableUInt16 v = new ModBusVariableUInt16("Уставка", 0x0010, ModBusMemSegment.Holding, false, false);
            using (StandIn s = new StandIn(ModemData.Replace("modem = 1\n", "")))
            {
                ModBusMasterDeviceRTU m = Connect(s, v);
                try
                {
                    ModBusError err;
                    // Read first, so the dialog opens showing the device's 1234.
                    Assert.True(m.ReadVariableValue(0, 0, out err), err.ToString());
                    using (FormEditVariableValue f = new FormEditVariableValue(v))
                    {
                        f.Show();
                        Assert.Equal("1234", Find<TextBox>(f, "textBoxValue").Text);
                        // A blank and a non-number each keep the dialog open with an error and
                        // leave the variable at 1234.
                        foreach (string bad in new string[] { " ", "12a" })
                        {
                            Find<TextBox>(f, "textBoxValue").Text = bad;
                            Find<Button>(f, "buttonWrite").PerformClick();
                            Assert.Equal(DialogResult.None, f.DialogResult);
                            Assert.NotEqual("", Find<Label>(f, "labelError").Text);
                            Assert.Equal("1234", v.StringValue);
                        }
                        Find<TextBox>(f, "textBoxValue").Text = "4321";
                        Find<Button>(f, "buttonWrite").PerformClick();
                        Assert.Equal(DialogResult.Yes, f.DialogResult);
                    }
                    // Yes: Form1 writes the variable.
                    Assert.True(m.WriteVariableValue(0, 0, out err), err.ToString());
                    Assert.Contains("hr 0x0010 = 0x10E1", s.State());
                }
                finally
                {
                    m.Disconnect();
                }
            }
        }

        [Fact]
        public void PropertiesDialogRebuildsTheEditedVariableWithItsKindAndByteOrder()
        {
            ModBusVariableFloat32 old = new ModBusVariableFloat32("Давление", 0x0020, ModBusMemSegment.Input, ModBusBytesOrder.CD_AB, false, true);
            List<ModBusVariable> list = new List<ModBusVariable> { new ModBusVariableUInt16("A", 0, ModBusMemSegment.Holding, false, false), old };
            using (FormEditVariableProperties f = new FormEditVariableProperties(list, 1, true))
            {
                f.Show();
                Find<TextBox>(f, "textBoxName").Text = "";
                // An empty name is refused, and no variable is built.
                Find<Button>(f, "buttonOK").PerformClick();
                Assert.Null(f.UserVariableSettings);

                Find<TextBox>(f, "textBoxName").Text = "Давление, МПа";
                Find<Button>(f, "buttonOK").PerformClick();
                Assert.Equal(DialogResult.Yes, f.DialogResult);
                // The rebuilt variable keeps kind, address, segment and read-only flag from the
                // edited one. Only the name changes.
                ModBusVariable v = f.UserVariableSettings;
                Assert.IsType<ModBusVariableFloat32>(v);
                Assert.Equal("Давление, МПа", v.Name);
                Assert.Equal((ushort)0x0020, v.MemAddress);
                Assert.Equal(ModBusMemSegment.Input, v.Segment);
                Assert.True(v.ReadOnly);
                // Same word order: 1.5f is 3FC0 0000, so CD AB registers are 0000 3FC0.
                v.SetValueFromPDUData(new byte[] { 0x00, 0x00, 0x3F, 0xC0 }, 0);
                // 1.5f.ToString() follows the current culture, as StringValue does.
                Assert.Equal(1.5f.ToString(), v.StringValue);
            }
        }

        /// <summary>
        /// As buttonCall_Click: the modem on the master's open port, FormCallDevice dials.
        /// </summary>
        private static FormCallDevice Dial(UniATModem modem, string number, int retries)
        {
            FormCallDevice f = new FormCallDevice(modem);
            f.Show();
            Find<TextBox>(f, "textBoxPhoneNumber").Text = number;
            Find<NumericUpDown>(f, "numericUpDownRetry").Value = retries;
            Find<Button>(f, "buttonCall").PerformClick();
            // Ends when the form sets a result (connected) or enables "buttonCall" again (the call
            // ended without connecting).
            Pump(() => f.DialogResult != DialogResult.None || Find<Button>(f, "buttonCall").Enabled);
            return f;
        }

        [Fact]
        public void ModemCallConnectsCarriesModbusAndHangsUp()
        {
            ModBusVariableUInt16 v = new ModBusVariableUInt16("Уставка", 0x0010, ModBusMemSegment.Holding, false, false);
            using (StandIn s = new StandIn(ModemData))
            {
                ModBusMasterDeviceRTU m = Connect(s, v);
                try
                {
                    // The modem shares the master's open port, so after connecting the Modbus read
                    // below goes over the same line.
                    UniATModem modem = new UniATModem(m.SerialPortIOInstance.SerialPort);
                    using (FormCallDevice f = Dial(modem, "89001234567", 3))
                    {
                        Assert.Equal(DialogResult.OK, f.DialogResult);
                        Assert.Equal("Соединение установлено", Find<Label>(f, "labelResult").Text);
                    }
                    Assert.Equal(StateEnum.CommCSD, modem.State);

                    ModBusError err;
                    Assert.True(m.ReadVariableValue(0, 0, out err), err.ToString());
                    Assert.Equal("1234", v.StringValue);

                    using (FormDisconnectModem d = new FormDisconnectModem(modem))
                    {
                        d.Show();
                        Pump(() => !d.Visible);
                    }
                    Assert.Equal(StateEnum.Ready, modem.State);
                }
                finally
                {
                    m.Disconnect();
                }
            }
        }

        [Fact]
        public void BusyIsShownAndTheFormStaysOpenForAnotherCall()
        {
            using (StandIn s = new StandIn(ModemData))
            {
                ModBusMasterDeviceRTU m = Connect(s, new ModBusVariableUInt16("A", 0x0010, ModBusMemSegment.Holding, false, false));
                try
                {
                    UniATModem modem = new UniATModem(m.SerialPortIOInstance.SerialPort);
                    using (FormCallDevice f = Dial(modem, "5551234", 2))
                    {
                        // Busy leaves the result unset, so the form stays open. The log shows both
                        // of the 2 retries were made.
                        Assert.Equal(DialogResult.None, f.DialogResult);
                        Assert.Equal("Занято", Find<Label>(f, "labelResult").Text);
                        Assert.Contains("попытка 2 из 2", Find<RichTextBox>(f, "richTextBoxLog").Text);

                        // The other call is a voice call, which the modem confirms with OK and
                        // which leaves it in command mode; it is hung up as Form1 does.
                        Find<TextBox>(f, "textBoxPhoneNumber").Text = "89001234567;";
                        // In the AT command set, the trailing ';' makes the dial a voice call.
                        Find<Button>(f, "buttonCall").PerformClick();
                        Pump(() => f.DialogResult != DialogResult.None || Find<Button>(f, "buttonCall").Enabled);
                        Assert.Equal(DialogResult.OK, f.DialogResult);
                    }
                    Assert.Equal(StateEnum.CommVoice, modem.State);
                    using (FormDisconnectModem d = new FormDisconnectModem(modem))
                    {
                        d.Show();
                        Pump(() => !d.Visible);
                    }
                    Assert.Equal(StateEnum.Ready, modem.State);
                }
                finally
                {
                    m.Disconnect();
                }
            }
        }

        [Fact]
        public void GasFormTakesTheClipboardIntoTheTableAndChangesTheMixtureOnlyOnApply()
        {
            Clipboard.SetText("90\n4\n2\n1\n0.5\n1.5\n1\n0\n");
            // As button3_Click opens it: a new mixture and 100 %; the clipboard, then Cancel.
            GasMixtureTFG mixture = new GasMixtureTFG();
            // Cancel runs first, so Metan still at 0.0 proves Cancel changed nothing. An earlier
            // Accept would hide that.
            foreach (string button in new[] { "buttonCancel", "buttonAccept" })
                using (GasMixtureEditForm form = new GasMixtureEditForm(mixture, 100.0))
                {
                    form.Show();
                    Find<Button>(form, "buttonLoadFromClipboard").PerformClick();
                    // Column 1 of row 0 holds the first clipboard value, 90.
                    Assert.Equal(90.0, (double)Find<DataGridView>(form, "dataGridView1")[1, 0].Value, 6);
                    Find<Button>(form, button).PerformClick();
                    Assert.Equal(button == "buttonAccept" ? 90.0 : 0.0, mixture.Metan, 6);
                }
            // Without a mixture the button leaves the form as it is.
            using (GasMixtureEditForm form = new GasMixtureEditForm())
            {
                form.Show();
                Find<Button>(form, "buttonLoadFromClipboard").PerformClick();
                // Nothing is loaded, so the grid keeps no rows.
                Assert.Equal(0, Find<DataGridView>(form, "dataGridView1").RowCount);
            }
        }
    }
}
