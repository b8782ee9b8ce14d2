/*
 * Reads a journal from an SPi-Ex device over ModBus in a background worker while this dialog shows
 * progress and messages. Once the form is shown, the worker writes the journal code and packed
 * request date and time into three registers starting at 0x100, then reads four registers at 0x101
 * once per record. Each record goes back to the UI thread as a UInt64 progress state, where it is
 * unpacked into a timestamp and a 32-bit value and added to the caller's table. A failure message
 * is put in the worker result and shown in a message box when the run completes, which also closes
 * the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SPIAPI;
using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;

namespace CALRATOR.ModBus.SPISC
{
	// Форма для чтения журнала СПи-Ех

	public class FormReadSPiJournal : Form
	{
		private IContainer components = null;
		private TextBox textBoxMessages;
		private ProgressBar progressBar1;
		private Button buttonCancel;
		private BackgroundWorker backgroundWorker1;

		private DateTime requestDateTime;
		private DataGridView table;
		private ModBusMasterDevice mdev;
		private int slaveNumber;

		private int numberOfRecords = 1;
		/// <summary>
		/// Written to the first write register; the constructor overwrites this default.
		/// </summary>
		private byte journalCode = 0x35;
		/// <summary>
		/// Reused on the UI thread to split each packed record into its 16- and 32-bit parts.
		/// </summary>
		private Convert8BytesBlock bytesConv = new Convert8BytesBlock();


		// Конструктор по умолчанию
		private FormReadSPiJournal()
		{
			InitializeComponent();
		}

		// Конструктор
		public FormReadSPiJournal( ModBusMasterDevice mdev, int slaveNumber,
			DateTime requestDateTime, byte journalCode, int numberOfRecords,
			DataGridView table ) : this()
		{
			this.mdev = mdev;
			this.slaveNumber = slaveNumber;
			this.requestDateTime = requestDateTime;
			this.journalCode = journalCode;
			this.numberOfRecords = numberOfRecords;
			this.table = table;
		}

		// Освобождение ресурсов
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) components.Dispose();

			base.Dispose( disposing );
		}

		// Создание элементов формы
		private void InitializeComponent()
		{
			this.textBoxMessages = new TextBox();
			this.progressBar1 = new ProgressBar();
			this.buttonCancel = new Button();
			this.backgroundWorker1 = new BackgroundWorker();
			this.SuspendLayout();

			// textBoxMessages
			this.textBoxMessages.AccessibleRole = AccessibleRole.None;
			this.textBoxMessages.HideSelection = false;
			this.textBoxMessages.Location = new Point( 12, 12 );
			this.textBoxMessages.Multiline = true;
			this.textBoxMessages.Name = "textBoxMessages";
			this.textBoxMessages.ReadOnly = true;
			this.textBoxMessages.ScrollBars = ScrollBars.Vertical;
			this.textBoxMessages.Size = new Size( 316, 184 );
			this.textBoxMessages.TabIndex = 2;
			this.textBoxMessages.TabStop = false;

			// progressBar1
			this.progressBar1.Location = new Point( 12, 202 );
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new Size( 235, 23 );
			this.progressBar1.TabIndex = 1;

			// buttonCancel
			this.buttonCancel.Location = new Point( 253, 202 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 75, 23 );
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Отмена";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler( this.buttonCancel_Click );

			// backgroundWorker1
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.WorkerSupportsCancellation = true;
			this.backgroundWorker1.DoWork += new DoWorkEventHandler( this.backgroundWorker1_DoWork );
			this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler( this.backgroundWorker1_RunWorkerCompleted );
			this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler( this.backgroundWorker1_ProgressChanged );

			// FormReadSPiJournal
			this.AccessibleRole = AccessibleRole.None;
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 340, 237 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.progressBar1 );
			this.Controls.Add( this.textBoxMessages );
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormReadSPiJournal";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Чтение журнала SPi-Ex";
			this.Shown += new EventHandler( this.FormReadSPiJournal_Shown );
			this.FormClosing += new FormClosingEventHandler( this.FormReadSPiJournal_FormClosing );
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		// Форма выведена, запускаем работу в фоне
		private void FormReadSPiJournal_Shown( object sender, EventArgs e )
		{
			// Starts the read only if no run is already active, so showing the form again does not
			// start a second run.
			if( backgroundWorker1.IsBusy )	backgroundWorker1.CancelAsync();

			if( !backgroundWorker1.IsBusy ) backgroundWorker1.RunWorkerAsync();
		}


		// Событие, сообщающее о количестве переданных данных
		private void backgroundWorker1_ProgressChanged( object sender, ProgressChangedEventArgs e )
		{
			// The worker can still report after the form has closed, so controls may already be
			// disposed.
			if( this.IsDisposed ) return;

			// Negative values are commands, not percentages; -1 carries only a message and leaves
			// the bar as it is.
			if( e.ProgressPercentage >= 0 )
			{
				progressBar1.Value = e.ProgressPercentage;
			}

			else switch( e.ProgressPercentage )
			{
				case -100:
					buttonCancel.Enabled = false;
					break;

				case -101:
					buttonCancel.Enabled = true;
					break;
			}

			if( e.UserState != null )
			{
				if( e.UserState is string )
				{
					string messageString = (string)e.UserState;
					textBoxMessages.AppendText( "" + DateTime.Now.ToLongTimeString() + " -> " + messageString + "\r\n" );
					textBoxMessages.ScrollToCaret();
				}

				if( e.UserState is UInt64 )
				{
					// Word3 and Word2 hold the packed date and time, and DWord0 holds the two low
					// registers as one 32-bit value.
					bytesConv.QWord0 = (UInt64)e.UserState;
					var timeStamp = SPIConvert.SPIUnpackDateTime( bytesConv.Word3, bytesConv.Word2 );
					Form1.AddRowToJournalTable( table, timeStamp, bytesConv.DWord0 );
				}
			}
		}

		// Завершение работы в фоновом режиме
		private void backgroundWorker1_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			if( this.IsDisposed ) return;

			// An exception in DoWork takes priority over the message DoWork stored in Result.
			string _res = e.Error != null ? e.Error.Message : e.Result as string;

			if( !string.IsNullOrEmpty( _res ) )
			{
				MessageBox.Show( _res, "Ошибка ввода/вывода",
					MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			textBoxMessages.Text += "backgroundWorker1_RunWorkerCompleted\r\n";

			// Cancelled is true only if DoWork sets e.Cancel; DoWork never sets it, so a
			// normal finish reports OK.
			DialogResult = ( e.Cancelled ? DialogResult.Cancel : DialogResult.OK );

			this.Close();
		}

		// Нажата кнопка "Отмена"
		private void buttonCancel_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		// Закрытие формы
		private void FormReadSPiJournal_FormClosing( object sender, FormClosingEventArgs e )
		{
			// DoWork checks CancellationPending before each record, so the read stops after the
			// record in progress.
			if( backgroundWorker1.IsBusy )
			{
				textBoxMessages.Text += "Отмена операций...";
				// Closing does not wait for the worker to stop.
				backgroundWorker1.CancelAsync();
			}
		}

		// Работа в фоновом режиме
		private void backgroundWorker1_DoWork( object sender, DoWorkEventArgs e )
		{

			UInt16[] markers = new UInt16[ 20 ];

			UInt16 date = SPIConvert.SPIPackDate( requestDateTime );
			UInt16 time = SPIConvert.SPIPackTime( requestDateTime.TimeOfDay);

			// Journal code, packed date and packed time go to consecutive registers; only the
			// first three entries are written.
			markers[0] = journalCode;
			markers[1] = date;
			markers[2] = time;

			backgroundWorker1.ReportProgress( 0, "Запись параметров запроса..." );

			ModBusError Merr = 0;

			bool writeSuccess = false;

			int k = 5;

			// --k runs before the test, so k = 5 gives at most four write attempts, 100 apart.
			while( --k > 0 && !writeSuccess )
			{
				writeSuccess = mdev.WriteRegVariables(
					slaveNumber, 0x100, 3, markers, ref Merr );

				if( !writeSuccess ) Thread.Sleep( 100 );
			}
				

			if( writeSuccess && Merr == ModBusError.NoError )
			{
				backgroundWorker1.ReportProgress(	-1, "Запись параметров выполнена" );
				Thread.Sleep( 100 );

				backgroundWorker1.ReportProgress(	-1, "Чтение данных из прибора..." );

				var targetDevice = mdev.GetSlaveDeviceReferenceByNum( slaveNumber );
				int oldResponseTimeOut = targetDevice.ResponseTimeOut;

				// Only the first read waits this long; the saved timeout is restored after the
				// first successful read, or after the first failed attempt of record 0.
				targetDevice.ResponseTimeOut = 30000;

				Convert8BytesBlock converter = new Convert8BytesBlock();

				// The whole read stops after three failed attempts in total, on a ModBus
				// exception, or when cancellation is requested.
				for( int Ierr = 0, i = 0; i < numberOfRecords && Ierr < 3 && !backgroundWorker1.CancellationPending; i++ )
				{
					// Each record gets up to four read attempts while no attempt has failed, and
					// only one after any failure.
					int count = Ierr == 0 ? 4 : 1;

					bool readSuccess = false;
					do
					{
						Thread.Sleep( 100 );

						readSuccess = mdev.ReadRegVariables(
							slaveNumber, false, 0x101, 4, ref Merr, markers
						);

						if( readSuccess )
						{
							converter.Word3 = markers[0];    // Дата и час
							converter.Word2 = markers[1];    // Минуты и секунды
							converter.Word1 = markers[2];    // Старшее слово уставки
							converter.Word0 = markers[3];    // Младшее слово уставки

							// Вывод сообщения и регистры
							backgroundWorker1.ReportProgress(
								i * 100 / numberOfRecords, converter.QWord0 );

							targetDevice.ResponseTimeOut = oldResponseTimeOut;

							break;
						}
						else
						{
							Ierr++;
							Thread.Sleep( 900 );
						}

						if( i == 0 ) targetDevice.ResponseTimeOut = oldResponseTimeOut;

					}
					while( --count > 0 && Merr == ModBusError.NoError && !readSuccess );

					// Each failed record overwrites Result, so only the last failure message
					// reaches RunWorkerCompleted.
					if( !readSuccess ) e.Result = Merr == ModBusError.NoError ?
							"Нет ответа или данные повреждены" : "Исключение " + Merr;

					if( Merr != ModBusError.NoError ) break;
				}
			}

			else  // Сообщение об ошибке
			{
				e.Result = Merr == ModBusError.NoError ?
						"Нет ответа или данные повреждены" : "Исключение " + Merr;
				backgroundWorker1.ReportProgress( 0, e.Result );
			}

			// Disables Cancel for the final pause, before completion closes the form.
			backgroundWorker1.ReportProgress( -100 );  // Блокировка кнопки "Отмена"

			Thread.Sleep( 1000 );
		}
	}

	// Пустое устройство для установки параметров последовательного порта
	[Serializable]
	class EmptyDevice_PP : ModBusSlaveDevice
	{
		public EmptyDevice_PP() : base( 0x01, "Устройство без параметров", 50, 1000, 1 )
		{}
	}
}
