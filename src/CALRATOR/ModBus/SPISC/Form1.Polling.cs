/*
 * Reads a device's hourly or daily archive on a background worker and feeds each record into a
 * table and a report. Toggles Excel export and runs a polling loop that rereads selected Modbus
 * variables and optionally logs each pass. Also holds a 16-row coefficient table, the packet
 * preamble settings and a journal summary read. The polling and archive handlers share
 * backgroundWorker1 and slave 0 of mdev. Several handlers treat row N of dataGridViewWorkVariables
 * as variable N of the slave's variable list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Resources;
using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;

namespace CALRATOR.ModBus.SPISC
{
    partial class Form1
    {
        #region ТФГ2-С

        #region Архив

        /// <summary>
        /// Добавление записи из Архива в таблицу отчета
        /// </summary>
        /// <param name="newRecord">Запись</param>
        private void AddSingleTFG2S_RecordToReportTable(Device_TFG2S_VRG_01.ArchiveSingleRecord newRecord)
        {
            // The placeholder goes into empty cells and labels, and the totals check below looks
            // for it in the Vn column.
            const string noval = "-";

            // если данных за час нет - пустая строка
            if ((newRecord == null) || (newRecord.NoData))
            {
                // rv starts at 1, so a label that does not parse still yields row number 1.
                int rv = 1, rp;
                if (m_ReportId == 0)
                {
                    if (int.TryParse(labelRep_Nach.Text, out rp))
                    {
                        // In hourly mode the empty row is numbered by clock hour, counting from
                        // the report's start hour. With a start of 22 and 3 rows already present,
                        // rv is 25, which wraps to 1.
                        rv = rp + dataGridViewReport.RowCount;
                        if (rv >= 24)
                        {
                            rv = rv % 24;
                        }
                    }
                }
                else
                {
                    // In daily mode empty rows are numbered by position, so the fourth row gets 4.
                    rv = dataGridViewReport.RowCount + 1;
                }
                // The row has eleven cells: the number plus ten placeholders, matching the width
                // of the data row below.
                dataGridViewReport.Rows.Add(rv, noval, noval, noval, noval, noval, noval, noval, noval, noval, noval);
                return;
            }

            int rz;
            // строка в протокол
            rz = (m_ReportId == 0) ? newRecord.RecordDate.Hour : newRecord.RecordDate.Day;
            // The first cell is the record's hour in hourly mode and its day of the month
            // otherwise. Add returns the new row's index, which the totals check uses.
            int r = dataGridViewReport.Rows.Add(
                                        rz,
                                        noval,
                                        noval,
                                        noval,
                                        newRecord.Vn,
                                        newRecord.Vvost_n,
                                        newRecord.Vsum_n,
                                        newRecord.Tsr,
                                        newRecord.Psr,
                                        newRecord.Kod_NS,
                                        string.Format("{0} сек", newRecord.timeNS[newRecord.timeNS.Length - 1]));
            // обновление итогов
            if (dataGridViewReport.Rows.Cast<DataGridViewRow>().Take(r).All(row => noval.Equals(row.Cells[ColumnReport_Vn.Index].Value)))
            {
                // Take(r) covers only the rows above the new one, so this branch runs when all of
                // them are placeholder rows. For the first row r is 0, Take yields nothing and All
                // returns true.
                ColumnReport_Vr.Visible = false;
                ColumnReport_Vr_vost.Visible = false;
                ColumnReport_Vr_sum.Visible = false;

                // The first report row with data (the rows before it, if any, are empty) restarts
                // the totals and stores its cumulative Vsum_n as the baseline. Later rows only add
                // Vn, Vvost_n and the stop time.
                m_Rep_V[3] = newRecord.Vn;
                m_Rep_V[4] = newRecord.Vvost_n;
                m_Rep_V[5] = newRecord.Vsum_n;
                m_Rep_NSTime = new TimeSpan(0, 0, newRecord.timeNS[newRecord.timeNS.Length - 1]);
            }
            else
            {
                // Vn, Vvost_n and the stop time add up across rows. For example, 1.50 and 2.25
                // give 3.75.
                m_Rep_V[3] += newRecord.Vn;
                m_Rep_V[4] += newRecord.Vvost_n;
                m_Rep_NSTime = m_Rep_NSTime.Add(new TimeSpan(0, 0, newRecord.timeNS[newRecord.timeNS.Length - 1]));
            }

            // The Vr group of totals always shows the placeholder, matching the hidden Vr columns.
            labelRep_Vr.Text = noval;
            labelRep_Vvost_r.Text = noval;
            labelRep_Vsum_r.Text = noval;
            labelRep_Vn.Text = m_Rep_V[3].ToString("N2");
            labelRep_Vvost_n.Text = m_Rep_V[4].ToString("N2");
            // The Vsum total is the growth of the cumulative counter since the baseline row. With
            // a baseline of 100.50 and a current value of 130.75 it shows 30.25.
            labelRep_Vsum_n.Text = (newRecord.Vsum_n - m_Rep_V[5]).ToString("N2");
            // The stop time shows as a TimeSpan, so 3700 seconds reads 01:01:40.
            labelRep_NSTime.Text = m_Rep_NSTime.ToString();
        }

        //чтение архива ТФГ2-С в фоновом потоке
        private void ReadTFG2S_Archive_DoWork(object sender, DoWorkEventArgs e)
        {
            //чтение всей архивной информации по одной записи за час или за сутки - кнопка "Чтение всей информации"
            var args = e.Argument as Tuple<DateTime, int, ushort, ushort, bool, bool>;
            // Item1 is the first archive date and Item2 the number of records. Item3 goes to the
            // search-time request. Item4 selects the archive kind and the date step. Item5 and
            // Item6 must both be true for the search time to be sent.
            var worker = sender as BackgroundWorker;
            // изменение таймаута для чтения архива
            int oldTimeOut = this.mdev.GetSlaveDeviceReferenceByNum(0).ResponseTimeOut;
            try
            {
                string exceptResult = null;
                var categDate = args.Item1;
                // Archive reads get a 60000 ms response timeout. The finally block restores the
                // old one even if an exception escapes.
                this.mdev.GetSlaveDeviceReferenceByNum(0).ResponseTimeOut = 60000;
                worker.ReportProgress(-1, "Чтение данных архива...");
                {
                    string str;
                    // The loop ends after Item2 records, at the first non-empty error string, or
                    // on cancellation.
                    for (int i = 0; (string.IsNullOrEmpty(exceptResult)) && (i < args.Item2) && (!worker.CancellationPending); ++i)
                    {
                        // A 100 ms pause comes before each record request.
                        System.Threading.Thread.Sleep(100);
                        if (args.Item6 && args.Item5)
                        {
                            worker.ReportProgress(-1, "Отправка запроса с данными...");
                            // A non-empty return is an error text. It skips this record's read and
                            // ends the loop.
                            exceptResult = Device_TFG2S_VRG_01.SetTimeOfSearchArcRecord(mdev, categDate, args.Item3);
                            // The search date moves one hour, day or month depending on Item4.
                            // Other codes leave it unchanged, so every request would send the same
                            // date.
                            switch (args.Item4)
                            {
                                case 0x1000:
                                    categDate = categDate.AddHours(1);
                                    break;
                                case 0x2000:
                                    categDate = categDate.AddDays(1);
                                    break;
                                case 0x3000:
                                    categDate = categDate.AddMonths(1);
                                    break;
                            }
                            System.Threading.Thread.Sleep(100);
                        }
                        if (string.IsNullOrEmpty(exceptResult))
                        {
                            var record = Device_TFG2S_VRG_01.ReadSingleArcRecord(mdev, out str, args.Item4);
                            // A failed read becomes a NoData record. The report then still gets a
                            // numbered placeholder row for that slot.
                            if (record == null)
                            {
                                record = new Device_TFG2S_VRG_01.ArchiveSingleRecord();
                                record.NoData = true;
                            }
                            // Progress is a whole percentage. With Item2 = 24 and i = 12 it is 50.
                            // The record rides along as UserState.
                            worker.ReportProgress((i * 100) / args.Item2, record);
                        }
                    }
                }
                // A -1 percentage marks a status text rather than progress. The progress handler
                // shows it in label24.
                if (string.IsNullOrEmpty(exceptResult))
                {
                    worker.ReportProgress(-1, "Чтение данных архива завершено...");
                }
                else
                {
                    worker.ReportProgress(-1, "Ошибка чтения архива: " + exceptResult);
                }
            }
            catch (Exception e1)
            {
                // The exception text and stack go into Result for the completion handler.
                e.Result = e1.Message + " : " + e1.StackTrace;
            }
            finally
            {
                // This restore runs on success, on error and on cancellation.
                this.mdev.GetSlaveDeviceReferenceByNum(0).ResponseTimeOut = oldTimeOut;
            }
        }

        //чтение архива ТФГ2-С - отображение хода чтения
        private void ReadTFG2S_Archive_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Status messages only update the label and return. They never touch the progress
            // bars.
            if ((e.ProgressPercentage == -1) && (e.UserState is string))
            {
                this.label24.Visible = true;
                this.label24.Text = e.UserState as string;
                return;
            }
            if (e.UserState is Device_TFG2S_VRG_01.ArchiveSingleRecord)
            {
                AddSingleTFG2S_RecordToTable(e.UserState as Device_TFG2S_VRG_01.ArchiveSingleRecord);
                // A negative m_ReportId keeps records out of the report table; they are still
                // added to the main table.
                if (m_ReportId >= 0)
                {
                    AddSingleTFG2S_RecordToReportTable(e.UserState as Device_TFG2S_VRG_01.ArchiveSingleRecord);
                }
            }
            // Records arrive with percentages from 0 to under 100, and both progress bars show the
            // same value.
            if (e.ProgressPercentage >= 0)
            {
                this.progressBar1.Visible = true;
                this.progressBar1.Value = e.ProgressPercentage;
                this.progressBar3.Visible = true;
                this.progressBar3.Value = e.ProgressPercentage;
            }
        }

        #endregion

        /// <summary>
        /// Действие при изменении значения флажка записи на диск
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                // A null version means Excel could not be found. The checkbox is then disabled and
                // relabelled.
                string ver = DataExporterExcel.GetExcelVersion();
                checkBox1.Enabled = (ver != null);
                if (ver == null)
                {
                    checkBox1.Text = "Excel";
                    return;
                }
                // A fresh exporter is created on every check and opened on the file path in
                // textBoxResultFile.
                this.dataExport = new DataExporterExcel();
                if (!dataExport.Open(this.textBoxResultFile.Text, false))
                {
                    // Unchecking raises CheckedChanged again at once. That re-entry runs the else
                    // branch on the exporter that failed to open.
                    checkBox1.Checked = false;
                    dataExport = null;
                    MessageBox.Show("Ошибка инициализации MS Excel");
                }
                else
                {
                    checkBox1.Text = "Excel " + dataExport.Version;
                }
            }
            else
            {
                if (this.dataExport != null)
                {
                    // Unchecking closes the open workbook and drops the exporter, so the next
                    // check opens a new one.
                    this.dataExport.Close();
                    this.dataExport = null;
                }
            }
        }

        #region Автоопрос

        /// <summary>
        /// Действие при изменении значения флажка автоопроса
        /// </summary>
        private void checkBoxAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            var check_s = this.checkBoxAutoUpdate;
            try
            {
                // The caption is the action the next click performs.
                checkBoxAutoUpdate.Text = check_s.Checked ? "ВЫКЛ" : "Включить";
                if (checkBoxAutoUpdate.Checked)
                {
                    // The firmware writer stays disabled while polling runs.
                    // Autoread_RunWorkerComplete enables it again.
                    this.buttonFirmwareWriter.Enabled = !check_s.Checked;
                    //нормализовать коллекцию выбранных ячеек
                    System.Collections.Generic.SortedSet<int> cells = new SortedSet<int>();
                    // A SortedSet keeps the ticked row indices unique and ascending, and the
                    // polling loop walks them in that order.
                    int column_AR_index = this.dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
                    foreach (DataGridViewRow row in this.dataGridViewWorkVariables.Rows)
                    {
                        var cell = row.Cells[column_AR_index] as DataGridViewCheckBoxCell;
                        // Cells never ticked hold null and are skipped before IsPollTicked is
                        // called.
                        if (cell.Value!=null)
                            if (IsPollTicked(cell))
                            {
                                cells.Add(row.Index);
                            }
                    }

                    //проверка условий запуска автоопроса
                    if (this.backgroundWorker1.IsBusy)
                    {
                        MessageBox.Show("Обработчик команд занят. Завершите выполняющиеся задачи и попробуйте снова");
                        // Setting Checked to false re-enters this handler. The return still runs
                        // the finally block, which unlocks the inputs.
                        check_s.Checked = false;
                        return;
                    }
                    // An empty selection would start a loop with nothing to read, so the start is
                    // refused.
                    if (cells.Count == 0)
                    {
                        MessageBox.Show("Выберите хотя бы одно поле для опроса и попробуйте снова");
                        check_s.Checked = false;
                        return;
                    }

                    //подготовка и запуск автоопроса
                    this.m_workerEventHandler_DoWork = new DoWorkEventHandler(Autoread_DoWork);
                    // The handlers are kept in fields so Autoread_RunWorkerComplete can detach
                    // exactly these delegates and leave backgroundWorker1 free for other tasks.
                    this.m_workerEventHandler_ProgressChanged = new ProgressChangedEventHandler(Autoread_ProgressChanged);
                    this.m_workerEventHandler_RunWorkerCompleted = new RunWorkerCompletedEventHandler(Autoread_RunWorkerComplete);
                    this.backgroundWorker1.DoWork += this.m_workerEventHandler_DoWork;
                    this.backgroundWorker1.ProgressChanged += this.m_workerEventHandler_ProgressChanged;
                    this.backgroundWorker1.RunWorkerCompleted += this.m_workerEventHandler_RunWorkerCompleted;
                    // mdev.DoWork is set here and cleared on stop along with the cancellation
                    // request.
                    this.mdev.DoWork = true;
                    // The interval is turned from seconds into milliseconds, so 1.5 becomes 1500.
                    // The third item is the number of passes.
                    this.backgroundWorker1.RunWorkerAsync(new Tuple<SortedSet<int>, int, int>(cells, (int)(this.numericUpDownInterval.Value * 1000m), (int)this.numericUpDownAllPasses.Value));
                    // The remaining-passes counter starts at the full count. Each finished pass
                    // lowers it through Autoread_ProgressChanged.
                    this.numericUpDownEstimatedPasses.Value = this.numericUpDownAllPasses.Value;
                    this.mdev.DebugMode = this.checkBoxDebugMode.Checked;
                }
                else
                {//останов автоопроса
                    // Stopping only asks the worker to cancel. Autoread_RunWorkerComplete runs the
                    // cleanup once the loop actually exits.
                    if (this.backgroundWorker1.IsBusy)
                    {
                        this.mdev.DoWork = false;
                        this.backgroundWorker1.CancelAsync();
                    }
                }
                this.pictureBox2.Visible = checkBoxAutoUpdate.Checked;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace, "Ошибка запуска/останова автоопроса - " + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                checkBoxAutoUpdate.Checked = false;
            }
            finally
            {
                // While polling runs, the interval, the pass count and the whole grid are locked,
                // so the tick set the worker was given cannot change under it.
                this.numericUpDownInterval.Enabled = !checkBoxAutoUpdate.Checked;
                this.numericUpDownAllPasses.Enabled = !checkBoxAutoUpdate.Checked;
                this.dataGridViewWorkVariables.ReadOnly = checkBoxAutoUpdate.Checked;
                // mv_autoReadIsOn mirrors the final checkbox state, including after a refused
                // start or an exception.
                this.mv_autoReadIsOn = checkBoxAutoUpdate.Checked;
                //исправление разовых параметров
                if (!this.dataGridViewWorkVariables.ReadOnly)
                {
                    // When the grid unlocks, the value and name columns are made editable again.
                    this.dataGridViewWorkVariables.Columns["ColumnVarValue"].ReadOnly = false;
                    this.dataGridViewWorkVariables.Columns["ColumnVarName"].ReadOnly = false;
                }
            }
        }

        //функция цикла выполнения автоопроса
        private void Autoread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Item1 is the set of ticked row indices, Item2 the pause in milliseconds, and Item3
            // the number of passes.
            var args = e.Argument as Tuple<SortedSet<int>, int, int>;
            var worker = sender as BackgroundWorker;
            try
            {
                var mdev = this.mdev;
                var slave = this.mdev.GetSlaveDeviceReferenceByNum(0);
                var var_list = slave.GetVariablesIList();
                //выборка всего списка - список переменных для опроса как фрагментами, так и поодиночке
                var toUpdate_group = new List<ModbusVariablesGroup>();
                // Variables that belong to a group are read through the group in one request.
                // Variables without a group are read alone.
                var toUpdate_var = new List<ModBusVariable>();
                foreach (int index in args.Item1)
                {
                    var var = slave.GetVariableReference(index);
                    var group = slave.GetGroupByVariableRef(var);
                    if (group == null)
                    {
                        toUpdate_var.Add(var);
                    }
                    else
                    {
                        // A group is queued only once, however many of its variables are ticked.
                        if (toUpdate_group.IndexOf(group) < 0)
                        {
                            toUpdate_group.Add(group);
                        }
                    }
                }
                //основной цикл перебора параметров
                ushort[] temp_arrayus = new ushort[125];
                // 125 registers is the Modbus limit for one read request, and the byte buffer
                // holds two bytes per register.
                byte[] temp_arraybt = new byte[250];
                ModBusError temperr = default(ModBusError);
                int asc;
                // i counts the remaining passes down to 1.
                int i = args.Item3;
                do
                {
                    //опрос фрагментов
                    foreach (ModbusVariablesGroup group in toUpdate_group)
                    {
                        //опрос HR
                        var range = group.GetHRegistersInfo();
                        // Item1 of the range is the start address and Item2 the register count. A
                        // group with no holding registers sends no HR request.
                        if (range.Item2 > 0)
                        {
                            // The error is cleared before each read, so the UI shows only the
                            // result of this read. A false return is stored as DeviceIsNotResponse.
                            group.LastError = ModBusError.NoError;
                            if (mdev.ReadRegVariables(0, false, range.Item1, range.Item2, ref temperr, temp_arrayus))
                            {
                                if (temperr == ModBusError.NoError)
                                {
                                    for (int k = 0; k < range.Item2; ++k)
                                    {
                                        // Each register is split high byte first, so 0x1234
                                        // becomes 0x12 then 0x34, before LoadRegisters decodes it.
                                        temp_arraybt[2 * k] = (byte)(temp_arrayus[k] >> 8);
                                        temp_arraybt[2 * k + 1] = (byte)(temp_arrayus[k] & 0xff);
                                    }
                                    // The last argument selects the segment: false for holding and
                                    // true for input registers.
                                    group.LoadRegisters(temp_arraybt, range.Item1, range.Item2, false);
                                }
                                else
                                {
                                    group.LastError = temperr;
                                }
                            }
                            else
                            {
                                group.LastError = ModBusError.DeviceIsNotResponse;
                            }
                            // A group is reported after every read attempt, successful or not, so
                            // the grid can show either the values or the error.
                            worker.ReportProgress(0, group);
                        }
                        // Cancellation is checked between the HR and IR reads and after each
                        // group, so a stop request waits for at most one read.
                        if (worker.CancellationPending)
                        {
                            break;
                        }

                        //опрос IR
                        range = group.GetIrRegistersInfo();
                        if (range.Item2 > 0)
                        {
                            group.LastError = ModBusError.NoError;
                            if (mdev.ReadRegVariables(0, true, range.Item1, range.Item2, ref temperr, temp_arrayus))
                            {
                                if (temperr == ModBusError.NoError)
                                {
                                    for (int k = 0; k < range.Item2; ++k)
                                    {
                                        temp_arraybt[2 * k] = (byte)(temp_arrayus[k] >> 8);
                                        temp_arraybt[2 * k + 1] = (byte)(temp_arrayus[k] & 0xff);
                                    }
                                    group.LoadRegisters(temp_arraybt, range.Item1, range.Item2, true);
                                }
                                else
                                {
                                    group.LastError = temperr;
                                }
                            }
                            else
                            {
                                group.LastError = ModBusError.DeviceIsNotResponse;
                            }
                            worker.ReportProgress(0, group);
                        }
                        if (worker.CancellationPending)
                        {
                            break;
                        }
                    }
                    //опрос переменных
                    foreach (ModBusVariable vr in toUpdate_var)
                    {
                        // A lone variable is read from the input segment when its Segment is
                        // Input, and from holding registers otherwise. Only a true return updates
                        // and reports it.
                        if (mdev.ReadRegVariables(0, vr.Segment == ModBusMemSegment.Input, vr.MemAddress, vr.Quantity, ref temperr, temp_arrayus))
                        {
                            for (int k = 0; k < vr.Quantity; ++k)
                            {
                                temp_arraybt[2 * k] = (byte)(temp_arrayus[k] >> 8);
                                temp_arraybt[2 * k + 1] = (byte)(temp_arrayus[k] & 0xff);
                            }
                            // The buffer holds just this variable's registers, so decoding starts
                            // at offset 0.
                            vr.SetValueFromPDUData(temp_arraybt, 0);
                            worker.ReportProgress(0, vr);
                        }
                        if (worker.CancellationPending)
                            break;
                    }
                    // A positive percentage is the remaining pass count and is sent after all of
                    // this pass's reads. Group and variable reports use 0 and never change the
                    // counter.
                    worker.ReportProgress(i); //отображение числа проходов
                    //задержка опроса
                    if ((i > 1) && (!worker.CancellationPending))
                    {
                        // The pause is split into 200 ms sleeps so cancellation is noticed
                        // quickly; 1000 ms gives five sleeps. The do-while always sleeps once, so
                        // any interval under 400 ms becomes 200 ms. After the last pass (i = 1)
                        // there is no pause.
                        asc = args.Item2 / 200;
                        do
                        {
                            System.Threading.Thread.Sleep(200);
                        } while ((--asc > 0) && (!worker.CancellationPending));
                    }
                } while ((--i > 0) && (!worker.CancellationPending));
            }
            catch (Exception e1)
            {
                // An exception ends all passes. Its text goes to Result, and the completion
                // handler shows it.
                e.Result = e1.Message + " : " + e1.StackTrace;
            }
        }

        //функция отображения результата обновления выборочных параметров
        private void Autoread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Reports still queued after the form starts closing are dropped.
            if (this.Disposing || this.IsDisposed)
                return;

            // Only the pass report has a positive percentage. Here the counter becomes i - 1, so 0
            // after the final pass.
            if (e.ProgressPercentage > 0)
            {
                // оставшееся число проходов
                this.numericUpDownEstimatedPasses.Value = e.ProgressPercentage - 1;

                // записи на диск                        
                if (recordIsOn && (dataExport != null))
                {
                    // номера записываемые параметров
                    List<int> ToWrite = new List<int>();
                    // The logged columns are the rows ticked now, in row order. The grid is locked
                    // while polling, so this matches the worker's set.
                    var col = this.dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
                    foreach (DataGridViewRow row in this.dataGridViewWorkVariables.Rows)
                    {
                        var cell = row.Cells[col] as DataGridViewCheckBoxCell;
                        if (cell.Value != null)
                            if (IsPollTicked(cell))
                            {
                                ToWrite.Add(row.Index);
                            }
                    }
                    // если имеются что записать
                    if (ToWrite.Count > 0)
                    {
                        // начало строки
                        if (dataExport.CurrentRow == 1)
                        {
                            // Row 1 of the sheet gets a header once: a timestamp title plus each
                            // ticked variable's name.
                            string[] start_line = new string[ToWrite.Count + 1];
                            start_line[0] = "Штамп времени";
                            for (int h = 1; h <= ToWrite.Count; h++)
                            {
                                start_line[h] = this.dataGridViewWorkVariables[ColumnVarName.Index, ToWrite[h - 1]].Value as string;
                            }
                            dataExport.WriteStartHeader(start_line);
                        }

                        // формирование записи
                        object[] line = new object[ToWrite.Count + 1];
                        // Each logged line starts with the local time of day when the pass report
                        // is handled.
                        line[0] = DateTime.Now.ToLongTimeString();

                        for (int h = 1; h <= ToWrite.Count; h++)
                        {
                            double test_value;
                            // Values that parse as double are written as numbers; anything else,
                            // such as an error text, is written as it stands.
                            if (double.TryParse(Convert.ToString(dataGridViewWorkVariables[ColumnVarValue.Index, ToWrite[h - 1]].Value), out test_value))
                            {
                                line[h] = test_value;
                            }
                            else
                            {
                                line[h] = dataGridViewWorkVariables[ColumnVarValue.Index, ToWrite[h - 1]].Value;
                            }
                        }
                        dataExport.WriteData(line);
                    }
                }
            }

            // A report carries either a group, a single variable or nothing. Pass reports carry
            // nothing and skip this part.
            var t_group = e.UserState as ModbusVariablesGroup;
            var t_var = e.UserState as ModBusVariable;
            if ((t_group != null) || (t_var != null))
            {
                int column_AR_index = this.dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
                var mslave = this.mdev.GetSlaveDeviceReferenceByNum(0);
                var mvars = mslave.GetVariablesIList();
                int ind;
                DataGridViewCheckBoxCell cell;
                if (t_group != null)
                {
                    foreach (var var in t_group.Variables)
                    {
                        // Grid rows are looked up by their index in the slave's variable list.
                        ind = mvars.IndexOf(var);
                        cell = this.dataGridViewWorkVariables[column_AR_index, ind] as DataGridViewCheckBoxCell;
                        // While the worker runs, only ticked rows of the group are refreshed, and
                        // untick-ed members keep their old value. When it is idle, every member
                        // row is written.
                        if (((!backgroundWorker1.IsBusy) || ((ind >= 0) && (cell != null) && (cell.Value != null) && IsPollTicked(cell))))
                        {
                            if (t_group.LastError == ModBusError.NoError)
                            {
                                // On success each member row gets its decoded value as text.
                                this.dataGridViewWorkVariables[ColumnVarValue.Index, ind].Value = var.StringValue;
                            }
                            else
                                if ((t_group.LastError == ModBusError.DeviceIsNotResponse) || (t_group.LastError == ModBusError.Timeout))
                                {
                                    // DeviceIsNotResponse and Timeout share one message. Other errors show
                                    // the enum name.
                                    this.dataGridViewWorkVariables[ColumnVarValue.Index, ind].Value = "НЕТ ОТВЕТА";
                                }
                                else
                                {
                                    this.dataGridViewWorkVariables[ColumnVarValue.Index, ind].Value = t_group.LastError.ToString();
                                }
                        }
                    }
                }
                else
                {
                    // A variable that is not in the list (index -1) is not shown.
                    ind = mvars.IndexOf(t_var);
                    if (ind >= 0)
                    {
                        this.dataGridViewWorkVariables[ColumnVarValue.Index, ind].Value = t_var.StringValue;
                    }
                }
            }
        }

        //выполнение кода при окончании автоопроса
        private void Autoread_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Detaching before anything else leaves backgroundWorker1 with no polling handlers, so
            // another task can attach its own.
            this.backgroundWorker1.DoWork -= this.m_workerEventHandler_DoWork;
            this.backgroundWorker1.ProgressChanged -= this.m_workerEventHandler_ProgressChanged;
            this.backgroundWorker1.RunWorkerCompleted -= this.m_workerEventHandler_RunWorkerCompleted;
            this.m_workerEventHandler_DoWork = null;
            this.m_workerEventHandler_ProgressChanged = null;
            this.m_workerEventHandler_RunWorkerCompleted = null;
            // Result is non-null only when Autoread_DoWork caught an exception.
            string ex = e.Result as string;
            if (ex != null)
            {
                MessageBox.Show(ex, "Ошибка при чтении данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The UI reset goes through the checkbox handler; the firmware writer, shut while polling
            // ran, is open again while the device is.
            this.buttonFirmwareWriter.Enabled = this.checkBoxAutoUpdate.Enabled;
            // Unchecking runs the checkbox handler, which unlocks the grid and inputs. If the user
            // already stopped polling, the box is already clear and no event fires.
            this.checkBoxAutoUpdate.Checked = false;
        }

        /// <summary>
        /// Выделяет только HR или IR 
        /// </summary>
        private void SelectOnlyHR_IR_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var vars = this.mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList();
            int column_AR_index = this.dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
            // The IR menu item ticks input variables. Any other sender ticks holding variables.
            ModBusMemSegment mem_seg = object.ReferenceEquals(sender, SelectIR_ToolStripMenuItem) ? ModBusMemSegment.Input : ModBusMemSegment.Holding;
            foreach (DataGridViewRow row in this.dataGridViewWorkVariables.Rows)
            {
                // The segment comes from the variable at the same index as the row.
                if (vars[row.Index].Segment == mem_seg)
                {
                    var cell = row.Cells[column_AR_index] as DataGridViewCheckBoxCell;
                    // true is the stored form every grid draws as ticked. A selected cell also gets
                    // its editing value set, so an open edit shows it as checked.
                    cell.Value = true;
                    if (cell.Selected)
                    {
                        cell.EditingCellFormattedValue = true;
                    }
                }
            }
        }

        /// <summary>
        /// Снятие выделения всех ячеек автоопроса
        /// </summary>
        private void снятьВыборToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int column_AR_index = this.dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
            foreach (DataGridViewRow row in this.dataGridViewWorkVariables.Rows)
            {
                var cell = row.Cells[column_AR_index] as DataGridViewCheckBoxCell;
                // Null is the unticked state that both polling loops skip.
                cell.Value = null;
                if (cell.Selected)
                {
                    cell.EditingCellFormattedValue = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Всплывающее меню регистров рабочей таблицы
        /// </summary>
        private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
            // Tick editing is blocked while polling, when the grid is read-only.
            this.SelectIR_ToolStripMenuItem.Enabled = !checkBoxAutoUpdate.Checked;
            this.снятьВыборToolStripMenuItem.Enabled = !checkBoxAutoUpdate.Checked;
            // Paste is offered only when the clipboard has text and at least one cell is selected.
            this.вставкаЗначенийToolStripMenuItem.Enabled = (Clipboard.ContainsText() && (this.dataGridViewWorkVariables.SelectedCells.Count > 0));
            // Group writing is offered only when group use is switched on.
            this.WriteGroupToolStripMenuItem.Enabled = this.checkBoxUseGroups.Checked;
        }

        /// <summary>
        /// Очистка поля значения в рабочей таблице
        /// </summary>
        private void очиститьЯчейкиToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Every value cell is cleared, ticked or not.
            int column_VAL_index = this.dataGridViewWorkVariables.Columns["ColumnVarValue"].Index;
            foreach (DataGridViewRow row in this.dataGridViewWorkVariables.Rows)
            {
                DataGridViewCell cell = row.Cells[column_VAL_index];
                cell.Value = null;
            }
        }

        /// <summary>
        /// Формирование значений для таблицы в 16 строк    
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The 16 rows are created only on the first visit to tabPage6. Later visits keep the
            // entered data.
            if ((object.ReferenceEquals(this.tabControl1.SelectedTab, this.tabPage6)) && (this.dataGridView2.RowCount == 0))
            {
                this.dataGridView2.RowCount = 16;
                foreach (DataGridViewRow row in this.dataGridView2.Rows)
                {
                    row.HeaderCell.Value = (row.Index + 1).ToString();
                }
            }
        }

        /// <summary>
        /// Передача коэффициентов из таблицы на ТРУБОПРОВОД
        /// </summary>        
        private void button7_Click(object sender, EventArgs e)
        {
            // Only column 2 cells holding a float are collected. Empty rows are skipped, so the
            // remaining ratios are written back to back.
            var f_list = new List<float>();
            foreach (DataGridViewRow row in this.dataGridView2.Rows)
            {
                if (row.Cells[2].Value is float)
                {
                    f_list.Add((float)row.Cells[2].Value);
                }
            }
            // At least ten ratios are needed before any write.
            if (f_list.Count < 10)
            {
                MessageBox.Show("Недостаточное количество коэффициентов");
            }
            else
            {
                ModBusError err = default(ModBusError);
                var var_list = this.mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList();
                ModBusVariable firstVar = null;
                foreach (var v in var_list)
                {
                    // The first write goes to the first input-segment variable whose address
                    // equals numericUpDown5. If none matches, nothing is written and no message
                    // appears.
                    if ((v.Segment == ModBusMemSegment.Input) && (v.MemAddress == this.numericUpDown5.Value))
                    {
                        firstVar = v;
                        break;
                    }
                }
                if (firstVar != null)
                {
                    var_list = this.mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList();
                    int mi = var_list.IndexOf(firstVar);
                    for (int h = 0; h < f_list.Count; ++h)
                    {
                        // Ratio h goes to the variable h places after the first one. With 12
                        // ratios and a start index of 40, variables 40 to 51 are written.
                        var_list[h + mi].StringValue = f_list[h].ToString();
                        // A false return or an exception code stops the writes at the first
                        // failure. Variables before it keep their new values.
                        if (!this.mdev.WriteVariableValue(0, h + mi, ref err) || (err != ModBusError.NoError))
                        {
                            MessageBox.Show((err == ModBusError.NoError) ? "Нет ответа или данные повреждены" : ("Исключение " + err.ToString()), "Ошибка записи", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Вычисление на ходу табличных коэфициентов
        /// </summary>
        private void dataGridView2_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Changes to column 2 are ignored, because writing the ratio below raises this event
            // again.
            if ((e.RowIndex < 0) || (e.ColumnIndex < 0) || (e.ColumnIndex == 2))
            {
                return;
            }
            var grid = sender as DataGridView;
            object t0val = grid[0, e.RowIndex].Value;
            object t1val = grid[1, e.RowIndex].Value;
            float t;
            // Cells may hold text until validation has run, so both inputs are parsed here.
            if ((t0val != null) && (!(t0val is float)))
            {
                if (float.TryParse(t0val.ToString(), out t))
                {
                    t0val = t;
                }
            }
            if ((t1val != null) && (!(t1val is float)))
            {
                if (float.TryParse(t1val.ToString(), out t))
                {
                    t1val = t;
                }
            }
            // Column 0 must be positive to avoid division by zero or by a negative. For 5 and 12.5
            // the ratio is 2.5. Otherwise the ratio cell is cleared.
            if ((t0val is float) && (t1val is float) && ((float)t0val > 0f))
            {
                grid[2, e.RowIndex].Value = (float)t1val / (float)t0val;
            }
            else
            {
                grid[2, e.RowIndex].Value = null;
            }
        }

        /// <summary>
        /// Проверка данных, вносимых в таблицу вручную
        /// </summary>
        private void dataGridView2_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if ((e.RowIndex < 0) || (e.ColumnIndex < 0) || (e.ColumnIndex == 2))
            {
                return;
            }
            var grid = sender as DataGridView;
            // The check uses the text being typed, not the stored value.
            string val = grid[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString();
            if (!string.IsNullOrEmpty(val))
            {
                float t0val;
                if (float.TryParse(val.ToString(), out t0val))
                {
                    // The parsed number is stored as a float, which the later "is float" checks
                    // rely on.
                    grid[e.ColumnIndex, e.RowIndex].Value = t0val;
                }
                else
                {
                    // Cancelling keeps the user in the cell until the text parses. Empty text is
                    // accepted as it stands.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Вставить данные в таблицу из буфера
        /// </summary>
        private void вставитьИзБуфераToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string cb_str = Clipboard.GetText();
            //проверить строку на формат (ниже - шаг за шагом)
            string[] lines = cb_str.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // c_ind starts at column 0 and keeps its last value across lines.
            int c_ind = 0;
            for (int j = 0; (j < lines.Length) && (j < 16); ++j)
            {
                var fline = lines[j].Split(new char[] { ';' });
                // A line with one field goes into the column of the first selected cell. Rows
                // always start at 0, whatever is selected.
                if ((fline.Length == 1) && (this.dataGridView2.SelectedCells.Count > 0))
                {
                    c_ind = this.dataGridView2.SelectedCells[0].ColumnIndex;
                }
                // At most two fields per line are used. A line "10;25" puts 10 in column c_ind and
                // 25 in the next column, which then fills in the ratio.
                for (int k = 0; (k < fline.Length) && (k < 2); ++k)
                {
                    float test;
                    // float.TryParse uses the current culture, so the decimal separator must match
                    // it. Unparsable fields clear their cell.
                    if (float.TryParse(fline[k], out test))
                    {
                        dataGridView2[c_ind + k, j].Value = test;
                    }
                    else
                    {
                        dataGridView2[c_ind + k, j].Value = null;
                    }
                }
            }
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (this.mdev != null)
            {
                this.numericUpDown3.Enabled = checkBox2.Checked;
                this.numericUpDown9.Enabled = checkBox2.Checked;
                if (checkBox2.Checked)
                {
                    // While the box is checked, the preamble takes its value from numericUpDown3.
                    this.mdev.PacketPreambleS = (byte)this.numericUpDown3.Value;
                    this.mdev.PacketPreambleDelayMS = (byte)this.numericUpDown9.Value;
                }
                else
                {
                    // A null PacketPreambleS is the off state that numericUpDown3_ValueChanged
                    // checks for. The delay is still copied.
                    this.mdev.PacketPreambleS = null;
                    this.mdev.PacketPreambleDelayMS = (byte)this.numericUpDown9.Value;
                }
            }
        }

        private void numericUpDown3_ValueChanged(object sender, EventArgs e)
        {
            // Changes to numericUpDown3 have no effect while the preamble is off.
            if ((this.mdev != null) && this.mdev.PacketPreambleS.HasValue)
            {
                this.mdev.PacketPreambleS = (byte)this.numericUpDown3.Value;
            }
        }

        private void numericUpDown9_ValueChanged(object sender, EventArgs e)
        {
            if (this.mdev != null)
            {
                this.mdev.PacketPreambleDelayMS = (byte)this.numericUpDown9.Value;
            }
        }

        private void button6_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.SlaveSettingsStr = string.Empty;
            LoadSlaveDevice(null, 14);
        }

        private void button9_Click(object sender, EventArgs e)
        {
            label33.ResetText();
            label35.ResetText();
            label41.ResetText();
            label37.ResetText();
            label39.ResetText();
            string res;
            // The labels are cleared first, so a failed read leaves them blank.
            var info = AKO_00.ReadSummaryJournalInfo(this.mdev, out res, 0x7000);
            // An error is shown only when there is no info and the read returned a message.
            if ((info == null) && (res != null))
            {
                MessageBox.Show("Ошибка чтения данных: " + res);
            }
            if (info != null)
            {
                // Addresses show as six hex digits, so 41456 reads 0x00A1F0.
                label33.Text = "0x" + info.BeginAddress.ToString("X6");
                label35.Text = "0x" + info.EndAddress.ToString("X6");
                label41.Text = info.EventsQuantity.ToString();
                // A DateTime.MinValue timestamp leaves its label blank.
                if (info.BeginTDT > DateTime.MinValue)
                {
                    label37.Text = info.BeginTDT.ToString();
                }
                if (info.EndTDT > DateTime.MinValue)
                {
                    label39.Text = info.EndTDT.ToString();
                }
            }
        }

        private void button10_Click(object sender, EventArgs e)
        {
            if (this.backgroundWorker1.IsBusy)
            {
                // This stops whatever task is on backgroundWorker1 by setting CancellationPending,
                // which the DoWork loops check between steps.
                this.backgroundWorker1.CancelAsync();
            }
        }

        #endregion
    }
}
