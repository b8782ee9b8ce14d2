/*
 * Drives firmware operations on a Modbus device through an FWUniReflasher engine: writing an
 * image, checking it against the device, and running or deleting a firmware by number. A chosen
 * file is read as Intel HEX or raw binary, then PrepareFirmware builds its header and block layout
 * into fields that the background worker later reads. Each operation is a single engine call on
 * the worker thread. Engine progress is passed through the BackgroundWorker to the UI thread and
 * rescaled to the part of the image actually sent. The completion handler then reports success,
 * interruption or failure. PrepareFirmware must succeed before Write or Check starts, and
 * writeAddress survives between writes so an interrupted write can resume.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using CALRATOR.ModBusAPI;

#endregion

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Universal firmware update through the file-record calls of FWUniReflasher: write the
    /// image, check it (4K blocks only), run or delete a firmware by its number.
    /// </summary>
    public class FormUniFWReflash : Form
    {
        #region Provides internal data

        /// <summary>
        /// Passed to the worker as its argument and also stored in operation, because the
        /// completion handler has no other way to tell which call finished.
        /// </summary>
        private enum Operation { Write, Check, Run, Delete }

        /// <summary>
        /// Block sizes offered. Each divides 0x4000, so the blocks sent from startAddress end
        /// exactly at the image end, as WriteFirmware requires; over 242 bytes the 4K call is used.
        /// </summary>
        private static readonly int[] BlockSizes = { 64, 128, 256, 512, 1024, 2048, 4096 };

        private ModBusMasterDevice mdev;
        /// <summary>
        /// Created once per form in the public constructor. Cancel clears its DoWork flag, and the
        /// completion handler reads that flag to tell an interruption from a failure.
        /// </summary>
        private FWUniReflasher reflasher;

        private Operation operation;
        /// <summary>
        /// Copied from the numeric control on the UI thread in StartOperation, so the worker never
        /// touches controls. The control's range 0..255 fits a byte.
        /// </summary>
        private byte fwNumber;
        /// <summary>
        /// recordLength, fwData and fwHeader are set only by a successful PrepareFirmware and read
        /// by the worker. Run and Delete do not use them.
        /// </summary>
        private int recordLength;
        private byte[] fwData;
        private uint[] fwHeader;

        /// <summary>
        /// First image address sent and the image length, for the progress bar
        /// </summary>
        private int startAddress;
        private int imageLength;

        /// <summary>
        /// Next address to write, kept by WriteFirmware, and what it belongs to (file, block
        /// size, firmware CRC), so an interrupted write can go on from the last confirmed block.
        /// </summary>
        private int writeAddress;
        /// <summary>
        /// Null until the first write, so the first write always starts at startAddress.
        /// </summary>
        private string writeKey;

        #endregion

        private IContainer components = null;
        private Label labelFile;
        private TextBox textBoxFile;
        private Button buttonBrowse;
        private Label labelNumber;
        private NumericUpDown numericUpDownFWNumber;
        private Label labelBlock;
        private ComboBox comboBoxBlockSize;
        private Button buttonWrite;
        private Button buttonCheck;
        private Button buttonRun;
        private Button buttonDelete;
        private Button buttonCancel;
        private ProgressBar progressBar1;
        private TextBox textBoxLog;
        private OpenFileDialog openFileDialog1;
        private BackgroundWorker backgroundWorker1;

        /// <summary>
        /// Shared by both constructors. It fills the block-size list with boxed ints, which later
        /// code casts back with (int).
        /// </summary>
        private FormUniFWReflash()
        {
            InitializeComponent();

            foreach (int size in BlockSizes)
            {
                comboBoxBlockSize.Items.Add(size);
            }
            // Setting this raises SelectedIndexChanged, already wired in InitializeComponent, so
            // Check starts disabled because 128 is not over 242.
            comboBoxBlockSize.SelectedItem = 128;
        }

        /// <summary>
        /// Chains to the private constructor, then binds the engine to the device and subscribes to
        /// its progress events, which arrive on the worker thread.
        /// </summary>
        public FormUniFWReflash(ModBusMasterDevice mdevref) : this()
        {
            mdev = mdevref;

            reflasher = new FWUniReflasher();
            reflasher.mdev = mdev;
            reflasher.ProgressChanged += new FWUniReflasherProgressChangedDlg(this.reflasher_ProgressChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Wires every button and the worker's three events to the handlers below. ControlBox is
        /// off, so the form has no title-bar close box and the Cancel/Close button closes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelFile = new Label();
            this.textBoxFile = new TextBox();
            this.buttonBrowse = new Button();
            this.labelNumber = new Label();
            this.numericUpDownFWNumber = new NumericUpDown();
            this.labelBlock = new Label();
            this.comboBoxBlockSize = new ComboBox();
            this.buttonWrite = new Button();
            this.buttonCheck = new Button();
            this.buttonRun = new Button();
            this.buttonDelete = new Button();
            this.buttonCancel = new Button();
            this.progressBar1 = new ProgressBar();
            this.textBoxLog = new TextBox();
            this.openFileDialog1 = new OpenFileDialog();
            this.backgroundWorker1 = new BackgroundWorker();
            ((ISupportInitialize)(this.numericUpDownFWNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // labelFile
            // 
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new Point(12, 15);
            this.labelFile.Name = "labelFile";
            this.labelFile.Text = "Файл прошивки:";
            // 
            // textBoxFile
            // 
            this.textBoxFile.Location = new Point(125, 12);
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.Size = new Size(385, 20);
            this.textBoxFile.TabIndex = 0;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new Point(516, 10);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(32, 23);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // labelNumber
            // 
            this.labelNumber.AutoSize = true;
            this.labelNumber.Location = new Point(12, 44);
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.Text = "Номер прошивки:";
            // 
            // numericUpDownFWNumber
            // 
            this.numericUpDownFWNumber.Location = new Point(125, 41);
            this.numericUpDownFWNumber.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDownFWNumber.Name = "numericUpDownFWNumber";
            this.numericUpDownFWNumber.Size = new Size(60, 20);
            this.numericUpDownFWNumber.TabIndex = 2;
            // 
            // labelBlock
            // 
            this.labelBlock.AutoSize = true;
            this.labelBlock.Location = new Point(210, 44);
            this.labelBlock.Name = "labelBlock";
            this.labelBlock.Text = "Размер блока, байт:";
            // 
            // comboBoxBlockSize
            // 
            this.comboBoxBlockSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxBlockSize.Location = new Point(340, 41);
            this.comboBoxBlockSize.Name = "comboBoxBlockSize";
            this.comboBoxBlockSize.Size = new Size(80, 21);
            this.comboBoxBlockSize.TabIndex = 3;
            this.comboBoxBlockSize.SelectedIndexChanged += new EventHandler(this.comboBoxBlockSize_SelectedIndexChanged);
            // 
            // buttonWrite
            // 
            this.buttonWrite.Location = new Point(12, 70);
            this.buttonWrite.Name = "buttonWrite";
            this.buttonWrite.Size = new Size(100, 23);
            this.buttonWrite.TabIndex = 4;
            this.buttonWrite.Text = "Записать";
            this.buttonWrite.UseVisualStyleBackColor = true;
            this.buttonWrite.Click += new EventHandler(this.buttonWrite_Click);
            // 
            // buttonCheck
            // 
            this.buttonCheck.Location = new Point(118, 70);
            this.buttonCheck.Name = "buttonCheck";
            this.buttonCheck.Size = new Size(100, 23);
            this.buttonCheck.TabIndex = 5;
            this.buttonCheck.Text = "Проверить";
            this.buttonCheck.UseVisualStyleBackColor = true;
            this.buttonCheck.Click += new EventHandler(this.buttonCheck_Click);
            // 
            // buttonRun
            // 
            this.buttonRun.Location = new Point(224, 70);
            this.buttonRun.Name = "buttonRun";
            this.buttonRun.Size = new Size(100, 23);
            this.buttonRun.TabIndex = 6;
            this.buttonRun.Text = "Запустить";
            this.buttonRun.UseVisualStyleBackColor = true;
            this.buttonRun.Click += new EventHandler(this.buttonRun_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new Point(330, 70);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new Size(100, 23);
            this.buttonDelete.TabIndex = 7;
            this.buttonDelete.Text = "Удалить";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(448, 70);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(100, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Закрыть";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(12, 100);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(536, 18);
            this.progressBar1.TabIndex = 9;
            // 
            // textBoxLog
            // 
            this.textBoxLog.Font = new Font("Courier New", 8.25F);
            this.textBoxLog.HideSelection = false;
            this.textBoxLog.Location = new Point(12, 124);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = ScrollBars.Both;
            this.textBoxLog.Size = new Size(536, 284);
            this.textBoxLog.TabIndex = 10;
            this.textBoxLog.TabStop = false;
            this.textBoxLog.WordWrap = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Файлы прошивки (*.hex, *.bin)|*.hex;*.bin|Все файлы (*.*)|*.*";
            this.openFileDialog1.Title = "Выбор файла прошивки";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // FormUniFWReflash
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(560, 420);
            this.ControlBox = false;
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.numericUpDownFWNumber);
            this.Controls.Add(this.labelBlock);
            this.Controls.Add(this.comboBoxBlockSize);
            this.Controls.Add(this.buttonWrite);
            this.Controls.Add(this.buttonCheck);
            this.Controls.Add(this.buttonRun);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.textBoxLog);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUniFWReflash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Обновление ПО";
            ((ISupportInitialize)(this.numericUpDownFWNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Firmware file

        /// <summary>
        /// Reads a firmware file: Intel HEX (*.hex) or a binary image (any other name). The data
        /// of a HEX file runs from its lowest to its highest address, gaps filled with 0xFF like
        /// erased flash; WriteFirmware places it at 0x4000 of the image.
        /// </summary>
        /// <returns>null when read, else the message that refuses the file</returns>
        internal static string ReadFirmwareFile(string fileName, out byte[] data)
        {
            // Set to null first so every refusal and the catch leave data null.
            data = null;

            if (String.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return "Файл прошивки не найден: " + fileName;
            }

            try
            {
                // Only a .hex extension, in any letter case, selects HEX parsing. Any other file
                // is taken byte for byte.
                if (!String.Equals(Path.GetExtension(fileName), ".hex", StringComparison.OrdinalIgnoreCase))
                {
                    data = File.ReadAllBytes(fileName);
                    if (data.Length == 0)
                    {
                        data = null;
                        return "Файл прошивки пуст: " + fileName;
                    }
                    return null;
                }

                string[] lines = File.ReadAllLines(fileName);
                // Records keep absolute addresses and are copied only once the whole span is
                // known, because the buffer size depends on all of them.
                List<KeyValuePair<long, byte[]>> blocks = new List<KeyValuePair<long, byte[]>>();
                long baseAddress = 0;
                // Starts at long.MaxValue so the first data record sets it. If no data record
                // comes, maxAddress 0 stays below it and the file is refused.
                long minAddress = long.MaxValue;
                long maxAddress = 0;
                bool endFound = false;

                // The loop stops at the end-of-file record, so later lines are never parsed.
                // NoneRec matches no case and is skipped.
                for (int n = 0; n < lines.Length && !endFound; n++)
                {
                    int address;
                    byte[] recData;

                    switch (ParseHexLine(lines[n], out address, out recData))
                    {
                        case HexTypeRec.BadRec:
                            return String.Format("Файл прошивки повреждён (строка {0}): {1}", n + 1, fileName);

                        case HexTypeRec.DataRec:
                            blocks.Add(new KeyValuePair<long, byte[]>(baseAddress + address, recData));
                            minAddress = Math.Min(minAddress, baseAddress + address);
                            // The end is exclusive: a 16-byte record at 0x8000 raises maxAddress
                            // to 0x8010.
                            maxAddress = Math.Max(maxAddress, baseAddress + address + recData.Length);
                            break;

                        // Example: data 12 34 gives base 0x12340. The base holds until the next
                        // address record.
                        case HexTypeRec.USBA:
                            // Segment address: the paragraph number times 16
                            baseAddress = ((recData[0] << 8) | recData[1]) << 4;
                            break;

                        // Example: data 08 00 gives 0x08000000. The value is widened to long
                        // before the shift, so data FF FF gives 0xFFFF0000 rather than a negative
                        // int.
                        case HexTypeRec.ULBA:
                            // Upper 16 bits of the linear address
                            baseAddress = (long)((recData[0] << 8) | recData[1]) << 16;
                            break;

                        case HexTypeRec.EndFileRec:
                            endFound = true;
                            break;
                    }
                }

                if (!endFound)
                {
                    return "Файл прошивки повреждён (нет записи конца файла): " + fileName;
                }

                // Also refuses a file whose data records are all zero length, since then
                // maxAddress equals minAddress.
                if (maxAddress <= minAddress)
                {
                    return "В файле прошивки нет данных: " + fileName;
                }

                // Example: 16-byte records at 0x8000 and 0x8020 give a 48-byte buffer whose bytes
                // 0x10..0x1F stay 0xFF.
                data = new byte[maxAddress - minAddress];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = 0xFF;
                }
                // Records are copied in file order, so where two overlap the later one wins.
                foreach (KeyValuePair<long, byte[]> block in blocks)
                {
                    Buffer.BlockCopy(block.Value, 0, data, (int)(block.Key - minAddress), block.Value.Length);
                }
            }
            catch (Exception e)
            {
                // Any read or parse exception becomes a message instead of reaching the caller.
                data = null;
                return "Не удалось прочитать файл прошивки: " + e.Message;
            }

            return null;
        }

        /// <summary>
        /// Parses one Intel HEX line ":LLAAAATT[data]CC". Start-address records (03, 05) and empty
        /// lines give NoneRec; a bad character, length, checksum or type gives BadRec.
        /// </summary>
        internal static HexTypeRec ParseHexLine(string line, out int address, out byte[] data)
        {
            // Both out parameters must be assigned on every return path, including BadRec.
            address = 0;
            data = null;

            line = line.Trim();
            if (line.Length == 0)
            {
                return HexTypeRec.NoneRec;
            }

            // A valid line is ':' plus an even number of hex characters, so its length is odd.
            // Eleven characters is the minimum: five bytes with no data.
            if (line[0] != ':' || line.Length < 11 || (line.Length % 2) == 0)
            {
                return HexTypeRec.BadRec;
            }

            // Example: a record with 2 data bytes has 7 bytes and 15 characters, so rec gets 7
            // entries.
            byte[] rec = new byte[(line.Length - 1) / 2];
            byte sum = 0;
            for (int i = 0; i < rec.Length; i++)
            {
                if (!Uri.IsHexDigit(line[1 + 2 * i]) || !Uri.IsHexDigit(line[2 + 2 * i]))
                {
                    return HexTypeRec.BadRec;
                }
                // The digit check above keeps byte.Parse from throwing on this path.
                rec[i] = byte.Parse(line.Substring(1 + 2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                // Byte addition wraps modulo 256, which is what the rule that all bytes sum to
                // zero needs.
                sum += rec[i];
            }

            // Length byte, address, type, data, checksum; all bytes sum to zero.
            if (rec[0] + 5 != rec.Length || sum != 0)
            {
                return HexTypeRec.BadRec;
            }

            // Big-endian 16-bit offset. ReadFirmwareFile adds the current base to it.
            address = (rec[1] << 8) | rec[2];
            data = new byte[rec[0]];
            // Data starts at index 4, after the length, two address bytes and the type. The
            // trailing checksum is not copied.
            Buffer.BlockCopy(rec, 4, data, 0, data.Length);

            switch (rec[3])
            {
                case 0x00:
                    return HexTypeRec.DataRec;
                case 0x01:
                    return HexTypeRec.EndFileRec;
                case 0x02:
                    // Address records must carry exactly two bytes, because ReadFirmwareFile reads
                    // recData[0] and recData[1].
                    return data.Length == 2 ? HexTypeRec.USBA : HexTypeRec.BadRec;
                case 0x04:
                    return data.Length == 2 ? HexTypeRec.ULBA : HexTypeRec.BadRec;
                case 0x03:
                case 0x05:
                    return HexTypeRec.NoneRec;
                default:
                    return HexTypeRec.BadRec;
            }
        }

        /// <summary>
        /// Reads the chosen file and builds its header for the chosen block size; a file that
        /// cannot be used is refused with a message.
        /// </summary>
        private bool PrepareFirmware()
        {
            byte[] data;
            string err = ReadFirmwareFile(textBoxFile.Text, out data);

            // On refusal none of the shared fields are changed, so state from the last good file
            // stays.
            if (err != null)
            {
                AppendLog(err + "\r\n");
                MessageBox.Show(err, "Ошибка файла прошивки", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            int bytesToSend;
            uint crc32_FWFile;
            uint crc32_Header;

            // The cast works because the list holds boxed ints, and DropDownList style keeps an
            // item selected.
            recordLength = (int)comboBoxBlockSize.SelectedItem;
            fwData = data;
            // Of the extra outputs, only the two CRCs are used, in the log below.
            fwHeader = reflasher.MakeHeader(fwData, recordLength, out bytesToSend, out crc32_FWFile, out crc32_Header);

            // The header lies just below 0x4000. Sending starts at the block boundary at or below
            // it; the image ends at 0x4000 plus the firmware rounded up to whole blocks.
            startAddress = (0x4000 - 4 * fwHeader.Length) / recordLength * recordLength;
            // Example: 1000 firmware bytes with 128-byte blocks round up to 1024, so imageLength
            // is 0x4400 and the log shows 0x43FF.
            imageLength = 0x4000 + (fwData.Length + recordLength - 1) / recordLength * recordLength;

            AppendLog(String.Format("Файл {0}: {1} байт, CRC32 прошивки {2:X8}, CRC32 заголовка {3:X8}\r\nБлок {4} байт, отправка с адреса {5:X} по {6:X}\r\n",
                textBoxFile.Text, fwData.Length, crc32_FWFile, crc32_Header, recordLength, startAddress, imageLength - 1));

            return true;
        }

        #endregion

        #region Operations

        private void StartOperation(Operation op)
        {
            operation = op;
            fwNumber = (byte)numericUpDownFWNumber.Value;
            progressBar1.Value = 0;
            SetBusy(true);
            // RunWorkerAsync throws if the worker is busy. SetBusy has just disabled every start
            // button, so a second start cannot come from them.
            backgroundWorker1.RunWorkerAsync(op);
        }

        /// <summary>
        /// While an operation runs only Cancel stays enabled, and it asks the engine to stop.
        /// </summary>
        private void SetBusy(bool busy)
        {
            textBoxFile.Enabled = !busy;
            buttonBrowse.Enabled = !busy;
            numericUpDownFWNumber.Enabled = !busy;
            comboBoxBlockSize.Enabled = !busy;
            buttonWrite.Enabled = !busy;
            // The engine checks only with the 4K call, so blocks of 242 bytes or less cannot be
            // checked.
            buttonCheck.Enabled = !busy && ((int)comboBoxBlockSize.SelectedItem > 242);
            buttonRun.Enabled = !busy;
            buttonDelete.Enabled = !busy;
            // Cancel stays enabled in both states: it stops the engine while busy and closes the
            // form otherwise.
            buttonCancel.Enabled = true;
            buttonCancel.Text = busy ? "Отмена" : "Закрыть";
        }

        private void AppendLog(string text)
        {
            textBoxLog.AppendText(text);
            textBoxLog.ScrollToCaret();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                textBoxFile.Text = openFileDialog1.FileName;
            }
        }

        private void comboBoxBlockSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Follows the same rule as SetBusy. It runs only while idle, because the combo box is
            // disabled during an operation.
            buttonCheck.Enabled = (int)comboBoxBlockSize.SelectedItem > 242;
        }

        private void buttonWrite_Click(object sender, EventArgs e)
        {
            if (!PrepareFirmware())
            {
                return;
            }

            // Ties a saved writeAddress to the file path, the block size and header word 1. A
            // change in any of them forces a fresh start.
            string key = String.Format("{0}|{1}|{2:X8}", textBoxFile.Text, recordLength, fwHeader[1]);

            // WriteFirmware leaves the next address in writeAddress; after an interrupted write of
            // the same file with the same block size it can go on from there.
            if (key != writeKey || writeAddress <= startAddress || writeAddress >= imageLength
                || MessageBox.Show(String.Format("Продолжить прерванную запись с адреса {0:X}?", writeAddress), Text,
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                // Reached for a new key, an address outside (startAddress, imageLength), or a No
                // answer. Because || stops at the first true term, the question is asked only when
                // resuming is possible.
                writeAddress = startAddress;
            }
            // Stored after the decision so the next click compares against this write.
            writeKey = key;

            StartOperation(Operation.Write);
        }

        private void buttonCheck_Click(object sender, EventArgs e)
        {
            if (PrepareFirmware())
            {
                StartOperation(Operation.Check);
            }
        }

        private void buttonRun_Click(object sender, EventArgs e)
        {
            // Run and Delete need no file; they only use the firmware number.
            if (MessageBox.Show(String.Format("Запустить прошивку {0}?", numericUpDownFWNumber.Value), Text,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                StartOperation(Operation.Run);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(String.Format("Удалить прошивку {0}?", numericUpDownFWNumber.Value), Text,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                StartOperation(Operation.Delete);
            }
        }

        /// <summary>
        /// While an operation runs, the button asks the engine to stop (DoWork); the engine ends
        /// after the current block and the form stays open.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                // The completion handler also reads this flag, so the stop is reported as an
                // interruption rather than a failure.
                reflasher.DoWork = false;
                // Stays disabled until the worker ends, when SetBusy(false) enables it again.
                buttonCancel.Enabled = false;
                AppendLog("Ожидание останова...\r\n");
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Runs on the worker thread: one engine call per operation.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exceptions from the engine are caught by BackgroundWorker and arrive as e.Error in
            // RunWorkerCompleted.
            switch ((Operation)e.Argument)
            {
                case Operation.Write:
                    // writeAddress is updated by ref on the worker thread and read on the UI
                    // thread only after completion, which is where a resumed write takes its
                    // address from.
                    e.Result = reflasher.WriteFirmware(fwNumber, recordLength, fwHeader, fwData, ref writeAddress);
                    break;
                case Operation.Check:
                    // Check always starts from startAddress and ignores writeAddress.
                    e.Result = reflasher.CheckFirmware_4K(recordLength, fwHeader, fwData, startAddress);
                    break;
                case Operation.Run:
                    e.Result = reflasher.RunReflash(fwNumber);
                    break;
                case Operation.Delete:
                    e.Result = reflasher.DeleteFirmware(fwNumber);
                    break;
            }
        }

        /// <summary>
        /// The engine reports on the worker thread; its messages go to the UI thread through the
        /// worker.
        /// </summary>
        private void reflasher_ProgressChanged(object sender, int progress, string info)
        {
            // ReportProgress requires WorkerReportsProgress, which the designer sets. The info
            // string travels as UserState.
            backgroundWorker1.ReportProgress(progress, info);
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Ignores a report that arrives after the form has been disposed.
            if (this.IsDisposed)
                return;

            // The engine counts percent of the whole image from address 0; the bar shows the part
            // from startAddress on.
            int start = startAddress * 100 / imageLength;
            // Example: startAddress 0x3F80 and imageLength 0x4400 give start 93, so an engine
            // value of 96 maps to (96 - 93) * 100 / 7 = 42.
            int value = (e.ProgressPercentage - start) * 100 / (100 - start);
            // Clamped to the bar's 0..100 range, because ProgressBar.Value throws outside it, e.g.
            // for engine values below start.
            progressBar1.Value = Math.Max(0, Math.Min(100, value));

            string info = e.UserState as string;
            if (!String.IsNullOrEmpty(info))
            {
                AppendLog(info);
            }
        }

        /// <summary>
        /// A failure shows the engine's error code; NoError with a false result means no answer.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.IsDisposed)
                return;

            // Re-enables the controls first, so the form is usable again on every outcome,
            // including the error path.
            SetBusy(false);

            if (e.Error != null)
            {
                AppendLog(e.Error.Message + "\r\n");
                MessageBox.Show(e.Error.Message, "Ошибка ввода/вывода", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Success needs both a true result and no Modbus error.
            bool ok = (bool)e.Result && reflasher.mbError == ModBusError.NoError;

            if (ok)
            {
                switch (operation)
                {
                    case Operation.Write:
                        // Forced to 100 because the rescaled value may fall short of it after
                        // integer division.
                        progressBar1.Value = 100;
                        AppendLog("Запись прошивки завершена\r\n");
                        break;
                    case Operation.Check:
                        progressBar1.Value = 100;
                        AppendLog("Проверка завершена: данные совпадают\r\n");
                        break;
                    case Operation.Run:
                        AppendLog(String.Format("Команда запуска прошивки {0} выполнена\r\n", fwNumber));
                        break;
                    case Operation.Delete:
                        AppendLog(String.Format("Команда удаления прошивки {0} выполнена\r\n", fwNumber));
                        break;
                }
                return;
            }

            // Checked before the failure text so a run stopped by Cancel is not shown as an error.
            if (!reflasher.DoWork)
            {
                AppendLog("Операция прервана\r\n");
                return;
            }

            string failure;
            switch (operation)
            {
                case Operation.Write:
                    failure = "Запись прошивки не выполнена";
                    break;
                case Operation.Check:
                    failure = "Проверка прошивки не пройдена";
                    break;
                case Operation.Run:
                    failure = String.Format("Запуск прошивки {0} не выполнен", fwNumber);
                    break;
                // Covers Delete, the only operation left.
                default:
                    failure = String.Format("Удаление прошивки {0} не выполнено", fwNumber);
                    break;
            }

            // A false result with NoError is shown as no answer or damaged data; otherwise the
            // error's enum name is shown.
            string reason = reflasher.mbError == ModBusError.NoError
                          ? "нет ответа или данные повреждены"
                          : reflasher.mbError.ToString();

            AppendLog(String.Format("{0} ({1})\r\n", failure, reason));
            MessageBox.Show(String.Format("{0} ({1})", failure, reason), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion
    }
}
