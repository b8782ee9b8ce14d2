/*
 * Writes the writable holding-register variables of slave 0 of a ModBus master device on a
 * background worker and logs each step in the rich text box. Loading the form starts the worker.
 * DoWork filters the variables, tries each write up to three times and sends two tuple reports per
 * variable plus start and end strings. ProgressChanged runs on the UI thread: it turns those
 * reports into log text and collects the failed addresses. RunWorkerCompleted then either shows
 * the errors or pauses, and closes the form; the cancel button only requests a stop.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

using CALRATOR.ModBusAPI;

#endregion

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Process the transferring data into the device
    /// </summary>
    public partial class FormWriteVariables : Form
    {
        #region Provides internal data

        /// <summary>
        /// Set by the device constructor and used from the worker thread; every call here addresses
        /// slave number 0.
        /// </summary>
        private ModBusMasterDevice mdev;

        /// <summary>
        /// Registers addresses for variables selection
        /// </summary>
        private List<ushort> m_AddressesList;

        /// <summary>
        /// Address of the first register that failed to be written
        /// </summary>
        private volatile int mv_FailWriteAddress = -1;

        /// <summary>
        /// Appended only on the UI thread in ProgressChanged and read in RunWorkerCompleted, e.g.
        /// failures at 0x10 and 0x1A give "0x10 0x1A ".
        /// </summary>
        private string m_WriteErrorAddresses = String.Empty;

        #endregion

        /// <summary>
        /// The device constructor chains to this one so the controls exist before its fields are
        /// set.
        /// </summary>
        public FormWriteVariables()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// A null addressesList means every writable holding variable is written; otherwise only
        /// those whose MemAddress is in the list.
        /// </summary>
        public FormWriteVariables(ModBusMasterDevice mdevref, List<ushort> addressesList) : this()
        {            
            mdev = mdevref;

            m_AddressesList = addressesList;
        }

        /// <summary>
        /// Gets the address of the first register that failed to be written
        /// </summary>
        public int FailWriteAddress
        {
            // Stays -1 until a write fails after all its attempts; the worker sets it and the
            // caller can read it once the form has closed.
            get { return mv_FailWriteAddress; }
        }

        /// <summary>
        /// Starts writing when the form is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormWriteVariables_Load(object sender, EventArgs e)
        {
            // Writing begins as soon as the form loads, with no user action.
            backgroundWorker1.RunWorkerAsync(mdev);
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {///Proceed cycile write variables into the connected device

            Thread.Sleep(500);

            // The loop index i is passed to WriteVariableValue as the variable index, so positions
            // in this list must match the device's own variable numbering.
            IList<ModBusVariable> list = mdev.GetSlaveDeviceReferenceByNum(0).GetVariablesIList();            

            ModBusError merr = ModBusError.NoError;

            bool b_ok = true;

            backgroundWorker1.ReportProgress(0, "Запись данных начата");

            // The loop stops after the first variable that still fails after three attempts, at
            // the end of the list, or on a cancel request, which is checked only between
            // variables.
            for (int i = 0; b_ok && (i < list.Count) && (!backgroundWorker1.CancellationPending); ++i)
            {
                if ((list[i].Segment == ModBusMemSegment.Holding) && !list[i].ReadOnly)
                {
                    if (m_AddressesList == null || m_AddressesList.Contains(list[i].MemAddress))
                    {
                        // The first report gives the address and the value about to be written;
                        // ProgressChanged tells the message kinds apart by their type.
                        backgroundWorker1.ReportProgress(0, new Tuple<UInt16, string>(list[i].MemAddress, list[i].StringValue));

                        // merr keeps the error of the latest attempt, and that error is the one
                        // reported.
                        b_ok = mdev.WriteVariableValue(0, i, ref merr);

                        if (!b_ok)
                        {// повторить удаленную запись
                            Thread.Sleep(200);
                            b_ok = mdev.WriteVariableValue(0, i, ref merr);
                            
                            if (!b_ok)
                            {// повторить удаленную запись
                                Thread.Sleep(200);
                                b_ok = mdev.WriteVariableValue(0, i, ref merr);
                            }
                        }

                        // Because the loop ends after a failure, this records the address of the
                        // one variable that finally failed.
                        if ((!b_ok) && (mv_FailWriteAddress < 0))
                        {
                            mv_FailWriteAddress = list[i].MemAddress;
                        }

                        backgroundWorker1.ReportProgress(0, new Tuple<UInt16, bool, string>(list[i].MemAddress, b_ok, merr.ToString()));
                    }                    
                }

                // The 100 ms pause follows every variable, skipped ones included.
                Thread.Sleep(100);
            }

            backgroundWorker1.ReportProgress(0, "Запись данных завершена");

        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Each report matches exactly one of these three casts; the other two give null.
            Tuple<UInt16, string> tWR = e.UserState as Tuple<UInt16, string>;
            Tuple<UInt16, bool, string> tWRE = e.UserState as Tuple<UInt16, bool, string>;
            string sWR = e.UserState as string;

            if (!String.IsNullOrEmpty(sWR))
            {
                richTextBox1.AppendText(sWR);
                richTextBox1.ScrollToCaret();
            }

            if (tWR != null)
            {
                // The address is printed as four hex digits, so 0x1A shows as 001A; the line is
                // left open so the result from the second tuple ends up on the same line.
                richTextBox1.AppendText(String.Format("\r\nЗапись в регистр(ы) {0:X4} значения {1}: ", tWR.Item1, tWR.Item2));
                richTextBox1.ScrollToCaret();
            }

            if (tWRE != null)
            {
                if (!tWRE.Item2)
                {
                    m_WriteErrorAddresses += String.Format("0x{0:X} ", tWRE.Item1);
                }

                richTextBox1.AppendText(String.Format("{0}", tWRE.Item2 ? "OK" : "СБОЙ"));
                richTextBox1.ScrollToCaret();
            }
            
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            // An exception thrown in DoWork arrives here and is added to the error text.
            if (e.Error != null)
            {
                m_WriteErrorAddresses += e.Error.Message;
            }

            // Any failure shows a message box; with none, the UI thread blocks for 2 s, leaving
            // the log on screen before the form closes.
            if (m_WriteErrorAddresses.Length > 0)
            {
                MessageBox.Show(m_WriteErrorAddresses, "Ошибка записи данных в регистры устройства", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                Thread.Sleep(2000);
            }

            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Cancelling only raises a request: the worker finishes the current variable, and
            // RunWorkerCompleted then closes the form.
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();

                button1.Enabled = false;

                this.Text = "Запись переменных - ожидание останова";
            }
            else
            {
                Close();
            }
        }
    }
}
