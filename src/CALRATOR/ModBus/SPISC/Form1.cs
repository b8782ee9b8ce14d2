/*
 * Declares the state behind a partial Windows Forms window. It holds designer-style control fields
 * for a tab control with several pages, data grids, pickers, dialogs, context menus, print
 * documents and background workers. It also holds non-visual state: a Modbus master device, an
 * Excel exporter, a modem instance, a parser, archive record lists and print-page handlers.
 * Because the class is partial, every other part of Form1 reads and writes these fields directly.
 * Several flags are volatile so that worker threads and the UI thread see each other's writes. The
 * Dispose override tears down the component container before the base form.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using CALRATOR.ModBusAPI;
using CALRATOR.ModBusAPI.Forms;
using System.Xml.Schema;
using Microsoft.VisualBasic;

namespace CALRATOR.ModBus.SPISC
{
    public partial class Form1 : Form
    {
        // coulmns on screen
        const int Columns = 9;
        // name of column in group of variables
        const string C_ColumnNameWithNames = "NameWithNames";

        /// <summary>
        /// Holds the form's non-visual components. It starts null, so Dispose releases it only if
        /// some other part of the class has assigned it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// A TabControl shows one TabPage at a time, and its SelectedIndex or SelectedTab reports
        /// which page is active.
        /// </summary>
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private SplitContainer splitContainer1;
        private Button buttonClosePort;
        private Button buttonOpenPort;
        private GroupBox groupBoxState;
        private Label label5;
        private Label label7;
        private Label label6;
        /// <summary>
        /// NumericUpDown.Value is a decimal clamped between Minimum and Maximum, so integer counts
        /// read from these four controls need a cast. Setting a value outside that range throws
        /// instead of clipping.
        /// </summary>
        private NumericUpDown numericUpDownPBad;
        private NumericUpDown numericUpDownPLost;
        private NumericUpDown numericUpDownPNSended;
        private NumericUpDown numericUpDownPSended;
        private Label label8;
        /// <summary>
        /// Rows and cell values of a DataGridView must be changed on the UI thread. A background
        /// worker that fills it has to hand results back through ProgressChanged,
        /// RunWorkerCompleted or Invoke.
        /// </summary>
        private DataGridView dataGridViewWorkVariables;
        private CheckBox checkBoxAutoUpdate;
        private TextBox textBoxResultFile;
        private Label label10;
        /// <summary>
        /// Like the other NumericUpDown fields, its Value is a decimal. Setting it programmatically
        /// raises ValueChanged just as a user edit does.
        /// </summary>
        private NumericUpDown numericUpDownInterval;
        private NumericUpDown numericUpDownAllPasses;
        private Label label11;
        private NumericUpDown numericUpDownEstimatedPasses;
        private Label labelErrorsIOPercent;
        private Label label1;
        private PictureBox pictureBox2;
        private GroupBox groupBox4;
        private TextBox textBoxManufacturer;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label label4;
        private Label label3;
        private Label label2;
        private Button buttonSlaveReport;
        private CheckBox checkBoxIsSpecial;
        private CheckBox checkBoxIsAutonomous;
        private CheckBox checkBoxIsSerialModel;
        private CheckBox checkBoxIsModification;
        private CheckBox checkBoxIsPivot;
        private TextBox textBoxDeviceState;
        private TextBox textBoxDeviceName;
        private TextBox textBoxDeviceSerialNumber;
        private TextBox textBoxDeviceVersion;
        private TextBox textBoxDeviceType;
        private TextBox textBoxBytes;
        private CheckBox checkBoxWithBootLoader;
        private PictureBox pictureBox3;
        private CheckBox checkBoxDebugMode;
        private COMPortSettingsUserControl comPortSettingsUserControl;
        private SplitContainer splitContainer2;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private GroupBox groupBoxDataRec;
        private GroupBox groupBox3;
        private CheckBox checkBoxRecordOnOff;
        private NumericUpDown numericUpDownTimeout;
        private Label label9;
        private GroupBox groupBox1;
        private RadioButton radioButtonH;
        private NumericUpDown numericUpDownHour;
        /// <summary>
        /// DateTimePicker.Value carries a time of day as well as the date, so code that wants a
        /// whole day must take Value.Date.
        /// </summary>
        private DateTimePicker dateTimePicker1;
        private RadioButton radioButtonD;
        private Label label15;
        private Button buttonGetRecord;
        private GroupBox groupBox2;
        private DataGridView dataGridViewArcData;
        private Button buttonReadArc;
        private Label label16;
        private CheckBox checkBoxUseGroups;
        private Button button3;
        private Label label18;
        private ComboBox comboBoxDevice;
        private GroupBox groupBox5;
        private RadioButton radioButtonReadRec;
        private RadioButton radioButtonReadAll;
        private NumericUpDown numericUpDownNumberOfRecords;
        private Label label17;
        /// <summary>
        /// A ContextMenuStrip opens only on the controls whose ContextMenuStrip property points at
        /// it. The items declared below act through their own Click handlers.
        /// </summary>
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolStripCopy;
        private ToolStripMenuItem toolStripMenuItem1;
        private GroupBox groupBox6;
        private NumericUpDown numericUpDownJournalRecords;
        private Label label19;
        private Button buttonReadJournal;
        private Label label20;
        private DateTimePicker dateTimePickerJournal;
        private GroupBox groupBox7;
        private DataGridView dataGridViewJournal;
        private SplitContainer splitContainer3;
        private SplitContainer splitContainer4;
        private ToolStripMenuItem сохранитьВФавToolStripMenuItem;
        /// <summary>
        /// SaveFileDialog.ShowDialog returns DialogResult.OK only when a file name was confirmed.
        /// FileName should be used only after that check.
        /// </summary>
        private SaveFileDialog saveFileDialog1;
        private RadioButton radioButtonJournalErrors;
        private RadioButton radioButtonJournalMessages;
        private Label label22;
        private NumericUpDown numericUpDownAddress;
        private GroupBox groupBox8;
        private Button buttonCall;
        private DataGridViewTextBoxColumn ColumnJournalDateTime;
        private DataGridViewTextBoxColumn ColumnJournalRecordRAW;
        private DataGridViewTextBoxColumn ColumnJournalIndicationMsg;
        private DataGridViewTextBoxColumn ColumnJournalCodeMsg;
        private DataGridViewTextBoxColumn ColumnJournalParameter;
        /// <summary>
        /// Despite its name this field is a RichTextBox, not a ListBox, so entries are appended as
        /// text rather than added as list items.
        /// </summary>
        private RichTextBox listBoxErrors;
        private Button button2;
        private Button button1;
        private Button buttonFirmwareWriter;
        private GroupBox groupBox9;
        private Button button4;
        private TabPage tabPage5;
        private SplitContainer splitContainer5;
        private NumericUpDown numericUpDown1;
        private Label label21;
        private Button button5;
        private Label label23;
        private DateTimePicker dateTimePicker2;
        /// <summary>
        /// A BackgroundWorker runs DoWork on a thread-pool thread. When started from the UI thread,
        /// it raises ProgressChanged and RunWorkerCompleted back on that thread, so controls should
        /// be touched only in those two handlers.
        /// </summary>
        private BackgroundWorker backgroundWorker1;
        private ProgressBar progressBar1;
        private CheckBox checkBox1;
        private NumericUpDown numericUpDown2;
        private Label label25;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem SelectIR_ToolStripMenuItem;
        private ToolStripMenuItem снятьВыборToolStripMenuItem;
        private ToolStripMenuItem очиститьЯчейкиToolStripMenuItem;
        private Label label27;
        private TabPage tabPage6;
        private SplitContainer splitContainer6;
        private NumericUpDown numericUpDown5;
        private Label label29;
        private Button button7;
        private DataGridView dataGridView2;
        private ToolStripMenuItem вставитьИзБуфераToolStripMenuItem;
        private RadioButton radioButtonArcMonth;
        private RadioButton radioButtonArcDay;
        private RadioButton radioButtonArcHour;
        private NumericUpDown numericUpDown3;
        private CheckBox checkBox2;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private NumericUpDown numericUpDown4;
        private Label label26;
        private CheckBox checkBox3;
        private CheckBox checkBox4;
        private DataGridViewTextBoxColumn ColumnVarName;
        private DataGridViewTextBoxColumn ColumnVarValue;
        /// <summary>
        /// Clicks in a DataGridViewButtonColumn arrive through the grid's CellContentClick or
        /// CellClick events, not through a Button.Click handler.
        /// </summary>
        private DataGridViewButtonColumn ColumnActionButtons;
        /// <summary>
        /// A DataGridViewCheckBoxColumn does not commit a toggled value until the cell leaves edit
        /// mode. Reading the cell right after a click can still show the old value unless the edit
        /// is committed.
        /// </summary>
        private DataGridViewCheckBoxColumn ColumnAutoRead;
        private Button button6;
        private TabPage tabPage7;
        private GroupBox groupBox10;
        private NumericUpDown numericUpDown7;
        private NumericUpDown numericUpDown6;
        private Label label30;
        private Label label28;
        private SplitContainer splitContainer7;
        private Button button8;
        private DataGridView dataGridView1;
        private DataGridView dataGridView4;
        private ProgressBar progressBar2;
        private NumericUpDown numericUpDown8;
        private Label label31;
        private GroupBox groupBox11;
        private Label label35;
        private Label label39;
        private Label label37;
        private Label label33;
        private Label label34;
        private Label label38;
        private Label label36;
        private Label label32;
        private Button button9;
        private Label label41;
        private Label label40;
        private Button button10;
        private Button button11;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem сохранитьЗначенияВФайлToolStripMenuItem;
        private ToolStripMenuItem загрузитьЗначенияИзФайлаToolStripMenuItem;
        /// <summary>
        /// OpenFileDialog.ShowDialog returns DialogResult.OK only when an existing file was chosen,
        /// which is the point at which FileName can be read.
        /// </summary>
        private OpenFileDialog openFileDialog1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem записатьВсеHRToolStripMenuItem;
        private GroupBox groupBox12;
        private DateTimePicker dateTimePicker3;
        private Button button12;
        private Button button13;
        private ToolStripMenuItem записатьОтмеченныеHRToolStripMenuItem;
        private ToolStripMenuItem selectGrpMenuItem;
        private ToolStripMenuItem unselectGrpMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem сохранитьКартуРегистровToolStripMenuItem;
        private ToolStripMenuItem загрузитьКартуРегистровToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem вставкаЗначенийToolStripMenuItem;
        private TabPage tabPage8;
        private GroupBox groupBox13;
        private ComboBox comboBoxReport;
        private DateTimePicker dateTimePickerReport;
        private Button buttonMakeReport;
        private GroupBox groupBox14;
        private Label labelRep_FWVer;
        private Label label46;
        private Label labelRep_Serial;
        private Label label44;
        private Label labelRep_Device;
        private Label label42;
        private SplitContainer splitContainer8;
        private DataGridView dataGridViewReport;
        private SplitContainer splitContainer9;
        private GroupBox groupBox15;
        private Button buttonPrint;
        private ComboBox comboBoxPrinter;
        /// <summary>
        /// This is a second BackgroundWorker, separate from backgroundWorker1. The two can run at
        /// the same time, so each keeps its own busy state in IsBusy.
        /// </summary>
        private BackgroundWorker backgroundWorkerPrint;
        private Label label24;
        private Label label48;
        private Label label62;
        private Label label58;
        private Label label61;
        private Label label54;
        private Label label57;
        private Label labelRep_Vsum_n;
        private Label label52;
        private Label labelRep_Vvost_n;
        private Label labelRep_Vsum_r;
        private Label labelRep_Vn;
        private Label labelRep_Vvost_r;
        private Label labelRep_MFWVer;
        private Label labelRep_Vr;
        private Label label49;
        private Label label50;
        private Label label47;
        private Label labelRep_Nach;
        private Label labelRep_NSTime;
        /// <summary>
        /// PrintDocument.Print raises PrintPage once per page. A handler sets HasMorePages to true
        /// to be called again for the next page, and leaving it false ends the job.
        /// </summary>
        private PrintDocument printDocument1;
        private ProgressBar progressBar3;
        private DataGridViewTextBoxColumn ColumnReport_H;
        private DataGridViewTextBoxColumn ColumnReport_Vr;
        private DataGridViewTextBoxColumn ColumnReport_Vr_vost;
        private DataGridViewTextBoxColumn ColumnReport_Vr_sum;
        private DataGridViewTextBoxColumn ColumnReport_Vn;
        private DataGridViewTextBoxColumn ColumnReport_Vn_vost;
        private DataGridViewTextBoxColumn ColumnReport_Vn_sum;
        private DataGridViewTextBoxColumn ColumnReport_T;
        private DataGridViewTextBoxColumn ColumnReport_P;
        private DataGridViewTextBoxColumn ColumnReport_CodeNS;
        private DataGridViewTextBoxColumn ColumnReport_TimeNS;
        private GroupBox groupBox16;
        private ComboBox comboBoxSPiPRn;
        private Button buttonPrintReportSPi;
        private Button buttonMakeReportSPi;
        private DataGridViewTextBoxColumn ColumnDate;
        private DataGridViewTextBoxColumn ColumnVnormal;
        private DataGridViewTextBoxColumn ColumnVwork;
        private DataGridViewTextBoxColumn ColumnTavr;
        private DataGridViewTextBoxColumn ColumnPavr;
        private DataGridViewTextBoxColumn ColumnBadStateFlags;
        private DataGridViewTextBoxColumn ColumnBadStateDuration;
        private DataGridViewTextBoxColumn ColumnBeginHour;
        private DataGridViewTextBoxColumn ColumnRecordDuration;
        private DataGridViewTextBoxColumn ColumnMeasCount;
        private Button buttonGFGAReportSaveToFile;
        private SaveFileDialog saveFileDialog2;
        private NumericUpDown numericUpDown9;
        private Label label43;
        private NumericUpDown numericUpDownArcNumber;
        private Label label45;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn Column10;
        private DataGridViewTextBoxColumn Column11;
        private NumericUpDown numericUpDown10;
        private Label label51;
        private ToolStripMenuItem выбратьВсеОперРегистрыToolStripMenuItem;
        private ToolStripMenuItem WriteGroupToolStripMenuItem;
        /// <summary>
        /// A TabPage's child controls are created with the form, whether or not the page is ever
        /// shown.
        /// </summary>
        private TabPage tabPageSPiChangeBalance;
        private GroupBox groupBox17;
        private CheckBox checkBoxReplaceBAL;
        private CheckBox checkBoxChangeTarif;
        private CheckBox checkBoxRecalculateBAL;
        private CheckBox checkBoxUseCreditTarif;
        private CheckBox checkBoxUseOverCreditTarif;
        private Label label55;
        private Label label53;
        private NumericUpDown numericUpDown11;
        private ComboBox comboBox1;
        private GroupBox groupBox18;
        private Label label59;
        private Label label56;
        private TextBox textBoxRNDd;
        private TextBox textBoxRNDs;
        private Label label64;
        private Label label63;
        private Label label60;
        private Label labelKs;
        private Button button14;
        private TextBox textBoxKm;
        private TextBox textBoxKd;
        /// <summary>
        /// This BackgroundWorker shares the same threading rules as the other workers. Whether its
        /// work should continue is signalled through the volatile mv_BALSessionDoWork flag rather
        /// than through UI controls.
        /// </summary>
        private BackgroundWorker backgroundWorkerSPiGr_SecureSession;
        private Button button15;
        private Button button16;
        private RichTextBox richTextBox1;
        private Label label65;
        private TextBox textBoxTrNumber;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private RadioButton radioButton3;
        private NumericUpDown numericUpDown12;
        private TabPage tabPage9;
        private GroupBox groupBox19;
        private Button buttonWriteHoliHappyDays;
        private Button buttonReadHoliHappyDays;
        private DataGridView dataGridView3;
        private Label label68;
        private Label label67;
        private Label label66;
        private NumericUpDown numericUpDownHHDays;
        /// <summary>
        /// Both pickers expose DateTime values. Comparing or subtracting them yields a TimeSpan
        /// that includes any time-of-day difference unless Date is taken first.
        /// </summary>
        private DateTimePicker dateTimePicker5;
        private DateTimePicker dateTimePicker4;
        private DataGridViewTextBoxColumn Column12;
        private DataGridViewTextBoxColumn Column13;

        /// <summary>
        /// The master device the form talks through. As an unassigned reference field it starts
        /// null, so every use before it is created needs a null check.
        /// </summary>
        private ModBusMasterDevice mdev;

        // Handler for connection state changes
        private ConnectionStateChanged ConnectionStateChangedDelegate;
        // Exporter to Excel
        private DataExporterExcel dataExport;

        /// <summary>
        /// Volatile keeps reads and writes of this flag from being cached or reordered across
        /// threads, so a worker loop sees the UI thread's change promptly. A check followed by a
        /// set is still two separate operations, not one atomic step.
        /// </summary>
        private volatile bool mv_autoReadIsOn;

        // Log records stroed in Flash
        private volatile bool recordIsOn;
        // list of cycle records
        private List<ArcSPi_SingleRecord> DaysRecordsList;
        // cycle of days hours
        private List<ArcSPi_SingleRecord> HoursRecordsList;

        // Modem instance
        GALDELIX.UniATModem m_ATModem = null;

        // events for Async operations with modem
        private DoWorkEventHandler m_workerEventHandler_DoWork;
        /// <summary>
        /// Keeping the handler in a field lets the same delegate instance be removed later with -=.
        /// A freshly created delegate over a lambda would not match the subscribed one, and the
        /// unsubscribe would have no effect.
        /// </summary>
        private ProgressChangedEventHandler m_workerEventHandler_ProgressChanged;
        /// <summary>
        /// This is the completion handler, kept for the same reason as the DoWork and
        /// ProgressChanged handlers. It runs on the thread that started the worker, once per
        /// RunWorkerAsync call, even when DoWork threw; in that case the exception arrives in
        /// e.Error.
        /// </summary>
        private RunWorkerCompletedEventHandler m_workerEventHandler_RunWorkerCompleted;

        // ArcNumber for record
        private volatile ushort mv_ArcNumber = 0;
        // er. data coder
        private ModbusCmdx11_Parser m_mb11Parser = null;

        // for GFGA reeport
        private PrintPageEventHandler m_GFGA_PrintPageEventHandler = null;
        // for SPi ReportEx
        private PrintPageEventHandler m_SPiEx_PrintPageEventHandler = null;

        /// <summary>
        /// This initializer only restates the default value of false. Being volatile, a write from
        /// one thread is seen by a worker polling it on another.
        /// </summary>
        private volatile bool mv_BALSessionDoWork = false;

        // Free all resources
        protected override void Dispose(bool disposing)
        {
            // When disposing is false the call comes from the finalizer, where other managed
            // objects may already be finalized. Those objects are therefore released only on the
            // true path.
            if (disposing && (components != null))
            {
                // Container.Dispose disposes every component that was added to it, so components
                // never placed in the container are not released here.
                components.Dispose();
            }
            // The base call releases the window handle and the child controls. It runs on both the
            // disposing and finalizer paths, and also when components was null.
            base.Dispose(disposing);
        }

    }
}
