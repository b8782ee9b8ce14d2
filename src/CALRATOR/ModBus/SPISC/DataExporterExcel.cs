using System;
using System.IO;
using Microsoft.VisualBasic;


namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Класс для сохранения данных в книгу MS Excel
    /// </summary>
    /// <remarks>
    /// Excel is driven by late-bound automation through the VB runtime, so the program needs no
    /// Excel type library. Without Excel, CreateObject throws and GetExcelVersion returns null.
    /// </remarks>
    class DataExporterExcel : DataExporter
    {
        /// <summary>
        /// Excel objects, held from Open until Close
        /// </summary>
        object excelApp;
        object workBook;
        object workSheet;

        /// <summary>
        /// Full name the book is saved under on Close
        /// </summary>
        string workBookFileName;

        string version;

        /// <summary>
        /// Worksheet rows are counted from 1, so a new book starts at row 1; Form1 writes the
        /// header while nothing has been written yet (CurrentRow == 1).
        /// </summary>
        int currentRow = 1;

        /// <summary>
        /// Версия установленного MS Excel или null, если Excel недоступен
        /// </summary>
        public static string GetExcelVersion()
        {
            try
            {
                object app = Interaction.CreateObject("Excel.Application");
                string ver = Interaction.CallByName(app, "Version", CallType.Get).ToString();
                Interaction.CallByName(app, "Quit", CallType.Method);
                return ver;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Версия MS Excel, открытого в Open
        /// </summary>
        public string Version
        {
            get { return version; }
        }

        /// <summary>
        /// Номер строки листа, в которую будет записана следующая строка данных
        /// </summary>
        public int CurrentRow
        {
            get { return currentRow; }
        }

        /// <summary>
        /// Записывает шапку в текущую строку листа
        /// </summary>
        public override void WriteStartHeader(string[] header)
        {
            // The header is a row like the data; nothing is written unless Open succeeded.
            WriteData(header);
        }

        /// <summary>
        /// Записывает строку данных в ячейки текущей строки листа и переходит к следующей
        /// </summary>
        public override void WriteData(object[] data)
        {
            if (!state_good)
                return;

            object cells = Interaction.CallByName(workSheet, "Cells", CallType.Get);
            for (int i = 0; i < data.Length; i++)
            {
                // Cells.Item(row, column), both counted from 1
                object cell = Interaction.CallByName(cells, "Item", CallType.Get, currentRow, i + 1);
                Interaction.CallByName(cell, "Value", CallType.Let, data[i]);
            }
            currentRow++;
        }

        /// <summary>
        /// Запускает MS Excel и открывает книгу
        /// </summary>
        public override bool Open(string fileName, bool append)
        {
            try
            {
                // Excel would resolve a relative name against its own folder, not the program's.
                workBookFileName = Path.GetFullPath(fileName);

                excelApp = Interaction.CreateObject("Excel.Application");
                version = Interaction.CallByName(excelApp, "Version", CallType.Get).ToString();
                // SaveAs on Close replaces an existing file without asking.
                Interaction.CallByName(excelApp, "DisplayAlerts", CallType.Let, false);

                // A new book each time: Form1 opens the exporter with append false.
                object workBooks = Interaction.CallByName(excelApp, "Workbooks", CallType.Get);
                workBook = Interaction.CallByName(workBooks, "Add", CallType.Method);
                workSheet = Interaction.CallByName(workBook, "ActiveSheet", CallType.Get);
                currentRow = 1;
                state_good = true;
            }
            catch (Exception e)
            {
                LastErrorString = e.Message;
                QuitExcel();
            }
            return state_good;
        }

        /// <summary>
        /// Сохраняет книгу и закрывает MS Excel
        /// </summary>
        public override void Close()
        {
            try
            {
                if (workBook != null)
                    Interaction.CallByName(workBook, "SaveAs", CallType.Method, workBookFileName);
            }
            catch (Exception e)
            {
                LastErrorString = e.Message;
            }
            QuitExcel();
            // After Close, no further writes happen until Open is called again.
            state_good = false;
        }

        /// <summary>
        /// Quits Excel and drops the references to its objects.
        /// </summary>
        private void QuitExcel()
        {
            try
            {
                if (excelApp != null)
                    Interaction.CallByName(excelApp, "Quit", CallType.Method);
            }
            catch (Exception e)
            {
                LastErrorString = e.Message;
            }
            workSheet = null;
            workBook = null;
            excelApp = null;
            // The Excel process ends only once the COM wrappers of its objects are finalized.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
