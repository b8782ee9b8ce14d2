using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
    public partial class Form1 : Form
    {
        #region ТФГ2-С

        /// <summary>
        /// Добавление записи из Архива в таблицу архива
        /// </summary>
        /// <param name="newRecord">Запись</param>
        private void AddSingleTFG2S_RecordToTable(Device_TFG2S_VRG_01.ArchiveSingleRecord newRecord)
        {
            int ri = -1;//rowIndex

            if (dataGridView1.RowCount == 0)
            {
                dataGridView1.Columns.Add(C_ColumnNameWithNames, "Параметры");
                dataGridView1.Columns[0].Width = 150;
                dataGridView1.Columns[0].Frozen = true;
                // 9 fixed labels, C_TimeNSQuantity - 1 "TimeNS_" rows, TimeNS_All and CRC16: 23 rows
                // for 13 time slots. The row headers are numbered from 1.
                dataGridView1.Rows.Add(10 + Device_TFG2S_VRG_01.ArchiveSingleRecord.C_TimeNSQuantity);
                for (int cti = 1; cti <= dataGridView1.Rows.Count; ++cti)
                {
                    dataGridView1.Rows[cti - 1].HeaderCell.Value = cti.ToString();
                }
                dataGridView1[0, ++ri].Value = "Adr";
                dataGridView1[0, ++ri].Value = "RecordDate";
                dataGridView1[0, ++ri].Value = "Vn";
                dataGridView1[0, ++ri].Value = "Vvost_n";
                dataGridView1[0, ++ri].Value = "Vsum_n";
                dataGridView1[0, ++ri].Value = "Tsr";
                dataGridView1[0, ++ri].Value = "Psr";
                dataGridView1[0, ++ri].Value = "Код НС";
                dataGridView1[0, ++ri].Value = "cnt_has";
                for (int cti = 0; cti < Device_TFG2S_VRG_01.ArchiveSingleRecord.C_TimeNSQuantity - 1; ++cti)
                    dataGridView1[0, ++ri].Value = "TimeNS_" + cti;
                dataGridView1[0, ++ri].Value = "TimeNS_All";
                dataGridView1[0, ++ri].Value = "CRC16";
            }

            int y = dataGridView1.ColumnCount;
            dataGridView1.Columns.Add("Values" + y, "Запись №" + y);
            dataGridView1.Columns[y].Width = 120;

            ri = -1;

            // A NoData record (the read failed) still gets its column, filled with "-", so column
            // numbers stay in step with the requested periods.
            if (newRecord == null || newRecord.NoData)
            {
                string valueDef = "-";
                for (int cti = 0; cti < dataGridView1.RowCount; ++cti)
                    dataGridView1[y, cti].Value = valueDef;
                return;
            }

            dataGridView1[y, ++ri].Value = string.Format("0x{0:X}", newRecord.Adr);
            dataGridView1[y, ++ri].Value = newRecord.RecordDate;
            dataGridView1[y, ++ri].Value = newRecord.Vn;
            dataGridView1[y, ++ri].Value = newRecord.Vvost_n;
            dataGridView1[y, ++ri].Value = newRecord.Vsum_n;
            dataGridView1[y, ++ri].Value = newRecord.Tsr;
            dataGridView1[y, ++ri].Value = newRecord.Psr;
            dataGridView1[y, ++ri].Value = string.Format("0x{0:X}", newRecord.Kod_NS);
            dataGridView1[y, ++ri].Value = newRecord.cnt_has;
            for (int cti = 0; cti < newRecord.timeNS.Length && ri < dataGridView1.RowCount - 2; ++cti)
                dataGridView1[y, ++ri].Value = newRecord.timeNS[cti];
            dataGridView1[y, ++ri].Value = newRecord.CRC16;
        }

        #endregion

        #region GFG-A-dP4-VRG-01

        /// <summary>
        /// Добавление записи из Архива в таблицу отчета
        /// </summary>
        /// <param name="newRecord">Запись</param>
        private void AddSingleGFGA_dP4_RecordToReportTable(Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord newRecord)
        {
            const string noval = "-";

            // A missing record still takes a row, numbered as in AddSingleTFG2S_RecordToReportTable:
            // the start hour from labelRep_Nach plus the rows already shown (hourly report), or the
            // row count plus one (daily report).
            if ((newRecord == null) || (newRecord.NoData))
            {
                int rv = 1, rp;
                if (m_ReportId == 0)
                {
                    if (int.TryParse(labelRep_Nach.Text, out rp))
                    {
                        rv = rp + dataGridViewReport.RowCount;
                        if (rv >= 24)
                        {
                            rv = rv % 24;
                        }
                    }
                }
                else
                {
                    rv = dataGridViewReport.RowCount + 1;
                }
                dataGridViewReport.Rows.Add(rv, noval, noval, noval, noval, noval, noval, noval, noval, noval, noval);
                return;
            }

            int timeNSLength = newRecord.timeNS.Length;
            // Report id 0 numbers the rows by the hour of the record, and any other id numbers
            // them by the day.
            int Num = (m_ReportId == 0) ? newRecord.RecordDate.Hour : newRecord.RecordDate.Day;
            int ri = dataGridViewReport.Rows.Add(new object[] { Num, newRecord.Vr, newRecord.Vvost_r, newRecord.Vsum_r, newRecord.Vn, newRecord.Vvost_n, newRecord.Vsum_n, newRecord.Tsr, newRecord.Psr, newRecord.Kod_NS, string.Format("{0} сек", newRecord.timeNS[timeNSLength - 1]) });
            // The first report row with data sets the baseline, as in AddSingleTFG2S_RecordToReportTable:
            // interval and restored volumes and the alarm time are summed, the Vsum totalizers keep
            // their first value.
            if (dataGridViewReport.Rows.Cast<DataGridViewRow>().Take(ri).All(row => noval.Equals(row.Cells[ColumnReport_Vn.Index].Value)))
            {
                m_Rep_V[0] = newRecord.Vr;
                m_Rep_V[1] = newRecord.Vvost_r;
                m_Rep_V[2] = newRecord.Vsum_r;
                m_Rep_V[3] = newRecord.Vn;
                m_Rep_V[4] = newRecord.Vvost_n;
                m_Rep_V[5] = newRecord.Vsum_n;
                m_Rep_NSTime = new TimeSpan(0, 0, newRecord.timeNS[timeNSLength - 1]);
            }
            else
            {
                m_Rep_V[0] += newRecord.Vr;
                m_Rep_V[1] += newRecord.Vvost_r;
                m_Rep_V[3] += newRecord.Vn;
                m_Rep_V[4] += newRecord.Vvost_n;
                m_Rep_NSTime = m_Rep_NSTime.Add(new TimeSpan(0, 0, newRecord.timeNS[timeNSLength - 1]));
            }

            labelRep_Vr.Text = m_Rep_V[0].ToString("N2");
            labelRep_Vvost_r.Text = m_Rep_V[1].ToString("N2");
            labelRep_Vsum_r.Text = (newRecord.Vsum_r - m_Rep_V[2]).ToString("N2");
            labelRep_Vn.Text = m_Rep_V[3].ToString("N2");
            labelRep_Vvost_n.Text = m_Rep_V[4].ToString("N2");
            labelRep_Vsum_n.Text = (newRecord.Vsum_n - m_Rep_V[5]).ToString("N2");
            labelRep_NSTime.Text = m_Rep_NSTime.ToString();
        }

        #endregion

        #region КО

        /// <summary>
        /// Чтение архива КО в фоновом потоке. The same argument as the other archive workers:
        /// Item1 search start, Item2 number of records, Item3 search-request register, Item4 archive
        /// code (4096 hour, 8192 day, 12288 month), Item5/Item6 re-send the search time before
        /// every record. Unlike dP4 there is no archive number to send first; the records have the
        /// dP4 layout and are read with its static reader.
        /// </summary>
        private void ReadKO_Archive_DoWork(object sender, DoWorkEventArgs e)
        {
            Tuple<DateTime, int, ushort, ushort, bool, bool> param = e.Argument as Tuple<DateTime, int, ushort, ushort, bool, bool>;
            BackgroundWorker worker = sender as BackgroundWorker;
            try
            {
                string recordError = null;
                DateTime dt = param.Item1;

                worker.ReportProgress(-1, "Чтение данных архива...");
                for (int cti = 0; string.IsNullOrEmpty(recordError) && cti < param.Item2 && !worker.CancellationPending; ++cti)
                {
                    System.Threading.Thread.Sleep(100);
                    if (param.Item6 && param.Item5)
                    {
                        worker.ReportProgress(-1, "Отправка запроса с данными...");
                        recordError = Device_GFG_A_dP4_VRG_01.SetTimeOfSearchArcRecord(this.mdev, dt, param.Item3);
                        switch (param.Item4)
                        {
                            case 4096:
                                dt = dt.AddHours(1);
                                break;
                            case 8192:
                                dt = dt.AddDays(1);
                                break;
                            case 12288:
                                dt = dt.AddMonths(1);
                                break;
                        }
                        System.Threading.Thread.Sleep(100);
                    }
                    if (string.IsNullOrEmpty(recordError))
                    {
                        string error;
                        Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord record = Device_GFG_A_dP4_VRG_01.ReadSingleArcRecord(this.mdev, out error, param.Item4);
                        // A missing record becomes a NoData placeholder, so each requested slot
                        // still gets its own column and report row.
                        if (record == null)
                        {
                            record = new Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord();
                            record.NoData = true;
                        }
                        worker.ReportProgress((cti * 100) / param.Item2, record);
                    }
                }
                if (string.IsNullOrEmpty(recordError))
                    worker.ReportProgress(-1, "Чтение данных архива завершено...");
                else worker.ReportProgress(-1, "Ошибка чтения архива: " + recordError);
            }
            catch (Exception ex)
            {
                // RunWorkerComplete shows any string result as an error box.
                e.Result = ex.Message + " : " + ex.StackTrace;
            }
        }

        private void ReadKO_Archive_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The records are the dP4 ones, shown the same way.
            ReadGFGA_dP4_Archive_ProgressChanged(sender, e);
        }

        /// <summary>
        /// Чтение журнала событий в фоновом потоке, для всех моделей кроме GFG-A dP4 (КО, TFG-2S,
        /// SPI Grand). Argument: Item1 event-number select register, Item2 first event, Item3
        /// number of events. The pointer is set once and every read of the 0x6000 window returns
        /// the next event.
        /// </summary>
        private void ReadKO_JEvents_DoWork(object sender, DoWorkEventArgs e)
        {
            Tuple<int, uint, uint> param = e.Argument as Tuple<int, uint, uint>;
            BackgroundWorker worker = sender as BackgroundWorker;
            try
            {
                worker.ReportProgress(-1, "Отправка запроса...");
                string error = AKO_00.SetNumberOfEventRecord(this.mdev, param.Item2, (ushort)param.Item1);

                System.Threading.Thread.Sleep(100);
                if (string.IsNullOrEmpty(error))
                {
                    // Progress is (done + 1) * 100 / count; 100 hides the bar.
                    for (uint cti = param.Item2; (cti < (param.Item2 + param.Item3)) && !worker.CancellationPending; ++cti)
                    {
                        System.Threading.Thread.Sleep(100);
                        Device_TFG2S_VRG_01.EventSingleRecord record = Device_TFG2S_VRG_01.ReadSingleJournalRecord(this.mdev, out error, 24576);
                        if (record != null)
                        {
                            record.EventNumber = cti;
                            worker.ReportProgress((int)(((cti - param.Item2) + 1) * 100 / param.Item3), record);
                            System.Threading.Thread.Sleep(100);
                        }
                        else
                        {
                            // After a null record the pointer is set back to event cti and the read
                            // is tried once more; a second failure is reported and the event skipped.
                            error = AKO_00.SetNumberOfEventRecord(this.mdev, cti, (ushort)param.Item1);
                            if (string.IsNullOrEmpty(error))
                            {
                                System.Threading.Thread.Sleep(100);
                                record = Device_TFG2S_VRG_01.ReadSingleJournalRecord(this.mdev, out error, 24576);
                                if (record != null)
                                {
                                    record.EventNumber = cti;
                                    worker.ReportProgress((int)(((cti - param.Item2) + 1) * 100 / param.Item3), record);
                                }
                                else
                                {
                                    System.Threading.Thread.Sleep(100);
                                    worker.ReportProgress(-2, "Ошибка чтения данных: " + error);
                                    AKO_00.SetNumberOfEventRecord(this.mdev, cti + 1, (ushort)param.Item1);
                                }
                            }
                        }
                    }
                }
                else e.Result = "Ошибка чтения данных: " + error;
                worker.ReportProgress(-1, "Чтение данных завершено...");
            }
            catch (Exception ex)
            {
                e.Result = ex.Message + " : " + ex.StackTrace;
            }
        }

        private void ReadKO_JEvents_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress -1 updates the status line. Progress -2 is an error shown in a box.
            if (e.UserState is string)
            {
                if (e.ProgressPercentage == -1)
                {
                    this.label24.Visible = true;
                    this.label24.Text = e.UserState as string;
                }
                if (e.ProgressPercentage == -2)
                {
                    MessageBox.Show(e.UserState as string);
                    return;
                }
            }
            else
            {
                Device_TFG2S_VRG_01.EventSingleRecord newRecord = e.UserState as Device_TFG2S_VRG_01.EventSingleRecord;
                if (newRecord != null)
                {
                    // Data is the same hex text as DataRAW for these records, so Column9 stays as
                    // it is (it is shown only for the dP4 journal). The event text, where the code
                    // has one, follows the event ID.
                    dataGridView4.Rows.Add(new object[] { newRecord.EventNumber, newRecord.EventTS,
                        (newRecord.EventTxt == null) ? newRecord.EventID.ToString() : string.Format("{0} - {1}", newRecord.EventID, newRecord.EventTxt),
                        newRecord.ParamID, newRecord.DataRAW + " ID" + newRecord.ParamDataTypeID.ToString(),
                        newRecord.Data, newRecord.Access, newRecord.CRC16 });
                }
                if (e.ProgressPercentage >= 0)
                {
                    // Progress 100 marks the last event and hides the bar instead of filling it.
                    if (e.ProgressPercentage < 100)
                    {
                        this.progressBar2.Visible = true;
                        this.progressBar2.Value = e.ProgressPercentage;
                    }
                    else this.progressBar2.Visible = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Отмечена ли строка для опроса: as the grid draws the box, from the open edit while it
        /// is not yet stored, else from the value (true, or the column's TrueValue "1").
        /// </summary>
        private static bool IsPollTicked(DataGridViewCheckBoxCell cell)
        {
            object v = cell.EditingCellValueChanged ? cell.EditingCellFormattedValue : cell.Value;
            return true.Equals(v) || "1".Equals(v);
        }
    }
}
