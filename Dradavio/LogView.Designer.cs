namespace Dradavio
{
    partial class LogView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingRowStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogView));
            this.CopyLogButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.LogGridView = new System.Windows.Forms.DataGridView();
            this.LogBodyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClearButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.LogGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // CopyLogButton
            // 
            this.CopyLogButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CopyLogButton.Location = new System.Drawing.Point(259, 218);
            this.CopyLogButton.Name = "CopyLogButton";
            this.CopyLogButton.Size = new System.Drawing.Size(75, 23);
            this.CopyLogButton.TabIndex = 1;
            this.CopyLogButton.Text = "Copy Log";
            this.CopyLogButton.UseVisualStyleBackColor = true;
            this.CopyLogButton.Click += new System.EventHandler(this.CopyLogButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CloseButton.Location = new System.Drawing.Point(340, 218);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 2;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // LogGridView
            // 
            this.LogGridView.AllowUserToAddRows = false;
            this.LogGridView.AllowUserToDeleteRows = false;
            alternatingRowStyle.BackColor = System.Drawing.SystemColors.Control;
            this.LogGridView.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
            this.LogGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LogGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.LogGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.LogGridView.CausesValidation = false;
            this.LogGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.LogGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.LogGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LogGridView.ColumnHeadersVisible = false;
            this.LogGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.LogBodyColumn});
            this.LogGridView.Location = new System.Drawing.Point(1, 0);
            this.LogGridView.Name = "LogGridView";
            this.LogGridView.ReadOnly = true;
            this.LogGridView.RowHeadersVisible = false;
            rowStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.LogGridView.RowsDefaultCellStyle = rowStyle;
            this.LogGridView.Size = new System.Drawing.Size(614, 212);
            this.LogGridView.TabIndex = 3;
            // 
            // LogBodyColumn
            // 
            this.LogBodyColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LogBodyColumn.HeaderText = "";
            this.LogBodyColumn.Name = "LogBodyColumn";
            this.LogBodyColumn.ReadOnly = true;
            this.LogBodyColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ClearButton
            // 
            this.ClearButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ClearButton.Location = new System.Drawing.Point(178, 218);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(75, 23);
            this.ClearButton.TabIndex = 4;
            this.ClearButton.Text = "Clear";
            this.ClearButton.UseVisualStyleBackColor = true;
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // LogView
            // 
            this.AcceptButton = this.CloseButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 253);
            this.Controls.Add(this.ClearButton);
            this.Controls.Add(this.LogGridView);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.CopyLogButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LogView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Jump Desktop Log";
            this.Load += new System.EventHandler(this.LogView_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LogView_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.LogGridView)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button CopyLogButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.DataGridView LogGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn LogBodyColumn;
        private System.Windows.Forms.Button ClearButton;
    }
}
