/*
 * Builds the search criteria panels, starts searches and handles the query history tree and result
 * grids on the main form. DoSearch reads the checked source category, creates a frmSearchProgress,
 * and uses FillControlsToSearchEngine to pass each input control in the active panel to the engine
 * as a name, value and type-name triple. It then adds the checked leaf sites, duplicity settings
 * and filters, and runs a search or an action. The reverse path, SetControlsFromBQuery with
 * SetValueIntoControl, writes a stored query's parameters back into the same controls, so both
 * sides must use the same value encodings. Most handlers first check m_bClosingApplication, and
 * result and query changes go through m_oQueryManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;


using calvoDor.ProFi.Business;
using calvoDor.ProFi.Configuration;
using calvoDor.ProFi.Storage;
using calvoDor.ProFi.SearchEngine;
using System.Resources;
using TD.SandDock;

namespace calvoDor.ProFi.Client
{
    public partial class frmClient : Form
    {
        /// <summary>
        /// Each parameter row holds a control name at index 0 and a value at index 1. The matching
        /// control is looked up among the direct children of each criteria panel, and the tab
        /// holding that panel is selected. If stored rows name controls on both panels, the panel
        /// of the last matching row decides which tab stays selected.
        /// </summary>
        private void SetControlsFromBQuery(clsBusinessQuery oBQuery)
        {
            // The simple panel is searched first, so a name that exists on both panels resolves to
            // the simple panel's control.
            Panel[] SearchCriteriaTabs = new Panel[2] { panelSimple, panelAdvanced };
            foreach (string[] arlRow in oBQuery.SearchParameters )
            {
                string sControlName = arlRow[0];
                string sControlValue = arlRow[1];
                Control ctrl = null;

                foreach (Panel pnl in SearchCriteriaTabs)
                {
                    // Looking up the collection by key checks only the panel's own children, so a
                    // control nested in an inner panel is not found here and stays null.
                    ctrl = pnl.Controls[sControlName];
                    if (ctrl != null)
                    {
                        this.tbcSearchCriteria.SelectedTab = (pnl.Parent as TabPage);
                        break;
                    }
                }
                // A name found on neither panel leaves ctrl null, and SetValueIntoControl then
                // does nothing for that row.
                SetValueIntoControl(ctrl, sControlValue);
            }
        }

        //nastavení textu, úkol je prkonám jíednoduchý, ale potrebna pro univ metodu
        private void SetValueIntoControl(Control ctrl, string sValue)
        {
            // The switch matches the exact runtime type name, so a control of a derived class
            // matches no case and is left unchanged. A CheckBox is checked only for a value ending
            // in "_Checked", the marker FillControlsToSearchEngine writes. "_Unchecked" does not
            // match because its last eight characters are "nchecked".
            if (ctrl==null)
                return;

            string sType = ctrl.GetType().ToString();
            switch (sType)
            {
                case "System.Windows.Forms.TextBox":
                    (ctrl as TextBox).Text = sValue;
                    break;
                case "System.Windows.Forms.ComboBox":
                    (ctrl as ComboBox).SelectedValue = sValue;
                    break;
                case "System.Windows.Forms.ListBox":
                     (ctrl as ListBox).SelectedValue = sValue;
                    break;
                case "System.Windows.Forms.CheckBox":
                    (ctrl as CheckBox).Checked = (sValue.EndsWith("_Checked"));
                    break;
            }
        }

        private void tvQueries_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // Children of the second root node are treated as favourites. A node counts as a query
            // only when it carries a Tag, the query ID.
            bool bFavourite = (e.Node.Parent == tvQueries.Nodes[1]);
            bool bIsQuery = (e.Node.Tag != null);
            SetQueryOperationsEnabledState(bIsQuery, bFavourite);
            if (e.Node != null)
                e.Node.EnsureVisible();
        }

        private void SetQueryOperationsEnabledState(bool bQuerySelected, bool bFavoriteSelected)
        {
            // In the "Free" version every toolbar and menu item keeps whatever enabled state it
            // already had.
            if (m_VersionStatus == "Free")
                return;

            // Refresh and rename are not offered for favourites. Delete, open and action work for
            // any query node.
            this.tsbQRefresh.Enabled = bQuerySelected && (!bFavoriteSelected);
            this.tsbQDelete.Enabled = bQuerySelected ;

            this.tvqRefresh.Enabled = bQuerySelected && (!bFavoriteSelected);
            this.tvqDelete.Enabled = bQuerySelected;
            this.tvqDoAction.Enabled = bQuerySelected;
            this.tsmiOpenQuery.Enabled = bQuerySelected;
            this.tvqRename.Enabled = bQuerySelected && (!bFavoriteSelected);

            // The && short-circuit keeps the selected node's Tag from being read when no query is
            // selected. "Update results" is enabled only while a result tab for that query is
            // open.
            this.tsmiUpdateResultsForQuery.Enabled = bQuerySelected && GetResultTabByQueryId((tvQueries.SelectedNode.Tag.ToString())) != null;
        }

        /// <summary>
        /// Searches only the top-level category nodes, matching the node Name against the category
        /// ID, and returns null when none matches.
        /// </summary>
        private TreeNode GetSourceCategoryNodeByCatId(string sCatID)
        {
            TreeNode xNodeToReturn = null;
            foreach (TreeNode xNode in tvSources.Nodes)
            {
                if (xNode.Name == sCatID)
                {
                    xNodeToReturn = xNode;
                    break;
                }
            }
            return xNodeToReturn;
        }

        /// <summary>
        /// Resets a panel and, recursively, its inner panels: text is emptied, checkboxes are
        /// cleared, list selections are removed and each combo returns to its first item. An empty
        /// ComboBox would make SelectedIndex = 0 throw, so combos must already be filled.
        /// </summary>
        private void InitializeControlsInPanel(Panel panel)
        {
            foreach (Control ctrl in panel.Controls)
            {
                if (ctrl is Panel)
                {
                    InitializeControlsInPanel(ctrl as Panel);
                }
                else
                {
                    if (ctrl is TextBox)
                    {
                        (ctrl as TextBox).Text = "";
                    }
                    if (ctrl is CheckBox)
                    {
                        (ctrl as CheckBox).Checked = false;
                    }
                    if (ctrl is ListBox)
                    {
                        (ctrl as ListBox).SelectedItems.Clear();
                    }
                    if (ctrl is ComboBox)
                    {
                        (ctrl as ComboBox).SelectedIndex = 0;
                    }
                }
            }
        }

        private void InitializeControlsInPanels(Panel[] panels)
        {
            foreach (Panel panel in panels)
            {
                InitializeControlsInPanel(panel);
            }
        }
        #region Browser related features

        private void wBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // DoEvents lets the status strip repaint at once while navigation continues.
            tsStatus1.Text = "Otevírám stránku";
            Application.DoEvents();
        }

        private void wBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (m_bClosingApplication)
                return;

            tsStatus1.Text = "Připraven";
            Application.DoEvents();
        }
        #endregion

        private void butSearch_Click(object sender, EventArgs e)
        {
            // Both search buttons pass the filters currently selected in ucApplyFilters1, and the
            // two search paths differ only in the flag given to DoSearch.
            SimpleSearch(ucApplyFilters1.GetSelectedFilters());
        }
        private void butSearchA_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            AdvancedSearch(ucApplyFilters1.GetSelectedFilters());
        }

        private void SimpleSearch(clsBusinessUserFilter[] aFiltersToApply)
        {
            // The empty query ID marks a search started from the panels. A refresh from the
            // history tree passes the stored query's ID instead.
            DoSearch(false, "", aFiltersToApply);
        }

        private void AdvancedSearch(clsBusinessUserFilter[] aFiltersToApply)
        {
            DoSearch(true, "", aFiltersToApply);
        }

        /// <summary>
        /// Flattens the panel tree depth-first into ctrlList and skips labels. Buttons are skipped
        /// only when their exact type is Button, so a control of a derived button class would still
        /// be collected.
        /// </summary>
        private void FillListOfControls(Panel pnl, ref ArrayList ctrlList)
        {
            foreach (Control ctrl in pnl.Controls)
            {
                if (ctrl is Panel)
                    FillListOfControls((ctrl as Panel), ref ctrlList);
                else
                {
                    if (!(ctrl is Label) && (ctrl.GetType().ToString() != "System.Windows.Forms.Button"))
                        ctrlList.Add(ctrl);
                }
            }
        }

        /// <summary>
        /// bAction chooses ExecuteAction over ExecuteSearch. Only tvqRefresh_Click sets it, and
        /// only when invoked from the tvqDoAction menu item.
        /// </summary>
        private void DoSearch(bool bAdvanced, string sQueryID, clsBusinessUserFilter[] aFiltersToApply, bool bAction = false)
        {
            String sCategory = "";

            // An exception from either call, such as having no checked category, is reported as
            // "no category selected", and the search is abandoned before any dialog is created.
            try
            {
                m_sMainSearchDescriptor = GetMainSearchDescriptor();
                sCategory = GetCheckedRootNode(tvSources.Nodes).Text;
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Není vybrána žádná kategorie", "PWO", MessageBoxButtons.OK);
                return;
            }
            // The progress form is created before the parameters are filled because it owns the
            // SearchEngine that receives them. If the constructor recorded an error, the form is
            // disposed and the method returns before the wait cursor is set.
            frmSearchProgress fProgress = new frmSearchProgress(m_sUID, sQueryID, m_sMainSearchDescriptor, sCategory);
            fProgress.OnProgressClosed += new delProgressClosed(fProgress_OnProgressClosed);
            fProgress.CheckConstructorError();
            if (fProgress.Error != "")
            {
                fProgress.Dispose();
                return;
            }

            Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            string sParams = m_sMainSearchDescriptor;
            // Example: a 45-character descriptor is cut to its first 30 characters plus "...",
            // then the short date and the checked category name are added, giving "date : 30
            // chars... (Category)".
            string sTabTitle = string.Format("{0} : {1} ({2})", DateTime.Now.ToShortDateString(), (sParams.Length > 30 ? sParams.Substring(0, 30) + "..." : sParams), GetCheckedRootNode(tvSources.Nodes).Text);

            // Fill search engine parameters from UI
            if (FillControlsToSearchEngine(fProgress.SearchEngine, bAdvanced))
            {
                TreeNode xNode = GetCheckedRootNode(tvSources.Nodes);
                // Category and sites are sent only when the root node is itself checked. The
                // category call reads the node's Tag, so every category node needs one.
                if (xNode.Checked)
                {
                    fProgress.SearchEngine.SetCategory(xNode.Name, xNode.Text, xNode.Tag.ToString());
                    SetAllSitesFormSourceTreeIntoEngine(xNode.Nodes, fProgress.SearchEngine);
                }
                // The duplicity settings, the XSLT debug flag from the menu and the filters are
                // set before Show, so the engine has its full configuration before it runs.
                fProgress.SearchEngine.DuplicityCheck = GetDuplicityCheckSettings();

                fProgress.SearchEngine.DebugXSLT = tsmiDebugXSLT.Checked;

                fProgress.SearchEngine.FiltersToApply = aFiltersToApply; 

                // show search progress dialog
                fProgress.Show(this);
                Application.DoEvents();
                // A failure during execution, or an error recorded by the dialog, closes the
                // progress form. Either way the cursor is restored below.
                try
                {
                    if (bAction)
                        fProgress.ExecuteAction(sTabTitle);
                    else
                        fProgress.ExecuteSearch(sTabTitle);
                }
                catch (Exception)
                {
                    fProgress.Close();
                }
                
                if (fProgress.Error != "")
                {
                    fProgress.Close();
                }
            }
            else
                fProgress.Dispose();
            Cursor = Cursors.Default;
        }


        /// <summary>
        /// The panel is chosen by the selected tab's Name, so any tab other than "tabSimple" reads
        /// the advanced panel. It returns true when at least one control was passed, and this is
        /// what lets DoSearch go on.
        /// </summary>
        private bool FillControlsToSearchEngine(clsSearchEngine oSearchEngine, bool bAdvanced)
        {
            ArrayList ctrlList = new ArrayList();
            Panel pnlSourcePanel = (tbcSearchCriteria.SelectedTab.Name == "tabSimple" ? panelSimple : panelAdvanced);
            try
            {
                FillListOfControls(pnlSourcePanel, ref ctrlList);
            }
            catch (Exception error)
            {
                ReportError(error, "frmClient.DoSearch: FillListOfControls");
                return false;
            }
            string sName;
            string sType;
            string sValue;

            foreach (Control ctrl in ctrlList)
            {
                sName = ctrl.Name;
                sType = ctrl.GetType().ToString();
                sValue = "";
                // Encodings: TextBox gives its text. ComboBox and ListBox give the ID of the
                // selected clsStorageItem, or "" when nothing is selected, and a ListBox gives
                // only its first selected item. CheckBox gives "_Checked" or "_Unchecked". Any
                // other type is still passed, with an empty value. Example: a checked box named X
                // becomes ("X", "_Checked", "System.Windows.Forms.CheckBox").
                switch (sType)
                {
                    case "System.Windows.Forms.TextBox":
                        sValue = (ctrl as TextBox).Text;
                        break;
                    case "System.Windows.Forms.ComboBox":
                        if ((ctrl as ComboBox).SelectedItem != null)
                            sValue = ((ctrl as ComboBox).SelectedItem as clsStorageItem).ID;
                        break;
                    case "System.Windows.Forms.ListBox":
                        if ((ctrl as ListBox).SelectedItem != null)
                            sValue = ((ctrl as ListBox).SelectedItem as clsStorageItem).ID;
                        break;
                    case "System.Windows.Forms.CheckBox":
                        sValue = ((ctrl as CheckBox).Checked ? "_Checked" : "_Unchecked");
                        break;
                }

                oSearchEngine.AddSearchParameter(sName, sValue, sType);
            }
            return (ctrlList.Count > 0);
        }



        private void CloseThisSearchForm(frmSearchProgress fProgress)
        {
            fProgress.Close();
        }

        /// <summary>
        /// Walks only through checked nodes. A checked node with children adds nothing itself and
        /// only recurses, while a checked leaf becomes a site. An unchecked parent hides all its
        /// descendants. Example: a checked group with three leaves, one of them checked, adds one
        /// site.
        /// </summary>
        private void SetAllSitesFormSourceTreeIntoEngine(TreeNodeCollection oNodes, clsSearchEngine oSearchEngine)
        {
            foreach (TreeNode node in oNodes)
            {
                if (node.Checked)
                {
                    if (node.Nodes.Count > 0)
                    {
                        SetAllSitesFormSourceTreeIntoEngine(node.Nodes, oSearchEngine);
                    }
                    else
                    {
                        oSearchEngine.AddSite(node.Name, node.Text);
                    }
                }
            }
        }



        # region LOGOVANI

        /// <summary>
        /// logovaci metoda, počita hity - kliknutí na link
        /// </summary>
        /// <param name="oDGV"></param>
        /// <param name="iRowIndex"></param>
        private void IncrementHit(DataGridView oDGV, int iRowIndex)
        {
            // With no grid given, the current tab's grid is used. The hit count cell is raised
            // before the store is updated, so if the store call fails the grid already shows the
            // higher count. Failures are only traced.
            if (oDGV == null)
            {
                oDGV = GetCurrentGrid();
            }
            try
            {
                // Convert.ToInt32 treats a null cell value as 0, so an empty count becomes 1.
                oDGV.Rows[iRowIndex].Cells["INTERNAL_HIT"].Value = Convert.ToInt32(oDGV.Rows[iRowIndex].Cells["INTERNAL_HIT"].Value) + 1;

                // Column 0 holds the result ID that the query manager uses as its key.
                // ToggleResultVisibility relies on the same column.
                m_oQueryManager.IncrementResult(oDGV.Rows[iRowIndex].Cells[0].Value.ToString());
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        private void ToggleResultVisibility(DataGridViewRow oRow, bool bValue)
        {
            try
            {
                m_oQueryManager.ToggleResultVisibility(oRow.Cells[0].Value.ToString(), bValue);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }
        #endregion

        private void dgvResult_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (sender as DataGridView);
            int RowIndex;
            // With no event args, the first selected row is used. A double-click on the column
            // header gives RowIndex -1, which the check below ignores.
            if (e == null)
                RowIndex = dgv.SelectedRows[0].Index;
            else
                RowIndex = e.RowIndex;
            if (RowIndex >= 0)
            {
                OpenRowInExternalBrowser(dgv, RowIndex);
            }
        }


        private void lvrOpen_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            DataGridView dgv = GetCurrentGrid();
            // Each selected row is opened in turn, and each counts one hit.
            foreach (DataGridViewRow SelectedRow in dgv.SelectedRows)
            {
                OpenRowInExternalBrowser(dgv, SelectedRow.Index);
            }
        }

        private void OpenRowInExternalBrowser(DataGridView oDGV, int iRowIndex)
        {
            // The hit is counted before the URL is checked, so a row whose URL is refused still
            // gets a hit.
            IncrementHit(oDGV, iRowIndex);
            Uri oUri;
            // Only absolute http or https URLs are handed to Process.Start, which opens them with
            // the system's default handler. Any other value or scheme is silently ignored.
            if (Uri.TryCreate(oDGV.Rows[iRowIndex].Cells["INTERNAL_URL"].Value.ToString(), UriKind.Absolute, out oUri)
                && (oUri.Scheme == Uri.UriSchemeHttp || oUri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(oUri.AbsoluteUri);
            }
        }

        private void lvrFav_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // The current tab's Tag holds its query ID. The favourites query is looked up by that
            // query's category, so each result moves to the favourites of its own category.
            TabbedDocument oTab = GetCurrentTab();
            DataGridView dgv = GetCurrentGrid();
            if (dgv.SelectedRows.Count > 0)
            {
                try
                {
                    string sQueryID = oTab.Tag.ToString();

                    clsBusinessQuery oBQ = m_oQueryManager.GetQuery(sQueryID);
                    string[] sCategory = oBQ.Category;
                    clsBusinessQuery oBQFav = m_oQueryManager.GetFavoriteBusinessQueryByCategory(sCategory);

                    foreach (DataGridViewRow selected_row in dgv.SelectedRows)
                    {
                        string sResultID = selected_row.Cells[0].Value.ToString();
                        m_oQueryManager.PutInFavorites(sResultID, oBQFav.ID);
                        // the bound row goes: Mono's grid removes the wrong one of a sorted view
                        ((System.Data.DataRowView)selected_row.DataBoundItem).Row.Delete();
                    }
                }
                catch (Exception oError)
                {
                    Trace.WriteLine(oError.Message);
                }
                // The query tree is rebuilt even when moving a result failed, so the counts shown
                // match what the store holds.
                FillQueryTree("");
            }
        }

        private void lvrDelete_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // Each selected result is deleted from the store by its ID and its bound row removed.
            // Unlike the favourites action, the tree is rebuilt only when every deletion
            // succeeded.
            DataGridView dgv = GetCurrentGrid();
            TabbedDocument oTab = GetCurrentTab();
            if (dgv.SelectedRows.Count > 0)
            {
                try
                {
                    foreach (DataGridViewRow selected_row in dgv.SelectedRows)
                    {
                        string sResultID = selected_row.Cells[0].Value.ToString();
                        m_oQueryManager.DeleteResult(sResultID);
                        // the bound row goes: Mono's grid removes the wrong one of a sorted view
                        ((System.Data.DataRowView)selected_row.DataBoundItem).Row.Delete();
                    }

                    FillQueryTree("");
                }
                catch (Exception oError)
                {
                    Trace.WriteLine(oError.Message);
                }
            }
        }

        private void lvrRefresh_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // A null sender makes the refresh run a search rather than an action.
            tvqRefresh_Click(null, null);
        }


        private void konecToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            Close();
        }

        private void tvqRefresh_Click(object sender, EventArgs e)
        {
            string sQueryID = null;
            // Nodes without a Tag, such as the root folders, do nothing.
            if (tvQueries.SelectedNode != null)
            {
                // obnovit si kriteria z historie
                if (tvQueries.SelectedNode.Tag != null)
                {
                    sQueryID = tvQueries.SelectedNode.Tag.ToString();
                    clsBusinessQuery oBQuery = m_oQueryManager.GetQuery(sQueryID);
                    // Restoring the controls also selects the tab holding them, and that tab then
                    // decides whether DoSearch runs as advanced. Only the tvqDoAction menu item as
                    // sender turns the refresh into an action. The toolbar wrappers pass null.
                    SetTreeCheckedStatesFromBQuery(oBQuery);
                    SetControlsFromBQuery(oBQuery);

                    DoSearch(tbcSearchCriteria.SelectedTab == tabAdvanced, sQueryID, ucApplyFilters1.GetSelectedFilters(), sender == tvqDoAction);
                }
            }
        }


        private void tvqDelete_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // Root nodes and nodes without a query ID are ignored, and deletion needs a Yes in the
            // confirmation.
            if (tvQueries.SelectedNode != null && tvQueries.SelectedNode.Parent != null && tvQueries.SelectedNode.Tag != null)
                if (MessageBox.Show(tvQueries.SelectedNode.Text + "\n\nSmazat tuto složku a všechny výsledky v ní?", "Smazání hledání",
                             MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    string sQueryID = tvQueries.SelectedNode.Tag.ToString();
                    TabbedDocument oTab = this.GetResultTabByQueryId(sQueryID);

                    // The open result tab is closed before the query is deleted from the store,
                    // and the tree node is removed last.
                    if (oTab != null)
                        oTab.Close();

                    m_oQueryManager.DeleteQuery(sQueryID);

                    TreeNode node = tvQueries.SelectedNode.Parent;
                    node.Nodes.Remove(tvQueries.SelectedNode);
                }
        }

        private void dgvResult_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                TabbedDocument oTab = GetCurrentTab();
                DataGridView dgv = (sender as DataGridView);
                // The suppression flag acts once: the first selection change it catches clears it
                // and deselects row 0 instead of updating the toolbar, detail panel or browser.
                // The same branch runs when no result tab is current.
                if (!m_bSuspendDGVSelectionChanged && oTab != null)
                {
                    this.tsbtnFilterOnSelection.Enabled = (dgv.SelectedCells.Count > 0);
                    this.tsbRDelete.Enabled = (dgv.SelectedRows.Count > 0);
                    this.tsbRFav.Enabled = (dgv.SelectedRows.Count > 0);

                    if (dgv.DataSource != null && dgv.SelectedCells.Count > 0)
                    {
                        DataGridViewCell cell;
                        // For a single selected row the detail panel gets the row's ID from column
                        // 0. For several rows it is hidden.
                        if (dgv.SelectedRows.Count == 1)
                        {
                            cell = dgv.SelectedCells[0].DataGridView.Rows[dgv.SelectedCells[0].RowIndex].Cells[0];
                            if (cell.Value != null)
                                this.ucDetailPosition1.PositionID = cell.Value.ToString();
                        }
                        else
                        {
                            this.ucDetailPosition1.Visible = false;
                        }
                        ToolStripMenuItem Item = (ToolStripMenuItem)tsmiDisplay.DropDownItems["tsmiDisplay_dwWebBrowser"];
                        // The page loads only when the browser view is checked, page loading is
                        // on, exactly one row is selected and bLoadWebPageAfterGridClick is set.
                        // That flag is set back to true afterwards, so clearing it skips exactly
                        // one load.
                        if (Item.Checked && m_bLoadWebPages && dgv.SelectedRows.Count == 1 && bLoadWebPageAfterGridClick)
                        {
                            int iRowIndex = dgv.SelectedRows[0].Index;
                            if (iRowIndex >= 0)
                            {
                                // The browser control is given the grid and row, and the keywords
                                // are gathered, before Navigate.
                                iGridRowViewed = iRowIndex;
                                ucWebBrowser1.DGVRow = iRowIndex;
                                ucWebBrowser1.DGV = dgv;
                                GetKeywordsToHighlight();
                                ucWebBrowser1.Navigate(dgv.Rows[iRowIndex].Cells["INTERNAL_URL"].Value.ToString());
                            }
                        }
                        bLoadWebPageAfterGridClick = true;
                    }
                }
                else
                {
                    m_bSuspendDGVSelectionChanged = false;

                    if (dgv.Rows.Count > 0)
                        dgv.Rows[0].Selected = false;
                }

                if (oTab != null)
                {
                    // The hide buttons follow the row selection even while the other updates are
                    // suppressed.
                    this.tsbtnHideSelectedResults.Enabled = (dgv.SelectedRows.Count > 0);
                    this.tsbtnHideUnselectedResults.Enabled = (dgv.SelectedRows.Count > 0);
                }
            }
            catch
            {
                // still no idea why this is occurring..
            }
            
        }

        #region Menu Events

        private void mnuMAbout_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // The modal about box is given the version status that also decides whether query
            // operations are enabled.
            frmAbout oAbout = new frmAbout();
            oAbout.AppVersion = m_VersionStatus;
            oAbout.ShowDialog();
        }
        #endregion

        private void tsbRRefresh_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;
            TabbedDocument oTab = GetCurrentTab();
            // Selects the history node whose Tag matches the current tab's query ID, so the
            // refresh re-runs that tab's query.
            string sQueryID = oTab.Tag.ToString();
            tvQueries.SelectedNode = tvQueries.GetNodeByTag(sQueryID);
            tvqRefresh_Click(null, null);
        }

        private void tsbRDelete_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // Toolbar and menu wrappers reuse the grid and tree handlers with a null sender.
            lvrDelete_Click(null, null);
        }

        private void tsbRFav_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            lvrFav_Click(null, null);
        }

        private void tsbQRefresh_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            tvqRefresh_Click(null, null);
        }

        private void tsbQDelete_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            tvqDelete_Click(null, null);
        }



        public void RefreshFilter()
        {
        }

        private void splitContainer3_Panel1_Resize(object sender, EventArgs e)
        {

        }

        private void tsdFav_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            lvrFav_Click(null, null);
        }

        private void tsdLeft_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // Moves the selection one row up from the row of the first selected cell, after
            // clearing every row's selection. At row 0 nothing changes. Example: row 3 selected
            // gives row 2.
            DataGridView dgv = GetCurrentGrid();
            if (dgv.SelectedCells.Count > 0)
            {
                int iRowIndex = dgv.SelectedCells[0].RowIndex;
                if (iRowIndex > 0)
                {
                    foreach (DataGridViewRow row in dgv.Rows)
                    {
                        row.Selected = false;
                    }
                    iRowIndex--;
                    dgv.Rows[iRowIndex].Selected = true;
                }
            }

        }

        private void tsdRight_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;

            // Same as the previous handler but downwards. On the last row nothing changes.
            DataGridView dgv = GetCurrentGrid();
            if (dgv.SelectedCells.Count > 0)
            {
                int iRowIndex = dgv.SelectedCells[0].RowIndex;
                if (iRowIndex < dgv.Rows.Count - 1)
                {
                    foreach (DataGridViewRow row in dgv.Rows)
                    {
                        row.Selected = false;
                    }
                    iRowIndex++;
                    dgv.Rows[iRowIndex].Selected = true;
                }
            }
        }

        private void tvqRename_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;
            RenameQuery();
        }

        /// <summary>
        /// Only history nodes, children of the first root, that have a query ID can be renamed. The
        /// node text is replaced with the bare stored description before editing starts, so the
        /// "(count) " prefix is not part of the edited text. Any failure is swallowed.
        /// </summary>
        private void RenameQuery()
        {
            try
            {
                if (tvQueries.SelectedNode != null)
                    if (tvQueries.SelectedNode.Parent == tvQueries.Nodes[0] && tvQueries.SelectedNode.Tag != null)
                    {
                        dwQueries.Text = "Ctrl-Enter pro zrušení změn";
                        string sQueryID = tvQueries.SelectedNode.Tag.ToString();
                        clsBusinessQuery oBQuery = m_oQueryManager.GetQuery(sQueryID);

                        tvQueries.LabelEdit = true;
                        tvQueries.SelectedNode.Text = oBQuery.Description;
                        tvQueries.SelectedNode.BeginEdit();

                    }
            }
            catch
            {
            }

        }


        private void tvQueries_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                RenameQuery();
            }
        }

        private void tvQueries_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                dwQueries.Text = "Historie hledání";
                // CancelEdit stops the tree from applying the edited label itself. The node text
                // is rebuilt below from the stored query.
                e.Node.EndEdit(m_bCancelQueryNameEditing);
                e.CancelEdit = true;
                tvQueries.LabelEdit = false;

                string sQueryID = e.Node.Tag.ToString();
                clsBusinessQuery oBQ = m_oQueryManager.GetQuery(sQueryID);
                // Holding Control while ending the edit, as the caption hint says, keeps the old
                // description. A null label, which means the text was not changed, falls back to
                // the node text, which RenameQuery set to the description.
                if ((ModifierKeys & Keys.Control) != Keys.Control)
                {
                    if (e.Label != null)
                        oBQ.Description = e.Label;
                    else
                        oBQ.Description = e.Node.Text;
                }
                // The node shows the result count before the description, for example "(12) My
                // search", and the query is saved before the tree repaints.
                e.Node.Text = "(" + oBQ.ResultsCount.ToString() + ") " + oBQ.Description;

                oBQ.Save();
                tvQueries.Refresh();

                TabbedDocument oTab = this.GetResultTabByQueryId(sQueryID);
                if (oTab != null)
                {
                    // Example: a 60-character description becomes its first 50 characters plus
                    // "..." on the tab. Descriptions of 50 characters or fewer are used unchanged.
                    oTab.Text = oBQ.Description.Length <= 50 ? oBQ.Description : oBQ.Description.Substring(0, 50) + "...";
                }
            }
            catch
            {
            }
        }

        private void tbSearch_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void tbAdvanced_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void tabAdvanced_Click(object sender, EventArgs e)
        {
        }

        private void frmClient_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void tsmiDebugXSLT_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication) return;

            // The checked state is only read when a search starts, where DoSearch copies it into
            // the engine's DebugXSLT flag.
            tsmiDebugXSLT.Checked = !tsmiDebugXSLT.Checked;

        }


        /// <summary>
        /// Showing the browser clears the selection of the first selected cell in the current grid.
        /// Hiding it changes nothing here.
        /// </summary>
        private void ToggleShowBrowser(bool bShow)
        {
            DataGridView dgv = GetCurrentGrid();
            if (bShow)
            {
                if (dgv != null && dgv.SelectedCells.Count > 0)
                {
                    DataGridViewCell dgvCell = dgv.SelectedCells[0];
                    dgvCell.Selected = false;
                }
            }


        }

        /// <summary>
        /// Rows on screen are resized to their content. The last column's width is raised and
        /// lowered by one, so it ends unchanged and only a column width change is processed.
        /// </summary>
        private void dgvResult_Scroll(object sender, ScrollEventArgs e)
        {
            (sender as DataGridView).AutoResizeRows(DataGridViewAutoSizeRowsMode.DisplayedCells);
            (sender as DataGridView).Columns[(sender as DataGridView).Columns.Count - 1].Width += 1;
            (sender as DataGridView).Columns[(sender as DataGridView).Columns.Count - 1].Width -= 1;
        }

        private void dgvResult_Layout(object sender, LayoutEventArgs e)
        {
            if (m_bClosingApplication)
                return;

            (sender as DataGridView).AutoResizeRows(DataGridViewAutoSizeRowsMode.DisplayedCells);
            (sender as DataGridView).Refresh();
        }

        private void dgvResult_Paint(object sender, PaintEventArgs e)
        {
        }

        private void SaveControlsValue()
        {
            Control.ControlCollection ctrls;
            // Tab index 0 reads the simple panel and any other index reads the advanced one. Only
            // that panel's direct children are saved, not controls in nested panels.
            if (this.tbcSearchCriteria.SelectedIndex == 0)
                ctrls = this.panelSimple.Controls;
            else
                ctrls = this.panelAdvanced.Controls;
            foreach (Control ctrl in ctrls)
            {
                if (ctrl is TextBox || ctrl is ComboBox || ctrl is ListBox)
                {
                    // An empty text never overwrites a value saved earlier, so clearing a field
                    // keeps its old saved value.
                    if (ctrl.Text != "")
                    {
                        if (m_arlValuesControls.Contains(ctrl.Name))
                        {
                            m_arlValuesControls[ctrl.Name] = ctrl.Text;
                        }
                        else
                        {
                            m_arlValuesControls.Add(ctrl.Name, ctrl.Text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both panels are restored by control name, so controls with the same name on both panels
        /// get the same saved text.
        /// </summary>
        private void LoadControlsValue()
        {
            Control.ControlCollection ctrls;
            Panel[] aPanels = new Panel[2] { this.panelSimple, this.panelAdvanced };
            for (int i = 0; i <= 1; i++)
            {
                ctrls = aPanels[i].Controls;
                foreach (Control ctrl in ctrls)
                {
                    if (ctrl is TextBox || ctrl is ComboBox || ctrl is ListBox)
                    {
                        if (m_arlValuesControls.Contains(ctrl.Name))
                        {
                            ctrl.Text = m_arlValuesControls[ctrl.Name].ToString();
                        }
                    }
                }
            }
        }

        private void RemoveAllInputControls()
        {
            // The two arrays are paired by index: the simple panel gets butSearch back and the
            // advanced panel gets butSearchA, so each search button survives the clear.
            Panel[] pnls = new Panel[2] { panelSimple, panelAdvanced };
            Button[] btns = new Button[2] { this.butSearch, this.butSearchA };
            for (int i = 0; i <= 1; i++)
            {
                pnls[i].Controls.Clear();
                pnls[i].Controls.Add(btns[i]);
            }
        }

        /// <summary>
        /// Maps the control type codes "txt", "chk", "cbo" and "lbo" to a TextBox, CheckBox,
        /// ComboBox and ListBox, and returns null for any other code. Name and Tag are both set to
        /// the parameter ID, the name FillControlsToSearchEngine sends to the engine and
        /// SetControlsFromBQuery looks up.
        /// </summary>
        private Control CreateControlFromBIP(clsBusinessInputParameter oBIP)
        {
            Control ctrl = null;
            if (oBIP.ControlType == "txt")
            {
                TextBox txt = new TextBox();
                txt.Name = oBIP.ParameterID;
                // Text input is limited to 70 characters.
                txt.MaxLength = 70;
                ctrl = txt;
            }
            if (oBIP.ControlType == "chk")
            {
                CheckBox chk = new CheckBox();
                chk.Name = oBIP.ParameterID;
                chk.Text = oBIP.Title;
                chk.Checked = false;
                ctrl = chk;
            }
            if (oBIP.ControlType == "cbo")
            {
                ComboBox cbo = new ComboBox();
                cbo.Name = oBIP.ParameterID;
                cbo.Text = oBIP.Title;
                // A drop-down list allows only the items in the list, whose selected
                // clsStorageItem ID becomes the parameter value.
                cbo.DropDownStyle = ComboBoxStyle.DropDownList;
                cbo.AutoCompleteSource = AutoCompleteSource.ListItems;
                cbo.AutoCompleteMode = AutoCompleteMode.Append;
                ctrl = cbo;
            }
            if (oBIP.ControlType == "lbo")
            {
                ListBox lbo = new ListBox();
                lbo.Name = oBIP.ParameterID;
                lbo.Height = 60;
                ctrl = lbo;
            }

            if (ctrl is CheckBox)
                ctrl.Text = oBIP.Title;

            if (ctrl != null)
            {
                ctrl.Tag = oBIP.ParameterID;
                // Anchoring left and right makes the control stretch with the panel width.
                // Position and items are not set here.
                ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }
            return ctrl;
        }
    }
}
