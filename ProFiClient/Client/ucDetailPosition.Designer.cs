namespace calvoDor.ProFi.Client
{
    partial class ucDetailPosition
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucDetailPosition));
            this.tabDetails = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tbBonus = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tbRequirement = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tbNotes = new System.Windows.Forms.TextBox();
            this.rtbDetail = new System.Windows.Forms.RichTextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnSaveNote = new System.Windows.Forms.Button();
            this.lblCena = new GrowLabel();
            this.lblNadpisCena = new GrowLabel();
            this.lblDetail = new GrowLabel();
            this.lName = new GrowLabel();
            this.lCompany = new GrowLabel();
            this.lDate = new GrowLabel();
            this.lLocation = new GrowLabel();
            this.lblPoznamky = new GrowLabel();
            this.pnlHiddenControls = new System.Windows.Forms.Panel();
            this.tabDetails.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlHiddenControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabDetails
            // 
            this.tabDetails.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabDetails.Controls.Add(this.tabPage1);
            this.tabDetails.Controls.Add(this.tabPage2);
            this.tabDetails.Controls.Add(this.tabPage3);
            this.tabDetails.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tabDetails.HotTrack = true;
            this.tabDetails.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tabDetails.Location = new System.Drawing.Point(0, 62);
            this.tabDetails.Margin = new System.Windows.Forms.Padding(0);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.SelectedIndex = 0;
            this.tabDetails.Size = new System.Drawing.Size(312, 157);
            this.tabDetails.TabIndex = 5;
            this.tabDetails.Visible = false;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tbBonus);
            this.tabPage1.Location = new System.Drawing.Point(4, 26);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(304, 127);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Bonusy";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tbBonus
            // 
            this.tbBonus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbBonus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbBonus.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbBonus.Location = new System.Drawing.Point(3, 3);
            this.tbBonus.Multiline = true;
            this.tbBonus.Name = "tbBonus";
            this.tbBonus.ReadOnly = true;
            this.tbBonus.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbBonus.Size = new System.Drawing.Size(298, 121);
            this.tbBonus.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tbRequirement);
            this.tabPage2.Location = new System.Drawing.Point(4, 26);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(304, 127);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Požadavky";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tbRequirement
            // 
            this.tbRequirement.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbRequirement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbRequirement.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbRequirement.Location = new System.Drawing.Point(3, 3);
            this.tbRequirement.Multiline = true;
            this.tbRequirement.Name = "tbRequirement";
            this.tbRequirement.ReadOnly = true;
            this.tbRequirement.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbRequirement.Size = new System.Drawing.Size(298, 121);
            this.tbRequirement.TabIndex = 1;
            // 
            // tabPage3
            // 
            this.tabPage3.Location = new System.Drawing.Point(4, 26);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(304, 127);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Poznámky";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // tbNotes
            // 
            this.tbNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNotes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbNotes.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbNotes.Location = new System.Drawing.Point(3, 28);
            this.tbNotes.Multiline = true;
            this.tbNotes.Name = "tbNotes";
            this.tbNotes.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbNotes.Size = new System.Drawing.Size(306, 187);
            this.tbNotes.TabIndex = 6;
            this.toolTip1.SetToolTip(this.tbNotes, "Do tohoto pole můžete vepsat svoje poznámky.");
            // 
            // rtbDetail
            // 
            this.rtbDetail.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.rtbDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbDetail.Location = new System.Drawing.Point(0, 0);
            this.rtbDetail.Name = "rtbDetail";
            this.rtbDetail.ReadOnly = true;
            this.rtbDetail.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtbDetail.Size = new System.Drawing.Size(359, 219);
            this.rtbDetail.TabIndex = 10;
            this.rtbDetail.Text = "";
            this.toolTip1.SetToolTip(this.rtbDetail, "Poklepáním v tomto poli otevřete stránku tohoto výsledku v externím prohlížeči.");
            this.rtbDetail.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbDetail_LinkClicked);
            this.rtbDetail.DoubleClick += new System.EventHandler(this.rtbDetail_DoubleClick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(24, -8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(33, 34);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Location = new System.Drawing.Point(0, 27);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel1.Controls.Add(this.pnlHiddenControls);
            this.splitContainer1.Panel1.Controls.Add(this.rtbDetail);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnSaveNote);
            this.splitContainer1.Panel2.Controls.Add(this.lblPoznamky);
            this.splitContainer1.Panel2.Controls.Add(this.tbNotes);
            this.splitContainer1.Panel2.Controls.Add(this.tabDetails);
            this.splitContainer1.Size = new System.Drawing.Size(679, 221);
            this.splitContainer1.SplitterDistance = 361;
            this.splitContainer1.TabIndex = 7;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // btnSaveNote
            // 
            this.btnSaveNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveNote.Location = new System.Drawing.Point(234, 3);
            this.btnSaveNote.Name = "btnSaveNote";
            this.btnSaveNote.Size = new System.Drawing.Size(75, 23);
            this.btnSaveNote.TabIndex = 8;
            this.btnSaveNote.Text = "&Uložit";
            this.btnSaveNote.UseVisualStyleBackColor = true;
            this.btnSaveNote.Visible = false;
            this.btnSaveNote.Click += new System.EventHandler(this.btnSaveNote_Click);
            // 
            // lblCena
            // 
            this.lblCena.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCena.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCena.Location = new System.Drawing.Point(78, 176);
            this.lblCena.Name = "lblCena";
            this.lblCena.Size = new System.Drawing.Size(277, 0);
            this.lblCena.TabIndex = 9;
            this.lblCena.Visible = false;
            this.lblCena.TextChanged += new System.EventHandler(this.lblCena_TextChanged);
            this.lblCena.Click += new System.EventHandler(this.lblCena_Click);
            // 
            // lblNadpisCena
            // 
            this.lblNadpisCena.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblNadpisCena.Location = new System.Drawing.Point(22, 176);
            this.lblNadpisCena.Name = "lblNadpisCena";
            this.lblNadpisCena.Size = new System.Drawing.Size(351, 17);
            this.lblNadpisCena.TabIndex = 8;
            this.lblNadpisCena.Text = "Cena:";
            this.lblNadpisCena.Visible = false;
            // 
            // lblDetail
            // 
            this.lblDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDetail.Location = new System.Drawing.Point(23, 138);
            this.lblDetail.Name = "lblDetail";
            this.lblDetail.Size = new System.Drawing.Size(343, 13);
            this.lblDetail.TabIndex = 7;
            this.lblDetail.Text = "Detail                                                                                                .";
            this.lblDetail.Visible = false;
            // 
            // lName
            // 
            this.lName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lName.BackColor = System.Drawing.Color.Transparent;
            this.lName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lName.Font = new System.Drawing.Font("Arial", 12F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)
                            | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lName.Location = new System.Drawing.Point(63, 8);
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size(324, 18);
            this.lName.TabIndex = 0;
            this.lName.Text = "Název položky";
            this.toolTip1.SetToolTip(this.lName, "Název položky");
            this.lName.Visible = false;
            this.lName.Click += new System.EventHandler(this.lName_Click);
            // 
            // lCompany
            // 
            this.lCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lCompany.BackColor = System.Drawing.Color.Transparent;
            this.lCompany.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lCompany.Location = new System.Drawing.Point(21, 77);
            this.lCompany.Name = "lCompany";
            this.lCompany.Size = new System.Drawing.Size(345, 16);
            this.lCompany.TabIndex = 2;
            this.lCompany.Text = "COMPANY                                                               .";
            this.toolTip1.SetToolTip(this.lCompany, "Společnost");
            this.lCompany.Visible = false;
            // 
            // lDate
            // 
            this.lDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lDate.BackColor = System.Drawing.Color.Transparent;
            this.lDate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lDate.ForeColor = System.Drawing.Color.Green;
            this.lDate.Location = new System.Drawing.Point(21, 60);
            this.lDate.Name = "lDate";
            this.lDate.Size = new System.Drawing.Size(345, 16);
            this.lDate.TabIndex = 3;
            this.lDate.Text = "Datum                                                                     .";
            this.toolTip1.SetToolTip(this.lDate, "Datum vystavení");
            this.lDate.Visible = false;
            // 
            // lLocation
            // 
            this.lLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lLocation.BackColor = System.Drawing.Color.Transparent;
            this.lLocation.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lLocation.Location = new System.Drawing.Point(23, 107);
            this.lLocation.Name = "lLocation";
            this.lLocation.Size = new System.Drawing.Size(343, 14);
            this.lLocation.TabIndex = 4;
            this.lLocation.Text = "Lokace                                                                                            .";
            this.toolTip1.SetToolTip(this.lLocation, "Lokace");
            this.lLocation.Visible = false;
            // 
            // lblPoznamky
            // 
            this.lblPoznamky.AutoSize = true;
            this.lblPoznamky.Location = new System.Drawing.Point(4, 8);
            this.lblPoznamky.Name = "lblPoznamky";
            this.lblPoznamky.Size = new System.Drawing.Size(56, 13);
            this.lblPoznamky.TabIndex = 7;
            this.lblPoznamky.Text = "Poznámky";
            // 
            // pnlHiddenControls
            // 
            this.pnlHiddenControls.Controls.Add(this.pictureBox1);
            this.pnlHiddenControls.Controls.Add(this.lLocation);
            this.pnlHiddenControls.Controls.Add(this.lblCena);
            this.pnlHiddenControls.Controls.Add(this.lDate);
            this.pnlHiddenControls.Controls.Add(this.lblNadpisCena);
            this.pnlHiddenControls.Controls.Add(this.lCompany);
            this.pnlHiddenControls.Controls.Add(this.lblDetail);
            this.pnlHiddenControls.Controls.Add(this.lName);
            this.pnlHiddenControls.Location = new System.Drawing.Point(237, 8);
            this.pnlHiddenControls.Name = "pnlHiddenControls";
            this.pnlHiddenControls.Size = new System.Drawing.Size(100, 1);
            this.pnlHiddenControls.TabIndex = 11;
            this.pnlHiddenControls.Visible = false;
            // 
            // ucDetailPosition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.splitContainer1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ucDetailPosition";
            this.Size = new System.Drawing.Size(679, 248);
            this.Resize += new System.EventHandler(this.this_Resize);
            this.tabDetails.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.pnlHiddenControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GrowLabel lName;
        private GrowLabel lCompany;
        private GrowLabel lDate;
        private GrowLabel lLocation;
        private System.Windows.Forms.TabControl tabDetails;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox tbBonus;
        private System.Windows.Forms.TextBox tbRequirement;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private GrowLabel lblNadpisCena;
        private GrowLabel lblDetail;
        private GrowLabel lblCena;
        private GrowLabel lblPoznamky;
        private System.Windows.Forms.TextBox tbNotes;
        private System.Windows.Forms.Button btnSaveNote;
        private System.Windows.Forms.RichTextBox rtbDetail;
        private System.Windows.Forms.Panel pnlHiddenControls;
    }
}
