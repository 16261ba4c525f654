using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using calvoDor.ProFi.Business;

namespace calvoDor.ProFi.Client
{
	/// <summary>
	/// Raised after a filter is created, renamed, deleted or saved automatically.
	/// </summary>
	public delegate void delFiltersUpdatedEventHandler();

	/// <summary>
	/// Okno pro tvorbu filtrù pro dotazy.
	/// </summary>
	public class frmUserFilters : System.Windows.Forms.Form
	{
        // **********************
        // Deklarace událostí.
        // **********************

        public event delFiltersUpdatedEventHandler FiltersUpdated;

        // *************************************
        // Veřejné a chráněné proměnné
        // *************************************

        /// <summary>
        /// Tabulka se slovy vybraného filtru.
        /// </summary>
        protected System.Data.DataTable m_oDataTableOfWords;

        /// <summary>
        /// Instance třídy clsQueryManager.
        /// </summary>
        protected clsQueryManager m_oQueryManager;
        /// <summary>
        /// This must be set before the form loads, because Load reads the filters through it.
        /// </summary>
        public clsQueryManager QueryManager
        {
            get { return m_oQueryManager; }
            set { m_oQueryManager = value; }
        }

        protected string m_sUserID = "";
        public string UserID
        {
            get { return m_sUserID; }
            set { m_sUserID = value; }
        }

        protected clsBusinessUserFilter m_oCurrentQueryBUF;

        /// <summary>
        /// Stav formuláře: 'c' vytváření nového filtru, 'r' přejmenování filtru.
        /// </summary>
        protected char m_chFormState = ' ';

        // ***********************
        // Interní promìnné
        // ***********************

        /// <summary>
        /// Indikátor neuložených změn ve vybraném filtru.
        /// </summary>
        protected bool m_bUnsavedChanges;

        /// <summary>
        /// Pole kódů pro volbu položek, které se mají ponechat.
        /// </summary>
        protected string[] m_aCodesItemsToKeep = { "s", "a", "n" };

        /// <summary>
        /// Prvek kolekce pro komponenty, včetně použitých.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Ovládací prvek pro vytváøení a pøejmenování prvku formuláøe
        /// pro vybírání aktuálnì používaného filtru.
        /// </summary>
        private System.Windows.Forms.TextBox txtNewUserFilterName;

        /// <summary>
        /// Jméno filtru.
        /// </summary>
        private System.Windows.Forms.Label lblFilterName;

        /// <summary>
        /// Tlaèítko pro pøidání filtru.
        /// </summary>
        private System.Windows.Forms.Button btnCreateNewUserFilter;

        /// <summary>
        /// Pole pro vybírání aktuálnì používaného filtru.
        /// </summary>
        private System.Windows.Forms.ComboBox cboUserFilterName;

        private System.Windows.Forms.ComboBox cboItemsToBeLeft;
        private System.Windows.Forms.Label lblLeaveItemsThat;
        private System.Windows.Forms.Label lblOfTheExpressionsInTheList;
        private System.Windows.Forms.ComboBox cboHideOrDelete;
        private System.Windows.Forms.CheckBox chkCaseSensitive;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridView dgvUserFilterWords;
        private System.Windows.Forms.Button btnConfirmCreation;
        private System.Windows.Forms.Button btnCancelCreation;
        private System.Windows.Forms.Button btnRenameFilter;
        private System.Windows.Forms.Button btnDeleteFilter;

        // ***********
        // Konec deklarace
        // ***********

        /// <summary>
        /// Konstruktor okna pro tvorbu filtrù pro dotazy.
        /// </summary>
        public frmUserFilters()
		{
            // Inicializace komponent formuláøe.
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.lblFilterName = new System.Windows.Forms.Label();
            this.btnCreateNewUserFilter = new System.Windows.Forms.Button();
            this.cboUserFilterName = new System.Windows.Forms.ComboBox();
            this.txtNewUserFilterName = new System.Windows.Forms.TextBox();
            this.cboItemsToBeLeft = new System.Windows.Forms.ComboBox();
            this.lblLeaveItemsThat = new System.Windows.Forms.Label();
            this.lblOfTheExpressionsInTheList = new System.Windows.Forms.Label();
            this.cboHideOrDelete = new System.Windows.Forms.ComboBox();
            this.chkCaseSensitive = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.dgvUserFilterWords = new System.Windows.Forms.DataGridView();
            this.btnConfirmCreation = new System.Windows.Forms.Button();
            this.btnCancelCreation = new System.Windows.Forms.Button();
            this.btnRenameFilter = new System.Windows.Forms.Button();
            this.btnDeleteFilter = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvUserFilterWords)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFilterName
            // 
            this.lblFilterName.AutoSize = true;
            this.lblFilterName.Location = new System.Drawing.Point(12, 17);
            this.lblFilterName.Name = "lblFilterName";
            this.lblFilterName.Size = new System.Drawing.Size(60, 13);
            this.lblFilterName.TabIndex = 0;
            this.lblFilterName.Text = "Název filtru";
            // 
            // btnCreateNewUserFilter
            // 
            this.btnCreateNewUserFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreateNewUserFilter.Location = new System.Drawing.Point(703, 12);
            this.btnCreateNewUserFilter.Name = "btnCreateNewUserFilter";
            this.btnCreateNewUserFilter.Size = new System.Drawing.Size(77, 23);
            this.btnCreateNewUserFilter.TabIndex = 1;
            this.btnCreateNewUserFilter.Text = "Vytvořit &nový";
            this.btnCreateNewUserFilter.UseVisualStyleBackColor = true;
            this.btnCreateNewUserFilter.Click += new System.EventHandler(this.btnCreateNewUserFilter_Click);
            // 
            // cboUserFilterName
            // 
            this.cboUserFilterName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboUserFilterName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUserFilterName.FormattingEnabled = true;
            this.cboUserFilterName.Location = new System.Drawing.Point(78, 14);
            this.cboUserFilterName.Name = "cboUserFilterName";
            this.cboUserFilterName.Size = new System.Drawing.Size(619, 21);
            this.cboUserFilterName.TabIndex = 2;
            this.cboUserFilterName.SelectedIndexChanged += new System.EventHandler(this.cboUserFilterName_SelectedIndexChanged);
            this.cboUserFilterName.DropDown += new System.EventHandler(this.cboUserFilterName_DropDown);
            this.cboUserFilterName.Enter += new System.EventHandler(this.cboUserFilterName_DropDown);
            // 
            // txtNewUserFilterName
            // 
            this.txtNewUserFilterName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNewUserFilterName.Location = new System.Drawing.Point(78, 14);
            this.txtNewUserFilterName.Name = "txtNewUserFilterName";
            this.txtNewUserFilterName.Size = new System.Drawing.Size(619, 20);
            this.txtNewUserFilterName.TabIndex = 3;
            this.txtNewUserFilterName.Visible = false;
            this.txtNewUserFilterName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNewUserFilterName_KeyDown);
            // 
            // cboItemsToBeLeft
            // 
            this.cboItemsToBeLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboItemsToBeLeft.FormattingEnabled = true;
            this.cboItemsToBeLeft.Items.AddRange(new object[] {
            "obsahují některý",
            "obsahují všechny",
            "neobsahují žádný"});
            this.cboItemsToBeLeft.Location = new System.Drawing.Point(140, 42);
            this.cboItemsToBeLeft.Name = "cboItemsToBeLeft";
            this.cboItemsToBeLeft.Size = new System.Drawing.Size(120, 21);
            this.cboItemsToBeLeft.TabIndex = 4;
            this.cboItemsToBeLeft.SelectedIndexChanged += new System.EventHandler(this.cboItemsToBeLeft_SelectedIndexChanged);
            // 
            // lblLeaveItemsThat
            // 
            this.lblLeaveItemsThat.AutoSize = true;
            this.lblLeaveItemsThat.Location = new System.Drawing.Point(12, 45);
            this.lblLeaveItemsThat.Name = "lblLeaveItemsThat";
            this.lblLeaveItemsThat.Size = new System.Drawing.Size(122, 13);
            this.lblLeaveItemsThat.TabIndex = 5;
            this.lblLeaveItemsThat.Text = "Ponechat položky, které";
            // 
            // lblOfTheExpressionsInTheList
            // 
            this.lblOfTheExpressionsInTheList.AutoSize = true;
            this.lblOfTheExpressionsInTheList.Location = new System.Drawing.Point(266, 45);
            this.lblOfTheExpressionsInTheList.Name = "lblOfTheExpressionsInTheList";
            this.lblOfTheExpressionsInTheList.Size = new System.Drawing.Size(139, 13);
            this.lblOfTheExpressionsInTheList.TabIndex = 6;
            this.lblOfTheExpressionsInTheList.Text = "z výrazů v seznamu, ostatní";
            // 
            // cboHideOrDelete
            // 
            this.cboHideOrDelete.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHideOrDelete.FormattingEnabled = true;
            this.cboHideOrDelete.Items.AddRange(new object[] {
            "skrýt",
            "smazat"});
            this.cboHideOrDelete.Location = new System.Drawing.Point(411, 42);
            this.cboHideOrDelete.Name = "cboHideOrDelete";
            this.cboHideOrDelete.Size = new System.Drawing.Size(70, 21);
            this.cboHideOrDelete.TabIndex = 7;
            this.cboHideOrDelete.SelectedIndexChanged += new System.EventHandler(this.cboHideOrDelete_SelectedIndexChanged);
            // 
            // chkCaseSensitive
            // 
            this.chkCaseSensitive.AutoSize = true;
            this.chkCaseSensitive.Location = new System.Drawing.Point(15, 69);
            this.chkCaseSensitive.Name = "chkCaseSensitive";
            this.chkCaseSensitive.Size = new System.Drawing.Size(182, 17);
            this.chkCaseSensitive.TabIndex = 9;
            this.chkCaseSensitive.Text = "&Rozlišovat velká a malá písmena";
            this.chkCaseSensitive.UseVisualStyleBackColor = true;
            this.chkCaseSensitive.CheckStateChanged += new System.EventHandler(this.chkCaseSensitive_CheckStateChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(705, 538);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "&Zavřít okno";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // dgvUserFilterWords
            // 
            this.dgvUserFilterWords.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvUserFilterWords.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvUserFilterWords.ColumnHeadersVisible = false;
            this.dgvUserFilterWords.Location = new System.Drawing.Point(15, 99);
            this.dgvUserFilterWords.Name = "dgvUserFilterWords";
            this.dgvUserFilterWords.Size = new System.Drawing.Size(765, 433);
            this.dgvUserFilterWords.TabIndex = 13;
            this.dgvUserFilterWords.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvUserFilterWords_CellValueChanged);
            this.dgvUserFilterWords.SizeChanged += new System.EventHandler(this.dgvUserFilterWords_SizeChanged);
            this.dgvUserFilterWords.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvUserFilterWords_RowsAdded);
            this.dgvUserFilterWords.RowHeadersWidthChanged += new System.EventHandler(this.dgvUserFilterWords_RowHeadersWidthChanged);
            this.dgvUserFilterWords.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvUserFilterWords_RowsRemoved);
            this.dgvUserFilterWords.DataSourceChanged += new System.EventHandler(this.dgvUserFilterWords_DataSourceChanged);
            // 
            // btnConfirmCreation
            // 
            this.btnConfirmCreation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConfirmCreation.Location = new System.Drawing.Point(703, 12);
            this.btnConfirmCreation.Name = "btnConfirmCreation";
            this.btnConfirmCreation.Size = new System.Drawing.Size(77, 23);
            this.btnConfirmCreation.TabIndex = 14;
            this.btnConfirmCreation.Text = "&Potvrdit";
            this.btnConfirmCreation.UseVisualStyleBackColor = true;
            this.btnConfirmCreation.Visible = false;
            this.btnConfirmCreation.Click += new System.EventHandler(this.btnConfirmCreation_Click);
            // 
            // btnCancelCreation
            // 
            this.btnCancelCreation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelCreation.Location = new System.Drawing.Point(703, 41);
            this.btnCancelCreation.Name = "btnCancelCreation";
            this.btnCancelCreation.Size = new System.Drawing.Size(77, 23);
            this.btnCancelCreation.TabIndex = 15;
            this.btnCancelCreation.Text = "Z&rušit";
            this.btnCancelCreation.UseVisualStyleBackColor = true;
            this.btnCancelCreation.Visible = false;
            this.btnCancelCreation.Click += new System.EventHandler(this.btnCancelCreation_Click);
            // 
            // btnRenameFilter
            // 
            this.btnRenameFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRenameFilter.Enabled = false;
            this.btnRenameFilter.Location = new System.Drawing.Point(703, 41);
            this.btnRenameFilter.Name = "btnRenameFilter";
            this.btnRenameFilter.Size = new System.Drawing.Size(77, 23);
            this.btnRenameFilter.TabIndex = 16;
            this.btnRenameFilter.Text = "&Přejmenovat";
            this.btnRenameFilter.UseVisualStyleBackColor = true;
            this.btnRenameFilter.Click += new System.EventHandler(this.btnRenameFilter_Click);
            // 
            // btnDeleteFilter
            // 
            this.btnDeleteFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteFilter.Location = new System.Drawing.Point(703, 70);
            this.btnDeleteFilter.Name = "btnDeleteFilter";
            this.btnDeleteFilter.Size = new System.Drawing.Size(77, 23);
            this.btnDeleteFilter.TabIndex = 17;
            this.btnDeleteFilter.Text = "S&mazat";
            this.btnDeleteFilter.UseVisualStyleBackColor = true;
            this.btnDeleteFilter.Click += new System.EventHandler(this.btnDeleteFilter_Click);
            // 
            // frmUserFilters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.ControlBox = false;
            this.Controls.Add(this.btnDeleteFilter);
            this.Controls.Add(this.btnRenameFilter);
            this.Controls.Add(this.btnCancelCreation);
            this.Controls.Add(this.dgvUserFilterWords);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.chkCaseSensitive);
            this.Controls.Add(this.cboHideOrDelete);
            this.Controls.Add(this.lblOfTheExpressionsInTheList);
            this.Controls.Add(this.lblLeaveItemsThat);
            this.Controls.Add(this.cboItemsToBeLeft);
            this.Controls.Add(this.cboUserFilterName);
            this.Controls.Add(this.txtNewUserFilterName);
            this.Controls.Add(this.btnCreateNewUserFilter);
            this.Controls.Add(this.lblFilterName);
            this.Controls.Add(this.btnConfirmCreation);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(584, 161);
            this.Name = "frmUserFilters";
            this.ShowInTaskbar = false;
            this.Text = "Uživatelský filtr";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmUserFilters_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvUserFilterWords)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Funkce reagující na událost vzniklou nahráním okna pro manipulaci uživatelských filtrù.
        /// </summary>
        /// <param name="sender">Plnohodnotný objekt vyvolávající událost.</param>
        /// <param name="e">Parametry události.</param>
        private void frmUserFilters_Load(object sender, System.EventArgs e)
        {
            cboItemsToBeLeft.SelectedIndex = 0;
            cboHideOrDelete.SelectedIndex = 0;

            cboUserFilterName.Items.Clear();
            cboUserFilterName.ValueMember = "ID";
            cboUserFilterName.DisplayMember = "Name";

            clsBusinessUserFilter[] oBUF = m_oQueryManager.GetUserFilters();
            cboUserFilterName.Items.AddRange(oBUF);
            if (cboUserFilterName.Items.Count > 0)
            {
                cboUserFilterName.SelectedIndex = 0;
            }

            SetEnabledStates();
            // This must run after the combo setup, so it also clears the unsaved flag raised by
            // the index changes above. With no filters it clears the grid.
            DisplaySelectedUserFilter();
        }

        private void SetEnabledStates()
        {
            // The name combo stays disabled while there are no filters. The other controls need a
            // selected filter.
            cboUserFilterName.Enabled = cboUserFilterName.Items.Count > 0;
            btnRenameFilter.Enabled = !(cboUserFilterName.SelectedItem == null);
            btnDeleteFilter.Enabled = !(cboUserFilterName.SelectedItem == null);
            cboItemsToBeLeft.Enabled = !(cboUserFilterName.SelectedItem == null);
            cboHideOrDelete.Enabled = !(cboUserFilterName.SelectedItem == null);
            chkCaseSensitive.Enabled = !(cboUserFilterName.SelectedItem == null);
        }
        private clsBusinessUserFilter GetSelectedFilter()
        {
            // This gives null when nothing is selected.
            return cboUserFilterName.SelectedItem as clsBusinessUserFilter;
        }

        /// <summary>
        /// Funkce pro převedení kódu na index v poli kódů ponechaných položek.
        /// </summary>
        /// <param name="sCode">Kód volby ponechaných položek.</param>
        /// <returns>Index kódu v poli kódů ponechaných položek, nebo -1.</returns>
        private int CodeToIndex(string sCode)
        {
            // The result stays -1 when the code isn't in the array.
            int iRetVal = -1;

            for (int i = 0; i < m_aCodesItemsToKeep.Length; i++)
            {
                if (m_aCodesItemsToKeep[i] == sCode)
                {
                    iRetVal = i;
                    break;
                }
            }

            return iRetVal;
        }

        private void DisplaySelectedUserFilter()
        {
            clsBusinessUserFilter oBUF = GetSelectedFilter();
            if (cboUserFilterName.SelectedItem != null)
            {
                m_oDataTableOfWords = m_oQueryManager.GetDataTableWithUserFilterWords(oBUF.ID);
                // The grid is unbound first and then bound to the new table. Both assignments
                // raise DataSourceChanged, which sizes the column again.
                dgvUserFilterWords.DataSource = null;
                dgvUserFilterWords.DataSource = m_oDataTableOfWords;

                // The reverse mapping of the codes. For example, "a" gives 1, the second item. A
                // code missing from the array gives -1, which leaves the combo with no selection.
                cboItemsToBeLeft.SelectedIndex = CodeToIndex(oBUF.ItemsToKeep);
                // Index 1 is the second item of cboHideOrDelete; this must agree with SaveFilter.
                cboHideOrDelete.SelectedIndex = (oBUF.DeleteResults) ? 1 : 0;
                chkCaseSensitive.Checked = oBUF.CaseSensitive;
            }
            else
            {
                dgvUserFilterWords.DataSource = null;
            }

            // Binding the grid and setting the combo boxes above raises the change handlers, which
            // all set the unsaved flag. The flag is cleared last so that a freshly loaded filter
            // doesn't count as changed and gets saved again.
            m_bUnsavedChanges = false;
        }

        /// <summary>
        /// Akce pro uzavøení pracovního okna.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Pending changes are saved before the window closes.
            UnsavedChangesAlert();
            Close();
            Dispose();
        }

        private void cboUserFilterName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            DisplaySelectedUserFilter();
        }

        /// <summary>
        /// Funkce pro pøepínání operaèního módu pro vytváøení nového filtru/pøejmenování existujícího pro uloení.
        /// </summary>
        /// <param name="bState">Režim pro vytváøení nového filtru kvùli uloení.</param>
        private void SwitchFilterCreationMode(bool bState)
        {
            cboUserFilterName.Visible = !bState;
            txtNewUserFilterName.Visible = bState;
            btnCreateNewUserFilter.Visible = !bState;
            btnRenameFilter.Visible = !bState;
            // Unlike rename, the delete button is also hidden when no filter is selected.
            btnDeleteFilter.Visible = !bState && cboUserFilterName.SelectedItem != null;
            btnConfirmCreation.Visible = bState;
            btnCancelCreation.Visible = bState;

            // The grid and options stay locked while a name is typed, so no edit can happen in the
            // middle of a create or rename.
            cboItemsToBeLeft.Enabled = !bState;
            cboHideOrDelete.Enabled = !bState;
            dgvUserFilterWords.Enabled = !bState;
            btnCancel.Enabled = !bState;
        }
        /// <summary>
        /// Akce pro pøipravení na vytvoøení nového filtru.
        /// </summary>
        private void btnCreateNewUserFilter_Click(object sender, System.EventArgs e)
        {
            UnsavedChangesAlert();
            m_chFormState = 'c';
            txtNewUserFilterName.Text = "";
            SwitchFilterCreationMode(true);
            txtNewUserFilterName.Select();
        }

        /// <summary>
        /// Akce pøi potvrzení vytvoøení nového filtru nebo akce pøejmenování existujícího filtru.
        /// </summary>
        private void btnConfirmCreation_Click(object sender, System.EventArgs e)
        {
            ConfirmCreation();
        }
        private void ConfirmCreation()
        {
            SwitchFilterCreationMode(false);

            clsBusinessUserFilter oBUF = null;
            switch (m_chFormState)
            {
                case 'c':
                    {
                        oBUF = m_oQueryManager.CreateNewBusinessUserFilter();
                        oBUF.Name = txtNewUserFilterName.Text;
                        oBUF.Create();
                        cboUserFilterName.Items.Add(oBUF);
                        cboUserFilterName.SelectedItem = oBUF;
                        // The first call ran before the new filter was selected. This call
                        // recomputes the delete button's visibility with the new selection.
                        SwitchFilterCreationMode(false);
                        SetEnabledStates();
                        System.Windows.Forms.Application.DoEvents();
                        DisplaySelectedUserFilter();
                    }
                    break;
                case 'r':
                    {
                        oBUF = GetSelectedFilter();
                        oBUF.Name = txtNewUserFilterName.Text;
                        oBUF.Save();
                        // The item is removed and inserted again at the same position so the combo
                        // shows the new name. Removing the selected item clears the selection,
                        // which is restored next and reloads the filter.
                        int iIndex = cboUserFilterName.Items.IndexOf(oBUF);
                        cboUserFilterName.Items.Remove(oBUF);
                        cboUserFilterName.Items.Insert(iIndex, oBUF);
                        cboUserFilterName.SelectedItem = oBUF;
                        SwitchFilterCreationMode(false);
                    }
                    break;
            }

            // Both Enter in the name box and the confirm button end here. Resetting the state
            // stops a later confirmation from repeating the create or rename.
            m_chFormState = ' ';

            if (FiltersUpdated != null)
            {
                FiltersUpdated();
            }

            // The name box has just been hidden, so focus moves to the grid.
            dgvUserFilterWords.Select();
        }

        /// <summary>
        /// Akce pro zrušení pøipravovaného vytvoøení nového filtru.
        /// </summary>
        private void btnCancelCreation_Click(object sender, System.EventArgs e)
        {
            SwitchFilterCreationMode(false);
            SetEnabledStates();
            m_chFormState = ' ';
        }

        /// <summary>
        /// Akce pro pøipravení na pøejmenování aktuálního filtru.
        /// </summary>
        private void btnRenameFilter_Click(object sender, System.EventArgs e)
        {
            UnsavedChangesAlert();
            m_chFormState = 'r';
            // This assumes a filter is selected; SetEnabledStates enables the rename button only
            // in that case.
            txtNewUserFilterName.Text = GetSelectedFilter().Name;
            SwitchFilterCreationMode(true);
            txtNewUserFilterName.Select();
            // The whole old name is selected so that typing replaces it.
            txtNewUserFilterName.Select(0, txtNewUserFilterName.Text.Length);
        }

        /// <summary>
        /// Akce pro smazání aktuálního filtru.
        /// </summary>
        private void btnDeleteFilter_Click(object sender, System.EventArgs e)
        {
            clsBusinessUserFilter oBUF = GetSelectedFilter();
            if (System.Windows.Forms.MessageBox.Show("Chcete smazat filtr \"" +
                oBUF.Name + "\"?", "Potvrďte smazání filtru", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                string sFilterID = oBUF.ID;
                int iIndex = cboUserFilterName.Items.IndexOf(oBUF);
                // The filter's words are removed before the filter itself.
                m_oQueryManager.DeleteAllFilterWords(sFilterID);
                oBUF.Delete();
                cboUserFilterName.Items.Remove(oBUF);

                if (cboUserFilterName.Items.Count > 0)
                {
                    // The selection stays at the same position, or moves to the new last item if
                    // the deleted one was last. For example, deleting index 2 of 3 items leaves 2
                    // items and selects index 1.
                    while ((iIndex >= cboUserFilterName.Items.Count) && (iIndex > 0))
                    {
                         iIndex--;
                    }

                    cboUserFilterName.SelectedIndex = iIndex;
                }

                // With the list now empty, this clears the grid, and SetEnabledStates disables the
                // filter controls.
                DisplaySelectedUserFilter();
                SetEnabledStates();

                // Queries that use the filter are detached before listeners are notified.
                m_oQueryManager.DisconnectFilterFromAllQueries(sFilterID);

                if (FiltersUpdated != null)
                {
                    FiltersUpdated();
                }
            }
        }

        /// <summary>
        /// Akce pro ulození pøipraveného nebo upraveného filtru.
        /// </summary>
        private void btnSaveFilter_Click(object sender, System.EventArgs e)
        {
            SaveFilter();
        }
        private void SaveFilter()
        {
            clsBusinessUserFilter oBUF = GetSelectedFilter();

            // The position in the combo picks the code by index, so the item order of
            // cboItemsToBeLeft must match m_aCodesItemsToKeep. For example, index 2 gives "n".
            oBUF.ItemsToKeep = m_aCodesItemsToKeep[cboItemsToBeLeft.SelectedIndex];
            oBUF.DeleteResults = (cboHideOrDelete.SelectedIndex == 1);
            oBUF.CaseSensitive = chkCaseSensitive.Checked;

            oBUF.Save();

            // Saving replaces the whole word list: every stored word is removed, and one word is
            // created for each non-empty grid row.
            m_oQueryManager.DeleteAllFilterWords(oBUF.ID);

            // Slova se čtou z tabulky, jak ji uživatel vidí, i se slovem rozepsaným v editoru; prázdné řádky se neukládají.
            foreach (DataGridViewRow oRow in dgvUserFilterWords.Rows)
            {
                string sWord = Convert.ToString(oRow.Cells[0].EditedFormattedValue);
                if (sWord == "")
                    continue;
                clsBusinessUserFilterWord oBFW = m_oQueryManager.CreateNewBusinessUserFilterWord();
                oBFW.FilterID = oBUF.ID;
                oBFW.Name = sWord;
                oBFW.Create();
            }

            m_bUnsavedChanges = false;
        }

        private void AdjustGridColumnWidth()
        {
            if (dgvUserFilterWords.Columns.Count > 0)
            {
                // The single column fills the width left beside the row headers. For example, a
                // grid 765 wide with 41-pixel headers gives 722.
                dgvUserFilterWords.Columns[0].Width = dgvUserFilterWords.Width
                    - dgvUserFilterWords.RowHeadersWidth - 2;
            }
        }

        private void dgvUserFilterWords_DataSourceChanged(object sender, System.EventArgs e)
        {
            AdjustGridColumnWidth();
        }

        private void dgvUserFilterWords_SizeChanged(object sender, System.EventArgs e)
        {
            AdjustGridColumnWidth();
        }

        private void dgvUserFilterWords_RowHeadersWidthChanged(object sender, System.EventArgs e)
        {
            AdjustGridColumnWidth();
        }

        /// <summary>
        /// Akce reagující na zmìnu hodnoty buòky.
        /// </summary>
        private void dgvUserFilterWords_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Any edit in the grid marks the filter for automatic saving.
            m_bUnsavedChanges = true;
        }

        /// <summary>
        /// Akce reagující na pøidání nového øádku.
        /// </summary>
        private void dgvUserFilterWords_RowsAdded(object sender, System.Windows.Forms.DataGridViewRowsAddedEventArgs e)
        {
            m_bUnsavedChanges = true;
        }

        /// <summary>
        /// Akce reagující na smazání øádku.
        /// </summary>
        private void dgvUserFilterWords_RowsRemoved(object sender, System.Windows.Forms.DataGridViewRowsRemovedEventArgs e)
        {
            m_bUnsavedChanges = true;
        }

        /// <summary>
        /// Akce reagující na změnu v poli pro volbu ponechaných položek.
        /// </summary>
        private void cboItemsToBeLeft_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            m_bUnsavedChanges = true;
        }

        /// <summary>
        /// Akce reagující na zmìnu v poli pro vybírání œpùsobu použití filtru.
        /// </summary>
        private void cboHideOrDelete_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            m_bUnsavedChanges = true;
        }

        /// <summary>
        /// Akce reagující na zmìnu citlivosti na velká a malá písmena pøi porovnávání filtrù.
        /// </summary>
        private void chkCaseSensitive_CheckStateChanged(object sender, System.EventArgs e)
        {
            m_bUnsavedChanges = true;
        }

        private void cboUserFilterName_DropDown(object sender, System.EventArgs e)
        {
            // This is wired to both DropDown and Enter so edits are saved before the selection can
            // change. SelectedIndexChanged reloads the grid from storage, which would drop unsaved
            // words.
            UnsavedChangesAlert();
        }

        private void UnsavedChangesAlert()
        {
            // No question is asked here. Pending changes of the selected filter are saved
            // outright, and listeners are told about it.
            if ((cboUserFilterName.SelectedItem != null) && m_bUnsavedChanges)
            {
                SaveFilter();

                if (FiltersUpdated != null)
                {
                    FiltersUpdated();
                }
            }
        }

        /// <summary>
        /// Pending changes are saved before switching. An unknown ID leaves the current selection
        /// as it is.
        /// </summary>
        public void SelectFilter(string sUserFilterID)
        {
            UnsavedChangesAlert();

            foreach (clsBusinessUserFilter oBUF in cboUserFilterName.Items)
            {
                if (oBUF.ID == sUserFilterID)
                {
                    cboUserFilterName.SelectedItem = oBUF;
                    break;
                }
            }
        }

        private void txtNewUserFilterName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter confirms the name the same way the confirm button does.
            if (e.KeyCode == Keys.Return)
            {
                ConfirmCreation();
            }
        }
    }
}
