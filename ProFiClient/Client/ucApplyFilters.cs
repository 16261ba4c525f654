/*
 * Shows the current query's description and a checklist of the user's filters, with checkmarks
 * read from the query manager. It raises events when the user asks to apply the filters to that
 * query or to edit one filter. InitializeUserControl must run before RefreshFilters, which loads
 * the query and filters through the shared clsQueryManager. A running count of checked items, kept
 * by the ItemCheck handler, decides whether the apply button is enabled. Paint and size changes of
 * the panel stretch the checklist to fit the panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using calvoDor.ProFi.Business;
using System.Collections;

namespace calvoDor.ProFi.Client
{
    /// <summary>
    /// Signature of the event raised by the apply button; the argument is the query ID held when
    /// the button is clicked.
    /// </summary>
    public delegate void delApplyFiltersClickedEventHandler(string sQueryID);
    /// <summary>
    /// Signature of the event raised from the context menu; the argument is the ID of the filter
    /// selected in the checklist.
    /// </summary>
    public delegate void delFilterEditingRequestedEventHandler(string sUserFilterID);

    public class ucApplyFilters : UserControl
    {
        /// <summary>
        /// Set by InitializeUserControl; RefreshFilters dereferences it, so that call must come
        /// first.
        /// </summary>
        protected clsQueryManager m_oQueryManager;
        /// <summary>
        /// Empty means no current query, and the apply button then stays disabled whatever is
        /// checked.
        /// </summary>
        protected string m_sCurrentQueryID = "";
        /// <summary>
        /// Kept from ItemCheck events rather than read from CheckedItems, because during ItemCheck
        /// the new state is not yet applied to the list.
        /// </summary>
        protected int m_iCheckedItems = 0;

        /// <summary>
        /// Lets AdjustHeight run from Paint without being entered again by the Paint that its own
        /// Refresh raises.
        /// </summary>
        protected bool m_bProcessPaintEvent = true;

        private IContainer components;
        private TextBox txtCurrentQuery;
        private Button btnApplyFilters;
        private Label lblAvailableFilters;
        private CheckedListBox chklbFilters;
        private Label lblCurrentQueryTitle;
        private Panel pnlApplyFilters;
        private ContextMenuStrip cmsUserFilters;
        private ToolStripMenuItem tsmiEditThisUserFilter;


        public event delApplyFiltersClickedEventHandler ApplyFiltersClicked;
        public event delFilterEditingRequestedEventHandler FilterEditingRequested;


        public ucApplyFilters()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The apply button starts disabled until a refresh brings a query and at least one checked
        /// filter.
        /// </summary>
        public void InitializeUserControl(clsQueryManager oQueryManager)
        {
            m_oQueryManager = oQueryManager;
            chklbFilters.DisplayMember = "Name";
            chklbFilters.ValueMember = "ID";

            btnApplyFilters.Enabled = false;
        }


        /// <summary>
        /// Načte aktuální dotaz a také filtry uživatele
        /// </summary>
        
        public void RefreshFilters(string sCurrentQueryID)
        {
            // Stored before the items are rebuilt so the ItemCheck handler, which may fire during
            // SetItemChecked below, tests the new query ID.
            m_sCurrentQueryID = sCurrentQueryID;

            // Aktuální dotaz:
            if (string.IsNullOrEmpty(sCurrentQueryID))
            {
                txtCurrentQuery.Text = "";
            }
            else
            {
                clsBusinessQuery oQuery = this.m_oQueryManager.GetQuery(sCurrentQueryID);
                this.txtCurrentQuery.Text = oQuery.Description;                
            }

            clsBusinessUserFilter[] aUserFilters = this.m_oQueryManager.GetUserFilters();

            chklbFilters.Items.Clear();
            // Reset together with the cleared list, which carries no checks; checks set below add
            // back through ItemCheck.
            m_iCheckedItems = 0;
            foreach (clsBusinessUserFilter oFilter in aUserFilters)
            {
                chklbFilters.Items.Add(oFilter);

                if (!string.IsNullOrEmpty(sCurrentQueryID))
                {
                    // The item just added is last, so its index is Count - 1. Without a query
                    // every filter stays unchecked.
                    chklbFilters.SetItemChecked(chklbFilters.Items.Count - 1, m_oQueryManager.IsFilterSelectedForQuery(oFilter.ID, sCurrentQueryID));
                }
            }

            // For example, query "Q1" with two filters checked gives a count of 2 and enables the
            // button, while an empty query disables it even with checks.
            btnApplyFilters.Enabled = (!string.IsNullOrEmpty(this.m_sCurrentQueryID) && m_iCheckedItems > 0);
        }

        private void chklbFilters_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Any state other than Checked counts as a removal.
            if (e.NewValue == CheckState.Checked) m_iCheckedItems += 1;
            else m_iCheckedItems -= 1;

            btnApplyFilters.Enabled = (!string.IsNullOrEmpty(this.m_sCurrentQueryID) && m_iCheckedItems > 0);
        }

        private void pnlApplyFilters_Resize(object sender, EventArgs e)
        {
        }

        private void pnlApplyFilters_SizeChanged(object sender, EventArgs e)
        {
            AdjustHeight();
        }


        /// <summary>
        /// Copies the checked filters in list order into a typed array, which is empty when nothing
        /// is checked; CheckedFilters returns the same result.
        /// </summary>
        public clsBusinessUserFilter[] GetSelectedFilters()
        {
            ArrayList aSelectedFilters = new ArrayList();
            foreach (clsBusinessUserFilter oFilter in this.chklbFilters.CheckedItems)
            {
                aSelectedFilters.Add(oFilter);
            }

            return (clsBusinessUserFilter[])aSelectedFilters.ToArray(typeof(clsBusinessUserFilter));
        }


        public clsBusinessUserFilter[] CheckedFilters
        {
            get
            {
                ArrayList aCheckedFilters = new ArrayList();
                foreach (clsBusinessUserFilter oFilter in this.chklbFilters.CheckedItems)
                {
                    aCheckedFilters.Add(oFilter);
                }
                return (clsBusinessUserFilter[])aCheckedFilters.ToArray(typeof(clsBusinessUserFilter));
            }
        }

        public void SetFilterSelection(clsBusinessUserFilter[] aFiltersToSelect)
        {
        }


        /// <summary>
        /// Passes only the query ID, so handlers read the chosen filters through GetSelectedFilters
        /// or CheckedFilters.
        /// </summary>
        private void btnApplyFilters_Click(object sender, EventArgs e)
        {
            if (this.ApplyFiltersClicked != null)
            {
                this.ApplyFiltersClicked(this.m_sCurrentQueryID);
            }
        }

     
        /// <summary>
        /// Nastaví velikost pro filtry
        /// </summary>
     

        private void pnlApplyFilters_Paint(object sender, PaintEventArgs e)
        {
            // AdjustHeight may call Refresh, which paints the panel at once; clearing the flag
            // first keeps that nested Paint from recursing.
            if (m_bProcessPaintEvent)
            {
                m_bProcessPaintEvent = false;
                AdjustHeight();
                m_bProcessPaintEvent = true;
            }
        }

        /// <summary>
        /// Sizes the checklist to the panel height minus 82, so a 300-high panel gives a list
        /// height of 218.
        /// </summary>
        public void AdjustHeight()
        {
            // only a changed height repaints: Mono paints a Refresh later, in a new Paint event
            if (chklbFilters.Height == pnlApplyFilters.Height - 82)
                return;
            chklbFilters.Height = pnlApplyFilters.Height - 82;
            this.Refresh();
        }

        private void chklbFilters_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void chklbFilters_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // IndexFromPoint returns a negative value below the last item, so the menu opens
                // only over an item.
                int iIndex = chklbFilters.IndexFromPoint(e.Location);
                if (iIndex >= 0)
                {
                    // Selecting the item under the cursor lets the Edit handler find this filter
                    // later through SelectedItem.
                    chklbFilters.SelectedIndex = iIndex;   
                    cmsUserFilters.Show(chklbFilters.PointToScreen(e.Location)); 
                }
            }
        }

        private void tsmiEditThisUserFilter_Click(object sender, EventArgs e)
        {
            clsBusinessUserFilter oUserFilter = chklbFilters.SelectedItem as clsBusinessUserFilter;
            
            if (this.FilterEditingRequested != null)
            {
                this.FilterEditingRequested(oUserFilter.ID);
            }
        }

        /// <summary>
        /// components owns the context menu, so disposing it releases the menu as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CheckOnClick makes one click toggle a check and raise ItemCheck; IntegralHeight off lets
        /// AdjustHeight set any list height.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.txtCurrentQuery = new TextBox();
            this.btnApplyFilters = new Button();
            this.lblAvailableFilters = new Label();
            this.chklbFilters = new CheckedListBox();
            this.lblCurrentQueryTitle = new Label();
            this.pnlApplyFilters = new Panel();
            this.cmsUserFilters = new ContextMenuStrip(this.components);
            this.tsmiEditThisUserFilter = new ToolStripMenuItem();
            this.pnlApplyFilters.SuspendLayout();
            this.cmsUserFilters.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtCurrentQuery
            // 
            this.txtCurrentQuery.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtCurrentQuery.Location = new Point(4, 21);
            this.txtCurrentQuery.Name = "txtCurrentQuery";
            this.txtCurrentQuery.ReadOnly = true;
            this.txtCurrentQuery.Size = new Size(293, 20);
            this.txtCurrentQuery.TabIndex = 18;
            // 
            // btnApplyFilters
            // 
            this.btnApplyFilters.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnApplyFilters.Location = new Point(0, 275);
            this.btnApplyFilters.Name = "btnApplyFilters";
            this.btnApplyFilters.Size = new Size(300, 23);
            this.btnApplyFilters.TabIndex = 17;
            this.btnApplyFilters.Text = "&Aplikovat na aktuální dotaz";
            this.btnApplyFilters.UseVisualStyleBackColor = true;
            this.btnApplyFilters.Click += new EventHandler(this.btnApplyFilters_Click);
            // 
            // lblAvailableFilters
            // 
            this.lblAvailableFilters.AutoSize = true;
            this.lblAvailableFilters.Location = new Point(3, 44);
            this.lblAvailableFilters.Name = "lblAvailableFilters";
            this.lblAvailableFilters.Size = new Size(74, 13);
            this.lblAvailableFilters.TabIndex = 16;
            this.lblAvailableFilters.Text = "Dostupné filtry";
            // 
            // chklbFilters
            // 
            this.chklbFilters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.chklbFilters.CheckOnClick = true;
            this.chklbFilters.FormattingEnabled = true;
            this.chklbFilters.IntegralHeight = false;
            this.chklbFilters.Location = new Point(0, 60);
            this.chklbFilters.Name = "chklbFilters";
            this.chklbFilters.Size = new Size(300, 214);
            this.chklbFilters.TabIndex = 15;
            this.chklbFilters.MouseClick += new MouseEventHandler(this.chklbFilters_MouseClick);
            this.chklbFilters.ItemCheck += new ItemCheckEventHandler(this.chklbFilters_ItemCheck);
            this.chklbFilters.MouseDown += new MouseEventHandler(this.chklbFilters_MouseDown);
            // 
            // lblCurrentQueryTitle
            // 
            this.lblCurrentQueryTitle.AutoSize = true;
            this.lblCurrentQueryTitle.Location = new Point(3, 5);
            this.lblCurrentQueryTitle.Name = "lblCurrentQueryTitle";
            this.lblCurrentQueryTitle.Size = new Size(76, 13);
            this.lblCurrentQueryTitle.TabIndex = 13;
            this.lblCurrentQueryTitle.Text = "Aktuální dotaz";
            // 
            // pnlApplyFilters
            // 
            this.pnlApplyFilters.Controls.Add(this.lblCurrentQueryTitle);
            this.pnlApplyFilters.Controls.Add(this.txtCurrentQuery);
            this.pnlApplyFilters.Controls.Add(this.chklbFilters);
            this.pnlApplyFilters.Controls.Add(this.btnApplyFilters);
            this.pnlApplyFilters.Controls.Add(this.lblAvailableFilters);
            this.pnlApplyFilters.Dock = DockStyle.Fill;
            this.pnlApplyFilters.Location = new Point(0, 0);
            this.pnlApplyFilters.Name = "pnlApplyFilters";
            this.pnlApplyFilters.Size = new Size(300, 300);
            this.pnlApplyFilters.TabIndex = 19;
            this.pnlApplyFilters.Paint += new PaintEventHandler(this.pnlApplyFilters_Paint);
            this.pnlApplyFilters.Resize += new EventHandler(this.pnlApplyFilters_Resize);
            this.pnlApplyFilters.SizeChanged += new EventHandler(this.pnlApplyFilters_SizeChanged);
            // 
            // cmsUserFilters
            // 
            this.cmsUserFilters.Items.AddRange(new ToolStripItem[] {
                this.tsmiEditThisUserFilter});
            this.cmsUserFilters.Name = "cmsUserFilters";
            this.cmsUserFilters.Size = new Size(153, 48);
            // 
            // tsmiEditThisUserFilter
            // 
            this.tsmiEditThisUserFilter.Name = "tsmiEditThisUserFilter";
            this.tsmiEditThisUserFilter.Size = new Size(152, 22);
            this.tsmiEditThisUserFilter.Text = "&Editovat filtr";
            this.tsmiEditThisUserFilter.Click += new EventHandler(this.tsmiEditThisUserFilter_Click);
            // 
            // ucApplyFilters
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlApplyFilters);
            this.Name = "ucApplyFilters";
            this.Size = new Size(300, 300);
            this.pnlApplyFilters.ResumeLayout(false);
            this.pnlApplyFilters.PerformLayout();
            this.cmsUserFilters.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
