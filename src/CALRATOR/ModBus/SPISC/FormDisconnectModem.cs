#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using GALDELIX;

#endregion

namespace CALRATOR.ModBus.SPISC
{
    /// <summary>
    /// Hangs up the modem call when the form is loaded and closes by itself. The port is left
    /// open; the caller closes it afterwards.
    /// </summary>
    internal class FormDisconnectModem : Form
    {
        #region Provides internal data

        private UniATModem m_Modem;

        private IContainer components = null;
        private Label labelState;
        private BackgroundWorker backgroundWorker1;

        #endregion

        public FormDisconnectModem(UniATModem modem)
        {
            InitializeComponent();
            m_Modem = modem;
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelState = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // labelState
            // 
            this.labelState.Location = new System.Drawing.Point(12, 20);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(288, 20);
            this.labelState.Text = "Завершение сеанса связи через модем...";
            this.labelState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // FormDisconnectModem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(312, 60);
            this.Controls.Add(this.labelState);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDisconnectModem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Модем";
            this.Load += new System.EventHandler(this.FormDisconnectModem_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDisconnectModem_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion

        private void FormDisconnectModem_Load(object sender, EventArgs e)
        {
            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// The form stays until the hang-up has ended, so the caller does not close the port
        /// under it.
        /// </summary>
        private void FormDisconnectModem_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker1.IsBusy)
                e.Cancel = true;
        }

        /// <summary>
        /// V25_DisconnectCall waits for the guard time and the modem's answers (several seconds),
        /// so it runs on the worker thread.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = m_Modem.V25_DisconnectCall();
        }

        /// <summary>
        /// A hang-up that the modem did not confirm is reported before the form closes.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null || !(bool)e.Result)
            {
                MessageBox.Show(e.Error != null ? e.Error.Message : "Модем не подтвердил завершение сеанса связи", "Модем", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            Close();
        }
    }
}
