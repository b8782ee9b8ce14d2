using System.Collections.Generic;
using CALRATOR.ModBusAPI;
using System.ComponentModel;
using System.Threading;

namespace CALRATOR.ModBus.SPISC
{
	/// <summary>
	/// progress is -1 for a message-only report; stateStr may be null for a bare percentage.
	/// </summary>
	delegate void ReadProgressDlg(object sender, int progress, string stateStr);

	/// <summary>
	/// Класс для чтения истории изменения значений
	/// </summary>
	class Archive_SPi_EX_full
	{
		/// <summary>
		/// Событие, вызываемое при изменении хода чтения
		/// </summary>
		public event ReadProgressDlg ReadProgressChanged;
		protected void OnReadProgressChanged(int progress, string stateStr)
		{
			if (ReadProgressChanged != null)
				ReadProgressChanged(this, progress, stateStr);
		}

		const int RetryPasses = 2;			///< Количество попыток выполнения одной операции чтения максимально
		const int SleepIfBAD = 150;		///< Задержка в миллисекундах до следующей попытки чтения/записи в случае неудачи предыдущей
		const int SleepIfOK = 40;		///< Задержка в миллисекундах до следующей попытки чтения/записи в случае удачи предыдущей
		ushort[] regsBuf = new ushort[3];
		byte[] bytesBuf = new byte[512];
		ModBusMasterDevice mdev;
		int slaveDevNumber;

		public Archive_SPi_EX_full(ModBusMasterDevice mdev, int slaveDevNumber)
		{
			this.mdev = mdev;
			this.slaveDevNumber = slaveDevNumber;
		}

		private bool SeekP(int chipNumber, ushort pos)
		{
			ModBusError mre = ModBusError.NoError;
			bool reqRes;
			int repeatsToRestart = RetryPasses;

			do
			{
				regsBuf[0] = (ushort)chipNumber;
				regsBuf[1] = pos;

				reqRes = mdev.WriteRegVariables(slaveDevNumber, 512, 2, regsBuf, ref mre);

				Thread.Sleep(reqRes ? SleepIfOK : SleepIfBAD);	// пауза
				// A device-reported error ends the retries at once, since repeating the same
				// request is not expected to change the answer.
				if (mre != ModBusError.NoError) // Если пришла ошибка от устройства
				{
					break;
				}
			} while (--repeatsToRestart > 0 && !reqRes);
			return (reqRes && mre == ModBusError.NoError);
		}

		private bool SeekPosAndReadBytes(int chipNumber, ushort pos, int bytesCount, BackgroundWorker backWorker, bool useReport)
		{

			bool res = SeekP(chipNumber, pos);

			if (res)
			{
				int bytesReaded = 0;
				int repVal = 0;
				int repRes;
				float rpFloat = 0f;
				float rpStep = 100f / bytesCount;

				ModBusError mre = ModBusError.NoError;

				bool reqRes = true;
				for (int i = 0; i < bytesCount && reqRes && mre == ModBusError.NoError; i++)
				{
					int repeatsToRestart = RetryPasses;
					do
					{
						reqRes = mdev.ReadRegVariables(slaveDevNumber, false, 514, 1, ref mre, regsBuf);
						Thread.Sleep(reqRes ? SleepIfOK : SleepIfBAD);	// пауза

						// The byte is stored even when the read failed, so a retry at the same
						// index overwrites it; only the low 8 bits of the register are kept.
						bytesBuf[i] = (byte)(regsBuf[0] & 0xFF);
						if (reqRes)
							bytesReaded++;
						else
						{
							OnReadProgressChanged(-1, string.Format("Сбой чтения данных по адресу {0} - повтор {1}",
								pos + bytesReaded, RetryPasses - repeatsToRestart + 1));

							// After a failed read the chip pointer is set again to pos plus the
							// bytes read so far, so the retry continues at the same byte instead
							// of the advanced position.
							if (!SeekP(chipNumber, (ushort)(pos + bytesReaded))) // повтор попытки установить указатель
							{
								reqRes = false;
								break;
							}
						}
						if (mre != ModBusError.NoError) // Если пришла ошибка от устройства
						{
							break;
						}
					} while (--repeatsToRestart > 0 && !reqRes);
					rpFloat += rpStep;
					repRes = (int)(rpFloat);
					if (repRes > repVal)
					{
						repVal = repRes;
						if (useReport)
							OnReadProgressChanged(repVal, null);
						// Cancellation is only checked when the whole percentage grows, so a block
						// shorter than 100 bytes is checked after every byte and a longer one less
						// often.
						if (backWorker != null && backWorker.CancellationPending)
						{
							reqRes = false;
							break;
						}
					}
				}
				if (reqRes)
				{	// проверка контрольной суммы
					ushort calcCRC = ModBusMasterDeviceRTU.CalculateRxTxBufferCRC16(bytesBuf, bytesCount - 2, 2);
					// The block's first two bytes hold the stored CRC, low byte first, and the CRC
					// is computed over the bytesCount - 2 bytes that follow them, so an 11-byte
					// header yields 9 checked payload bytes.
					ushort readCRC = (ushort)((ushort)(bytesBuf[1] << 8) | (ushort)bytesBuf[0]);
					if (calcCRC != readCRC)
					{
						reqRes = false;
						OnReadProgressChanged(-1, string.Format("Блок данных по адресу {0} повреждён.", pos + bytesReaded));
					}
				}
				res = (reqRes && mre == ModBusError.NoError);
			}
			return res;
		}

		public bool ReadDataFromSingleChip(
			BackgroundWorker backWorker,
			int chipNumber,
			List<ArcSPi_SingleRecord> recordDaysList,
			List<ArcSPi_SingleRecord> recordHoursList,
			out string errorStr
			)
		{
			errorStr = null;
			bool res = true;
			OnReadProgressChanged(-1, string.Format("Чтение ПЗУ №{0}", chipNumber));
			// Идём в начало каждого ПЗУ
			bool posReadRes = SeekPosAndReadBytes(chipNumber, 0, 11, backWorker, true);
			// Читаем всю шапку: 11 байт - Сигнатура стартового блока (2 байта); Статус обмена с кодировкой ПЗУ (1 байт); Количество секций (1 байт); Адреса секций (8 байт, 2х4шт)
			if (posReadRes) // если удалось прочитать шапку
			{
				// извлекаем количество секций
				var secCount = bytesBuf[2];
				OnReadProgressChanged(-1, string.Format("ПЗУ №{0}: количество секций: {1}", chipNumber, secCount));
				// Если количество секций = 0, переходим к следующему ПЗУ
				if (secCount == 0) // больше нечего делать
					return true;
				if (secCount > 4)
				{	// Ежели вдруг секций больше чем четыре... Деревня какая-то
					OnReadProgressChanged(-1, string.Format("ПЗУ №{0}: количество секций не может быть больше 4: {1}", chipNumber, secCount));
					return false; // ежели что это не та память
				}
				// извлекаем адреса секций
				ushort[] secAddrr = new ushort[secCount];
				int i;
				for (i = 0; i < secCount; i++)
				{
					// Byte 2 holds the section count and the address table starts at byte 3, two
					// bytes per section, low byte first; for example bytes 0x10 and 0x02 at
					// offsets 3 and 4 give section address 0x0210.
					secAddrr[i] = (ushort)(((ushort)bytesBuf[2 * i + 4] << 8) | (ushort)bytesBuf[2 * i + 3]);
				}
				ArcSPi_SectionHeader curSectionHeader = new ArcSPi_SectionHeader();
				for (i = 0; res && i < secCount; i++)
				{
					// для каждой секции читаем заголовок
					OnReadProgressChanged(0, string.Format("Чтение заголовка секции {0} из {1} (0x{2})", i + 1, secCount, secAddrr[i].ToString("X4")));

					bool secReadRes = SeekPosAndReadBytes(chipNumber, secAddrr[i], 10, backWorker, true);
					if (secReadRes) // если удалось прочитать заголовок секции
					{
						// заголовок секции начинается после 2-байтового маркера с начала прочитанных данных 
						curSectionHeader.LoadFromBytes(bytesBuf, 2);
						OnReadProgressChanged(0, string.Format("Тип секции: {0}; записей: {1}; номер первой записи {2};",
							curSectionHeader.SectionType, curSectionHeader.WritePointer, curSectionHeader.BeginRecordNumber));

						int pr = 0;
						int rpVal;
						float rpFloat = 0f;
						// The step divides by WritePointer - BeginRecordNumber while the loop runs
						// WritePointer times, so the reported percentage can pass 100 when
						// BeginRecordNumber is above zero; a zero difference makes the float step
						// infinite rather than throwing.
						float rpStep = 100f / (curSectionHeader.WritePointer - curSectionHeader.BeginRecordNumber);
						List<ArcSPi_SingleRecord> curRecordList = null;

						// Определяем список, куда будут помещаться записи
						switch (curSectionHeader.SectionType)
						{
							case SectionTypes.ArcHour:
								curRecordList = recordHoursList;
								break;
							case SectionTypes.ArcDay:
								curRecordList = recordDaysList;
								break;
						}

						// Если размер записи == 32 байт и начальный адрес секции корректен и количество записей больше 0 и задан список для записей
						if (curSectionHeader.SingleRecordSize == 32 && secAddrr[i] > 9 && curSectionHeader.WritePointer > 0 && curRecordList != null)
						{
							OnReadProgressChanged(0, string.Format("Чтение записей секции {0} (0x{1})", i + 1, secAddrr[i].ToString("X4")));
							for (int s = 0; s < curSectionHeader.WritePointer; s++)
							{
								// Вычисляем адрес записанной записи:
								int curDataAddr = secAddrr[i] + 10 +
									(curSectionHeader.BeginRecordNumber + s) * curSectionHeader.SingleRecordSize;
								// читаем данные
								bool recReadRes = SeekPosAndReadBytes(chipNumber, (ushort)curDataAddr, curSectionHeader.SingleRecordSize, backWorker, true);
								if (recReadRes) // если удалось прочитать запись
								{
									// The record is taken from offset 2, past the CRC bytes at the
									// start of the block.
									curRecordList.Add(new ArcSPi_SingleRecord(bytesBuf, 2));
								}
								else { OnReadProgressChanged(-1, "Ошибка чтения"); }

								// Отчёт о прогрессе чтения общий, по записям, не по ПЗУ, секциям и записям
								rpFloat += rpStep;
								rpVal = (int)(rpFloat);
								if (rpVal > pr)
								{
									pr = rpVal;
									OnReadProgressChanged(pr, null);
								}
								if (backWorker != null && backWorker.CancellationPending) // отменяется ли чтение
								{
									res = false;
									break;
								}
							}
						}
					}
					else
					{
						OnReadProgressChanged(0, string.Format("Сбой при чтении заголовка секции {0} (0x{1})", i + 1, secAddrr[i].ToString("X4")));
					}
				}
				// Failed sections leave res true, so the result reports only cancellation, not
				// read errors.
				res = backWorker == null || !backWorker.CancellationPending;
			}
			return res;
		}

		public bool ReadAll()
		{
			return false;
		}
	}
}
