/*
 * Builds the search-criteria panels from a category's input parameters and runs the result grids
 * that sit in SandDock tabbed documents, one tab per query ID. Each tab's grid is found by its
 * control name "oDGV", and the tab's Tag holds the query ID, which the filtering, hiding, export
 * and closing code use to reach m_oQueryManager. Filtering works on the DataTable's
 * DefaultView.RowFilter, while in-grid search and hiding use the grid's own row selection. At
 * shutdown, toolbar positions and the dock layout are saved, and the dock windows are closed only
 * after any running searches report back through fProgress_OnProgressClosed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Text;
using System.Windows.Forms;
using System.IO;

using Storage  = calvoDor.ProFi.Storage;
using Business = calvoDor.ProFi.Business;

using TD.SandDock;

namespace calvoDor.ProFi.Client
{
    public partial class frmClient : System.Windows.Forms.Form
    {
		/// <summary>
		/// Privátní instanční metoda LoadControlsFromDatabase slouží pro načítání UI prvků. Metoda načítá parametry
		/// dané kategorie pomocí objektu 'm_oQueryManager' a vytváří z nich vstupní prvky vyhledávacích panelů.
		/// </summary>
		/// <param name="sCatID"></param>
        private void LoadControlsFromDatabase(string sCatID)
        {
			// Načtení vstupních parametrů pro danou kategorii.
            ArrayList arlBusinessInputParameters = m_oQueryManager.GetParametersForCategory(sCatID);
			
            // The manager wraps the whole parameter list. Inside the loop it is asked once per
            // search type for that type's ordered subset.
            Business.clsBusinessInputParameterManager manager = new Business.clsBusinessInputParameterManager(arlBusinessInputParameters);

			// Only the controls created in this call belong in this list, because FillControls
			// binds every ComboBox and ListBox it holds.
			m_arlInputControls.Clear();

            // The loop below switches SelectedIndex to each tab page in turn, so the user's tab is
            // saved here and put back at the end of every pass.
            TabPage oTabPageSave = tbcSearchCriteria.SelectedTab;
			
			// Typ vyhledávání 1 --> jednoduché vyhledávání, 2 --> rozšířené vyhledávání.
            for (int iSearchType = 1; iSearchType <= tbcSearchCriteria.TabPages.Count; iSearchType++)
            {
                tbcSearchCriteria.SelectedIndex = iSearchType - 1;
				
                // Search type 1 fills panelSimple and moves butSearch. Any other index fills
                // panelAdvanced and moves butSearchA.
                Panel oPanel = iSearchType == 1 ? panelSimple : panelAdvanced;
				
                Button oButton = iSearchType == 1 ? butSearch : butSearchA;
				
				// Okraj mezi prvky panelu.
                int PADDING = 6;
				
                // iTop is the running y coordinate. Each label and each control moves it down by
                // its own height plus PADDING, so with a 13-pixel label the control below it
                // starts at 6 + 13 + 6 = 25.
                int iTop = PADDING;
				
				var arrBusinessInputParameters = manager.GetOrderedListForSearchType(iSearchType);
				
				bool bFirstTextBoxProcessed = false;
				// The counter restarts for each panel, so label names are numbered 1, 2, 3…
				// separately in each panel. It counts every label, not rows.
				int iLabelsPerRow = 0;
				foreach (Business.clsBusinessInputParameter oBIP in arrBusinessInputParameters)             
                {
                    // The control type returned here picks the layout branches below: a label for
                    // every type except CheckBox, and a synonym button only for TextBox.
                    Control oControl = CreateControlFromBIP(oBIP);
					
					if ((oControl is TextBox) && (!bFirstTextBoxProcessed))
					{
						bFirstTextBoxProcessed = true;
					}
					
					// Pro všechny prvky kromě CheckBoxu je nad prvkem vykreslen popisek.
                    if (!(oControl is CheckBox))
					{
                        Label oLbl = new Label();
                        oLbl.Text = oBIP.Title;
                        iLabelsPerRow++;
                        // The third label in a panel gets the name "lbl_" plus the panel's Name
                        // plus "_3".
                        oLbl.Name = "lbl_" + oPanel.Name + "_" + iLabelsPerRow;
                        oPanel.Controls.Add(oLbl);
                        oLbl.Location = new Point(PADDING, iTop);
                        oLbl.Width = oPanel.Width - 2 * PADDING;
                        oLbl.AutoSize = true;
                        // Height is read after the label is added and set to AutoSize, so iTop
                        // moves by the label's actual height.
                        iTop += oLbl.Height + PADDING;
                    }
					
					// Vložení vstupního prvku do panelu pod popisek.
                    oPanel.Controls.Add(oControl);
                    // Only the input controls are collected here, not labels or synonym buttons.
                    // The list covers both panels.
                    m_arlInputControls.Add(oControl);
                    oControl.Location = new Point(PADDING, iTop);
					// U TextBoxu je ponecháno místo pro tlačítko synonym.
                    oControl.Width = oPanel.Width - 2 * PADDING - (PADDING + 4) - (((oControl is TextBox)) ? oControl.Height : 0 );

                    iTop += oControl.Height + PADDING;
					
					// K TextBoxu je přidáno tlačítko pro hledání synonym, které je povoleno jen při zadaném textu.
					if ( oControl is TextBox)
					{
						Button oButtonParams = new Button();
						oPanel.Controls.Add(oButtonParams);
						oButtonParams.Enabled = false;
						oButtonParams.Text = "?";
                        toolTip1.SetToolTip(oButtonParams, "hledat synonyma");
						oButtonParams.Size = new System.Drawing.Size(oControl.Height, oControl.Height);
						// The button starts at the text box's right edge. In the 300-pixel example
						// that is x = 6 + 258 = 264, and a 20-pixel button ends 16 pixels short of
						// the panel edge.
						oButtonParams.Location = new Point( oControl.Location.X + oControl.Width, oControl.Location.Y);
						// The text box and its button point at each other through Tag.
						// TextBoxInputControl_TextChanged relies on the text box's Tag being this
						// Button.
						oButtonParams.Tag = oControl;
						oControl.Tag = oButtonParams;
						// The button starts disabled, and this handler enables it as soon as the
						// text box holds any text.
						oControl.TextChanged += new EventHandler(TextBoxInputControl_TextChanged);
						// Because it is anchored to the right, the button stays next to the text
						// box's right end when the panel is resized.
						oButtonParams.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
						oButtonParams.Click += new EventHandler(btnSynonyms_Click);
						
					} 
                }

				// Tlačítko hledání je posunuto pod poslední prvek a panel je přizpůsoben obsahu.
				oButton.Location = new Point(oButton.Location.X, iTop);
				// The panel is sized to fit its content. With the last control ending at iTop =
				// 150, a 23-pixel button and PADDING 6, the height is 150 + 23 + 6 = 179.
				oPanel.Height = iTop + oButton.Height + PADDING;
				oPanel.Width = tbcSearchCriteria.Width - 2 * PADDING;
				
				// Labels were sized against the panel's old width, so they are widened again to
				// match the width just set.
				foreach (Control ctr in oPanel.Controls)
				{
					if (ctr is Label)
						ctr.Width = oPanel.Width - 2 * PADDING;
				}
				
				oPanel.Refresh();
				
                tbcSearchCriteria.SelectedTab = oTabPageSave;

				// This runs inside the loop, so the list controls collected so far are unbound and
				// bound again on every tab-page pass, and the search buttons are re-enabled each
				// time.
				FillControls();
                butSearch.Enabled = true;
                butSearchA.Enabled = true;
            }
        }

        /// <summary>
        /// Enables the synonym button stored in the sender's Tag only while the text box is not
        /// empty.
        /// </summary>
        private void TextBoxInputControl_TextChanged(object sender, EventArgs e)
		{
			(( sender as TextBox ).Tag as Button).Enabled = (sender as TextBox).Text != "";
		}

        /// <summary>
        /// Naplní seznamové vstupní prvky (ComboBox, ListBox) jejich položkami.
        /// </summary>
        private void FillControls()
        {
            // V cyklu prochází přes všechny kontroly.
            foreach(Control oControl in m_arlInputControls)
            {
                // Pokud se zjistí, že je kontrola ComboBox, pak je pomocí metody 'GetItemsForListControl' z instance
                // objektu 'oQueryManager' načtena potřebná data. Poté je načtená kolekce 'm_arl' nastavena jako
                // zdroj dat.
                if(oControl is ComboBox)
                {
                    ComboBox oCB = oControl as ComboBox;
                    
					// The old binding is cleared first, so that the DisplayMember and ValueMember
					// set below take effect when the new list is bound.
					if(oCB.DataSource != null)
						oCB.DataSource = null;

                    // The control's Tag is the key for fetching its items, so a ComboBox without a
                    // Tag throws here.
                    ArrayList arlItems = m_oQueryManager.GetItemsForListControl(oCB.Tag.ToString());
                    // A blank item is inserted at index 0, so every ComboBox offers an empty first
                    // choice. The ListBox branch below adds none.
                    arlItems.Insert(0, new Storage.clsStorageItem("",""));

                    oCB.DisplayMember = "Name";
                    oCB.ValueMember = "ID";
                    oCB.DataSource = arlItems;

                }

                // Stejný postup jako v případě kontrol typu ComboBox.
                if(oControl is ListBox)
                {
                    
                    ListBox oLB = oControl as ListBox;
					
					if (oLB.DataSource != null)
						oLB.DataSource = null;

                    // This uses the same Tag-keyed lookup as the ComboBox branch, but the list is
                    // bound without an empty leading item.
                    ArrayList arlItems = m_oQueryManager.GetItemsForListControl(oLB.Tag.ToString());
                    oLB.DisplayMember = "Name";
                    oLB.ValueMember = "ID";
                    oLB.DataSource = arlItems;
                }
            }
        }

        private void dgvResult_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {

        }

        /// <summary>
        /// Inicializuje vyhledávací bar a nastaví vizuální hodnoty na jejich
        /// default hodnoty.
        /// </summary>
        void InitSearchBar()
        {
            // Uses the active tab's grid, so when no result tab is active the null grid throws on
            // the row count.
            DataGridView dgv = GetCurrentGrid();
            
            tstxtSearchInResults.Enabled = dgv.Rows.Count > 0;
            tsbtnSearchInResults.Enabled = dgv.Rows.Count > 0;

            tstxtSearchInResults.Text = "";
            tslblNumberFound.Text = "";
            
        }

        void InitSearchBar(Business.clsBusinessQuery oBQuery)
        {
			// This overload takes the result count from the query itself instead of from a grid,
			// so it also works before any grid has been filled.
			int iResultsCount = oBQuery.ResultsCount;
			
            tstxtSearchInResults.Enabled = iResultsCount > 0;
            tsbtnSearchInResults.Enabled = iResultsCount > 0;

            tstxtSearchInResults.Text = "";
            tslblNumberFound.Text = "";
            
        }

        private void dgvResult_DataSourceChanged(object sender, EventArgs e)
        {
        }

        private void dgvResult_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private bool IsRowSelected(DataGridViewRow oRow)
        {
            try
            {
                // Row selection here is marked by cell 0's back colour, not by
                // DataGridView.Selected. A row whose cells cannot be read counts as not selected.
                return oRow.Cells[0].Style.BackColor == oSelectedRowColor;
            }
            catch
            {
                return false;
            }
        }

        private void ToggleRowSelection(DataGridViewRow oRow, bool bSelect)
        {
            try
            {
                // The old state is read before the row is recoloured, so the counter changes only
                // on a real transition.
                bool bOldState = IsRowSelected(oRow);

                foreach (DataGridViewCell c in oRow.Cells)
                {
                    c.Style.BackColor = bSelect ? oSelectedRowColor : oUnselectedRowColor;

                }

                // Selecting an unselected row adds one to the counter, and deselecting a selected
                // row subtracts one. Selecting an already selected row recolours it but leaves the
                // count unchanged.
                if (!bOldState)
                {
                    // Pokud nebyl řádek dříve vybrán a nyní je, navýšime hodnotu.
                    if (bSelect)
                        iNumberOfSelectedRows++;

                }

                if (bOldState)
                {
                    // Pokud byl řádek již dříve vybrán a nyní není, snížíme hodnotu
                    if (!bSelect)
                        iNumberOfSelectedRows--;

                }
            }
            catch
            {
            }
        }

        private void dgvResult_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            DataGridView grid = sender as DataGridView;
            try
            {
                // RowIndex −1 is the header row, so clicks on column headers never start editing.
                if (!grid.IsCurrentCellInEditMode && e.RowIndex > -1)
                {
                    // Editing shows a text box whose selected text tsbtnFilterOnSelection_Click
                    // can filter on.
                    grid.BeginEdit(false);
                }
            }
            catch
            {
            }
        }

        private void dgvResult_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {

            DataGridView grid = sender as DataGridView;
            // The edit is always cancelled, so typing in a cell never changes its value.
            grid.CancelEdit();

        }

        private void dgvResult_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            try
            {
                // Cell 1's integer value decides the row shading. A missing or non-numeric value
                // throws, and the catch leaves the row's style as it is.
                int iValue = Convert.ToInt32((sender as DataGridView).Rows[e.RowIndex].Cells[1].Value);

                // Only even values match, which shades alternate result numbers. For example, 4
                // gives 2.0 == 2.0 and is shaded, while 5 gives 2.5 against 2.0 and keeps its
                // background.
                if (iValue / 2.0 == Math.Floor(iValue / 2.0))
                {

                    (sender as DataGridView).Rows[e.RowIndex].DefaultCellStyle.BackColor = ColorTranslator.FromHtml("#F5F5F5");

                }

                // Rows whose INTERNAL_HIT value is 0 are drawn bold and all others regular. A new
                // Font is created on every paint of the row.
                if (Convert.ToInt32((sender as DataGridView).Rows[e.RowIndex].Cells["INTERNAL_HIT"].Value) == 0)
                {
                    (sender as DataGridView).Rows[e.RowIndex].DefaultCellStyle.Font = new Font((sender as DataGridView).Font, FontStyle.Bold);
                }
                else
                {
                    (sender as DataGridView).Rows[e.RowIndex].DefaultCellStyle.Font = new Font((sender as DataGridView).Font, FontStyle.Regular);
                }
            }
            catch
            {

            }
        }

        private TabbedDocument GetCurrentTab()
        {
            return sandDockManager1.ActiveTabbedDocument as TabbedDocument;
        }

        private DataGridView GetCurrentGrid()
        {
            // Returns null when no tabbed document is active. Otherwise it depends on each result
            // tab holding its grid under the name "oDGV".
            TabbedDocument oCurrentTD = sandDockManager1.ActiveTabbedDocument as TabbedDocument;
            if (oCurrentTD != null) return oCurrentTD.Controls["oDGV"] as DataGridView;
            else return null;
        }

        private void tsbtnFilterOnSelection_Click(object sender, EventArgs e)
        {
            // Filtering is ignored once FormClosing has set the closing flag.
            if (m_bClosingApplication)
            {
                return;
            }

            DataGridView dgv = GetCurrentGrid();
            DataGridViewCell oCell = dgv.CurrentCell;
            string sContent = "";

            DataTable oTable = dgv.DataSource as DataTable;

            string sNewExpression = oTable.DefaultView.RowFilter;
            string sOldExpression = sNewExpression;

            // When a text cell is being edited, only the text selected in its editing control is
            // used as the filter value.
            if (oCell.EditType == typeof(DataGridViewTextBoxEditingControl
                ) &&
                ctrlEditControl != null)
            {
                DataGridViewTextBoxEditingControl oCurrentTextBox = ctrlEditControl as DataGridViewTextBoxEditingControl;
                sContent = oCurrentTextBox.SelectedText;
                // The stored editing control is cleared, so a later filter does not reuse an old
                // selection.
                ctrlEditControl = null;
            }

            if (sContent == "")
            {
                // With nothing selected, the filter uses the whole cell value.
                sContent = oCell.Value.ToString();
            }

            if (sNewExpression != "")
            {
                // A new condition is ANDed onto any existing filter, so filters narrow the rows
                // step by step.
                sNewExpression = sNewExpression + " AND ";
            }

            // For example, filtering column TITLE on "50%" with the earlier filter "A LIKE '%x%'"
            // gives "A LIKE '%x%' AND TITLE LIKE '%50[%]%'".
            sNewExpression = sNewExpression + dgv.Columns[oCell.ColumnIndex].Name + " LIKE '%" + EscapeLikeValue(sContent) + "%'";

            try
            {
                // Setting RowFilter throws for an expression the DataView cannot evaluate. In that
                // case a message is shown and the previous expression is restored.
                oTable.DefaultView.RowFilter = sNewExpression;
                tsbtnRemoveFilterOnSelection.Enabled = true;
                InitSearchBar();
            }
            catch
            {
                MessageBox.Show("Nelze filtrovat podle tohoto pole.");
                oTable.DefaultView.RowFilter = sOldExpression;
            }

            // Changing the filter can drop the grid's sort order, so the saved sorting is
            // restored. If that fails, the grid is sorted by result number.
            if (!RestoreSortingForCurrentGrid(dgv))
            {
                // V případě, že nelze obnovit řazení, je grid seřazen podle čísla výsledku.
                SortGridByResultNumber(dgv);
            }
            dgv.Refresh();
        }

        /// <summary>
        /// Upraví hodnotu pro použití uvnitř výrazu LIKE ve filtru řádků.
        /// </summary>
        private static string EscapeLikeValue(string sValue)
        {
            // Wildcard and bracket characters are wrapped in brackets so LIKE matches them
            // literally, and single quotes are doubled so they stay inside the string literal. For
            // example, "it's 5*" becomes "it''s 5[*]".
            StringBuilder sb = new StringBuilder();
            foreach (char c in sValue)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        private void dgvResult_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Keeps the current editing control so that filtering on a selection can read its
            // selected text.
            ctrlEditControl = e.Control;
        }

        private void tsbtnRemoveFilterOnSelection_Click(object sender, EventArgs e)
        {
            DataGridView dgv = GetCurrentGrid();

            // Clearing RowFilter shows all rows of the table again. Any exception, such as one
            // from a tab without a grid, is ignored.
            try
            {
                (dgv.DataSource as DataTable).DefaultView.RowFilter = "";
                tsbtnRemoveFilterOnSelection.Enabled = false;
                InitSearchBar();

                if (!RestoreSortingForCurrentGrid(dgv))
                {
                    // V případě, že nelze obnovit řazení, je grid seřazen podle čísla výsledku.
                    SortGridByResultNumber(dgv);
                }
				
			}
            catch
            {
            }
        }

        private void tstxtSearchInResults_TextChanged(object sender, EventArgs e)
        {
            DataGridView dgv = GetCurrentGrid();
            try
            {
                // iRowIndex holds the first matching row, which is scrolled into view.
                // iNumberFound counts matching rows, not matching cells.
                int iRowIndex = -1;

                int iNumberFound = 0;

                if (tstxtSearchInResults.Text != "")
                {
                    foreach (DataGridViewRow oRow in dgv.Rows)
                    {
                        foreach (DataGridViewCell oCell in oRow.Cells)
                        {
                            if (oCell.Visible)
                            {
                                // The comparison ignores case by upper-casing both sides. For
                                // example, "praha" matches a cell showing "Praha 5". Hidden
                                // columns are skipped.
                                if (oCell.Value.ToString().ToUpper().Contains(tstxtSearchInResults.Text.ToUpper()))
                                {
                                    oRow.Selected = true;
                                    iNumberFound += 1;

                                    // Both paths break on the first matching cell, so each row is
                                    // counted once and only the first match is remembered.
                                    if (iRowIndex == -1)
                                    {
                                        iRowIndex = oRow.Index;
                                        break;

                                    }
                                    break;
                                }
                                else
                                {
                                    // A non-matching cell deselects the row, but a later matching
                                    // cell in the same row selects it again.
                                    oRow.Selected = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Clearing the search text deselects every row, and the label then shows zero.
                    if (dgv != null)
                    {
                        foreach (DataGridViewRow oRow in dgv.Rows)
                        {
                            oRow.Selected = false;
                        }
                    }
                }
                if (iRowIndex >= 0)
                {
                    // For example, if rows 1 and 4 match, the count is 2 and the grid scrolls so
                    // that row 1 is on top. Any exception during the scan skips this step and the
                    // label update.
                    dgv.FirstDisplayedScrollingRowIndex = iRowIndex;
                }
                tslblNumberFound.Text = "Nalezeno: " + iNumberFound.ToString();
            }
            catch
            {
            }

        }

        private void dgvResult_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        private void dgvResult_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void dgvResult_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click never sets the flag for loading the page. A left click sets it unless
            // Ctrl is held.
            if (e.Button == MouseButtons.Right)
            {
                bLoadWebPageAfterGridClick = false;
                return;
            }
            // Při stisknutém Ctrl se stránka po kliknutí do gridu nenačítá.
            bLoadWebPageAfterGridClick = !((Control.ModifierKeys & Keys.Control) == Keys.Control);
        }

        private void dgvResult_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void HideSelectedOrUnselectedResults(bool bSelected)
        {
            TabbedDocument oTD = GetCurrentTab();
            DataGridView dgv = GetCurrentGrid();
            try
            {
                // This uses the grid's built-in Selected property, as set by the in-grid search,
                // not the colour-based state of IsRowSelected.
                foreach (DataGridViewRow oRow in dgv.Rows)
                {
                    if (oRow.Selected == bSelected)
                    {
                        ToggleResultVisibility(oRow, false);
                    }
                }

                // The query named by the Tag of the node selected in tvQueries is reloaded into
                // the current tab, so the hidden rows disappear. Without a selected node, the
                // exception is swallowed.
                LoadQueryIntoTab(oTD, m_oQueryManager.GetQuery(tvQueries.SelectedNode.Tag.ToString()));
            }
            catch
            {
            }
        }

        private void ProcessHideSelectedResultsRequest(bool bSelected)
        {
            DataGridView dgv = GetCurrentGrid();

            try
            {

                HideSelectedOrUnselectedResults(bSelected);
                dgv.Refresh();
            }
            catch
            {
            }
        }

        private void tsmiHide_Click(object sender, EventArgs e)
        {
            // The menu item and the toolbar button both hide the selected rows. The two handlers
            // below hide the unselected ones.
            ProcessHideSelectedResultsRequest(true);
        }

        private void tsbtnHideSelectedResults_Click(object sender, EventArgs e)
        {
            ProcessHideSelectedResultsRequest(true);
        }

        private void tsbtnHideUnselectedResults_Click(object sender, EventArgs e)
        {
            ProcessHideSelectedResultsRequest(false);
        }

        private void tsmiHideUnselected_Click(object sender, EventArgs e)
        {
            ProcessHideSelectedResultsRequest(false);
        }

        private void tsbtnShowHiddenResults_Click(object sender, EventArgs e)
        {
            TabbedDocument oTD = GetCurrentTab();
            
            DataGridView dgv = GetCurrentGrid();

            try
            {
                string sQueryID = tvQueries.SelectedNode.Tag.ToString();

                // The toolbar button uses ShowHiddenResults, while the menu handler below uses
                // SetAllResultsVisible. Both then reload the selected query into the current tab.
                m_oQueryManager.ShowHiddenResults(sQueryID);

                LoadQueryIntoTab(oTD, m_oQueryManager.GetQuery(sQueryID));
                
                dgv.Refresh();
            }
            catch
            {
            }
        }

        private void tsmiShowHiddenResults_Click(object sender, EventArgs e)
        {
            TabbedDocument oTD = GetCurrentTab();
            
            DataGridView dgv = GetCurrentGrid();

            try
            {
                m_oQueryManager.SetAllResultsVisible(tvQueries.SelectedNode.Tag.ToString());

                LoadQueryIntoTab(oTD, m_oQueryManager.GetQuery(tvQueries.SelectedNode.Tag.ToString()));
                
                dgv.Refresh();
            }
            catch
            {
            }
        }

        private void frmClient_SizeChanged(object sender, EventArgs e)
        {
        }

        private string GetDuplicityCheckSettings()
        {
            // Produces a comma-separated list of the names of the checked drop-down items. For
            // example, with A and C checked and B unchecked the result is "A,C", and with none
            // checked it is "". Every drop-down item must be a ToolStripMenuItem for the cast in
            // the loop.
            StringBuilder s = new StringBuilder("");
            foreach (ToolStripMenuItem oMI in tsmiCheckDuplicity.DropDownItems)
            {
                s.Append(oMI.Checked ? (s.ToString() == "" ? "" : ",") + oMI.Name : "");
            }
            return s.ToString();
        }

        /// <summary>
        /// Metoda exportující do CSV.
        /// </summary>
        private void ExportAllToCSV()
        {
            DataGridView dgv = GetCurrentGrid();
            // An empty grid ends the export with a message before any dialog is shown.
            if (dgv.Rows.Count == 0)
            {
                MessageBox.Show("Není co exportovat.");
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            
            Stream myStream;
            int iLogCounter;
            SaveFileDialog saveDialog = new SaveFileDialog();

            // The default file name comes from the displayed title, with ':' turned into '-' and
            // every other invalid file-name character removed. For example, "Query: a/b" becomes
            // "Query- ab.csv".
            StringBuilder sb = new StringBuilder(sDisplayedResultsTitle.Replace(":", "-") + ".csv");
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                sb.Replace("" + c + "", "");
            }
            
            saveDialog.FileName = sb.ToString();
            saveDialog.Title = "Exportovat do CSV";
            saveDialog.Filter = "Soubory CSV|*.csv|Všechny soubory|*.*";
            saveDialog.FilterIndex = 1;
            saveDialog.RestoreDirectory = true;

            try
            {
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    if ((myStream = saveDialog.OpenFile()) != null)
                    {
                        // Starting at −1 writes the header line first, followed by one line per
                        // grid row.
                        for (iLogCounter = -1; iLogCounter < dgv.Rows.Count; iLogCounter++)
                        {
                            ExportRowToCSV(myStream, iLogCounter);
                        }
                        myStream.Close();
                        myStream.Dispose();
                    }
                }
            }
            catch (Exception oException)
            {
                // Errors from the dialog or the file are reported. Errors inside a single row are
                // caught in ExportRowToCSV, so the loop carries on with the next row.
                ReportError(oException, "frmClient.ExportAllToCSV");
            }
            finally
            {
                // The wait cursor set above is restored whatever happens.
                this.Cursor = Cursors.Default;

            }
        }

        /// <summary>
        /// Zapíše jeden řádek gridu do CSV proudu; index menší než nula zapisuje hlavičku.
        /// </summary>
        /// <param name="oStream"></param>
        /// <param name="iIndex"></param>
        private void ExportRowToCSV(Stream oStream, int iIndex)
        {
            // The grid is looked up again on each call, so the active tab must stay the same
            // during the whole export.
            DataGridView dgv = GetCurrentGrid();
            try
            {
                ArrayList oValues = new ArrayList();
                ArrayList oNames = new ArrayList();

                foreach (DataGridViewColumn c in dgv.Columns)
                {
                    // INTERNAL_URL is exported even when its column is hidden. Other hidden
                    // columns are left out.
                    if (c.Visible || c.Name == "INTERNAL_URL")
                    {
                        oNames.Add(c.Name);
                        // The header line uses the column header texts. Data lines convert each
                        // cell through CellValueToString.
                        oValues.Add(iIndex < 0 ? c.HeaderText : CellValueToString(dgv.Rows[iIndex].Cells[c.Name].Value));
                    }
                }

                bool bFirst = true;

                for (int i = 0; i < oValues.Count; i++)
                {
                    // a value with the separator, a quote or a line break goes in quotes, its quotes doubled
                    string sValue = oValues[i] as string;
                    // For example, He said "hi"; becomes "He said ""hi"";" with the surrounding
                    // quotes added.
                    if (sValue.IndexOfAny(new char[] { ';', '"', '\r', '\n' }) >= 0)
                        sValue = "\"" + sValue.Replace("\"", "\"\"") + "\"";
                    // Values are written in the system's default ANSI encoding, not UTF-8.
                    byte[] b = System.Text.Encoding.Default.GetBytes(sValue);
                    if (bFirst)
                    {
                        bFirst = false;
                    }
                    else
                    {
                        // Byte 59 is the ASCII semicolon, the same separator the quoting check
                        // uses. It goes before every value except the first.
                        oStream.Write(new byte[] { 59 }, 0, 1);
                    }
                    if ((oNames[i] as string == "INTERNAL_URL"))
                    {

                        oStream.Write(b, 0, b.Length);

                    }
                    else
                    {
                        oStream.Write(b, 0, b.Length);
                    }
                }
                // Each line ends with CR LF.
                oStream.Write(new byte[] { 13, 10 }, 0, 2);
            }
            catch
            {

            }
        }

        private string CellValueToString(object oValue)
        {
            try
            {
                string sOutput = "";

                // Dates are written as short date strings in the current culture, without the
                // time.
                if (oValue is DateTime)
                {
                    sOutput = ((DateTime)oValue).ToShortDateString();
                }
                else
                {
                    // A null value throws here, and the catch turns it into an empty string.
                    sOutput = oValue.ToString();
                }
                return sOutput;
            }
            catch
            {

            }

            return "";
        }

        private void tsmiExportCSV_Click(object sender, EventArgs e)
        {
            ExportAllToCSV();
        }

        private void tsbtnExportCSV_Click(object sender, EventArgs e)
        {
            ExportAllToCSV();
        }

        /// <summary>
        /// Nastaví dostupnost exportu podle počtu řádků aktuálního gridu.
        /// </summary>
        private void SetExportEnabledState()
        {
            DataGridView dgv = GetCurrentGrid();

            try
            {
                // Export is enabled only when an active grid exists and has rows. The handlers
                // below re-check the active grid, not the grid that raised the event.
                tsmiExportCSV.Enabled = dgv != null && dgv.Rows.Count > 0;
                tsbtnExportCSV.Enabled = dgv != null && dgv.Rows.Count > 0;
            }
            catch
            {

            }
        }

        private void dgvResult_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            SetExportEnabledState();
        }

        private void dgvResult_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            SetExportEnabledState();
        }

        private void documentContainer1_Click(object sender, EventArgs e)
        {

        }

        private void dgvResult_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                (sender as DataGridView).Refresh();
            }
            catch { }
        }

        /// <summary>
        /// Uloží layout do souboru.
        /// </summary>
        private void SaveLayout()
        {
            // Layout saving is skipped entirely for the "Free" version status.
            if (m_VersionStatus == "Free")
            {
                return;
            }

            try
            {
                // FileMode.Create overwrites any earlier layout. The file lives in a subfolder of
                // the user's application data folder, and if that folder is missing the exception
                // is swallowed and nothing is saved.
                FileStream ioStream = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Professional Web Orchestra", "DockableComponentsLayout.xml"), FileMode.Create);
                // The layout string from sandDockManager1 is written as UTF-8 bytes.
                Byte[] writeBuffer = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(sandDockManager1.GetLayout());
                ioStream.Write(writeBuffer, 0, writeBuffer.Length);
                ioStream.Close();
                ioStream.Dispose();
            }
            catch
            {
            }
        }

        private void CloseAllSandDockElements()
        {
            try
            {
                // Result tabs are closed before the dockable windows are disposed.
                CloseResultTabs();

                foreach (DockControl oDC in sandDockManager1.GetDockControls())
                {
                    if (oDC is DockableWindow)
                    {
                        oDC.CloseAction = DockControlCloseAction.Dispose;
                        oDC.Close();
                        // DoEvents lets each close finish before the next window is handled.
                        Application.DoEvents();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The exit flag is set even when closing fails, so the next FormClosing lets the
                // form close without asking again.
                m_bExitApplication = true;
            }
        }

        private void fProgress_OnProgressClosed(frmSearchProgress fProgress, string sQueryID, bool bIsRefresh, bool bClosingRequested)
        {
            // After a normal end of a search, the finished query is checked, its filters are
            // refreshed and applied, and only then is its result tab opened and the query tree
            // refilled.
            if (!bClosingRequested)
            {
                Business.clsBusinessQuery oBQuery;
                try
                {
                    oBQuery = m_oQueryManager.GetQuery(sQueryID);
                }
                catch (Exception oEx)
                {
                    ReportError(oEx, "frmClient.fProgress_OnProgressClosed: this.m_oQueryManager.GetQuery");
                    return;
                }

                // A missing query or one that is not initialized stops here with a message, and no
                // tab is opened.
                if (oBQuery == null || !oBQuery.IsInitialized)
                {
                    MessageBox.Show("Je mi líto, tento dotaz se nepodařilo načíst. Prosím, opakujte hledání.", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                
                ucApplyFilters1.RefreshFilters(sQueryID);
                ApplySelectedFilters(sQueryID);

                OpenResultTab(sQueryID, bIsRefresh, tsmiWebThumbnail.Checked);
                FillQueryTree(sQueryID);
            }
            else
            {
                // Pokud byl vyvolán požadavek
                // na zavření a již neběží žádné
                // hledání, jsou zavřeny všechny
                // prvky SandDocku.
                if (GetSearchProgressForms().Length == 0)
                {
                    // When shutdown was requested, the dock elements are closed only when
                    // GetSearchProgressForms reports no search still running.
                    CloseAllSandDockElements();
                }
            }
        }

        private void frmClient_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This is the first close attempt. Unless the form is closing because of an error, the
            // user is asked to confirm, and answering No cancels the close.
            if (!m_bExitApplication)
            {
                if (!m_bClosingOnError)
                {
                    if (MessageBox.Show("Zavřít vše?", "Ukončení aplikace", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                e.Cancel = false;

                // The closing flag makes filtering ignore further requests.
                m_bClosingApplication = true;
                this.Text += " - aplikace se zavírá";

                this.Cursor = Cursors.WaitCursor;

                // Toolbar positions and the dock layout are saved before any dock element is
                // closed.
                SaveToolStripLocations();
                SaveLayout();

                // If searches are still running, they are asked to stop, and their progress-closed
                // callback closes the dock elements later. Otherwise the elements are closed at
                // once.
                if (GetSearchProgressForms().Length > 0)
                {
                    RequestSearchesToClose();
                }
                else
                {
                    CloseAllSandDockElements(); 
                }

                // The browser control is disposed here, which is why tabbedDocument_Closing checks
                // IsDisposed before calling GoHome.
                ucWebBrowser1.WebBrowser.Dispose();
                Application.DoEvents();
                return;
            }
            e.Cancel = false;
        }

        private void SaveToolStripLocations()
        {
            m_oFormConfig.SetNodeValue("tsResultX", tsResult.Location.X.ToString());
            m_oFormConfig.SetNodeValue("tsResultY", tsResult.Location.Y.ToString());
            m_oFormConfig.SetNodeValue("tsQuickSearchBarX", tsQuickSearchBar.Location.X.ToString());
            m_oFormConfig.SetNodeValue("tsQuickSearchBarY", tsQuickSearchBar.Location.Y.ToString());
            // The four toolbar coordinates are set first and then written out together by
            // SaveConfig.
            m_oFormConfig.SaveConfig();
        }

        private void tsmiAddTab_Click(object sender, EventArgs e)
        {
            // an empty result tab of the query selected in the history
            if (tvQueries.SelectedNode != null && tvQueries.SelectedNode.Tag != null)
                CreateNewTab(tvQueries.SelectedNode.Tag.ToString(), tvQueries.SelectedNode.Text).Activate();
        }

        private TabbedDocument GetResultTabByQueryId(string sQueryID)
        {
            TabbedDocument oTD = null;

            if (sandDockManager1.DocumentContainer != null)
            {
                // Returns the first tab whose Tag equals the query ID, or null when there is none
                // or no document container exists. tsmiAddTab_Click can create further tabs for
                // the same ID, and only the first of them is found here.
                foreach (TabbedDocument oInTD in sandDockManager1.DocumentContainer.Controls)
                {
                    if (oInTD.Tag.ToString() == sQueryID)
                    {
                        oTD = oInTD;
                        break;
                    }
                }
            }             
            return oTD;
        }

        private TabbedDocument OpenResultTab(string sQueryID, bool bIsRefresh, bool bSeeWebThumbnail)
        {
            // Either a lookup exception or an uninitialized query fills sError. In that case the
            // error is reported and the existing tab, which may be null, is returned without being
            // activated.
            string sError = "";
            TabbedDocument oTD = GetResultTabByQueryId(sQueryID);
            Business.clsBusinessQuery oBQuery = null;
            try
            {
                oBQuery = m_oQueryManager.GetQuery(sQueryID);
            }
            catch (Exception oEx)
            {
                sError = oEx.ToString();
            }
            if (oBQuery == null || !oBQuery.IsInitialized)
            {
                sError = "Chyba při načítání dotazu";
            }
			
            if (sError != "")
            {
                ReportError(sError, "frmClient.OpenResultTab: this.m_oQueryManager.GetQuery");
                return oTD;
            }

			bool bNewTD = oTD == null;
			
            // Pokud neexistuje žádná Tabbed dokument
            // k danému dotazu, pak je vytvořen.
            if (bNewTD)
            {
				// The tab title is the description, prefixed for favourites and cut to its first
				// 50 characters plus "..." when longer. A 60-character description therefore
				// becomes a 53-character title.
				oTD = CreateNewTab(sQueryID, (oBQuery.QueryType == (int)Business.BusinessQueryType.Favorites ? "Oblíbené: " : "") + (oBQuery.Description.Length <= 50 ? oBQuery.Description : oBQuery.Description.Substring(0, 50) + "..."));
			}
			
			// Výsledky se do záložky načítají jen u nové záložky nebo při obnovení.
            if (bNewTD || bIsRefresh)
            {
                // An existing tab keeps its loaded results unless this is a refresh.
                LoadQueryIntoTab(oTD, oBQuery);
            }

            if (bNewTD)
            {
                clsGridColumnWidthManager oManager = new clsGridColumnWidthManager();
                oManager.OnError += new GridColumnWidthManagerOnErrorEventHandler(oManager_OnError);

                DataGridView dgv = oTD.Controls["oDGV"] as DataGridView;
                // Column widths are loaded by the query's first category ID.
                // tabbedDocument_Closing saves them under the same key.
                oManager.LoadGridColumnWidths(dgv, oBQuery.Category[0]);

                Application.DoEvents();

                // For new tabs only, thumbnail generation starts automatically when its menu
                // option is checked.
                if (tsmiAutoRunThumbnail.Checked)
                {
                    RunThumbnail();
                }
            }

            oTD.Activate();
            return oTD;
        }

        private void oManager_OnError(object oError, string sLocation)
        {
            ReportError(oError.ToString(), sLocation);
        }

        /// <summary>
        /// Vytvoří novou záložku s gridem výsledků v kontejneru dokumentů sandDockManageru.
        /// </summary>
        /// <param name="sQueryID">Query ID</param>
        /// <param name="sDescription">Description</param>
        /// <returns>TabbedDocument</returns>
        private TabbedDocument CreateNewTab(string sQueryID, string sDescription)
        {
            DataGridView oDGV = new DataGridView();
            try
            {
                // The grid stays hidden while InitDGV sets it up and is shown before the tab
                // opens.
                oDGV.Visible = false;
                InitDGV(oDGV);

                TabbedDocument oTD = new TabbedDocument(sandDockManager1, oDGV, sDescription);
				 
                oTD.Enter += new EventHandler(tabbedDocument_Enter);                
                oTD.Closing += new DockControlClosingEventHandler(tabbedDocument_Closing);
                oTD.Closed += new EventHandler(oTD_Closed);
                // The query ID in Tag is how GetResultTabByQueryId, the hide/show handlers and
                // tabbedDocument_Closing tie this tab to its query.
                oTD.Tag = sQueryID;
                oDGV.Visible = true;
                oTD.Open();
                return oTD; 
            }
            catch
            {
                // Any failure returns null instead of a tab, so callers must allow for null.
                return null;
            }
        }

        void oTD_Closed(object sender, EventArgs e)
        {
            // Clears the stored current tab once a tab has closed.
            m_oCurrentTabbedDocument = null;
        }

        private void tabbedDocument_Closing(object sender, DockControlClosingEventArgs e)
        {
            clsGridColumnWidthManager oManager = new clsGridColumnWidthManager();

            TabbedDocument oTD = (sender as TabbedDocument);
            DataGridView dgv = oTD.Controls["oDGV"] as DataGridView;
            string sQueryID = oTD.Tag.ToString();
            Business.clsBusinessQuery oBQuery = m_oQueryManager.GetQuery(sQueryID);
            // The first category ID is the same key OpenResultTab used to load the column widths.
            string sCategoryID = oBQuery.Category[0];

            // Thumbnail work for this query is stopped before the tab goes away.
            m_oQueryManager.StopRunThumbanil(oTD.Tag.ToString());

            oManager.SaveGridColumnWidths(dgv, sCategoryID);

            // During shutdown FormClosing has already disposed the browser, and this check skips
            // GoHome in that case.
            if (!ucWebBrowser1.WebBrowser.IsDisposed)
            {
                ucWebBrowser1.GoHome();
            }

            tsbtnExportCSV.Enabled = false;
            tsbRRefresh.Enabled = false;
            tsbtnHideSelectedResults.Enabled = false;
            tsbtnHideUnselectedResults.Enabled = false;

            ucDetailPosition1.Visible = false;

            // Every item in the result and detail toolbars is disabled, so they stay off until
            // another tab enables them again.
            foreach (ToolStripItem oTSI in tsResult.Items)
            {
                oTSI.Enabled = false;
            }

            foreach (ToolStripItem oTSI in toolStripDetail.Items)
            {
                oTSI.Enabled = false;
            }

            tsmiSavePageInQueryResults.Enabled = false;
            ucWebBrowser1.ButtonSavePageInQueryResults.Enabled = false;

            // An empty query ID clears the filter panel.
            ucApplyFilters1.RefreshFilters("");
        }
    }
}
