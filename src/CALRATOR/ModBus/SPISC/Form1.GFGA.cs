/*
 * Reads hourly, daily or monthly archive records and event-journal records from the connected
 * device on backgroundWorker1, and shows them in dataGridView1, dataGridView4 and an optional
 * report grid. Each button handler refuses to start while the worker is busy, clears the grids and
 * picks a DoWork and ProgressChanged pair by the runtime type of comboBoxDevice.Tag. It keeps
 * those delegates in the m_workerEventHandler_* fields, subscribes them and starts the worker with
 * a tuple of settings. DoWork methods send ModBus requests through mdev and report status strings
 * with progress -1 and records with a percentage. ReadGFGA_Archive_RunWorkerComplete detaches the
 * stored delegates and shows any error text left in e.Result.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Remoting.Services;
using System.Threading;
using System.Windows.Forms;
using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;

namespace CALRATOR.ModBus.SPISC
{
    public partial class Form1 : Form
    {
		/// <summary>
		/// Starts an archive read for the selected device type; the worker arguments are assembled
		/// at the end, and the completion handler is shared by every device branch.
		/// </summary>
		private void buttonReadArhiveGFGA_KO_Click(object sender, EventArgs e)
		{
			// Handlers are added to the worker on each start and removed only on completion, so a
			// second start while busy would overwrite the stored delegates before they are
			// detached; RunWorkerAsync on a busy worker also throws.
			if (backgroundWorker1.IsBusy){
				MessageBox.Show("Обработчик команд занят. Завершите выполняющиеся задачи и попробуйте снова");
				return;
			}

			// arcLen is the archive kind chosen by the radio buttons: hour 4096 by default, day
			// 8192, month 12288. It travels as Item4, and the DoWork switches use it to advance
			// the search date by one hour, day or month.
			int arcLen = 4096; //#define IDN_INT_ARC_HOUR_LEN    4096
			if (radioButtonArcDay.Checked == true) arcLen = 8192; //#define IDN_INT_ARC_DAY_LEN     8192
			else if(radioButtonArcMonth.Checked == true) arcLen = 12288; //#define IDN_INT_ARC_MONTH_LEN   12288
			// Clears the status text left from a previous run before the grid is rebuilt.
			label24.ResetText();
			// Mono paints a grid scrolled to the right past Columns.Clear() and fails; back to the first cell first.
			if (dataGridView1.Rows.Count > 0) dataGridView1.CurrentCell = dataGridView1[0, 0];
			// Both rows and columns are cleared so the first record added rebuilds the name
			// column, since the table builders test RowCount == 0.
			dataGridView1.Rows.Clear();
			dataGridView1.Columns.Clear();
			if (comboBoxDevice.Tag is GFG_A_03_VRG) {
				m_workerEventHandler_DoWork = new System.ComponentModel.DoWorkEventHandler(this.ReadGFGA_02_Archive_DoWork);
				m_workerEventHandler_ProgressChanged = new System.ComponentModel.ProgressChangedEventHandler(this.ReadGFGA_Archive_ProgressChanged);
			}
			else // GFG-A-01-VRG GFG-A-02
			if (comboBoxDevice.Tag is GFG_A_01_VRG) {
				m_workerEventHandler_DoWork = new System.ComponentModel.DoWorkEventHandler(this.ReadGFGA_01_Archive_DoWork);
				m_workerEventHandler_ProgressChanged = new System.ComponentModel.ProgressChangedEventHandler(this.ReadGFGA_Archive_ProgressChanged);
			}
			else if (comboBoxDevice.Tag is Device_GFG_A_dP4_VRG_01) {
				// The numeric control is one-based and the device number zero-based, so a control
				// value of 1 gives mv_ArcNumber 0; ReadGFGA_dP4_Archive_DoWork reads this field on
				// the worker thread.
				mv_ArcNumber = (ushort)(numericUpDownArcNumber.Value - 1);
				m_workerEventHandler_DoWork = new System.ComponentModel.DoWorkEventHandler(this.ReadGFGA_dP4_Archive_DoWork);
				m_workerEventHandler_ProgressChanged = new System.ComponentModel.ProgressChangedEventHandler(this.ReadGFGA_dP4_Archive_ProgressChanged);
			}
			else if (comboBoxDevice.Tag is AKO_00) {
				m_workerEventHandler_DoWork = new System.ComponentModel.DoWorkEventHandler(this.ReadKO_Archive_DoWork);
				m_workerEventHandler_ProgressChanged = new System.ComponentModel.ProgressChangedEventHandler(this.ReadKO_Archive_ProgressChanged);
			}
            else if (comboBoxDevice.Tag is Device_TFG2S_VRG_01)
            {
                m_workerEventHandler_DoWork = new System.ComponentModel.DoWorkEventHandler(this.ReadTFG2S_Archive_DoWork);
                m_workerEventHandler_ProgressChanged = new System.ComponentModel.ProgressChangedEventHandler(this.ReadTFG2S_Archive_ProgressChanged);
            }
			else if (comboBoxDevice.Tag is Device_SPI_Grand_102_7_8_9_10)
			{
				// Only revision 8 needs the archive kind written to the device before reading.
				int rev = (comboBoxDevice.Tag as Device_SPI_Grand_102_7_8_9_10).M_RevNum;
                if (rev == 8)
                {
					// For revision 8 arcLen is forced to the hour value, so the per-record search
					// in the DoWork method steps the date by one hour whichever archive is
					// selected.
					arcLen = 4096; //#define IDN_INT_ARC_HOUR_LEN    4096
					// Written to register 0x103D: day gives 1, hour gives 2, and month or no
					// selection gives 0.
					ushort ArcType = 0;
					if (radioButtonArcDay.Checked == true) ArcType = 1;
					else if (radioButtonArcHour.Checked == true) ArcType = 2;
					ModBusError modBusError = ModBusError.NoError;
					// This write runs synchronously on the UI thread; on failure the method
					// returns before any handler is subscribed, so there is nothing to detach.
					if (!mdev.WriteRegVariables(0, 0x103D, 0x0001, new ushort[] { ArcType }, ref modBusError))
					{
						MessageBox.Show("Ошибка выбора текущего архива");
						return;
					}
                }
				mv_ArcNumber = (ushort)(numericUpDownArcNumber.Value - 1);
				m_workerEventHandler_DoWork = new System.ComponentModel.DoWorkEventHandler(this.ReadGFGA_dP4_Archive_DoWork);
				m_workerEventHandler_ProgressChanged = new System.ComponentModel.ProgressChangedEventHandler(this.ReadGFGA_dP4_Archive_ProgressChanged);
			}
			// The same completion handler serves every branch and is stored in a field so it can
			// later be removed by the same delegate instance.
			m_workerEventHandler_RunWorkerCompleted = new System.ComponentModel.RunWorkerCompletedEventHandler(this.ReadGFGA_Archive_RunWorkerComplete);
			backgroundWorker1.DoWork += m_workerEventHandler_DoWork;
			backgroundWorker1.ProgressChanged += m_workerEventHandler_ProgressChanged;
			backgroundWorker1.RunWorkerCompleted += m_workerEventHandler_RunWorkerCompleted;
			// Item1 is the picked date at midnight plus numericUpDown4 hours, so a value of 5
			// starts the search at 05:00 of that day.
			DateTime dt = this.dateTimePicker2.Value.Date;
			// Tuple: Item1 start time, Item2 number of records to read, Item3 a value passed to
			// the search request, Item4 arcLen, and Item5 and Item6 both true, which makes the
			// DoWork methods send a search request before every record.
			backgroundWorker1.RunWorkerAsync(new Tuple<DateTime, int, ushort, ushort, bool, bool>(dt.AddHours((int)numericUpDown4.Value), (int)numericUpDown1.Value,(ushort)numericUpDown2.Value,(ushort)arcLen, true,true));
		}

        /// <summary>
        /// Starts an event-journal read; rows go to dataGridView4, while dataGridView1 is also
        /// cleared of any archive table.
        /// </summary>
        private void buttonReadEvents_KO_Click(object sender, EventArgs e)
        {
			if (backgroundWorker1.IsBusy){
				MessageBox.Show("Обработчик команд занят. Завершите выполняющиеся задачи и попробуйте снова");
				return;
			}
			dataGridView4.Rows.Clear();
			
			// Address passed to the worker as Item1 and cast to ushort when the event number is
			// set on the device.
			int eventSelectAddr = (int)numericUpDown8.Value;

			// Mono paints a grid scrolled to the right past Columns.Clear() and fails; back to the first cell first.
			if (dataGridView1.Rows.Count > 0) dataGridView1.CurrentCell = dataGridView1[0, 0];
			dataGridView1.Rows.Clear();
			dataGridView1.Columns.Clear();
			if (comboBoxDevice.Tag is Device_GFG_A_dP4_VRG_01){
				m_workerEventHandler_DoWork = new System.ComponentModel.DoWorkEventHandler(this.ReadGFG_dP4_JEvents_DoWork);
				m_workerEventHandler_ProgressChanged = new System.ComponentModel.ProgressChangedEventHandler(this.ReadGFG_dP4_JEvents_ProgressChanged);
			}else{
				m_workerEventHandler_DoWork = new System.ComponentModel.DoWorkEventHandler(this.ReadKO_JEvents_DoWork);
				m_workerEventHandler_ProgressChanged = new System.ComponentModel.ProgressChangedEventHandler(this.ReadKO_JEvents_ProgressChanged);
			}
			// The archive completion handler is reused here because it only detaches the stored
			// delegates and resets the UI.
			m_workerEventHandler_RunWorkerCompleted = new System.ComponentModel.RunWorkerCompletedEventHandler(this.ReadGFGA_Archive_RunWorkerComplete);
			backgroundWorker1.DoWork += m_workerEventHandler_DoWork;
			backgroundWorker1.ProgressChanged += m_workerEventHandler_ProgressChanged;
			backgroundWorker1.RunWorkerCompleted += m_workerEventHandler_RunWorkerCompleted;
			uint eventNumber = (uint)numericUpDown6.Value;
			uint numberOfEvents = (uint)numericUpDown7.Value;

			// Tuple: Item1 address, Item2 first event number, Item3 number of events to read.
			backgroundWorker1.RunWorkerAsync(new Tuple<int,uint,uint>(eventSelectAddr, eventNumber, numberOfEvents));
		}

		/// <summary>
		/// Appends one record as a new column of dataGridView1. The first call on an empty grid
		/// builds the frozen name column, and later records are expected to have the same timeNS
		/// length, since the row count is fixed from the first record.
		/// </summary>
		private void AddSingleGFGARecordToTable(GFGA_ArchiveSingleRecord newRecord)
		{
			int ri = -1;//rowIndex

			if (dataGridView1.RowCount == 0){
				dataGridView1.Columns.Add(C_ColumnNameWithNames, "Параметры");
				dataGridView1.Columns[0].Width = 150;
				dataGridView1.Columns[0].Frozen = true;
				// 23 fixed names, timeNS.Length - 1 numbered entries, TimeNS_All and CRC16 give
				// exactly 24 + timeNS.Length rows; with 9 entries that is 33 rows.
				dataGridView1.Rows.Add(24 + newRecord.timeNS.Length);
				dataGridView1[0, ++ri].Value = "Adr";
				dataGridView1[0, ++ri].Value = "TimeWork";
				dataGridView1[0, ++ri].Value = "TimeUnwork";
				dataGridView1[0, ++ri].Value = "RecordDate";
				dataGridView1[0, ++ri].Value = "Vr";
				dataGridView1[0, ++ri].Value = "Vn";
				dataGridView1[0, ++ri].Value = "Vvost_r";
				dataGridView1[0, ++ri].Value = "Vvost_n";
				dataGridView1[0, ++ri].Value = "Vsum_r";
				dataGridView1[0, ++ri].Value = "Vsum_n";
				dataGridView1[0, ++ri].Value = "Qr_sr";
				dataGridView1[0, ++ri].Value = "Qn_sr";
				dataGridView1[0, ++ri].Value = "Tsr";
				dataGridView1[0, ++ri].Value = "Psr";
				dataGridView1[0, ++ri].Value = "SumT";
				dataGridView1[0, ++ri].Value = "SumP";
				dataGridView1[0, ++ri].Value = "Ksg";
				dataGridView1[0, ++ri].Value = "Kper";
				dataGridView1[0, ++ri].Value = "Код НС";
				dataGridView1[0, ++ri].Value = "cnt_has";
				dataGridView1[0, ++ri].Value = "cnt_NS";
				dataGridView1[0, ++ri].Value = "dTimeArch";
				dataGridView1[0, ++ri].Value = "LenRecArch";
				// The last timeNS element is not numbered because it fills the TimeNS_All row.
				for(int cti = 0;cti < newRecord.timeNS.Length - 1; ++cti)
					dataGridView1[0, ++ri].Value = "TimeNS_" + cti;
				dataGridView1[0, ++ri].Value = "TimeNS_All";
				dataGridView1[0, ++ri].Value = "CRC16";
			}

			// y is the column count before the add, so it becomes the new column's index; the
			// first record goes to column 1, titled Запись №1.
			int y = dataGridView1.ColumnCount;
			dataGridView1.Columns.Add("Values"+y, "Запись №"+y);
			dataGridView1.Columns[y].Width = 120;

			// Values are written in the same row order as the names above, so both lists must
			// change together.
			ri = -1;
			dataGridView1[y, ++ri].Value = string.Format("0x{0:X}", newRecord.Adr);
			dataGridView1[y, ++ri].Value = newRecord.TimeWork;
			dataGridView1[y, ++ri].Value = newRecord.TimeUnwork;
			dataGridView1[y, ++ri].Value = newRecord.RecordDate;
			dataGridView1[y, ++ri].Value = newRecord.Vr;
			dataGridView1[y, ++ri].Value = newRecord.Vn;
			dataGridView1[y, ++ri].Value = newRecord.Vvost_r;
			dataGridView1[y, ++ri].Value = newRecord.Vvost_n;
			dataGridView1[y, ++ri].Value = newRecord.Vsum_r;
			dataGridView1[y, ++ri].Value = newRecord.Vsum_n;
			dataGridView1[y, ++ri].Value = newRecord.Qr_sr;
			dataGridView1[y, ++ri].Value = newRecord.Qn_sr;
			dataGridView1[y, ++ri].Value = newRecord.Tsr;
			dataGridView1[y, ++ri].Value = newRecord.Psr;
			dataGridView1[y, ++ri].Value = newRecord.SumT;
			dataGridView1[y, ++ri].Value = newRecord.SumP;
			dataGridView1[y, ++ri].Value = newRecord.Ksg;
			dataGridView1[y, ++ri].Value = newRecord.Kper;
			dataGridView1[y, ++ri].Value = string.Format("0x{0:X}", newRecord.Kod_NS);
			dataGridView1[y, ++ri].Value = newRecord.cnt_has;
			dataGridView1[y, ++ri].Value = newRecord.cnt_NS;
			dataGridView1[y, ++ri].Value = newRecord.dTimeArchive;
			dataGridView1[y, ++ri].Value = newRecord.lengthRecArchive;
			// All timeNS elements are written here; the last one lands on the TimeNS_All row.
			for (int cti = 0;cti < newRecord.timeNS.Length; ++cti)
				dataGridView1[y, ++ri].Value = newRecord.timeNS[cti];
			dataGridView1[y, ++ri].Value = newRecord.CRC16;
		}

		/// <summary>
		/// Adds one row to dataGridViewReport and refreshes the total labels; timeNS must be
		/// non-empty because its last element is taken as the alarm time in seconds.
		/// </summary>
		private void AddSingleGFGARecordToReportTable(GFGA_ArchiveSingleRecord newRecord)
		{
			int timeNSLength = newRecord.timeNS.Length;
			// m_ReportId 0 labels rows by hour of the record date, any other value by day of
			// month.
			int Num = (m_ReportId == 0) ? newRecord.RecordDate.Hour : newRecord.RecordDate.Day;
			// ri is the index of the new row, so it is 0 only when the report grid was empty
			// before this call.
			int ri = dataGridViewReport.Rows.Add(new object[] { Num, newRecord.Vr,newRecord.Vvost_r,newRecord.Vsum_r,newRecord.Vn,newRecord.Vvost_n,newRecord.Vsum_n,newRecord.Tsr,newRecord.Psr,newRecord.Kod_NS,string.Format("{0} сек",newRecord.timeNS[timeNSLength - 1])});
			// The first report row sets the baseline. Interval volumes, restored volumes and the
			// alarm time are summed, while the Vsum totalizers keep their first value.
			if (ri == 0) {
				m_Rep_V[0] = newRecord.Vr;
				m_Rep_V[1] = newRecord.Vvost_r;
				m_Rep_V[2] = newRecord.Vsum_r;
				m_Rep_V[3] = newRecord.Vn;
				m_Rep_V[4] = newRecord.Vvost_n;
				m_Rep_V[5] = newRecord.Vsum_n;
				// TimeSpan(0, 0, s) turns seconds into a span; 3700 seconds shows as 01:01:40.
				m_Rep_NSTime = new TimeSpan(0, 0, newRecord.timeNS[timeNSLength - 1]);
			}else{
				m_Rep_V[0] += newRecord.Vr;
				m_Rep_V[1] += newRecord.Vvost_r;
				m_Rep_V[3] += newRecord.Vn;
				m_Rep_V[4] += newRecord.Vvost_n;
				m_Rep_NSTime = m_Rep_NSTime.Add(new TimeSpan(0, 0, newRecord.timeNS[timeNSLength - 1]));
			}

			// Vsum labels show growth since the first report row: a first Vsum_r of 1000.0 and a
			// current one of 1012.5 displays 12.50.
			labelRep_Vr.Text = m_Rep_V[0].ToString("N2");
			labelRep_Vvost_r.Text =  m_Rep_V[1].ToString("N2");
			labelRep_Vsum_r.Text = (newRecord.Vsum_r - m_Rep_V[2]).ToString("N2");
			labelRep_Vn.Text = m_Rep_V[3].ToString("N2");
			labelRep_Vvost_n.Text = m_Rep_V[4].ToString("N2");
			labelRep_Vsum_n.Text = (newRecord.Vsum_n - m_Rep_V[5]).ToString("N2");
			labelRep_NSTime.Text = m_Rep_NSTime.ToString();
		}

		#region GFG-A-0x

		/// <summary>
		/// Reads Item2 records through the GFG_A_01_VRG calls. Item6 with Item5 false sends one
		/// search request before the loop, both true send a request before every record and advance
		/// dt, and Item6 false sends none.
		/// </summary>
		private void ReadGFGA_01_Archive_DoWork(object sender, DoWorkEventArgs e)
		{
			Tuple<DateTime, int, ushort, ushort, bool, bool> param = e.Argument as Tuple<DateTime, int, ushort, ushort, bool, bool>;
			BackgroundWorker worker = sender as BackgroundWorker;
			try
			{
				string recordError = null;
				DateTime dt = param.Item1;

				if (param.Item6 && !param.Item5)
				{
					worker.ReportProgress(-1, "Отправка запроса с данными...");
					recordError = GFG_A_01_VRG.SetTimeOfSearchRecord(this.mdev, dt, param.Item3);
				}

				worker.ReportProgress(-1, "Чтение данных архива...");
				// The loop stops at the first search error, after Item2 records, or when
				// cancellation is requested; with Item2 zero it never runs, so the percentage
				// division is never reached.
				for (int cti = 0; string.IsNullOrEmpty(recordError) && cti < param.Item2 && !worker.CancellationPending; ++cti)
				{
					// Requests are spaced by 100 ms pauses here and after each search request.
					System.Threading.Thread.Sleep(100);
					if (param.Item6 && param.Item5)
					{
						worker.ReportProgress(-1, "Отправка запроса с данными...");
						recordError = GFG_A_01_VRG.SetTimeOfSearchRecord(this.mdev, dt, param.Item3);
						// dt is advanced after its request is sent, so the first record uses the
						// start time itself; an Item4 outside the three values leaves dt unchanged
						// and repeats the same search.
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
						GFGA_ArchiveSingleRecord record = GFG_A_01_VRG.ReadSingleRecord(this.mdev, out error, param.Item4);
						// The percentage is taken before cti is incremented, so with 10 records it
						// reports 0, 10, ... 90 and never 100.
						worker.ReportProgress((cti * 100) / param.Item2, record);
					}
				}
				// A search error ends up in the status label, not in e.Result, so no message box
				// is shown for it.
				if (string.IsNullOrEmpty(recordError))
					worker.ReportProgress(-1, "Чтение данных архива завершено...");
				else worker.ReportProgress(-1, "Ошибка чтения архива: " + recordError);

			}
			catch (Exception ex)
			{
				// Exceptions are turned into text in e.Result, which the completion handler shows
				// in a message box.
				e.Result = ex.Message + " : " + ex.StackTrace;
			}
		}

		/// <summary>
		/// Same flow as ReadGFGA_01_Archive_DoWork, but searches with GFG_A_03_VRG and decodes
		/// records as Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord, so they are drawn by
		/// AddSingleGFGA_dP4_RecordToTable.
		/// </summary>
		private void ReadGFGA_02_Archive_DoWork(object sender, DoWorkEventArgs e)
		{
			Tuple<DateTime, int, ushort, ushort, bool, bool> param = e.Argument as Tuple<DateTime, int, ushort, ushort, bool, bool>;
			BackgroundWorker worker = sender as BackgroundWorker;
			try
			{
				string recordError = null;
				DateTime dt = param.Item1;

				if (param.Item6 && !param.Item5)
				{
					worker.ReportProgress(-1, "Отправка запроса с данными...");
					recordError = GFG_A_03_VRG.SetTimeOfSearchRecord(this.mdev, dt, param.Item3);
				}

				worker.ReportProgress(-1, "Чтение данных архива...");
				for (int cti = 0; string.IsNullOrEmpty(recordError) && cti < param.Item2 && !worker.CancellationPending; ++cti)
				{
					System.Threading.Thread.Sleep(100);
					if (param.Item6 && param.Item5)
					{
						worker.ReportProgress(-1, "Отправка запроса с данными...");
						recordError = GFG_A_03_VRG.SetTimeOfSearchRecord(this.mdev, dt, param.Item3);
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
						// A null record here fails both type tests in
						// ReadGFGA_Archive_ProgressChanged, so it adds no column and only moves
						// the progress bars.
						Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord record = Device_GFG_A_dP4_VRG_01.ReadSingleArcRecord(this.mdev, out error, param.Item4);
						worker.ReportProgress((cti * 100) / param.Item2, record);
					}
				}
				if (string.IsNullOrEmpty(recordError))
					worker.ReportProgress(-1, "Чтение данных архива завершено...");
				else worker.ReportProgress(-1, "Ошибка чтения архива: " + recordError);

			}
			catch (Exception ex)
			{
				e.Result = ex.Message + " : " + ex.StackTrace;
			}
		}

		/// <summary>
		/// Runs on the UI thread. Progress -1 with a string is status text; anything else is
		/// dispatched by record type, and the bars are moved only for non-negative percentages.
		/// </summary>
		private void ReadGFGA_Archive_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.ProgressPercentage == -1 && e.UserState is string){
				this.label24.Visible = true;
				this.label24.Text = e.UserState as string;
			}else {
				if (e.UserState is GFGA_ArchiveSingleRecord) {
					AddSingleGFGARecordToTable(e.UserState as GFGA_ArchiveSingleRecord);
					// A report is built alongside the table only while m_ReportId is 0 or more;
					// the completion handler resets it to -1.
					if (m_ReportId >= 0)
						AddSingleGFGARecordToReportTable(e.UserState as GFGA_ArchiveSingleRecord);
				}
				else if (e.UserState is Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord)
				{
					AddSingleGFGA_dP4_RecordToTable(e.UserState as Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord);
					if (m_ReportId >= 0)
						AddSingleGFGA_dP4_RecordToReportTable(e.UserState as Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord);
				}
				if (e.ProgressPercentage >= 0){
					this.progressBar1.Visible = true;
					this.progressBar1.Value = e.ProgressPercentage;
					this.progressBar3.Visible = true;
					this.progressBar3.Value = e.ProgressPercentage;
				}
			}
		}

		/// <summary>
		/// Removes exactly the delegate instances added at start, which is why they were kept in
		/// fields; nulling them leaves the worker free for the next button to attach its own set.
		/// </summary>
		private void ReadGFGA_Archive_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			backgroundWorker1.DoWork -= m_workerEventHandler_DoWork;
			backgroundWorker1.ProgressChanged -= m_workerEventHandler_ProgressChanged;
			backgroundWorker1.RunWorkerCompleted -= m_workerEventHandler_RunWorkerCompleted;

			m_workerEventHandler_DoWork = null;
			m_workerEventHandler_ProgressChanged = null;
			m_workerEventHandler_RunWorkerCompleted = null;
			// Error text is only ever stored in e.Result by the catch blocks and the journal
			// reader, so a string here means failure.
			string str = e.Result as string;
			if (str != null){
				System.Windows.Forms.MessageBox.Show(str, "Ошибка при чтении данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.label24.Visible = false;
			this.progressBar1.Visible = false;
			this.progressBar2.Visible = false;
			this.progressBar3.Visible = false;
			// After a report run the report mode is cleared and printing enabled; after an
			// ordinary read printing is disabled.
			if (m_ReportId >= 0)
			{
				m_ReportId = -1;
				buttonPrint.Enabled = true;
			}
			else
				buttonPrint.Enabled = false;
		}

		#endregion

		#region GFG-A-dP4-VRG-01
		/// <summary>
		/// Unlike the GFG-A-0x readers, the first search request is always sent, with Item3 - 1 and
		/// the archive number in mv_ArcNumber.
		/// </summary>
		private void ReadGFGA_dP4_Archive_DoWork(object sender, DoWorkEventArgs e)
		{
			Tuple<DateTime, int, ushort, ushort, bool, bool> param = e.Argument as Tuple<DateTime, int, ushort, ushort, bool, bool>;
			BackgroundWorker worker = sender as BackgroundWorker;
			try
			{
				string recordError = null;
				DateTime dt = param.Item1;

				worker.ReportProgress(-1, "Отправка запроса с данными...");
				// The subtraction is cast back to ushort, so an Item3 of 0 wraps to 65535.
				recordError = Device_GFG_A_dP4_VRG_01.SetTimeOfSearchArcRecord(this.mdev, dt, (ushort)(param.Item3 - 1), mv_ArcNumber);

				worker.ReportProgress(-1, "Чтение данных архива...");
				for (int cti = 0; string.IsNullOrEmpty(recordError) && cti < param.Item2 && !worker.CancellationPending; ++cti)
				{
					System.Threading.Thread.Sleep(100);
					if (param.Item6 && param.Item5)
					{
						worker.ReportProgress(-1, "Отправка запроса с данными...");
						// The per-record request passes Item3 unchanged and no archive number.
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
                        // A failed read becomes a placeholder marked NoData, so the table still
                        // gains a column of "-" and column numbers keep matching the requested
                        // records.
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
				e.Result = ex.Message + " : " + ex.StackTrace;
			}
		}

		/// <summary>
		/// Same dispatch as ReadGFGA_Archive_ProgressChanged, limited to dP4 archive records.
		/// </summary>
		private void ReadGFGA_dP4_Archive_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.ProgressPercentage == -1 && e.UserState is string){
				this.label24.Visible = true;
				this.label24.Text = e.UserState as string;
			}else {
				if (e.UserState is Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord)
				{
					AddSingleGFGA_dP4_RecordToTable(e.UserState as Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord);
					if (m_ReportId >= 0)
						AddSingleGFGA_dP4_RecordToReportTable(e.UserState as Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord);
				}
				if (e.ProgressPercentage >= 0){
					this.progressBar1.Visible = true;
					this.progressBar1.Value = e.ProgressPercentage;
					this.progressBar3.Visible = true;
					this.progressBar3.Value = e.ProgressPercentage;
				}
			}
		}
		#endregion

		#region Device_GFG-A-0x-VRG-0x Journal Events
		/// <summary>
		/// Appends one journal row to dataGridView4 and shows Column9, which the row's values fill.
		/// </summary>
		private void AddSingleGFG_dP4_00EventRecordToTable(Device_GFG_A_dP4_VRG_01.EventSingleRecord newRecord)
		{
			if (!this.dataGridView4.Columns["Column9"].Visible)
				this.dataGridView4.Columns["Column9"].Visible = true;
			// The raw data cell combines DataRAW with " ID" and the parameter data type id.
			dataGridView4.Rows.Add(new object[] { newRecord.EventNumber, newRecord.EventTS, 
				newRecord.EventID, newRecord.ParamID, newRecord.DataRAW + " ID" + newRecord.ParamDataTypeID.ToString(), 
				newRecord.Data, newRecord.Access , newRecord.CRC16});
		}

		/// <summary>
		/// Sets the device's journal pointer to event Item2 at address Item1, then reads Item3
		/// records in sequence. A failed read is retried once after resetting the pointer to that
		/// event, and a second failure is reported with progress -2 while the pointer moves on to
		/// the next event.
		/// </summary>
		private void ReadGFG_dP4_JEvents_DoWork(object sender, DoWorkEventArgs e)
		{
			Tuple<int, uint, uint> param = e.Argument as Tuple<int, uint, uint>;
			BackgroundWorker worker = sender as BackgroundWorker;
			try{
				worker.ReportProgress(-1, "Отправка запроса...");
				string error = AKO_00.SetNumberOfEventRecord(this.mdev, param.Item2, (ushort)param.Item1);

				System.Threading.Thread.Sleep(100);
				// If the first pointer request fails no record is read, and the error is left in
				// e.Result for the completion handler's message box.
				if (string.IsNullOrEmpty(error))
				{
					// With Item3 zero the bound equals the start, so the loop does not run and
					// nothing is divided by zero.
					for (uint cti = param.Item2; (cti < (param.Item2 + param.Item3)) && !worker.CancellationPending; ++cti){
						System.Threading.Thread.Sleep(100);
						Device_GFG_A_dP4_VRG_01.EventSingleRecord record = Device_GFG_A_dP4_VRG_01.ReadSingleJournalRecord(this.mdev, out error,24576);
						if (record != null)
						{
							record.EventNumber = cti;//record 00 иногда возвращает неверный номер стоит присвоить его вручную
							// Percent is counted after the record: Item2 = 10 and Item3 = 4 give
							// 25, 50, 75 and 100 for events 10 to 13.
							worker.ReportProgress((int)(((cti - param.Item2) + 1) * 100 / param.Item3), record);
							System.Threading.Thread.Sleep(100);
						}else{
							error = AKO_00.SetNumberOfEventRecord(this.mdev, cti, (ushort)param.Item1);
							if (string.IsNullOrEmpty(error))
							{
								System.Threading.Thread.Sleep(100);
								record = Device_GFG_A_dP4_VRG_01.ReadSingleJournalRecord(this.mdev, out error,24576);
								if (record != null)
                                {
									record.EventNumber = cti; //record 00 иногда возвращает неверный номер стоит присвоить его вручную
									worker.ReportProgress((int)(((cti - param.Item2) + 1) * 100 / param.Item3), record);
								}
								else
								{
									System.Threading.Thread.Sleep(100);
									worker.ReportProgress(-2, "Ошибка чтения данных: " + error);
									// Moving the pointer to cti + 1 skips the unreadable event so
									// the next read continues in sequence.
									AKO_00.SetNumberOfEventRecord(this.mdev, cti + 1, (ushort)param.Item1);
								}
							}
						}
					}
				}
				else e.Result = "Ошибка чтения данных: " + error;
				// This status is sent on both the success and the error path.
				worker.ReportProgress(-1, "Чтение данных завершено...");
			}
			catch (Exception ex) {
				e.Result = ex.Message + " : " + ex.StackTrace;
			}
		}

		/// <summary>
		/// -1 strings go to the status label and -2 strings to a message box; records are appended
		/// and the bar is shown below 100 and hidden at 100, which the journal reader reaches on
		/// its last record.
		/// </summary>
		private void ReadGFG_dP4_JEvents_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.UserState is string)
			{//StatusText or Error
				if (e.ProgressPercentage == -1)
				{
					this.label24.Visible = true;
					this.label24.Text = e.UserState as string;
				}
				if (e.ProgressPercentage == -2){
					MessageBox.Show(e.UserState as string);
					return;
				}
			}else{
				if (e.UserState is Device_GFG_A_dP4_VRG_01.EventSingleRecord)
					AddSingleGFG_dP4_00EventRecordToTable(e.UserState as Device_GFG_A_dP4_VRG_01.EventSingleRecord);
				if (e.ProgressPercentage >= 0){
					if (e.ProgressPercentage < 100){
						this.progressBar2.Visible = true;
						this.progressBar2.Value = e.ProgressPercentage;
					}else this.progressBar2.Visible = false;
				}
			}
		}
		#endregion




		/// <summary>
		/// Appends one dP4 record as a column of dataGridView1. The first call on an empty grid
		/// builds a fixed 28-row layout: 14 named fields, 12 numbered TimeNS rows, TimeNS_All and
		/// CRC16.
		/// </summary>
		private void AddSingleGFGA_dP4_RecordToTable(Device_GFG_A_dP4_VRG_01.ArchiveSingleRecord newRecord)
		{
			int ri = -1;//rowIndex

			if (dataGridView1.RowCount == 0){
				dataGridView1.Columns.Add(C_ColumnNameWithNames, "Параметры");
				dataGridView1.Columns[0].Width = 150;
				dataGridView1.Columns[0].Frozen = true;
				dataGridView1.Rows.Add(28);
                for(int cti = 1; cti <= dataGridView1.Rows.Count; ++cti)
                {
					// Row headers are numbered from 1 to 28 to match the visible row positions.
					dataGridView1.Rows[cti-1].HeaderCell.Value = cti.ToString();
				}
				dataGridView1[0, ++ri].Value = "Adr";
				dataGridView1[0, ++ri].Value = "RecordDate";
				dataGridView1[0, ++ri].Value = "Vr";
				dataGridView1[0, ++ri].Value = "Vn";
				dataGridView1[0, ++ri].Value = "Vvost_r";
				dataGridView1[0, ++ri].Value = "Vvost_n";
				dataGridView1[0, ++ri].Value = "Vsum_r";
				dataGridView1[0, ++ri].Value = "Vsum_n";
				dataGridView1[0, ++ri].Value = "Tsr";
				dataGridView1[0, ++ri].Value = "Psr";
				dataGridView1[0, ++ri].Value = "Ksg";
				dataGridView1[0, ++ri].Value = "Kper";
				dataGridView1[0, ++ri].Value = "Код НС";
				dataGridView1[0, ++ri].Value = "cnt_has";
				for (int cti = 0; cti < 12; ++cti)
					dataGridView1[0, ++ri].Value = "TimeNS_" + cti;
				dataGridView1[0, ++ri].Value = "TimeNS_All";
				dataGridView1[0, ++ri].Value = "CRC16";
			}

			int y = dataGridView1.ColumnCount;
			dataGridView1.Columns.Add("Values" + y, "Запись №" + y);
			dataGridView1.Columns[y].Width = 120;

			ri = -1;

            // Missing or NoData records fill the whole column with "-" and keep the column count
            // equal to the records requested.
            if (newRecord == null || newRecord.NoData)
            {
				string valueDef = "-";
                for(int cti = 0; cti < dataGridView1.RowCount; ++cti)
                    dataGridView1[y, cti].Value = valueDef;
				return;
			}

			// After the 14 named fields ri is 13; with 13 timeNS values the loop fills rows 14 to
			// 26 and CRC16 goes to row 27.
			dataGridView1[y, ++ri].Value = string.Format("0x{0:X}", newRecord.Adr);
			dataGridView1[y, ++ri].Value = newRecord.RecordDate;
			dataGridView1[y, ++ri].Value = newRecord.Vr;
			dataGridView1[y, ++ri].Value = newRecord.Vn;
			dataGridView1[y, ++ri].Value = newRecord.Vvost_r;
			dataGridView1[y, ++ri].Value = newRecord.Vvost_n;
			dataGridView1[y, ++ri].Value = newRecord.Vsum_r;
			dataGridView1[y, ++ri].Value = newRecord.Vsum_n;
			dataGridView1[y, ++ri].Value = newRecord.Tsr;
			dataGridView1[y, ++ri].Value = newRecord.Psr;
			dataGridView1[y, ++ri].Value = newRecord.Ksg;
			dataGridView1[y, ++ri].Value = newRecord.Kper;
			dataGridView1[y, ++ri].Value = string.Format("0x{0:X}", newRecord.Kod_NS);
			dataGridView1[y, ++ri].Value = newRecord.cnt_has;
			// The loop is bounded by RowCount because this table has a fixed 28 rows, whatever the
			// length of timeNS; the last row is kept for CRC16.
			for (int cti = 0;cti < newRecord.timeNS.Length && ri < dataGridView1.RowCount - 2; ++cti)
				dataGridView1[y, ++ri].Value = newRecord.timeNS[cti];
            if (ri < dataGridView1.RowCount - 1)
            {
				dataGridView1[y, ++ri].Value = newRecord.CRC16;
			}else dataGridView1[y, ++ri].Value = null;
		}
	}
}
