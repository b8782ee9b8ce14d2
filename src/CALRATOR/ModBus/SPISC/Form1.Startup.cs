/*
 * Sets up the main window of a Modbus RTU master tool and binds one slave-device model to it.
 * Form1_Load restores serial-port settings and window state from application settings, creates the
 * master device, hooks its connection events and then calls LoadSlaveDevice. LoadSlaveDevice swaps
 * the master's single slave and shows or hides tab pages and controls for that device type. It
 * also fills the variables grid from the device's variable list. Connection events reach the UI
 * through BeginInvoke, so the form's controls are updated by
 * mdev_ConnectionStateChangedEventInvokeImpl rather than by the event thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Reflection;

using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }
        #region Private Vars
        /// <summary>
        /// Row index to scroll the variables grid to after the next device reload; -1 means none,
        /// and LoadSlaveDevice resets it to -1 once used.
        /// </summary>
        private int m_selRowNumber = -1;
        private int m_ReportId = -1;        
        
        
        double[] m_Rep_V = new double[6];
        private TimeSpan m_Rep_NSTime = TimeSpan.Zero;
        #endregion

        /// <summary>
        /// Write-only switch that enables or disables these five controls together; Form1_Load sets
        /// it to false so they start disabled.
        /// </summary>
        private bool UserControlsEnabled
        {
            set
            {
                checkBoxAutoUpdate.Enabled = value;
                buttonSlaveReport.Enabled = value;
                buttonFirmwareWriter.Enabled = value;
                checkBoxDebugMode.Enabled = value; 
                groupBoxDataRec.Enabled = value;
            }
        }

        /// <summary>
        /// Write-only: copies a parsed device report into the read-only text boxes and flag check
        /// boxes. The value must not be null, because every line dereferences it.
        /// </summary>
        private SolveNoModBusDeviceReportParser SlaveReportData
        {
            set
            {
                textBoxManufacturer.Text = value.DeviceManufacturer;
                textBoxDeviceType.Text = value.DeviceType;
                textBoxDeviceVersion.Text = value.DeviceVersion.ToString();
                // X12 pads the serial number to 12 uppercase hex digits, e.g. 255 becomes
                // "0000000000FF".
                textBoxDeviceSerialNumber.Text = value.DeviceSerialNumber .ToString("X12");
                textBoxDeviceName.Text = value.DeviceName;

                textBoxDeviceState.Text = value.DeviceRunStatus ? "Включён" : "Отключён";

                checkBoxIsPivot.Checked = value.PilotModel;
                checkBoxIsSerialModel.Checked = value.SerialModel;
                checkBoxIsModification.Checked = value.Modification;
                checkBoxIsAutonomous.Checked = value.Autonomous;
                checkBoxIsSpecial.Checked = value.SpecialModel;

                checkBoxWithBootLoader.Checked = value.WithBootLoader;               
            }
        }

        /// <summary>
        /// LoadSlaveDevice calls this at its end, so the title built from the assembly version in
        /// Form1_Load is replaced by this fixed string once a device loads.
        /// </summary>
        void SetFormName()
        {            
            Text = string.Format("Технологическое ПО v{0}: {1}", "2.0.0", "TFG-2S ModBus");
        }

        private void Form1_Load(object sender, EventArgs e)
        {     
            // Presets the two pickers to the start and end of one day (00:00:00 and 23:59:59),
            // apparently as a date range.
            dateTimePicker4.Value = new DateTime(2000, 1, 1);
            dateTimePicker5.Value = new DateTime(2000, 1, 1, 23, 59, 59);
            // These pages start hidden; LoadSlaveDevice adds them back only for the device types
            // that use them. The page objects stay in their fields while removed, so they can be
            // re-added later.
            if (tabControl1.TabPages.Contains(tabPageSPiChangeBalance))
            {
                tabControl1.TabPages.Remove(tabPageSPiChangeBalance);
            }
            if (tabControl1.TabPages.Contains(tabPage9))
            {
                tabControl1.TabPages.Remove(tabPage9);                
            }
            Text = "Технологическое ПО: Modbus" + " - v" + Assembly.GetExecutingAssembly().GetName().Version.ToString();

            UserControlsEnabled = false;
            // A window restored to negative coordinates could open partly off screen, so it is
            // moved to the origin.
            if (Location.X < 0 || Location.Y < 0)
            {
                Location = new Point(0, 0);
            }

            // The stored parity is an integer: 1 maps to Even, 2 to Odd, and any other value to
            // None.
            Parity cPar;
            switch (CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastCOMPortParity)
            {
                case 1: cPar = Parity.Even; break;
                case 2: cPar = Parity.Odd; break;
                default: cPar = Parity.None; break;
            }
            StopBits st;
            // The stored stop bits is an integer: 1 maps to One, 2 to OnePointFive, 3 to Two, and
            // any other value to None.
            switch (CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastCOMPortStopBits)
            {
                case 1: st = StopBits.One; break;
                case 2: st = StopBits.OnePointFive; break;
                case 3: st = StopBits.Two; break;
                default: st = StopBits.None; break;
            }
            ((ISerialPortSettings)comPortSettingsUserControl).LoadSerialPortIOSettings(new SerialPortIOSettings(
                    CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastUsedCOMPort,
                    CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastCOMPortSpeed,
                    cPar,
                    st), false);
            // The master must exist before LoadSlaveDevice runs, because that method reads and
            // changes its slave list straight away.
            mdev = new ModBusMasterDeviceRTU();
            // When checkBox2 is ticked, the preamble byte comes from numericUpDown3; null turns
            // the preamble off.
            if (checkBox2.Checked)
            {
                mdev.PacketPreambleS = (byte)numericUpDown3.Value;
            }
            else
            {
                mdev.PacketPreambleS = null;
            }


            // The event handler only forwards to ConnectionStateChangedDelegate through
            // BeginInvoke, so that field holds the method that actually touches the controls.
            mdev.ConnectionStateChangedEvent += new ConnectionStateChanged(mdev_ConnectionStateChangedEvent);
            ConnectionStateChangedDelegate = new ConnectionStateChanged(
                    mdev_ConnectionStateChangedEventInvokeImpl);

            // If the deserialized value is not a ModBusSlaveDevice, the cast gives null.
            // LoadSlaveDevice then chooses the type itself, and the override 14 forces the
            // Device_TFG2S_VRG_01 branch.
            LoadSlaveDevice(
                ObjToStr.DeserializeFromString("TFG-2S_ВРГ_01") as ModBusSlaveDevice, 14);

            // Reopens the port automatically only when a port name was saved before.
            if (!string.IsNullOrEmpty(CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastUsedCOMPort))
            {
                buttonOpenPort_Click(buttonOpenPort, EventArgs.Empty);
            }

            // Restores the ticked auto-read rows from a saved index array. Indexes at or past the
            // current row count are skipped, because the grid was just rebuilt for the loaded
            // device and may have fewer rows.
            int[] localSelRows = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastSelAOIndexes) as int[];
            if (localSelRows != null && localSelRows.Length > 0)
            {
                int colIdx = dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
                for (int i = 0; i < localSelRows.Length; i++)
                {
                    if (localSelRows[i] < dataGridViewWorkVariables.RowCount)
                    {
                        dataGridViewWorkVariables[colIdx, localSelRows[i]].Value = true;
                    }
                }
            }
            // LoadSlaveDevice may have changed checkBox2, so its handler runs again to apply the
            // final preamble state.
            checkBox2_CheckedChanged(checkBox2, EventArgs.Empty);
            // When the running version differs from the saved one, the saved slave settings are
            // discarded. The device is then rebuilt from defaults for index 14.
            if (P_CurSWVer != CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastSWVer)
            {
                CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr = string.Empty;
                LoadSlaveDevice(null, 14);
            }
        }

        private string P_CurSWVer
        {
            get
            {
                // ToString(4) gives all four parts of the assembly version, so any change in any
                // part makes Form1_Load discard the saved slave settings.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString(4);
            }
        } 

        /// <summary>
        /// Replaces the master's slave with slaveDev and reshapes the UI for it. When slaveDev is
        /// null, the type comes from the device combo or from OverrideDeviceIdx, and its saved
        /// settings are reused when they deserialize to that type. The method then sets preamble,
        /// tabs, archive addresses, the variable grid, the unit ID and the timeout, in that order.
        /// </summary>
        private void LoadSlaveDevice(ModBusSlaveDevice slaveDev, int OverrideDeviceIdx)
        {
            // Removes the current first slave so that the master holds only the device added at
            // the end of this method.
            if (mdev.SlaveDevicesCount > 0)
            {
                ModBusSlaveDevice rslDevice =
                    mdev.GetSlaveDeviceReferenceByNum(0);

                if (rslDevice != null)
                {
                    mdev.RemoveSlaveDeviceByID((int)(rslDevice.UnitID));
                }
            }
            if (slaveDev == null)
            {
                comboBoxDevice.Enabled = false;
                int selDid = CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastDevicce;
                // The saved index is applied only when the combo has no selection yet. It is
                // clamped to 0 when it is past the item count, e.g. saved 30 with 26 items selects
                // 0.
                if (comboBoxDevice.SelectedIndex < 0)
                {
                    if (selDid >= comboBoxDevice.Items.Count)
                    {
                        comboBoxDevice.SelectedIndex = 0;
                    }
                    else
                    {
                        comboBoxDevice.SelectedIndex = selDid;
                    }
                }
                // An override other than -1 decides the device type but leaves the combo selection
                // as it is.
                if (OverrideDeviceIdx != -1)
                {
                    selDid = OverrideDeviceIdx;
                }
                // Each case casts the saved settings string to one concrete type; a mismatch or an
                // empty string gives null, and then a new default instance is made. Cases 12/13
                // and 22–25 share a class and differ only in the constructor argument. That
                // argument is used only when no saved object of that class exists.
                switch (selDid)
                {
                    case 1: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as ModBusSlaveDeviceTFG_S_Conv; if (slaveDev == null) slaveDev = new ModBusSlaveDeviceTFG_S_Conv(); break;
                    case 2: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_Vzlet_ESRV_4177; if (slaveDev == null) slaveDev = new Device_Vzlet_ESRV_4177(); break;
                    case 3: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as GFG_A_438; if (slaveDev == null) slaveDev = new GFG_A_438(); break;
                    case 4: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as GFG_A_03; if (slaveDev == null) slaveDev = new GFG_A_03(); break;
                    case 5: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as GFG_A_02; if (slaveDev == null) slaveDev = new GFG_A_02(); break;
                    case 6: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as GFG_A_01_VRG; if (slaveDev == null) slaveDev = new GFG_A_01_VRG(); break;
                    case 7: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as GFG_A_03_VRG; if (slaveDev == null) slaveDev = new GFG_A_03_VRG(); break;
                    case 8: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_GFG_A_dP4_VRG_01; if (slaveDev == null) slaveDev = new Device_GFG_A_dP4_VRG_01(); break;
                    case 9: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as AKO_00; if (slaveDev == null) slaveDev = new AKO_00(); break;
                    case 10: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as AKO_00_Tambov; if (slaveDev == null) slaveDev = new AKO_00_Tambov(); break;
                    case 11: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as TFG_PP_A02; if (slaveDev == null) slaveDev = new TFG_PP_A02(); break;
                    case 12: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as TFG_PP_243; if (slaveDev == null) slaveDev = new TFG_PP_243(245); break;
                    case 13: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as TFG_PP_243; if (slaveDev == null) slaveDev = new TFG_PP_243(246); break;
                    case 14: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_TFG2S_VRG_01; if (slaveDev == null) slaveDev = new Device_TFG2S_VRG_01(); break;
                    case 15: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as EK_270; if (slaveDev == null) slaveDev = new EK_270(); break;
                    case 16: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as PressureSensor_v115; if (slaveDev == null) slaveDev = new PressureSensor_v115(); break;
                    case 17: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as PressureSensor_v201; if (slaveDev == null) slaveDev = new PressureSensor_v201(); break;
                    case 18: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_UltraSound_001; if (slaveDev == null) slaveDev = new Device_UltraSound_001(); break;
                    case 19: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_RS2M_001; if (slaveDev == null) slaveDev = new Device_RS2M_001(); break;

                    case 20: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as EmptyDevice_PP; if (slaveDev == null) slaveDev = new EmptyDevice_PP(); break;
                    case 21: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_SPI_Grand_00; if (slaveDev == null) slaveDev = new Device_SPI_Grand_00(); break;
                    case 22: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_SPI_Grand_102_7_8_9_10; if (slaveDev == null) slaveDev = new Device_SPI_Grand_102_7_8_9_10(7); break;
                    case 23: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_SPI_Grand_102_7_8_9_10; if (slaveDev == null) slaveDev = new Device_SPI_Grand_102_7_8_9_10(8); break;
                    case 24: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_SPI_Grand_102_7_8_9_10; if (slaveDev == null) slaveDev = new Device_SPI_Grand_102_7_8_9_10(9); break;
                    case 25: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_SPI_Grand_102_7_8_9_10; if (slaveDev == null) slaveDev = new Device_SPI_Grand_102_7_8_9_10(10); break;
                    // Index 0 and any index not listed above both fall back to Device_SPISC.
                    case 0:
                    default: slaveDev = ObjToStr.DeserializeFromString(CALRATOR.ModBus.SPISC.Properties.Settings.Default.SlaveSettingsStr) as Device_SPISC; if (slaveDev == null) slaveDev = new Device_SPISC(); break;
                }
                comboBoxDevice.Enabled = true;
                // Saves the combo's selected index, not selDid, so an override such as 14 is not
                // stored as the last device.
                CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastDevicce = comboBoxDevice.SelectedIndex;
            }
            comboBoxDevice.Tag = slaveDev;

            // Only these five types turn on the packet preamble. Note that "is" also matches
            // subclasses of the listed types.
            bool usePreamble = (slaveDev is PressureSensor_v201)
                || (slaveDev is PressureSensor_v115)
                || (slaveDev is GFG_A_438)
                || (slaveDev is GFG_A_02)
                || (slaveDev is GFG_A_03);

            checkBox2.Checked = usePreamble;
            checkBox2_CheckedChanged(checkBox2, EventArgs.Empty);

            if (usePreamble)
            {
                // Only three of the preamble types get fixed values here; GFG_A_02 and GFG_A_03
                // keep whatever the two controls already hold.
                if (slaveDev is PressureSensor_v201 || slaveDev is PressureSensor_v115 || slaveDev is GFG_A_438)
                {
                    numericUpDown3.Value = 0x55;
                    numericUpDown9.Value = 0xA;
                }
            }
            // Setting a NumericUpDown to its current value raises no ValueChanged, so both
            // handlers are called directly to apply the values in every case.
            numericUpDown3_ValueChanged(numericUpDown3, EventArgs.Empty);
            numericUpDown9_ValueChanged(numericUpDown9, EventArgs.Empty);

            groupBox12.Enabled = (slaveDev is AKO_00);
            groupBox12.Visible = (slaveDev is AKO_00);

            bool isGfgAdP4 = slaveDev is Device_GFG_A_dP4_VRG_01;
            label45.Enabled = isGfgAdP4;
            label45.Visible = isGfgAdP4;
            numericUpDownArcNumber.Enabled = isGfgAdP4;
            numericUpDownArcNumber.Visible = isGfgAdP4;
            label51.Enabled = isGfgAdP4;
            label51.Visible = isGfgAdP4;
            numericUpDown10.Enabled = isGfgAdP4;
            numericUpDown10.Visible = isGfgAdP4;

            // The extra tab is shown only for SPI Grand devices whose M_RevNum is 10 or more, and
            // it is removed for lower revisions and for all other types.
            if (slaveDev is Device_SPI_Grand_102_7_8_9_10)
            {
                Device_SPI_Grand_102_7_8_9_10 spigrand = (Device_SPI_Grand_102_7_8_9_10)slaveDev;
                if (spigrand.M_RevNum >= 10)
                {
                    if (!tabControl1.TabPages.Contains(tabPage9))
                    {
                        tabControl1.TabPages.Add(tabPage9);
                    }
                }
                else if (tabControl1.TabPages.Contains(tabPage9))
                {
                    tabControl1.TabPages.Remove(tabPage9);
                }
            }
            else if (tabControl1.TabPages.Contains(tabPage9))
            {
                tabControl1.TabPages.Remove(tabPage9);
            }

            // tabPage3 and tabPage4 are added and removed as a pair, using tabPage3 as the marker
            // for both.
            if (slaveDev is Device_SPISC)
            {
                if (!tabControl1.TabPages.Contains(tabPage3))
                {
                    tabControl1.TabPages.Add(tabPage3);
                    tabControl1.TabPages.Add(tabPage4);
                }
            }
            else
            {
                if (tabControl1.TabPages.Contains(tabPage3))
                {
                    tabControl1.TabPages.Remove(tabPage3);
                    tabControl1.TabPages.Remove(tabPage4);
                }
            }

            if (slaveDev is GFG_A_438 || slaveDev is GFG_A_02 || slaveDev is GFG_A_03)
            {
                if (!tabControl1.TabPages.Contains(tabPage6))
                {
                    tabControl1.TabPages.Add(tabPage6);
                }
            }
            else
            {
                if (tabControl1.TabPages.Contains(tabPage6))
                {
                    tabControl1.TabPages.Remove(tabPage6);
                }
            }
            // A disabled preamble check box forces the preamble off on the master as well,
            // whatever usePreamble chose above.
            if (mdev != null && !checkBox2.Enabled)
            {
                checkBox2.Checked = false;
                mdev.PacketPreambleS = null;
            }

            // Archive-capable devices get a 3500 ms response timeout and groups turned on. Each
            // type sets two register addresses in settings: the archive record request and the
            // event journal select. Groups are turned off again further down if the device defines
            // none.
            if ((slaveDev is GFG_A_01_VRG || slaveDev is GFG_A_03_VRG || slaveDev is AKO_00 || slaveDev is Device_GFG_A_dP4_VRG_01 || slaveDev is Device_TFG2S_VRG_01 || slaveDev is Device_SPI_Grand_102_7_8_9_10 || slaveDev is Device_SPI_Grand_00))
            {
                slaveDev.ResponseTimeOut = 3500;
                checkBoxUseGroups.Checked = true;
                if (slaveDev is GFG_A_01_VRG || slaveDev is GFG_A_03_VRG)
                {
                    tabPage5.Text = "Архив GFG-A";
                    tabPage7.Text = "Журнал событий GFG-A";
                    // GFG_A_01_VRG uses 0x4035/0x403C and GFG_A_03_VRG uses 0x401C/0x4023; in both
                    // cases the second address is 7 above the first.
                    if (slaveDev is GFG_A_01_VRG)
                    {
                        CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr = 0x4035;
                        CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastJEventSelectNumberAddress = 0x403C;
                    }
                    else
                    {
                        CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr = 0x401C;
                        CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastJEventSelectNumberAddress = 0x4023;
                    }
                    numericUpDown2.Value = CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr;
                    numericUpDown8.Value = CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastJEventSelectNumberAddress;
                }
                else
                {
                    if (slaveDev is AKO_00)
                    {
                        tabPage5.Text = "Архив КО";
                        tabPage7.Text = "Журнал событий КО";
                        CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr = 0x4160;
                        CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastJEventSelectNumberAddress = 0x4167;
                    }
                    else
                    {
                        if (slaveDev is Device_GFG_A_dP4_VRG_01)
                        {
                            tabPage5.Text = "Архив GFG-A dP4";
                            tabPage7.Text = "Журнал событий GFG-A dP4";
                            CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr = 0x4035;
                            // The journal address is derived as archive address + 7: 0x4035 + 7 =
                            // 0x403C here, 0x401B + 7 = 0x4022 for TFG-2S, and 0x401C + 7 = 0x4023
                            // for SPI Grand.
                            CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastJEventSelectNumberAddress = CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr + 7;
                        }
                        if (slaveDev is Device_TFG2S_VRG_01)
                        {
                            tabPage5.Text = "Архив TFG-2S";
                            tabPage7.Text = "Журнал событий TFG-2S";
                            CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr = 0x401B;
                            CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastJEventSelectNumberAddress = CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr + 7;
                        }
                        if (slaveDev is Device_SPI_Grand_102_7_8_9_10)
                        {
                            tabPage5.Text = "Архив SPI_Grand";
                            tabPage7.Text = "Журнал событий SPI_Grand";
                            CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr = 0x401C;
                            CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastJEventSelectNumberAddress = CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr + 7;

                            // The balance tab's fields are filled only when the tab is first
                            // added, so reselecting the same type keeps any text typed into them.
                            if (!tabControl1.TabPages.Contains(tabPageSPiChangeBalance))
                            {
                                // BitConverter.ToString writes bytes as dash-separated hex pairs,
                                // e.g. {0x01, 0xAB} becomes "01-AB".
                                textBoxRNDs.Text = BitConverter.ToString(Device_SPI_Grand_102_7_8_9_10.BAL_MakeControlMessage());
                                tabControl1.TabPages.Add(tabPageSPiChangeBalance);
                                // This assumes comboBox1 has at least one item; otherwise setting
                                // index 0 throws.
                                comboBox1.SelectedIndex = 0;

                                textBoxKm.Text = BitConverter.ToString(Device_SPI_Grand_102_7_8_9_10.BAL_Km);
                                textBoxKd.Text = BitConverter.ToString(Device_SPI_Grand_102_7_8_9_10.BAL_Kd);
                            }
                        }
                        else if (tabControl1.TabPages.Contains(tabPageSPiChangeBalance))
                        {
                            tabControl1.TabPages.Remove(tabPageSPiChangeBalance);
                        }
                    }
                    numericUpDown2.Value = CALRATOR.ModBus.SPISC.Properties.Settings.Default.GfgA_ArcRecRequestAddr;
                    numericUpDown8.Value = CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastJEventSelectNumberAddress;
                }
                // tabPage5 serves as the marker for the whole archive/journal trio of pages.
                if (!tabControl1.TabPages.Contains(tabPage5))
                {
                    tabControl1.TabPages.Add(tabPage5);
                    tabControl1.TabPages.Add(tabPage7);
                    tabControl1.TabPages.Add(tabPage8);
                }
                button5.Enabled = true;
            }
            else
            {
                if (tabControl1.TabPages.Contains(tabPage5))
                {
                    tabControl1.TabPages.Remove(tabPage5);
                    tabControl1.TabPages.Remove(tabPage7);
                    tabControl1.TabPages.Remove(tabPage8);
                }
            }
            // Also covers types outside the archive branch, where the removal inside that branch
            // is never reached.
            if (!(slaveDev is Device_SPI_Grand_102_7_8_9_10) && tabControl1.TabPages.Contains(tabPageSPiChangeBalance))
            {
                tabControl1.TabPages.Remove(tabPageSPiChangeBalance);
            }

            // SPISC and TFG_S_Conv devices share tabPage3, but groupBox16 on it is shown only for
            // SPISC.
            if (slaveDev is Device_SPISC || slaveDev is ModBusSlaveDeviceTFG_S_Conv)
            {
                if (!tabControl1.TabPages.Contains(tabPage3))
                {
                    tabControl1.TabPages.Add(tabPage3);
                }
                groupBox16.Visible = (slaveDev is Device_SPISC);
            }
            else
            {
                if (tabControl1.TabPages.Contains(tabPage3))
                {
                    tabControl1.TabPages.Remove(tabPage3);
                }
            }

            // The index comes from the combo's SelectedIndex, so it is within the item list unless
            // the stored setting was changed elsewhere.
            if (CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastDevicce >= 0)
            {
                comboBoxDevice.Text = comboBoxDevice.Items[CALRATOR.ModBus.SPISC.Properties.Settings.Default.LastDevicce].ToString();
            }

            SetFormName();

            // Variables are read by rising index until the first null. A device whose variable
            // list has a gap would therefore show only the entries before it.
            int varIdx = 0;
            ModBusVariable varObj = null;
            dataGridViewWorkVariables.Rows.Clear();

            do
            {
                varObj = slaveDev.GetVariableReference(varIdx++);
                if (varObj != null)
                {
                    int dataRowNum = dataGridViewWorkVariables.Rows.Add(varObj.Name);
                    // The row header shows the register address as four hex digits, e.g. 0x401B
                    // becomes "401B", and rows of grouped variables take the group's background
                    // color.
                    dataGridViewWorkVariables.Rows[dataRowNum].HeaderCell.Value = varObj.MemAddress.ToString("X4");
                    ModbusVariablesGroup varGroup = slaveDev.GetGroupByVariableRef(varObj);
                    if (varGroup != null)
                    {
                        dataGridViewWorkVariables.Rows[dataRowNum].DefaultCellStyle.BackColor =
                            varGroup.BackgroundColor;
                    }
                }
            }
            while (varObj != null);

            // A device with a null or empty group list cannot use groups, so the option is
            // disabled and unticked, overriding the earlier forced tick.
            checkBoxUseGroups.Enabled = (slaveDev.GroupsList != null) && (slaveDev.GroupsList.Count > 0);
            if (!checkBoxUseGroups.Enabled)
            {
                checkBoxUseGroups.Checked = false;
            }


            // The unit ID is taken from the address control before the device is attached to the
            // master.
            slaveDev.UnitID = (byte)numericUpDownAddress.Value;
            mdev.AddSlaveDevice(slaveDev);
            // The larger of the device's own timeout and the UI value wins. For example, a device
            // at 3500 ms with the UI at 2.0 s raises the UI to 3.5; with the UI at 5.0 the device
            // is set to 5000 ms.
            if (slaveDev.ResponseTimeOut > (int)(numericUpDownTimeout.Value * 1000))
            {
                numericUpDownTimeout.Value = (decimal)(slaveDev.ResponseTimeOut) / 1000M;
            }
            else
            {
                slaveDev.ResponseTimeOut = (int)(numericUpDownTimeout.Value * 1000);
            }

            // Restores a pending scroll position once, then clears it; an index past the new row
            // count is dropped without scrolling.
            if (m_selRowNumber >= 0)
            {
                if (m_selRowNumber < dataGridViewWorkVariables.RowCount)
                {
                    dataGridViewWorkVariables.FirstDisplayedScrollingRowIndex = m_selRowNumber;
                }
                m_selRowNumber = -1;
            }

            // This runs after UnitID was copied from the control, so it changes the control's
            // value; the device attached above keeps the earlier address.
            if (slaveDev is GFG_A_438 || slaveDev is GFG_A_02 || slaveDev is GFG_A_03)
            {
                numericUpDownAddress.Value = 2;
            }
        }

        /// <summary>
        /// The master's event is re-posted with BeginInvoke so that the handling method runs on the
        /// thread that owns groupBoxState. The call returns without waiting for it.
        /// </summary>
        void mdev_ConnectionStateChangedEvent(object sender, StateChangedEventArgs e)
        {
            groupBoxState.BeginInvoke(ConnectionStateChangedDelegate, new object[] { sender, e});
        }

        /// <summary>
        /// Runs on the UI thread. It updates the packet counters, logs messages and colors the
        /// state box by event type; types not listed in the switch change nothing except the check
        /// below.
        /// </summary>
        void mdev_ConnectionStateChangedEventInvokeImpl(object sender, StateChangedEventArgs e)
        {
            switch (e.TypeOfAction)
            {
                case ModBusMasterState.ScanNotResult:
                    numericUpDownPBad.Value = e.EventCounters.BadPackets;
                    numericUpDownPLost.Value = e.EventCounters.LostPackets;
                    numericUpDownPSended.Value = e.EventCounters.SendedPackets;
                    numericUpDownPNSended.Value = e.EventCounters.UnsendedPackets;

                    // Scan results get a timestamp prefix; the other logged messages are written
                    // as they are.
                    if (!string.IsNullOrEmpty(e.Message))
                    {
                        listBoxErrors.AppendText(DateTime.Now.ToLongTimeString() + " -> " + e.Message);
                        listBoxErrors.AppendText("\r\n");
                        listBoxErrors.ScrollToCaret();
                    }
                    break;
                case ModBusMasterState.Connected:
                    groupBoxState.BackColor = Color.GreenYellow;
                    break;
                case ModBusMasterState.Disconnected:
                    groupBoxState.BackColor = SystemColors.Control;
                    break;
                case ModBusMasterState.PacketSendedSuccessed:
                    // A success event without a message still writes the fallback text, so every
                    // such event adds a log line.
                    listBoxErrors.AppendText(string.IsNullOrEmpty(e.Message) ?
                        "Error Send Error" : e.Message);
                    listBoxErrors.AppendText("\r\n");
                    listBoxErrors.ScrollToCaret();
                    break;
                case ModBusMasterState.Error:
                    if (!string.IsNullOrEmpty(e.Message))
                    {
                        listBoxErrors.AppendText(e.Message);
                        listBoxErrors.AppendText("\r\n");
                        listBoxErrors.ScrollToCaret();
                    }
                    break;
            }
            // Error rate = (bad + lost) / sent × 100, computed only on scan results and only when
            // sent is non-zero so as not to divide by zero. For example, 3 bad + 2 lost of 100
            // sent shows "5.0%".
            if ((e.TypeOfAction == ModBusMasterState.ScanNotResult) && (numericUpDownPSended.Value != 0))
            {
                labelErrorsIOPercent.Text =
                    string.Format("Ошибок ввода/вывода: {0,3:F1}%",
                    ((numericUpDownPBad.Value + numericUpDownPLost.Value) / numericUpDownPSended.Value) * 100);
            }
        }
    }
}
