// Stand-in for MS Excel: not part of the program, and not Excel.
//
// Excel is a host program that these machines do not have. The program reaches it only through
// Microsoft.VisualBasic.Interaction.CreateObject("Excel.Application") and late-bound calls
// (DataExporterExcel.cs). Mono has no COM: its VB runtime's CreateObject looks through the
// *.dll and *.exe files in the program's folder for a class whose ProgId (or full name) is the
// one asked for, so this library, lying next to SPISC.exe, answers for Excel. It holds only the
// members DataExporterExcel calls, and on SaveAs writes the cells of the active sheet to the
// named file as text: one line per row, cells separated by tabs (UTF-8).
//
// Build and place it (from the repository root):
//   dotnet build stubs/excel/ExcelStandIn.csproj -o stubs/out/excel
//   cp stubs/out/excel/ExcelStandIn.dll <folder of SPISC.exe>/
// Without it CreateObject fails and the program disables its "Excel" check box.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ExcelStandIn
{
    /// <summary>
    /// Excel.Application: Version, DisplayAlerts, Workbooks, Quit.
    /// </summary>
    [ComVisible(true)]
    [ProgId("Excel.Application")]
    public class Application
    {
        private readonly Workbooks workbooks = new Workbooks();

        /// <summary>Shown by the program after "Excel" on its check box.</summary>
        public string Version
        {
            get { return "заглушка"; }
        }

        /// <summary>Kept only because the program sets it; the stand-in never asks anything.</summary>
        public bool DisplayAlerts { get; set; }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        /// <summary>Closes the books without saving, as Excel does with DisplayAlerts off.</summary>
        public void Quit()
        {
            workbooks.Books.Clear();
        }
    }

    [ComVisible(true)]
    public class Workbooks
    {
        internal readonly List<Workbook> Books = new List<Workbook>();

        public Workbook Add()
        {
            Workbook book = new Workbook();
            Books.Add(book);
            return book;
        }
    }

    [ComVisible(true)]
    public class Workbook
    {
        private readonly Worksheet sheet = new Worksheet();

        public Worksheet ActiveSheet
        {
            get { return sheet; }
        }

        /// <summary>Writes the cells as text: rows 1..last used, columns 1..last used, tabs between.</summary>
        public void SaveAs(string fileName)
        {
            Dictionary<long, object> cells = sheet.Cells.Values;
            int rows = sheet.UsedRows, cols = sheet.UsedColumns;
            StringBuilder text = new StringBuilder();
            for (int r = 1; r <= rows; r++)
            {
                for (int c = 1; c <= cols; c++)
                {
                    object value;
                    if (c > 1)
                        text.Append('\t');
                    if (cells.TryGetValue(Range.Key(r, c), out value) && value != null)
                        text.Append(Convert.ToString(value, CultureInfo.CurrentCulture));
                }
                text.Append('\n');
            }
            File.WriteAllText(fileName, text.ToString(), new UTF8Encoding(false));
        }
    }

    [ComVisible(true)]
    public class Worksheet
    {
        private readonly Range cells = new Range(null, 0, 0);

        /// <summary>All cells of the sheet; Cells[row, column] (Item) gives one, both from 1.</summary>
        public Range Cells
        {
            get { return cells; }
        }

        internal int UsedRows
        {
            get
            {
                int last = 1;
                foreach (long key in cells.Values.Keys)
                    last = Math.Max(last, (int)(key >> 32));
                return last;
            }
        }

        internal int UsedColumns
        {
            get
            {
                int last = 1;
                foreach (long key in cells.Values.Keys)
                    last = Math.Max(last, (int)(key & 0xFFFFFFFF));
                return last;
            }
        }
    }

    /// <summary>
    /// The sheet's cells (Item) or one cell (Value).
    /// </summary>
    [ComVisible(true)]
    public class Range
    {
        internal readonly Dictionary<long, object> Values;
        private readonly int row, column;

        internal Range(Dictionary<long, object> values, int row, int column)
        {
            Values = values ?? new Dictionary<long, object>();
            this.row = row;
            this.column = column;
        }

        internal static long Key(int row, int column)
        {
            return ((long)row << 32) | (uint)column;
        }

        public Range this[int row, int column]
        {
            get { return new Range(Values, row, column); }
        }

        public object Value
        {
            get
            {
                object value;
                return Values.TryGetValue(Key(row, column), out value) ? value : null;
            }
            set { Values[Key(row, column)] = value; }
        }
    }
}
