/*
 * Writes poll results to a semicolon-separated text file. Open creates the writer,
 * WriteStartHeader stamps the start time and writes a header row, WriteData appends one row per
 * call, and Close appends the finishing stamp through WriteDoneHeader before closing. The
 * inherited state_good flag gates the header and row writes. The doneHeaderHasBeenWrited flag
 * makes the finishing stamp appear once per started block.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;


namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Класс для сохранения данных в CSV-файл
    /// </summary>
    class DataExporterToFile : DataExporter
    {
        /// <summary>
        /// Created by Open and null until then; only Close releases it.
        /// </summary>
        StreamWriter textFile;

        /// <summary>
        /// Записывает в посток шапку по номеру опроса
        /// </summary>
        public override void WriteStartHeader(string[] header)
        {

            // Skipped entirely unless Open succeeded and Close has not run since.
            if (state_good)
            {
                textFile.WriteLine();
                textFile.WriteLine();
                textFile.WriteLine("Начало чтения;{0}", DateTime.Now.ToString());
                textFile.WriteLine();

                WriteData(header);
                // Clearing the flag re-arms WriteDoneHeader, so each started block gets its own
                // finishing stamp.
                doneHeaderHasBeenWrited = false;
            }


        }
        /// <summary>
        /// Записывает строку данных в  паоток
        /// </summary>
        /// <param name="data"></param>
        public override void WriteData(object[] data)
        {
           
            for (int i = 0; state_good && i < data.Length; i++)
            {

                textFile.Write(data[i].ToString());
                if (i == data.Length - 1)
                    textFile.WriteLine();
                else
                    textFile.Write(";");
            }
        }


        /// <summary>
        /// Дописывает заключительную часть в CSV-файл о заверешении опроса
        /// </summary>
        public override void WriteDoneHeader()
        {

            try
            {
                // Runs only while a writer exists and no finishing stamp has been written since
                // the last start header; errors are recorded in LastErrorString, not thrown.
                if (textFile != null && !doneHeaderHasBeenWrited)
                {
                    textFile.WriteLine();
                    textFile.WriteLine("Завершение чтения;{0}", DateTime.Now.ToString());
                    textFile.WriteLine();
                    textFile.WriteLine();

                    doneHeaderHasBeenWrited = true;
                }
            }
            catch (Exception e)
            {
                LastErrorString = e.Message;
            }


        }


        /// <summary>
        /// Открывает CSV-файл
        /// </summary>
        /// <returns></returns>
        public override bool Open(string fileName, bool append)
        {

            try
            {



                // ".csv" is always appended, so "log" opens log.csv. The append argument chooses
                // between extending and overwriting an existing file, and text uses the platform's
                // default encoding.
                textFile = new StreamWriter(fileName + ".csv", append, Encoding.Default);
                // With AutoFlush off, rows stay buffered in memory until the buffer fills or the
                // writer is closed.
                textFile.AutoFlush = false;
                state_good = true;


            }
            catch (Exception e)
            {
                LastErrorString = e.Message;
            }
            return state_good;
        }

        /// <summary>
        /// Закрытие CSV-файла
        /// </summary>
        public override void Close()
        {
            try
            {

                if (textFile != null)
                {
                    // The finishing stamp is written before closing so that it lands in the file.
                    WriteDoneHeader();
                    textFile.Close();
                }

            }
            catch (Exception e)
            {
                LastErrorString = e.Message;
            }
            // Cleared even when closing throws, so later header and row writes are skipped.
            state_good = false;
        }



    }
}
