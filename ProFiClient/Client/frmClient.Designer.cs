using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace calvoDor.ProFi.Client
{
    partial class frmClient
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClient));
            this.sandDockManager1 = new TD.SandDock.SandDockManager();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.dockContainer3 = new TD.SandDock.DockContainer();
            this.dwWebBrowser = new TD.SandDock.DockableWindow();
            this.ucWebBrowser1 = new calvoDor.ProFi.Client.ucWebBrowser();
            this.dockContainer1 = new TD.SandDock.DockContainer();
            this.dwDetail = new TD.SandDock.DockableWindow();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.ucDetailPosition1 = new calvoDor.ProFi.Client.ucDetailPosition();
            this.toolStripDetail = new System.Windows.Forms.ToolStrip();
            this.tsdLeft = new System.Windows.Forms.ToolStripButton();
            this.tsdRight = new System.Windows.Forms.ToolStripButton();
            this.tsdFav = new System.Windows.Forms.ToolStripButton();
            this.dockContainer2 = new TD.SandDock.DockContainer();
            this.dwSources = new TD.SandDock.DockableWindow();
            this.tvSources = new System.Windows.Forms.TreeView();
            this.dwSearchCriteria = new TD.SandDock.DockableWindow();
            this.pnlCurtain = new System.Windows.Forms.Panel();
            this.lblCurtain = new System.Windows.Forms.Label();
            this.tbcSearchCriteria = new System.Windows.Forms.TabControl();
            this.tabSimple = new System.Windows.Forms.TabPage();
            this.panelSimple = new System.Windows.Forms.Panel();
            this.butSearch = new System.Windows.Forms.Button();
            this.tabAdvanced = new System.Windows.Forms.TabPage();
            this.butSearchA = new System.Windows.Forms.Button();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.dwFiltersToApply = new TD.SandDock.DockableWindow();
            this.ucApplyFilters1 = new calvoDor.ProFi.Client.ucApplyFilters();
            this.dwQueries = new TD.SandDock.DockableWindow();
            this.tvQueries = new calvoDor.ProFi.Client.clsGradientTreeView();
            this.tsQuery = new System.Windows.Forms.ToolStrip();
            this.tsbQRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsbQDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbtnRefreshTree = new System.Windows.Forms.ToolStripButton();
            this.tsResult = new System.Windows.Forms.ToolStrip();
            this.tsbRRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsbRDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbRFav = new System.Windows.Forms.ToolStripButton();
            this.tsbtnFilterOnSelection = new System.Windows.Forms.ToolStripButton();
            this.tsbtnRemoveFilterOnSelection = new System.Windows.Forms.ToolStripButton();
            this.tsbtnHideSelectedResults = new System.Windows.Forms.ToolStripButton();
            this.tsbtnHideUnselectedResults = new System.Windows.Forms.ToolStripButton();
            this.tsbtnShowHiddenResults = new System.Windows.Forms.ToolStripButton();
            this.tsbtnExportCSV = new System.Windows.Forms.ToolStripButton();
            this.tslblSearchInResults = new System.Windows.Forms.ToolStripLabel();
            this.tstxtSearchInResults = new System.Windows.Forms.ToolStripTextBox();
            this.tsbtnSearchInResults = new System.Windows.Forms.ToolStripButton();
            this.tslblNumberFound = new System.Windows.Forms.ToolStripLabel();
            this.tsQuickSearchBar = new System.Windows.Forms.ToolStrip();
            this.tslblQSQuickSearch = new System.Windows.Forms.ToolStripLabel();
            this.tslblQSKeyword = new System.Windows.Forms.ToolStripLabel();
            this.tscboQSCategory = new System.Windows.Forms.ToolStripComboBox();
            this.tslblQSCategory = new System.Windows.Forms.ToolStripLabel();
            this.tstxtQSKeyword = new System.Windows.Forms.ToolStripTextBox();
            this.tsbtnQSSearch = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsStatus2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsStatus1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tvQueriesCMS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiOpenQuery = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUpdateResultsForQuery = new System.Windows.Forms.ToolStripMenuItem();
            this.tvqRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.tvqDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tvqRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tvqDoAction = new System.Windows.Forms.ToolStripMenuItem();
            this.imQuery = new System.Windows.Forms.ImageList(this.components);
            this.dgvResultCMS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lvrOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.lvrFav = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiHide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiHideUnselected = new System.Windows.Forms.ToolStripMenuItem();
            this.lvrDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiShowHiddenResults = new System.Windows.Forms.ToolStripMenuItem();
            this.lvrRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.tvrThumbnail = new System.Windows.Forms.ToolStripMenuItem();
            this.imResult = new System.Windows.Forms.ImageList(this.components);
            this.mnuMFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiExportCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSignIn = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSignOut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.konecToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmiDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiToolStrips = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiWebThumbnail = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiArrangement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddTab = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiListOfForms = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowErrorLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDBClear = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiExportDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFilteringResults = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCheckDuplicity = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCompareName = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCompareURL = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSavePageInQueryResults = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImportResultsFromBrowser = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDebugXSLT = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAutoRunThumbnail = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiChechAllitemsInSourceTree = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tscAllControlsContainer = new System.Windows.Forms.ToolStripContainer();
            this.tsResults = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelResults = new System.Windows.Forms.ToolStripLabel();
            this.tsComboBoxResults = new System.Windows.Forms.ToolStripComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlMain.SuspendLayout();
            this.dockContainer3.SuspendLayout();
            this.dwWebBrowser.SuspendLayout();
            this.dockContainer1.SuspendLayout();
            this.dwDetail.SuspendLayout();
            this.pnlDetail.SuspendLayout();
            this.toolStripDetail.SuspendLayout();
            this.dockContainer2.SuspendLayout();
            this.dwSources.SuspendLayout();
            this.dwSearchCriteria.SuspendLayout();
            this.pnlCurtain.SuspendLayout();
            this.tbcSearchCriteria.SuspendLayout();
            this.tabSimple.SuspendLayout();
            this.panelSimple.SuspendLayout();
            this.tabAdvanced.SuspendLayout();
            this.dwFiltersToApply.SuspendLayout();
            this.dwQueries.SuspendLayout();
            this.tsQuery.SuspendLayout();
            this.tsResult.SuspendLayout();
            this.tsQuickSearchBar.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tvQueriesCMS.SuspendLayout();
            this.dgvResultCMS.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tscAllControlsContainer.ContentPanel.SuspendLayout();
            this.tscAllControlsContainer.TopToolStripPanel.SuspendLayout();
            this.tscAllControlsContainer.SuspendLayout();
            this.tsResults.SuspendLayout();
            this.SuspendLayout();

            this.sandDockManager1.DockSystemContainer = this.pnlMain;
            this.sandDockManager1.MaximumDockContainerSize = 1600;
            this.sandDockManager1.OwnerForm = this;
            this.sandDockManager1.DockControlClosing += new TD.SandDock.DockControlClosingEventHandler(this.sandDockManager1_DockControlClosing);

            this.pnlMain.AllowDrop = true;
            this.pnlMain.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMain.Controls.Add(this.dockContainer3);
            this.pnlMain.Controls.Add(this.dockContainer1);
            this.pnlMain.Controls.Add(this.dockContainer2);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1282, 568);
            this.pnlMain.TabIndex = 2;
            this.pnlMain.DragOver += new System.Windows.Forms.DragEventHandler(this.pnlMain_DragOver);
            this.pnlMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.pnlMain_DragDrop);
            this.pnlMain.DragEnter += new System.Windows.Forms.DragEventHandler(this.pnlMain_DragEnter);
           
            this.dockContainer3.ContentSize = 727;
            this.dockContainer3.Controls.Add(this.dwWebBrowser);
            this.dockContainer3.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockContainer3.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 400F), new TD.SandDock.DockControl[] {this.dwWebBrowser}, this.dwWebBrowser)});
            this.dockContainer3.Location = new System.Drawing.Point(551, 0);
            this.dockContainer3.Manager = this.sandDockManager1;
            this.dockContainer3.Name = "dockContainer3";
            this.dockContainer3.Size = new System.Drawing.Size(731, 310);
            this.dockContainer3.TabIndex = 3;
           
            this.dwWebBrowser.Controls.Add(this.ucWebBrowser1);
            this.dwWebBrowser.FloatingSize = new System.Drawing.Size(800, 600);
            this.dwWebBrowser.Guid = new System.Guid("32939383-e8da-4933-8945-548ca2aad60d");
            this.dwWebBrowser.Location = new System.Drawing.Point(4, 16);
            this.dwWebBrowser.Name = "dwWebBrowser";
            this.dwWebBrowser.Size = new System.Drawing.Size(727, 270);
            this.dwWebBrowser.TabIndex = 0;
            this.dwWebBrowser.Text = "Prohlížeč webových stránek";
            this.dwWebBrowser.Closing += new TD.SandDock.DockControlClosingEventHandler(this.dwWebBrowser_Closing);
            this.dwWebBrowser.Paint += new System.Windows.Forms.PaintEventHandler(this.dwWebBrowser_Paint);
            this.ucWebBrowser1.DGV = null;
            this.ucWebBrowser1.DGVRow = 0;
            this.ucWebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucWebBrowser1.HomeUrl = null;
            this.ucWebBrowser1.Location = new System.Drawing.Point(0, 0);
            this.ucWebBrowser1.Name = "ucWebBrowser1";
            this.ucWebBrowser1.OwnerForm = null;
            this.ucWebBrowser1.ProcessDocumentCompletedEvent = true;
            this.ucWebBrowser1.Size = new System.Drawing.Size(727, 270);
            this.ucWebBrowser1.TabIndex = 0;
  
            this.dockContainer1.ContentSize = 254;
            this.dockContainer1.Controls.Add(this.dwDetail);
            this.dockContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockContainer1.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Vertical, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 400F), new TD.SandDock.DockControl[] {this.dwDetail}, this.dwDetail)});
            this.dockContainer1.Location = new System.Drawing.Point(204, 310);
            this.dockContainer1.Manager = this.sandDockManager1;
            this.dockContainer1.Name = "dockContainer1";
            this.dockContainer1.Size = new System.Drawing.Size(1078, 258);
            this.dockContainer1.TabIndex = 2;
  
            this.dwDetail.Controls.Add(this.pnlDetail);
            this.dwDetail.Controls.Add(this.toolStripDetail);
            this.dwDetail.Guid = new System.Guid("444ce9e8-1826-4027-b35e-7e9369f544cf");
            this.dwDetail.Location = new System.Drawing.Point(0, 20);
            this.dwDetail.Name = "dwDetail";
            this.dwDetail.Size = new System.Drawing.Size(1078, 214);
            this.dwDetail.TabIndex = 0;
            this.dwDetail.Text = "Detail položky";
            this.dwDetail.Closing += new TD.SandDock.DockControlClosingEventHandler(this.dwDetail_Closing);
            this.dwDetail.DragOver += new System.Windows.Forms.DragEventHandler(this.dwDetail_DragOver);
         
            this.pnlDetail.Controls.Add(this.ucDetailPosition1);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(1078, 214);
            this.pnlDetail.TabIndex = 3;
            this.pnlDetail.DragEnter += new System.Windows.Forms.DragEventHandler(this.pnlDetail_DragEnter);

            this.ucDetailPosition1.BackColor = System.Drawing.SystemColors.Control;
            this.ucDetailPosition1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ucDetailPosition1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDetailPosition1.KeywordsToHighlight = null;
            this.ucDetailPosition1.Location = new System.Drawing.Point(0, 0);
            this.ucDetailPosition1.Margin = new System.Windows.Forms.Padding(0);
            this.ucDetailPosition1.Name = "ucDetailPosition1";
            this.ucDetailPosition1.PositionID = "";
            this.ucDetailPosition1.Size = new System.Drawing.Size(988, 133);
            this.ucDetailPosition1.TabIndex = 0;
      
            this.toolStripDetail.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsdLeft,
            this.tsdRight,
            this.tsdFav});
            this.toolStripDetail.Location = new System.Drawing.Point(0, 0);
            this.toolStripDetail.Name = "toolStripDetail";
            this.toolStripDetail.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripDetail.Size = new System.Drawing.Size(1078, 25);
            this.toolStripDetail.TabIndex = 2;
            this.toolStripDetail.Visible = false;
            this.tsdLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsdLeft.Enabled = false;
            this.tsdLeft.Image = ((System.Drawing.Image)(resources.GetObject("tsdLeft.Image")));
            this.tsdLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdLeft.Name = "tsdLeft";
            this.tsdLeft.Size = new System.Drawing.Size(23, 22);
            this.tsdLeft.Text = "Posun o jednu položku zpět";
            this.tsdLeft.ToolTipText = "Posun o jednu položku zpět";
            this.tsdLeft.Click += new System.EventHandler(this.tsdLeft_Click);
          
            this.tsdRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsdRight.Enabled = false;
            this.tsdRight.Image = ((System.Drawing.Image)(resources.GetObject("tsdRight.Image")));
            this.tsdRight.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdRight.Name = "tsdRight";
            this.tsdRight.Size = new System.Drawing.Size(23, 22);
            this.tsdRight.Text = "Posun o jednu položku vpřed";
            this.tsdRight.ToolTipText = "Posun o jednu položku vpřed";
            this.tsdRight.Click += new System.EventHandler(this.tsdRight_Click);
            
            this.tsdFav.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsdFav.Enabled = false;
            this.tsdFav.Image = ((System.Drawing.Image)(resources.GetObject("tsdFav.Image")));
            this.tsdFav.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdFav.Name = "tsdFav";
            this.tsdFav.Size = new System.Drawing.Size(23, 22);
            this.tsdFav.Text = "Přidat položku do oblíbených";
            this.tsdFav.ToolTipText = "Přidat položku do oblíbených";
            this.tsdFav.Click += new System.EventHandler(this.tsdFav_Click);
   
            this.dockContainer2.ContentSize = 200;
            this.dockContainer2.Controls.Add(this.dwSources);
            this.dockContainer2.Controls.Add(this.dwSearchCriteria);
            this.dockContainer2.Controls.Add(this.dwFiltersToApply);
            this.dockContainer2.Controls.Add(this.dwQueries);
            this.dockContainer2.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockContainer2.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 267.4398F), new TD.SandDock.DockControl[] {this.dwSources}, this.dwSources),
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 506.1227F), new TD.SandDock.DockControl[] {this.dwSearchCriteria}, this.dwSearchCriteria),
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 418.9542F), new TD.SandDock.DockControl[] {this.dwFiltersToApply}, this.dwFiltersToApply),
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 407.4833F), new TD.SandDock.DockControl[] {this.dwQueries}, this.dwQueries)});
            this.dockContainer2.Location = new System.Drawing.Point(0, 0);
            this.dockContainer2.Manager = this.sandDockManager1;
            this.dockContainer2.Name = "dockContainer2";
            this.dockContainer2.Size = new System.Drawing.Size(204, 568);
            this.dockContainer2.TabIndex = 1;

            this.dwSources.Controls.Add(this.tvSources);
            this.dwSources.Guid = new System.Guid("fb45e04a-2f1f-4025-abaa-af2c303ecbcb");
            this.dwSources.Location = new System.Drawing.Point(0, 16);
            this.dwSources.Name = "dwSources";
            this.dwSources.Size = new System.Drawing.Size(200, 53);
            this.dwSources.TabIndex = 0;
            this.dwSources.Text = "Zdroje pro hledání";
            this.dwSources.DragOver += new System.Windows.Forms.DragEventHandler(this.dwSources_DragOver);

            this.tvSources.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvSources.CheckBoxes = true;
            this.tvSources.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvSources.Location = new System.Drawing.Point(0, 0);
            this.tvSources.Name = "tvSources";
            this.tvSources.ShowNodeToolTips = true;
            this.tvSources.ShowRootLines = false;
            this.tvSources.Size = new System.Drawing.Size(200, 53);
            this.tvSources.TabIndex = 8;
            this.tvSources.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvSources_AfterCheck);
            this.tvSources.Layout += new System.Windows.Forms.LayoutEventHandler(this.tvSources_Layout);
            this.tvSources.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSources_AfterSelect);
            this.tvSources.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvSources_MouseMove);
            this.tvSources.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvSources_DragEnter);
            this.tvSources.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSources_NodeMouseClick);
            this.tvSources.MouseLeave += new System.EventHandler(this.tvSources_MouseLeave);
     
            this.dwSearchCriteria.Controls.Add(this.pnlCurtain);
            this.dwSearchCriteria.Controls.Add(this.tbcSearchCriteria);
            this.dwSearchCriteria.Guid = new System.Guid("af0b36c3-d551-4d3b-8d14-2e1ab7bae250");
            this.dwSearchCriteria.Location = new System.Drawing.Point(0, 113);
            this.dwSearchCriteria.Name = "dwSearchCriteria";
            this.dwSearchCriteria.Size = new System.Drawing.Size(200, 136);
            this.dwSearchCriteria.TabIndex = 0;
            this.dwSearchCriteria.Text = "Kritéria hledání";
            this.dwSearchCriteria.DragOver += new System.Windows.Forms.DragEventHandler(this.dwSearchCriteria_DragOver);

            this.pnlCurtain.Controls.Add(this.lblCurtain);
            this.pnlCurtain.Location = new System.Drawing.Point(190, 0);
            this.pnlCurtain.Name = "pnlCurtain";
            this.pnlCurtain.Size = new System.Drawing.Size(10, 10);
            this.pnlCurtain.TabIndex = 25;
            this.pnlCurtain.Visible = false;
          
            this.lblCurtain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCurtain.Location = new System.Drawing.Point(0, 0);
            this.lblCurtain.Name = "lblCurtain";
            this.lblCurtain.Size = new System.Drawing.Size(10, 10);
            this.lblCurtain.TabIndex = 0;
            this.lblCurtain.Text = "Načítám...";
            this.lblCurtain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.tbcSearchCriteria.Controls.Add(this.tabSimple);
            this.tbcSearchCriteria.Controls.Add(this.tabAdvanced);
            this.tbcSearchCriteria.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbcSearchCriteria.HotTrack = true;
            this.tbcSearchCriteria.Location = new System.Drawing.Point(0, 0);
            this.tbcSearchCriteria.Margin = new System.Windows.Forms.Padding(0);
            this.tbcSearchCriteria.Name = "tbcSearchCriteria";
            this.tbcSearchCriteria.SelectedIndex = 0;
            this.tbcSearchCriteria.Size = new System.Drawing.Size(200, 136);
            this.tbcSearchCriteria.TabIndex = 5;
            this.tbcSearchCriteria.DragEnter += new System.Windows.Forms.DragEventHandler(this.tbcSearchCriteria_DragEnter);
  
            this.tabSimple.AutoScroll = true;
            this.tabSimple.Controls.Add(this.panelSimple);
            this.tabSimple.Location = new System.Drawing.Point(4, 22);
            this.tabSimple.Name = "tabSimple";
            this.tabSimple.Padding = new System.Windows.Forms.Padding(3);
            this.tabSimple.Size = new System.Drawing.Size(192, 110);
            this.tabSimple.TabIndex = 0;
            this.tabSimple.Text = "Jednoduché";
            this.tabSimple.UseVisualStyleBackColor = true;
          
            this.panelSimple.AutoScroll = true;
            this.panelSimple.BackColor = System.Drawing.Color.Transparent;
            this.panelSimple.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSimple.Controls.Add(this.butSearch);
            this.panelSimple.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSimple.Location = new System.Drawing.Point(3, 3);
            this.panelSimple.Name = "panelSimple";
            this.panelSimple.Size = new System.Drawing.Size(186, 104);
            this.panelSimple.TabIndex = 0;
  
            this.butSearch.Enabled = false;
            this.butSearch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butSearch.Image = ((System.Drawing.Image)(resources.GetObject("butSearch.Image")));
            this.butSearch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butSearch.Location = new System.Drawing.Point(13, 92);
            this.butSearch.Name = "butSearch";
            this.butSearch.Size = new System.Drawing.Size(80, 26);
            this.butSearch.TabIndex = 1;
            this.butSearch.Text = "Hledej";
            this.butSearch.UseVisualStyleBackColor = true;
            this.butSearch.LocationChanged += new System.EventHandler(this.butSearch_LocationChanged);
            this.butSearch.Click += new System.EventHandler(this.butSearch_Click);
            this.butSearch.EnabledChanged += new System.EventHandler(this.butSearch_EnabledChanged);
           
            this.tabAdvanced.AutoScroll = true;
            this.tabAdvanced.Controls.Add(this.butSearchA);
            this.tabAdvanced.Controls.Add(this.panelAdvanced);
            this.tabAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tabAdvanced.Name = "tabAdvanced";
            this.tabAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdvanced.Size = new System.Drawing.Size(192, 110);
            this.tabAdvanced.TabIndex = 1;
            this.tabAdvanced.Text = "Pokročilé";
            this.tabAdvanced.UseVisualStyleBackColor = true;
       
            this.butSearchA.Enabled = false;
            this.butSearchA.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butSearchA.Image = ((System.Drawing.Image)(resources.GetObject("butSearchA.Image")));
            this.butSearchA.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butSearchA.Location = new System.Drawing.Point(10, 109);
            this.butSearchA.Name = "butSearchA";
            this.butSearchA.Size = new System.Drawing.Size(80, 26);
            this.butSearchA.TabIndex = 24;
            this.butSearchA.Text = "Hledej";
            this.butSearchA.UseVisualStyleBackColor = true;
            this.butSearchA.LocationChanged += new System.EventHandler(this.butSearchA_LocationChanged);
            this.butSearchA.Click += new System.EventHandler(this.butSearchA_Click);
            this.butSearchA.EnabledChanged += new System.EventHandler(this.butSearchA_EnabledChanged);

            this.panelAdvanced.AutoScroll = true;
            this.panelAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.panelAdvanced.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelAdvanced.Location = new System.Drawing.Point(3, 3);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(170, 129);
            this.panelAdvanced.TabIndex = 2;
     
            this.dwFiltersToApply.Controls.Add(this.ucApplyFilters1);
            this.dwFiltersToApply.Guid = new System.Guid("c388d1a8-1af6-422e-94a8-738d150ec8be");
            this.dwFiltersToApply.Location = new System.Drawing.Point(0, 293);
            this.dwFiltersToApply.Name = "dwFiltersToApply";
            this.dwFiltersToApply.Size = new System.Drawing.Size(200, 106);
            this.dwFiltersToApply.TabIndex = 1;
            this.dwFiltersToApply.Text = "Uživatelské filtry";
            this.ucApplyFilters1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucApplyFilters1.Location = new System.Drawing.Point(0, 0);
            this.ucApplyFilters1.Name = "ucApplyFilters1";
            this.ucApplyFilters1.Size = new System.Drawing.Size(200, 106);
            this.ucApplyFilters1.TabIndex = 0;
   
            this.dwQueries.Controls.Add(this.tvQueries);
            this.dwQueries.Controls.Add(this.tsQuery);
            this.dwQueries.Guid = new System.Guid("5fd44dfe-1e5c-489e-81ff-284763936d29");
            this.dwQueries.Location = new System.Drawing.Point(0, 443);
            this.dwQueries.Name = "dwQueries";
            this.dwQueries.Size = new System.Drawing.Size(200, 101);
            this.dwQueries.TabIndex = 0;
            this.dwQueries.Text = "Historie hledání";
          
            this.tvQueries.AllowDrop = true;
            this.tvQueries.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tvQueries.BackgroundImage")));
            this.tvQueries.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.tvQueries.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvQueries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvQueries.FullRowSelect = true;
            this.tvQueries.HideSelection = false;
            this.tvQueries.Location = new System.Drawing.Point(0, 25);
            this.tvQueries.Name = "tvQueries";
            this.tvQueries.PageEndColor = System.Drawing.Color.White;
            this.tvQueries.PageStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tvQueries.ShowRootLines = false;
            this.tvQueries.Size = new System.Drawing.Size(200, 76);
            this.tvQueries.TabIndex = 2;
            this.tvQueries.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvQueries_NodeMouseDoubleClick);
            this.tvQueries.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvQueries_AfterLabelEdit);
            this.tvQueries.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvQueries_DragDrop);
            this.tvQueries.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvQueries_AfterSelect);
            this.tvQueries.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvQueries_MouseMove);
            this.tvQueries.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvQueries_MouseDown);
            this.tvQueries.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvQueries_NodeMouseClick);
            this.tvQueries.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvQueries_KeyDown);
            this.tvQueries.DragOver += new System.Windows.Forms.DragEventHandler(this.tvQueries_DragOver);

            this.tsQuery.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbQRefresh,
            this.tsbQDelete,
            this.tsbtnRefreshTree});
            this.tsQuery.Location = new System.Drawing.Point(0, 0);
            this.tsQuery.Name = "tsQuery";
            this.tsQuery.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsQuery.Size = new System.Drawing.Size(200, 25);
            this.tsQuery.TabIndex = 1;
            this.tsQuery.Text = "toolStrip2";
            this.tsbQRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbQRefresh.Enabled = false;
            this.tsbQRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsbQRefresh.Image")));
            this.tsbQRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbQRefresh.Name = "tsbQRefresh";
            this.tsbQRefresh.Size = new System.Drawing.Size(23, 22);
            this.tsbQRefresh.Text = "Obnovit vyhledávání";
            this.tsbQRefresh.ToolTipText = "Obnovit vyhledávání";
            this.tsbQRefresh.Click += new System.EventHandler(this.tsbQRefresh_Click);
           
            this.tsbQDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbQDelete.Enabled = false;
            this.tsbQDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbQDelete.Image")));
            this.tsbQDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbQDelete.Name = "tsbQDelete";
            this.tsbQDelete.Size = new System.Drawing.Size(23, 22);
            this.tsbQDelete.Text = "Smazat vyhledávání";
            this.tsbQDelete.ToolTipText = "Smazat vyhledávání";
            this.tsbQDelete.Click += new System.EventHandler(this.tsbQDelete_Click);

            this.tsbtnRefreshTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbtnRefreshTree.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnRefreshTree.Image")));
            this.tsbtnRefreshTree.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnRefreshTree.Name = "tsbtnRefreshTree";
            this.tsbtnRefreshTree.Size = new System.Drawing.Size(79, 22);
            this.tsbtnRefreshTree.Text = "Obnovit strom";
            this.tsbtnRefreshTree.Click += new System.EventHandler(this.tsbtnRefreshTree_Click);
 
            this.tsResult.Dock = System.Windows.Forms.DockStyle.None;
            this.tsResult.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbRRefresh,
            this.tsbRDelete,
            this.tsbRFav,
            this.tsbtnFilterOnSelection,
            this.tsbtnRemoveFilterOnSelection,
            this.tsbtnHideSelectedResults,
            this.tsbtnHideUnselectedResults,
            this.tsbtnShowHiddenResults,
            this.tsbtnExportCSV,
            this.tslblSearchInResults,
            this.tstxtSearchInResults,
            this.tsbtnSearchInResults,
            this.tslblNumberFound});
            this.tsResult.Location = new System.Drawing.Point(3, 0);
            this.tsResult.Name = "tsResult";
            this.tsResult.Size = new System.Drawing.Size(528, 25);
            this.tsResult.TabIndex = 8;
            this.tsResult.Text = "Nástroje seznamu výsledků";
            this.tsResult.LocationChanged += new System.EventHandler(this.tsResult_LocationChanged);
          
            this.tsbRRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRRefresh.Enabled = false;
            this.tsbRRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsbRRefresh.Image")));
            this.tsbRRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRRefresh.Name = "tsbRRefresh";
            this.tsbRRefresh.Size = new System.Drawing.Size(23, 22);
            this.tsbRRefresh.Text = "Obnovit vyhledávání";
            this.tsbRRefresh.ToolTipText = "Obnovit vyhledávání";
            this.tsbRRefresh.Click += new System.EventHandler(this.tsbRRefresh_Click);
        
            this.tsbRDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRDelete.Enabled = false;
            this.tsbRDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbRDelete.Image")));
            this.tsbRDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRDelete.Name = "tsbRDelete";
            this.tsbRDelete.Size = new System.Drawing.Size(23, 22);
            this.tsbRDelete.Text = "Smazat položku";
            this.tsbRDelete.ToolTipText = "Smazat položku";
            this.tsbRDelete.Click += new System.EventHandler(this.tsbRDelete_Click);
          
            this.tsbRFav.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRFav.Enabled = false;
            this.tsbRFav.Image = ((System.Drawing.Image)(resources.GetObject("tsbRFav.Image")));
            this.tsbRFav.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRFav.Name = "tsbRFav";
            this.tsbRFav.Size = new System.Drawing.Size(23, 22);
            this.tsbRFav.Text = "Přidat položku do oblíbených";
            this.tsbRFav.ToolTipText = "Přidat položku do oblíbených";
            this.tsbRFav.Click += new System.EventHandler(this.tsbRFav_Click);
      
            this.tsbtnFilterOnSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnFilterOnSelection.Enabled = false;
            this.tsbtnFilterOnSelection.Image = global::calvoDor.ProFi.Properties.Resources.filtr;
            this.tsbtnFilterOnSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnFilterOnSelection.Name = "tsbtnFilterOnSelection";
            this.tsbtnFilterOnSelection.Size = new System.Drawing.Size(23, 22);
            this.tsbtnFilterOnSelection.Text = "Filtrování podle výběru";
            this.tsbtnFilterOnSelection.ToolTipText = "Filtrování podle výběru";
            this.tsbtnFilterOnSelection.Click += new System.EventHandler(this.tsbtnFilterOnSelection_Click);
         
            this.tsbtnRemoveFilterOnSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnRemoveFilterOnSelection.Enabled = false;
            this.tsbtnRemoveFilterOnSelection.Image = global::calvoDor.ProFi.Properties.Resources.filter_off;
            this.tsbtnRemoveFilterOnSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnRemoveFilterOnSelection.Name = "tsbtnRemoveFilterOnSelection";
            this.tsbtnRemoveFilterOnSelection.Size = new System.Drawing.Size(23, 22);
            this.tsbtnRemoveFilterOnSelection.Text = "Zrušit filtrování";
            this.tsbtnRemoveFilterOnSelection.Click += new System.EventHandler(this.tsbtnRemoveFilterOnSelection_Click);
  
            this.tsbtnHideSelectedResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnHideSelectedResults.Enabled = false;
            this.tsbtnHideSelectedResults.Image = global::calvoDor.ProFi.Properties.Resources.select1;
            this.tsbtnHideSelectedResults.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnHideSelectedResults.Name = "tsbtnHideSelectedResults";
            this.tsbtnHideSelectedResults.Size = new System.Drawing.Size(23, 22);
            this.tsbtnHideSelectedResults.Text = "Skrýt vybrané výsledky";
            this.tsbtnHideSelectedResults.Click += new System.EventHandler(this.tsbtnHideSelectedResults_Click);
  
            this.tsbtnHideUnselectedResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnHideUnselectedResults.Enabled = false;
            this.tsbtnHideUnselectedResults.Image = global::calvoDor.ProFi.Properties.Resources.select2;
            this.tsbtnHideUnselectedResults.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnHideUnselectedResults.Name = "tsbtnHideUnselectedResults";
            this.tsbtnHideUnselectedResults.Size = new System.Drawing.Size(23, 22);
            this.tsbtnHideUnselectedResults.Text = "Skrýt nevybrané výsledky";
            this.tsbtnHideUnselectedResults.Click += new System.EventHandler(this.tsbtnHideUnselectedResults_Click);

            this.tsbtnShowHiddenResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnShowHiddenResults.Enabled = false;
            this.tsbtnShowHiddenResults.Image = global::calvoDor.ProFi.Properties.Resources.deselect;
            this.tsbtnShowHiddenResults.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnShowHiddenResults.Name = "tsbtnShowHiddenResults";
            this.tsbtnShowHiddenResults.Size = new System.Drawing.Size(23, 22);
            this.tsbtnShowHiddenResults.Text = "Zobrazit skryté výsledky";
            this.tsbtnShowHiddenResults.Click += new System.EventHandler(this.tsmiShowHiddenResults_Click);

            this.tsbtnExportCSV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnExportCSV.Enabled = false;
            this.tsbtnExportCSV.Image = global::calvoDor.ProFi.Properties.Resources.excel;
            this.tsbtnExportCSV.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnExportCSV.Name = "tsbtnExportCSV";
            this.tsbtnExportCSV.Size = new System.Drawing.Size(23, 22);
            this.tsbtnExportCSV.Text = "Export do CSV";
            this.tsbtnExportCSV.Click += new System.EventHandler(this.tsbtnExportCSV_Click);
        
            this.tslblSearchInResults.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.tslblSearchInResults.Name = "tslblSearchInResults";
            this.tslblSearchInResults.Size = new System.Drawing.Size(109, 22);
            this.tslblSearchInResults.Text = "Hledat ve výsledcích:";
            this.tstxtSearchInResults.Enabled = false;
            this.tstxtSearchInResults.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
            this.tstxtSearchInResults.Name = "tstxtSearchInResults";
            this.tstxtSearchInResults.Size = new System.Drawing.Size(100, 25);
            this.tstxtSearchInResults.TextChanged += new System.EventHandler(this.tstxtSearchInResults_TextChanged);

            this.tsbtnSearchInResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSearchInResults.Enabled = false;
            this.tsbtnSearchInResults.Image = global::calvoDor.ProFi.Properties.Resources.butSearch_Image;
            this.tsbtnSearchInResults.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSearchInResults.Name = "tsbtnSearchInResults";
            this.tsbtnSearchInResults.Size = new System.Drawing.Size(23, 22);
            this.tsbtnSearchInResults.Text = "Hledat ve výsledcích";
            this.tsbtnSearchInResults.Visible = false;
          
            this.tslblNumberFound.AutoSize = false;
            this.tslblNumberFound.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.tslblNumberFound.Name = "tslblNumberFound";
            this.tslblNumberFound.Size = new System.Drawing.Size(100, 22);

            this.tsQuickSearchBar.Dock = System.Windows.Forms.DockStyle.None;
            this.tsQuickSearchBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslblQSQuickSearch,
            this.tslblQSKeyword,
            this.tscboQSCategory,
            this.tslblQSCategory,
            this.tstxtQSKeyword,
            this.tsbtnQSSearch});
            this.tsQuickSearchBar.Location = new System.Drawing.Point(3, 25);
            this.tsQuickSearchBar.Name = "tsQuickSearchBar";
            this.tsQuickSearchBar.Size = new System.Drawing.Size(597, 25);
            this.tsQuickSearchBar.TabIndex = 9;
            this.tsQuickSearchBar.Text = "Rychlé hledání";
            this.tsQuickSearchBar.LocationChanged += new System.EventHandler(this.tsQuickSearchBar_LocationChanged);
  
            this.tslblQSQuickSearch.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tslblQSQuickSearch.Name = "tslblQSQuickSearch";
            this.tslblQSQuickSearch.Size = new System.Drawing.Size(95, 22);
            this.tslblQSQuickSearch.Text = "Rychlé hledání: ";

            this.tslblQSKeyword.Name = "tslblQSKeyword";
            this.tslblQSKeyword.Size = new System.Drawing.Size(51, 22);
            this.tslblQSKeyword.Text = "Zaměření";

            this.tscboQSCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscboQSCategory.DropDownWidth = 200;
            this.tscboQSCategory.Name = "tscboQSCategory";
            this.tscboQSCategory.Size = new System.Drawing.Size(150, 25);

            this.tslblQSCategory.Name = "tslblQSCategory";
            this.tslblQSCategory.Size = new System.Drawing.Size(129, 22);
            this.tslblQSCategory.Text = "Hledané slovo nebo fráze";
            
            this.tstxtQSKeyword.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
            this.tstxtQSKeyword.Name = "tstxtQSKeyword";
            this.tstxtQSKeyword.Size = new System.Drawing.Size(100, 25);
  
            this.tsbtnQSSearch.Image = global::calvoDor.ProFi.Properties.Resources.butSearch_Image;
            this.tsbtnQSSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnQSSearch.Name = "tsbtnQSSearch";
            this.tsbtnQSSearch.Size = new System.Drawing.Size(58, 22);
            this.tsbtnQSSearch.Text = "Hledat";
            this.tsbtnQSSearch.Click += new System.EventHandler(this.tsbtnQSSearch_Click);
          
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatus2,
            this.tsStatus1,
            this.tsProgress});
            this.statusStrip1.Location = new System.Drawing.Point(0, 642);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1282, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
      
            this.tsStatus2.AutoToolTip = true;
            this.tsStatus2.BackColor = System.Drawing.SystemColors.Control;
            this.tsStatus2.Image = ((System.Drawing.Image)(resources.GetObject("tsStatus2.Image")));
            this.tsStatus2.Name = "tsStatus2";
            this.tsStatus2.Size = new System.Drawing.Size(45, 17);
            this.tsStatus2.Text = "User";
            this.tsStatus2.ToolTipText = "Aktivní přihlášený uživatel";

            this.tsStatus1.AutoSize = false;
            this.tsStatus1.AutoToolTip = true;
            this.tsStatus1.BackColor = System.Drawing.SystemColors.Control;
            this.tsStatus1.Image = ((System.Drawing.Image)(resources.GetObject("tsStatus1.Image")));
            this.tsStatus1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsStatus1.Name = "tsStatus1";
            this.tsStatus1.Size = new System.Drawing.Size(100, 17);
            this.tsStatus1.Text = "Připraven";
            this.tsStatus1.ToolTipText = "Stav aplikace";
      
            this.tsProgress.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(100, 16);
            this.tsProgress.Step = 1;
            this.tsProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.tsProgress.Visible = false;

            this.tvQueriesCMS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpenQuery,
            this.tsmiUpdateResultsForQuery,
            this.tvqRefresh,
            this.tvqDelete,
            this.tvqRename,
            this.tvqDoAction});
            this.tvQueriesCMS.Name = "tvQueriesCMS";
            this.tvQueriesCMS.Size = new System.Drawing.Size(185, 136);

            this.tsmiOpenQuery.Name = "tsmiOpenQuery";
            this.tsmiOpenQuery.Size = new System.Drawing.Size(184, 22);
            this.tsmiOpenQuery.Text = "&Otevřít";
            this.tsmiOpenQuery.Click += new System.EventHandler(this.tsmiOpenQuery_Click);

            this.tsmiUpdateResultsForQuery.Name = "tsmiUpdateResultsForQuery";
            this.tsmiUpdateResultsForQuery.Size = new System.Drawing.Size(184, 22);
            this.tsmiUpdateResultsForQuery.Text = "&Aktualizovat";
            this.tsmiUpdateResultsForQuery.Click += new System.EventHandler(this.tsmiUpdateResultsForQuery_Click);

            this.tvqRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tvqRefresh.Image")));
            this.tvqRefresh.Name = "tvqRefresh";
            this.tvqRefresh.Size = new System.Drawing.Size(184, 22);
            this.tvqRefresh.Text = "Ob&novit vyhledávání";
            this.tvqRefresh.Click += new System.EventHandler(this.tvqRefresh_Click);
    
            this.tvqDelete.Image = ((System.Drawing.Image)(resources.GetObject("tvqDelete.Image")));
            this.tvqDelete.Name = "tvqDelete";
            this.tvqDelete.Size = new System.Drawing.Size(184, 22);
            this.tvqDelete.Text = "S&mazat vyhledávání";
            this.tvqDelete.Click += new System.EventHandler(this.tvqDelete_Click);
   
            this.tvqRename.Name = "tvqRename";
            this.tvqRename.Size = new System.Drawing.Size(184, 22);
            this.tvqRename.Text = "&Přejmenovat";
            this.tvqRename.Click += new System.EventHandler(this.tvqRename_Click);
   
            this.tvqDoAction.Name = "tvqDoAction";
            this.tvqDoAction.Size = new System.Drawing.Size(184, 22);
            this.tvqDoAction.Text = "Spustit akci";
            this.tvqDoAction.Click += new System.EventHandler(this.tvqDoAction_Click);
         
            this.imQuery.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imQuery.ImageStream")));
            this.imQuery.TransparentColor = System.Drawing.Color.Transparent;
            this.imQuery.Images.SetKeyName(0, "icon_point_pica.gif");
            this.imQuery.Images.SetKeyName(1, "icon_search_result.gif");
            this.imQuery.Images.SetKeyName(2, "icon_favorites.gif");
            this.imQuery.Images.SetKeyName(3, "icon_point_blue.gif");
            
            this.dgvResultCMS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lvrOpen,
            this.lvrFav,
            this.tsmiHide,
            this.tsmiHideUnselected,
            this.lvrDelete,
            this.toolStripSeparator2,
            this.tsmiShowHiddenResults,
            this.lvrRefresh,
            this.tvrThumbnail});
            this.dgvResultCMS.Name = "dgvResultCMS";
            this.dgvResultCMS.Size = new System.Drawing.Size(228, 186);

            this.lvrOpen.Name = "lvrOpen";
            this.lvrOpen.Size = new System.Drawing.Size(227, 22);
            this.lvrOpen.Text = "Otevřít v prohlížeči";
            this.lvrOpen.Click += new System.EventHandler(this.lvrOpen_Click);

            this.lvrFav.Image = ((System.Drawing.Image)(resources.GetObject("lvrFav.Image")));
            this.lvrFav.Name = "lvrFav";
            this.lvrFav.Size = new System.Drawing.Size(227, 22);
            this.lvrFav.Text = "Přidat do oblíbených";
            this.lvrFav.Click += new System.EventHandler(this.lvrFav_Click);
        
            this.tsmiHide.Name = "tsmiHide";
            this.tsmiHide.Size = new System.Drawing.Size(227, 22);
            this.tsmiHide.Text = "Skrýt vybrané výsledky";
            this.tsmiHide.Click += new System.EventHandler(this.tsmiHide_Click);

            this.tsmiHideUnselected.Name = "tsmiHideUnselected";
            this.tsmiHideUnselected.Size = new System.Drawing.Size(227, 22);
            this.tsmiHideUnselected.Text = "Skrýt nevybrané výsledky";
            this.tsmiHideUnselected.Click += new System.EventHandler(this.tsmiHideUnselected_Click);

            this.lvrDelete.Image = ((System.Drawing.Image)(resources.GetObject("lvrDelete.Image")));
            this.lvrDelete.Name = "lvrDelete";
            this.lvrDelete.Size = new System.Drawing.Size(227, 22);
            this.lvrDelete.Text = "Smazat";
            this.lvrDelete.Click += new System.EventHandler(this.lvrDelete_Click);

            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(224, 6);
  
            this.tsmiShowHiddenResults.Name = "tsmiShowHiddenResults";
            this.tsmiShowHiddenResults.Size = new System.Drawing.Size(227, 22);
            this.tsmiShowHiddenResults.Text = "Zobrazit skryté výsledky";
            this.tsmiShowHiddenResults.Click += new System.EventHandler(this.tsmiShowHiddenResults_Click);

            this.lvrRefresh.Image = ((System.Drawing.Image)(resources.GetObject("lvrRefresh.Image")));
            this.lvrRefresh.Name = "lvrRefresh";
            this.lvrRefresh.Size = new System.Drawing.Size(227, 22);
            this.lvrRefresh.Text = "Obnovit vyhledávání";
            this.lvrRefresh.Click += new System.EventHandler(this.lvrRefresh_Click);
      
            this.tvrThumbnail.Name = "tvrThumbnail";
            this.tvrThumbnail.Size = new System.Drawing.Size(227, 22);
            this.tvrThumbnail.Text = "Vygenerovat náhledy stránek";
            this.tvrThumbnail.ToolTipText = "Vygeneruje náhledy pro jednotlivé položky. Automatické spuštění této akce můžete nastavit v menu.";
            this.tvrThumbnail.Click += new System.EventHandler(this.tvrThumbnail_Click);
          
            this.imResult.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imResult.ImageStream")));
            this.imResult.TransparentColor = System.Drawing.Color.Transparent;
            this.imResult.Images.SetKeyName(0, "icon_point.gif");
            this.imResult.Images.SetKeyName(1, "icon_note.gif");
            this.imResult.Images.SetKeyName(2, "stat_current.gif");
            this.imResult.Images.SetKeyName(3, "stat__new.gif");
            this.imResult.Images.SetKeyName(4, "stat_disabled.gif");

            // toplevel menu Soubor
            this.mnuMFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiExportCSV,
            this.toolStripSeparator3,
            this.mnuSignIn,
            this.mnuSignOut,
            this.toolStripSeparator1,
            this.konecToolStripMenuItem});
            this.mnuMFile.Name = "mnuMFile";
            this.mnuMFile.Size = new System.Drawing.Size(53, 20);
            this.mnuMFile.Text = "&Soubor";

            // Export do CSV
            this.tsmiExportCSV.Enabled = false;
            this.tsmiExportCSV.Image = global::calvoDor.ProFi.Properties.Resources.excel;
            this.tsmiExportCSV.Name = "tsmiExportCSV";
            this.tsmiExportCSV.Size = new System.Drawing.Size(154, 22);
            this.tsmiExportCSV.Text = "Export do &CSV";
            this.tsmiExportCSV.Click += new System.EventHandler(this.tsmiExportCSV_Click);
    
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(151, 6);

            this.mnuSignIn.Name = "mnuSignIn";
            this.mnuSignIn.Size = new System.Drawing.Size(154, 22);
            this.mnuSignIn.Text = "&Přihlásit";
            this.mnuSignIn.Click += new System.EventHandler(this.mnuSignIn_Click);
 
            this.mnuSignOut.Name = "mnuSignOut";
            this.mnuSignOut.Size = new System.Drawing.Size(154, 22);
            this.mnuSignOut.Text = "&Odhlásit...";
            this.mnuSignOut.Click += new System.EventHandler(this.mnuSignOut_Click);

            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(151, 6);
 
            this.konecToolStripMenuItem.Name = "konecToolStripMenuItem";
            this.konecToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.konecToolStripMenuItem.Text = "&Konec";
            this.konecToolStripMenuItem.Click += new System.EventHandler(this.konecToolStripMenuItem_Click);
   
            // O aplikaci
            this.mnuMAbout.Name = "mnuMAbout";
            this.mnuMAbout.Size = new System.Drawing.Size(65, 20);
            this.mnuMAbout.Text = "&O Aplikaci";
            this.mnuMAbout.Click += new System.EventHandler(this.mnuMAbout_Click);

            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMFile,
            this.tsmiDisplay,
            this.tsmiDebug,
            this.tsmiOptions,
            this.mnuMAbout,
            this.tsmiHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1282, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";

            this.tsmiDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiToolStrips,
            this.toolStripSeparator4,
            this.tsmiWebThumbnail});
            this.tsmiDisplay.Name = "tsmiDisplay";
            this.tsmiDisplay.Size = new System.Drawing.Size(66, 20);
            this.tsmiDisplay.Text = "&Zobrazení";

            this.tsmiToolStrips.Name = "tsmiToolStrips";
            this.tsmiToolStrips.Size = new System.Drawing.Size(214, 22);
            this.tsmiToolStrips.Text = "Nástrojové lišty";
   
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(211, 6);
     
            this.tsmiWebThumbnail.Checked = true;
            this.tsmiWebThumbnail.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiWebThumbnail.Name = "tsmiWebThumbnail";
            this.tsmiWebThumbnail.Size = new System.Drawing.Size(214, 22);
            this.tsmiWebThumbnail.Text = "Zobrazovat náhled stránky";
            this.tsmiWebThumbnail.Click += new System.EventHandler(this.tsmiWebThumbnail_Click);

            // Ladení

            this.tsmiDebug.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiArrangement,
            this.tsmiAddTab,
            this.tsmiListOfForms,
            this.tsmiShowErrorLocation,
            this.tsmiDatabase,
            this.tsmiExportDatabase});
            this.tsmiDebug.Name = "tsmiDebug";
            this.tsmiDebug.Size = new System.Drawing.Size(50, 20);
            this.tsmiDebug.Text = "&Ladění";
          
            this.tsmiArrangement.Name = "tsmiArrangement";
            this.tsmiArrangement.Size = new System.Drawing.Size(311, 22);
            this.tsmiArrangement.Text = "&Uspořádání součástí";
            this.tsmiArrangement.Click += new System.EventHandler(this.tsmiArrangement_Click);
     
            this.tsmiAddTab.Name = "tsmiAddTab";
            this.tsmiAddTab.Size = new System.Drawing.Size(311, 22);
            this.tsmiAddTab.Text = "&Přidat záložku";
            this.tsmiAddTab.Click += new System.EventHandler(this.tsmiAddTab_Click);
       
            this.tsmiListOfForms.Name = "tsmiListOfForms";
            this.tsmiListOfForms.Size = new System.Drawing.Size(311, 22);
            this.tsmiListOfForms.Text = "Seznam &formulářů";
            this.tsmiListOfForms.Click += new System.EventHandler(this.tsmiListOfForms_Click);
            
            this.tsmiShowErrorLocation.CheckOnClick = true;
            this.tsmiShowErrorLocation.Name = "tsmiShowErrorLocation";
            this.tsmiShowErrorLocation.Size = new System.Drawing.Size(311, 22);
            this.tsmiShowErrorLocation.Text = "Zobrazovat u&místění chyby v chybovém hlášení";
  
            this.tsmiDatabase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDBClear});
            this.tsmiDatabase.Name = "tsmiDatabase";
            this.tsmiDatabase.Size = new System.Drawing.Size(311, 22);
            this.tsmiDatabase.Text = "Správa databáze";
   
            this.tsmiDBClear.Name = "tsmiDBClear";
            this.tsmiDBClear.Size = new System.Drawing.Size(174, 22);
            this.tsmiDBClear.Text = "Vyprázdit databázi";
            this.tsmiDBClear.ToolTipText = "Smaže historii vyhledávání";
            this.tsmiDBClear.Click += new System.EventHandler(this.tsmiDBClear_Click);
            
            this.tsmiExportDatabase.Name = "tsmiExportDatabase";
            this.tsmiExportDatabase.Size = new System.Drawing.Size(311, 22);
            this.tsmiExportDatabase.Text = "E&xportovat databázi";
            this.tsmiExportDatabase.Click += new System.EventHandler(this.tsmiExportDatabase_Click);

            // Možnosti
            this.tsmiOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFilteringResults,
            this.tsmiCheckDuplicity,
            this.tsmiSavePageInQueryResults,
            this.tsmiImportResultsFromBrowser,
            this.tsmiDebugXSLT,
            this.tsmiAutoRunThumbnail,
            this.tsmiChechAllitemsInSourceTree});
            this.tsmiOptions.Name = "tsmiOptions";
            this.tsmiOptions.Size = new System.Drawing.Size(61, 20);
            this.tsmiOptions.Text = "&Možnosti";
            
            this.tsmiFilteringResults.Name = "tsmiFilteringResults";
            this.tsmiFilteringResults.Size = new System.Drawing.Size(298, 22);
            this.tsmiFilteringResults.Text = "Správa &filtrů";
            this.tsmiFilteringResults.Click += new System.EventHandler(this.tsmiFilteringResults_Click);
      
            this.tsmiCheckDuplicity.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCompareName,
            this.tsmiCompareURL});
            this.tsmiCheckDuplicity.Name = "tsmiCheckDuplicity";
            this.tsmiCheckDuplicity.Size = new System.Drawing.Size(298, 22);
            this.tsmiCheckDuplicity.Text = "Hlídání &duplicity ve výsledcích";
            
            this.tsmiCompareName.Checked = true;
            this.tsmiCompareName.CheckOnClick = true;
            this.tsmiCompareName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiCompareName.Name = "tsmiCompareName";
            this.tsmiCompareName.Size = new System.Drawing.Size(173, 22);
            this.tsmiCompareName.Text = "Porovnávat &název";

            this.tsmiCompareURL.Checked = true;
            this.tsmiCompareURL.CheckOnClick = true;
            this.tsmiCompareURL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiCompareURL.Name = "tsmiCompareURL";
            this.tsmiCompareURL.Size = new System.Drawing.Size(173, 22);
            this.tsmiCompareURL.Text = "Porovnávat &URL";

            this.tsmiSavePageInQueryResults.Name = "tsmiSavePageInQueryResults";
            this.tsmiSavePageInQueryResults.Size = new System.Drawing.Size(298, 22);
            this.tsmiSavePageInQueryResults.Text = "&Uložit stránku do výsledků aktuálního dotazu";
            this.tsmiSavePageInQueryResults.Click += new System.EventHandler(this.tsmiSavePageInQueryResults_Click);
            
            this.tsmiImportResultsFromBrowser.Name = "tsmiImportResultsFromBrowser";
            this.tsmiImportResultsFromBrowser.Size = new System.Drawing.Size(298, 22);
            this.tsmiImportResultsFromBrowser.Text = "&Import výsledků hledání z prohlížeče";
            this.tsmiImportResultsFromBrowser.Click += new System.EventHandler(this.tsmiImportResultsFromBrowser_Click);
            
            this.tsmiDebugXSLT.Name = "tsmiDebugXSLT";
            this.tsmiDebugXSLT.Size = new System.Drawing.Size(298, 22);
            this.tsmiDebugXSLT.Text = "Ladění XSL&T";
            this.tsmiDebugXSLT.Click += new System.EventHandler(this.tsmiDebugXSLT_Click);
            
            this.tsmiAutoRunThumbnail.Name = "tsmiAutoRunThumbnail";
            this.tsmiAutoRunThumbnail.Size = new System.Drawing.Size(298, 22);
            this.tsmiAutoRunThumbnail.Text = "Automatické generování náhledů";
            this.tsmiAutoRunThumbnail.ToolTipText = "Automatisky spustí generování náhledů po otevření záložky dotazu";
            this.tsmiAutoRunThumbnail.Click += new System.EventHandler(this.tsmiAutoRunThumbnail_Click);
            
            this.tsmiChechAllitemsInSourceTree.Checked = true;
            this.tsmiChechAllitemsInSourceTree.CheckOnClick = true;
            this.tsmiChechAllitemsInSourceTree.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiChechAllitemsInSourceTree.Name = "tsmiChechAllitemsInSourceTree";
            this.tsmiChechAllitemsInSourceTree.Size = new System.Drawing.Size(298, 22);
            this.tsmiChechAllitemsInSourceTree.Text = "Výběr celé větve zdrojů";
            this.tsmiChechAllitemsInSourceTree.ToolTipText = "Mají-li se automaticky vybírat všechny položky ve Zdrojích hledání";
  
            this.tsmiHelp.Name = "tsmiHelp";
            this.tsmiHelp.Size = new System.Drawing.Size(68, 20);
            this.tsmiHelp.Text = "&Nápověda";
            this.tsmiHelp.Click += new System.EventHandler(this.tsmiHelp_Click);
    
            this.tscAllControlsContainer.ContentPanel.Controls.Add(this.pnlMain);
            this.tscAllControlsContainer.ContentPanel.Size = new System.Drawing.Size(1282, 568);
            this.tscAllControlsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tscAllControlsContainer.Location = new System.Drawing.Point(0, 24);
            this.tscAllControlsContainer.Name = "tscAllControlsContainer";
            this.tscAllControlsContainer.Size = new System.Drawing.Size(1282, 618);
            this.tscAllControlsContainer.TabIndex = 10;
            this.tscAllControlsContainer.Text = "toolStripContainer1";
 
            this.tscAllControlsContainer.TopToolStripPanel.Controls.Add(this.tsResult);
            this.tscAllControlsContainer.TopToolStripPanel.Controls.Add(this.tsQuickSearchBar);
            this.tscAllControlsContainer.TopToolStripPanel.Controls.Add(this.tsResults);
    
            this.tsResults.Dock = System.Windows.Forms.DockStyle.None;
            this.tsResults.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelResults,
            this.tsComboBoxResults});
            this.tsResults.Location = new System.Drawing.Point(3, 50);
            this.tsResults.Name = "tsResults";
            this.tsResults.Size = new System.Drawing.Size(292, 25);
            this.tsResults.TabIndex = 10;
            this.tsResults.Text = "Historie hledání";
            this.tsResults.Visible = false;

            this.toolStripLabelResults.Name = "toolStripLabelResults";
            this.toolStripLabelResults.Size = new System.Drawing.Size(80, 22);
            this.toolStripLabelResults.Text = "Historie hledání";
    
            this.tsComboBoxResults.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsComboBoxResults.DropDownWidth = 300;
            this.tsComboBoxResults.Name = "tsComboBoxResults";
            this.tsComboBoxResults.Size = new System.Drawing.Size(200, 25);
            this.tsComboBoxResults.SelectedIndexChanged += new System.EventHandler(this.tsComboBoxResults_SelectedIndexChanged);
            this.tsComboBoxResults.Click += new System.EventHandler(this.tsComboBoxResults_Click);
         
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.ClientSize = new System.Drawing.Size(1282, 664);
            this.Controls.Add(this.tscAllControlsContainer);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmClient";
            this.Text = "Professional Web Orchestra";
            this.Load += new System.EventHandler(this.frmClient_Load);
            this.SizeChanged += new System.EventHandler(this.frmClient_SizeChanged);
            this.FormClosed += new FormClosedEventHandler(this.frmClient_FormClosed);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmClient_DragEnter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmClient_FormClosing);
            this.pnlMain.ResumeLayout(false);
            this.dockContainer3.ResumeLayout(false);
            this.dwWebBrowser.ResumeLayout(false);
            this.dockContainer1.ResumeLayout(false);
            this.dwDetail.ResumeLayout(false);
            this.dwDetail.PerformLayout();
            this.pnlDetail.ResumeLayout(false);
            this.toolStripDetail.ResumeLayout(false);
            this.toolStripDetail.PerformLayout();
            this.dockContainer2.ResumeLayout(false);
            this.dwSources.ResumeLayout(false);
            this.dwSearchCriteria.ResumeLayout(false);
            this.pnlCurtain.ResumeLayout(false);
            this.tbcSearchCriteria.ResumeLayout(false);
            this.tabSimple.ResumeLayout(false);
            this.panelSimple.ResumeLayout(false);
            this.tabAdvanced.ResumeLayout(false);
            this.dwFiltersToApply.ResumeLayout(false);
            this.dwQueries.ResumeLayout(false);
            this.dwQueries.PerformLayout();
            this.tsQuery.ResumeLayout(false);
            this.tsQuery.PerformLayout();
            this.tsResult.ResumeLayout(false);
            this.tsResult.PerformLayout();
            this.tsQuickSearchBar.ResumeLayout(false);
            this.tsQuickSearchBar.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tvQueriesCMS.ResumeLayout(false);
            this.dgvResultCMS.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tscAllControlsContainer.ContentPanel.ResumeLayout(false);
            this.tscAllControlsContainer.TopToolStripPanel.ResumeLayout(false);
            this.tscAllControlsContainer.TopToolStripPanel.PerformLayout();
            this.tscAllControlsContainer.ResumeLayout(false);
            this.tscAllControlsContainer.PerformLayout();
            this.tsResults.ResumeLayout(false);
            this.tsResults.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
