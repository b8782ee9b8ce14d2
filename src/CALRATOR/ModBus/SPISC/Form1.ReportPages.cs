/*
 * Draws the meter reports of this form onto a Graphics surface and handles the buttons around
 * them, two actions on groups of ModBus variables, and a session-key calculation.
 * Report_GFGA_DrawPage lays out a header, a bordered table copied cell by cell from
 * dataGridViewReport, volume totals and signature lines; the save button renders it into a PNG.
 * SPIEX_Report_DrawPage does the same from dataGridViewArcData, using only the grid columns whose
 * Tag is null. buttonPrintReportSPi_Click sets up those Tags before printing. Both layouts use
 * DrawTableRow for the header row and the data rows. printDocument1 is shared, so the print button
 * swaps which PrintPage handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;

namespace CALRATOR.ModBus.SPISC
{
    public partial class Form1 : Form
    {
        #region ГФГА-Система-2-Отчёт
        /// <summary>
        /// Draws the whole report top to bottom, advancing offsetYChg by one row height after each
        /// line. All sizes scale with width relative to an 800-unit reference, so the same layout
        /// works for any target width. rType follows comboBoxReport: 0 adds the settlement-hour
        /// label, and 2 is the settings view. The settings view draws only a two-column table and
        /// the "settings" title, not the dated title. A TFG2S device leaves out the Vr volume
        /// columns and the working-volume totals.
        /// </summary>
        private void Report_GFGA_DrawPage(float offsetY, float offsetX, float width, Graphics gr)
        {
            // The device type is taken from the object stored in comboBoxDevice.Tag, and it
            // decides the column set and which totals are printed.
            bool isTFG2S = (comboBoxDevice.Tag is Device_TFG2S_VRG_01);       

            // Example: the 2100-pixel bitmap from the save button gives fontScale 2.625, so the
            // 12-point header font becomes 31.5 and the pen becomes 5.25 wide.
            float fontScale = width / (800F);
            int rType = comboBoxReport.SelectedIndex;
            // A combo box with no selection reports -1, which is treated as report type 0.
            if (rType < 0) rType = 0;

            Color blackColor = Color.Black;
            Brush brush = new SolidBrush(blackColor);
            Pen pen = new Pen(blackColor, 2F * fontScale);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // Anti-aliasing is switched off and text uses one-bit grid-fitted rendering, so lines
            // and glyphs come out crisp on a printer or a bitmap.
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

            float headHeaderFontSize = 12 * fontScale;
            Font headHeaderFont = new Font("Times New Roman", headHeaderFontSize, FontStyle.Bold);
            // A row is the font's line height plus a small scaled padding, so text centred in its
            // rectangle does not touch the grid lines.
            float headHeaderRowHeight = headHeaderFont.Height + 4 * fontScale;

            float headTableFontSize = 8 * fontScale;
            Font headTableFont = new Font("Times New Roman", headTableFontSize, FontStyle.Bold);
            float headTableRowHeight = headTableFont.Height + 2 * fontScale;

            // TFG2S reports have 8 columns: hour, three normal-volume columns, T, P, and the two
            // NS columns. Other devices add three working-volume columns, for 11.
            int tableColumnCount = (isTFG2S ? 8 : 11);
            // The settings view always shows two columns, whatever the device.
            int dispColumnCount = ((rType == 2) ? 2 : tableColumnCount);
            int rowCount = dataGridViewReport.RowCount;

            // The table height includes the header row, hence rowCount + 1.
            float tableHeight = headTableRowHeight * (rowCount + 1);

            // Column headers are taken from the grid's own column HeaderText, in the same order as
            // the widths and cell values filled below, so index i means the same column in all
            // three arrays.
            string[] headColumnNames = new string[tableColumnCount];
            headColumnNames[0] = ColumnReport_H.HeaderText;
            if (isTFG2S)
            {
                headColumnNames[1] = ColumnReport_Vn.HeaderText;
                headColumnNames[2] = ColumnReport_Vn_vost.HeaderText;
                headColumnNames[3] = ColumnReport_Vn_sum.HeaderText;
                headColumnNames[4] = ColumnReport_T.HeaderText;
                headColumnNames[5] = ColumnReport_P.HeaderText;
                headColumnNames[6] = ColumnReport_CodeNS.HeaderText;
                headColumnNames[7] = ColumnReport_TimeNS.HeaderText;
            }
            else
            {
                headColumnNames[1] = ColumnReport_Vr.HeaderText;
                headColumnNames[2] = ColumnReport_Vr_vost.HeaderText;
                headColumnNames[3] = ColumnReport_Vr_sum.HeaderText;
                headColumnNames[4] = ColumnReport_Vn.HeaderText;
                headColumnNames[5] = ColumnReport_Vn_vost.HeaderText;
                headColumnNames[6] = ColumnReport_Vn_sum.HeaderText;
                headColumnNames[7] = ColumnReport_T.HeaderText;
                headColumnNames[8] = ColumnReport_P.HeaderText;
                headColumnNames[9] = ColumnReport_CodeNS.HeaderText;
                headColumnNames[10] = ColumnReport_TimeNS.HeaderText;
            }

            float[] headColumnWidth = null;

            // In the settings view only the hour column and the Vr column are measured, because
            // the row loop below reads only those two cells.
            if (rType == 2)
            {
                headColumnWidth = new float[]
                {
                    ColumnReport_H.Width, ColumnReport_Vr.Width
                };
            }
            else
            {
                headColumnWidth = new float[tableColumnCount];
                headColumnWidth[0] = ColumnReport_H.Width;

                if (isTFG2S)
                {
                    headColumnWidth[1] = ColumnReport_Vn.Width;
                    headColumnWidth[2] = ColumnReport_Vn_vost.Width;
                    headColumnWidth[3] = ColumnReport_Vn_sum.Width;
                    headColumnWidth[4] = ColumnReport_T.Width;
                    headColumnWidth[5] = ColumnReport_P.Width;
                    headColumnWidth[6] = ColumnReport_CodeNS.Width;
                    headColumnWidth[7] = ColumnReport_TimeNS.Width;
                }
                else
                {
                    headColumnWidth[1] = ColumnReport_Vr.Width;
                    headColumnWidth[2] = ColumnReport_Vr_vost.Width;
                    headColumnWidth[3] = ColumnReport_Vr_sum.Width;
                    headColumnWidth[4] = ColumnReport_Vn.Width;
                    headColumnWidth[5] = ColumnReport_Vn_vost.Width;
                    headColumnWidth[6] = ColumnReport_Vn_sum.Width;
                    headColumnWidth[7] = ColumnReport_T.Width;
                    headColumnWidth[8] = ColumnReport_P.Width;
                    headColumnWidth[9] = ColumnReport_CodeNS.Width;
                    headColumnWidth[10] = ColumnReport_TimeNS.Width;
                }
            }

            // In the settings view the widths are enlarged by a fixed 1.2. Otherwise they are
            // stretched so they add up to the full width. Example: screen widths summing to 700
            // with width 2100 give scaleK 3, so a 100-wide column becomes 300.
            float scaleK = (rType == 2 ? 1.2F : (width / headColumnWidth.Sum()));

            // Only the first dispColumnCount widths are scaled, which in the settings view is the
            // whole two-element array.
            for (int i = 0; i < dispColumnCount; i++) headColumnWidth[i] *= scaleK;

            float offsetYChg = offsetY;

            var rect = new RectangleF(offsetX, offsetYChg, width, headHeaderRowHeight);

            gr.DrawString("Абонент ______________________________", headHeaderFont, brush, rect, sf);

            offsetYChg += headHeaderRowHeight;

            var rect2 = new RectangleF(offsetX, offsetYChg, width, headHeaderRowHeight);

            // The device name, serial number and firmware versions come from m_mb11Parser, so the
            // report reflects whatever that parser last read. The print time uses the 24-hour
            // clock with day.month.year.
            gr.DrawString($"{m_mb11Parser.Device} Зав. №{m_mb11Parser.SerialNumber}.    Дата и время печати: {DateTime.Now.ToString("HH:mm dd.MM.yyyy")}", headHeaderFont, brush, rect2);

            offsetYChg += headHeaderRowHeight;

            var rect2A = new RectangleF(offsetX, offsetYChg, width, headHeaderRowHeight);

            gr.DrawString($"Версия метрологически значимого ПО: {m_mb11Parser.FirmwareVer};  Версия метрологически незначимого ПО: {m_mb11Parser.FirmwareVerM}", headHeaderFont, brush, rect2A);

            offsetYChg += headHeaderRowHeight;

            // The title box spans only the left half, leaving the right third free for the
            // settlement-hour label on the same line.
            var rect3 = new RectangleF(offsetX, offsetYChg, width / 2, headHeaderRowHeight);

            if (rType == 2)
            {
                // Режим просмотра настроек
                gr.DrawString($"ОТЧЁТ ПО НАСТРОЙКАМ ПРИБОРА", headHeaderFont, brush, rect3);
            }
            else
            {
                gr.DrawString($"ОТЧЁТ ЗА {dateTimePickerReport.Text} ГОДА", headHeaderFont, brush, rect3);
            }

            // The print document name uses the report date even in the settings view.
            printDocument1.DocumentName = $"ОТЧЁТ ЗА {dateTimePickerReport.Text} ГОДА";


            // The settlement hour is shown only for report type 0 and is copied from the on-screen
            // label.
            if (rType == 0)
            {
                var rect4 = new RectangleF(offsetX + 2 * width / 3, offsetYChg, width / 3, headHeaderRowHeight);

                gr.DrawString($"Расчётный час: {labelRep_Nach.Text} час.", headHeaderFont, brush, rect4);
            }

            offsetYChg += headHeaderRowHeight;

            float tableOffsetY = offsetYChg;

            // In the settings view the frame is only as wide as the two scaled columns. Otherwise
            // it spans the full width, which matches the stretched column sum.
            float tableRightSide = (rType == 2 ? (headColumnWidth[0] + headColumnWidth[1]) : width);

            gr.DrawRectangle(pen, offsetX, tableOffsetY, tableRightSide, tableHeight);

            float colmnOffsetX = headColumnWidth[0] + offsetX;

            // Vertical separators are drawn at the right edge of each column except the last,
            // whose right edge is the frame itself.
            for (int i = 1; i < dispColumnCount; i++)
            {
                gr.DrawLine(pen, colmnOffsetX, tableOffsetY, colmnOffsetX, tableOffsetY + tableHeight);
                colmnOffsetX += headColumnWidth[i];
            }

            // DrawTableRow stops at the shorter array. In the settings view the header array still
            // holds all names, but only the first two are drawn.
            DrawTableRow(gr, headTableFont, offsetX, tableOffsetY, headTableRowHeight, brush, headColumnWidth, headColumnNames);

            tableOffsetY += headTableRowHeight;

            // The buffer is reused for every row; each row overwrites every slot the display uses.
            string[] rowContent = new string[dispColumnCount];

            for (int rr = 0; rr < rowCount; rr++)
            {               
                // A horizontal line is drawn above each data row; the line under the last row is
                // the bottom of the frame.
                gr.DrawLine(pen, offsetX, tableOffsetY, offsetX + tableRightSide, tableOffsetY);

                if(rType == 2)
                {
                    // FormattedValue is used so the printed text matches what the grid displays,
                    // formatting included.
                    rowContent[0] = dataGridViewReport[ColumnReport_H.Index, rr].FormattedValue.ToString();
                    rowContent[1] = dataGridViewReport[ColumnReport_Vr.Index, rr].FormattedValue.ToString();
                }
                else
                {
                    rowContent[0] = dataGridViewReport[ColumnReport_H.Index, rr].FormattedValue.ToString();

                    if (isTFG2S)
                    {
                        rowContent[1] = dataGridViewReport[ColumnReport_Vn.Index, rr].FormattedValue.ToString();
                        rowContent[2] = dataGridViewReport[ColumnReport_Vn_vost.Index, rr].FormattedValue.ToString();
                        rowContent[3] = dataGridViewReport[ColumnReport_Vn_sum.Index, rr].FormattedValue.ToString();
                        rowContent[4] = dataGridViewReport[ColumnReport_T.Index, rr].FormattedValue.ToString();
                        rowContent[5] = dataGridViewReport[ColumnReport_P.Index, rr].FormattedValue.ToString();
                        rowContent[6] = dataGridViewReport[ColumnReport_CodeNS.Index, rr].FormattedValue.ToString();
                        rowContent[7] = dataGridViewReport[ColumnReport_TimeNS.Index, rr].FormattedValue.ToString();
                    }
                    else
                    {
                        rowContent[1] = dataGridViewReport[ColumnReport_Vr.Index, rr].FormattedValue.ToString();
                        rowContent[2] = dataGridViewReport[ColumnReport_Vr_vost.Index, rr].FormattedValue.ToString();
                        rowContent[3] = dataGridViewReport[ColumnReport_Vr_sum.Index, rr].FormattedValue.ToString();
                        rowContent[4] = dataGridViewReport[ColumnReport_Vn.Index, rr].FormattedValue.ToString();
                        rowContent[5] = dataGridViewReport[ColumnReport_Vn_vost.Index, rr].FormattedValue.ToString();
                        rowContent[6] = dataGridViewReport[ColumnReport_Vn_sum.Index, rr].FormattedValue.ToString();
                        rowContent[7] = dataGridViewReport[ColumnReport_T.Index, rr].FormattedValue.ToString();
                        rowContent[8] = dataGridViewReport[ColumnReport_P.Index, rr].FormattedValue.ToString();
                        rowContent[9] = dataGridViewReport[ColumnReport_CodeNS.Index, rr].FormattedValue.ToString();
                        rowContent[10] = dataGridViewReport[ColumnReport_TimeNS.Index, rr].FormattedValue.ToString();
                    }
                }

                DrawTableRow(gr, headTableFont, offsetX, tableOffsetY, headTableRowHeight, brush, headColumnWidth, rowContent);

                tableOffsetY += headTableRowHeight;
            }

            // Jumps past the full table in one step, because tableOffsetY was advanced separately
            // inside the loop.
            offsetYChg += tableHeight;

            offsetYChg += headHeaderRowHeight;
           
            if (isTFG2S == false)
            {
                // Each total sits in a half-page box: working volumes on the left, normal volumes
                // on the right.
                var rect5 = new RectangleF(offsetX, offsetYChg, width / 2 - offsetX, headHeaderRowHeight);

                // The {,10:F2} format right-aligns the number in ten characters with two decimals,
                // for example 12.5 becomes "     12.50". Indexes 0 and 1 of m_Rep_V hold working
                // volumes, and 3 and 4 hold normal volumes.
                gr.DrawString($"Рабочий объём:    {m_Rep_V[0],10:F2} м³", headHeaderFont, brush, rect5);
            }
            
            var rect6 = new RectangleF(offsetX + width / 2, offsetYChg, width / 2 - offsetX, headHeaderRowHeight);

            gr.DrawString($"Нормальный объём: {m_Rep_V[3],10:F2} м³", headHeaderFont, brush, rect6);

            offsetYChg += headHeaderRowHeight;

            if (isTFG2S == false)
            {
                var rect7 = new RectangleF(offsetX, offsetYChg, width / 2 - offsetX, headHeaderRowHeight);

                gr.DrawString($"Восстановленный раб. объём:  {m_Rep_V[1],10:F2} м³", headHeaderFont, brush, rect7);
            }

            var rect8 = new RectangleF(offsetX + width / 2, offsetYChg, width / 2 - offsetX, headHeaderRowHeight);

            gr.DrawString($"Восстановленный норм. объём: {m_Rep_V[4],10:F2} м³", headHeaderFont, brush, rect8);

            offsetYChg += headHeaderRowHeight;

            offsetYChg += headTableRowHeight;

            offsetYChg += headTableRowHeight;

            string str = "Представитель абонента:";

            gr.DrawString(str, headHeaderFont, brush, offsetX, offsetYChg);
            
            // Signature lines run from the middle of the page to its right edge, under each
            // caption.
            float xc = offsetX + width * 0.5F;

            offsetYChg += headHeaderRowHeight;

            gr.DrawLine(pen, xc, offsetYChg, width + offsetX, offsetYChg);

            offsetYChg += headHeaderRowHeight;

            str = "Представитель снабжающей организации:";

            gr.DrawString(str, headHeaderFont, brush, offsetX, offsetYChg);

            offsetYChg += headHeaderRowHeight;

            gr.DrawLine(pen, xc, offsetYChg, width + offsetX, offsetYChg);

            // The brush, pen, format and both fonts are created per call, so they are released
            // here once drawing is finished.
            brush.Dispose();
            pen.Dispose();
            sf.Dispose();
            headHeaderFont.Dispose();
            headTableFont.Dispose();
        }

        /// <summary>
        /// Lays out one table row left to right. Each cell is a rectangle as wide as its column,
        /// with text centred both ways, and the cell's left edge moves by that column's width. Text
        /// that does not fit is clipped by the rectangle. The row stops at whichever array is
        /// shorter, so extra names or widths are ignored.
        /// </summary>
        private static void DrawTableRow(Graphics gr, Font font, float x, float y, float rowHeight, Brush br, float[] colW, string[] txtData)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            float offsetX = x;
            for (int i = 0; i < txtData.Length && i < colW.Length; i++)
            {
                var rect = new RectangleF(offsetX, y, colW[i], rowHeight);
                offsetX += colW[i];
                gr.DrawString(txtData[i], font, br, rect, sf);
            }
        }


        private void buttonGFGAReportSaveToFile_Click(object sender, EventArgs e)
        {
            if (saveFileDialog2.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The bitmap is 2100 × 2970 pixels, the proportions of an A4 sheet. Its pixel
                    // width is passed as the drawing width, so the report fills the image from the
                    // top-left corner.
                    Bitmap img = new Bitmap(2100, 2970);

                    Graphics gr = Graphics.FromImage(img);

                    Report_GFGA_DrawPage(0, 0, img.Width, gr);

                    // Saved as PNG whatever extension the user typed; any failure in drawing or
                    // saving is reported in the message box below.
                    img.Save(saveFileDialog2.FileName, System.Drawing.Imaging.ImageFormat.Png);
                    gr.Dispose();
                    img.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Не удалось сохранить отчёт", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion
        /// <summary>
        /// Builds the archive report shown in dataGridViewArcData. It first reruns the slave-report
        /// click, and continues only if that fills the serial-number box. In hourly mode it reads
        /// the settlement hour from the device and requests 24 records. In daily mode it requests
        /// one record per day of the chosen month. The print button is enabled only when records
        /// arrive.
        /// </summary>
        private void buttonMakeReportSPi_Click(object sender, EventArgs e)
        {   
            // Printing stays disabled until a new set of records has been loaded.
            buttonPrintReportSPi.Enabled = false;

            ushort rHour = 0;
            ModBusError rErr = new ModBusError() ;

            ushort[] uiVal = new ushort[10];

            // The box is cleared first, so its length afterwards shows whether the slave-report
            // step succeeded in reading device data.
            textBoxDeviceSerialNumber.ResetText();

            buttonSlaveReport_Click(this.buttonSlaveReport, EventArgs.Empty);

            if (textBoxDeviceSerialNumber.Text.Length > 0)
            {
                if (radioButtonH.Checked)
                {
                    // The hour is used only when the read call succeeds and rErr is NoError; any
                    // other outcome keeps rHour at 0.
                    if(mdev.ReadRegVariables(0, false, 24, 1, ref rErr, uiVal))
                    {
                        if(rErr == ModBusError.NoError)
                        {
                            int iHour;
                            // Hours 24 or above are replaced by 0; for example a returned 25
                            // prints as hour 0.
                            if (uiVal[0] < 0 || uiVal[0] >= 24)
                            {
                                iHour = 0;
                            }
                            else
                            {
                                iHour = uiVal[0];
                            }
                            rHour = (ushort)(iHour);
                        }
                    }

                    numericUpDownHour.Value = rHour;
                    numericUpDownNumberOfRecords.Value = 24;
                }
                if (radioButtonD.Checked)
                {
                    // Daily mode requests as many records as the selected month has days, for
                    // example 29 for February of a leap year.
                    numericUpDownNumberOfRecords.Value = DateTime.DaysInMonth(this.dateTimePicker1.Value.Year, this.dateTimePicker1.Value.Month);
                }

                // The records are fetched through the get-record button's handler, using the hour
                // and record count set above.
                button2_Click(this.buttonGetRecord, EventArgs.Empty);

                buttonPrintReportSPi.Enabled = (dataGridViewArcData.RowCount > 0);
            }
        }


        /// <summary>
        /// Prints the archive report on the printer chosen in comboBoxSPiPRn.
        /// </summary>
        private void buttonPrintReportSPi_Click(object sender, EventArgs e)
        {   
            // Giving these three columns a non-null Tag removes them from the printed table,
            // because SPIEX_Report_DrawPage includes only columns whose Tag is null.
            ColumnMeasCount.Tag = new object();
            ColumnRecordDuration.Tag = new object();
            ColumnBeginHour.Tag = new object();

            // printDocument1 is shared with the GFGA report, so that report's page handler is
            // detached first.
            if (this.m_GFGA_PrintPageEventHandler != null)
            {
                this.printDocument1.PrintPage -= this.m_GFGA_PrintPageEventHandler;
                this.m_GFGA_PrintPageEventHandler = null;
            }

            if (this.m_SPiEx_PrintPageEventHandler == null)
            {
                this.m_SPiEx_PrintPageEventHandler = new PrintPageEventHandler(this.printDocument1_SpiExPrintPage);
            }
            // Removing before adding keeps exactly one subscription even when the button is
            // pressed repeatedly.
            this.printDocument1.PrintPage -= this.m_SPiEx_PrintPageEventHandler;
            this.printDocument1.PrintPage += this.m_SPiEx_PrintPageEventHandler;

            // With no printer selected, the first listed printer is chosen. If the list is empty,
            // a message is shown and the code goes on to the print attempt.
            if (this.comboBoxSPiPRn.SelectedIndex < 0)
            {
                if (this.comboBoxSPiPRn.Items.Count > 0)
                {
                    this.comboBoxSPiPRn.SelectedIndex = 0;
                }
                else
                {
                    MessageBox.Show("Принтеры не обнаружены");
                }
            }

            var prnSettings = new System.Drawing.Printing.PrinterSettings();
            prnSettings.PrinterName = this.comboBoxSPiPRn.SelectedItem as string;
            prnSettings.Copies = 1;

            this.printDocument1.PrinterSettings = prnSettings;

            this.printDocument1.DocumentName = this.Text;

            try
            {
                // Print errors, including printer errors, are caught and shown instead of ending
                // the handler.
                this.printDocument1.Print();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Невозможно выполнить печать отчёта",
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.buttonPrint.Enabled = true;
            }
        }

        /// <summary>
        /// Margins of 10 units are taken from both sides of the printable area (the page where the
        /// printer gives none). Everything is drawn on a single page.
        /// </summary>
        private void printDocument1_SpiExPrintPage(object sender, PrintPageEventArgs e)
        {
            // PrintableArea and PageBounds are in hundredths of an inch, so the 10-unit offsets
            // are about a tenth of an inch.
            const float LeftOffset = 10;
            const float TopOffset = 10;
            // По ширине страницы области печати
            float width = (e.PageSettings.PrintableArea.IsEmpty ? e.PageBounds : e.PageSettings.PrintableArea).Width - 2 * LeftOffset;
            float height = (e.PageSettings.PrintableArea.IsEmpty ? e.PageBounds : e.PageSettings.PrintableArea).Height - 2 * TopOffset;

            SPIEX_Report_DrawPage(TopOffset, LeftOffset, width, e.Graphics);

            e.HasMorePages = false;
        }

        /// <summary>
        /// Lays out the archive report: header lines separated by blank rows, a table of the
        /// visible archive columns, and signature lines. Unlike the GFGA layout, fonts and pen are
        /// fixed sizes rather than scaled. Columns keep their on-screen widths, so the table is as
        /// wide as their sum, not the page. rType comes from the radio buttons: 0 for hourly and 1
        /// for daily.
        /// </summary>
        private void SPIEX_Report_DrawPage(float offsetY, float offsetX, float width, Graphics gr)
        {
            int rType = (radioButtonH.Checked ? 0 : 1);
            if (rType < 0) rType = 0;

            Color blackColor = Color.Black;
            Brush brush = new SolidBrush(blackColor);
            Pen pen = new Pen(blackColor, 2);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            float headHeaderFontSize = 12;
            Font headHeaderFont = new Font("Times New Roman", headHeaderFontSize, FontStyle.Bold);
            float headHeaderRowHeight = headHeaderFont.Height + 4;

            float headTableFontSize = 8;
            Font headTableFont = new Font("Times New Roman", headTableFontSize, FontStyle.Bold);
            float headTableRowHeight = headTableFont.Height + 2;


            // Only columns with a null Tag are counted; the print button tags three columns to
            // remove them. The same filter in the same column order is reused below for names,
            // widths and cells, which keeps the three arrays aligned.
            int tableColumnCount = 0;
            foreach(DataGridViewColumn cl in this.dataGridViewArcData.Columns)
            {
                if (cl.Tag == null) tableColumnCount++;
            }


            int rowCount = dataGridViewArcData.RowCount;

            float tableHeight = headTableRowHeight * (rowCount + 1);


            string[] headColumnNames = new string[tableColumnCount];
            int ccn = 0;
            foreach (DataGridViewColumn cl in this.dataGridViewArcData.Columns)
            {
                if (cl.Tag == null)
                {
                    headColumnNames[ccn++] = cl.HeaderText;
                }
            }

            float[] headColumnWidth = new float[tableColumnCount];
            ccn = 0;
            foreach (DataGridViewColumn cl in this.dataGridViewArcData.Columns)
            {
                if (cl.Tag == null)
                {
                    headColumnWidth[ccn++] = cl.Width;
                }
            }

            float scaleK = 1;

            for (int i = 0; i < tableColumnCount; i++) headColumnWidth[i] *= scaleK;

            float offsetYChg = offsetY;

            var rect = new RectangleF(offsetX, offsetYChg, width, headHeaderRowHeight);

            gr.DrawString("Абонент ______________________________", headHeaderFont, brush, rect, sf);

            // Two advances leave an empty row between header lines.
            offsetYChg += headHeaderRowHeight;
            offsetYChg += headHeaderRowHeight;

            var rect2 = new RectangleF(offsetX, offsetYChg, width, headHeaderRowHeight);

            // The device's identifier comes from the serial-number text box, which is printed
            // after a blank serial-number field for hand filling.
            gr.DrawString($"{textBoxDeviceType.Text} Зав. №__________ Идентиф. {textBoxDeviceSerialNumber.Text}.    Дата и время печати: {DateTime.Now.ToString("HH:mm dd.MM.yyyy")}", headHeaderFont, brush, rect2);

            offsetYChg += headHeaderRowHeight;
            offsetYChg += headHeaderRowHeight;

            rect2 = new RectangleF(offsetX, offsetYChg, width, headHeaderRowHeight);

            gr.DrawString("Версия программного обеспечения: " + textBoxDeviceVersion.Text, headHeaderFont, brush, rect2);

            offsetYChg += headHeaderRowHeight;
            offsetYChg += headHeaderRowHeight;

            var rect3 = new RectangleF(offsetX, offsetYChg, width / 2, headHeaderRowHeight);

            // Daily reports name the month and year using the current culture's month name. Hourly
            // reports give the full date.
            string dmy = (rType != 0 ? dateTimePicker1.Value.ToString("MMMM yyyy") : dateTimePicker1.Value.ToString("dd.MM.yyyy"));

            gr.DrawString($"ОТЧЁТ ЗА {dmy} ГОДА", headHeaderFont, brush, rect3);

            if (rType == 0)
            {
                var rect4 = new RectangleF(offsetX + 2 * width / 3, offsetYChg, width / 3, headHeaderRowHeight);

                // The settlement hour is read from numericUpDownHour, which
                // buttonMakeReportSPi_Click set from the device.
                gr.DrawString($"Расчётный час: {numericUpDownHour.Value} час.", headHeaderFont, brush, rect4);
            }

            offsetYChg += headHeaderRowHeight;

            float tableOffsetY = offsetYChg;

            // This draw method only ever gets rType 0 or 1, so the frame width is always the sum
            // of the included column widths.
            float tableRightSide = (rType == 2 ? (headColumnWidth[0] + headColumnWidth[1]) : headColumnWidth.Sum());

            gr.DrawRectangle(pen, offsetX, tableOffsetY, tableRightSide, tableHeight);

            float colmnOffsetX = headColumnWidth[0] + offsetX;

            for (int i = 1; i < tableColumnCount; i++)
            {
                gr.DrawLine(pen, colmnOffsetX, tableOffsetY, colmnOffsetX, tableOffsetY + tableHeight);
                colmnOffsetX += headColumnWidth[i];
            }

            DrawTableRow(gr, headTableFont, offsetX, tableOffsetY, headTableRowHeight, brush, headColumnWidth, headColumnNames);

            tableOffsetY += headTableRowHeight;

            string[] rowContent = new string[tableColumnCount];

            for (int rr = 0; rr < rowCount; rr++)
            {
                gr.DrawLine(pen, offsetX, tableOffsetY, offsetX + tableRightSide, tableOffsetY);

                ccn = 0;
                foreach(DataGridViewColumn cl in this.dataGridViewArcData.Columns)
                {
                    if(cl.Tag == null)
                    {
                        // cl.Index addresses the grid cell by its real column position, while ccn
                        // packs only the included columns into rowContent.
                        rowContent[ccn++] = dataGridViewArcData[cl.Index, rr].FormattedValue.ToString();
                    }
                }

                DrawTableRow(gr, headTableFont, offsetX, tableOffsetY, headTableRowHeight, brush, headColumnWidth, rowContent);

                tableOffsetY += headTableRowHeight;
            }

            offsetYChg += tableHeight;

            offsetYChg += headTableRowHeight;

            string str = "Представитель абонента:";

            gr.DrawString(str, headHeaderFont, brush, offsetX, offsetYChg);

            float xc = offsetX + width * 0.5F;

            offsetYChg += headHeaderRowHeight;

            gr.DrawLine(pen, xc, offsetYChg, width + offsetX, offsetYChg);

            offsetYChg += headHeaderRowHeight;
            offsetYChg += headHeaderRowHeight;

            str = "Представитель снабжающей организации:";

            gr.DrawString(str, headHeaderFont, brush, offsetX, offsetYChg);

            offsetYChg += headHeaderRowHeight;

            gr.DrawLine(pen, xc, offsetYChg, width + offsetX, offsetYChg);
        }

        /// <summary>
        /// Clears the auto-read check box for every row whose variable belongs to the same group as
        /// the first selected cell's variable. Grid rows are assumed to follow the order of the
        /// device's variable list, so a row number is used directly as a list index.
        /// </summary>
        private void unselectGrpMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridViewWorkVariables.SelectedCells.Count > 0)
            {
                int rn = dataGridViewWorkVariables.SelectedCells[0].RowIndex;

                if (rn >= 0)
                {
                    var dev = this.mdev.GetSlaveDeviceReferenceByNum(0);

                    var vList = dev.GetVariablesIList();
                    var variable = vList[rn];

                    var group = this.mdev.GetSlaveDeviceReferenceByNum(0).GetGroupByVariableRef(variable);

                    if (group != null)
                    {
                        List<int> groupVarIndexes = new List<int>();

                        foreach (ModBusVariable vr in group.Variables)
                        {
                            for (int i = 0; i < vList.Count; i++)
                            {
                                // Group members are matched to list rows by segment and memory
                                // address, so every list entry at the same location is collected.
                                if (vr.Segment == vList[i].Segment && vr.MemAddress == vList[i].MemAddress)
                                {
                                    groupVarIndexes.Add(i);
                                }
                            }
                        }

                        int cpIndex = dataGridViewWorkVariables.Columns[ColumnAutoRead.Name].Index;

                        for (int i = 0; i < groupVarIndexes.Count; i++)
                        {
                            var c1 = this.dataGridViewWorkVariables[cpIndex, groupVarIndexes[i]] as DataGridViewCheckBoxCell;

                            c1.Value = false;
                            // For a selected cell, setting EditingCellFormattedValue updates what
                            // the cell currently shows as well as its stored value.
                            if (c1.Selected)
                            {
                                c1.EditingCellFormattedValue = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes all writable variables of the row's group to the device in one multi-register
        /// write, taking their values from the grid. Nothing happens if the row is negative, the
        /// device is disconnected, or groups are off. Each stop also shows a message: no holding
        /// registers, no values, or any empty value cell. Cells turn light gray while pending, then
        /// lime green on success or magenta on failure.
        /// </summary>
        private void WriteGroup(DataGridView srcObject, int rowNumber)
        {
            if (rowNumber < 0 || this.mdev.IsConnected == false) return;

            // DoWork is set before the group checks, so it is set even when no write follows.
            this.mdev.DoWork = true;

            if (checkBoxUseGroups.Checked)
            {
                var dev = this.mdev.GetSlaveDeviceReferenceByNum(0);

                var variable = dev.GetVariableReference(rowNumber);

                var group = dev.GetGroupByVariableRef(variable);

                if (group != null)
                {
                    var vList = dev.GetVariablesIList();

                    List<int> groupVarIndexes = new List<int>();

                    foreach (ModBusVariable vr in group.Variables)
                    {
                        for (int i = 0; i < vList.Count; i++)
                        {
                            // Only holding-register members can be written, so input and coil
                            // members of the group are skipped here.
                            if (vr.Segment == ModBusMemSegment.Holding && vr.MemAddress == vList[i].MemAddress && vList[i].Segment == vr.Segment)
                            {
                                groupVarIndexes.Add(i);
                            }
                        }
                    }

                    if (groupVarIndexes.Count == 0)
                    {
                        MessageBox.Show("Все переменные только для чтения");
                        return;
                    }

                    int dataCount = 0;
                    int emptyCount = 0;

                    for (int i = 0; i < groupVarIndexes.Count; i++)
                    {
                        // A cell counts as empty when its Value is null; a single empty cell stops
                        // the whole group write.
                        if (srcObject[ColumnVarValue.Index, groupVarIndexes[i]].Value != null) dataCount++;
                        else emptyCount++;
                    }

                    if (emptyCount == 0)
                    {
                        if (dataCount > 0)
                        {
                            for (int i = 0; i < groupVarIndexes.Count; i++)
                            {
                                srcObject[ColumnVarValue.Index, groupVarIndexes[i]].Style.BackColor = Color.LightGray;
                                // Each variable takes its new value from the text being edited, so
                                // an uncommitted edit is still written.
                                vList[groupVarIndexes[i]].StringValue = srcObject[ColumnVarValue.Index, groupVarIndexes[i]].EditedFormattedValue.ToString();
                            }
                        }
                        else
                        {
                            MessageBox.Show("В группе нет данных для записи");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("В группе данных имеются пустые ячейки");
                        return;
                    }

                    // Invalidate followed by Update repaints the grid right away, so the gray
                    // marking shows before the device write blocks.
                    srcObject.Invalidate();
                    srcObject.Update();

                    ModBusError rErr = new ModBusError();

                    {
                        ushort[] reg = new ushort[125];
                        byte[] bA = new byte[250];

                        // Item1 is the first holding address of the group and Item2 is its
                        // register count; a count of 0 skips the write and leaves cells gray.
                        var hRange = group.GetHRegistersInfo();

                        if (hRange.Item2 > 0)
                        {
                            foreach (var mv in group.Variables)
                            {
                                // Each variable writes its bytes into the shared buffer at twice
                                // its distance from the first register. Example: with the range
                                // starting at 100, a variable at address 102 writes from byte 4.
                                mv.WriteValueToPDUData(bA, 2 * (mv.MemAddress - hRange.Item1));
                            }

                            for (int i = 0; i < hRange.Item2; i++)
                            {
                                // Byte pairs are combined high byte first, so bytes 0x12 and 0x34
                                // become register value 0x1234.
                                reg[i] = (ushort)((bA[2 * i] << 8) | bA[(2 * i) + 1]);
                            }

                            if (this.mdev.WriteRegVariables(0, hRange.Item1, hRange.Item2, reg, ref rErr))
                            {
                                for (int i = 0; i < groupVarIndexes.Count; i++)
                                {
                                    srcObject[ColumnVarValue.Index, groupVarIndexes[i]].Style.BackColor = Color.LimeGreen;
                                }
                            }
                            else
                            {
                                // A failed write is recorded on the group as InvalidSlave whatever
                                // the actual cause.
                                group.LastError= ModBusError.InvalidSlave;

                                for (int i = 0; i < groupVarIndexes.Count; i++)
                                {
                                    srcObject[ColumnVarValue.Index, groupVarIndexes[i]].Style.BackColor = Color.Magenta;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the group write for the grid that opened the context menu, using the row of its
        /// first selected cell. It relies on the sender being a menu item owned by a
        /// ContextMenuStrip.
        /// </summary>
        private void WriteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem ts = sender as ToolStripMenuItem;

            ContextMenuStrip cs = ts.Owner as ContextMenuStrip;

            DataGridView dgv = cs.SourceControl as DataGridView;

            if (this.mdev != null && dgv != null)
            {
                if(dgv.SelectedCells.Count > 0)
                {
                    int index = dgv.SelectedCells[0].RowIndex;
                    WriteGroup(dgv, index);
                }
            }
        }


        //-----------------

        private void button14_Click(object sender, EventArgs e)
        {
            // "Шаг 2 (ГФГА).\r\nРасчёт общего сеансового ключа Ks = Q ^ Km ^ KdS ^ KdD"


            int mI = 0;
            // Parses four hex text boxes into byte arrays, then shows the key pair returned by
            // MakeSessionKey. Two random values fill 8-byte arrays and two keys fill 16-byte
            // arrays. Each parse loop scans for two adjacent hex digits, stores their byte and
            // skips both. Any other character moves on by one, so spaces, dashes and colons act as
            // separators.
            int sI = 0;
            string mText = this.textBoxRNDd.Text;
            string sText = this.textBoxRNDs.Text;
            byte[] bRNDm = new byte[8];
            byte[] bRNDs = new byte[8];

            byte bCh;

            int mPos = 0;
            // The loop needs a following character, so a lone final digit is ignored. Example:
            // "A1-B" gives the byte 0xA1, and the trailing "B" is dropped. Array slots left
            // unfilled keep their default value.
            while (mPos < (mText.Length - 1) && mI < bRNDm.Length)
            {
                if ((mText[mPos] >= '0' && mText[mPos] <= '9') || (mText[mPos] >= 'A' && mText[mPos] <= 'F') || (mText[mPos] >= 'a' && mText[mPos] <= 'f'))
                {
                    if ((mText[mPos + 1] >= '0' && mText[mPos + 1] <= '9') || (mText[mPos + 1] >= 'A' && mText[mPos + 1] <= 'F') || (mText[mPos + 1] >= 'a' && mText[mPos + 1] <= 'f'))
                    {
                        if (Byte.TryParse(mText.Substring(mPos, 2), System.Globalization.NumberStyles.HexNumber, null, out bCh) == true)
                        {
                            bRNDm[mI] = bCh;
                            mI++;
                            mPos += 2;
                            continue;
                        }
                    }
                }
                mPos++;
            }

            int sPos = 0;
            // The same parsing as above, applied to the second random-value box.
            while (sPos < (sText.Length - 1) && sI < bRNDs.Length)
            {
                if ((sText[sPos] >= '0' && sText[sPos] <= '9') || (sText[sPos] >= 'A' && sText[sPos] <= 'F') || (sText[sPos] >= 'a' && sText[sPos] <= 'f'))
                {
                    if ((sText[sPos + 1] >= '0' && sText[sPos + 1] <= '9') || (sText[sPos + 1] >= 'A' && sText[sPos + 1] <= 'F') || (sText[sPos + 1] >= 'a' && sText[sPos + 1] <= 'f'))
                    {
                        if (Byte.TryParse(sText.Substring(sPos, 2), System.Globalization.NumberStyles.HexNumber, null, out bCh) == true)
                        {
                            bRNDs[sI] = bCh;
                            sI++;
                            sPos += 2;
                            continue;
                        }
                    }
                }
                sPos++;
            }


            int mik = 0;
            int sik = 0;
            string mikSText = this.textBoxKm.Text;
            string sikSText = this.textBoxKd.Text;
            byte[] mik8 = new byte[16];
            byte[] sik8 = new byte[16];

            int mikPos = 0;
            // Key text fills at most 16 bytes; any hex pairs beyond that are ignored.
            while (mikPos < (mikSText.Length - 1) && mik < mik8.Length)
            {
                if ((mikSText[mikPos] >= '0' && mikSText[mikPos] <= '9') || (mikSText[mikPos] >= 'A' && mikSText[mikPos] <= 'F') || (mikSText[mikPos] >= 'a' && mikSText[mikPos] <= 'f'))
                {
                    if ((mikSText[mikPos + 1] >= '0' && mikSText[mikPos + 1] <= '9') || (mikSText[mikPos + 1] >= 'A' && mikSText[mikPos + 1] <= 'F') || (mikSText[mikPos + 1] >= 'a' && mikSText[mikPos + 1] <= 'f'))
                    {
                        if (Byte.TryParse(mikSText.Substring(mikPos, 2), System.Globalization.NumberStyles.HexNumber, null, out bCh) == true)
                        {
                            mik8[mik++] = bCh;
                            mikPos += 2;
                            continue;
                        }
                    }
                }
                mikPos++;
            }

            int sikPos = 0;
            while (sikPos < (sikSText.Length - 1) && sik < sik8.Length)
            {
                if ((sikSText[sikPos] >= '0' && sikSText[sikPos] <= '9') || (sikSText[sikPos] >= 'A' && sikSText[sikPos] <= 'F') || (sikSText[sikPos] >= 'a' && sikSText[sikPos] <= 'f'))
                {
                    if ((sikSText[sikPos + 1] >= '0' && sikSText[sikPos + 1] <= '9') || (sikSText[sikPos + 1] >= 'A' && sikSText[sikPos + 1] <= 'F') || (sikSText[sikPos + 1] >= 'a' && sikSText[sikPos + 1] <= 'f'))
                    {
                        if (Byte.TryParse(sikSText.Substring(sikPos, 2), System.Globalization.NumberStyles.HexNumber, null, out bCh) == true)
                        {
                            sik8[sik++] = bCh;
                            sikPos += 2;
                            continue;
                        }
                    }
                }
                sikPos++;
            }

            // The first random array passed comes from textBoxRNDs and the second from
            // textBoxRNDd, which is the reverse of the order the boxes were read in.
            var tR = Device_SPI_Grand_102_7_8_9_10.MakeSessionKey(bRNDs, bRNDm, mik8, sik8);

            // BitConverter.ToString shows each array as dash-separated hex pairs, and the two
            // parts of the pair are joined with " : ".
            this.labelKs.Text = BitConverter.ToString(tR.Key) + " : " + BitConverter.ToString(tR.Value);
        }
    }
}
