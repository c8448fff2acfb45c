/*
 * Shows the rows of the shared static table Form1.datatable_shellfolders in a grid, lets the user
 * narrow them by name, tick several or highlight one, and appends each chosen row as a ParamClass
 * to the caller's list. The constructor clears old ticks, Load binds the grid to the table's
 * DefaultView sorted by name, and the filter box rewrites that view's RowFilter, which FormClosed
 * clears again. btnAdd_Click picks the rows and sets CancelClose, which FormClosing reads once to
 * keep the dialog open when nothing was chosen. Shift+J points regedit at the highlighted row's
 * CLSID key.
 */
namespace ThisPCTweaker
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using WinaeroControls;


    public class FormCP : FormEx
    {
        /// <summary>
        /// The caller's list object; rows are appended, so entries already in it stay.
        /// </summary>
        private List<ParamClass> _param;
        /// <summary>
        /// Set only by btnAdd_Click and cleared by FormCP_FormClosing after one use, so a later
        /// Cancel or window close is not blocked.
        /// </summary>
        private bool CancelClose;
        private System.ComponentModel.IContainer components;
        private TextBox txtFilter;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private GroupBoxEx grpFilter;
        private DataGridViewEx grid1;
        private ButtonEx btnAdd;
        private ButtonEx btnCancel;
        private DataGridViewCheckBoxColumn colCheck;
        private DataGridViewImageColumn colIcon;
        private DataGridViewTextBoxColumn colName;

        public FormCP()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The table is static and shared, so ticks left from an earlier opening would otherwise be
        /// added again by btnAdd_Click.
        /// </summary>
        public FormCP(ref List<ParamClass> param)
        {
            foreach (DataRow row in Form1.datatable_shellfolders.Rows)
            {
                row["dcCheck"] = false;
            }

            this.InitializeComponent();
            this._param = param;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.CancelClose = false;
            // Ticked rows take priority. With none ticked, the highlighted row is added. With
            // neither, the OK close is cancelled and the dialog stays open. A tick still being
            // edited in the current row is committed first, so that the table sees it.
            this.grid1.EndEdit();
            // Grid EndEdit only ends the cell edit; EndCurrentEdit pushes the value into the
            // DataRow that Select reads.
            this.BindingContext[this.grid1.DataSource, this.grid1.DataMember].EndCurrentEdit();
            // Select searches the whole table, not the filtered view: tick "Desktop", filter on
            // "Doc", press Add, and "Desktop" is still added.
            DataRow[] rows = Form1.datatable_shellfolders.Select("dcCheck = true");
            if (rows.Length == 0)
            {
                if (this.grid1.SelectedRows.Count == 0)
                {
                    // Setting DialogResult below raises FormClosing, which then cancels the close.
                    this.CancelClose = true;
                }
                else
                {
                    // Current is a DataRowView of the bound DefaultView; Row gives the table row
                    // behind it.
                    CurrencyManager manager = (CurrencyManager)this.BindingContext[this.grid1.DataSource, this.grid1.DataMember];
                    DataRow row = ((DataRowView)manager.Current).Row;
                    this._param.Add(new ParamClass(row["dcCLSID"].ToString(), row["dcName"].ToString(), row["dcIconPath"].ToString()));
                }
            }
            else
            {
                foreach (DataRow row in rows)
                {
                    this._param.Add(new ParamClass(row["dcCLSID"].ToString(), row["dcName"].ToString(), row["dcIconPath"].ToString()));
                }
            }
            // The result is set here, once the choice is made, rather than by the button: Mono
            // raises the closing events as soon as it is set, before this handler would run.
            this.DialogResult = DialogResult.OK;
        }

        private void FormCP_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The filter lives on the shared DefaultView, so leaving it set would hide rows from
            // other users of the table.
            Form1.datatable_shellfolders.DefaultView.RowFilter = null;
        }

        private void FormCP_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = this.CancelClose;
            this.CancelClose = false;
        }

        private void FormCP_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview lets the form see Shift+J before the grid does; typed into the filter it
            // stays a letter. Regedit opens at the LastKey value written below.
            if (e.KeyChar == 'J' && (Control.ModifierKeys & Keys.Shift) == Keys.Shift && this.grid1.SelectedRows.Count == 1 && !this.txtFilter.Focused)
            {
                CurrencyManager manager = (CurrencyManager)this.BindingContext[this.grid1.DataSource, this.grid1.DataMember];
                DataRow row = ((DataRowView)manager.Current).Row;
                //assign currentuser hive to subkey
                RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Applets\\Regedit");
                //set value last key
                key.SetValue("LastKey", "HKEY_CLASSES_ROOT\\CLSID\\" + row["dcCLSID"].ToString());
                key.Close();
                //start regedit program, with param
                System.Diagnostics.Process.Start("regedit.exe", "-m");
            }
        }

        private void FormCP_Load(object sender, EventArgs e)
        {
            // Unbinding and turning off column generation before rebinding keeps only the three
            // designer columns, each bound by DataPropertyName.
            this.grid1.DataSource = null;
            this.grid1.AutoGenerateColumns = false;
            this.grid1.DataSource = Form1.datatable_shellfolders.DefaultView;
            this.grid1.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            // Sorting a grid bound to a DataView sets that view's sort order.
            this.grid1.Sort(this.grid1.Columns["colName"], System.ComponentModel.ListSortDirection.Ascending);

            this.grid1.Focus();
        }

        private void grid1_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                //treat space press as checkbox click
                if (e.KeyChar == ' ')
                {
                    // The cast throws when the cell holds DBNull or there is no current row; the
                    // empty catch turns the key into a no-op then.
                    this.grid1.CurrentRow.Cells["colCheck"].Value = !((bool)this.grid1.CurrentRow.Cells["colCheck"].Value);
                }
            }
            catch
            {
            }
        }

        private void txtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.grid1.Focus();
            }
        }

        private void txtFilter_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty and removes the filter.
            string filter = this.txtFilter.Text.Trim();
            if (filter.Length > 0)
            {
                DataView defaultView = Form1.datatable_shellfolders.DefaultView;
                //filter string, dcName which has string in whole list
                defaultView.RowFilter = "dcName LIKE '*" + EscapeLikeValue(filter) + "*'";
                this.grid1.DataSource = defaultView;
            }
            else
            {
                DataView defaultView = Form1.datatable_shellfolders.DefaultView;
                defaultView.RowFilter = null;
                this.grid1.DataSource = defaultView;
            }
        }

        /// <summary>
        /// Makes user text literal inside a DataView LIKE pattern: *, %, [ and ] are wrapped in
        /// brackets and a single quote is doubled so it cannot end the string. Example: "50%'s"
        /// becomes "50[%]''s", giving the filter dcName LIKE '*50[%]''s*'.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                {
                    sb.Append('[').Append(c).Append(']');
                }
                else if (c == '\'')
                {
                    sb.Append("''");
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds colCheck to dcCheck, makes btnAdd the Enter button and btnCancel the Esc button
        /// with a Cancel result, and turns on KeyPreview so FormCP_KeyPress sees keys first.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.txtFilter = new TextBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.btnAdd = new ButtonEx();
            this.btnCancel = new ButtonEx();
            this.grpFilter = new GroupBoxEx();
            this.grid1 = new DataGridViewEx();
            this.colCheck = new DataGridViewCheckBoxColumn();
            this.colIcon = new DataGridViewImageColumn();
            this.colName = new DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.grpFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtFilter
            // 
            this.txtFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtFilter.Location = new Point(6, 19);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new Size(184, 20);
            this.txtFilter.TabIndex = 0;
            this.txtFilter.TextChanged += new EventHandler(this.txtFilter_TextChanged);
            this.txtFilter.KeyDown += new KeyEventHandler(this.txtFilter_KeyDown);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.grpFilter, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.grid1, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new Size(410, 342);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 5;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.btnAdd, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 3, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(0, 312);
            this.tableLayoutPanel2.Margin = new Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new Size(410, 30);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // btnAdd
            // 
            this.btnAdd.Dock = DockStyle.Fill;
            this.btnAdd.Location = new Point(78, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(114, 24);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.Translated = false;
            this.btnAdd.TranslatorID = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Dock = DockStyle.Fill;
            this.btnCancel.Location = new Point(218, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(114, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Translated = false;
            this.btnCancel.TranslatorID = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpFilter
            // 
            this.grpFilter.Controls.Add(this.txtFilter);
            this.grpFilter.Location = new Point(3, 3);
            this.grpFilter.Name = "grpFilter";
            this.grpFilter.Size = new Size(199, 54);
            this.grpFilter.TabIndex = 3;
            this.grpFilter.TabStop = false;
            this.grpFilter.Text = "Filter items:";
            this.grpFilter.Translated = false;
            this.grpFilter.TranslatorID = "grpFilter";
            // 
            // grid1
            // 
            this.grid1.AllowUserToAddRows = false;
            this.grid1.AllowUserToDeleteRows = false;
            this.grid1.AllowUserToResizeRows = false;
            this.grid1.AutoGenerateColumns = false;
            this.grid1.BackgroundColor = Color.White;
            this.grid1.BorderStyle = BorderStyle.Fixed3D;
            this.grid1.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.grid1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(203, 232, 246);
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.grid1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid1.ColumnHeadersHeight = 20;
            this.grid1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grid1.Columns.AddRange(new DataGridViewColumn[] {
            this.colCheck,
            this.colIcon,
            this.colName});
            this.tableLayoutPanel1.SetColumnSpan(this.grid1, 2);
            this.grid1.Dock = DockStyle.Fill;
            this.grid1.EnableHeadersVisualStyles = false;
            this.grid1.GridColor = Color.White;
            this.grid1.Location = new Point(3, 63);
            this.grid1.MultiSelect = false;
            this.grid1.Name = "grid1";
            this.grid1.RowHeadersVisible = false;
            this.grid1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle2.BackColor = Color.White;
            dataGridViewCellStyle2.SelectionBackColor = Color.DeepSkyBlue;
            this.grid1.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.grid1.RowTemplate.Height = 36;
            this.grid1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid1.Size = new Size(404, 246);
            this.grid1.TabIndex = 4;
            this.grid1.Translated = false;
            this.grid1.TranslatorID = "grid1";
            this.grid1.KeyPress += new KeyPressEventHandler(this.grid1_KeyPress);
            // 
            // colCheck
            // 
            this.colCheck.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colCheck.DataPropertyName = "dcCheck";
            this.colCheck.HeaderText = "";
            this.colCheck.Name = "colCheck";
            this.colCheck.Width = 50;
            // 
            // colIcon
            // 
            this.colIcon.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colIcon.DataPropertyName = "dcIcon";
            this.colIcon.HeaderText = "Icon";
            this.colIcon.Name = "colIcon";
            this.colIcon.ReadOnly = true;
            // 
            // colName
            // 
            this.colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colName.DataPropertyName = "dcName";
            this.colName.HeaderText = "Item";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 200;
            // 
            // FormCP
            // 
            this.AcceptButton = this.btnAdd;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(410, 342);
            this.Controls.Add(this.tableLayoutPanel1);
            this.KeyPreview = true;
            this.Name = "FormCP";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Shell Location";
            this.TranslatorID = "FormCP";
            this.FormClosing += new FormClosingEventHandler(this.FormCP_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FormCP_FormClosed);
            this.Load += new EventHandler(this.FormCP_Load);
            this.KeyPress += new KeyPressEventHandler(this.FormCP_KeyPress);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.grpFilter.ResumeLayout(false);
            this.grpFilter.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
