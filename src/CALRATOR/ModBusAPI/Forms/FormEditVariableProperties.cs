/*
 * Edits one register map variable or defines a new one. Each combo box index is a key into
 * parallel arrays: C_TypeNames goes with the switch in CreateVariable and the type array in
 * FindTypeAndBytesOrder, C_SegmentNames with C_Segments, and C_BytesOrderNames with C_BytesOrders.
 * Adding a kind therefore means changing all of them in the same order. The constructor selects
 * UInt16, Holding and ABCD, and LoadVariableProperties then overwrites the fields from the list. A
 * type change enables only the fields that kind takes, and OK builds a fresh variable that the
 * caller reads from UserVariableSettings.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace CALRATOR.ModBusAPI.Forms
{
    /// <summary>
    /// Definition of a variable of the register map: name, address, segment, type, byte order,
    /// read-only and hex view. Edits the variable at an index of the list or defines a new one
    /// (then the variable at the index, if any, gives the starting values). On accept the form
    /// closes with Yes and UserVariableSettings holds a new variable built from the fields; the
    /// list itself is not changed.
    /// </summary>
    public class FormEditVariableProperties : Form
    {
        #region Provides internal data

        /// <summary>
        /// Items of comboBoxType; CreateVariable builds the kind by the same index.
        /// </summary>
        private static readonly string[] C_TypeNames = new string[] {
            "Вещественное 32 бит (Float32)",
            "Целое без знака 32 бит (UInt32)",
            "Целое со знаком 32 бит (Int32)",
            "Целое без знака 64 бит (UInt64)",
            "Целое без знака 16 бит (UInt16)",
            "Старший байт регистра (Byte)",
            "Младший байт регистра (Byte)",
            "Строка, 10 регистров",
            "Дата и время, 7 регистров" };

        /// <summary>
        /// Item i of comboBoxSegment stands for C_Segments[i]; a segment other than these two finds
        /// no item.
        /// </summary>
        private static readonly ModBusMemSegment[] C_Segments = new ModBusMemSegment[] { ModBusMemSegment.Holding, ModBusMemSegment.Input };
        private static readonly string[] C_SegmentNames = new string[] { "Регистры хранения (Holding)", "Входные регистры (Input)" };

        /// <summary>
        /// Item i of comboBoxBytesOrder stands for C_BytesOrders[i].
        /// </summary>
        private static readonly ModBusBytesOrder[] C_BytesOrders = new ModBusBytesOrder[] { ModBusBytesOrder.BigEndian, ModBusBytesOrder.CD_AB, ModBusBytesOrder.DCBA };
        private static readonly string[] C_BytesOrderNames = new string[] { "ABCD, старшее слово первым", "CDAB, младшее слово первым", "DCBA, младший байт первым" };

        /// <summary>
        /// Type index of a new variable when the list gives none: UInt16.
        /// </summary>
        private const int C_DefaultTypeIndex = 4;

        /// <summary>
        /// The variable being edited (its IsBCD is kept); null for a new one.
        /// </summary>
        private ModBusVariable m_Original;

        /// <summary>
        /// Set only by buttonOK_Click, so it stays null when the form is cancelled.
        /// </summary>
        private ModBusVariable m_UserVariable;

        private IContainer components = null;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelAddress;
        private NumericUpDown numericUpDownAddress;
        private Label labelSegment;
        private ComboBox comboBoxSegment;
        private Label labelType;
        private ComboBox comboBoxType;
        private Label labelBytesOrder;
        private ComboBox comboBoxBytesOrder;
        private CheckBox checkBoxReadOnly;
        private CheckBox checkBoxHex;
        private Label labelError;
        private Button buttonOK;
        private Button buttonCancel;

        #endregion

        public FormEditVariableProperties()
        {
            InitializeComponent();
            comboBoxType.Items.AddRange(C_TypeNames);
            comboBoxSegment.Items.AddRange(C_SegmentNames);
            comboBoxBytesOrder.Items.AddRange(C_BytesOrderNames);
            // comboBoxType_SelectedIndexChanged is already hooked, so this selection runs it: for
            // UInt16 the byte order box is disabled, while read-only and hex stay enabled.
            comboBoxType.SelectedIndex = C_DefaultTypeIndex;
            comboBoxSegment.SelectedIndex = 0;
            comboBoxBytesOrder.SelectedIndex = 0;
        }

        public FormEditVariableProperties(IList<ModBusVariable> vars, int index, bool editMode)
            : this()
        {
            LoadVariableProperties(vars, index, editMode);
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
        /// Cancel carries DialogResult.Cancel and is the CancelButton. OK has no DialogResult of
        /// its own, so only buttonOK_Click decides when the form closes; as AcceptButton it also
        /// runs on Enter.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelAddress = new System.Windows.Forms.Label();
            this.numericUpDownAddress = new System.Windows.Forms.NumericUpDown();
            this.labelSegment = new System.Windows.Forms.Label();
            this.comboBoxSegment = new System.Windows.Forms.ComboBox();
            this.labelType = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.labelBytesOrder = new System.Windows.Forms.Label();
            this.comboBoxBytesOrder = new System.Windows.Forms.ComboBox();
            this.checkBoxReadOnly = new System.Windows.Forms.CheckBox();
            this.checkBoxHex = new System.Windows.Forms.CheckBox();
            this.labelError = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(12, 15);
            this.labelName.Name = "labelName";
            this.labelName.Text = "Имя";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(120, 12);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(220, 20);
            this.textBoxName.TabIndex = 0;
            // 
            // labelAddress
            // 
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(12, 42);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Text = "Адрес (hex)";
            // 
            // numericUpDownAddress
            // 
            this.numericUpDownAddress.Hexadecimal = true;
            this.numericUpDownAddress.Location = new System.Drawing.Point(120, 40);
            this.numericUpDownAddress.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numericUpDownAddress.Name = "numericUpDownAddress";
            this.numericUpDownAddress.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownAddress.TabIndex = 1;
            // 
            // labelSegment
            // 
            this.labelSegment.AutoSize = true;
            this.labelSegment.Location = new System.Drawing.Point(12, 69);
            this.labelSegment.Name = "labelSegment";
            this.labelSegment.Text = "Сегмент";
            // 
            // comboBoxSegment
            // 
            this.comboBoxSegment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSegment.Location = new System.Drawing.Point(120, 66);
            this.comboBoxSegment.Name = "comboBoxSegment";
            this.comboBoxSegment.Size = new System.Drawing.Size(220, 21);
            this.comboBoxSegment.TabIndex = 2;
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(12, 96);
            this.labelType.Name = "labelType";
            this.labelType.Text = "Тип";
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.Location = new System.Drawing.Point(120, 93);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(220, 21);
            this.comboBoxType.TabIndex = 3;
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            // 
            // labelBytesOrder
            // 
            this.labelBytesOrder.AutoSize = true;
            this.labelBytesOrder.Location = new System.Drawing.Point(12, 123);
            this.labelBytesOrder.Name = "labelBytesOrder";
            this.labelBytesOrder.Text = "Порядок байт";
            // 
            // comboBoxBytesOrder
            // 
            this.comboBoxBytesOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBytesOrder.Location = new System.Drawing.Point(120, 120);
            this.comboBoxBytesOrder.Name = "comboBoxBytesOrder";
            this.comboBoxBytesOrder.Size = new System.Drawing.Size(220, 21);
            this.comboBoxBytesOrder.TabIndex = 4;
            // 
            // checkBoxReadOnly
            // 
            this.checkBoxReadOnly.AutoSize = true;
            this.checkBoxReadOnly.Location = new System.Drawing.Point(120, 147);
            this.checkBoxReadOnly.Name = "checkBoxReadOnly";
            this.checkBoxReadOnly.TabIndex = 5;
            this.checkBoxReadOnly.Text = "Только чтение";
            this.checkBoxReadOnly.UseVisualStyleBackColor = true;
            // 
            // checkBoxHex
            // 
            this.checkBoxHex.AutoSize = true;
            this.checkBoxHex.Location = new System.Drawing.Point(120, 170);
            this.checkBoxHex.Name = "checkBoxHex";
            this.checkBoxHex.TabIndex = 6;
            this.checkBoxHex.Text = "Показывать в hex";
            this.checkBoxHex.UseVisualStyleBackColor = true;
            // 
            // labelError
            // 
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(12, 195);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(328, 18);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(184, 218);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(265, 218);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormEditVariableProperties
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(352, 253);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.numericUpDownAddress);
            this.Controls.Add(this.labelSegment);
            this.Controls.Add(this.comboBoxSegment);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.labelBytesOrder);
            this.Controls.Add(this.comboBoxBytesOrder);
            this.Controls.Add(this.checkBoxReadOnly);
            this.Controls.Add(this.checkBoxHex);
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditVariableProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Новая переменная";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// The variable built on accept; null until then.
        /// </summary>
        public ModBusVariable UserVariableSettings
        {
            get { return m_UserVariable; }
        }

        /// <summary>
        /// Fills the fields from vars[index]. editMode true edits that variable; false defines a
        /// new one that starts from its settings with an empty name (defaults if there is no
        /// variable at index).
        /// </summary>
        public void LoadVariableProperties(IList<ModBusVariable> vars, int index, bool editMode)
        {
            // A null list or an index out of range counts as no variable: only the title changes
            // and the defaults stay. In edit mode m_Original then is null, so no IsBCD is copied.
            ModBusVariable v = (vars != null && index >= 0 && index < vars.Count) ? vars[index] : null;
            m_Original = editMode ? v : null;
            this.Text = editMode ? "Свойства переменной" : "Новая переменная";
            if (v == null)
                return;

            // A new variable starts with an empty name, so OK refuses it until one is typed.
            textBoxName.Text = editMode ? v.Name : String.Empty;
            numericUpDownAddress.Value = v.MemAddress;
            comboBoxSegment.SelectedIndex = Array.IndexOf(C_Segments, v.Segment);
            int typeIndex;
            ModBusBytesOrder bytesOrder;
            // The type goes in before the check boxes. Selecting it runs
            // comboBoxType_SelectedIndexChanged, which unchecks fields the kind does not take, so
            // the variable's own flags must be set afterwards.
            FindTypeAndBytesOrder(v, out typeIndex, out bytesOrder);
            // A class the list does not offer gives -1, which selects no type; OK then stops with
            // the choose-a-type message until one is picked.
            comboBoxType.SelectedIndex = typeIndex;
            comboBoxBytesOrder.SelectedIndex = Array.IndexOf(C_BytesOrders, bytesOrder);
            checkBoxReadOnly.Checked = v.ReadOnly;
            checkBoxHex.Checked = v.ShowHex;
        }

        #region Variable kinds

        /// <summary>
        /// Builds a variable of the kind at typeIndex of C_TypeNames. Int32 and UInt64 variables
        /// are never read-only, byte order applies to Float32..UInt64 only and hex view to the
        /// numbers only, as the variable classes take them.
        /// </summary>
        private static ModBusVariable CreateVariable(int typeIndex, string name, ushort address, ModBusMemSegment segment,
            ModBusBytesOrder bytesOrder, bool readOnly, bool showHex)
        {
            // The constructors take different arguments. Float32 and UInt32 take byte order, hex
            // and read-only. Int32 and UInt64 take no read-only flag, and UInt16 takes no byte
            // order. Byte gets true for the high byte, and its ShowHex is set afterwards. Index 8,
            // or any other, builds a date-time variable in full view.
            ModBusVariable v;
            switch (typeIndex)
            {
                case 0: v = new ModBusVariableFloat32(name, address, segment, bytesOrder, showHex, readOnly); break;
                case 1: v = new ModBusVariableUInt32(name, address, segment, bytesOrder, showHex, readOnly); break;
                case 2: v = new ModBusVariableInt32(name, address, segment, bytesOrder, showHex); break;
                case 3: v = new ModBusVariableUInt64(name, address, segment, bytesOrder, showHex); break;
                case 4: v = new ModBusVariableUInt16(name, address, segment, showHex, readOnly); break;
                case 5: v = new ModBusVariableByte(name, address, segment, true, readOnly); v.ShowHex = showHex; break;
                case 6: v = new ModBusVariableByte(name, address, segment, false, readOnly); v.ShowHex = showHex; break;
                case 7: v = new ModBusVariableTelefonAKO_00(name, address, segment, readOnly); break;
                default: v = new ModBusVariableDateAKO_00(name, address, segment, ModBusDateTimeViewMode.Full, readOnly); break;
            }
            return v;
        }

        private static bool HasBytesOrder(int typeIndex)
        {
            // Indexes 0..3 are the kinds whose constructors take a byte order; -1 gives false.
            return typeIndex >= 0 && typeIndex <= 3;
        }

        private static bool CanBeReadOnly(int typeIndex)
        {
            // Int32 and UInt64 take no read-only flag in CreateVariable; -1 returns true.
            return typeIndex != 2 && typeIndex != 3;
        }

        private static bool HasHexView(int typeIndex)
        {
            return typeIndex >= 0 && typeIndex <= 6;
        }

        /// <summary>
        /// Type index of v in C_TypeNames (-1 for a class the list does not offer) and its byte
        /// order.
        /// </summary>
        private static void FindTypeAndBytesOrder(ModBusVariable v, out int typeIndex, out ModBusBytesOrder bytesOrder)
        {
            // Parallel to C_TypeNames, so ModBusVariableByte appears twice and IndexOf finds its
            // first place, 5, the high byte.
            Type[] types = { typeof(ModBusVariableFloat32), typeof(ModBusVariableUInt32), typeof(ModBusVariableInt32), typeof(ModBusVariableUInt64),
                typeof(ModBusVariableUInt16), typeof(ModBusVariableByte), typeof(ModBusVariableByte), typeof(ModBusVariableTelefonAKO_00), typeof(ModBusVariableDateAKO_00) };
            // The match is on the exact runtime type, so a subclass of a listed class gives -1.
            typeIndex = Array.IndexOf(types, v.GetType());
            // The low byte of a register is the second Byte kind.
            if (v is ModBusVariableByte && ((ModBusVariableByte)v).byteIndex == 1)
                typeIndex = 6;
            bytesOrder = v.bytesOrder;
        }

        #endregion

        /// <summary>
        /// Only the fields that the chosen kind takes are enabled.
        /// </summary>
        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            int typeIndex = comboBoxType.SelectedIndex;
            comboBoxBytesOrder.Enabled = HasBytesOrder(typeIndex);
            checkBoxReadOnly.Enabled = CanBeReadOnly(typeIndex);
            // A disabled box is also unchecked, so CreateVariable gets no read-only or hex flag
            // the kind cannot show.
            if (!checkBoxReadOnly.Enabled)
                checkBoxReadOnly.Checked = false;
            checkBoxHex.Enabled = HasHexView(typeIndex);
            if (!checkBoxHex.Enabled)
                checkBoxHex.Checked = false;
        }

        /// <summary>
        /// Builds the variable from the fields and closes with Yes. A name and a type are needed.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are dropped: "  P1 " is stored as P1, and a blank name counts as
            // empty.
            string name = textBoxName.Text.Trim();
            if (name.Length == 0)
            {
                labelError.Text = "Введите имя переменной";
                return;
            }
            if (comboBoxType.SelectedIndex < 0)
            {
                labelError.Text = "Выберите тип переменной";
                return;
            }
            // The address box is capped at 65535, so the cast fits a ushort. The byte order is
            // passed even when its box is disabled, but CreateVariable uses it only for indexes
            // 0..3.
            m_UserVariable = CreateVariable(comboBoxType.SelectedIndex, name, (ushort)numericUpDownAddress.Value,
                C_Segments[comboBoxSegment.SelectedIndex], C_BytesOrders[comboBoxBytesOrder.SelectedIndex],
                checkBoxReadOnly.Checked, checkBoxHex.Checked);
            // A BCD variable (EK_270.cs) stays BCD; the form has no field for it.
            if (m_Original != null)
                m_UserVariable.IsBCD = m_Original.IsBCD;
            // When the form was shown with ShowDialog, this closes it. A failed check above
            // returns first and keeps it open, with the message in labelError.
            this.DialogResult = DialogResult.Yes;
        }
    }
}
