/*
 * Dialog for editing one Modbus variable's value as text. The constructor shows the variable's
 * address and name and fills in its current StringValue. The Write button hands the text to the
 * variable and closes the form with Yes only if the variable accepts it; Cancel and Esc close it
 * with Cancel.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace CALRATOR.ModBusAPI.Forms
{
    /// <summary>
    /// Takes a new value of a variable. The typed text goes to the variable's StringValue; the
    /// form closes with Yes (write it to the device) only if the variable took it. An empty or
    /// unparsable text is refused, and the variable keeps its value.
    /// </summary>
    public class FormEditVariableValue : Form
    {
        #region Provides internal data

        private ModBusVariable m_Variable;

        private IContainer components = null;
        private Label labelVariable;
        private TextBox textBoxValue;
        private Label labelError;
        private Button buttonWrite;
        private Button buttonCancel;

        #endregion

        public FormEditVariableValue(ModBusVariable variable)
        {
            InitializeComponent();
            m_Variable = variable;
            // The address is shown as four uppercase hex digits, so 26 becomes "001A".
            labelVariable.Text = String.Format("{0:X4} {1}", variable.MemAddress, variable.Name);
            textBoxValue.Text = variable.StringValue;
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
            this.labelVariable = new System.Windows.Forms.Label();
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.labelError = new System.Windows.Forms.Label();
            this.buttonWrite = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelVariable
            // 
            this.labelVariable.Location = new System.Drawing.Point(12, 9);
            this.labelVariable.Name = "labelVariable";
            this.labelVariable.Size = new System.Drawing.Size(300, 18);
            // 
            // textBoxValue
            // 
            this.textBoxValue.Location = new System.Drawing.Point(12, 30);
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.Size = new System.Drawing.Size(300, 20);
            this.textBoxValue.TabIndex = 0;
            // 
            // labelError
            // 
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(12, 55);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(300, 30);
            // 
            // buttonWrite
            // 
            this.buttonWrite.Location = new System.Drawing.Point(156, 90);
            this.buttonWrite.Name = "buttonWrite";
            this.buttonWrite.Size = new System.Drawing.Size(75, 23);
            this.buttonWrite.TabIndex = 1;
            this.buttonWrite.Text = "Записать";
            this.buttonWrite.UseVisualStyleBackColor = true;
            this.buttonWrite.Click += new System.EventHandler(this.buttonWrite_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(237, 90);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormEditVariableValue
            // 
            this.AcceptButton = this.buttonWrite;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(324, 125);
            this.Controls.Add(this.labelVariable);
            this.Controls.Add(this.textBoxValue);
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.buttonWrite);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditVariableValue";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Значение переменной";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// StringValue throws FormatException for text the variable cannot take and then keeps
        /// its old value; the reason is shown and the form stays open.
        /// </summary>
        private void buttonWrite_Click(object sender, EventArgs e)
        {
            // Only the trimmed text is checked for emptiness; the untrimmed text is what gets
            // assigned.
            if (textBoxValue.Text.Trim().Length == 0)
            {
                labelError.Text = "Введите значение";
                return;
            }
            try
            {
                m_Variable.StringValue = textBoxValue.Text;
            }
            catch (FormatException ex)
            {
                labelError.Text = ex.Message;
                // DialogResult stays unset, so the modal form remains open for correction.
                textBoxValue.Focus();
                return;
            }
            // Setting this closes the modal form and tells the caller the variable now holds the
            // new value.
            this.DialogResult = DialogResult.Yes;
        }
    }
}
