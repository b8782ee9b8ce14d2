/*
 * Runs the serial-port session of the operator form and everything done over it: opening and
 * closing the port, reading and writing the variables listed in the work grid, saving state on
 * exit, starting firmware updates and reading device archives. Every action goes through the
 * shared master `mdev`, whose slave number 0 holds the variable list that the grid rows mirror by
 * index. `mdev.Connect` must succeed in `buttonOpenPort_Click` before reads are possible, and that
 * handler turns on the read buttons that `buttonClosePort_Click` turns off again. Port parameters,
 * the ticked poll rows, intervals and the serialized slave device are kept in `Settings.Default`
 * between runs. An open modem session (`m_ATModem`) is hung up through a dialog before the port is
 * released.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using Microsoft.VisualBasic;
using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;
using CALRATOR.ModBus.SPISC.Properties;
using SPIAPI;

namespace CALRATOR.ModBus.SPISC
{
    // АРМ Концентратора СПГ со старым протоколом SC_POST, версия в Форм1.P_CurSWVer
    public partial class Form1 : Form
    {
        /// <summary>
        /// Takes the port parameters from the settings control, connects, and on success stores
        /// them in user settings so the next run starts with the same port.
        /// </summary>
        private void buttonOpenPort_Click(object sender, EventArgs e)
        {
            groupBox8.Text = "Связь через модем";
            buttonOpenPort.Enabled = false;
            // Only an RTU master has serial `PortSettings`; for any other master type nothing
            // below runs.
            ModBusMasterDeviceRTU m = mdev as ModBusMasterDeviceRTU;
            if (m != null)
            {
                m.PortSettings = comPortSettingsUserControl.GetSerialPortIOSettings();
                if (mdev.Connect())
                {
                    // `DoWork` is raised before any read is started, and `buttonClosePort_Click`
                    // and `Form1_FormClosing` lower it before disconnecting.
                    mdev.DoWork = true;
                    buttonOpenPort.Enabled = false;
                    buttonClosePort.Enabled = true;
                    UserControlsEnabled = true;
                    Settings.Default.LastUsedCOMPort = m.PortSettings.SerialPortName;
                    Settings.Default.LastCOMPortSpeed = m.PortSettings.SerialPortBaudRate;
                    // Settings store parity as a small integer: Even becomes 1, Odd becomes 2, and
                    // None, Mark or Space all become 0.
                    switch (m.PortSettings.SerialPortParity)
                    {
                        case Parity.Even: Settings.Default.LastCOMPortParity = 1; break;
                        case Parity.Odd: Settings.Default.LastCOMPortParity = 2; break;
                        default: Settings.Default.LastCOMPortParity = 0; break;
                    }
                    // Stop bits are stored the same way: One is 1, OnePointFive is 2, Two is 3,
                    // and None is 0.
                    switch (m.PortSettings.SerialPortStopBits)
                    {
                        case StopBits.One: Settings.Default.LastCOMPortStopBits = 1; break;
                        case StopBits.OnePointFive: Settings.Default.LastCOMPortStopBits = 2; break;
                        case StopBits.Two: Settings.Default.LastCOMPortStopBits = 3; break;
                        default: Settings.Default.LastCOMPortStopBits = 0; break;
                    }
                    radioButtonReadRec.Enabled = mdev.IsConnected;
                    // Reading whole archives is offered only for device list entry 0, the SPi
                    // branch of `button2_Click`.
                    radioButtonReadAll.Enabled = comboBoxDevice.SelectedIndex == 0 && mdev.IsConnected;
                    // The change handlers are called directly so the dependent controls follow the
                    // new Enabled states at once.
                    radioButtonReadRec_CheckedChanged(radioButtonReadRec, EventArgs.Empty);
                    radioButtonReadAll_CheckedChanged(radioButtonReadRec, EventArgs.Empty);
                    buttonReadJournal.Enabled = true;
                    buttonCall.Enabled = true; // кнопка управления модемом
                }
                else
                {
                    buttonReadJournal.Enabled = false;
                    radioButtonReadRec.Enabled = false;
                    radioButtonReadAll.Enabled = false;
                    buttonOpenPort.Enabled = true;
                    buttonClosePort.Enabled = false;
                    // On failure the controls go back to the closed-port state and the master's
                    // own error text is shown.
                    MessageBox.Show(mdev.ErrorMessage, "Не могу подключиться к порту " + m.PortName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Port parameters stay editable only while the port is closed, because they are
                // read only at open time.
                comPortSettingsUserControl.Enabled = buttonOpenPort.Enabled;
            }
        }

        /// <summary>
        /// Stops the work loop, hangs up any modem, disconnects, then switches every port-dependent
        /// control off.
        /// </summary>
        private void buttonClosePort_Click(object sender, EventArgs e)
        {
            mdev.DoWork = false;
            if (m_ATModem != null)
            {
                // The hang-up dialog runs before `Disconnect`, while the port is still open for
                // the modem commands.
                FormDisconnectModem fdm = new FormDisconnectModem(m_ATModem);
                fdm.ShowDialog();
                m_ATModem = null;
                groupBox8.Text = "Связь через модем";
                buttonCall.Text = "Управление модемом";
            }
            mdev.Disconnect();
            
            buttonOpenPort.Enabled = true;
            buttonClosePort.Enabled = false;
            // Auto-update is switched off by hand, and its handler is called directly so polling
            // stops together with the port.
            if (checkBoxAutoUpdate.Checked) 
            { 
                checkBoxAutoUpdate.Checked = false;
                checkBoxAutoUpdate_CheckedChanged(checkBoxAutoUpdate, null);
            }
            comPortSettingsUserControl.Enabled = buttonOpenPort.Enabled;
            UserControlsEnabled = false;
            radioButtonReadRec.Enabled = false;
            radioButtonReadAll.Enabled = false;
            buttonReadArc.Enabled = false;
            buttonGetRecord.Enabled = false;
            buttonReadJournal.Enabled = false;
            buttonCall.Enabled = false;
        }

        /// <summary>
        /// Opens the property editor for a new variable and, when the user confirms with Yes, adds
        /// it to slave 0 and as a grid row.
        /// </summary>
        private void buttonAddVariable_Click(object sender, EventArgs e)
        {
            ModBusSlaveDevice s = mdev.GetSlaveDeviceReferenceByNum(0);
            FormEditVariableProperties fEdit = new FormEditVariableProperties();
            // The editor gets the current variable list so the new entry can be judged against the
            // existing ones.
            fEdit.LoadVariableProperties(s.GetVariablesIList(), 0, false);
            fEdit.ShowDialog();
            if (fEdit.DialogResult == DialogResult.Yes && fEdit.UserVariableSettings != null)
            {
                mdev.GetSlaveDeviceReferenceByNum(0).AddVariable(fEdit.UserVariableSettings);
                int idx = dataGridViewWorkVariables.Rows.Add(fEdit.UserVariableSettings.Name);
                // The row header shows the register address as four hex digits; address 160 is
                // shown as "00A0".
                dataGridViewWorkVariables.Rows[idx].HeaderCell.Value = fEdit.UserVariableSettings.MemAddress.ToString("X4");
            }
            fEdit.Dispose();
        }

        /// <summary>
        /// Handles the read button in the grid: it reads either the whole group that holds the
        /// clicked variable or only that variable, and shows the outcome in the value cell.
        /// </summary>
        private void dataGridViewWorkVariables_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on header cells come with a negative index and are ignored.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;
            DataGridView dgv = sender as DataGridView;
            if (dgv.Columns[e.ColumnIndex].Name == "ColumnActionButtons")
            {
                // кнопка чтения переменной
                if (mdev.IsConnected)
                {
                    mdev.DoWork = true;
                    int i = e.RowIndex;
                    // With groups enabled, a variable that belongs to a group causes the whole
                    // group to be read in one request per register kind, and the method returns
                    // there.
                    if (checkBoxUseGroups.Checked)
                    {
                        ModBusSlaveDevice slaveDevice = mdev.GetSlaveDeviceReferenceByNum(0);
                        ModBusVariable selVar = slaveDevice.GetVariableReference(i);
                        ModbusVariablesGroup group = slaveDevice.GetGroupByVariableRef(selVar);
                        if (group != null)
                        {
                            // Считываем переменные, входящие в найденную группу
                            IList<ModBusVariable> avl = slaveDevice.GetVariablesIList(); // список всех переменных
                            List<int> selidx = new List<int>(); // номера (в Form1) выбранных переменных
                            int i1;
                            foreach (ModBusVariable mbv in group.Variables) // перебираем переменные группы
                            {
                                // Group members are matched to grid rows by segment and address,
                                // so a duplicate address in the list marks every matching row.
                                for(i1 = 0; i1 < avl.Count; i1++) // ищем выбранную переменную в списке переменных Form1
                                {
                                    if (mbv.Segment == avl[i1].Segment && mbv.MemAddress == avl[i1].MemAddress)
                                        selidx.Add(i1);
                                }
                            }
                            for (i1 = 0; i1 < selidx.Count; i1++)
                            {
                                // Matched value cells are blanked and their colour reset to the
                                // name cell's colour, and the grid is redrawn at once so the user
                                // sees the read start.
                                dgv[ColumnVarValue.Index, selidx[i1]].Value = null; // стереть значение
                                dgv[ColumnVarValue.Index, selidx[i1]].Style.BackColor = dgv["ColumnVarName", selidx[i1]].Style.BackColor;
                            }
                            dgv.Invalidate(); dgv.Update();
                            // 125 registers is the most a single Modbus register read returns, and
                            // 250 bytes holds them at two bytes each; a group's span must fit in
                            // these buffers.
                            ushort[] readBuf = new ushort [125];// буфер чтения
                            byte[] groupBuf = new byte[250]; // буфер для передачи группы
                            ModBusError mbt = ModBusError.NoError;
                            Tuple<ushort , ushort> localInfo;
                            // Item1 is the first register and Item2 the count; a count of 0 means
                            // the group has no holding registers and no request is sent.
                            localInfo = group.GetHRegistersInfo();
                            if (localInfo.Item2 > 0 )
                            {
                                if (mdev.ReadRegVariables(0, false, localInfo.Item1, localInfo.Item2, out mbt, readBuf))
                                {
                                    if (mbt == ModBusError.NoError)
                                    {
                                        for (int i2 = 0; i2 < localInfo.Item2; i2++)
                                        {
                                            // Each register is unpacked high byte first: 0x1234
                                            // becomes 0x12 then 0x34 at positions 2*i2 and 2*i2+1.
                                            groupBuf[2 * i2] = (byte)(readBuf[i2] >> 8);
                                            groupBuf[2 * i2 + 1] = (byte)(readBuf[i2] & 0xFF);
                                        }
                                        group.LoadRegisters(groupBuf, localInfo.Item1, localInfo.Item2, false);
                                    }
                                    else
                                        group.LastError = mbt;
                                }
                                else
                                    group.LastError = ModBusError.DeviceIsNotResponse;
                                // The auto-read progress handler is reused here to copy the
                                // group's values, or its `LastError`, into the grid rows.
                                Autoread_ProgressChanged(null, new ProgressChangedEventArgs(0, group)); // перезагрузить переменные группы
                            }
                            // Input registers are read in a separate request, with the flag
                            // `true`, and unpacked in the same way.
                            localInfo = group.GetIrRegistersInfo();
                            if (localInfo.Item2 > 0)
                            {
                                if (mdev.ReadRegVariables(0, true, localInfo.Item1, localInfo.Item2, out mbt, readBuf))
                                {
                                    if (mbt == ModBusError.NoError)
                                    {
                                        for (int i2 = 0; i2 < localInfo.Item2; i2++)
                                        {
                                            groupBuf[2 * i2] = (byte)(readBuf[i2] >> 8);
                                            groupBuf[2 * i2 + 1] = (byte)(readBuf[i2] & 0xFF);
                                        }
                                        group.LoadRegisters(groupBuf, localInfo.Item1, localInfo.Item2, true);
                                    }
                                    else
                                        group.LastError = mbt;
                                }
                                else
                                    group.LastError = ModBusError.DeviceIsNotResponse;
                                Autoread_ProgressChanged(null, new ProgressChangedEventArgs(0, group)); // перезагрузить переменные группы
                            }

                            return;
                        }
                    }
                    // For a single variable the value cell is cleared and recoloured first, so a
                    // failed read never leaves an old value showing.
                    dataGridViewWorkVariables.Rows[e.RowIndex].Cells["ColumnVarValue"].Style.BackColor = dataGridViewWorkVariables.Rows[e.RowIndex].Cells["ColumnVarName"].Style.BackColor;
                    dgv[ColumnVarValue.Index, e.RowIndex].Value = null; // стереть значение
                    dgv.Invalidate(); dgv.Update();
                    // если не группа, то одиночную переменную считываем
                    ModBusError mbError = ModBusError.NoError;
                    // The row index also serves as the variable index in slave 0, because the grid
                    // rows follow the variable list in order.
                    if (mdev.ReadVariableValue(0, i, out mbError))
                    {
                        ModBusVariable commonVariable = mdev.GetSlaveDeviceReferenceByNum(0).GetVariableReference(i);
                        dgv.Rows[i].Cells["ColumnVarValue"].Value = commonVariable.StringValue;
                    }
                    else
                    {
                        switch (mbError)
                        {
                            // No response, a bad checksum and an illegal-address exception are all
                            // shown as "no answer"; any other error is shown by its enum name.
                            case ModBusError.DeviceIsNotResponse:
                            case ModBusError.BadCRC:
                            case ModBusError.ExceptionIllegalDataAddress:
                                {
                                    dgv.Rows[e.RowIndex].Cells["ColumnVarValue"].Value = "НЕТ ОТВЕТА";
                                }
                                break;
                            default:
                                {
                                    dgv.Rows[e.RowIndex].Cells["ColumnVarValue"].Value = mbError.ToString();
                                }
                                break;
                        }
                    }
                }
                else
                    MessageBox.Show("Подключите устройство и повторите попытку", "Устройство не подключено", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Double-use of cell editing: on the name column it opens the variable's property editor,
        /// and on the value column it opens the value dialog that can write to the device.
        /// </summary>
        private void dataGridViewWorkVariables_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Variable properties can't be changed while auto-read is on, since the polling loop
            // uses the same list.
            if (!(mv_autoReadIsOn) && dataGridViewWorkVariables.Columns[e.ColumnIndex].Name == "ColumnVarName" && e.RowIndex >= 0)
            {
                // The first visible row is remembered before the grid is rebuilt.
                m_selRowNumber = dataGridViewWorkVariables.FirstDisplayedScrollingRowIndex;
                IList<ModBusVariable> avl = mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList();
                FormEditVariableProperties fEdit = new FormEditVariableProperties(avl, e.RowIndex, true);
                fEdit.ShowDialog();
                if (fEdit.DialogResult == DialogResult.Yes && fEdit.UserVariableSettings != null)
                {
                    mdev.GetSlaveDeviceReferenceByNum(0).ChangeVariableSettings(e.RowIndex, fEdit.UserVariableSettings);
                    LoadSlaveDevice(mdev.GetSlaveDeviceReferenceByNum(0), 14);  // перезагружаем весь контент
                    e.Cancel = true; // the rows were rebuilt, so the cell being edited is gone
                }
                fEdit.Dispose();
            }

            // Writing needs an open connection; a read-only variable is refused before the dialog
            // is shown.
            if (mdev.IsConnected && dataGridViewWorkVariables.Columns[e.ColumnIndex].Name == "ColumnVarValue")
            {
                ModBusVariable commonVariable = mdev.GetSlaveDeviceReferenceByNum(0).GetVariableReference(e.RowIndex);
                if (commonVariable != null)
                {
                    if (commonVariable.ReadOnly)
                    {
                        MessageBox.Show("Переменная только для чтения", "Недопустимая операция", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    bool wrCmd = false, wrOk = false;
                    ModBusError mbError = ModBusError.NoError;
                    FormEditVariableValue fEdit = new FormEditVariableValue(commonVariable);
                    fEdit.ShowDialog();
                    // Yes from the dialog means write the edited value to the device; OK means the
                    // dialog only read a value, which is shown on a light grey background.
                    if (fEdit.DialogResult == DialogResult.Yes) // пробуем записать значение в устройство
                    {
                        wrCmd = true;
                        wrOk = mdev.WriteVariableValue(0, e.RowIndex, out mbError);
                    }
                    else if (fEdit.DialogResult == DialogResult.OK)
                    {
                        dataGridViewWorkVariables.Rows[e.RowIndex].Cells["ColumnVarValue"].Value = mdev.GetSlaveDeviceReferenceByNum(0).GetVariableReference(e.RowIndex).StringValue;
                        dataGridViewWorkVariables.Rows[e.RowIndex].Cells["ColumnVarValue"].Style.BackColor = Color.LightGray; // пользователь что-то считал по этому адресу
                        wrCmd = false;
                    }

                    fEdit.Dispose();
                    if (wrCmd)
                    {
                        if (wrOk)
                        {
                            dataGridViewWorkVariables.Rows[e.RowIndex].Cells["ColumnVarValue"].Value = mdev.GetSlaveDeviceReferenceByNum(0).GetVariableReference(e.RowIndex).StringValue;
                        }
                        else
                        {
                            // When a write fails, the master's error text (or "???" if it has
                            // none) and the Modbus error name are written into the cell.
                            dataGridViewWorkVariables.Rows[e.RowIndex].Cells["ColumnVarValue"].Value = "НЕ ЗАПИСАНО" + (string.IsNullOrEmpty(mdev.ErrorMessage) ? "???" : mdev.ErrorMessage) + "???" + mbError.ToString();
                        }
                        // если пользователь что-то всё же записал...
                        dataGridViewWorkVariables.Rows[e.RowIndex].Cells["ColumnVarValue"].Style.BackColor = wrOk ? Color.LimeGreen : Color.Magenta;
                        return;
                    }
                }
                else
                    MessageBox.Show("commonVariable == null. Cancel");
            }
        }

        /// <summary>
        /// The estimated pass count simply follows the total pass count.
        /// </summary>
        private void numericUpDownAllPasses_ValueChanged(object sender, EventArgs e)
        {
            numericUpDownEstimatedPasses.Value = numericUpDownAllPasses.Value;
        }

        /// <summary>
        /// Saves the session to user settings and closes the device in order: stop work, record the
        /// ticked poll rows, stop polling and the worker, hang up the modem, save, then disconnect.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            mdev.DoWork = false;
            Settings.Default.LastSWVer = P_CurSWVer;
            List<int> selIdx = new List<int>(); // номера (в Form1) выбранных переменных
            int columnautoread = dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
            DataGridViewCheckBoxCell cb;
            // Rows whose auto-read box is ticked are stored by index and restored by index on the
            // next start, so they depend on the variable list keeping its order.
            foreach (DataGridViewRow item in dataGridViewWorkVariables.Rows)
            {
                cb = item.Cells[columnautoread] as DataGridViewCheckBoxCell;
                if (cb.Value != null)
                {
                    // IsPollTicked reads the box as the grid draws it, an open edit included.
                    if (IsPollTicked(cb))
                    {
                        selIdx.Add(item.Index); // выбранная строка/переменная
                    }
                }
            }
            // An empty string, not an empty array, stands for "no rows ticked".
            if (selIdx.Count > 0)
                Settings.Default.LastSelAOIndexes = ObjToStr.SerializeToString(selIdx.ToArray());
            else
                Settings.Default.LastSelAOIndexes = string.Empty;
            if (checkBoxAutoUpdate.Checked)
            {
                checkBoxAutoUpdate.Checked = false;
                checkBoxAutoUpdate_CheckedChanged(checkBoxAutoUpdate, null);
                // The two-second pauses give the polling cycle and the worker time to end on their
                // own, since cancellation only takes effect between cycles.
                Thread.Sleep(2000);
            }
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync(); // придется ждать пока завершится текущий цикл
                Thread.Sleep(2000);
            }
            if (checkBoxAutoUpdate.Checked)
            {
                checkBoxAutoUpdate.Checked = false;
                checkBoxAutoUpdate_CheckedChanged(checkBoxAutoUpdate, null);
            }
            if (m_ATModem != null)
            {
                FormDisconnectModem fdm = new FormDisconnectModem(m_ATModem);
                fdm.ShowDialog();
                m_ATModem = null;
                buttonCall.Text = "Связь через модем";
            }
            if (textBoxResultFile.Text.Length > 0)
                Settings.Default.LastResultFileName = textBoxResultFile.Text;
            Settings.Default.LastAutoUpdatewInterval = numericUpDownInterval.Value;
            Settings.Default.LastNumberOfPasses = numericUpDownAllPasses.Value;
            // Сохраняем настройки и выходим
            object devSettings = mdev.GetSlaveDeviceReferenceByNum(0);
            // попытка сохранить настройки SlaveDevice в настройках
            if (devSettings != null)
            {
                string settingsString;
                ObjToStr.SerializeToString(devSettings, out settingsString);
                Settings.Default.SlaveSettingsStr = settingsString;
            }
            Settings.Default.LastDevicce = comboBoxDevice.SelectedIndex;

            Settings.Default.Save();
            //если была открыта перед закрытием программы - закрываем
            if (dataExport != null)
                dataExport.Close();
            // `mdev` is set to null last, after which the handlers that check it for null do
            // nothing.
            mdev.Disconnect();
            mdev = null;
        }

        /// <summary>
        /// Chooses the firmware tool by the type of slave 0: the listed device types use the
        /// universal reflash form, `Device_SPISC` uses its own writer, and any other type gets a
        /// message.
        /// </summary>
        private void buttonFirmwareWriter_Click(object sender, EventArgs e)
        {
            ModBusSlaveDevice sld = mdev.GetSlaveDeviceReferenceByNum(0);
            if (sld is GFG_A_01_VRG || sld is AKO_00 || sld is Device_GFG_A_dP4_VRG_01
                || sld is Device_TFG2S_VRG_01 || sld is Device_SPI_Grand_102_7_8_9_10)
            {
                // The timeout box is in seconds and the slave timeout in milliseconds, so 1.5
                // becomes 1500.
                sld.ResponseTimeOut = (int)(this.numericUpDownTimeout.Value * 1000M);
                FormUniFWReflash form = new FormUniFWReflash(mdev);
                form.ShowDialog();
                form.Dispose();
            }
            else
            {
                if (sld is CALRATOR.ModBus.SPISC.Device_SPISC)
                {
                    FormWriteFirmware formWF = new FormWriteFirmware(mdev);
                    formWF.ShowDialog();
                    formWF.Dispose();
                }
                else
                    MessageBox.Show("Обновление ПО для данного устройства недоступно");
            }
        }

        /// <summary>
        /// Requests the slave ID report from device 0, parses it into `SlaveReportData`, and shows
        /// the raw bytes as dash-separated hex such as "01-A2-FF".
        /// </summary>
        private void buttonSlaveReport_Click(object sender, EventArgs e)
        {
            ModBusError mbError = ModBusError.NoError;
            byte[] rep;
            if (mdev.ReportSlaveID(0, out rep, out mbError))
            {
                SlaveReportData = new SolveNoModBusDeviceReportParser(rep, 0);
                textBoxBytes.Text = BitConverter.ToString(rep);
            }
            else
            {
                // A failure that still reports `NoError` means the device gave no reply at all, so
                // a separate message is shown for it.
                if (mbError == ModBusError.NoError)
                    MessageBox.Show("Не удалость получить информацию о приборе (нет ответа)", "Сбой получения данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show(string.Format("Не удалость получить информацию о приборе. Причина: {0}", mbError), "Сбой получения данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clicking this picture unlocks the device selector and, unless auto-read is running,
        /// starts adding a variable.
        /// </summary>
        private void pictureBox3_Click(object sender, EventArgs e)
        {
            comboBoxDevice.Enabled = true;
            if (!mv_autoReadIsOn)
                buttonAddVariable_Click(sender, e);
        }

        private void checkBoxDebugMode_CheckedChanged(object sender, EventArgs e)
        {
            if (mdev != null)
                mdev.DebugMode = checkBoxDebugMode.Checked;
        }

		/// <summary>
		/// Data recording follows this box only while an export window exists; without one
		/// `recordIsOn` keeps its value.
		/// </summary>
		private void checkBoxOnOffDataSend_CheckedChanged(object sender, EventArgs e)
        {
			    CheckBox chBox = sender as CheckBox;
			    if (dataExport != null)
				    if (chBox.Checked == true)
					    this.recordIsOn = true;
				    else
					    this.recordIsOn = false;
		}

        /// <summary>
        /// Same seconds-to-milliseconds conversion as in the firmware handler, applied on every
        /// change while the master exists.
        /// </summary>
        private void numericUpDownTimeout_ValueChanged(object sender, EventArgs e)
        {
            if (mdev != null)
                mdev.GetSlaveDeviceReferenceByNum(0).ResponseTimeOut = (int)(this.numericUpDownTimeout.Value * 1000M);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            listBoxErrors.ResetText();
        }
        #region Чтение и отображение данных сопловика +++
        /// <summary>
        /// Reads archive data for the selected device type into the archive grid; the pressed
        /// button stays disabled until the read routine turns the buttons back on.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Button clickedButton = sender as Button;
            clickedButton.Enabled = false;
            buttonMakeReportSPi.Enabled = false;
            buttonPrintReportSPi.Enabled = false;
            dataGridViewArcData.Rows.Clear();
            // An hour of -1 means daily records are wanted; the readers use this sign to choose
            // between the day and hour lists.
            int wantedhour = radioButtonH.Checked ? (int)numericUpDownHour.Value : -1;
            int wantedNum = (int)numericUpDownNumberOfRecords.Value;
            switch (comboBoxDevice.SelectedIndex)
            {
                case 0: // чтение данных СПи
                    {
                        // "Read all" searches the archive lists already held in memory, while
                        // "read record" asks the device through the read dialog.
                        if (radioButtonReadAll.Checked)
                            ReadSPi_Ex_Archives();
                        else
                            if (radioButtonReadRec.Checked)
                                ReadSPi_Ex_SingleRec(wantedhour, wantedNum);
                    }
                    break;
                case 1: // чтение Турбин со старым протоколом/tx
                    ReadTFG_S_Archives(wantedhour);
                    break;

                // An unknown device index starts no read, so the button is turned back on here.
                default: clickedButton.Enabled = true; break;
            }
        }
        /// <summary>
        /// Finds the picker's day in the stored hour or day archive and shows the first matching
        /// record, with a count of further matches.
        /// </summary>
        private void ReadSPi_Ex_Archives()
        {
            this.buttonGetRecord.Enabled = true;
            List<ArcSPi_SingleRecord> recordsList = this.radioButtonH.Checked ? this.HoursRecordsList : radioButtonD.Checked ? this.DaysRecordsList : null;
            if (recordsList == null)
                return;
            // The picker date is packed into the device's 16-bit date format and used as the
            // search key.
            ushort testWord = SPIConvert.SPIPackDate(dateTimePicker1.Value);
            bool inArc = recordsList != null && recordsList.Count > 0;
            int numberOfRecords = 0;
            
            if (inArc)
            {
                ArcSPi_SingleRecord requAsc = new ArcSPi_SingleRecord(testWord);
                // `BinarySearch` needs the list sorted by this comparer and may land on any record
                // of that day, so the two loops widen the range to the first and one-past-the-last
                // equal date: with dates A,B,B,B,C and a hit at 2 the range becomes 1 to 4.
                int indexac = recordsList.BinarySearch(requAsc, new ArcSPi_SingleRecordComparer());
                if(indexac >= 0) // найден
                {
                    int beginIndex = indexac;
                    int endIndex = indexac + 1;

                    // начало и конец зоны продления поиска
                    for (; (beginIndex > 0) && (recordsList[beginIndex-1].DateSPi == testWord); beginIndex--) ;
                    for (; (endIndex < recordsList.Count) && (recordsList[endIndex].DateSPi == testWord); endIndex++) ;

                    // In hour mode only records of that day whose unpacked hour equals the chosen
                    // hour count; the first one found is shown and each later one adds to
                    // `numberOfRecords`.
                    if (this.radioButtonH.Checked) // часы присутствуют, проверяем на ноль часов
                    {
                        int hourOfReading = (int)numericUpDownHour.Value;
                        int readingIndexsWTime = -1; // индекс первого нужного времени
                        for (int curIndex = beginIndex; curIndex != endIndex; curIndex++)
                        {
                            int curHourOfReading =  SPIConvert.SPIUnpackTime(recordsList[curIndex].TimeSPi).Hours;
                            if (curHourOfReading == hourOfReading)
                            {
                                if (readingIndexsWTime < 0) readingIndexsWTime = curIndex;
                                else
                                    numberOfRecords++;
                            }
                        }
                        requAsc = readingIndexsWTime<0 ? null : recordsList[readingIndexsWTime];
                    }
                    else
                    {
                        requAsc = recordsList[beginIndex];
                        // In day mode the first record of the day is shown, and the count is the
                        // number of records after it: range 1 to 4 gives 2.
                        numberOfRecords = endIndex - beginIndex - 1;
                    }

                    if (requAsc != null)
                    {
                        DateTime date = SPIConvert.SPIUnpackDateTime(requAsc.DateSPi, requAsc.TimeSPi);
                        // Hour records are shown with date and time, day records with the short
                        // date only.
                        string strAsc = this.radioButtonH.Checked ? date.ToString("dd.MM.yyyy HH:mm:ss") : date.ToShortDateString();
                        this.dataGridViewArcData.Rows.Add(strAsc, requAsc.GasVolumeNormal, requAsc.GasVolumeWork,
                            requAsc.Tavr, requAsc.Pavr, requAsc.ErrorsFlags, requAsc.ErrorsDuration,
                            requAsc.HourOfBegin, requAsc.RecDuration, requAsc.ReservedW1);
                    }
                    // The count label is updated only when there is more than the record shown.
                    if (numberOfRecords > 0)
                    {
                        label16.Text = "Найдено " + numberOfRecords + " совпадений";
                    }
                }
                else
                {
                    label16.Text = "Данные не найдены";
                }
            }
            else
            {
                label16.Text = "Выбранный архив пуст";
            }
        }

        /// <summary>
        /// Reads SPi archive records from the device for the picker date through the read dialog
        /// and lists every record it returns.
        /// </summary>
        private void ReadSPi_Ex_SingleRec(int hourData, int numberOfRecords)
        {
            if (!mdev.IsConnected)
            {
                MessageBox.Show("Откройте COM-порт и повторите попытку", "Устройство недоступно", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.buttonGetRecord.Enabled = true;
                return;
            }
            dataGridViewArcData.Rows.Clear();
            FormReadSPiArchieves rsa = new FormReadSPiArchieves(this.mdev, 0, this.dateTimePicker1.Value, FormReadSPiArchieves.ReadMode.SpiPart,
                hourData, numberOfRecords);
            if (rsa.ShowDialog() == DialogResult.OK)
            {
                // A negative hour takes the dialog's day list, any other value its hour list.
                List<ArcSPi_SingleRecord> arcContent = hourData < 0 ? rsa.DaysRecordsList : rsa.HoursRecordsList;
                if (arcContent != null && arcContent.Count > 0)
                {
                    DateTime date;
                    foreach (ArcSPi_SingleRecord item in arcContent)
                    {
                        date = SPIConvert.SPIUnpackDateTime(item.DateSPi, item.TimeSPi);
                        if (hourData < 0)
                            //строку формируем из даты в формате день-месяц-год, записанную по дневному и часовому адресу-смещению
                            this.dataGridViewArcData.Rows.Add(date.ToString("dd.MM.yyyy HH:mm:ss"), item.GasVolumeNormal, item.GasVolumeWork,
                                item.Tavr, item.Pavr, item.ErrorsFlags, item.ErrorsDuration,
                                item.HourOfBegin, item.RecDuration, item.ReservedW1);
                        else
                            this.dataGridViewArcData.Rows.Add(date.ToString("dd.MM.yyyy HH:mm:ss"), item.GasVolumeNormal, item.GasVolumeWork,
                                item.Tavr, item.Pavr, item.ErrorsFlags, item.ErrorsDuration,
                                item.HourOfBegin, item.RecDuration, item.ReservedW1);
                    }
                }
            }
            else
            {
                this.label16.Text = "Считывание прервано";
            }
            rsa.Dispose();
            this.buttonGetRecord.Enabled = true;
            this.buttonMakeReportSPi.Enabled = true;
        }
        #endregion

        #region Чтение и отображение данных ТФГ +++
        /// <summary>
        /// Reads one archive record from a TFG device through the read dialog in its TFG mode.
        /// </summary>
        private void ReadTFG_S_Archives(int hourData) // чтение архивных записей со старым протоколом SC_POST
        {
            if (!mdev.IsConnected)
            {
                MessageBox.Show("Откройте COM-порт и повторите попытку", "Устройство недоступно", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.buttonGetRecord.Enabled = true;
                return;
            }
            FormReadSPiArchieves rsa = new FormReadSPiArchieves(this.mdev, 0, this.dateTimePicker1.Value, FormReadSPiArchieves.ReadMode.TfgConv,
                hourData, 1); // читаем только одну запись, период не имеет значения
            if (rsa.ShowDialog() == DialogResult.OK)
            {
                List<SingleTFGArcRecord> arcContent = rsa.TFGArcRecordsList;
                if (arcContent != null)
                {
                    // A single record is shown without an hour or error code; several records each
                    // show their hour in the first column and their error code.
                    if (arcContent.Count == 1)
                        dataGridViewArcData.Rows.Add(null, arcContent[0].Flow, null, arcContent[0].Temperature, arcContent[0].Pressure, null, arcContent[0].NSTime, null, null, null);
                    else
                    {
                        for (int i = 0; i < arcContent.Count; i++)
                            dataGridViewArcData.Rows.Add(arcContent[i].Hour, arcContent[i].Flow,
                                null, arcContent[i].Temperature, arcContent[i].Pressure, arcContent[i].NSCode, arcContent[i].NSTime, null, null, null);
                    }
                }
            }
            else
            {
                this.label16.Text = "Считывание прервано";
            }
            rsa.Dispose();
            this.buttonGetRecord.Enabled = true;
        }
        #endregion
    }
}
