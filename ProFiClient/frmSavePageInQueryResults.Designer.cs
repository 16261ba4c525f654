namespace calvoDor.ProFi
{
    partial class frmSavePageInQueryResults
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Uvolní všechny použité prostředky.
        /// </summary>
        /// <param name="disposing">hodnota true, když by se měl spravovaný prostředek odstranit; jinak false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCurrentQueryCaption = new System.Windows.Forms.Label();
            this.lblCurrentQuery = new System.Windows.Forms.Label();
            this.lblPageAddress = new System.Windows.Forms.Label();
            this.txtPageAddress = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblResultNumber = new System.Windows.Forms.Label();
            this.nudResultNumber = new System.Windows.Forms.NumericUpDown();
            this.cboSite = new System.Windows.Forms.ComboBox();
            this.lblSite = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.lblDate = new System.Windows.Forms.Label();
            this.nudPrice = new System.Windows.Forms.NumericUpDown();
            this.lblPrice = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtVariantField0 = new System.Windows.Forms.TextBox();
            this.txtVariantField1 = new System.Windows.Forms.TextBox();
            this.txtVariantField2 = new System.Windows.Forms.TextBox();
            this.txtVariantField3 = new System.Windows.Forms.TextBox();
            this.txtVariantField4 = new System.Windows.Forms.TextBox();
            this.lblVariantField0 = new System.Windows.Forms.Label();
            this.lblVariantField1 = new System.Windows.Forms.Label();
            this.lblVariantField2 = new System.Windows.Forms.Label();
            this.lblVariantField3 = new System.Windows.Forms.Label();
            this.lblVariantField4 = new System.Windows.Forms.Label();
            this.pnlHidePrice = new System.Windows.Forms.Panel();
            this.pnlHideDate = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.nudResultNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrice)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCurrentQueryCaption
            // 
            this.lblCurrentQueryCaption.AutoSize = true;
            this.lblCurrentQueryCaption.Location = new System.Drawing.Point(12, 9);
            this.lblCurrentQueryCaption.Name = "lblCurrentQueryCaption";
            this.lblCurrentQueryCaption.Size = new System.Drawing.Size(76, 13);
            this.lblCurrentQueryCaption.TabIndex = 0;
            this.lblCurrentQueryCaption.Text = "Aktuální dotaz";
            // 
            // lblCurrentQuery
            // 
            this.lblCurrentQuery.AutoSize = true;
            this.lblCurrentQuery.Location = new System.Drawing.Point(94, 9);
            this.lblCurrentQuery.Name = "lblCurrentQuery";
            this.lblCurrentQuery.Size = new System.Drawing.Size(16, 13);
            this.lblCurrentQuery.TabIndex = 1;
            this.lblCurrentQuery.Text = "...";
            // 
            // lblPageAddress
            // 
            this.lblPageAddress.AutoSize = true;
            this.lblPageAddress.Location = new System.Drawing.Point(12, 36);
            this.lblPageAddress.Name = "lblPageAddress";
            this.lblPageAddress.Size = new System.Drawing.Size(77, 13);
            this.lblPageAddress.TabIndex = 2;
            this.lblPageAddress.Text = "Adresa stránky";
            // 
            // txtPageAddress
            // 
            this.txtPageAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPageAddress.Location = new System.Drawing.Point(97, 33);
            this.txtPageAddress.Name = "txtPageAddress";
            this.txtPageAddress.ReadOnly = true;
            this.txtPageAddress.Size = new System.Drawing.Size(363, 20);
            this.txtPageAddress.TabIndex = 0;
            this.txtPageAddress.Tag = "RES_URL";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 62);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 4;
            this.lblName.Text = "Název";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(97, 59);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(363, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Tag = "RES_NAME";
            // 
            // lblResultNumber
            // 
            this.lblResultNumber.AutoSize = true;
            this.lblResultNumber.Location = new System.Drawing.Point(12, 87);
            this.lblResultNumber.Name = "lblResultNumber";
            this.lblResultNumber.Size = new System.Drawing.Size(76, 13);
            this.lblResultNumber.TabIndex = 6;
            this.lblResultNumber.Text = "Číslo výsledku";
            // 
            // nudResultNumber
            // 
            this.nudResultNumber.Location = new System.Drawing.Point(97, 83);
            this.nudResultNumber.Maximum = new decimal(new int[] {
            29999,
            0,
            0,
            0});
            this.nudResultNumber.Name = "nudResultNumber";
            this.nudResultNumber.Size = new System.Drawing.Size(56, 20);
            this.nudResultNumber.TabIndex = 2;
            this.nudResultNumber.Tag = "RES_NUMBER";
            this.nudResultNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cboSite
            // 
            this.cboSite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboSite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSite.FormattingEnabled = true;
            this.cboSite.Location = new System.Drawing.Point(97, 112);
            this.cboSite.Name = "cboSite";
            this.cboSite.Size = new System.Drawing.Size(363, 21);
            this.cboSite.TabIndex = 5;
            this.cboSite.Tag = "RES_SIT_ID";
            // 
            // lblSite
            // 
            this.lblSite.AutoSize = true;
            this.lblSite.Location = new System.Drawing.Point(12, 115);
            this.lblSite.Name = "lblSite";
            this.lblSite.Size = new System.Drawing.Size(31, 13);
            this.lblSite.TabIndex = 9;
            this.lblSite.Text = "Zdroj";
            // 
            // dtpDate
            // 
            this.dtpDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpDate.Location = new System.Drawing.Point(345, 83);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(115, 20);
            this.dtpDate.TabIndex = 4;
            this.dtpDate.Tag = "RES_DATE";
            this.dtpDate.VisibleChanged += new System.EventHandler(this.dtpDate_VisibleChanged);
            this.dtpDate.Enter += new System.EventHandler(this.dtpDate_Enter);
            // 
            // lblDate
            // 
            this.lblDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(304, 87);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(38, 13);
            this.lblDate.TabIndex = 11;
            this.lblDate.Text = "Datum";
            // 
            // nudPrice
            // 
            this.nudPrice.DecimalPlaces = 2;
            this.nudPrice.Location = new System.Drawing.Point(197, 83);
            this.nudPrice.Maximum = new decimal(new int[] {
            1215752191,
            23,
            0,
            131072});
            this.nudPrice.Name = "nudPrice";
            this.nudPrice.Size = new System.Drawing.Size(100, 20);
            this.nudPrice.TabIndex = 3;
            this.nudPrice.Tag = "RES_CENA";
            this.nudPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudPrice.ThousandsSeparator = true;
            this.nudPrice.VisibleChanged += new System.EventHandler(this.nudPrice_VisibleChanged);
            this.nudPrice.Enter += new System.EventHandler(this.nudPrice_Enter);
            // 
            // lblPrice
            // 
            this.lblPrice.AutoSize = true;
            this.lblPrice.Location = new System.Drawing.Point(159, 87);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(32, 13);
            this.lblPrice.TabIndex = 13;
            this.lblPrice.Text = "Cena";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(109, 275);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(115, 24);
            this.btnSave.TabIndex = 99;
            this.btnSave.Text = "&Uložit";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(249, 275);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(115, 24);
            this.btnCancel.TabIndex = 100;
            this.btnCancel.Text = "&Zrušit";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtVariantField0
            // 
            this.txtVariantField0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariantField0.Location = new System.Drawing.Point(97, 139);
            this.txtVariantField0.Name = "txtVariantField0";
            this.txtVariantField0.Size = new System.Drawing.Size(363, 20);
            this.txtVariantField0.TabIndex = 6;
            // 
            // txtVariantField1
            // 
            this.txtVariantField1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariantField1.Location = new System.Drawing.Point(97, 166);
            this.txtVariantField1.Name = "txtVariantField1";
            this.txtVariantField1.Size = new System.Drawing.Size(363, 20);
            this.txtVariantField1.TabIndex = 7;
            // 
            // txtVariantField2
            // 
            this.txtVariantField2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariantField2.Location = new System.Drawing.Point(97, 193);
            this.txtVariantField2.Name = "txtVariantField2";
            this.txtVariantField2.Size = new System.Drawing.Size(363, 20);
            this.txtVariantField2.TabIndex = 8;
            // 
            // txtVariantField3
            // 
            this.txtVariantField3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariantField3.Location = new System.Drawing.Point(97, 219);
            this.txtVariantField3.Name = "txtVariantField3";
            this.txtVariantField3.Size = new System.Drawing.Size(363, 20);
            this.txtVariantField3.TabIndex = 9;
            // 
            // txtVariantField4
            // 
            this.txtVariantField4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariantField4.Location = new System.Drawing.Point(97, 246);
            this.txtVariantField4.Name = "txtVariantField4";
            this.txtVariantField4.Size = new System.Drawing.Size(363, 20);
            this.txtVariantField4.TabIndex = 10;
            // 
            // lblVariantField0
            // 
            this.lblVariantField0.AutoSize = true;
            this.lblVariantField0.Location = new System.Drawing.Point(12, 142);
            this.lblVariantField0.Name = "lblVariantField0";
            this.lblVariantField0.Size = new System.Drawing.Size(13, 13);
            this.lblVariantField0.TabIndex = 106;
            this.lblVariantField0.Text = "0";
            // 
            // lblVariantField1
            // 
            this.lblVariantField1.AutoSize = true;
            this.lblVariantField1.Location = new System.Drawing.Point(12, 169);
            this.lblVariantField1.Name = "lblVariantField1";
            this.lblVariantField1.Size = new System.Drawing.Size(13, 13);
            this.lblVariantField1.TabIndex = 107;
            this.lblVariantField1.Text = "1";
            // 
            // lblVariantField2
            // 
            this.lblVariantField2.AutoSize = true;
            this.lblVariantField2.Location = new System.Drawing.Point(12, 196);
            this.lblVariantField2.Name = "lblVariantField2";
            this.lblVariantField2.Size = new System.Drawing.Size(13, 13);
            this.lblVariantField2.TabIndex = 108;
            this.lblVariantField2.Text = "2";
            // 
            // lblVariantField3
            // 
            this.lblVariantField3.AutoSize = true;
            this.lblVariantField3.Location = new System.Drawing.Point(12, 222);
            this.lblVariantField3.Name = "lblVariantField3";
            this.lblVariantField3.Size = new System.Drawing.Size(13, 13);
            this.lblVariantField3.TabIndex = 109;
            this.lblVariantField3.Text = "3";
            // 
            // lblVariantField4
            // 
            this.lblVariantField4.AutoSize = true;
            this.lblVariantField4.Location = new System.Drawing.Point(12, 249);
            this.lblVariantField4.Name = "lblVariantField4";
            this.lblVariantField4.Size = new System.Drawing.Size(13, 13);
            this.lblVariantField4.TabIndex = 110;
            this.lblVariantField4.Text = "4";
            // 
            // pnlHidePrice
            // 
            this.pnlHidePrice.Location = new System.Drawing.Point(159, 82);
            this.pnlHidePrice.Name = "pnlHidePrice";
            this.pnlHidePrice.Size = new System.Drawing.Size(139, 24);
            this.pnlHidePrice.TabIndex = 111;
            // 
            // pnlHideDate
            // 
            this.pnlHideDate.Location = new System.Drawing.Point(304, 82);
            this.pnlHideDate.Name = "pnlHideDate";
            this.pnlHideDate.Size = new System.Drawing.Size(156, 24);
            this.pnlHideDate.TabIndex = 112;
            // 
            // frmSavePageInQueryResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(468, 309);
            this.ControlBox = false;
            this.Controls.Add(this.pnlHideDate);
            this.Controls.Add(this.pnlHidePrice);
            this.Controls.Add(this.lblVariantField4);
            this.Controls.Add(this.lblVariantField3);
            this.Controls.Add(this.lblVariantField2);
            this.Controls.Add(this.lblVariantField1);
            this.Controls.Add(this.lblVariantField0);
            this.Controls.Add(this.txtVariantField4);
            this.Controls.Add(this.txtVariantField3);
            this.Controls.Add(this.txtVariantField2);
            this.Controls.Add(this.txtVariantField1);
            this.Controls.Add(this.txtVariantField0);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblPrice);
            this.Controls.Add(this.nudPrice);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.lblSite);
            this.Controls.Add(this.cboSite);
            this.Controls.Add(this.nudResultNumber);
            this.Controls.Add(this.lblResultNumber);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtPageAddress);
            this.Controls.Add(this.lblPageAddress);
            this.Controls.Add(this.lblCurrentQuery);
            this.Controls.Add(this.lblCurrentQueryCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSavePageInQueryResults";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Uložit stránku do výsledků aktuálního dotazu";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.nudResultNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrice)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCurrentQueryCaption;
        private System.Windows.Forms.Label lblCurrentQuery;
        private System.Windows.Forms.Label lblPageAddress;
        private System.Windows.Forms.TextBox txtPageAddress;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblResultNumber;
        private System.Windows.Forms.NumericUpDown nudResultNumber;
        private System.Windows.Forms.ComboBox cboSite;
        private System.Windows.Forms.Label lblSite;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.NumericUpDown nudPrice;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtVariantField0;
        private System.Windows.Forms.TextBox txtVariantField1;
        private System.Windows.Forms.TextBox txtVariantField2;
        private System.Windows.Forms.TextBox txtVariantField3;
        private System.Windows.Forms.TextBox txtVariantField4;
        private System.Windows.Forms.Label lblVariantField0;
        private System.Windows.Forms.Label lblVariantField1;
        private System.Windows.Forms.Label lblVariantField2;
        private System.Windows.Forms.Label lblVariantField3;
        private System.Windows.Forms.Label lblVariantField4;
        private System.Windows.Forms.Panel pnlHidePrice;
        private System.Windows.Forms.Panel pnlHideDate;

    }
}
