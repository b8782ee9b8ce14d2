/*
 * Lets the user edit a gas mixture as a grid of component names and parts that must add up to a
 * given total. Fractions from the caller's mixture are scaled by that total for display, and every
 * edit sums the column again. When the rounded sum equals the total, the parts are loaded into a
 * private working mixture, its density, viscosity and thermal conductivity at 273.15 are shown,
 * and Accept is enabled. Accept copies the working mixture into the caller's object. Eight numbers
 * pasted from the clipboard can replace the grid contents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace SPUDBClient
{
	// Форма для редактирования состава газа
	public class GasMixtureEditForm : Form
	{
		private IContainer components = null;
		private DataGridView dataGridView1;
		private GroupBox groupBox1;
		private Button buttonAccept;
		private Button buttonCancel;
		private GroupBox groupBox3;
		private Label labelDensity;
		private Label label1;
		private Label labelLg;
		private Label label6;
		private Label labelFg;
		private Label label4;
		private DataGridViewTextBoxColumn ColumnGasName;
		private DataGridViewTextBoxColumn ColumnMolarParts;
		private Button buttonLoadFromClipboard;

		/// <summary>
		/// Stays NaN with the parameterless constructor, and then the grid is never filled.
		/// </summary>
		private double waitingSum = double.NaN;
		/// <summary>
		/// Caller's object; changed only when Accept is clicked.
		/// </summary>
		private GasMixtureTFG gasMixtureShared = null;
		/// <summary>
		/// Working copy, created on the first correct sum and reused for every later one.
		/// </summary>
		private GasMixtureTFG gasMixtureInternal = null;

		public GasMixtureEditForm()
		{
			InitializeComponent();
		}

		// Конструктор (смесь газов задается здесь)
		public GasMixtureEditForm( GasMixtureTFG gasMixture, double waitingSum ) : this()
		{
			gasMixtureShared = gasMixture;		// Ссылка на объект состава смеси
			this.waitingSum = waitingSum;			// Сумма в процентах
		}

		// Освобождение ресурсов
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) components.Dispose();

			base.Dispose( disposing );
		}

		// Создание элементов формы
		private void InitializeComponent()
		{
			DataGridViewCellStyle molarPartsCellStyle = new DataGridViewCellStyle();
			this.dataGridView1 = new DataGridView();
			this.ColumnGasName = new DataGridViewTextBoxColumn();
			this.ColumnMolarParts = new DataGridViewTextBoxColumn();
			this.groupBox1 = new GroupBox();
			this.buttonAccept = new Button();
			this.buttonCancel = new Button();
			this.groupBox3 = new GroupBox();
			this.labelLg = new Label();
			this.label6 = new Label();
			this.labelFg = new Label();
			this.label4 = new Label();
			this.labelDensity = new Label();
			this.label1 = new Label();
			this.buttonLoadFromClipboard = new Button();
			( (ISupportInitialize)this.dataGridView1 ).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();

			// dataGridView1
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange( new DataGridViewColumn[] {
				this.ColumnGasName,
				this.ColumnMolarParts } );
			this.dataGridView1.Dock = DockStyle.Fill;
			this.dataGridView1.Location = new Point( 3, 16 );
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.Size = new Size( 215, 203 );
			this.dataGridView1.TabIndex = 0;
			this.dataGridView1.CellValidated += new DataGridViewCellEventHandler( this.dataGridView1_CellValidated );
			this.dataGridView1.CellValidating += new DataGridViewCellValidatingEventHandler( this.dataGridView1_CellValidating );
			// Mono stores the typed value only after CellValidated, so the sum is checked again when the edit ends.
			this.dataGridView1.CellEndEdit += new DataGridViewCellEventHandler( this.dataGridView1_CellValidated );
			// Mono turns the typed text into the cell's double before CellValidating and reports a non-number here.
			this.dataGridView1.DataError += delegate { MessageBox.Show( "Ведено недопустимое значение" ); };

			// ColumnGasName
			this.ColumnGasName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnGasName.FillWeight = 120F;
			this.ColumnGasName.HeaderText = "Компонент";
			this.ColumnGasName.Name = "ColumnGasName";
			this.ColumnGasName.ReadOnly = true;
			this.ColumnGasName.SortMode = DataGridViewColumnSortMode.NotSortable;

			// ColumnMolarParts
			this.ColumnMolarParts.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			molarPartsCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			molarPartsCellStyle.Format = "N4";
			molarPartsCellStyle.NullValue = "0.0";
			this.ColumnMolarParts.DefaultCellStyle = molarPartsCellStyle;
			this.ColumnMolarParts.HeaderText = "Молярная доля";
			this.ColumnMolarParts.Name = "ColumnMolarParts";
			this.ColumnMolarParts.SortMode = DataGridViewColumnSortMode.NotSortable;

			// groupBox1
			this.groupBox1.Controls.Add( this.dataGridView1 );
			this.groupBox1.Location = new Point( 3, 0 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size( 221, 222 );
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Состав газа (F2 для изменения)";

			// buttonAccept
			this.buttonAccept.Location = new Point( 231, 185 );
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new Size( 75, 28 );
			this.buttonAccept.TabIndex = 0;
			this.buttonAccept.Text = "Применить";
			this.buttonAccept.UseVisualStyleBackColor = true;
			this.buttonAccept.Click += new EventHandler( this.buttonAccept_Click );

			// buttonCancel
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 312, 185 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 75, 28 );
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Отмена";
			this.buttonCancel.UseVisualStyleBackColor = true;

			// groupBox3
			this.groupBox3.Controls.Add( this.labelLg );
			this.groupBox3.Controls.Add( this.label6 );
			this.groupBox3.Controls.Add( this.labelFg );
			this.groupBox3.Controls.Add( this.label4 );
			this.groupBox3.Controls.Add( this.labelDensity );
			this.groupBox3.Controls.Add( this.label1 );
			this.groupBox3.Location = new Point( 231, 0 );
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new Size( 156, 150 );
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Свойства";

			// labelLg
			this.labelLg.BorderStyle = BorderStyle.Fixed3D;
			this.labelLg.Location = new Point( 81, 80 );
			this.labelLg.Name = "labelLg";
			this.labelLg.Size = new Size( 69, 20 );
			this.labelLg.TabIndex = 5;
			this.labelLg.Text = "label5";
			this.labelLg.TextAlign = ContentAlignment.MiddleRight;

			// label6
			this.label6.Location = new Point( 6, 80 );
			this.label6.Name = "label6";
			this.label6.Size = new Size( 69, 20 );
			this.label6.TabIndex = 4;
			this.label6.Text = "Теплопров.";
			this.label6.TextAlign = ContentAlignment.MiddleLeft;

			// labelFg
			this.labelFg.BorderStyle = BorderStyle.Fixed3D;
			this.labelFg.Location = new Point( 81, 48 );
			this.labelFg.Name = "labelFg";
			this.labelFg.Size = new Size( 69, 20 );
			this.labelFg.TabIndex = 3;
			this.labelFg.Text = "label3";
			this.labelFg.TextAlign = ContentAlignment.MiddleRight;

			// label4
			this.label4.Location = new Point( 6, 48 );
			this.label4.Name = "label4";
			this.label4.Size = new Size( 69, 20 );
			this.label4.TabIndex = 2;
			this.label4.Text = "Вязкость";
			this.label4.TextAlign = ContentAlignment.MiddleLeft;

			// labelDensity
			this.labelDensity.BorderStyle = BorderStyle.Fixed3D;
			this.labelDensity.Location = new Point( 81, 16 );
			this.labelDensity.Name = "labelDensity";
			this.labelDensity.Size = new Size( 69, 20 );
			this.labelDensity.TabIndex = 1;
			this.labelDensity.Text = "label2";
			this.labelDensity.TextAlign = ContentAlignment.MiddleRight;

			// label1
			this.label1.Location = new Point( 6, 16 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 100, 20 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Плотность";
			this.label1.TextAlign = ContentAlignment.MiddleLeft;

			// buttonLoadFromClipboard
			this.buttonLoadFromClipboard.Location = new Point( 231, 156 );
			this.buttonLoadFromClipboard.Name = "buttonLoadFromClipboard";
			this.buttonLoadFromClipboard.Size = new Size( 156, 25 );
			this.buttonLoadFromClipboard.TabIndex = 4;
			this.buttonLoadFromClipboard.Text = "Загрузить из буфера";
			this.buttonLoadFromClipboard.UseVisualStyleBackColor = true;
			this.buttonLoadFromClipboard.Click += new EventHandler( this.buttonLoadFromClipboard_Click );

			// GasMixtureEditForm
			this.AcceptButton = this.buttonAccept;
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size( 390, 223 );
			this.Controls.Add( this.buttonLoadFromClipboard );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.groupBox3 );
			this.Controls.Add( this.buttonAccept );
			this.Controls.Add( this.groupBox1 );
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "GasMixtureEditForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Изменение состава газа";
			this.Load += new EventHandler( this.GasesMixtureEditForm_Load );
			( (ISupportInitialize)this.dataGridView1 ).EndInit();
			this.groupBox1.ResumeLayout( false );
			this.groupBox3.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		// Загрузить смесь газов (сменить)
		public void LoadGasMixture( GasMixtureTFG gasMixture, double waitingSum )
		{
			gasMixtureShared = gasMixture;
			// Sets fields only; the grid is rebuilt from them at the next Load.
			this.waitingSum = waitingSum;
		}

		// Загрузить смесь газов из входного объекта (или из данной смеси)
		private void LoadGasMixtureInternal( GasMixtureTFG gasMixture = null )
		{
			if( gasMixture == null ) gasMixture = gasMixtureShared;

			// Without an expected total the displayed values cannot be scaled, so the grid stays
			// as it is.
			if( gasMixture != null && !double.IsNaN( waitingSum ) )
			{
				double[] fractions;
				string[] names;

				// Читаем из входного объекта состав смеси
				gasMixture.GetMixture( out fractions, out names );

				// Чистим предыдущий контент
				if( dataGridView1.RowCount > 0 ) dataGridView1.Rows.Clear();

				// Добавляем строки, переводя молярные доли в проценты
				for( int i = 0; i < fractions.Length; i++ ) dataGridView1.Rows.Add(
						names[i], waitingSum * fractions[i] );

				// Пересчитать сумму и заполнить свойства
				CheckSumAndSetProperties();
			}
		}

		// Проверить сумму и заполнить свойства
		private void CheckSumAndSetProperties()
		{
			double sum = 0;

			// Суммировать проценты компонент
			foreach( DataGridViewRow row in dataGridView1.Rows )
			{
				// Only values already converted to double are counted; null or text cells add
				// nothing.
				if( row.Cells[ ColumnMolarParts.Index ].Value is double )
				{
					sum += (double)row.Cells[ ColumnMolarParts.Index ].Value;
				}
			}

			// With a total of 100, parts 60.00001 and 39.99999 round to 100 and pass, while 99.99
			// disables Accept.
			if( Math.Round( sum, 4 ) == waitingSum )		// Сумма правильная
			{
				buttonAccept.Enabled = true;

				if( gasMixtureInternal == null ) gasMixtureInternal = new GasMixtureTFG();

				int i = 0;
				double[] fractions = new double[ dataGridView1.RowCount ];

				// Собрать проценты компонент
				foreach( DataGridViewRow row in dataGridView1.Rows )
				{
					// Fractions are taken in grid row order, which follows the order the mixture
					// returned them in.
					fractions[i++] = (double)row.Cells[ColumnMolarParts.Index].Value;
				}

				gasMixtureInternal.LoadMixture( fractions );	// Перевести проценты в доли.
																					// Загрузить смесь в расчетный объект.

				labelDensity.Text = gasMixtureInternal.Density_0C.ToString( "F4" );
				labelFg.Text = gasMixtureInternal.GetViscosity( 273.15 ).ToString( "E3" );
				labelLg.Text = gasMixtureInternal.GetThermalConductivity( 273.15 ).ToString( "E3" );
			}

			else buttonAccept.Enabled = false;		// Сумма неправильная
		}

		// Загрузка формы
		private void GasesMixtureEditForm_Load( object sender, EventArgs e )
		{
			label1.Text = "Плотность, кг/м³";

			LoadGasMixtureInternal();
		}

		// Проверка ввода
		private void dataGridView1_CellValidating( object sender, DataGridViewCellValidatingEventArgs e )
		{
			if( e.ColumnIndex < ColumnMolarParts.Index || e.RowIndex < 0 ) return;

			double d;

			if( double.TryParse( Convert.ToString( e.FormattedValue ), out d ) ) return;

			MessageBox.Show( "Ведено недопустимое значение" );
			e.Cancel = true;
		}

		// После ввода числа в ячейку
		private void dataGridView1_CellValidated( object sender, DataGridViewCellEventArgs e )
		{
			if( e.ColumnIndex < ColumnMolarParts.Index || e.RowIndex < 0 ) return;

			string s = dataGridView1[e.ColumnIndex, e.RowIndex].Value as string;

			if( s != null )
			{
				// Text typed into the cell is turned into a double here, so the sum and the
				// fraction collection can use it.
				dataGridView1[e.ColumnIndex, e.RowIndex].Value = double.Parse( s );
			}

			// Пересчитать сумму и заполнить свойства
			CheckSumAndSetProperties();
		}

		// Применить
		private void buttonAccept_Click( object sender, EventArgs e )
		{
			// If the sum was never correct, the caller's mixture is left unchanged but the dialog
			// still returns OK.
			if( gasMixtureInternal != null )
			{
				double[] fractions;
				gasMixtureInternal.GetMixture( out fractions );
				gasMixtureShared.LoadMixture( fractions );
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		// Загрузить из буфера обмена
		private void buttonLoadFromClipboard_Click( object sender, EventArgs e )
		{
			// Получить текст из буфера обмена
			string clipBoardText = Clipboard.GetText( TextDataFormat.UnicodeText );

			// если в буфере что-то есть...
			if( !string.IsNullOrEmpty( clipBoardText ) )
			{
				// открываем строку
				StringReader sr = new StringReader( clipBoardText );

				// Ячейки строки
				double[] molarParts = new double[ 8 ];
				string retrivedString = null;

				int cellCounter = 0;

				do
				{
					retrivedString = sr.ReadLine();
					double d;
					// Lines that are not numbers are skipped; reading stops at the first empty
					// line, at the end of the text, or after eight numbers.
					if( double.TryParse( retrivedString, out d ) ) molarParts[cellCounter++] = d;
				}
				while( cellCounter < 8 && !string.IsNullOrEmpty( retrivedString ) );

				// Fewer than eight numbers leaves the grid unchanged.
				if( cellCounter == 8 )
				{
					// Загрузка в виртуальный объект

					GasMixtureTFG gasMixtureLoaded = new GasMixtureTFG();
					// The pasted values pass through the mixture object and are then shown scaled
					// by the expected total, like the caller's mixture.
					gasMixtureLoaded.LoadMixture( molarParts );

					// Загрузка в таблицу

					LoadGasMixtureInternal( gasMixtureLoaded );
				}
			}
		}
	}
}
