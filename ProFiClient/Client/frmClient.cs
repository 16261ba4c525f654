/*
 * Builds and drives the main search window of a desktop client that runs category-based searches
 * over web sources, shows stored queries and opens source pages in an embedded browser. The
 * constructor shows a splash screen, reads window settings from a per-user config file, logs in
 * and creates the query manager. Load then fills the sources tree, the quick-search category combo
 * and the query tree, and restores the dock layout. The source tree's check state decides which
 * category's search criteria are loaded into the criteria panel. A stored query can be replayed by
 * restoring the tree checks and input controls from it.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TD.SandDock;
using Microsoft.Win32;
using calvoDor.ProFi.Storage;
using calvoDor.ProFi.Business;

namespace calvoDor.ProFi.Client
{
    /// <summary>
    /// These three delegates share the signature of System.EventHandler, so any (object, EventArgs)
    /// method fits them.
    /// </summary>
    public delegate void delCheckboxChangedHandler(object sender, System.EventArgs e);
    public delegate void delTextboxChangedHandler(object sender, System.EventArgs e);
    public delegate void delComboboxChangedHandler(object sender, System.EventArgs e);

    public partial class frmClient : Form
    {
        #region Members
        private string m_sUID = "";
        public bool ClosingApplication { get { return m_bClosingApplication; } }


        ArrayList m_arlInputControls = new ArrayList();
        Hashtable m_arlValuesControls = new Hashtable();
        public string[] KeywordsToHighlight 
        {
            get 
            { 
                return m_aKeywordsToHighlight;
            }
        }
        public bool ShowBrowser
        {
            get { return bShowBrowser; }
        }
        string m_sMainSearchDescriptor = "";
        protected bool m_bLoadWebPages = true;
        private Color oSelectedRowColor = Color.LightBlue;
        private Color oUnselectedRowColor = Color.White;
        /// <summary>
        /// Each read asks the filter control for its current selection, so the result follows the
        /// user's latest choice.
        /// </summary>
        public clsBusinessUserFilter[] FiltersToApply 
        {
            get { return ucApplyFilters1.GetSelectedFilters(); }
        }
        private clsColumnDataTypes oDataTypes = new clsColumnDataTypes();
        private int iGridRowViewed = -1;
        private string sDisplayedResultsTitle = "žádný výsledek";
        private bool bLoadWebPageAfterGridClick = true;
        private frmSavePageInQueryResults fSavePageInResults = new frmSavePageInQueryResults();
        /// <summary>
        /// Starts empty and is filled from the form config in the constructor, falling back to
        /// about:blank when the config has no value.
        /// </summary>
        private string m_sSynonymsSiteUrlTemplate = "";


        #endregion
        #region Constructors

        public frmClient()
        {
            // The splash is shown and given a DoEvents pass before the slow initialisation below,
            // so it is painted while the form is built; Load closes and disposes it.
            m_frmSplash = new calvoDor.ProFi.Launcher.frmSplash(false);
            m_frmSplash.Show(this);
            Application.DoEvents();

            InitializeComponent();

            ucWebBrowser1.OwnerForm = this;


            
            fSavePageInResults.PageSavingRequested+=new PageSavingRequestedEventHandler(fSavePageInResults_PageSavingRequested);

            // The form config lives under the user's roaming application data folder, so each
            // Windows user keeps separate settings.
            m_sFormConfig = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Professional Web Orchestra\\frmClient.config";
            m_oFormConfig = new clsFormConfig(m_sFormConfig);

            m_sSynonymsSiteUrlTemplate = m_oFormConfig.GetNodeValue("SynonymsSite");
            if (string.IsNullOrEmpty(m_sSynonymsSiteUrlTemplate))
            {
                m_sSynonymsSiteUrlTemplate = "about:blank";
            }

            // Convert.ToInt32 turns a null string into 0, so a missing coordinate places the tool
            // strip at 0; a non-numeric value throws FormatException here.
            tsResult.Location = new Point(
                Convert.ToInt32(m_oFormConfig.GetNodeValue("tsResultX")),
                Convert.ToInt32(m_oFormConfig.GetNodeValue("tsResultY")));
            tsQuickSearchBar.Location = new Point(
                Convert.ToInt32(m_oFormConfig.GetNodeValue("tsQuickSearchBarX")),
                Convert.ToInt32(m_oFormConfig.GetNodeValue("tsQuickSearchBarY")));            

            // The query manager is created from m_sUID, which is read at that point, so anything
            // the login step stores must already be in place.
            PWOLogin();

            InitQueryManager();

            sandDockManager1.ActiveTabbedDocumentChanged += new EventHandler(sandDockManager1_ActiveTabbedDocumentChanged);
            m_oDocumentContainer = sandDockManager1.DocumentContainer;
            ucApplyFilters1.ApplyFiltersClicked += new delApplyFiltersClickedEventHandler(ucApplyFilters1_ApplyFiltersClicked);
            ucApplyFilters1.FilterEditingRequested += new delFilterEditingRequestedEventHandler(ucApplyFilters1_FilterEditingRequested);

            Application.DoEvents();
        }

        /// <summary>
        /// Creates the query manager and wires its events; Load later checks ReadError on it and
        /// closes the form if it reports a problem.
        /// </summary>
        private void InitQueryManager()
        {
            m_oQueryManager = new clsQueryManager(m_sUID);
            m_oQueryManager.OnError += new delQueryManagerOnErrorEventHandler(m_oQueryManager_OnError);
            m_oQueryManager.OnRefresh += new delRefreshEventHandler(m_oQueryManager_OnRefresh);
            m_oQueryManager.OnBeginThumbnail += new delBeginThumbnailEventHandler(m_oQueryManager_OnBeginThumbnail);
            // OnError is subscribed before this call, so an error found while the manager was
            // being constructed reaches ReportError instead of being lost.
            m_oQueryManager.CheckConstructorError();
            
            m_oQueryManager.ProgressBuildingDataTable += new delProgressBuildingDataTableEventHandler(m_oQueryManager_ProgressBuildingDataTable);
            m_oQueryManager.EndBuildingDataTable += new delEndBuildingDataTableEventHandler(m_oQueryManager_EndBuildingDataTable);
        }

        #endregion

        #region ProgressBar - dataGridView1 updating during query building
        /// <summary>
        /// Called repeatedly while the result table is built; e.g. iCounter 3 and iNumber 10 shows
        /// the bar at 3/10.
        /// </summary>
        private void m_oQueryManager_ProgressBuildingDataTable(int iCounter, int iNumber)
        {
            Cursor = Cursors.WaitCursor;
            tsStatus1.Text = "Načítám ...";
            tsProgress.Minimum = 0;
            // Maximum is set before Value because the progress bar rejects a Value outside
            // Minimum..Maximum with an exception.
            tsProgress.Maximum = iNumber;
            tsProgress.Value = iCounter;
            tsProgress.Visible = true;
            statusStrip1.Refresh();
        }
        /// <summary>
        /// Ends the progress shown by the handler above: hides the bar and restores the cursor and
        /// the ready status text.
        /// </summary>
        private void m_oQueryManager_EndBuildingDataTable()
        {
            tsStatus1.Text = "Připraven";
            tsProgress.Visible = false;
            Cursor = Cursors.Default;
        }
        #endregion

        #region Error reporting

        void m_oQueryManager_OnError(object oError, string sLocation)
        {
            ReportError(oError.ToString(), sLocation);
        }
        #endregion
        #region General routines

        

        /// <summary>
        /// Keeps the form hidden during setup and shows it only after the splash is closed; on a
        /// query manager error it closes instead, marking the shutdown as an error exit.
        /// </summary>
        private void frmClient_Load(object sender, EventArgs e)
        {
            this.Text = string.Format("{0} v.{1}", Application.ProductName, Application.ProductVersion);
            Visible = false;
            // The three flags are set before Close so closing handlers and guards such as
            // tsmiArrangement_Click see that the application is exiting on error.
            if (m_oQueryManager.ReadError() != "")
            {
                m_bExitApplication = true;
                m_bClosingApplication = true;
                m_bClosingOnError = true;
                Close();
                return;
            }
            m_oGlobal = new clsGlobalConfiguration();
            m_oLocal = new clsLocalConfiguration();

            ucWebBrowser1.HomeUrl = m_oGlobal.HomeURL;

            FillSourcesTreeAndQuickSearchCategoryList();
            FillSourcesComboQuickSearchCategoryList();
            Application.DoEvents();

            // An empty ID means no query is preselected unless the current tab shows one (see
            // FillQueryTree).
            FillQueryTree("");
            
            LoadDockLayout();

            FillMenuDisplay();
            WindowState = FormWindowState.Maximized;
            Application.DoEvents();
            SetSavePageInQueryResultsEnabledState();
            SetImportResultsFromBrowserEnabledState();
            // Browser events are subscribed only after the menu states are set, so early browser
            // events cannot toggle menus before they exist.
            ucWebBrowser1.RequestedSavePageInQueryResults += new delButtonClickedEventHandler(ucWebBrowser1_RequestedSavePageInQueryResults);
            ucWebBrowser1.RequestedImportResultsFromBrowser += new delButtonClickedEventHandler(ucWebBrowser1_RequestedImportResultsFromBrowser);
            ucWebBrowser1.DocumentCompleted += new delButtonClickedEventHandler(ucWebBrowser1_DocumentCompleted);

            Application.DoEvents();
            ucWebBrowser1.GoHome();
            Application.DoEvents();
            
            ucApplyFilters1.InitializeUserControl(m_oQueryManager);
            ucApplyFilters1.RefreshFilters("");
            Application.DoEvents(); 
            SetVersionAppliaction();
            m_frmSplash.Close();
            m_frmSplash.Dispose();
            Visible = true;
        }

        /// <summary>
        /// The import menu item is usable only while the browser dock window is open.
        /// </summary>
        private void SetImportResultsFromBrowserEnabledState()
        {
            tsmiImportResultsFromBrowser.Enabled = dwWebBrowser.IsOpen;
        }

        /// <summary>
        /// Returns true when the layout was handled (the "Free" version skips it, or a saved layout
        /// was applied) and false when no layout file exists and the default windows were opened
        /// instead.
        /// </summary>
        private bool LoadDockLayout()
        {
            if (m_VersionStatus == "Free")
                return true;
            string myDocsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Professional Web Orchestra";
            if (File.Exists(Path.Combine(myDocsPath, "DockableComponentsLayout.xml")))
            {
                FileStream fs = new FileStream(
                    Path.Combine(myDocsPath, "DockableComponentsLayout.xml"),
                    FileMode.Open);
                // The whole file is read into one buffer and decoded as UTF-8 before being passed
                // to the dock manager as layout text.
                byte[] b = new byte[(int)fs.Length];
                fs.Read(b, 0, b.Length);
                fs.Close();
                fs.Dispose();
                sandDockManager1.SetLayout(Encoding.GetEncoding("UTF-8").GetString(b));
                return true;
            }
            dwSources.Show();
            dwSearchCriteria.Show();
            dwQueries.Show();
            return false;

        }


        private void tsmiArrangement_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;
            // Shows the dock manager's current layout text, the same form that LoadDockLayout
            // reads back from DockableComponentsLayout.xml.
            MessageBox.Show(sandDockManager1.GetLayout());
        }

        /// <summary>
        /// Builds the Display menu: one checkable item per dockable window and one per top tool
        /// strip, each initially checked to match the current visibility.
        /// </summary>
        private void FillMenuDisplay()
        {
            foreach (Control ctl in sandDockManager1.GetDockControls())
            {
                if (ctl is DockableWindow)
                {
                    DockableWindow dw = (DockableWindow)ctl;
                    ToolStripMenuItem tsmi = new ToolStripMenuItem(ctl.Text);
                    tsmi.Checked = dw.IsOpen;
                    // The "tsmiDisplay_" + window name is the key FindDisplayMenuItemForWindow
                    // uses, and the Guid in Tag is what ToggleDockingWindowVisibility opens or
                    // closes.
                    tsmi.Name = "tsmiDisplay_" + ctl.Name;
                    tsmi.Tag = dw.Guid;
                    tsmi.Click += new EventHandler(tsmiDisplayDock_Click);
                    tsmiDisplay.DropDownItems.Add(tsmi);
                }
            }
            foreach (Control tsContainer in tscAllControlsContainer.TopToolStripPanel.Controls)
            {
                if ((tsContainer is ToolStrip) && (tsContainer.Name != "tsResults"))
                {
                    ToolStripMenuItem tsmiNew = new ToolStripMenuItem(tsContainer.Text);
                    tsmiNew.Checked = true;
                    // The item carries the tool strip's own name so tsmiDisplayTS_Click can find
                    // the strip in the panel by that name.
                    tsmiNew.Name = tsContainer.Name;
                    tsmiNew.Click += new EventHandler(tsmiDisplayTS_Click);
                    
                    tsmiToolStrips.DropDownItems.Add(tsmiNew);
                }
            }
        }

        private ToolStripMenuItem FindDisplayMenuItemForWindow(string sDockableWindowName)
        {
            return tsmiDisplay.DropDownItems["tsmiDisplay_" + sDockableWindowName] as ToolStripMenuItem;
        }

        /// <summary>
        /// Keeps the Display menu in step when a dock window is closed by the user; a control
        /// without a menu item is treated as a result tab, whose grid sort order is saved before it
        /// goes.
        /// </summary>
        private void sandDockManager1_DockControlClosing(object sender, TD.SandDock.DockControlClosingEventArgs e)
        {
            ToolStripMenuItem tsmi = FindDisplayMenuItemForWindow(e.DockControl.Name);
            if (tsmi != null)
            {
                tsmi.Checked = false;
                if (tsmi.Name == "tsmiDisplay_dwWebBrowser")
                    ToggleShowBrowser(false);
            }
            else
            {
                TabbedDocument td = e.DockControl as TabbedDocument;
                if (td != null)
                {
                    // Result tabs hold their grid under the control name "oDGV".
                    DataGridView dgv = td.Controls["oDGV"] as DataGridView;
                    SaveSortOrderDGV(dgv);
                }
            }
        }

        private void tsmiDisplayDock_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            ToggleDockingWindowVisibility(tsmi);            
        }

        private void tsmiDisplayTS_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            
            tsmi.Checked = !tsmi.Checked;
            // Looks the strip up by the item's name, which equals the strip's name (set in
            // FillMenuDisplay).
            tscAllControlsContainer.TopToolStripPanel.Controls[tsmi.Name].Visible = tsmi.Checked;
        }

        

        /// <summary>
        /// Flips the menu check first and then opens or closes the dock window found through the
        /// Guid stored in the item's Tag, so the check mark and the window stay in step.
        /// </summary>
        private void ToggleDockingWindowVisibility(ToolStripMenuItem tsmi)
        {
            tsmi.Checked = !tsmi.Checked;
            if (tsmi.Checked)
                sandDockManager1.FindControl(new Guid(tsmi.Tag.ToString())).Open();
            else
                sandDockManager1.FindControl(new Guid(tsmi.Tag.ToString())).Close();
            // Closing or opening the browser also switches browser display and the import item,
            // since both depend on dwWebBrowser.IsOpen.
            if (tsmi.Name == "tsmiDisplay_dwWebBrowser")
            {
                ToggleShowBrowser(tsmi.Checked);
                SetImportResultsFromBrowserEnabledState();
            }
            SetSavePageInQueryResultsEnabledState();

        }


        #endregion

        

        /// <summary>
        /// Returns exactly two entries, one per argument group 1 and 2: the first control by order
        /// whose type code is "txt", or null when the group has none.
        /// </summary>
        private static ArrayList GetSearchDescriptorTextBoxes(clsInputControlCollection oCollection)
        {
            ArrayList Result = new ArrayList() ;
            clsInputControl textBox = null;
            clsInputControl ttextBox = null;
            for (int iNoArg = 1; iNoArg <= 2; iNoArg++)
            {
                ttextBox = null;
                for (int I = 1; I <= oCollection.NumberOfControls(iNoArg); I++)
                {
                    textBox = oCollection.GetControlByOrder(iNoArg, I);
                    if (textBox.GetTypeCode() == "txt")
                    {
                        ttextBox = textBox;
                        break;
                    }
                }
                Result.Add(ttextBox);
            }
            return Result;
        }

        /// <summary>
        /// Returns the text of the topmost non-empty TextBox or ComboBox on the selected criteria
        /// tab, or "" when all are empty.
        /// </summary>
        private string GetMainSearchDescriptor()
        {
            string sResult = "";
            
            Control oTBFinal = null;
            foreach (Control c in tbcSearchCriteria.SelectedTab.Controls[0].Controls)
            {
                bool bEmpty = ((c is TextBox) &&
                    ((TextBox)c).Text.Trim() == "") ||
                    ((c is ComboBox) &&
                    (((ComboBox)c).SelectedItem as clsStorageItem == null ||
                    ((clsStorageItem)((ComboBox)c).SelectedItem).Name.Trim() == ""));

                if (c is TextBox && bEmpty == false || 
                    c is ComboBox && bEmpty == false)
                {
                    // A later control replaces the current pick only if it lies strictly higher;
                    // e.g. "abc" at Y=10 wins over a combo at Y=40, and on equal Y the first one
                    // found stays.
                    if (oTBFinal != null)
                    {
                        if (c.Location.Y >= oTBFinal.Location.Y)
                        {
                            continue;
                        }
                    }
                    oTBFinal = c;
                    if (c is TextBox)
                        sResult = ((TextBox)c).Text.Trim();
                    if (c is ComboBox)
                        sResult = ((clsStorageItem)((ComboBox)c).SelectedItem).Name.Trim();
                }
            }
            return sResult;
        }



        #region Functions working with Sources treeview
        /// <summary>
        /// Rebuilds the sources tree from the site/category pairs returned by the query manager,
        /// each pair holding the site at index 0 and its category at index 1; pairs without a site
        /// are skipped.
        /// </summary>
        private void FillSourcesTreeAndQuickSearchCategoryList()
        {
            tvSources.Nodes.Clear();
            tscboQSCategory.Items.Clear();
            tscboQSCategory.ComboBox.ValueMember = "Name";
            tscboQSCategory.ComboBox.DisplayMember = "Text";

            ArrayList arlSiteCategoryIDPairs = m_oQueryManager.GetAllSitesWithCategories();
            foreach (object[] aPair in arlSiteCategoryIDPairs)
            {
                if (aPair[0] != null)
                    CreateCategoryTree(aPair, tvSources.Nodes, arlSiteCategoryIDPairs);
            }
            tvSources.Sort();
        }

        /// <summary>
        /// Finds the site's category among the nodes of tvNodes, creates it together with any
        /// missing parent categories when absent, and adds the site as a leaf under it.
        /// </summary>
        private void CreateCategoryTree(object[] aPair, TreeNodeCollection tvNodes, ArrayList arlSiteCategoryIDPairs)
        {
            if (aPair[0] == null)
                return;

            clsSiteStorageItem oSiteItem = aPair[0] as clsSiteStorageItem;
            clsCategoryStorageItem oCatItem = aPair[1] as clsCategoryStorageItem;
            TreeNode oCatNode = null;

            oCatNode = FindRootNodeByIdInName(tvNodes, oCatItem.ID);
            if (oCatNode == null)
                oCatNode = CreateCategoryNode(oCatNode, oCatItem, tvNodes, arlSiteCategoryIDPairs);

            oCatNode.Nodes.Add(CreateSiteNode(oSiteItem));
        }

        /// <summary>
        /// Name holds the site ID used for lookups and for building queries, Tag holds the site
        /// address without a scheme; the blue underlined look is fixed when the node is created and
        /// reflects whether the browser was open then.
        /// </summary>
        private TreeNode CreateSiteNode(clsSiteStorageItem oSiteItem)
        {
            TreeNode oSourceNode = new TreeNode(oSiteItem.Name);
            oSourceNode.Tag = oSiteItem.URL;
            oSourceNode.Name = oSiteItem.ID;
            oSourceNode.ForeColor = dwWebBrowser.IsOpen 
                ? Color.Blue 
                : Color.Black;
            oSourceNode.NodeFont = dwWebBrowser.IsOpen
                ? new Font(tvSources.Font, FontStyle.Underline)
                : new Font(tvSources.Font, FontStyle.Regular);
            oSourceNode.ToolTipText = "Klepnutím otevřete v prohlížeči webovou stránku zdroje.";
            return oSourceNode;
        }

        /// <summary>
        /// Resolves the node for a category, creating it if needed; when the category has a
        /// ParentID, the parent chain is resolved first by recursion so parents exist before
        /// children.
        /// </summary>
        private TreeNode CreateCategoryNode(TreeNode oCatNode, clsCategoryStorageItem oCategoryItem, TreeNodeCollection tvNodes, ArrayList arlSiteCategoryIDPairs)
        {
            TreeNode oFoundNode = null;

            if (oCategoryItem.ParentID != "")
            {
                foreach (object[] aPair in arlSiteCategoryIDPairs)
                {
                    clsCategoryStorageItem oParentCategoryItem = aPair[1] as clsCategoryStorageItem;
                    if (oParentCategoryItem.ID == oCategoryItem.ParentID)
                    {
                        // E.g. category B with parent A: this call finds or creates A among the
                        // root nodes, and B is then looked up or created under A.
                        oCatNode = CreateCategoryNode(oCatNode, oParentCategoryItem, tvNodes, arlSiteCategoryIDPairs);
                        break;
                    }
                }
            }

            if (oCatNode == null)
                oFoundNode = FindRootNodeByIdInName(tvNodes, oCategoryItem.ID);
            else
                oFoundNode = FindRootNodeByIdInName(oCatNode.Nodes, oCategoryItem.ID);

            if (oFoundNode == null)
            {
                TreeNode oNode = new TreeNode(oCategoryItem.Name);
                // The category's Columns value is kept in Tag, while Name holds the category ID
                // that FindRootNodeByIdInName and tvSources.Nodes[key] match.
                oNode.Tag = oCategoryItem.Columns;
                oNode.Name = oCategoryItem.ID;
                if (oCatNode == null)
                    tvNodes.Add(oNode);
                else
                    oCatNode.Nodes.Add(oNode);
                oCatNode = oNode;
            }
            else
                oCatNode = oFoundNode;

            return oCatNode;
        }

        /// <summary>
        /// Returns the last node in oTV whose Name equals sID, or null if there is none.
        /// </summary>
        private TreeNode FindRootNodeByIdInName(TreeNodeCollection oTV, string sID)
        {
            TreeNode oRootNode = null;
            foreach (TreeNode node in oTV)
            {
                if (node.Nodes.Count > 0)
                    FindRootNodeByIdInName(node.Nodes, sID);
                if (node.Name != null && node.Name == sID)
                    oRootNode = node;
            }
            return oRootNode;
        }

        /// <summary>
        /// Offers each root category as a quick-search entry; with no root nodes, setting
        /// SelectedIndex to 0 throws ArgumentOutOfRangeException.
        /// </summary>
        private void FillSourcesComboQuickSearchCategoryList()
        {
            foreach (TreeNode oNode in tvSources.Nodes)
                tscboQSCategory.Items.Add(oNode);
            tscboQSCategory.SelectedIndex = 0;
        }


        /// <summary>
        /// Expands checked root categories and collapses the others.
        /// </summary>
        private void CollapseUnselectedBranches()
        {
            foreach (TreeNode tn in tvSources.Nodes)
            {
                if (tn.Checked)
                    tn.Expand();
                else
                    if (tn.Checked == false)
                        tn.Collapse();
            }
        }



        #endregion

        #region Functions working with Query treeview

        /// <summary>
        /// Rebuilds the query tree under two fixed roots and reselects the query with ID sQueryID,
        /// or, when sQueryID is empty, the query shown in the active result tab.
        /// </summary>
        public void FillQueryTree(string sQueryID)
        {
            TreeNode tnQuery = null;

            TabbedDocument td = GetCurrentTab();
            
            clsBusinessQuery[] aQueries = m_oQueryManager.GetQueries();
            // On a query manager error the tree is left as it was rather than being cleared.
            if (m_oQueryManager.ReadError() != "")
                return;
            
            Cursor = Cursors.WaitCursor;
            tsStatus1.Text = "Načítám ...";
            Application.DoEvents();
            
            tvQueries.BeginUpdate();
            tvQueries.Nodes.Clear();
            tvQueries.Nodes.Add("", "Výsledky vyhledávání", 1);
            tvQueries.Nodes.Add("", "Oblíbené položky", 1);
            
            tsProgress.Minimum = 0;
            tsProgress.Value = 0;
            tsProgress.Visible = true;
            tsProgress.Maximum = aQueries.Length;
            
            foreach (clsBusinessQuery BQuery in aQueries)
            {
                // QueryType picks which of the two root nodes the query goes under; the node text
                // shows the result count first, e.g. "(12) " + description, and Tag keeps the
                // query ID.
                TreeNode oNode = tvQueries.Nodes[BQuery.QueryType].Nodes.Add(BQuery.CatID,
                    "(" + BQuery.NumberOfResults.ToString() + ") " + BQuery.Description);
                oNode.Tag = BQuery.ID;
                // When several queries match, the last one wins.
                if (BQuery.ID == sQueryID ||
                    (sQueryID == "" && td != null && td.Tag != null &&
                    BQuery.ID == td.Tag.ToString()))
                {
                    tnQuery = oNode;
                }
                tsProgress.Value += 1;
                statusStrip1.Refresh();
                Application.DoEvents();
            }
            tsProgress.Visible = false;
            tvQueries.ExpandAll();
            tvQueries.EndUpdate();
            tvQueries.ContextMenuStrip = tvQueriesCMS;
            // No query is selected yet at this point, so query operations start disabled;
            // selecting tnQuery below can enable them through the tree's selection handling.
            SetQueryOperationsEnabledState(false, false);
            Cursor = Cursors.Default;
            tsStatus1.Text = "Připraven";
            if (tnQuery != null)
                tvQueries.SelectedNode = tnQuery;
            FillQuickResultCombo();
        }
        private void FillQuickResultCombo()
        {
            tsComboBoxResults.Items.Clear();
            FillQuickResultComboFromTree(tvQueries.Nodes);
        }
        /// <summary>
        /// Adds only leaves that have a parent, so root nodes without children are not offered in
        /// the quick result combo.
        /// </summary>
        private void FillQuickResultComboFromTree(TreeNodeCollection oNodes)
        {
            foreach (TreeNode tn in oNodes)
            {
                if (tn.Nodes.Count > 0)
                {
                    FillQuickResultComboFromTree(tn.Nodes);
                }
                else if (tn.Parent != null)
                {
                    tsComboBoxResults.Items.Add(tn);
                }
            }
        }
        private void DeselectAll(DataGridView oDGV)
        {
            // Each deselection removes the row from SelectedRows, so the loop always takes index 0
            // until the collection is empty.
            while (oDGV.SelectedRows.Count > 0)
                oDGV.SelectedRows[0].Selected = false;
        }
        /// <summary>
        /// Sorts ascending by the RES_NUMBER column; an empty grid is left untouched.
        /// </summary>
        private void SortGridByResultNumber(DataGridView oDGV)
        {
            if (oDGV.Rows.Count > 0)
                oDGV.Sort(
                    oDGV.Columns["RES_NUMBER"],
                    System.ComponentModel.ListSortDirection.Ascending);
        }

        #endregion

        #region Tree node state setting (checked/unchecked)
        /// <summary>
        /// Gives a node and its whole subtree the same check state.
        /// </summary>
        private void SetTreeNodeStateAfter(TreeNode oNode, bool bEnabled)
        {
            oNode.Checked = bEnabled;
            foreach (TreeNode subNode in oNode.Nodes)
            {
                SetTreeNodeStateAfter(subNode, bEnabled);
            }
        }

        /// <summary>
        /// Reports whether any node below oNode is checked; with bIsRoot true the node's own state
        /// is ignored, and the search stops at the first checked descendant.
        /// </summary>
        private bool IsCheckedNodeInTree(TreeNode oNode, bool bIsRoot)
        {
            bool b = false;
            if (bIsRoot == false)
                b = oNode.Checked;
            foreach (TreeNode subNode in oNode.Nodes)
            {
                b = b || IsCheckedNodeInTree(subNode, false);
                if (b == true)
                    break;
            }
            return b;
        }


        /// <summary>
        /// Gives a node and all its ancestors up to the root the same check state.
        /// </summary>
        private void SetTreeNodeStateBefore(TreeNode oNode, bool bEnabled)
        {
            oNode.Checked = bEnabled;
            if (oNode.Parent != null)
                SetTreeNodeStateBefore(oNode.Parent, bEnabled);
        }

        /// <summary>
        /// Unchecks and collapses every node in oRoot except oNode, leaving at most one checked
        /// category at that level.
        /// </summary>
        private void UncheckBranchesExcept(TreeNodeCollection oRoot, TreeNode oNode)
        {
            foreach (TreeNode node in oRoot)
            {
                if (node != oNode)
                {
                    node.Checked = false;
                    node.Collapse();
                }
            }
        }
        private TreeNode GetCheckedRootNode(TreeNodeCollection tvNodes)
        {
            TreeNode rN = null;
            foreach (TreeNode node in tvNodes)
            {
                if (node.Checked)
                {
                    rN = node;
                    break;
                }
            }
            return rN;
        }

        /// <summary>
        /// Walks up the Parent chain; never returns null for a non-null node.
        /// </summary>
        private TreeNode GetRootNode(TreeNode oNode)
        {
            if (oNode.Parent == null)
                return oNode;
            return GetRootNode(oNode.Parent);
        }
        #endregion

        #region SourcesTreeview checking and selection
        /// <summary>
        /// Keeps the sources tree consistent after a check change and loads or clears the search
        /// criteria for the checked category.
        /// </summary>
        private void tvSources_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (m_bClosingApplication)
                return;
            // Both handlers are detached while states are changed here, so the programmatic
            // Checked changes below do not re-enter this method; they are re-attached at the end.
            tvSources.AfterCheck -= new TreeViewEventHandler(tvSources_AfterCheck);
            tvSources.AfterSelect -= new TreeViewEventHandler(tvSources_AfterSelect);
            TreeNode oRootNode = GetRootNode(e.Node);
            if (e.Node.Checked)
            {
                SetTreeNodeStateBefore(e.Node, true);
            }

            // Descendants copy the node's new state when the check-all option is on, or when none
            // of them is checked yet, so an existing partial selection below the node is kept
            // otherwise.
            if (tsmiChechAllitemsInSourceTree.Checked ||
                !IsCheckedNodeInTree(e.Node, true))
            {
                SetTreeNodeStateAfter(e.Node, e.Node.Checked);
            }

            // Checking a site under category X checks every ancestor up to X, unchecks all other
            // root categories and loads X's criteria; since the root is never null, the else
            // branch covers an unchecked root.
            if (oRootNode != null && oRootNode.Checked)
            {
                UncheckBranchesExcept(tvSources.Nodes, oRootNode);
                FillCriteriaPanell(oRootNode.Name);
                butSearch.Enabled = true;
                butSearchA.Enabled = true;
                oRootNode.Expand();
                tbcSearchCriteria.Refresh();
            }
            else if (oRootNode == null || (oRootNode != null && oRootNode.Checked == false))
            {
                butSearch.Enabled = false;
                butSearchA.Enabled = false;
                pnlCurtain.Tag = null;
                RemoveAllInputControls();
                tbcSearchCriteria.Refresh();
            }
            tvSources.AfterCheck += new TreeViewEventHandler(tvSources_AfterCheck);
            tvSources.AfterSelect += new TreeViewEventHandler(tvSources_AfterSelect);
        }

        /// <summary>
        /// Rebuilds the criteria controls for a category; pnlCurtain.Tag remembers the category
        /// shown, so a repeated call for the same ID does nothing.
        /// </summary>
        private void FillCriteriaPanell(string sCategoryID)
        {
            if (pnlCurtain.Tag != null && pnlCurtain.Tag.ToString() == sCategoryID)
                return;

            pnlCurtain.Tag = sCategoryID;
            Cursor = Cursors.WaitCursor;

            // The curtain panel covers the criteria area while controls are swapped and is
            // refreshed first so it is painted before the slow rebuild.
            pnlCurtain.Dock = DockStyle.Fill;
            pnlCurtain.Visible = true;

            pnlCurtain.Refresh();
            dwSearchCriteria.Refresh();

            // Entered values are saved before the old controls are removed and applied again after
            // the new category's controls are loaded.
            SaveControlsValue();
            RemoveAllInputControls();
            LoadControlsFromDatabase(sCategoryID);
            LoadControlsValue();

            pnlCurtain.Visible = false;
            pnlCurtain.Dock = DockStyle.None;
            Cursor = Cursors.Default;
        }
        #endregion

        private void tvSources_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A selected source opens in the browser only while the browser dock window is open.
            if (dwWebBrowser.IsOpen)
                ShowSiteFromSourcesInBrowser(e.Node);
        }

        private void tvSources_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        /// <summary>
        /// Opens a leaf source in the browser; when search criteria can be applied it posts them to
        /// the site's search address, otherwise it opens the site's default page.
        /// </summary>
        private void ShowSiteFromSourcesInBrowser(TreeNode oTvSourcesNode)
        {
            if (oTvSourcesNode.Nodes.Count == 0)
            {
                calvoDor.ProFi.SearchEngine.clsSearchEngine oSE =
                    new calvoDor.ProFi.SearchEngine.clsSearchEngine();
                string sDefaultUrl =
                    "http://" + oTvSourcesNode.Tag.ToString() +
                    (oTvSourcesNode.Tag.ToString().Contains("/") ? "" : "/");

                if (!FillControlsToSearchEngine(oSE, false))
                {
                    ucWebBrowser1.Navigate(sDefaultUrl);
                    return;
                }

                string sUtf8Content = null;
                string sHeader;
                string sUrl = null;

                sUrl = oSE.GetSiteProperty(oTvSourcesNode.Name, out sUtf8Content, out sHeader);
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                string postDataHeader = "Content-Type: application/x-www-form-urlencoded\r\n";
                // The content returned by the search engine is sent as an ASCII-encoded form post
                // with the header above.
                byte[] postData = encoding.GetBytes(sUtf8Content);
                GetKeywordsToHighlight();
                // Nothing is navigated when the search engine returns no address.
                if (sUrl != null && sUrl != "")
                    ucWebBrowser1.Navigate(sUrl, postData, postDataHeader);
            }
        }
        private void tvSources_MouseMove(object sender, MouseEventArgs e)
        {
            // The cursor is reset over root nodes and empty space; over child nodes it is left
            // unchanged.
            TreeNode oNode = tvSources.GetNodeAt(e.X, e.Y);
            if (oNode != null && oNode.Parent != null)
                return;
            tvSources.Cursor = Cursors.Default;
        }

        private void tvSources_MouseLeave(object sender, EventArgs e) { }

        private void tvSources_Layout(object sender, LayoutEventArgs e)
        {
            if (m_bClosingApplication)
                return;
            // Each layout pass clears the selected source, so a later click on the same node
            // raises AfterSelect again.
            tvSources.SelectedNode = null;
        }


        #region QueriesTreeview events
        /// <summary>
        /// Loads a stored query, retrying up to five times with a message after each failure, then
        /// restores the tree checks and input controls; e.g. if the third load succeeds, two
        /// messages are shown.
        /// </summary>
        private void RestoreSearchFormStateFromQuery(string sQueryID)
        {
            clsBusinessQuery BQuery = null;
            for (int counter = 5, loop = 1; loop <= counter; loop++)
            {
                BQuery = m_oQueryManager.GetQuery(sQueryID);
                if (BQuery.IsInitialized) break;
                MessageBox.Show(loop.ToString() + ". pokus (z maximálně " + counter.ToString() + ") o načtení dotazu selhal.");
            }
            if (!BQuery.IsInitialized)
                return;
            SetTreeCheckedStatesFromBQuery(BQuery);
            SetControlsFromBQuery(BQuery);
        }

        /// <summary>
        /// Restores the sources tree for a query's first category: other categories are unchecked
        /// and the category's sites are checked to match the query.
        /// </summary>
        private void SetTreeCheckedStatesFromBQuery(clsBusinessQuery oBQuery)
        {
            string sBQueryCategoryId = oBQuery.Category[0];
            TreeNode tnCategory = tvSources.Nodes[sBQueryCategoryId];
            // A category ID no longer present as a root node leaves the tree and controls
            // unchanged.
            if (tnCategory == null)
                return;
            tvSources.AfterCheck -= new TreeViewEventHandler(tvSources_AfterCheck);
            tvSources.AfterSelect -= new TreeViewEventHandler(tvSources_AfterSelect);

            UncheckBranchesExcept(tvSources.Nodes, tnCategory);
            tnCategory.Checked = SetTreeFromBQuery(tnCategory.Nodes, oBQuery.Sites);
            RemoveAllInputControls();
            LoadControlsFromDatabase(sBQueryCategoryId);
            // Setting the curtain Tag here lets FillCriteriaPanell treat this category as already
            // loaded and skip rebuilding its controls.
            pnlCurtain.Tag = sBQueryCategoryId;
            
            tvSources.AfterCheck += new TreeViewEventHandler(tvSources_AfterCheck);
            tvSources.AfterSelect += new TreeViewEventHandler(tvSources_AfterSelect);
            tvSources.Refresh(); //forced invalidation of inner nodes' symbols (uncheck -> check)
            Application.DoEvents(); //forced invalidation of inner nodes' symbols (uncheck -> check)
        }



        /// <summary>
        /// Checks each leaf whose Name matches element 0 of a site entry in aSites, checks and
        /// expands branches with any matching descendant, and returns whether any node in oNodes
        /// ended up checked.
        /// </summary>
        private bool SetTreeFromBQuery(TreeNodeCollection oNodes, ArrayList aSites)
        {
            bool bInnerResult = false, bResult = false;
            foreach (TreeNode subNode in oNodes)
            {
                if (subNode.Nodes.Count > 0)
                {
                    bInnerResult = SetTreeFromBQuery(subNode.Nodes, aSites);
                    if (bInnerResult)
                        subNode.Expand();
                }
                else
                {
                    bInnerResult = false;
                    foreach (string[] site in aSites)
                    {
                        if (subNode.Name == site[0])
                        {
                            bInnerResult = true;
                            break;
                        }
                    }
                }
                subNode.Checked = bInnerResult;
                bResult = bResult ? true : bInnerResult;
            }
            return bResult;
        }


        #endregion



    }
}
