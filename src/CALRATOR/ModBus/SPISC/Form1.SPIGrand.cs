/*
 * Runs a four-step key handshake with the meter on a background worker: it writes a control
 * message to register 0xB000, reads the device's reply, derives a session key, writes the device's
 * reply back encrypted, then reads and decrypts the device's encrypted answer and compares it with
 * its own message. button15 builds the worker argument from the form and starts the worker;
 * button16 stops it through the shared mv_BALSessionDoWork flag and cancellation. Progress codes
 * from the worker route text either to the log box or to the key fields. The remaining handlers
 * fill, edit, number and write a grid of holiday and working-day dates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;

namespace CALRATOR.ModBus.SPISC
{
  public partial class Form1 : Form
  {
    /// <summary>
    /// Column header texts for two record layouts, matched by position; null entries in the second
    /// array fall at positions 2, 7 and 8.
    /// </summary>
    private static string[]
      SPi_EX_HeaderText = new string[]
      {
      "Дата", "Vприв., м³", "Vраб., м³", "Тср, °С", "Pср, МПа", "Код НС", "Длит. НС", "Час начала записи", "Длит. записи"
      },
      TFG_S_HeaderText = new string[]
      {
      "Час", "Qприв., м³", null, "Тср, °С", "Pср, МПа", "Код НС", "Длит. НС", null, null
      };

    #region BALSecureSession
    private void backgroundWorkerSPiGr_SecureSession_DoWork(object sender, DoWorkEventArgs e)
    {
      BackgroundWorker worker = sender as BackgroundWorker;

      SPi_Grand_BALData inp_BALData = e.Argument as SPi_Grand_BALData;


      string Error_Result = string.Empty;
      ModBusError mdbError = ModBusError.NoError;

      // Starts true so the loop condition passes on the first step.
      bool Result = true;
      byte[] RND_S = null;
      byte[] RND_D = null;
      byte[] RND = null;
      KeyValuePair<byte[], byte[]> SessionKey = new KeyValuePair<byte[], byte[]>();
      // Each step uses what the previous step stored (RND_S, RND_D, SessionKey), so the loop ends
      // at the first failed step, protocol error, cleared session flag or cancellation request
      // rather than running the later steps on missing data.
      for (int Step = 0; Result && mdbError == ModBusError.NoError && mv_BALSessionDoWork && Step < 4 && !worker.CancellationPending; Step++)
      {
        Error_Result = string.Empty; //формально сбрасываем ошибку в каждом шаге цикла
        // Each case must set Result itself; a case that does nothing leaves it false and ends the
        // loop as a channel error.
        Result = false;
        switch (Step)
        {
          case 0: //отсылка контрольного сообщения
            RND_S = Device_SPI_Grand_102_7_8_9_10.BAL_MakeControlMessage();

            ushort[] Registers = Device_SPI_Grand_102_7_8_9_10.MakeSPiRegsArrayFromBytes(RND_S);

            worker.ReportProgress(-2, BitConverter.ToString(RND_S));
            
            worker.ReportProgress(-1, "Запись контрольного текста в устройство");
            
            // The same register address, 0xB000, is used for every write and read of the
            // handshake.
            Result = mdev.WriteRegVariables(0, 0xB000, (ushort)Registers.Length, Registers, ref mdbError);
            
            worker.ReportProgress(-1, "Запись контрольного текста в устройство выполнена");

            break;
          case 1: //чтение контрольного сообщения устройством 
            ushort[] InpRegs = new ushort[4];

            worker.ReportProgress(-1, "Чтение контрольного текста из устройства");

            // Reads four registers at 0xB000; their bytes become the device's control message
            // RND_D.
            Result = mdev.ReadRegVariables(0, false, 0xB000, (ushort)InpRegs.Length, ref mdbError, InpRegs);

            if (Result && mdbError == ModBusError.NoError)
            {
              worker.ReportProgress(-1, "Чтение контрольного текста из устройства выполнено");

              RND_D = Device_SPI_Grand_102_7_8_9_10.MakeBytesArrayFromSPiRegs(InpRegs);

              worker.ReportProgress(-3, BitConverter.ToString(RND_D));

              SessionKey = Device_SPI_Grand_102_7_8_9_10.MakeSessionKey(RND_S, RND_D,
                Device_SPI_Grand_102_7_8_9_10.BAL_Km, Device_SPI_Grand_102_7_8_9_10.BAL_Kd);

              worker.ReportProgress(-4, BitConverter.ToString(SessionKey.Key) + ':' + BitConverter.ToString(SessionKey.Value));
            }
            break;

          case 2: //передача контрольного сообщения, зашифрованного с помощью ключа сессии
            // The device's own message RND_D, not RND_S, is what gets encrypted and sent back.
            byte[] EncryptedMSG = Device_SPI_Grand_102_7_8_9_10.EncryptData(RND_D, SessionKey.Key, SessionKey.Value);

            Registers = Device_SPI_Grand_102_7_8_9_10.MakeSPiRegsArrayFromBytes(EncryptedMSG);

            worker.ReportProgress(-1, "Передача контрольного шифрованного текста ("
              + BitConverter.ToString(EncryptedMSG) + ") в устройство");

            Result = mdev.WriteRegVariables(0, 0xB000, (ushort)Registers.Length, Registers, ref mdbError);
            worker.ReportProgress(-1, "Передача контрольного шифрованного текста в устройство "
              + ((Result && mdbError == ModBusError.NoError) ? "выполнена" : "не выполнена"));
            break;

          case 3: //чтение контрольного зашифрованого сообщения устройством (D->S)
            InpRegs = new ushort[4];

            worker.ReportProgress(-1, "Чтение контрольного шифрованного текста из устройства");

            Result = mdev.ReadRegVariables(0, false, 0xB000, (ushort)InpRegs.Length, ref mdbError, InpRegs);

            if (Result && mdbError == ModBusError.NoError)
            {
              EncryptedMSG = Device_SPI_Grand_102_7_8_9_10.MakeBytesArrayFromSPiRegs(InpRegs);

              worker.ReportProgress(-1, "Чтение контрольного шифрованного текста ("
                + BitConverter.ToString(EncryptedMSG) + ") из устройства выполнено");

              // The decrypted result is only checked after the loop, against RND_S.
              RND = Device_SPI_Grand_102_7_8_9_10.DecryptData(EncryptedMSG, SessionKey.Key, SessionKey.Value);
            }
            break;
        }
        if (Result)
        {
          // A 333 ms pause follows every successful step, including the last.
          Thread.Sleep(333);
        }
        else
        {
          // A protocol error code takes precedence over the generic channel failure in the
          // message.
          if (mdbError != ModBusError.NoError)
          {
            Error_Result = "Ошибка протокола: " + mdbError;
            break;
          }
          else
          {
            Error_Result = "Ошибка в канале связи";
            break;
          }
        }
      }

      // A stop (button16) ends the loop before the last step without an error of its own.
      if (Result && RND == null)
      {
        Result = false;
        Error_Result = "Транзакция прервана";
      }

      // The error text goes to both the log and e.Result, so the completion handler shows it in a
      // message box.
      if (mdbError != ModBusError.NoError || !Result)
      {
        worker.ReportProgress(-1, Error_Result);
        e.Result = Error_Result;
      }


      if (mdbError == ModBusError.NoError)
      {
        if (Result && RND != null)
        {
          // Equal length is required first; the loop then stops at the first differing byte.
          // Success means the device decrypted and re-encrypted with the same session key.
          bool b = RND.Length == RND_S.Length;
          for (int i = 0; i < RND_S.Length && b; i++)
            b = RND[i] == RND_S[i];

          if (b)
          {
            //приведение структуры данных
            Convert8BytesBlock TarifPay;
            TarifPay = new Convert8BytesBlock();

            //работа токена
            byte[] CtrlToken = new byte[256];

            // PaymentVolume only has a value when neither radioButton1 nor radioButton3 was
            // checked in button15_Click.
            if (inp_BALData.PaymentVolume.HasValue && inp_BALData.TransactionID.HasValue)
            {
              // The first 16 bytes of the token are taken from TarifPay's byte properties, first
              // after setting the transaction ID, then after setting the tariff.
              TarifPay.QWord0 = inp_BALData.TransactionID.Value;

              CtrlToken[0] = TarifPay.Byte0;
              CtrlToken[1] = TarifPay.Byte1;
              CtrlToken[2] = TarifPay.Byte2;
              CtrlToken[3] = TarifPay.Byte3;
              CtrlToken[4] = TarifPay.Byte0;
              CtrlToken[5] = TarifPay.Byte1;
              CtrlToken[6] = TarifPay.Byte2;
              CtrlToken[7] = TarifPay.Byte3;
            
              TarifPay.Double0 = inp_BALData.Tarif;

              CtrlToken[8] = TarifPay.Byte0;
              CtrlToken[9] = TarifPay.Byte1;
              CtrlToken[10] = TarifPay.Byte2;
              CtrlToken[11] = TarifPay.Byte3;
              CtrlToken[12] = TarifPay.Byte0;
              CtrlToken[13] = TarifPay.Byte1;
              CtrlToken[14] = TarifPay.Byte2;
              CtrlToken[15] = TarifPay.Byte3;
            }
          }
          else
          {
            // Both messages are shown in hex so the mismatch can be inspected.
            string info = string.Format("Ключи не совпадают: {0}; {1}", BitConverter.ToString(RND_S), BitConverter.ToString(RND));

            worker.ReportProgress(-1, info);

            e.Result = info;
          }
        }
      }
    }

    /// <summary>
    /// Runs on the UI thread; negative progress values are used as message kinds, not percentages.
    /// Null or empty text is ignored.
    /// </summary>
    private void backgroundWorkerSPiGr_SecureSession_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      string Info = e.UserState as string;
      if(!string.IsNullOrEmpty(Info))
      {
        if(e.ProgressPercentage == -1)
        {
          richTextBox1.AppendText(Info);
          richTextBox1.AppendText("\r\n");
          richTextBox1.ScrollToCaret();
        }
        else //BALSecureSessionKey
        {
          // -2 is the sent control message, -3 the device's reply, -4 the session key pair shown
          // as "key:value" in hex.
          switch(e.ProgressPercentage)
          {
            case -2:
              textBoxRNDs.Text = Info;
              break;
            case -3:
              textBoxRNDd.Text = Info;
              break;
            case -4:
              labelKs.Text = Info;
              break;
          }
        }
      }
    }

    private void backgroundWorkerSPiGr_SecureSession_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Cleared here so a later session can start from a known state even after an error.
      mv_BALSessionDoWork = false;

      if (e.Error != null)
      {
        MessageBox.Show(e.Error.Message, "Критическая ошибка в работе программы", MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }
      else
      {
        string Info = e.Result as string;
        // An empty result means the handshake matched with no error reported.
        MessageBox.Show(string.IsNullOrEmpty(Info) ? "Транзакция завершена" : Info);
      }
    }
    #endregion

    /// <summary>
    /// Builds the session argument from the form controls and starts the worker; a second start is
    /// refused while the previous one is running.
    /// </summary>
    private void button15_Click(object sender, EventArgs e)
    {
      textBoxRNDd.ResetText();

      if (backgroundWorkerSPiGr_SecureSession.IsBusy)
        MessageBox.Show("Невозможно начать новую транзакцию, пока выполняется предыдущая транзакция", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
      else
      {
        // With no currency chosen, the first currency code is used.
        if (comboBox1.SelectedIndex < 0)
          comboBox1.SelectedIndex = 0;

        SPi_Grand_BALData arg = new SPi_Grand_BALData();
        arg.CurrencyCode = Device_SPI_Grand_102_7_8_9_10.CurrencyCodes[comboBox1.SelectedIndex];
        arg.Tarif = (double)numericUpDown11.Value;
        //ID транзакции абонентской счетной карты

        string s = textBoxTrNumber.Text;

        // Reads the transaction number as hex byte pairs, skipping any character that does not
        // start a valid pair. Example: "12 AB" gives 0x12, skips the space, then 0x12AB; in "123"
        // the trailing '3' has no partner and is ignored. Pairs beyond eight shift the oldest
        // bytes out of the 64-bit value.
        ulong value = 0UL;
        ulong twobytes = 0UL;
        int i = 0;
        while (i < s.Length - 1)
        {
          if ((s[i] >= '0' && s[i] <= '9') || (s[i] >= 'A' && s[i] <= 'F') || (s[i] >= 'a' && s[i] <= 'f'))
          {
            if ((s[i + 1] >= '0' && s[i + 1] <= '9') || (s[i + 1] >= 'A' && s[i + 1] <= 'F') || (s[i + 1] >= 'a' && s[i + 1] <= 'f'))
            {
              if (ulong.TryParse(s.Substring(i, 2), System.Globalization.NumberStyles.HexNumber, null, out twobytes))
              {
                value = (value << 8) | twobytes;
                i += 2;
                continue;
              }
            }
          }
          i++;
        }

        // Set on every start, so TransactionID always has a value here, 0 when no pair was found.
        arg.TransactionID = value;

        double VolumeValue = (double)numericUpDown12.Value;

        // Exactly one of the three targets receives the entered volume, chosen by the radio
        // buttons.
        if(radioButton1.Checked) //Порог блокировки Sgbl
          arg.KritBalance = VolumeValue;
        else
          if (radioButton3.Checked)
          {
            arg.RezCredit = VolumeValue;
          }
          else
          {
            arg.PaymentVolume = VolumeValue;
          }

        arg.PaymentFlags = 0;

        // Each checked box adds its own bit, so flags combine; for example replace plus change
        // tariff gives 1 | 16 = 17.
        foreach (CheckBox b in new CheckBox[] { checkBoxReplaceBAL, checkBoxRecalculateBAL, checkBoxUseOverCreditTarif, checkBoxUseCreditTarif, checkBoxChangeTarif })
          if (b.Checked)
            switch(b.Name)
            {
              case "checkBoxReplaceBAL":
                arg.PaymentFlags |= 1;
                break;
              case "checkBoxRecalculateBAL":
                arg.PaymentFlags |= 2;
                break;
              case "checkBoxUseOverCreditTarif":
                arg.PaymentFlags |= 4;
                break;
              case "checkBoxUseCreditTarif":
                arg.PaymentFlags |= 8;
                break;
              case "checkBoxChangeTarif":
                arg.PaymentFlags |= 16;
                break;
            }


        // Must be set before starting, since the worker loop stops as soon as it reads false.
        mv_BALSessionDoWork = true;
        backgroundWorkerSPiGr_SecureSession.RunWorkerAsync(arg);
      }
    }

    private void button16_Click(object sender, EventArgs e)
    {
      // Clearing the flag alone stops the loop at its next step check; CancelAsync is requested
      // once, only while the worker runs.
      mv_BALSessionDoWork = false;

      if (backgroundWorkerSPiGr_SecureSession.IsBusy && !backgroundWorkerSPiGr_SecureSession.CancellationPending)
      {
        backgroundWorkerSPiGr_SecureSession.CancelAsync();
      }
    }

    /// <summary>
    /// The transaction number, tariff and currency inputs are editable only while radioButton2 is
    /// checked.
    /// </summary>
    private void radioButton2_CheckedChanged(object sender, EventArgs e)
    {
      bool b = ((RadioButton)sender).Checked;
      textBoxTrNumber.Enabled = b;
      numericUpDown11.Enabled = b;
      comboBox1.Enabled = b;
    }

    /// <summary>
    /// Fills the grid with C_DaysQuantity rows of consecutive dates, starting today in the first
    /// column and three months from today in the second, with 1-based row headers.
    /// </summary>
    private void buttonReadHoliHappyDays_Click(object sender, EventArgs e)
    {
      dataGridView3.Rows.Clear();
      DateTime HappyDay = DateTime.Now;
      DateTime WorkHoliDay = DateTime.Now.AddMonths(3);
      for (int i = 0; i < Device_SPI_Grand_102_7_8_9_10.HoliHappyDays.C_DaysQuantity; i++)
      {
        int j = dataGridView3.Rows.Add(HappyDay.AddDays(i), WorkHoliDay.AddDays(i));
        dataGridView3.Rows[j].HeaderCell.Value = (j + 1).ToString();
      }
    }

    /// <summary>
    /// Collects mask, no-closing time window and both date columns from the form and writes them to
    /// the device in one call.
    /// </summary>
    private void buttonWriteHoliHappyDays_Click(object sender, EventArgs e)
    {
      Device_SPI_Grand_102_7_8_9_10.HoliHappyDays hh = new Device_SPI_Grand_102_7_8_9_10.HoliHappyDays();
      hh.HolidaysMask = (byte)numericUpDownHHDays.Value;
      hh.NoClosingBeginTime = dateTimePicker4.Value.TimeOfDay;
      hh.NoClosingEndTime = dateTimePicker5.Value.TimeOfDay;

      DateTime[] a = new DateTime[dataGridView3.RowCount];
      DateTime[] a2 = new DateTime[dataGridView3.RowCount];
      for (int i = 0; i < dataGridView3.RowCount; i++)
      {
        // Null or unparseable cells become DateTime.MaxValue; text cells are parsed with the
        // column's display format.
        DateTime d0 = DateTime.MaxValue;
        if ((dataGridView3[0, i].Value is DateTime))
          d0 = ((DateTime)dataGridView3[0, i].Value);
        else
          if (dataGridView3[0, i].Value != null && !DateTime.TryParseExact(dataGridView3[0, i].Value.ToString(), dataGridView3.Columns[0].DefaultCellStyle.Format,
              null, System.Globalization.DateTimeStyles.AssumeLocal, out d0))
            d0 = DateTime.MaxValue;
        a[i] = d0;
        d0 = DateTime.MaxValue;
        if ((dataGridView3[1, i].Value is DateTime))
          d0 = ((DateTime)dataGridView3[1, i].Value);
        else
          if (dataGridView3[1, i].Value != null && !DateTime.TryParseExact(dataGridView3[1, i].Value.ToString(), dataGridView3.Columns[1].DefaultCellStyle.Format,
              null, System.Globalization.DateTimeStyles.AssumeLocal, out d0))
            d0 = DateTime.MaxValue;
        a2[i] = d0;
      }
      // Each column is sorted on its own, so MaxValue entries move to the end and dates from one
      // row may end up at different indices.
      Array.Sort(a);
      Array.Sort(a2);
      for (int i = 0; i < a.Length && i < a2.Length; i++)
      {
        hh.SetHappyDay(i, a[i]);
        hh.SetWorkHoliDay(i, a2[i]);
      }

      string result_msg;
      bool result;

      result = Device_SPI_Grand_102_7_8_9_10.WriteHoliHappyDays(mdev, hh, out result_msg, 0);

      // A failed write with no message shows nothing.
      if (!result && !string.IsNullOrEmpty(result_msg))
        MessageBox.Show(result_msg, "Ошибка записи");
    }

    /// <summary>
    /// Renumbers headers 1-based from the removed row's position onward, only when the row is still
    /// found in the collection.
    /// </summary>
    private void dataGridView3_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
    {
      int i = dataGridView3.Rows.IndexOf(e.Row);
      if(i >= 0)
      {
        for(int j = e.Row.Index; j < dataGridView3.RowCount; j++)
          dataGridView3.Rows[j].HeaderCell.Value = (j + 1).ToString();
      }
    }

    /// <summary>
    /// Runs before removal, so labels are set one lower than their final 1-based value. Deleting
    /// index 2 of five rows labels rows 2 to 4 as "2", "3", "4"; after removal the former rows 3
    /// and 4 sit at 2 and 3 with labels "3" and "4".
    /// </summary>
    private void dataGridView3_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
    {
      int i = dataGridView3.Rows.IndexOf(e.Row);
      if (i >= 0)
      {
        for (int j = e.Row.Index; j < dataGridView3.RowCount; j++)
          dataGridView3.Rows[j].HeaderCell.Value = j.ToString();
      }
    }
  }
}
