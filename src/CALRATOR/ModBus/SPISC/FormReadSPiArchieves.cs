/*
 * Modal progress dialog that reads archive records from a metering device over Modbus on a
 * BackgroundWorker and leaves them in internal lists for the caller to read. The constructor fixes
 * the mode and keeps only the Modbus objects that mode uses. Shown sets the title and starts the
 * worker, and DoWork dispatches to one of three readers. The readers send text and progress
 * through ReportProgress, so ProgressChanged updates the bar, the Cancel button and the log on the
 * UI thread. RunWorkerCompleted shows any error string, sets DialogResult and closes the form; a
 * list that the chosen mode does not fill stays null.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using CALRATOR.ModBusAPI;
using SPIAPI;

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Диалог для чтения архива
    /// </summary>
    public class FormReadSPiArchieves : Form
    {
        /// <summary>
        /// Режим чтения архива
        /// </summary>
        public enum ReadMode
        {
            /// <summary>
            /// Полное чтение всей памяти
            /// </summary>
            SpiFULL,
            /// <summary>
            /// Чтение данных по требованию
            /// </summary>
            SpiPart,
            /// <summary>
            /// Чтение расходомера и конвертера
            /// </summary>
            TfgConv
        }
        #region auto generated fields (Form)
        /// <summary>
        /// Holds designer components for Dispose; InitializeComponent here never assigns it, so it
        /// stays null and the null check in Dispose is what keeps Dispose from failing.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBoxMessages;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Runs the device exchange off the UI thread; InitializeComponent configures it to report
        /// progress and to accept cancellation.
        /// </summary>
        private BackgroundWorker backgroundWorker1;
        #endregion
        /// <summary>
        /// Чистим ресурсы
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components!=null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Инициализация компонентов
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxMessages = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // textBoxMessages
            // 
            this.textBoxMessages.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.textBoxMessages.HideSelection = false;
            this.textBoxMessages.Location = new System.Drawing.Point(12, 12);
            this.textBoxMessages.Multiline = true;
            this.textBoxMessages.Name = "textBoxMessages";
            this.textBoxMessages.ReadOnly = true;
            this.textBoxMessages.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMessages.Size = new System.Drawing.Size(316, 184);
            this.textBoxMessages.TabIndex = 2;
            this.textBoxMessages.TabStop = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 202);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(235, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(253, 202);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // FormReadSPiArchieves
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 237);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.textBoxMessages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormReadSPiArchieves";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Чтение архива";
            this.Shown += new System.EventHandler(this.FormReadSPiArchieves_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormReadSPiArchieves_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// полученные с прибора данные(К_варианты)
        /// Записи по часам
        /// </summary>
        internal List<ArcSPi_SingleRecord> HoursRecordsList;
        /// <summary>
        /// полученные с прибора данные(К_варианты)
        /// Записи по суткам
        /// </summary>
        internal List<ArcSPi_SingleRecord> DaysRecordsList;
        /// <summary>
        /// Chip-by-chip reader used only in SpiFULL mode; the constructor creates it only for that
        /// mode, so it is null in the other modes.
        /// </summary>
        private Archive_SPi_EX_full archive_SPi_EX_full;
        /// <summary>
        /// Конвертер+тфг
        /// </summary>
        internal List<SingleTFGArcRecord> TFGArcRecordsList;
        /// <summary>
        /// Нужное выполнить действие
        /// </summary>
        private ReadMode readMode;
        /// <summary>
        /// A negative value selects daily records and 0 or more selects hourly records, in both the
        /// SPi and the TFG reader.
        /// </summary>
        int spiHour = -1;
        /// <summary>
        /// Дата запрашиваемых записей
        /// </summary>
        private DateTime requestDate;
        /// <summary>
        /// Количество почасовых записей в спи
        /// </summary>
        int numberOfRecords = 1;
        /// <summary>
        /// Modbus Master
        /// </summary>
        private ModBusMasterDevice mdev;
        /// <summary>
        /// Reached only through the public constructor chaining to it, so the controls and the
        /// worker exist before any request field is set.
        /// </summary>
        private FormReadSPiArchieves()
        {
            InitializeComponent();    
        }
        /// <summary>
        /// Stores the request and prepares only what the chosen mode needs. SpiFULL wraps the
        /// master in an archive reader and forwards its progress events; the other modes keep the
        /// master itself, and TfgConv also creates the empty list its reader appends to.
        /// slaveNumber is used only by the full reader, and numberOfRecords only by the partial SPi
        /// read.
        /// </summary>
        public FormReadSPiArchieves(ModBusMasterDevice mdev, int slaveNumber, DateTime requestDate, ReadMode readMode, int hour, int numberOfRecords)
            : this()
        {
            this.requestDate = requestDate;
            this.readMode = readMode;
            this.spiHour = hour;
            this.numberOfRecords = numberOfRecords;
            switch (readMode)
            {
                case ReadMode.SpiFULL:
                    archive_SPi_EX_full = new Archive_SPi_EX_full(mdev, slaveNumber);
                    this.archive_SPi_EX_full.ReadProgressChanged += new ReadProgressDlg(archive_SPi_EX_full_ReadProgressChanged);
                    break;
                case ReadMode.SpiPart:
                    this.mdev = mdev;
                    break;
                case ReadMode.TfgConv:
                    this.mdev = mdev;
                    TFGArcRecordsList = new List<SingleTFGArcRecord>();
                    break;
            }
        }
        /// <summary>
        /// Перетранслируем обработчик из archive_SPi_EX_full
        /// в наш фоновый процесс, чтобы обновлять значение
        /// прогрессбара в доп. потоке
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="progress"></param>
        /// <param name="stateStr"></param>
        private void archive_SPi_EX_full_ReadProgressChanged(object sender, int progress, string stateStr)
        {
            // ReportProgress raises ProgressChanged on the UI thread, so the reader's events,
            // which arrive on the worker thread, reach the controls through that handler instead
            // of touching them directly.
            backgroundWorker1.ReportProgress(progress, stateStr);
        }
        /// <summary>
        /// Запуск фоновой задачи чтения архива
        /// Заполняет видем заголвок окна и информационоое сообщение
        /// </summary>
        private void FormReadSPiArchieves_Shown(object sender, EventArgs e)
        {
            switch (readMode)
            {
                case ReadMode.SpiFULL:
                    this.Text = "Выполняется полное чтение архива SPi-Ex";
                    break;
                case ReadMode.SpiPart:
                    this.Text = "Выборочное чтение архива SPi-Ex";
                    break;
                case ReadMode.TfgConv:
                    this.Text = "Выполняется чтение архива TFG-S";
                    break;
            }
            // Reading starts only once the dialog is visible, and each reader runs inside DoWork.
            backgroundWorker1.RunWorkerAsync();
        }
        /// <summary>
        /// Работы следует прекратить
        /// Проверяем состояние фоновой задачи,при необходиости
        /// отменяем её
        /// </summary>
        private void FormReadSPiArchieves_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is not held back: the worker is only asked to stop. Of the readers, only
            // ReadSpi_Rec checks CancellationPending, and only between records. Events that arrive
            // after disposal are ignored by the IsDisposed checks in the UI handlers.
            if (backgroundWorker1.IsBusy)
            {
                textBoxMessages.Text += "Отмена операций...";
                backgroundWorker1.CancelAsync();
            }
        }
        /// <summary>
        /// Обработчик фоновой задачи - для общения с прибором
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            string error = null;
            switch (readMode)
            {
                case ReadMode.SpiFULL:
                    ReadSpi_Full(e, out error);
                    break;
                case ReadMode.SpiPart:
                    ReadSpi_Rec(e, out error);
                    break;
                case ReadMode.TfgConv:
                    ReadTfg_Rec(e, out error);
                    break;
            }
            // The reader's error text, null on success, becomes e.Result for RunWorkerCompleted.
            // Code -100 then disables Cancel, and the one-second sleep delays RunWorkerCompleted,
            // which closes the dialog, by that long.
            e.Result = error;
            backgroundWorker1.ReportProgress(-100);
            System.Threading.Thread.Sleep(1000);
        }
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress events posted before the form was disposed can still be delivered, so this
            // handler returns instead of touching disposed controls.
            if (this.IsDisposed)
                return;

            // Progress codes: 0 and above move the bar, whose default range is 0 to 100. -100
            // disables Cancel and -101 enables it again. Other negative codes such as -1 leave the
            // bar and button untouched and only log their text.
            if (e.ProgressPercentage >= 0)
            {
                progressBar1.Value = e.ProgressPercentage;
            }
            else
                switch (e.ProgressPercentage)
                {
                    case -100:
                        buttonCancel.Enabled = false;
                        break;
                    case -101:
                        buttonCancel.Enabled = true;
                        break;
                }

            // Each string state is appended as "time -> text" and scrolled into view, so the
            // line-break strings sent between chips add timestamped blank entries.
            if (e.UserState != null && e.UserState is string)
            {
                string state = e.UserState as string;
                textBoxMessages.AppendText(string.Format("{0} -> {1}\r\n", DateTime.Now.ToLongTimeString(), state));
                textBoxMessages.ScrollToCaret();
            }
        }
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (IsDisposed)
                return;
            // An exception of DoWork, or a string DoWork put into e.Result, is shown.
            string errorMsg = e.Error != null ? e.Error.Message : e.Result as string;
            // Null or empty means the run succeeded, and no message box is shown.
            if (!string.IsNullOrEmpty(errorMsg))
            {
                MessageBox.Show(errorMsg,"Ошибка ввода/вывода",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
            textBoxMessages.Text += "backgroundWorker1_RunWorkerCompleted\r\n";
            // DialogResult becomes Cancel only when DoWork marks the run cancelled through
            // e.Cancel, and DoWork here never does, so every completed run ends as OK, including
            // one that reported an error.
            DialogResult = e.Cancelled ? DialogResult.Cancel : DialogResult.OK;
            Close();
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which cancels the worker if it is still running.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #region Чтение SPi
        /// <summary>
        /// Чтение всего архива SPi-EX(тяжелая операция)
        /// </summary>
        private void ReadSpi_Full(DoWorkEventArgs e, out string errorStr)
        {
            // Chips 0 to 3 are read in order into shared raw lists. Reading stops at the first
            // chip whose read fails, and errorStr ends up holding the text from the last chip
            // attempted. Records already collected from earlier chips are still processed below.
            errorStr = null;

            List<ArcSPi_SingleRecord> _HoursRecordsList = new List<ArcSPi_SingleRecord>();
            List<ArcSPi_SingleRecord> _DaysRecordsList = new List<ArcSPi_SingleRecord>();

            bool ok = archive_SPi_EX_full.ReadDataFromSingleChip(backgroundWorker1, 0, _DaysRecordsList, _HoursRecordsList, out errorStr);
            if (ok)
            {
                backgroundWorker1.ReportProgress(0, "\r\n");
                ok = archive_SPi_EX_full.ReadDataFromSingleChip(backgroundWorker1, 1, _DaysRecordsList, _HoursRecordsList, out errorStr);
            }
            if (ok)
            {
                backgroundWorker1.ReportProgress(0, "\r\n");
                ok = archive_SPi_EX_full.ReadDataFromSingleChip(backgroundWorker1, 2, _DaysRecordsList, _HoursRecordsList, out errorStr);
            }
            if (ok)
            {
                backgroundWorker1.ReportProgress(0, "\r\n");
                archive_SPi_EX_full.ReadDataFromSingleChip(backgroundWorker1, 3, _DaysRecordsList, _HoursRecordsList, out errorStr);
            }

            // Duplicates from different chips are dropped by key, keeping the first occurrence,
            // and the survivors are sorted. A single record is taken as is, and an empty raw list
            // leaves the field null.
            List<uint> uniqKeys = new List<uint>();
            if (_DaysRecordsList.Count>0)
            {
                if (_DaysRecordsList.Count > 1)
                {
                    DaysRecordsList = new List<ArcSPi_SingleRecord>();
                    foreach (var item in _DaysRecordsList)
                    {
                        if (!uniqKeys.Contains(item.DateSPi))
                        {
                            DaysRecordsList.Add(item);
                            uniqKeys.Add(item.DateSPi);
                        }
                    }
                    DaysRecordsList.Sort(ArcSPi_SingleRecord.ArcSPi_SingleRecord_ComparsionDate);
                }
                else
                {
                    DaysRecordsList = _DaysRecordsList;
                }
                
            }

            // The same key list is reused for the hourly keys, so it must be emptied first, or day
            // keys could hide hourly records.
            uniqKeys.Clear();

            //=========================================
            if (_HoursRecordsList.Count > 0)
            {

                if (_HoursRecordsList.Count > 1)
                {
                    HoursRecordsList = new List<ArcSPi_SingleRecord>();
                    foreach (var item in _HoursRecordsList)
                    {
                        // The date goes into the upper 16 bits and the time into the lower 16, so
                        // date 0x0102 with time 0x0304 gives 0x01020304. A key is unique per
                        // date-time pair only while each value fits in 16 bits.
                        uint keyVar = ((uint)item.DateSPi << 16) | (uint)item.TimeSPi;
                        if (!uniqKeys.Contains(keyVar))
                        {
                            HoursRecordsList.Add(item);
                            uniqKeys.Add(keyVar);
                        }
                    }
                    HoursRecordsList.Sort(ArcSPi_SingleRecord.ArcSPi_SingleRecord_ComparsionDateAndTime);
                }
                else
                {
                    HoursRecordsList = _HoursRecordsList;
                }

            }
        }
        #endregion
        #region Чтение части SPi
        /// <summary>
        /// Чтение по нажатию кнопки части архивных записей
        /// </summary>
        private void ReadSpi_Rec(DoWorkEventArgs e, out string errorStr)
        {
            // Sends a request of mode code, packed date and packed hour to registers from 256,
            // then reads up to numberOfRecords replies of 15 registers from 257 and turns each
            // reply into one record. The result replaces DaysRecordsList when spiHour is negative
            // and HoursRecordsList otherwise.
            errorStr = null;

            ushort[] DataToChip = new ushort[20];
            ushort dateToSave = SPIConvert.SPIPackDate(requestDate);
            // With a negative spiHour no TimeSpan is built and the time word is 0.
            ushort timeToSave = spiHour < 0 ? (ushort)0 : SPIConvert.SPIPackTime(new TimeSpan(spiHour, 0, 0));  // пакуем час в регистровое значение

            // 42 is sent when no hour is given and 21 for an hourly request. Only the first 3 of
            // the 20 words are written.
            DataToChip[0] = (ushort)(spiHour < 0 ? 42 : 21);
            DataToChip[1] = dateToSave;                       // передаем дату
            DataToChip[2] = timeToSave;                       // передаем время

            backgroundWorker1.ReportProgress(0, "Передача информации о данных в прибор...");
            ModBusError modBusError = 0;

            bool write_ok = false;
            int tries = 5;
            // The pre-decrement allows at most 4 write attempts (tries 4, 3, 2, 1), each failure
            // followed by a 100 ms pause.
            while (--tries > 0 && !write_ok)
            {
                write_ok = mdev.WriteRegVariables(0, 256, 3, DataToChip, ref modBusError);      // пишем дату и время в прибор
                if (!write_ok)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }

            // Both the call result and the Modbus exception code must be clean. Otherwise errorStr
            // names the exception, or reports no answer when no exception code was set.
            if (write_ok && modBusError == ModBusError.NoError)
            {

                backgroundWorker1.ReportProgress(-1, "Запись данных выполнена");
                System.Threading.Thread.Sleep(100);
                backgroundWorker1.ReportProgress(-1, "Чтение данных из прибора...");

                // запись выполнена успешно

                ModBusSlaveDevice SPiSlave = mdev.GetSlaveDeviceReferenceByNum(0);
                // The slave's timeout is raised to 60 000 ms for the first read. It is restored
                // after record 0's first attempt or after any successful read, so later records
                // use the previous value.
                int prevSlaveResponseTimeOut = SPiSlave.ResponseTimeOut;
                SPiSlave.ResponseTimeOut = 60000;





                List<ArcSPi_SingleRecord> resRecList = new List<ArcSPi_SingleRecord>();
                // The loop stops after numberOfRecords, on cancellation, or on a Modbus exception.
                // A record whose attempts all fail without an exception is skipped, so resRecList
                // can end up shorter than requested.
                for (int failedReads = 0, recCounter = 0; recCounter < this.numberOfRecords && !backgroundWorker1.CancellationPending; recCounter++)
                {
                    // Once any read has failed, every later record
                    // gets a single attempt instead of 4.
                    int tries2 = (failedReads == 0 ? 4 : 1);        // если это первый запрос - ему дается 4 попытки, если повторный - 1 попытка.
                    bool read_ok = false;
                    do
                    {
                        System.Threading.Thread.Sleep(100);
                        // The reply overwrites the first 15 words of DataToChip, the same buffer
                        // that carried the request.
                        read_ok = mdev.ReadRegVariables(0, true, 257, 15, ref modBusError, DataToChip);
                        if (read_ok)
                        {
                            // Progress is the share of records done before this one: record 3 of
                            // 10 shows 30.
                            backgroundWorker1.ReportProgress(100 * recCounter / numberOfRecords, "Данные прочитаны...");
                            SPiSlave.ResponseTimeOut = prevSlaveResponseTimeOut;

                            // преобразуем полученные данные в массив байт для создания элемента ArcSPi_SingleRecord 30 байт
                            byte[] bs = new byte[30];
                            // Words are taken last to first and each is split low byte first: word
                            // 14 fills bytes 0–1 and word 0 fills bytes 28–29.
                            for (int jj = 0; jj < 15; jj++)
                            {
                                bs[2 * jj] = (byte)(DataToChip[14 - jj] & 0xFF);
                                bs[2 * jj + 1] = (byte)(DataToChip[14 - jj] >> 8);
                            }
                            resRecList.Add(new ArcSPi_SingleRecord(bs));
                        }
                        else
                        {
                            // A failed attempt counts toward failedReads and waits 900 ms on top
                            // of the 100 ms before the next try.
                            failedReads++;
                            System.Threading.Thread.Sleep(900);
                        }

                        if (recCounter == 0) SPiSlave.ResponseTimeOut = prevSlaveResponseTimeOut;
                    }
                    while (!read_ok && --tries2 > 0 && modBusError == 0);
                    // A Modbus exception ends reading at once, but the records read so far are
                    // still stored below.
                    if (modBusError != 0)
                    {
                        break;
                    }
                }
                // добавляем полученные записи в список записей

                if (spiHour < 0)
                    DaysRecordsList = resRecList;
                else
                    HoursRecordsList = resRecList;
            }
            else
            {
                // если ошибка записи иди не было запроса

                errorStr = modBusError == ModBusError.NoError ? "Нет ответа или данные повреждены" : "Исключение " + modBusError;
                backgroundWorker1.ReportProgress(0, errorStr);

            }
        }
        #endregion
        #region Чтение TFG+Конвертер
        private void ReadTfg_Rec(DoWorkEventArgs e, out string errorStr)
        {
            // Writes the requested date to two registers at 68, runs a fixed five-second progress
            // display, then reads either one daily block or 24 hourly blocks into
            // TFGArcRecordsList. A failed read leaves the list short and does not set errorStr.
            errorStr = null;
            backgroundWorker1.ReportProgress(0, "Отправка даты");

            ushort adr = 68;
            byte year = BCDConverter.ByteToBCD8((byte)(requestDate.Year % 100));
            byte mon = BCDConverter.ByteToBCD8((byte)requestDate.Month);
            byte day = BCDConverter.ByteToBCD8((byte)requestDate.Day);
            ushort[] dataToTFG = new ushort[2];
            // Register 68 gets the day in its high byte and the month in its low byte. Register 69
            // gets the year in its high byte and 0 in its low byte.
            dataToTFG[0] = (ushort)((day << 8) | mon);
            dataToTFG[1] = (ushort)(year << 8);
            ModBusError modBusError = 0;
            bool write_ok = mdev.WriteRegVariables(0, adr, (ushort)dataToTFG.Length, dataToTFG, ref modBusError);
            // A failed write is reported and shown at the end, but the read below still runs.
            if (write_ok && modBusError == ModBusError.NoError)
            {
                backgroundWorker1.ReportProgress(-1, "Запись данных выполнена");
            }
            else
            {
                errorStr = modBusError == ModBusError.NoError ? "Нет ответа или данные повреждены" : "Исключение " + modBusError;
                backgroundWorker1.ReportProgress(0, errorStr);
            }

            backgroundWorker1.ReportProgress(-1, "Выполняется формирование данных");         // отображение прогреса вручную - как заглушка
            // 20 steps of 250 ms move the bar from 0 to 76 over five seconds before any read
            // starts.
            for (int i = 0; i < 20; i++)
            {
                backgroundWorker1.ReportProgress(i * 4);         // отображение прогреса вручную - как заглушка
                System.Threading.Thread.Sleep(250);
            }

            ushort[] dataTFG = new ushort[256];
            if (spiHour < 0)
            {
                // The daily read takes registers 70–79. The record is built from offset 1, past
                // index 0 (register 70, which ModBusSlaveDeviceTFG_S_Conv calls day start), and is
                // marked -1.
                bool read_ok = mdev.ReadRegVariables(0, true, 70, 10, ref modBusError, dataTFG);           // 7-количество слов. 10-больше не надо
                if (read_ok)
                {
                    TFGArcRecordsList.Add(new SingleTFGArcRecord(dataTFG, 1, -1));          // сохраняем данные - массив будет [1 .. 7] - смотреть по спецификации
                }
            }
            else
            {
                // Each hour spans 7 registers, so the hourly data takes two reads. The 85
                // registers from 80 put register 80 at index 0 and hours 1–12 at offsets 1, 8, …,
                // 78, labelled 1 to 12.
                bool read_ok = mdev.ReadRegVariables(0, true, 80, 85, ref modBusError, dataTFG);
                if (read_ok)
                {
                    for (int i = 0; i < 12; i++)
                    {
                        TFGArcRecordsList.Add(new SingleTFGArcRecord(dataTFG, 1 + i * 7, i + 1)); // сохраняем данные - массив будет [1 .. 7] - смотреть по спецификации
                    }

                    // Runs only after the first read succeeded and reuses dataTFG. It starts at
                    // 165 = 81 + 12·7, so hours 13–24 sit at offsets 0 to 77 and are labelled 13
                    // to 24.
                    read_ok = mdev.ReadRegVariables(0, true, 165, 84, ref modBusError, dataTFG);
                    if (read_ok)
                    {
                        for (int i = 0; i < 12; i++)
                        {
                            TFGArcRecordsList.Add(new SingleTFGArcRecord(dataTFG, i * 7, i + 13)); // сохраняем данные - массив будет [1 .. 7] - смотреть по спецификации
                        }
                    }   // else нет ответа или данные повреждены
                }       // else нет ответа или данные повреждены
            }
        }               // метод ReadTFG
        #endregion
    }
}
