/*
 * These handlers on the main form move holding-register values of slave device 0 between its
 * variable list, the work-variables grid, text files and the clipboard, set the device clock, and
 * save or load the register map. The code treats grid row i as variable i of that list throughout.
 * A report is built in three steps. buttonMakeReport packs the report type and a start register
 * into one int for the background worker. The worker reads the device ID and the count-start
 * register. The completion handler fills the labels and then starts an archive read or copies
 * parameter rows into the report grid, which buttonPrint sends to printDocument1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Globalization;
using CALRATOR.ModBusAPI;

namespace CALRATOR.ModBus.SPISC
{
	public partial class Form1: System.Windows.Forms.Form
	{
		/// <summary>
		/// Writes one line per ticked grid row whose variable is a writable holding register, as
		/// the address in four hex digits, the value string and the name, separated by spaces; for
		/// example a register at 0x4159 holding 12 gives "4159 12 " followed by its name. Both
		/// filter choices get this same space-separated format.
		/// </summary>
		private void сохранитьЗначенияВФайлToolStripMenuItem_Click(object sender, EventArgs e)
		{
 			saveFileDialog1.Filter = "Файл CSV|*.csv|Файл с разделением табуляцией|*.txt";
			saveFileDialog1.DefaultExt = "csv";
			if ( saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK ) {
				System.IO.StreamWriter sw = System.IO.File.CreateText( saveFileDialog1.FileName );
				// Columns are looked up by their design-time names, so renaming a column breaks
				// this lookup.
				int i1c = dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
				int i2c = dataGridViewWorkVariables.Columns["ColumnVarValue"].Index;
			
				// mbvars[dgr.Index] relies on row order matching the variable list order.
				System.Collections.Generic.IList<ModBusVariable> mbvars = ( mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList() );
				foreach ( DataGridViewRow dgr in dataGridViewWorkVariables.Rows ) {
					DataGridViewCheckBoxCell c1 = dgr.Cells[i1c] as DataGridViewCheckBoxCell;
					if (IsPollTicked(c1)) {
						ModBusVariable mbvi = mbvars[dgr.Index];
						if ( mbvi.Segment == ModBusMemSegment.Holding && mbvi.ReadOnly == false ) {
							// ShowHex is cleared around reading StringValue so the value is
							// written with the flag off, then restored so the grid display does
							// not change.
							if ( mbvi.ShowHex ) {
								mbvi.ShowHex = false;
								sw.WriteLine("{0:X4} {1} {2}", mbvi.MemAddress, mbvi.StringValue, mbvi.Name);
								mbvi.ShowHex = true;
							}
							else
							{
								sw.WriteLine("{0:X4} {1} {2}", mbvi.MemAddress, mbvi.StringValue, mbvi.Name);
							}
						}
					}
				}
			   sw.Close();
			}
		}
		
		/// <summary>
		/// Reads lines written in the save format back into writable holding registers whose
		/// address matches, and shows each new value in the grid.
		/// </summary>
		private void загрузитьЗначенияИзФайлаToolStripMenuItem_Click(object sender, EventArgs e)
		{
			openFileDialog1.Filter = "Файл CSV|*.csv|Файл с разделением табуляцией|*.txt";
			openFileDialog1.DefaultExt = "csv";
			if ( openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK ) {
				// Every value cell is cleared first, so rows that get no line from the file are
				// left empty.
				int i1c = dataGridViewWorkVariables.Columns["ColumnVarValue"].Index;
				foreach ( DataGridViewRow dgr in dataGridViewWorkVariables.Rows ) {
					DataGridViewCell dgc = dgr.Cells[i1c];
					dgc.Value = null;
				}
				IList<ModBusVariable> mbvl = mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList();
				System.IO.StreamReader sr = System.IO.File.OpenText( openFileDialog1.FileName );
				string sBuff;
				ushort u16addr;
				int iPos;
				try {
				while ( !sr.EndOfStream ) {
					sBuff = sr.ReadLine();
					// Lines shorter than eight characters are skipped.
					if ( ! string.IsNullOrEmpty(sBuff) && sBuff.Length >= 8 ) {
						// "XXXX .. ..." - адрес регистра, пробел, значение, пробел далее "*" может встречаться - строчки игнорируются.
						iPos = sBuff.IndexOfAny(" \t".ToCharArray(), 5);
						// With no separator after position 5, the value runs to the end of the
						// line; for "4159 12" IndexOfAny gives -1, so iPos becomes 7 and the value
						// is "12".
						if ( iPos < 5 )
							iPos = sBuff.Length;
						// iPos > 5 rejects an empty value, for example a second separator right at
						// position 5; the first four characters must parse as hex or the line is
						// ignored.
						if ( iPos > 5 && ushort.TryParse( sBuff.Substring(0, 4), System.Globalization.NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out u16addr ) ) {
							// цикл по всем переменным прибора
							for ( int ind = 0; ind < mbvl.Count; ind++ ) {
								if ( mbvl[ind].Segment == ModBusMemSegment.Holding && mbvl[ind].ReadOnly == false && mbvl[ind].MemAddress == u16addr ) {
									if ( mbvl[ind].ShowHex ) {
										mbvl[ind].ShowHex = false;
										mbvl[ind].StringValue = sBuff.Substring(5, iPos-5);
										mbvl[ind].ShowHex = true;
									}
									else
									{
										mbvl[ind].StringValue = sBuff.Substring(5, iPos-5);
									}
									// The grid shows StringValue read back after assignment, not
									// the raw text from the file.
									dataGridViewWorkVariables[i1c, ind].Value = mbvl[ind].StringValue;
								}
							}
						}
					}
				}
				} finally {
				sr.Close();
				}
			}
		}
		
		/// <summary>
		/// Writes seven holding registers starting at 0x4159 from the picker: second, minute, hour,
		/// a zero word, day, month and year minus 2000; for 2024 the last word is 24.
		/// </summary>
		private void button12_Click(object sender, EventArgs e)
		{
			System.DateTime dt = dateTimePicker3.Value;
			ushort[] dataToWrite = { (ushort)dt.Second,  (ushort)dt.Minute, (ushort)dt.Hour, 
        							0, 
        							(ushort)dt.Day, (ushort)dt.Month, (ushort)(dt.Year-2000)};
        	CALRATOR.ModBusAPI.ModBusError mber = ModBusError.NoError;
        	// If the write fails but mber is still NoError, no Modbus exception came back. The
        	// message then reports an exchange failure instead.
        	if ( ! mdev.WriteRegVariables( 0, 0x4159, (ushort)dataToWrite.Length, dataToWrite, ref mber ) ) {
        		System.Windows.Forms.MessageBox.Show( "Запись не выполнена: " + (( mber == ModBusError.NoError )? "сбой при обмене данными" : mber.ToString()), "Не удалось записать значение в прибор", MessageBoxButtons.OK, MessageBoxIcon.Error );
        	}
		}
		/// <summary>
		/// Only fills the picker, the in-memory variables and the grid with the current time plus
		/// three seconds; nothing is sent to the device here, and button12 does the write.
		/// </summary>
		private void button13_Click(object sender, EventArgs e)
		{
			System.DateTime dtnow = System.DateTime.Now.AddSeconds(3.0);
			dateTimePicker3.Value = dtnow;
			IList<ModBusVariable> mbvl = mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList();
			for ( int i = 0; i < mbvl.Count; i++ ) {
				// Assumes the six list entries after the 0x4159 register are the rest of the clock
				// block, in the same order as button12 writes them.
				if ( mbvl[i].Segment == ModBusMemSegment.Holding && mbvl[i].MemAddress == 0x4159 ) {
					// Variables receive strings while the grid cells below receive ints, and the
					// loop stops after the first 0x4159 holding entry.
					mbvl[i].StringValue = dtnow.Second.ToString();
					mbvl[i+1].StringValue = dtnow.Minute.ToString();
					mbvl[i+2].StringValue = dtnow.Hour.ToString();
					mbvl[i+3].StringValue = "0";
					mbvl[i+4].StringValue = dtnow.Day.ToString();
					mbvl[i+5].StringValue = dtnow.Month.ToString();
					mbvl[i+6].StringValue = (dtnow.Year-2000).ToString();

					dataGridViewWorkVariables[ColumnVarValue.Index, i].Value = dtnow.Second;
					dataGridViewWorkVariables[ColumnVarValue.Index, i+1].Value = dtnow.Minute;
					dataGridViewWorkVariables[ColumnVarValue.Index, i+2].Value = dtnow.Hour;
					dataGridViewWorkVariables[ColumnVarValue.Index, i+3].Value = 0;
					dataGridViewWorkVariables[ColumnVarValue.Index, i+4].Value = dtnow.Day;
					dataGridViewWorkVariables[ColumnVarValue.Index, i+5].Value = dtnow.Month;
					dataGridViewWorkVariables[ColumnVarValue.Index, i+6].Value = dtnow.Year-2000;
					break;
				}
			}
		}
		
		private void записатьВсеHRToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// A null address list is passed here, where the marked-items handler passes its own
			// list.
			FormWriteVariables fwv = new FormWriteVariables( mdev, null );
			fwv.ShowDialog();
			// A negative FailWriteAddress means every write went through.
			int ifail = fwv.FailWriteAddress;
			// FailWriteAddress is read before Dispose so the value is taken while the dialog
			// object is still intact.
			fwv.Dispose();
			if ( ifail >= 0 ) {
				IList<ModBusVariable> mbvl = mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList();
				// Selects the grid row of the first holding variable whose address matches the
				// reported failure.
				for ( int i = 0; i < mbvl.Count; i++ ) {
					if ( mbvl[i].Segment == ModBusMemSegment.Holding
					    && mbvl[i].MemAddress == ifail ) {
					    dataGridViewWorkVariables.Rows[i].Selected = true;
					    break;
					}
				}
			}
		}

		/// <summary>
		/// Collects the addresses of ticked holding rows in grid order, without checking ReadOnly,
		/// and hands them to the write dialog; if nothing is ticked the empty list is still passed.
		/// </summary>
		private void записатьОтмеченныеHRToolStripMenuItem_Click(object sender, EventArgs e)
		{
			List<ushort> toWrite = new List<ushort>();
			IList<ModBusVariable> mbvl = mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList();
			int i1c = dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
			foreach ( DataGridViewRow dgr in dataGridViewWorkVariables.Rows ) {
				DataGridViewCheckBoxCell c1 = dgr.Cells[i1c] as DataGridViewCheckBoxCell;
				if (IsPollTicked(c1) && mbvl[c1.RowIndex].Segment == ModBusMemSegment.Holding) {
					toWrite.Add( mbvl[c1.RowIndex].MemAddress );
				}
			}
			FormWriteVariables fwv = new FormWriteVariables( mdev, toWrite );
			fwv.ShowDialog();
			// A failed address is located and selected in the grid the same way as in the
			// write-all handler.
			int ifail = fwv.FailWriteAddress;
			fwv.Dispose();
			if ( ifail >= 0 ) {
				for ( int i = 0; i < mbvl.Count; i++ ) {
					if ( mbvl[i].Segment == ModBusMemSegment.Holding
					    && mbvl[i].MemAddress == ifail ) {
					    dataGridViewWorkVariables.Rows[i].Selected = true;
					    break;
					}
				}
			}			
		}
		
		/// <summary>
		/// Ticks the poll box of every row in the group that holds the variable of the first
		/// selected cell; rows are matched by segment and address, so several rows sharing an
		/// address are all ticked.
		/// </summary>
		void selectGrpMenuItem_Click(object sender, System.EventArgs e)
		{
			if ( this.dataGridViewWorkVariables.SelectedCells.Count > 0 ) {
				int iRow = this.dataGridViewWorkVariables.SelectedCells[0].RowIndex;
				if ( iRow >= 0 ) {
					ModBusSlaveDevice sd = mdev.GetSlaveDeviceReferenceByNum(0);
					IList<ModBusVariable> mbvl = sd.GetVariablesIList();
					ModBusVariable mbv = mbvl[iRow];
					ModbusVariablesGroup g;
					g = mdev.GetSlaveDeviceReferenceByNum(0).GetGroupByVariableRef( mbv );
					if ( g != null ) {
						// создать список выделяемых переменных
						List<int> iRows = new List<int>();
						foreach ( ModBusVariable m in g.Variables ) {
							for ( int i = 0; i < mbvl.Count; i++ ) {
								if ( m.Segment == mbvl[i].Segment && m.MemAddress == mbvl[i].MemAddress )
									iRows.Add(i);
							}
						}
						// выделить
						int iclm = this.dataGridViewWorkVariables.Columns["ColumnAutoRead"].Index;
						for ( int i = 0; i < iRows.Count; i++ ) {
							DataGridViewCheckBoxCell cbc = this.dataGridViewWorkVariables[iclm, iRows[i]] as DataGridViewCheckBoxCell;
							cbc.Value = true;
							// A selected cell may be showing an edit value, so that value is set
							// too, keeping the visible checkbox in step with the cell value.
							if ( cbc.Selected ) {
								cbc.EditingCellFormattedValue = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The map is serialized before the dialog opens, so a missing device or an empty result
		/// shows an error without asking for a file name.
		/// </summary>
		private void сохранитьКартуРегистровToolStripMenuItem_Click(object sender, EventArgs e)
		{
			saveFileDialog1.Filter = "Файл карты регистров |*.rmap";
			saveFileDialog1.DefaultExt = "rmap";
			string data = null;
			object o = mdev.GetSlaveDeviceReferenceByNum(0);
			if ( o != null ) {
				ObjToStr.SerializeToString( o, out data);
			}
			if ( string.IsNullOrEmpty( data ) ) {
				System.Windows.Forms.MessageBox.Show("Ошибка формирования карты регистров");
				return;
			}
			if ( saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK ) {
				System.IO.File.WriteAllText( saveFileDialog1.FileName, data );
			}
		}
		
		private void загрузитьКартуРегистровToolStripMenuItem_Click(object sender, EventArgs e)
		{
			openFileDialog1.Filter = "Файл карты регистров |*.rmap";
			openFileDialog1.DefaultExt = "rmap";
			if ( openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK ) {
				// A file that does not deserialize to a ModBusSlaveDevice reaches LoadSlaveDevice
				// as null through the as-cast.
				string data = System.IO.File.ReadAllText( openFileDialog1.FileName );
				LoadSlaveDevice( ObjToStr.DeserializeFromString( data ) as ModBusSlaveDevice, 14 );
			}
		}
		
		private void вставкаЗначенийToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Splitting on CR and LF with empty entries removed means blank lines do not use up
			// rows.
			string sAll = System.Windows.Forms.Clipboard.GetText();
			string[] split = sAll.Split( "\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
			if ( split != null && split.Length > 0 && this.dataGridViewWorkVariables.SelectedCells.Count > 0 ) {
				ModBusSlaveDevice msd = mdev.GetSlaveDeviceReferenceByNum(0);
				IList<ModBusVariable> mbvl = msd.GetVariablesIList();

				int iOffsetRow = this.dataGridViewWorkVariables.SelectedCells[0].RowIndex;
				// Starts at the row of the first selected cell and moves one row per line,
				// stopping at the end of the variable list.
				for ( int i = 0; i < split.Length && iOffsetRow < mbvl.Count; i++ ) {
					// Only the text before the first space, semicolon or tab is used; with rows 3
					// and 4 writable and row 3 selected, "10;a" then "20" put 10 in row 3 and 20
					// in row 4.
					int iDlm = split[i].IndexOfAny( " ;\t".ToCharArray() );
					if ( iDlm < 0 )
						iDlm = split[i].Length;
					if ( mbvl[iOffsetRow].Segment == ModBusMemSegment.Holding && ! mbvl[iOffsetRow].ReadOnly ) {
						mbvl[iOffsetRow].StringValue = split[i].Substring( 0, iDlm );
						this.dataGridViewWorkVariables[ColumnVarValue.Index, iOffsetRow].Value = mbvl[iOffsetRow].StringValue;
				
					}
					// The row counter advances even when the row is read-only or not a holding
					// register, so that line's value is dropped rather than moved to the next row.
					iOffsetRow++;
				}
			}
		}

		/// <summary>
		/// Index 0 sets up the hourly layout, 1 the daily one and 2 the parameter list; the report
		/// grid is emptied on every change.
		/// </summary>
		private void comboBoxReport_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			dataGridViewReport.RowCount = 0;
			// SelectedIndex -1 also disables the date picker.
			dateTimePickerReport.Enabled = ( cb.SelectedIndex >= 0 ) && ( cb.SelectedIndex != 2 );
			dataGridViewReport.Columns[0].Visible = true;
			dataGridViewReport.Columns[1].Visible = true;
			// For the parameter list only the first two columns stay visible, holding the
			// parameter name and its value.
			for ( int i = 2; i < dataGridViewReport.ColumnCount; i++ )
				dataGridViewReport.Columns[i].Visible = ( cb.SelectedIndex != 2 );
			
			if ( cb.SelectedIndex == 2 ) {
				ColumnReport_H.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
				ColumnReport_H.Width = 250;
				ColumnReport_Vr.Width = 80;
				ColumnReport_Vr.HeaderText = "Значение";
				ColumnReport_Vr.DefaultCellStyle.Format = null;
			}
			else
			{
				ColumnReport_H.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
				ColumnReport_H.Width = 40;
				ColumnReport_Vr.Width = 60;
				ColumnReport_Vr.HeaderText = "Vp,\u00A0м³";
				ColumnReport_Vr.DefaultCellStyle.Format = "N2";
			}

			switch (  cb.SelectedIndex ) {
				case 0: 
					label48.Text = "Дата";
					label50.Text = "Расчётный час";
					dateTimePickerReport.CustomFormat = "dd.MM.yyyy";
					ColumnReport_H.HeaderText = "Час";
					break;
				case 1: 
					label48.Text = "Месяц";
					label50.Text = "Расчётные сутки";
					dateTimePickerReport.CustomFormat = "MMMM yyyy";
					ColumnReport_H.HeaderText = "День";
					break;
				case 2:
					ColumnReport_H.HeaderText = "Параметр";
					break;
			}
			if ( cb.SelectedIndex == 0 || cb.SelectedIndex == 1 ) {
				// In the hourly and daily layouts the three Vr columns are hidden when the
				// selected device is Device_TFG2S_VRG_01.
				bool visible = !(comboBoxDevice.Tag is Device_TFG2S_VRG_01);
				ColumnReport_Vr.Visible = visible;
				ColumnReport_Vr_vost.Visible = visible;
				ColumnReport_Vr_sum.Visible = visible;
			}
		}
		
		private void buttonMakeReport_Click(object sender, EventArgs e)
		{
			// Old results are cleared and printing disabled before the worker starts; if the
			// worker is busy the labels stay cleared and no new run starts.
			labelRep_Device.ResetText();
			labelRep_Serial.ResetText();
			labelRep_FWVer.ResetText();
			labelRep_MFWVer.ResetText();
			
			labelRep_Vr.ResetText();
			labelRep_Vvost_r.ResetText();
			labelRep_Vsum_r.ResetText();
			
			labelRep_Vn.ResetText();
			labelRep_Vvost_n.ResetText();
			labelRep_Vsum_n.ResetText();
			
			labelRep_NSTime.ResetText();
			
			dataGridViewReport.RowCount = 0;
			buttonPrint.Enabled = false;
			
			if ( ! this.backgroundWorkerPrint.IsBusy ) {
				int iCountStartReg = 0;	// compatible
				// No selection is treated as report type 0.
				int iReportType = (comboBoxReport.SelectedIndex < 0) ? 0 : comboBoxReport.SelectedIndex;
				# region MBSPOINTS
				// Devices not listed here leave the start register at 0, as does report type 2.
				if ( iReportType >= 0 && iReportType <= 1 ) {
					if ( comboBoxDevice.Tag is Device_GFG_A_dP4_VRG_01 ) {
						iCountStartReg = ((iReportType == 0) ? 0x4029 : 0x402A);
					}
					if ( comboBoxDevice.Tag is GFG_A_01_VRG ) {
						iCountStartReg = ((iReportType == 0) ? 0x4028 : 0x4029);
					}	
					if ( comboBoxDevice.Tag is Device_TFG2S_VRG_01 ) {
						iCountStartReg = ((iReportType == 0) ? 0x4000 : 0x4001);
					}
					if ( comboBoxDevice.Tag is GFG_A_03_VRG ) {
						iCountStartReg = ((iReportType == 0) ? 0x4000 : 0x4001);
					}					
				}
				#endregion
				// The type goes into the high 16 bits and the register into the low 16 bits; type
				// 1 on GFG_A_01_VRG gives (1 << 16) | 0x4029 = 0x14029.
				this.backgroundWorkerPrint.RunWorkerAsync( ( iReportType << 16 ) | ( iCountStartReg & 0xFFFF ) );
			}
		}

		/// <summary>
		/// Runs on the worker thread and returns either a tuple of parser, hour-or-day and report
		/// type, or an error string; it reads no controls.
		/// </summary>
		void backgroundWorkerPrint_DoWork(object sender, DoWorkEventArgs e)
		{
			int iPartialArgument = (int)e.Argument;
			ushort ushCountStartReg = (ushort)(iPartialArgument & 0xFFFF);
			iPartialArgument >>= 16;
			// ReportSlaveID
			byte[] data = null;
			ModBusError mber = ModBusError.NoError;
			if ( mdev.ReportSlaveID( 0, ref data, ref mber ) ) 
			{
				ModbusCmdx11_Parser mdp = new ModbusCmdx11_Parser();
				// The ID bytes are parsed from index 1, so the first byte of the reply is not
				// passed to the parser.
				mdp.LoadAndParseData( data, 1, data.Length - 1 );
				// чтение номера часа или номера дня в параметрах прибора
				ushort uhourday = 0;
				ushort[] iread = new ushort[10];
				// Час отсчёта
				if ( iPartialArgument == 0 && mdev.ReadRegVariables( 0, false, ushCountStartReg, 1, ref mber, iread ) && mber == ModBusError.NoError ) {
					// An hour above 23 becomes 0; if the read fails, uhourday keeps its initial 0.
					uhourday = (ushort)(( iread[0] < 0 || iread[0] > 23 ) ? 0 : iread[0]);
				}
				// День отсчёта
				if ( iPartialArgument == 1 && mdev.ReadRegVariables( 0, false, ushCountStartReg, 1, ref mber, iread ) && mber == ModBusError.NoError ) {
					// A day of 0 or above 31 becomes 1, but a failed read still leaves 0, which
					// the completion handler maps to day 1.
					uhourday = (ushort)(( iread[0] <= 0 || iread[0] > 31 ) ? 1 : iread[0]);
				}
				e.Result = new Tuple<ModbusCmdx11_Parser, ushort, int>( mdp, uhourday, iPartialArgument );
				return;
			}
			e.Result = "Не удалось прочитать информацию от прибора: " + mber;
		}

		/// <summary>
		/// Clears m_mb11Parser and m_ReportId first so a failed run leaves no result from an
		/// earlier report.
		/// </summary>
		void backgroundWorkerPrint_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			m_mb11Parser = null;
			m_ReportId = -1;
			
			if ( e.Error != null ) {
				MessageBox.Show( e.Error.Message, "Критический сбой при чтении данных о приборе", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}
			// An error string is shown, and the tuple cast below then gives null, so nothing else
			// runs.
			if ( e.Result is string ) {
				MessageBox.Show( e.Result as string, "Ошибка при чтении данных о приборе", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			Tuple<ModbusCmdx11_Parser, ushort, int> t = e.Result as Tuple<ModbusCmdx11_Parser, ushort, int>;
			if ( t != null ) {
				m_ReportId = t.Item3;
				m_mb11Parser = t.Item1;
				labelRep_Device.Text = m_mb11Parser.Device;
				labelRep_Serial.Text = m_mb11Parser.SerialNumber;
				labelRep_FWVer.Text = m_mb11Parser.FirmwareVer;
				labelRep_MFWVer.Text = m_mb11Parser.FirmwareVerM;
				labelRep_Nach.Text = t.Item2.ToString();
				// Часовой архив - предустановка запроса
				if ( m_ReportId == 0 ) {
					radioButtonArcHour.Checked = true;
					dateTimePicker2.Value = this.dateTimePickerReport.Value.Date;
					// The hourly request starts at the chosen date at the count-start hour and
					// covers 24 records.
					numericUpDown4.Value = t.Item2;
					numericUpDown1.Value = 24;
				}
				// Суточный архив - предустановка запроса
				if ( m_ReportId == 1 ) {
					radioButtonArcDay.Checked = true;
					DateTime dt = dateTimePickerReport.Value;
					// Starts the daily archive request at the count-start day of the chosen month
					// (its last day where the month is shorter), or at day 1 otherwise.
					if ( t.Item2 > 0 && t.Item2 <= 31 ) {
						// For count-start day 31 and February 2023, Math.Min(31, 28) gives the
						// 28th.
						dateTimePicker2.Value = new DateTime( dt.Year, dt.Month, Math.Min( t.Item2, DateTime.DaysInMonth( dt.Year, dt.Month ) ) );
					}
					else
					{
						dateTimePicker2.Value = new DateTime( dt.Year, dt.Month, 1 );
					}
					numericUpDown4.Value = 0;
					numericUpDown1.Value = DateTime.DaysInMonth( dt.Year, dt.Month );	// количество дней
				}
				if ( m_ReportId == 0 || m_ReportId == 1 ) { 
					checkBox3.Checked = true;
					checkBox4.Checked = true;
					// After ticking both checkboxes, the archive read handler is called directly
					// with button5 as sender, so the read runs as if that button were pressed.
					buttonReadArhiveGFGA_KO_Click( button5, EventArgs.Empty );
				}
				
				// Мгновенные значения
				if ( m_ReportId == 2 ) {
					progressBar3.Visible = true;
					progressBar3.Value = 20;
					progressBar3.Invalidate();
					ModBusSlaveDevice sd = this.mdev.GetSlaveDeviceReferenceByNum(0);
					IList<ModBusVariable> mbvl = sd.GetVariablesIList();
					// iN1 and iN2 become the first and last list index of a holding register in
					// 0x4000–0x4FFF; rows in between are copied later even if they are not holding
					// registers.
					int iN1 = -1, iN2 = -1;
					for ( int i = 0; i < mbvl.Count; i++ ) {
						if ( mbvl[i].Segment == ModBusMemSegment.Holding && mbvl[i].MemAddress >= 0x4000 && mbvl[i].MemAddress < 0x5000 ) {
							if ( iN1 < 0 )
								iN1 = i;	// первый
							iN2 = i;	// последний
						}
					}
					if ( iN1 >= 0 && iN2 >= 0 ) {
						checkBoxUseGroups.Checked = true;
						int ic1 = this.ColumnVarName.Index; 
						int ic2 = this.ColumnVarValue.Index; 
						bool succ = false;
						// Выполнить чтение групп
						this.dataGridViewWorkVariables_CellContentClick(dataGridViewWorkVariables, new System.Windows.Forms.DataGridViewCellEventArgs(this.ColumnActionButtons.Index, 0));
						this.dataGridViewWorkVariables_CellContentClick(dataGridViewWorkVariables, new System.Windows.Forms.DataGridViewCellEventArgs(this.ColumnActionButtons.Index, 14));
						this.dataGridViewWorkVariables_CellContentClick(dataGridViewWorkVariables, new System.Windows.Forms.DataGridViewCellEventArgs(this.ColumnActionButtons.Index, 21));
						this.dataGridViewWorkVariables_CellContentClick(dataGridViewWorkVariables, new System.Windows.Forms.DataGridViewCellEventArgs(this.ColumnActionButtons.Index, 23));
						this.dataGridViewWorkVariables_CellContentClick(dataGridViewWorkVariables, new System.Windows.Forms.DataGridViewCellEventArgs(this.ColumnActionButtons.Index, 28));
						this.dataGridViewWorkVariables_CellContentClick(dataGridViewWorkVariables, new System.Windows.Forms.DataGridViewCellEventArgs(this.ColumnActionButtons.Index, 48));
						this.dataGridViewWorkVariables_CellContentClick(dataGridViewWorkVariables, new System.Windows.Forms.DataGridViewCellEventArgs(this.ColumnActionButtons.Index, 54));
						// Проверить чтение данных
						for ( int j = 0; j < dataGridViewWorkVariables.RowCount; j++ ) {
							float fBuf;
							if ( Single.TryParse( dataGridViewWorkVariables[ic2, j].FormattedValue.ToString(), out fBuf ) ) {
								succ = true;
							}
						}
						if ( succ ) {
							// Перенести данные в DataGridViewReport -- в выделенные регистры
							int[] iarrExcluded = new int[] { 0x4009, 0x4007, 0x4013 };
							for ( ; iN1 <= iN2; iN1++ ) {
								object o = dataGridViewWorkVariables.Rows[iN1].HeaderCell.Value;
								int iAddrHex;
								// The row header holds the address as hex text; rows without a
								// parsable header or with an address in iarrExcluded are left out
								// of the report.
								if ( o != null && int.TryParse( o.ToString(), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out iAddrHex ) && Array.IndexOf( iarrExcluded, iAddrHex ) == -1 ) {
									dataGridViewReport.Rows.Add( dataGridViewWorkVariables[ic1, iN1].Value, dataGridViewWorkVariables[ic2, iN1].Value );
								}
							}
							buttonPrint.Enabled = true;
						}
						else
						{
							MessageBox.Show("Ошибка чтения регистров параметров");
						}
					}
					else
					{
						MessageBox.Show("Регистры параметров не сконфигурированы");
					}
					// The progress bar is hidden on every path through the parameter-list branch,
					// including both error messages.
					progressBar3.Visible = false;
					progressBar3.Value = 100;
				}
			}
		}
		
		private void comboBoxPrinters_DropDown(object sender, EventArgs e)
		{
			ComboBox c = sender as ComboBox;
			// The list is rebuilt each time it drops down, so printers added since the last open
			// appear.
			c.Items.Clear();
			foreach ( string s in System.Drawing.Printing.PrinterSettings.InstalledPrinters ) {
				c.Items.Add(s);
			}
		}
		
		private void buttonPrint_Click(object sender, EventArgs e)
		{
			// Removes the other report's page handler so only the GFGA page drawer runs for this
			// print job.
			if ( m_SPiEx_PrintPageEventHandler != null ) {
				printDocument1.PrintPage -= m_SPiEx_PrintPageEventHandler;
				m_SPiEx_PrintPageEventHandler = null;
			}
			if ( m_GFGA_PrintPageEventHandler == null ) {
				m_GFGA_PrintPageEventHandler = new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			}
			// Removing before adding keeps at most one subscription even if an earlier print did
			// not reach EndPrint.
			printDocument1.PrintPage -= m_GFGA_PrintPageEventHandler;
			printDocument1.PrintPage += m_GFGA_PrintPageEventHandler;
			// With no printer chosen, the first installed printer is picked; the "no printers"
			// message does not end the method.
			if ( comboBoxPrinter.SelectedIndex < 0 ) {
				if ( comboBoxPrinter.Items.Count == 0 ) {
					foreach ( string s in System.Drawing.Printing.PrinterSettings.InstalledPrinters ) {
						comboBoxPrinter.Items.Add(s);
					}
				}
				if ( comboBoxPrinter.Items.Count > 0 ) {
					comboBoxPrinter.SelectedIndex = 0;
				}
				else
				{
					MessageBox.Show("Принтеры не обнаружены");
				}
			}
			System.Drawing.Printing.PrinterSettings prs = new System.Drawing.Printing.PrinterSettings();
			prs.PrinterName = comboBoxPrinter.SelectedItem as string;
			prs.Copies = 1;
            this.printDocument1.PrinterSettings = prs;
			this.printDocument1.DocumentName = this.Text;
			try
			{
				this.printDocument1.Print();
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, "Невозможно выполнить печать отчёта", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// обязательно обработать в режиме отладки: при неправильных параметрах будет исключительная ситуация
				this.buttonPrint.Enabled = true;
			}
		}
		
		private void comboBoxPrinters_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox c = sender as ComboBox;
			buttonPrint.Enabled = ( c.SelectedIndex >= 0 );
		}

		private void printDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			// Update repaints the button at once, since Print runs on the UI thread and blocks
			// normal repainting.
			this.buttonPrint.Enabled = false;
			this.buttonPrintReportSPi.Enabled = false;
			this.buttonPrint.Update();
		}
		
		private void printDocument1_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			// The tags on these three columns are cleared only while ColumnMeasCount is hidden.
			if ( !this.ColumnMeasCount.Visible ) {
				this.ColumnMeasCount.Tag = null;
				this.ColumnRecordDuration.Tag = null;
				this.ColumnBeginHour.Tag = null;
			}
			this.buttonPrint.Enabled = true;
			this.buttonPrintReportSPi.Enabled = true;
			this.buttonPrint.Update();
			// Both page handlers are detached after each job, so buttonPrint attaches its handler
			// again before the next print.
			if ( m_GFGA_PrintPageEventHandler != null ) {
				printDocument1.PrintPage -= m_GFGA_PrintPageEventHandler;
				m_GFGA_PrintPageEventHandler = null;
			}
			if ( m_SPiEx_PrintPageEventHandler != null ) {
				printDocument1.PrintPage -= m_SPiEx_PrintPageEventHandler;
				m_SPiEx_PrintPageEventHandler = null;
			}
		}
		
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			float fLeftIndent = 10f;
			float fTopIndent = 10f;
			// The printable area is used unless it is empty, then the page bounds; the width loses
			// two 10-unit margins, so 827 becomes 807.
			float fWidth = (e.PageSettings.PrintableArea.IsEmpty ? e.PageBounds : e.PageSettings.PrintableArea).Width - 2.0f * fTopIndent; // сколько всего
			float fHeight = (e.PageSettings.PrintableArea.IsEmpty ? e.PageBounds : e.PageSettings.PrintableArea).Height; // сколько всего
			Report_GFGA_DrawPage( fLeftIndent, fTopIndent, fWidth, e.Graphics );
			// The report is drawn as a single page.
			e.HasMorePages = false;
		}
	}
}
