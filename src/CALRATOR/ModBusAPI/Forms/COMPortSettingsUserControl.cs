/*
 * Shows serial port settings in four boxes and converts between them and SerialPortIOSettings. The
 * baud rate, parity and stop bits boxes hold only text. The value behind each item sits at the
 * same index in m_BaudRates, C_Parities or m_StopBits. LoadSerialPortIOSettings selects an item by
 * looking its value up in those lists, and GetSerialPortIOSettings reads the value back by
 * SelectedIndex. The port list is read again each time it drops down.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;

#endregion

namespace CALRATOR.ModBusAPI.Forms
{
    /// <summary>
    /// Serial port settings of the RTU master: port name, baud rate, parity and stop bits (8 data
    /// bits). The port list comes from SerialPort.GetPortNames(); a name that is not listed, such
    /// as /dev/ttyUSB0, can be typed.
    /// </summary>
    public class COMPortSettingsUserControl : UserControl, ISerialPortSettings
    {
        #region Provides internal data

        /// <summary>
        /// Baud rates offered; a loaded rate that is not here is added to the list.
        /// </summary>
        private static readonly int[] C_BaudRates = new int[] { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };

        /// <summary>
        /// C_Parities and C_ParityNames are parallel: the name at index i is the item for the
        /// parity at i, and unlike the baud rates and stop bits this list is never extended.
        /// </summary>
        private static readonly Parity[] C_Parities = new Parity[] { Parity.None, Parity.Even, Parity.Odd, Parity.Mark, Parity.Space };
        private static readonly string[] C_ParityNames = new string[] { "Нет", "Чёт", "Нечёт", "Маркер (1)", "Пробел (0)" };

        /// <summary>
        /// Values behind the items of comboBoxBaudRate and comboBoxStopBits, in item order.
        /// </summary>
        private List<int> m_BaudRates = new List<int>(C_BaudRates);
        private List<StopBits> m_StopBits = new List<StopBits>(new StopBits[] { StopBits.One, StopBits.OnePointFive, StopBits.Two });

        private IContainer components = null;
        private Label labelPortName;
        private ComboBox comboBoxPortName;
        private Label labelBaudRate;
        private ComboBox comboBoxBaudRate;
        private Label labelParity;
        private ComboBox comboBoxParity;
        private Label labelStopBits;
        private ComboBox comboBoxStopBits;

        #endregion

        public COMPortSettingsUserControl()
        {
            InitializeComponent();
            FillPortNames();
            // Items are added in list order, so item i shows m_BaudRates[i]; the stop bits below
            // follow the same rule.
            foreach (int baudRate in m_BaudRates)
                comboBoxBaudRate.Items.Add(baudRate.ToString());
            comboBoxParity.Items.AddRange(C_ParityNames);
            foreach (StopBits stopBits in m_StopBits)
                comboBoxStopBits.Items.Add(StopBitsText(stopBits));
            // 9600 8N1 until settings are loaded.
            comboBoxBaudRate.SelectedIndex = m_BaudRates.IndexOf(9600);
            comboBoxParity.SelectedIndex = 0;
            comboBoxStopBits.SelectedIndex = 0;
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
        /// The port box is DropDown, so a name can be typed. The other three are DropDownList, so
        /// only their own items can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelPortName = new System.Windows.Forms.Label();
            this.comboBoxPortName = new System.Windows.Forms.ComboBox();
            this.labelBaudRate = new System.Windows.Forms.Label();
            this.comboBoxBaudRate = new System.Windows.Forms.ComboBox();
            this.labelParity = new System.Windows.Forms.Label();
            this.comboBoxParity = new System.Windows.Forms.ComboBox();
            this.labelStopBits = new System.Windows.Forms.Label();
            this.comboBoxStopBits = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // labelPortName
            // 
            this.labelPortName.AutoSize = true;
            this.labelPortName.Location = new System.Drawing.Point(3, 6);
            this.labelPortName.Name = "labelPortName";
            this.labelPortName.Text = "Порт";
            // 
            // comboBoxPortName
            // 
            this.comboBoxPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBoxPortName.Location = new System.Drawing.Point(100, 3);
            this.comboBoxPortName.Name = "comboBoxPortName";
            this.comboBoxPortName.Size = new System.Drawing.Size(130, 21);
            this.comboBoxPortName.TabIndex = 0;
            this.comboBoxPortName.DropDown += new System.EventHandler(this.comboBoxPortName_DropDown);
            // 
            // labelBaudRate
            // 
            this.labelBaudRate.AutoSize = true;
            this.labelBaudRate.Location = new System.Drawing.Point(3, 33);
            this.labelBaudRate.Name = "labelBaudRate";
            this.labelBaudRate.Text = "Скорость, бит/с";
            // 
            // comboBoxBaudRate
            // 
            this.comboBoxBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBaudRate.Location = new System.Drawing.Point(100, 30);
            this.comboBoxBaudRate.Name = "comboBoxBaudRate";
            this.comboBoxBaudRate.Size = new System.Drawing.Size(130, 21);
            this.comboBoxBaudRate.TabIndex = 1;
            // 
            // labelParity
            // 
            this.labelParity.AutoSize = true;
            this.labelParity.Location = new System.Drawing.Point(3, 60);
            this.labelParity.Name = "labelParity";
            this.labelParity.Text = "Чётность";
            // 
            // comboBoxParity
            // 
            this.comboBoxParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParity.Location = new System.Drawing.Point(100, 57);
            this.comboBoxParity.Name = "comboBoxParity";
            this.comboBoxParity.Size = new System.Drawing.Size(130, 21);
            this.comboBoxParity.TabIndex = 2;
            // 
            // labelStopBits
            // 
            this.labelStopBits.AutoSize = true;
            this.labelStopBits.Location = new System.Drawing.Point(3, 87);
            this.labelStopBits.Name = "labelStopBits";
            this.labelStopBits.Text = "Стоп-биты";
            // 
            // comboBoxStopBits
            // 
            this.comboBoxStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStopBits.Location = new System.Drawing.Point(100, 84);
            this.comboBoxStopBits.Name = "comboBoxStopBits";
            this.comboBoxStopBits.Size = new System.Drawing.Size(130, 21);
            this.comboBoxStopBits.TabIndex = 3;
            // 
            // COMPortSettingsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelPortName);
            this.Controls.Add(this.comboBoxPortName);
            this.Controls.Add(this.labelBaudRate);
            this.Controls.Add(this.comboBoxBaudRate);
            this.Controls.Add(this.labelParity);
            this.Controls.Add(this.comboBoxParity);
            this.Controls.Add(this.labelStopBits);
            this.Controls.Add(this.comboBoxStopBits);
            this.Name = "COMPortSettingsUserControl";
            this.Size = new System.Drawing.Size(235, 110);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Item text for a stop bits value, with a decimal comma for 1.5; any other value, such as
        /// StopBits.None, shows as 0.
        /// </summary>
        private static string StopBitsText(StopBits stopBits)
        {
            switch (stopBits)
            {
                case StopBits.One: return "1";
                case StopBits.OnePointFive: return "1,5";
                case StopBits.Two: return "2";
                default: return "0";
            }
        }

        /// <summary>
        /// Refills the port list and keeps the name in the box, listed or typed.
        /// </summary>
        private void FillPortNames()
        {
            // The text is saved before Items.Clear and put back after, so a typed or chosen name
            // survives the refill even if that port is gone.
            string portName = comboBoxPortName.Text;
            string[] portNames = SerialPort.GetPortNames();
            // Names sort as text, so COM10 lists before COM2.
            Array.Sort(portNames);
            comboBoxPortName.Items.Clear();
            comboBoxPortName.Items.AddRange(portNames);
            comboBoxPortName.Text = portName;
        }

        /// <summary>
        /// The list is read again on every drop-down, so a port plugged in later shows up.
        /// </summary>
        private void comboBoxPortName_DropDown(object sender, EventArgs e)
        {
            FillPortNames();
        }

        /// <summary>
        /// Shows the given settings. A baud rate or stop bits value that is not offered is added
        /// to its list, so the settings come back unchanged. flag (false from Form1.Startup.cs) is
        /// not used.
        /// </summary>
        public void LoadSerialPortIOSettings(SerialPortIOSettings settings, bool flag)
        {
            // The port box accepts any text, so a stored name that is not among the listed ports
            // is still shown.
            comboBoxPortName.Text = settings.SerialPortName;

            // The value and its item are appended together to keep the indexes aligned: loading
            // 14400 adds it at index 8 of both, and item 8 is selected.
            if (!m_BaudRates.Contains(settings.SerialPortBaudRate))
            {
                m_BaudRates.Add(settings.SerialPortBaudRate);
                comboBoxBaudRate.Items.Add(settings.SerialPortBaudRate.ToString());
            }
            comboBoxBaudRate.SelectedIndex = m_BaudRates.IndexOf(settings.SerialPortBaudRate);

            // Parity has a fixed list; a value not in C_Parities gives index -1, which leaves no
            // item selected.
            comboBoxParity.SelectedIndex = Array.IndexOf(C_Parities, settings.SerialPortParity);

            // Works as for baud rates: StopBits.None, for example, is appended with the text 0.
            if (!m_StopBits.Contains(settings.SerialPortStopBits))
            {
                m_StopBits.Add(settings.SerialPortStopBits);
                comboBoxStopBits.Items.Add(StopBitsText(settings.SerialPortStopBits));
            }
            comboBoxStopBits.SelectedIndex = m_StopBits.IndexOf(settings.SerialPortStopBits);
        }

        /// <summary>
        /// The settings as chosen; the port name is taken as typed, without spaces around it.
        /// </summary>
        public SerialPortIOSettings GetSerialPortIOSettings()
        {
            // Each value is picked from the list behind its box by the selected index; " COM3 "
            // comes back as COM3.
            return new SerialPortIOSettings(comboBoxPortName.Text.Trim(),
                m_BaudRates[comboBoxBaudRate.SelectedIndex],
                C_Parities[comboBoxParity.SelectedIndex],
                m_StopBits[comboBoxStopBits.SelectedIndex]);
        }
    }
}
