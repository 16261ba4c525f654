/*
 * Declares the client form's fields: the WinForms controls and TD.SandDock docking parts behind
 * its menus, status strip, context menus, tool strips, tree views, panels and dockable windows,
 * then the form's state, such as the local and global configuration objects, the current result
 * DataTable, a splash form reference and a set of flags. Dispose is the one method here, and it
 * tears these down in two steps. It first releases the components container, and only when called
 * explicitly. It then always passes control to the base Form disposal so the form's own cleanup
 * still runs.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace calvoDor.ProFi.Client
{
    //============================
    /// <summary>
    /// Client form
    /// </summary>
    public partial class frmClient:System.Windows.Forms.Form
    {
        #region Designer Variables
        /// <summary>
        /// This container is meant for designer components that are not child controls. It stays
        /// null until something assigns it, which is why Dispose tests it for null before use.
        /// </summary>
        private IContainer components;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tsStatus1;
        private ContextMenuStrip dgvResultCMS;
        private ToolStripMenuItem lvrOpen;
        private ToolStripMenuItem lvrFav;
        private ToolStripMenuItem lvrDelete;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem lvrRefresh;
        private ContextMenuStrip tvQueriesCMS;
        private ToolStripMenuItem tvqRefresh;
        private ToolStripMenuItem tvqDelete;
        private ImageList imResult;
        private ToolStripMenuItem mnuMFile;
        private ToolStripMenuItem mnuSignOut;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem konecToolStripMenuItem;
        private ToolStripMenuItem mnuMAbout;
        private MenuStrip menuStrip1;
        private ImageList imQuery;
        private ToolStripStatusLabel tsStatus2;
        private ToolStripProgressBar tsProgress;
        private ToolStripMenuItem tvqRename;
        private ToolStripMenuItem tsmiDebug;
        private ToolStripMenuItem tsmiDebugXSLT;
        private ToolStripMenuItem tsmiOptions;
        private ToolStripMenuItem tsmiFilteringResults;
        private ToolStripMenuItem tsmiArrangement;
        private ToolStripMenuItem tsmiHide;
        private ToolStripMenuItem tsmiShowHiddenResults;
        private ToolStripMenuItem tsmiCheckDuplicity;
        private ToolStripMenuItem tsmiCompareName;
        private ToolStripMenuItem tsmiCompareURL;
        private ToolStripMenuItem tsmiExportCSV;
        private ToolStripSeparator toolStripSeparator3;
        private Panel pnlMain;
        /// <summary>
        /// The DockContainer, DockableWindow, DocumentContainer and SandDockManager fields are
        /// types from the TD.SandDock docking library. Each dockable window is kept in its own
        /// field, so code can reach a pane directly without searching the manager.
        /// </summary>
        private TD.SandDock.DockContainer dockContainer3;
        private TD.SandDock.DockableWindow dwWebBrowser;
        private TD.SandDock.SandDockManager sandDockManager1;
        private TD.SandDock.DockContainer dockContainer1;
        private TD.SandDock.DockableWindow dwDetail;
        private ToolStrip toolStripDetail;
        private ToolStripButton tsdLeft;
        private ToolStripButton tsdRight;
        private ToolStripButton tsdFav;
        private TD.SandDock.DockContainer dockContainer2;
        private TD.SandDock.DockableWindow dwSources;
        private TreeView tvSources;
        private TD.SandDock.DockableWindow dwSearchCriteria;
        private TabControl tbcSearchCriteria;
        private TabPage tabSimple;
        private Panel panelSimple;
        private Button butSearch;
        private TabPage tabAdvanced;
        private Button butSearchA;
        private Panel panelAdvanced;
        private TD.SandDock.DockableWindow dwQueries;
        /// <summary>
        /// This tree view uses the clsGradientTreeView type instead of the standard TreeView used
        /// for tvSources just above. It still exposes TreeView members wherever that type derives
        /// from TreeView.
        /// </summary>
        private clsGradientTreeView tvQueries;
        private ToolStrip tsQuery;
        private ToolStripButton tsbQRefresh;
        private ToolStripButton tsbQDelete;
        private ToolStrip tsResult;
        private ToolStripButton tsbRRefresh;
        private ToolStripButton tsbRDelete;
        private ToolStripButton tsbRFav;
        private ToolStripButton tsbtnFilterOnSelection;
        private ToolStripButton tsbtnRemoveFilterOnSelection;
        private ToolStripButton tsbtnHideSelectedResults;
        private ToolStripButton tsbtnShowHiddenResults;
        private ToolStripButton tsbtnExportCSV;
        private ToolStripLabel tslblSearchInResults;
        private ToolStripTextBox tstxtSearchInResults;
        private ToolStripButton tsbtnSearchInResults;
        private ToolStripLabel tslblNumberFound;
        private Panel pnlDetail;
        private ucDetailPosition ucDetailPosition1;
        private ToolStripMenuItem tsmiDisplay;
        private Panel pnlCurtain;
        private Label lblCurtain;
        private ToolStripMenuItem tsmiAddTab;
        private ToolStripMenuItem tsmiOpenQuery;
        private ToolStripMenuItem tsmiHelp;
        private ToolStripMenuItem tsmiListOfForms;
        private ToolStripMenuItem tsmiUpdateResultsForQuery;
        private ToolStripMenuItem tsmiSavePageInQueryResults;
        private ToolStripMenuItem tsmiImportResultsFromBrowser;
        private ToolStripButton tsbtnRefreshTree;
        private ToolStripMenuItem tsmiShowErrorLocation;
        private ToolStripButton tsbtnHideUnselectedResults;
        private ToolStripMenuItem tsmiHideUnselected;
        private ToolStrip tsQuickSearchBar;
        private ToolStripLabel tslblQSCategory;
        private ToolStripComboBox tscboQSCategory;
        private ToolStripLabel tslblQSKeyword;
        private ToolStripTextBox tstxtQSKeyword;
        private ToolStripButton tsbtnQSSearch;
        private ToolStripLabel tslblQSQuickSearch;
        private ToolStripContainer tscAllControlsContainer;
        private TD.SandDock.DockableWindow dwFiltersToApply;
        private ucApplyFilters ucApplyFilters1;
        private ToolTip toolTip1;
        private ucWebBrowser ucWebBrowser1;
        private ToolStripMenuItem tvqDoAction;
        private ToolStripMenuItem tsmiWebThumbnail;
        private ToolStripMenuItem tvrThumbnail;
        private ToolStripMenuItem mnuSignIn;
        private ToolStrip tsResults;
        private ToolStripComboBox tsComboBoxResults;
        private ToolStripLabel toolStripLabelResults;
        private ToolStripMenuItem tsmiExportDatabase;
        private ToolStripMenuItem tsmiToolStrips;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem tsmiDatabase;
        private ToolStripMenuItem tsmiDBClear;
        private ToolStripMenuItem tsmiAutoRunThumbnail;
        private ToolStripMenuItem tsmiChechAllitemsInSourceTree;
        #endregion
        #region Script Variables
        /// <summary>
        /// Configuration of local to client part of ProFi
        /// </summary>
        private clsLocalConfiguration m_oLocal;
        /// <summary>
        /// Configuration of database and server side of ProFi
        /// </summary>
        private clsGlobalConfiguration m_oGlobal;
        /// <summary>
        /// Form for debug of XPath and XSL attributes
        /// </summary>
        protected frmDebugXSLT frmLadeni;
        /// <summary>
        /// Form initialization string
        /// </summary>
        protected string m_sFormConfig;
        /// <summary>
        /// Form initialization object
        /// </summary>
        protected clsFormConfig m_oFormConfig;
        /// <summary>
        /// Result of actual query from Data Access Layer
        /// </summary>
        protected DataTable m_dtResult;
        /// <summary>
        /// Splash form, active on start of the client
        /// </summary>
        protected calvoDor.ProFi.Launcher.frmSplash m_frmSplash;
        /// <summary>
        /// Indicates wheter node was clicked (and its actions were excuted)
        /// </summary>
        protected bool bNodeClicked;
        /// <summary>
        /// This node reference has no summary of its own. Like every other reference field in this
        /// class, it holds null until code assigns a node to it.
        /// </summary>
        protected TreeNode oUnderlinedNode;
        /// <summary>
        /// Indicates wheter to show WebBrowser in the main window
        /// </summary>
        protected bool bShowBrowser;
        /// <summary>
        /// As an int field it starts at 0 when the form is constructed, not at an undefined value.
        /// </summary>
        private int iNumberOfSelectedRows;
        private Control ctrlEditControl;
        /// <summary>
        /// The query manager field, like the other object fields in this region, starts as null.
        /// Any method that uses it before it is assigned would throw a NullReferenceException.
        /// </summary>
        private calvoDor.ProFi.Business.clsQueryManager m_oQueryManager;
        private TD.SandDock.DocumentContainer m_oDocumentContainer;
        /// <summary>
        /// Boolean fields start as false, so each condition these flags guard is off until code
        /// explicitly sets the flag to true.
        /// </summary>
        private bool m_bSuspendDGVSelectionChanged;
        private bool m_bCancelQueryNameEditing;
        private bool m_bClosingApplication;
        private bool m_bExitApplication;
        /// <summary>
        /// This array starts as null, not as an empty array. Code reading it has to allow for null
        /// as well as for a length of 0.
        /// </summary>
        private string[] m_aKeywordsToHighlight;
        private bool m_bClosingOnError;
        private frmUserFilters fUserFilters;
        private TD.SandDock.TabbedDocument m_oCurrentTabbedDocument;
        /// <summary>
        /// A string field defaults to null, not to an empty string, until it is given a value.
        /// </summary>
        private string m_VersionStatus;
        private bool m_bIsThumbnailRunning;
        #endregion
        /// <summary>
        /// Standard dispose overriden function
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The disposing argument is true for an explicit Dispose call and false when the
            // runtime finalizer runs. Managed objects such as the container are touched only in
            // the first case. The null test covers a form whose container was never created.
            if (disposing && components != null)
            {
                // Disposing the container disposes each component that was registered in it, so
                // none of them needs its own Dispose call here.
                components.Dispose();
            }

            // This call sits outside the if, so it runs on both paths. That lets the Form base
            // class release its window handle and, when disposing is true, dispose its child
            // controls. Leaving it out would keep those resources alive after the form is closed.
            base.Dispose(disposing);
        }
    } //class
} //namespace
