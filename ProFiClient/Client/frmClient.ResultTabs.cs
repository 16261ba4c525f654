/*
 * Shows saved query results in tabbed grids and keeps the rest of the main window in step with the
 * active tab. LoadQueryIntoTab fills a grid that InitDGV created, and
 * sandDockManager1_ActiveTabbedDocumentChanged later uses each tab's Tag, which holds a query ID,
 * to restore the search form, keyword highlighting, the query tree selection and toolbar states.
 * Query tree nodes can be dragged onto the result area to open them, or onto other query nodes to
 * move all their results. Web pages can be saved as results, or results imported, through the
 * secondary dialogs, and each path ends by reopening the result tab and refilling the query tree.
 * Grid sort order is kept per query as a short "index:A/D" string.
 */
using System;
using System.Text;
using System.Windows.Forms;
using TD.SandDock;
using System.Collections;
using System.IO;
using calvoDor.ProFi.Storage;
using Microsoft.VisualBasic;
using calvoDor.ProFi.Business;
using System.Diagnostics;
using System.Data;
using System.Xml.XPath;
using System.Drawing.Imaging;
using System.Drawing;

namespace calvoDor.ProFi.Client
{
    public partial class frmClient: Form
    {
        /// <summary>
        /// Loads the query's results into the grid of an existing tab. The grid is hidden while its
        /// columns are configured and shown again at the end. On a query manager error the method
        /// only resets the status text and cursor, so the tab keeps whatever it showed before.
        /// </summary>
        private void LoadQueryIntoTab(TabbedDocument oTD, clsBusinessQuery oBusinessQuery)
        {
            tsStatus1.Text = "Načítám ...";
            Cursor = Cursors.WaitCursor;
            // Lets the status text and wait cursor paint before the data fetch blocks the UI
            // thread.
            Application.DoEvents();

            string sQueryName =  oBusinessQuery.Description;

            // The third Category element and the web thumbnail menu state are passed on along with
            // the query ID.
            DataTable oDT = m_oQueryManager.GetDataTableWithResults(oBusinessQuery.ID, oBusinessQuery.Category[2],
                tsmiWebThumbnail.Checked);

            if (m_oQueryManager.ReadError() != "")
            {
                tsStatus1.Text = "Připraven";
                Cursor = Cursors.Default;
                return;
            }

            // Relies on InitDGV having named the grid "oDGV"; a tab without that control makes
            // oDGV null and the next line throws.
            DataGridView oDGV = (oTD.Controls["oDGV"]) as DataGridView;

            oDGV.DataSource = oDT;
            oDGV.Visible = false;


            for (int i = 0; i < oDT.Columns.Count; i++)
            {
                oDGV.Columns[i].HeaderText = oDT.Columns[i].Caption;

                // RES_ID and any column prefixed INTERNAL_ stay bound (other code reads cell 0 as
                // the result ID) but are not shown.
                if (oDGV.Columns[i].Name == "RES_ID" ||
                    oDGV.Columns[i].Name.StartsWith("INTERNAL_")) oDGV.Columns[i].Visible = false;


                if (oDGV.Columns[i].Name == "RES_THUMBNAIL")
                {
                    // A blank 170x170 bitmap stands in for null thumbnails so rows without an
                    // image keep the same size as rows with one.
                    oDGV.Columns[i].DefaultCellStyle.NullValue = new Bitmap(170, 170);
                    oDGV.Columns[i].Width = 170;
                    oDGV.Columns[i].MinimumWidth = 170;
                }

                if (oDGV.Columns[i].Name == "RES_NUMBER")
                {
                    oDGV.Columns[i].Width = 35;
                    oDGV.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                }

            }

            // A stored sort wins; only when none can be applied does the grid fall back to
            // result-number order.
            if (!RestoreSortingForCurrentGrid(oDGV))
                SortGridByResultNumber(oDGV);



            foreach (DataGridViewColumn c in oDGV.Columns)
            {
                c.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            }

            // Only the rows currently on screen are measured, which keeps loading fast for large
            // result sets.
            oDGV.AutoResizeRows(DataGridViewAutoSizeRowsMode.DisplayedCells);

            // Starts with nothing selected, so the detail pane and selection-dependent buttons
            // begin from a clean state.
            foreach (DataGridViewRow oDGVR in oDGV.Rows)
            {
                oDGVR.Selected = false;
            }

            Cursor = Cursors.Default;
            oDGV.Refresh();
            oDGV.Visible = true;
            oTD.Activate();
            SetExportEnabledState();
        }
        /// <summary>
        /// Configures a newly created result grid in code: read-only by default, full-row
        /// selection, wrapped top-aligned text, and every event wired to the shared dgvResult_* and
        /// oDGV_* handlers. Because every tab's grid shares these handlers, they must work from the
        /// sender or the current grid rather than from a fixed field.
        /// </summary>
        private void InitDGV(DataGridView oDGV)
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();

            // Other methods find the grid with Controls["oDGV"], so this name must not change.
            oDGV.Name = "oDGV";
            oDGV.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            oDGV.Dock = DockStyle.Fill;
            // Cells enter edit mode only through code calls, not by typing or clicking.
            oDGV.EditMode = DataGridViewEditMode.EditProgrammatically;
            oDGV.RowHeadersVisible = false;
            oDGV.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            oDGV.AllowUserToAddRows = false;
            oDGV.AllowUserToDeleteRows = false;
            oDGV.AllowUserToOrderColumns = true;
            oDGV.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;


            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            oDGV.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            oDGV.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;


            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            oDGV.DefaultCellStyle = dataGridViewCellStyle2;


            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            oDGV.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;


            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            oDGV.RowsDefaultCellStyle = dataGridViewCellStyle4;
            oDGV.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            oDGV.Size = new System.Drawing.Size(482, 369);
            oDGV.TabIndex = 6;
            oDGV.Scroll += new ScrollEventHandler(dgvResult_Scroll);
            oDGV.MouseDown += new MouseEventHandler(dgvResult_MouseDown);
            oDGV.CellMouseClick += new DataGridViewCellMouseEventHandler(dgvResult_CellMouseClick);
            oDGV.CellDoubleClick += new DataGridViewCellEventHandler(dgvResult_CellDoubleClick);
            oDGV.MouseClick += new MouseEventHandler(dgvResult_MouseClick);
            oDGV.RowPrePaint += new DataGridViewRowPrePaintEventHandler(dgvResult_RowPrePaint);
            oDGV.SizeChanged += new EventHandler(dgvResult_SizeChanged);
            oDGV.RowsAdded += new DataGridViewRowsAddedEventHandler(dgvResult_RowsAdded);
            oDGV.MouseUp += new MouseEventHandler(dgvResult_MouseUp);
            oDGV.CellEndEdit += new DataGridViewCellEventHandler(dgvResult_CellEndEdit);
            oDGV.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvResult_EditingControlShowing);
            oDGV.Paint += new PaintEventHandler(dgvResult_Paint);
            oDGV.RowsRemoved += new DataGridViewRowsRemovedEventHandler(dgvResult_RowsRemoved);
            oDGV.DataSourceChanged += new EventHandler(dgvResult_DataSourceChanged);
            oDGV.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(dgvResult_RowHeaderMouseClick);
            oDGV.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvResult_ColumnWidthChanged);
            oDGV.SelectionChanged += new EventHandler(dgvResult_SelectionChanged);
            oDGV.Layout += new LayoutEventHandler(dgvResult_Layout);

            // The results context menu is attached only when the version status is anything other
            // than "Free".
            if (m_VersionStatus != "Free")
                oDGV.ContextMenuStrip = dgvResultCMS;
            oDGV.CellContentClick += new DataGridViewCellEventHandler(dgvResult_CellContentClick);
            oDGV.CellPainting += new DataGridViewCellPaintingEventHandler(oDGV_CellPainting);
            // Accepts dropped query tree nodes; see oDGV_DragEnter and oDGV_DragDrop.
            oDGV.AllowDrop = true;
            oDGV.DragEnter += new DragEventHandler(oDGV_DragEnter);
            oDGV.DragDrop += new DragEventHandler(oDGV_DragDrop);
            oDGV.Sorted += new EventHandler(oDGV_Sorted);
            oDGV.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvResult_CellFormatting);


        }

        private void tabbedDocument_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs whenever the active result tab changes. It rebuilds the search form, highlight
        /// keywords, detail pane, query tree selection, toolbar states, search bar and filter list
        /// for the query whose ID is in the tab's Tag. Any exception is only traced, and every
        /// remaining update after the failing step is skipped.
        /// </summary>
        private void sandDockManager1_ActiveTabbedDocumentChanged(object sender, EventArgs e)
        {

            if (m_bClosingApplication) return;
            // Export state is updated before the try block, so it changes even if the later steps
            // fail.
            SetExportEnabledState();
            try
            {
               


                TabbedDocument oTD = ((sender as SandDockManager).ActiveTabbedDocument) as TabbedDocument;

                m_oCurrentTabbedDocument = oTD;

                DataGridView dgvResult = (oTD.Controls["oDGV"]) as DataGridView;

                sDisplayedResultsTitle = oTD.Text;

                string sQueryID = oTD.Tag.ToString();

                // Must run before GetKeywordsToHighlight, which reads the keywords from the form
                // controls this call fills.
                RestoreSearchFormStateFromQuery(sQueryID);

                m_aKeywordsToHighlight = GetKeywordsToHighlight();
                ucDetailPosition1.KeywordsToHighlight = m_aKeywordsToHighlight;



                dgvResult.Refresh();


                if (dgvResult.SelectedRows.Count == 1)
                {
                   // Cell 0 holds the result ID; the detail pane shows that position only when
                   // exactly one row is selected.
                   ucDetailPosition1.PositionID = dgvResult.SelectedRows[0].Cells[0].Value.ToString();
                }
                else
                {
                    ucDetailPosition1.Visible = false;
                }

                tvQueries.SelectedNode = tvQueries.GetNodeByTag(sQueryID);

                clsBusinessQuery oQuery = m_oQueryManager.GetQuery(sQueryID);

                // A favorites tab is reloaded from the query tree when its row count no longer
                // matches the count stored on the query, for example after results were added to
                // favorites from another tab.
                if (oQuery.QueryType == (int)BusinessQueryType.Favorites &&
                    tvQueries.SelectedNode != null &&                  
                    dgvResult.Rows.Count != oQuery.ResultsCount)
                {
                    OpenQueryFromQueryTree(tvQueries.SelectedNode, true);
                }


                tsbRRefresh.Enabled = (m_oQueryManager.GetQueryType(sQueryID) == (int)BusinessQueryType.Source);
                tsbRDelete.Enabled = dgvResult.SelectedRows.Count > 0;
                // Adding to favorites is disabled on tabs whose title starts with the same prefix
                // that favorites queries receive in SavePageInQueryResults.
                tsbRFav.Enabled = dgvResult.SelectedRows.Count > 0 && !oTD.Text.StartsWith("Oblíbené");

                
                tsbtnFilterOnSelection.Enabled = dgvResult.SelectedRows.Count > 0;


                tsbtnHideSelectedResults.Enabled = dgvResult.SelectedRows.Count > 0;
                tsbtnHideUnselectedResults.Enabled = dgvResult.SelectedRows.Count > 0;
                tsbtnShowHiddenResults.Enabled = true;

                // Lets the toolbar changes paint before InitSearchBar rebuilds the search bar.
                System.Windows.Forms.Application.DoEvents();

                InitSearchBar(oQuery);

                System.Windows.Forms.Application.DoEvents();

                tsmiSavePageInQueryResults.Enabled = dwWebBrowser.IsOpen;
                ucWebBrowser1.ButtonSavePageInQueryResults.Enabled = dwWebBrowser.IsOpen;

                ucApplyFilters1.RefreshFilters(sQueryID);

            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }
        /// <summary>
        /// Collects highlight keywords from the text boxes and combo boxes of the visible search
        /// panel: index 0 of the criteria tabs is the simple panel, any other index the advanced
        /// one. Text is split on space and the punctuation below and empty pieces are dropped, so
        /// "red-car, blue" gives "red", "car", "blue". Any exception, such as a combo box with no
        /// clsStorageItem selected, returns null instead of a partial list.
        /// </summary>
        private string[] GetKeywordsToHighlight()
        {
            try
            {
                Panel pnlControls = (tbcSearchCriteria.SelectedIndex == 0) ? panelSimple : panelAdvanced;


                ArrayList aKeywords = new ArrayList();
                string[] aSplittedKeywords;

                foreach (Control ctr in pnlControls.Controls)
                {
                    string sControlText = "";
                    if (ctr is TextBox)
                    {
                        sControlText = (ctr as TextBox).Text;
                    }
                    if (ctr is ComboBox)
                    {
                        // Combo boxes contribute the Name of their selected storage item, not
                        // their displayed text.
                        sControlText = ((ctr as ComboBox).SelectedItem as clsStorageItem).Name;
                    }

                    aSplittedKeywords = sControlText.Split(new char[] { ' ', ',', ';', '/', '-', '&','+','"' });
                    foreach (string sSplittedKeyword in aSplittedKeywords)
                    {
                        if (sSplittedKeyword != "") aKeywords.Add(sSplittedKeyword);
                    }

                }


                return (string[])aKeywords.ToArray(typeof(string));
            }
            catch
            {
                return null;
            }
            
        }


        /// <summary>
        /// Called when the embedded browser finishes loading a page opened from a result row. It
        /// counts a hit and saves a thumbnail for that row, then clears DGV and iGridRowViewed so
        /// that later page loads are not counted again. If either call throws, the reset is skipped
        /// and the next completed document tries again.
        /// </summary>
        private void ucWebBrowser1_DocumentCompleted()
        {
            if (ucWebBrowser1.DGV != null)
            {
                //necessary to use try block, exception can pop up with html without digit and with multiple browser rows
                try
                {
                    IncrementHit(ucWebBrowser1.DGV, ucWebBrowser1.DGVRow);
                    SaveThumbanil(ucWebBrowser1.DGVRow, ucWebBrowser1.DGV);



                    ucWebBrowser1.DGV = null;
                    iGridRowViewed = -1;

                }
                catch
                { }
            }

        }
        private void UnhighlightKeywordsInBrowser()
        {
        }

        private void tvQueries_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            OpenQueryFromQueryTree(e.Node, true);
        }
        private void tsmiOpenQuery_Click(object sender, EventArgs e)
        {
            OpenQueryFromQueryTree(tvQueries.SelectedNode, false);
        }
        /// <summary>
        /// Opens or reloads the result tab for a query node; nodes with a null Tag carry no query
        /// ID and are ignored.
        /// </summary>
        private void OpenQueryFromQueryTree(TreeNode oQueryNode, bool bRefresh)
        {
            if (oQueryNode.Tag != null)
            {
                string sQueryID = oQueryNode.Tag.ToString();
                OpenResultTab(sQueryID, bRefresh, tsmiWebThumbnail.Checked);
            }
        }
        private void tvQueries_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            if (m_bClosingApplication) return;


        }
        /// <summary>
        /// Selects the node under the pointer for any mouse button, so menu commands act on the
        /// clicked node. Clicking empty space clears the selection and disables the query
        /// operations.
        /// </summary>
        private void tvQueries_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_bClosingApplication) return;
            tvQueries.SelectedNode = tvQueries.GetNodeAt(e.X, e.Y);
            if (tvQueries.SelectedNode == null)
            {
                SetQueryOperationsEnabledState(false, false);
            }

        }

        /// <summary>
        /// Starts a drag of the selected node while the left button is held. Root nodes (no parent)
        /// cannot be dragged. The dragged TreeNode is read back by the grid, the main panel and the
        /// tree drop handlers.
        /// </summary>
        private void tvQueries_MouseMove(object sender, MouseEventArgs e)
        {
            if (tvQueries.SelectedNode != null && tvQueries.SelectedNode.Parent != null)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    this.DoDragDrop(tvQueries.SelectedNode, DragDropEffects.Copy | DragDropEffects.Move);
                }

            }
        }

        private void tsmiHelp_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication) return;


            // The help file is expected next to the executable and is opened through the shell's
            // file association; any failure is shown together with the path tried.
            string sHelpFilePath = Path.Combine(System.Windows.Forms.Application.StartupPath, "PWO.chm");

            try
            {
                Process.Start(sHelpFilePath);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Chyba při otevírání nápovědy ze souboru:\n" + sHelpFilePath + "\n" + exc.Message,"Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void tsmiListOfForms_Click(object sender, EventArgs e)
        {

            if (m_bClosingApplication) return;

            StringBuilder sbl = new StringBuilder();

            foreach (frmSearchProgress oForm in GetSearchProgressForms())
            {
                sbl.Append(oForm.Text + Environment.NewLine);
            }

            MessageBox.Show(sbl.ToString(),"Seznam formulářů s probíhajícím vyhledáváním");
        }
        /// <summary>
        /// Finds the running search progress windows by scanning every open form of the
        /// application.
        /// </summary>
        private frmSearchProgress[] GetSearchProgressForms()
        {
            ArrayList arlForms = new ArrayList();

            foreach (Form frm in Application.OpenForms)
            {
                if (frm is frmSearchProgress)
                {
                    arlForms.Add(frm as frmSearchProgress);
                }
            }

            return (frmSearchProgress[])arlForms.ToArray(typeof(frmSearchProgress));
        }
        /// <summary>
        /// Asks each running search window to stop; it does not wait for them to finish.
        /// </summary>
        private void RequestSearchesToClose()
        {
            foreach (frmSearchProgress frmSearchTemp in this.GetSearchProgressForms())
            {
                frmSearchTemp.CloseDownSearch();
            }

        }

        /// <summary>
        /// While the application is closing, the first close request is cancelled if the browser
        /// control is still alive. The browser is disposed instead, and its Disposed event calls
        /// Close again. On that second call IsDisposed is true, so the close goes through. The
        /// browser-dependent commands are disabled on every close.
        /// </summary>
        private void dwWebBrowser_Closing(object sender, DockControlClosingEventArgs e)
        {
            if (m_bClosingApplication)
            {
                e.Cancel = (ucWebBrowser1.WebBrowser != null && !ucWebBrowser1.WebBrowser.IsDisposed);

                if (e.Cancel)
                {
                    ucWebBrowser1.WebBrowser.Disposed += new EventHandler(dwWebBrowser_Disposed);
                    ucWebBrowser1.WebBrowser.Dispose();
                }
            }

            tsmiSavePageInQueryResults.Enabled = false;
            ucWebBrowser1.ButtonSavePageInQueryResults.Enabled = false;
            tsmiImportResultsFromBrowser.Enabled = false;
        }
        private void dwWebBrowser_Disposed(object sender, EventArgs e)
        {
            dwWebBrowser.Close();
        }

        private void dwDetail_Closing(object sender, DockControlClosingEventArgs e)
        {
            // Saves the detail pane's note before the pane closes, so unsaved text is not lost.
            ucDetailPosition1.SaveNote();
        }

        private void tsmiUpdateResultsForQuery_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication) return;
            OpenQueryFromQueryTree(tvQueries.SelectedNode, true);
        }

        private void oDGV_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            
        }

        private void ucWebBrowser1_RequestedSavePageInQueryResults()
        {
            SavePageInQueryResults();
        }

        private void tsmiSavePageInQueryResults_Click(object sender, EventArgs e)
        {
            SavePageInQueryResults();
        }
        /// <summary>
        /// The menu item needs an open result grid and an open browser, while the browser's own
        /// button needs only a grid.
        /// </summary>
        private void SetSavePageInQueryResultsEnabledState()
        {
            tsmiSavePageInQueryResults.Enabled = (GetCurrentGrid() != null && dwWebBrowser.IsOpen);
            ucWebBrowser1.ButtonSavePageInQueryResults.Enabled = !(GetCurrentGrid() == null);
        }
        /// <summary>
        /// Opens the single shared dialog that saves the current browser page as a result of the
        /// active query. The dialog is prefilled with the page URL and title, the next result
        /// number, the query description and category, and the query's sites. It needs an open tab,
        /// and the browser must hold a loaded document.
        /// </summary>
        private void SavePageInQueryResults()
        {
            TabbedDocument oTD = GetCurrentTab();
            DataGridView dgvResult = GetCurrentGrid();
            
            if (oTD == null)
            {
                MessageBox.Show("Není otevřený žádný dotaz.", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (fSavePageInResults.Visible)
            {
                // TopLevel is switched off around the message box and back on afterwards, around
                // the warning that the dialog is still open.
                fSavePageInResults.TopLevel = false;
                MessageBox.Show("Tato funkce již byla vyvolána a ještě nebyla dokončena.\nNejprve ji musíte dokončit a pak ji můžete znovu vyvolat.", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                fSavePageInResults.TopLevel = true;
                return;
            }


            string sQueryID = oTD.Tag.ToString();

            fSavePageInResults.QueryID = sQueryID;
            fSavePageInResults.URL = ucWebBrowser1.WebBrowser.Document.Url.ToString();

            fSavePageInResults.PageName = ucWebBrowser1.WebBrowser.Document.Title;

            int iResultsCount = dgvResult.Rows.Count;
            // Suggests the number after the grid's row count; with 12 rows the dialog offers 13.
            fSavePageInResults.ResultNumberToSuggest = iResultsCount + 1;

             clsBusinessQuery oQuery = m_oQueryManager.GetQuery(sQueryID);
            // Favorites queries get the same label prefix that
            // sandDockManager1_ActiveTabbedDocumentChanged checks in tab titles.
            fSavePageInResults.QueryDescription = ((oQuery.QueryType == (int)BusinessQueryType.Favorites) ? "Oblíbené: " : "") + 
                                                    oQuery.Description;
            fSavePageInResults.ColumnDescription = oQuery.Category[2];
            fSavePageInResults.SitesInCategory = oQuery.Sites;
            fSavePageInResults.GetReady();
            fSavePageInResults.Show(this);


        }
        /// <summary>
        /// Handles the save request from the dialog. The query is looked up again because it may
        /// have been deleted while the dialog was open. After saving, the tab and the query tree
        /// are reloaded, and the new row is selected and scrolled into view.
        /// </summary>
        private void fSavePageInResults_PageSavingRequested(string sQueryID, ArrayList arlFormInfo)
        {
            clsBusinessQuery oQuery = m_oQueryManager.GetQuery(sQueryID);

            if (oQuery == null || !oQuery.IsInitialized)
            {
                MessageBox.Show("Nelze zařadit stránku do výsledků dotazu, protože dotaz byl smazán.",
                    "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string sNewResultID = "";

            m_oQueryManager.SavePageInResults(sQueryID, arlFormInfo, out sNewResultID);

            // The reload is forced and thumbnails are left off, so the new row appears without
            // waiting for images.
            OpenResultTab(sQueryID, true, false);
            FillQueryTree(sQueryID);


            DataGridView dgvResult = GetCurrentGrid();
            // Matches cell 0 (the result ID) against the ID returned by the save; every other row
            // is deselected, so only the new result stays selected.
            foreach (DataGridViewRow dgvr in dgvResult.Rows)
            {
                if (dgvr.Cells[0].Value.ToString() == sNewResultID)
                {
                    dgvr.Selected = true;
                    dgvResult.FirstDisplayedCell = dgvr.Cells["RES_NUMBER"];
                }
                else
                {
                    dgvr.Selected = false;
                }
            }
        }

        private void ucWebBrowser1_RequestedImportResultsFromBrowser()
        {
            ImportResultsFromBrowser();
        }

        private void tsmiImportResultsFromBrowser_Click(object sender, EventArgs e)
        {
            ImportResultsFromBrowser();
        }
        /// <summary>
        /// Creates a new import dialog on each call and wires its completion and error events back
        /// to this form before showing it. It receives the user ID, the main browser control and
        /// the source tree nodes.
        /// </summary>
        private void ImportResultsFromBrowser()
        {
            frmImportResultsFromBrowser fImport = new frmImportResultsFromBrowser();
            fImport.OwnerForm = this;

            fImport.ImportFinished += new delImportFinishedEventHandler(fImport_ImportFinished);
            fImport.OnError += new delImportResultsFromBrowserOnErrorEventHandler(fImport_OnError);

            fImport.UserID = m_sUID;
            fImport.MainFormWebBrowser = ucWebBrowser1.WebBrowser;
            fImport.SourceNodes = tvSources.Nodes;
            fImport.GetReady();
            fImport.Show(this);
        }
        private void fImport_OnError(object oError, string sLocation)
        {
            ReportError(oError.ToString(), sLocation);
        }

        /// <summary>
        /// Closes the import dialog, then checks up to five times that its target query is
        /// initialized. If it still is not after the fifth check, nothing is refreshed. Otherwise
        /// filters are reapplied before the tab and tree reload, so the reopened results already
        /// reflect them.
        /// </summary>
        private void fImport_ImportFinished(frmImportResultsFromBrowser fImport)
        {
            Application.DoEvents();

            string sQueryID = fImport.QueryID;
            // The query ID is read before Close, because the dialog is no longer used after
            // closing.
            fImport.Close();

            int attempts = 0;

            do
            {
                attempts++;
            } while ((!m_oQueryManager.GetQuery(sQueryID).IsInitialized) && attempts < 5);

            if (!m_oQueryManager.GetQuery(sQueryID).IsInitialized)
                return;

            ucApplyFilters1.RefreshFilters(sQueryID);
            ApplySelectedFilters(sQueryID);

            OpenResultTab(sQueryID, true, tsmiWebThumbnail.Checked);
            FillQueryTree(sQueryID);

        }

        /// <summary>
        /// Grids accept only dragged query tree nodes; a drop opens that query with a refresh.
        /// </summary>
        private void oDGV_DragEnter(object sender, DragEventArgs e)
        {
            if (m_bClosingApplication) return;
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }
        private void oDGV_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode oTN = (TreeNode)e.Data.GetData(typeof(TreeNode));
            OpenQueryFromQueryTree(oTN, true);
        }
        private void frmClient_DragEnter(object sender, DragEventArgs e)
        {


        }
        /// <summary>
        /// The empty main panel accepts a dragged node only while no result tab is open. Once tabs
        /// exist, drops are handled by the grids.
        /// </summary>
        private void pnlMain_DragEnter(object sender, DragEventArgs e)
        {
            if (m_bClosingApplication) return;

            if (e.Data.GetDataPresent(typeof(TreeNode)) && GetCurrentTab() == null)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void pnlMain_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode oTN = (TreeNode)e.Data.GetData(typeof(TreeNode));
            OpenQueryFromQueryTree(oTN, true);
        }
        /// <summary>
        /// A move is allowed only onto a non-root node other than the dragged one. The screen
        /// coordinates from the event are converted to tree coordinates first.
        /// </summary>
        private void tvQueries_DragOver(object sender, DragEventArgs e)
        {
            Point targetPoint = tvQueries.PointToClient(new Point(e.X, e.Y));
            TreeNode oSourceTN = (TreeNode)e.Data.GetData(typeof(TreeNode));
            TreeNode oTargetTN = tvQueries.GetNodeAt(targetPoint);

            if (oTargetTN != null && oTargetTN.Parent != null && oTargetTN != oSourceTN)
            {
                e.Effect = DragDropEffects.Move ;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

        }
        /// <summary>
        /// Moves every result from the dragged query to the target query and stops if the query
        /// manager reports an error. Otherwise the tree is refilled with the target selected, and
        /// both tabs are reloaded so each shows its new contents.
        /// </summary>
        private void tvQueries_DragDrop(object sender, DragEventArgs e)
        {
            Point targetPoint = tvQueries.PointToClient(new Point(e.X, e.Y));
            TreeNode oSourceTN = (TreeNode)e.Data.GetData(typeof(TreeNode));
            TreeNode oTargetTN = tvQueries.GetNodeAt(targetPoint);
            
            m_oQueryManager.MoveAllResultsFromQueryToQuery(oSourceTN.Tag.ToString(), oTargetTN.Tag.ToString());
            if (m_oQueryManager.ReadError() != "") return;
            Cursor = Cursors.WaitCursor;
            FillQueryTree(oTargetTN.Tag.ToString());
            OpenResultTab(oSourceTN.Tag.ToString(), true, tsmiWebThumbnail.Checked);
            OpenResultTab(oTargetTN.Tag.ToString(), true, tsmiWebThumbnail.Checked);


            Cursor = Cursors.Default;

            
        }
        /// <summary>
        /// These panes reject all drops, so the drag cursor shows that a query cannot be dropped
        /// there.
        /// </summary>
        private void dwSources_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        private void dwSearchCriteria_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        private void dwDetail_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        private void pnlMain_DragOver(object sender, DragEventArgs e)
        {
            if (m_bClosingApplication) return;
            if (e.Data.GetDataPresent(typeof(TreeNode)))
                e.Effect = DragDropEffects.Copy;
        }
        private void tvSources_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        private void tbcSearchCriteria_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        private void pnlDetail_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        private void tsbtnRefreshTree_Click(object sender, EventArgs e)
        {
            FillQueryTree("");
        }


        /// <summary>
        /// Shows an error message; the location text is added only while the show-error-location
        /// menu option is checked.
        /// </summary>
        private void ReportError(string sError, string sErrorLocation)
        {
            MessageBox.Show("Je mi líto, v aplikaci došlo k chybě.\n\nPopis chyby:\n" + sError 
                            + (tsmiShowErrorLocation.Checked ? "\n\nUmístění chyby:\n" + sErrorLocation : ""),
                "Chyba v aplikaci", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Passes the full exception text, including the stack trace, rather than only the message.
        /// </summary>
        private void ReportError(Exception exc, string sErrorLocation)
        {
            ReportError(exc.ToString(), sErrorLocation);  
        }
        private void fProgress_OnError(object oError, string sErrorLocation)
        {
            ReportError(oError.ToString(), sErrorLocation);
        }

        private void tsmiFilteringResults_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication) return;
            SwitchToUserFilterManagementWindow();
        }

        /// <summary>
        /// The management window is shown first and pending events processed, so it exists and is
        /// visible before the filter is selected in it.
        /// </summary>
        private void ucApplyFilters1_FilterEditingRequested(string sUserFilterID)
        {
            SwitchToUserFilterManagementWindow();
            System.Windows.Forms.Application.DoEvents();
            fUserFilters.SelectFilter(sUserFilterID);
        }

        /// <summary>
        /// Keeps a single filter window: an existing, undisposed one is brought to the front,
        /// otherwise a new one is created and wired to refresh the filter list when filters change.
        /// </summary>
        private  void SwitchToUserFilterManagementWindow()
        {
            if (fUserFilters != null && !fUserFilters.IsDisposed)
            {
                fUserFilters.Activate();
                return;
            }

            fUserFilters = new frmUserFilters();
            fUserFilters.QueryManager = m_oQueryManager;
            fUserFilters.UserID = m_sUID;
            fUserFilters.FiltersUpdated += new delFiltersUpdatedEventHandler(fUserFilters_FiltersUpdated);

            fUserFilters.Show();

        }
        private void fUserFilters_FiltersUpdated()
        {
            try
            {
                TabbedDocument oTD = GetCurrentTab();
                // With no tab open, an empty query ID is passed so the filter list still
                // refreshes.
                string sQueryID = (oTD == null) ? "" : oTD.Tag.ToString();

                ucApplyFilters1.RefreshFilters(sQueryID);
            }
            catch
            { }
        }

        /// <summary>
        /// After the user sorts, thumbnail generation is run again if it is currently running; any
        /// exception is ignored.
        /// </summary>
        private void oDGV_Sorted(object sender, EventArgs e)
        {
            try
            {
                if (m_bIsThumbnailRunning) RunThumbnail();
            }
            catch
            { }

        }


        /// <summary>
        /// Stores the grid's sort on the query owning the grid's parent tab, as "column index:A" or
        /// "column index:D". For example, a descending sort on column 3 becomes "3:D", and an
        /// unsorted grid stores an empty string. Any failure leaves the stored value unchanged.
        /// </summary>
        private void SaveSortOrderDGV(DataGridView oDGV)
        {
            try
            {
 
                string sSort = "";

                if (oDGV.SortOrder != SortOrder.None)
                {
                    int iSortedColumnIndex = oDGV.SortedColumn.Index;
                    sSort = iSortedColumnIndex.ToString() + ":" +
                            ((oDGV.SortOrder == SortOrder.Ascending) ? "A" : "D");
                }

                clsBusinessQuery oQuery = m_oQueryManager.GetQuery(oDGV.Parent.Tag.ToString());
                oQuery.GridSort = sSort;
                oQuery.Save();
            }
            catch
            { }

        }
        /// <summary>
        /// Reapplies a sort string written by SaveSortOrderDGV and returns true only if the grid
        /// was actually sorted. An empty, malformed or out-of-range value returns false, so the
        /// caller falls back to sorting by result number.
        /// </summary>
        private bool RestoreSortingForCurrentGrid(DataGridView oDGV)
        {
            bool bIsSorted = false;


            clsBusinessQuery oQuery = m_oQueryManager.GetQuery(oDGV.Parent.Tag.ToString());

            string sSort = oQuery.GridSort;
            if (!string.IsNullOrEmpty(sSort))
            {
                try
                {

                    string[] aSort = sSort.Split(':');
                    int index = System.Convert.ToInt32(aSort[0]);
                    oDGV.Sort(oDGV.Columns[index], 
                                (aSort[1] == "A") ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
                    bIsSorted = true;
                }
                catch
                { }
            }



            return bIsSorted;
        }

        /// <summary>
        /// Quick search from the toolbar: it checks the chosen category node, switches to the
        /// simple search tab and copies the keyword into the simple panel's control with the fixed
        /// name below. It then runs a simple search with the currently selected filters. Any
        /// exception, such as no category selected or that control missing, ends the search
        /// silently.
        /// </summary>
        private void tsbtnQSSearch_Click(object sender, EventArgs e)
        {
            TreeNode oCategory = tscboQSCategory.SelectedItem as TreeNode;
            try
            {
                oCategory.Checked = true;
                // Lets events raised by checking the node run before the simple tab is selected.
                Application.DoEvents();
                tbcSearchCriteria.SelectedTab = tabSimple;
                panelSimple.Select();
                panelSimple.Controls["00000001-0000-0000-0000-000000000000"].Text = tstxtQSKeyword.Text;
                SimpleSearch(ucApplyFilters1.GetSelectedFilters());

            }
            catch
            { }

        }

        private void tsmiApplyFilter_Click(object sender, EventArgs e)
        {

        }
    }
}
