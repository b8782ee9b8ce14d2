/*
 * Drives the archive and event-journal pages of the main form. Archive reads run in a modal
 * dialog, and the returned daily and hourly record lists are kept in DaysRecordsList and
 * HoursRecordsList. The day and hour radio-button handlers later use those lists to refill
 * dataGridViewArcData. Grid contents can be exported to the clipboard or to a delimited text file.
 * Journal rows are decoded by the static AddRowToJournalTable, and the journal read dialog
 * receives dataGridViewJournal directly. Other handlers write a gas mixture to holding registers,
 * run a modem session over the RTU serial port, and rebuild the slave device when the device type
 * changes.
 */
namespace CALRATOR.ModBus.SPISC
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.IO.Ports;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using CALRATOR.ModBusAPI;
    using CALRATOR.ModBusAPI.Forms;
    using SPIAPI;
    using SPUDBClient;
    using GALDELIX;

    public partial class Form1 : Form
    {
        /// <summary>
        /// A full archive read happens only when device index 0 is selected. For any other
        /// selection the handler does nothing.
        /// </summary>
        private void buttonReadArc_Click(object sender, EventArgs e)
        {
            // The grid is cleared before the dialog opens, so a cancelled read leaves it empty
            // rather than showing stale rows.
            this.dataGridViewArcData.Rows.Clear();
            if (this.comboBoxDevice.SelectedIndex == 0)
            {
                // Both lists are reset before reading. A cancelled read then leaves nothing for
                // the radio-button handlers to redisplay from the previous session.
                this.DaysRecordsList = null;
                this.HoursRecordsList = null;
                FormReadSPiArchieves f = new FormReadSPiArchieves(this.mdev, 0, this.dateTimePicker1.Value, FormReadSPiArchieves.ReadMode.SpiFULL, -1, 1);
                bool DaysListExist = false;
                bool HoursListExist = false;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.DaysRecordsList = f.DaysRecordsList;
                    this.HoursRecordsList = f.HoursRecordsList;
                    DaysListExist = (this.DaysRecordsList != null) && (this.DaysRecordsList.Count > 0);
                    HoursListExist = (this.HoursRecordsList != null) && (this.HoursRecordsList.Count > 0);
                    // The total counts a null list as zero. For example, 30 daily and 24 hourly
                    // records give "54", and 30 daily with a null hourly list gives 30.
                    int num = ((this.DaysRecordsList != null) ? this.DaysRecordsList.Count : 0) + ((this.HoursRecordsList != null) ? this.HoursRecordsList.Count : 0);
                    this.label16.Text = (DaysListExist || HoursListExist) ? $"Считано {num} записей" : "Архив пуст";
                    // Each radio button is enabled and checked only when its list holds records,
                    // so an empty kind of archive cannot be selected.
                    this.radioButtonH.Enabled = HoursListExist;
                    this.radioButtonH.Checked = HoursListExist;
                    this.radioButtonD.Enabled = DaysListExist;
                    this.radioButtonD.Checked = DaysListExist;
                    // The grid is cleared again after the radio buttons change, so that only the
                    // loops below add rows here.
                    this.dataGridViewArcData.Rows.Clear();
                    // When both lists have data, only the daily rows are shown at this point.
                    if ((this.DaysRecordsList != null) && (this.DaysRecordsList.Count > 0))
                    {
                        foreach (ArcSPi_SingleRecord rec in this.DaysRecordsList)
                        {
                            // Daily rows show the date alone and nine cells. The radioButtonD
                            // handler adds ReservedW1 as a tenth cell.
                            this.dataGridViewArcData.Rows.Add(new object[] { SPIConvert.SPIUnpackDate(rec.DateSPi).ToShortDateString(), rec.GasVolumeNormal, rec.GasVolumeWork, rec.Tavr, rec.Pavr, rec.ErrorsFlags, rec.ErrorsDuration, rec.HourOfBegin, rec.RecDuration });
                        }
                    }
                    else if ((this.HoursRecordsList != null) && (this.HoursRecordsList.Count > 0))
                    {
                        foreach (ArcSPi_SingleRecord rec in this.HoursRecordsList)
                        {
                            DateTime d = SPIConvert.SPIUnpackDate(rec.DateSPi);
                            TimeSpan t = SPIConvert.SPIUnpackTime(rec.TimeSPi);
                            // Hourly rows join the unpacked date and time into one timestamp with
                            // a two-digit year. The radioButtonH handler uses SPIUnpackDateTime
                            // and a four-digit year instead.
                            this.dataGridViewArcData.Rows.Add(new object[] { d.Add(t).ToString("dd.MM.yy HH:mm:ss"), rec.GasVolumeNormal, rec.GasVolumeWork, rec.Tavr, rec.Pavr, rec.ErrorsFlags, rec.ErrorsDuration, rec.HourOfBegin, rec.RecDuration });
                        }
                    }
                }
                else
                {
                    this.label16.Text = "Считывание прервано";
                }
                // On cancel both flags are still false here, so single-record reading stays
                // disabled until a read returns data.
                this.buttonGetRecord.Enabled = DaysListExist || HoursListExist;
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // explicitly.
                f.Dispose();
            }
        }

        /// <summary>
        /// Prepares the archive grid for the chosen device type. Index 0 allows full archive
        /// reading and selects it, and any other index switches to single-record mode. Column
        /// headers are then set from the header table for index 0 or 1. For other indices the
        /// columns are left as they were.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.dataGridViewArcData.Rows.Clear();
            this.radioButtonReadAll.Enabled = this.comboBoxDevice.SelectedIndex == 0;
            if (this.comboBoxDevice.SelectedIndex == 0)
            {
                this.radioButtonReadAll.Checked = true;
            }
            else
            {
                this.radioButtonReadRec.Checked = true;
            }
            string[] ColumnTitles = null;
            switch (this.comboBoxDevice.SelectedIndex)
            {
                case 0:
                    ColumnTitles = SPi_EX_HeaderText;
                    break;
                case 1:
                    ColumnTitles = TFG_S_HeaderText;
                    break;
            }
            if (ColumnTitles != null)
            {
                int colIndex = 0;
                while (true)
                {
                    // Walks the first Columns grid columns, so the selected header array must have
                    // at least Columns entries.
                    if (colIndex >= Columns)
                    {
                        break;
                    }
                    DataGridViewColumn col = this.dataGridViewArcData.Columns[colIndex];
                    // A null or empty title hides its column. This lets several device types share
                    // one grid while showing different sets of fields.
                    if (string.IsNullOrEmpty(ColumnTitles[colIndex]))
                    {
                        col.Visible = false;
                    }
                    else
                    {
                        col.Visible = true;
                        col.HeaderText = ColumnTitles[colIndex];
                    }
                    colIndex++;
                }
            }
        }

        /// <summary>
        /// Copies the accumulated error text to the clipboard. Empty text is skipped because
        /// Clipboard.SetText throws on a null or empty string.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            string ErrText = this.listBoxErrors.Text;
            if (!string.IsNullOrEmpty(ErrText))
            {
                Clipboard.SetText(ErrText);
            }
        }

        /// <summary>
        /// Sends a gas composition to the device, and only when the connection is open. After the
        /// editor closes with OK, the values are taken from the same mixture instance that was
        /// passed to it.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (!this.mdev.IsConnected)
            {
                MessageBox.Show("Откройте COM-порт и повторите попытку", "Устройство недоступно", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                GasMixtureTFG mixture = new GasMixtureTFG();
                GasMixtureEditForm form = new GasMixtureEditForm(mixture, 100.0);
                DialogResult ret = form.ShowDialog();
                form.Dispose();
                if (ret == DialogResult.OK)
                {
                    // The payload is 18 registers starting at address 40. That is nine
                    // single-precision values at two registers each: eight components, then
                    // Density_0C.
                    ushort address = 40;
                    ushort[] words = new ushort[0x12];
                    // Convert8BytesBlock overlays two floats on four 16-bit words. Each float is
                    // sent with its two words in swapped order (Word1 before Word0, Word3 before
                    // Word2), so the register order differs from the block's own numbering.
                    Convert8BytesBlock block = new Convert8BytesBlock();
                    block.Float0 = (float) mixture.Metan;
                    block.Float1 = (float) mixture.Etan;
                    words[0] = block.Word1;
                    words[1] = block.Word0;
                    words[2] = block.Word3;
                    words[3] = block.Word2;
                    block.Float0 = (float) mixture.Propan;
                    block.Float1 = (float) mixture.Butan;
                    words[4] = block.Word1;
                    words[5] = block.Word0;
                    words[6] = block.Word3;
                    words[7] = block.Word2;
                    block.Float0 = (float) mixture.Pentan;
                    block.Float1 = (float) mixture.Nitrogen;
                    words[8] = block.Word1;
                    words[9] = block.Word0;
                    words[10] = block.Word3;
                    words[11] = block.Word2;
                    block.Float0 = (float) mixture.CarbonDioxide;
                    block.Float1 = (float) mixture.Oxigen;
                    words[12] = block.Word1;
                    words[13] = block.Word0;
                    words[14] = block.Word3;
                    words[15] = block.Word2;
                    // Only Float0 is reloaded for the last value. Words 16 and 17 come from Word1
                    // and Word0, and the Float1 left over from the previous pair is not sent.
                    block.Float0 = (float) mixture.Density_0C;
                    words[0x10] = block.Word1;
                    words[0x11] = block.Word0;
                    ModBusError error = new ModBusError();
                    // The write counts as successful only when the call returns true and error
                    // stays zero. A zero error after a failed call means no reply or a corrupted
                    // one, and a nonzero error is shown as an exception code.
                    if (this.mdev.WriteRegVariables(0, address, ((ushort) words.Length), words, ref error) && (error == 0))
                    {
                        MessageBox.Show("Запись данных выполнена");
                    }
                    else
                    {
                        MessageBox.Show((error == 0) ? "Нет ответа или данные повреждены" : ("Исключение " + error.ToString()), "Ошибка чтения", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the slave device only when the selected index differs from the persisted
        /// LastDevicce. Reselecting the same device type leaves the current slave and its settings
        /// in place. The slave at position 0, if any, is removed by its UnitID, the stored settings
        /// string is emptied, and LoadSlaveDevice is called.
        /// </summary>
        private void comboBoxDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.LastDevicce != this.comboBoxDevice.SelectedIndex)
            {
                Properties.Settings.Default.LastDevicce = this.comboBoxDevice.SelectedIndex;
                ModBusSlaveDevice sl = this.mdev.GetSlaveDeviceReferenceByNum(0);
                if (sl != null)
                {
                    this.mdev.RemoveSlaveDeviceByID(sl.UnitID);
                }
                Properties.Settings.Default.SlaveSettingsStr = string.Empty;
                this.LoadSlaveDevice(null, 14);
            }
        }

        /// <summary>
        /// Runs on every change of the button's state, not only when it becomes checked. The hour
        /// selector is visible only while the button is checked.
        /// </summary>
        private void radioButtonH_CheckedChanged(object sender, EventArgs e)
        {
            this.dataGridViewArcData.Rows.Clear();
            this.numericUpDownHour.Visible = this.radioButtonH.Checked;
            if ((this.HoursRecordsList != null) && (this.HoursRecordsList.Count > 0))
            {
                foreach (ArcSPi_SingleRecord rec in this.HoursRecordsList)
                {
                    DateTime d = SPIConvert.SPIUnpackDateTime(rec.DateSPi, rec.TimeSPi);
                    // Hourly rows here carry ten cells, the last being ReservedW1, and use a
                    // four-digit year.
                    this.dataGridViewArcData.Rows.Add(new object[] { d.ToString("dd.MM.yyyy HH:mm:ss"), rec.GasVolumeNormal, rec.GasVolumeWork, rec.Tavr, rec.Pavr, rec.ErrorsFlags, rec.ErrorsDuration, rec.HourOfBegin, rec.RecDuration, rec.ReservedW1 });
                }
            }
        }

        /// <summary>
        /// Refills the grid with daily records on every state change of the day button. Each row
        /// has ten cells, including ReservedW1.
        /// </summary>
        private void radioButtonD_CheckedChanged(object sender, EventArgs e)
        {
            this.dataGridViewArcData.Rows.Clear();
            if ((this.DaysRecordsList != null) && (this.DaysRecordsList.Count > 0))
            {
                foreach (ArcSPi_SingleRecord rec in this.DaysRecordsList)
                {
                    this.dataGridViewArcData.Rows.Add(new object[] { SPIConvert.SPIUnpackDate(rec.DateSPi).ToShortDateString(), rec.GasVolumeNormal, rec.GasVolumeWork, rec.Tavr, rec.Pavr, rec.ErrorsFlags, rec.ErrorsDuration, rec.HourOfBegin, rec.RecDuration, rec.ReservedW1 });
                }
            }
        }

        /// <summary>
        /// Full archive reading is possible only in read-all mode with an open connection.
        /// </summary>
        private void radioButtonReadAll_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonReadArc.Enabled = this.radioButtonReadAll.Checked && this.mdev.IsConnected;
        }

        /// <summary>
        /// The hour and day selectors follow the single-record button, so they are disabled
        /// whenever the device is not connected.
        /// </summary>
        private void radioButtonReadRec_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonGetRecord.Enabled = this.radioButtonReadRec.Checked && this.mdev.IsConnected;
            this.radioButtonH.Enabled = this.buttonGetRecord.Enabled;
            this.radioButtonD.Enabled = this.buttonGetRecord.Enabled;
        }

        /// <summary>
        /// Adjusts the grid context menu for whichever grid opened it. If the source control is not
        /// a DataGridView, grid is null and the copy items are disabled. The save item is hidden
        /// for dataGridView4. The paste item appears only on dataGridView2 when the clipboard holds
        /// text.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            DataGridView grid = cms.SourceControl as DataGridView;
            bool gridHasRows = ((grid != null) && (grid.RowCount > 0)) ? true : false;
            this.toolStripCopy.Enabled = gridHasRows;
            this.toolStripMenuItem1.Enabled = gridHasRows;
            this.сохранитьВФавToolStripMenuItem.Visible = gridHasRows && !ReferenceEquals(grid, this.dataGridView4);
            this.вставитьИзБуфераToolStripMenuItem.Visible = Clipboard.ContainsText() && ReferenceEquals(grid, this.dataGridView2);
        }

        /// <summary>
        /// Copies visible columns and cells of the grid that opened the menu. The item's Tag
        /// selects the separator: "0" gives a semicolon, "1" gives a tab, and anything else gives a
        /// space. Every field, including the last, is followed by the separator. Two visible
        /// columns A and B with a tab therefore produce the header "A\tB\t" followed by CRLF. Null
        /// cell values become empty fields.
        /// </summary>
        private void CopyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            ContextMenuStrip cms = item.Owner as ContextMenuStrip;
            DataGridView table = cms.SourceControl as DataGridView;
            string txt = string.Empty;
            char sep = ' ';
            switch (item.Tag.ToString())
            {
                case "0":
                    sep = ';';
                    break;

                case "1":
                    sep = '\t';
                    break;
            }
            foreach (DataGridViewColumn c in table.Columns)
            {
                if (c.Visible)
                {
                    txt = txt + c.HeaderText;
                    txt = txt + sep;
                }
            }
            txt = txt + "\r\n";
            foreach (DataGridViewRow r in (IEnumerable) table.Rows)
            {
                for (int i = 0; i < r.Cells.Count; i++)
                {
                    if (r.Cells[i].Visible)
                    {
                        if (r.Cells[i].Value != null)
                        {
                            txt = txt + r.Cells[i].Value.ToString();
                        }
                        txt = txt + sep;
                    }
                }
                txt = txt + "\r\n";
            }
            Clipboard.SetText(txt);
        }

        /// <summary>
        /// Copies the archive grid when the sender is toolStripCopy, and the journal grid for any
        /// other item. Unlike CopyToClipboardToolStripMenuItem_Click, it includes hidden columns
        /// and puts separators only between fields. Columns A and B with Tag "0" give "A;B" with no
        /// trailing separator.
        /// </summary>
        private void toolStripCopy_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                DataGridView arcGrid;
                if (ReferenceEquals(sender, this.toolStripCopy))
                {
                    arcGrid = this.dataGridViewArcData;
                }
                else
                {
                    arcGrid = this.dataGridViewJournal;
                }
                string sep = " ";
                switch (item.Tag.ToString())
                {
                    case "0":
                        sep = ";";
                        break;

                    case "1":
                        sep = "\t";
                        break;
                }
                StringWriter strWriter = new StringWriter();
                // needSeparator becomes true once the first field is written, and from
                // then on a separator goes before each field.
                bool needSeparator = false;
                foreach (DataGridViewColumn col in arcGrid.Columns)
                {
                    if (needSeparator)
                    {
                        strWriter.Write(sep);
                    }
                    else
                    {
                        needSeparator = true;
                    }
                    strWriter.Write(col.HeaderText);
                }
                strWriter.WriteLine();
                foreach (DataGridViewRow row in (IEnumerable) arcGrid.Rows)
                {
                    needSeparator = false;
                    foreach (DataGridViewColumn col in arcGrid.Columns)
                    {
                        if (needSeparator)
                        {
                            strWriter.Write(sep);
                        }
                        else
                        {
                            needSeparator = true;
                        }
                        // A null cell value writes nothing, so the field stays empty but its
                        // separator is kept.
                        strWriter.Write(row.Cells[col.Index].Value);
                    }
                    strWriter.WriteLine();
                }
                Clipboard.SetText(strWriter.ToString());
            }
        }

        /// <summary>
        /// Saves the archive or journal grid as delimited text. The grid is chosen by the same
        /// sender test as toolStripCopy_Click, and the fields are joined the same way, with all
        /// columns included.
        /// </summary>
        private void сохранитьВФавToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView grd;
            bool isArchive;
            if (ReferenceEquals(sender, this.сохранитьВФавToolStripMenuItem))
            {
                grd = this.dataGridViewArcData;
                isArchive = true;
            }
            else
            {
                grd = this.dataGridViewJournal;
                isArchive = false;
            }
            this.saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // The suggested name combines the archive kind, taken from radioButtonH at save time,
            // or the journal label with today's date. The date uses the ddMMMyyyy format, so the
            // month abbreviation follows the current culture.
            this.saveFileDialog1.FileName = string.Format("{0} {1}", (isArchive ? (this.radioButtonH.Checked ? "Часовой архив" : "Суточный архив") : "Журнал"), DateTime.Now.ToString("ddMMMyyyy"));
            if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The first filter in the save dialog selects semicolon separators, and any other
                // filter selects tabs.
                string sep = (this.saveFileDialog1.FilterIndex == 1) ? ";" : "\t";
                StringWriter strWriter = new StringWriter();
                bool needSeparator = false;
                foreach (DataGridViewColumn col in grd.Columns)
                {
                    if (needSeparator)
                    {
                        strWriter.Write(sep);
                    }
                    else
                    {
                        needSeparator = true;
                    }
                    strWriter.Write(col.HeaderText);
                }
                strWriter.WriteLine();
                foreach (DataGridViewRow row in (IEnumerable) grd.Rows)
                {
                    needSeparator = false;
                    foreach (DataGridViewColumn col in grd.Columns)
                    {
                        if (needSeparator)
                        {
                            strWriter.Write(sep);
                        }
                        else
                        {
                            needSeparator = true;
                        }
                        strWriter.Write(row.Cells[col.Index].Value);
                    }
                    strWriter.WriteLine();
                }
                try
                {
                    // Encoding.Default writes the text in the system's default encoding. Any write
                    // failure is shown in a message box and is not rethrown.
                    File.WriteAllText(this.saveFileDialog1.FileName, strWriter.ToString(), Encoding.Default);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Ошибка сохранения в файл", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Opens the journal read dialog and hands it the journal grid, which starts out cleared.
        /// </summary>
        private void buttonReadJournal_Click(object sender, EventArgs e)
        {
            this.dataGridViewJournal.Rows.Clear();
            // The start time keeps only the date and the whole hour. For example, 14:37:12 becomes
            // 14:00:00 on the same day.
            DateTime dt = this.dateTimePickerJournal.Value.Date;
            dt = dt.AddHours((double) this.dateTimePickerJournal.Value.Hour);
            // The radio button picks which of the two function codes is passed to the read dialog.
            byte FuncCode = this.radioButtonJournalMessages.Checked ? ((byte) 50) : ((byte) 0x35);
            FormReadSPiJournal f = new FormReadSPiJournal(this.mdev, 0, dt, FuncCode, (int) this.numericUpDownJournalRecords.Value, this.dataGridViewJournal);
            this.DialogResult = f.ShowDialog();
            f.Dispose();
        }

        /// <summary>
        /// Decodes one raw journal word into a grid row. The upper 16 bits are the event code and
        /// the lower 16 bits are the sub-code.
        /// </summary>
        internal static void AddRowToJournalTable(DataGridView table, DateTime recTime, uint rawMsg)
        {
            ushort eCode = (ushort) (rawMsg >> 0x10);
            ushort subCode = (ushort) (rawMsg & 0xffff);
            string eClass = null;
            // The two top bits of the event code give the class. Shifting a 16-bit value right by
            // 14 leaves 0 to 3, and all four cases are handled, so eClass is never null. For
            // example, 0x4005 >> 14 = 1 gives the warning class, and 0xd001 >> 14 = 3 gives the
            // critical-error class.
            switch (eCode >> 14)
            {
                case 0:
                    eClass = "Сообщение";
                    break;

                case 1:
                    eClass = "Предупреждение";
                    break;

                case 2:
                    eClass = "Ошибка";
                    break;

                case 3:
                    eClass = "Критическая ошибка";
                    break;
            }
            string eText;
            // Text is matched on the whole event code, class bits included, so the same low bits
            // under a different class are a different event.
            switch (eCode)
            {
                case 1:
                    eText = "Отсутствует или неисправен датчик температуры";
                    break;

                case 2:
                    eText = "Отсутствует или неисправен датчик давления";
                    break;

                case 4:
                    eText = "Температура газа находится за пределами -40°С..+60°С";
                    break;

                case 8:
                    eText = "Измеренное значение давления превышает либо равняется 10МПа";
                    break;

                case 0x10:
                    eText = "Температура устройства находится в пределах -30°С..-25°С либо +50°С..+55°С";
                    break;

                case 0x20:
                    eText = "Температура устройства находится за пределами -30°С..+55°С";
                    break;

                case 0x40:
                    eText = "Пониженное напряжение питания";
                    break;

                case 0x80:
                    eText = "Повышенное напряжение питания";
                    break;

                case 0x100:
                    eText = "Ошибка канала измерения объема газа";
                    break;

                case 0x200:
                    eText = "Обнаружено срабатывание анализатора газа";
                    break;

                case 0x400:
                    eText = "Сброс устройства/выключение питания";
                    break;

                case 0x1001:
                    eText = "Смена системного времени";
                    break;

                case 0x1002:
                    eText = "Смена системной даты";
                    break;

                case 0x1003:
                    eText = "Смена расчетного часа";
                    break;

                case 0x1004:
                    eText = "Смена веса импульса";
                    break;

                case 0x1005:
                    eText = "Смена коэффициента сжимаемости газа";
                    break;

                case 0x1006:
                    eText = "Смена контрактной температуры";
                    break;

                case 0x1007:
                    eText = "Смена контрактного давления";
                    break;

                case 0x1008:
                    eText = "Смена контрактного рабочего объема";
                    break;

                case 0x1009:
                    eText = "Смена контрактного нормализованного объема";
                    break;

                case 0x2001:
                    eText = "Открытие клапана";
                    break;

                case 0x2002:
                    eText = "Закрытие клапана";
                    break;

                case 0x2003:
                    eText = "Смена адреса MODBUS";
                    break;

                case 0x2004:
                    eText = "Смена скорости обмена MODBUS";
                    break;

                case 0x2005:
                    eText = "Питание восстановлено";
                    break;

                case 0x2006:
                    eText = "Ошибка измерения давления устранена";
                    break;

                case 0x2007:
                    eText = "Ошибка измерения температуры устранена";
                    break;

                case 0x2008:
                    eText = "Ошибка измерения объема устранена";
                    break;

                case 0x2009:
                    eText = "Внешнее воздействие снято";
                    break;

                case 0x200a:
                    eText = "Утечка газа устранена";
                    break;

                case 0x200b:
                    eText = "Измеренное значение давления в допустимом диапазоне";
                    break;

                case 0x200c:
                    eText = "Измеренное значение температуры в допустимом диапазоне";
                    break;

                case 0x200d:
                    eText = "Измеренное значение объема в допустимом диапазоне";
                    break;

                case 0x4000:
                    eText = "Пониженное напряжение питания корректора";
                    break;

                case 0x4001:
                    eText = "Потеряны часовые записи";
                    break;

                case 0x4002:
                    eText = "Потеряны дневные записи";
                    break;

                case 0x4003:
                    eText = "Произошел спонтанный сброс устройства";
                    break;

                case 0x4004:
                    eText = "Ошибка измерения давления";
                    break;

                case 0x4005:
                    eText = "Ошибка измерения температуры";
                    break;

                case 0x4006:
                    eText = "Ошибка измерения объема газа";
                    break;

                case 0x4007:
                    eText = "Внешнее вмешательство в схему измерения";
                    break;

                case 0x4008:
                    eText = "Утечка газа";
                    break;

                case 0x4009:
                    eText = "Значение давления находится вне заданных пределов";
                    break;

                case 0x400a:
                    eText = "Значение температуры находится вне заданных пределов";
                    break;

                case 0x400b:
                    eText = "Значение объема газа находится вне заданных пределов";
                    break;

                case 0x5001:
                    eText = "Перезапуск прибора через время более 1 секунды";
                    break;

                case 0x8000:
                    eText = "Пониженное напряжение питания модема";
                    break;

                case 0x9001:
                    eText = "Ошибка чтения основных параметров";
                    break;

                case 0x9002:
                    eText = "Ошибка чтения контрактных параметров из EEPROM";
                    break;

                case 0x9003:
                    eText = "Ошибка чтения настроечных параметров из EEPROM";
                    break;

                case 0x9004:
                    eText = "Ошибка чтения параметров протокола MODBUS из EEPROM";
                    break;

                case 0x9005:
                    eText = "Ошибка чтения системных параметров из EEPROM";
                    break;

                case 0x9006:
                    eText = "Ошибка чтения паролей из EEPROM";
                    break;

                case 0xd001:
                    eText = "Ошибка сохранения часовой записи в архиве";
                    break;

                case 0xd002:
                    eText = "Ошибка сохранения дневной записи в архиве";
                    break;

                case 0xd003:
                    eText = "Ошибка сохранения основных параметров";
                    break;

                case 0xd004:
                    eText = "Ошибка сохранения контрактных параметров в EEPROM";
                    break;

                case 0xd005:
                    eText = "Ошибка сохранения настроечных параметров в EEPROM";
                    break;

                case 0xd006:
                    eText = "Ошибка сохранения параметров протокола MODBUS в EEPROM";
                    break;

                case 0xd007:
                    eText = "Ошибка сохранения системных параметров в EEPROM";
                    break;

                case 0xd008:
                    eText = "Ошибка сохранения паролей в EEPROM";
                    break;

                default:
                    // Unknown codes show the event code in decimal. For example, 0x1234 appears as
                    // 4660.
                    eText = "Неизвестная ошибка: код " + eCode.ToString();
                    break;
            }
            // Cells are added in this order: time, raw word, class, sub-code, text. The row header
            // is numbered from 1 using the index returned by Add.
            int rowIndex = table.Rows.Add(new object[] { recTime, rawMsg, eClass, subCode, eText });
            table.Rows[rowIndex].HeaderCell.Value = (rowIndex + 1).ToString();
        }

        /// <summary>
        /// Applies the address to the unit ID of slave number 0 as soon as the value changes.
        /// </summary>
        private void numericUpDownAddress_ValueChanged(object sender, EventArgs e)
        {
            this.mdev.GetSlaveDeviceReferenceByNum(0).UnitID = (byte) this.numericUpDownAddress.Value;
        }

        /// <summary>
        /// Manages the modem link over the RTU serial port and opens the port first if needed. If a
        /// data or voice call is active and the user confirms, the call is ended and the modem
        /// object is dropped. The handler then returns without dialling. Answering No continues to
        /// a new call dialog with a fresh modem object.
        /// </summary>
        private void buttonCall_Click(object sender, EventArgs e)
        {
            if (!this.mdev.IsConnected)
            {
                this.mdev.Connect();
            }
            if (this.m_ATModem != null)
            {
                if (((this.m_ATModem.State == StateEnum.CommCSD) || (this.m_ATModem.State == StateEnum.CommVoice)) && (MessageBox.Show("Идёт обмен данными по модему. Завершить сеанс связи?", "Модем занят", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                {
                    FormDisconnectModem f0 = new FormDisconnectModem(this.m_ATModem);
                    f0.ShowDialog();
                    this.m_ATModem = null;
                    this.buttonCall.Text = "Управление модемом";
                    this.groupBox8.Text = "Связь через модем";
                    return;
                }
            }
            // A modem can only be created on an open RTU master, because it is built on that
            // master's SerialPort.
            if (this.mdev.IsConnected && (this.mdev is ModBusMasterDeviceRTU))
            {
                this.m_ATModem = new UniATModem((this.mdev as ModBusMasterDeviceRTU).SerialPortIOInstance.SerialPort);
                FormCallDevice f = new FormCallDevice(this.m_ATModem);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.groupBox8.Text = "Связь через модем - ОК";
                    // Modem links get a response timeout of at least 5 seconds. For example, a
                    // value of 2 is raised to 5, and a value of 8 is kept.
                    if (this.numericUpDownTimeout.Value < 5.0M)
                    {
                        Properties.Settings.Default.ResponceTimeout = 5.0M;
                        this.numericUpDownTimeout.Value = 5.0M;
                    }
                    // The handler is called directly because setting an unchanged value does not
                    // raise ValueChanged. This way the timeout is applied to the device in every
                    // case.
                    this.numericUpDownTimeout_ValueChanged(this.numericUpDownTimeout, EventArgs.Empty);
                }
                else
                {
                    this.m_ATModem = null;
                    this.groupBox8.Text = "Связь по модему отсутствует";
                }
                f.Dispose();
            }
        }

        private void splitContainer4_Panel1_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Sends three fixed bytes straight to the serial port, bypassing the Modbus layer. Both
        /// buffers are emptied first so stale bytes are not counted. The handler waits for the
        /// first reply byte up to ten times at 500 ms each. It then keeps reading, pausing one
        /// second between reads, until no more bytes arrive. The received bytes are appended to
        /// listBoxErrors as hyphen-separated hex pairs, or as an empty line if nothing arrived.
        /// </summary>
        private void button4_Click_1(object sender, EventArgs e)
        {
            SerialPort serialPort = (this.mdev as ModBusMasterDeviceRTU).SerialPortIOInstance.SerialPort;
            byte[] buff = new byte[0x200];
            buff[0] = 1;
            buff[1] = 1;
            buff[2] = 0xfe;
            serialPort.DiscardInBuffer();
            serialPort.DiscardOutBuffer();
            serialPort.Write(buff, 0, 3);
            int dly = 10;
            do
            {
                Thread.Sleep(500);
                dly--;
            }
            while ((dly > 0) && (serialPort.BytesToRead == 0));
            int totalRecv = 0;
            do
            {
                int received = (serialPort.BytesToRead > 0) ? serialPort.Read(buff, totalRecv, serialPort.BytesToRead) : 0;
                totalRecv += received;
                Thread.Sleep(0x3e8);
            }
            while (serialPort.BytesToRead > 0);
            this.listBoxErrors.AppendText(BitConverter.ToString(buff, 0, totalRecv) + "\r\n");
            this.listBoxErrors.ScrollToCaret();
        }

        private void numericUpDownArcNumber_ValueChanged(object sender, EventArgs e)
        {
            // The control shows archive numbers starting from 1, while mv_ArcNumber is zero-based.
            // A displayed value of 1 is stored as 0.
            this.mv_ArcNumber = (ushort) (this.numericUpDownArcNumber.Value - 1);
        }
    }
}
