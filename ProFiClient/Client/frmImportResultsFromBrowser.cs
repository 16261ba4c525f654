/*
 * Turns the page currently shown in the main window's browser into a new query. The caller sets
 * UserID, MainFormWebBrowser and SourceNodes and then calls GetReady, which copies the page's
 * bytes and lists the sites under each category of the sources tree. Import runs the chosen site's
 * script over those bytes through a search engine, marks the resulting query ready and raises
 * ImportFinished, after which QueryID holds the new query's ID. The search engine's errors are
 * passed on through OnError.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using calvoDor.ProFi.Business;
using calvoDor.ProFi.SearchEngine;

namespace calvoDor.ProFi.Client
{
    public delegate void delImportFinishedEventHandler(frmImportResultsFromBrowser sender);
    public delegate void delImportResultsFromBrowserOnErrorEventHandler(object oError, string sLocation);

    /// <summary>
    /// Imports the results of the page shown in the main window's browser: the page goes through the GetList
    /// script of the site the user picks into a new query.
    /// </summary>
    public class frmImportResultsFromBrowser : Form
    {
        private readonly Label lblPage = new Label();
        private readonly ComboBox cboSite = new ComboBox();
        private readonly Button btnImport = new Button();
        /// <summary>
        /// The page bytes copied in GetReady; while the browser has no document this stays null,
        /// and the import is refused.
        /// </summary>
        private byte[] m_aPage;
        /// <summary>
        /// Empty until an import has run.
        /// </summary>
        private string m_sQueryID = "";

        public event delImportFinishedEventHandler ImportFinished;
        public event delImportResultsFromBrowserOnErrorEventHandler OnError;

        public frmImportResultsFromBrowser()
        {
            Text = "Import výsledků hledání z prohlížeče";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 130);
            lblPage.SetBounds(12, 12, 396, 20);
            Label lblSite = new Label();
            lblSite.Text = "Zdroj, jehož skriptem se stránka načte:";
            lblSite.SetBounds(12, 40, 396, 18);
            cboSite.DropDownStyle = ComboBoxStyle.DropDownList;
            // The items are tree nodes, and the list shows each one's FullPath: category and site
            // joined by the tree's path separator.
            cboSite.DisplayMember = "FullPath";
            cboSite.SetBounds(12, 60, 396, 21);
            btnImport.Text = "&Importovat";
            btnImport.SetBounds(252, 95, 75, 25);
            btnImport.Click += new EventHandler(btnImport_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "Storno";
            btnCancel.SetBounds(333, 95, 75, 25);
            btnCancel.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { lblPage, lblSite, cboSite, btnImport, btnCancel });
        }

        public Form OwnerForm { get; set; }

        public string UserID { get; set; }

        public WebBrowser MainFormWebBrowser { get; set; }

        /// <summary>The sources tree of the main window: categories with their sites.</summary>
        public TreeNodeCollection SourceNodes { get; set; }

        /// <summary>The query that received the imported results.</summary>
        public string QueryID { get { return m_sQueryID; } }

        /// <summary>Takes the page shown in the browser and offers the sites to read it with.</summary>
        public void GetReady()
        {
            // The label also supplies the query name: btnImport_Click cuts off this prefix to name
            // the search after the page address.
            lblPage.Text = "Stránka: " + (MainFormWebBrowser.Url == null ? "(prohlížeč nezobrazuje žádnou stránku)" : MainFormWebBrowser.Url.ToString());
            if (MainFormWebBrowser.DocumentStream != null)
            {
                MemoryStream oPage = new MemoryStream();
                // The document stream is copied into memory, so the import works on this snapshot
                // even if the browser moves to another page afterwards.
                MainFormWebBrowser.DocumentStream.CopyTo(oPage);
                m_aPage = oPage.ToArray();
            }
            cboSite.Items.Clear();
            // Only the second level is offered: the sites under each category, not the top-level
            // nodes or any deeper ones.
            foreach (TreeNode oCategory in SourceNodes)
                foreach (TreeNode oSite in oCategory.Nodes)
                    cboSite.Items.Add(oSite);
            if (cboSite.Items.Count > 0)
                cboSite.SelectedIndex = 0;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            TreeNode oSite = cboSite.SelectedItem as TreeNode;
            if (m_aPage == null || oSite == null)
            {
                MessageBox.Show("Prohlížeč nezobrazuje žádnou stránku nebo není vybrán zdroj.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            clsSearchEngine oSE = new clsSearchEngine();
            oSE.OnError += new SearchEngineOnErrorEventHandler(oSE_OnError);
            oSE.UID = UserID;
            oSE.SearchName = "Import: " + lblPage.Text.Substring("Stránka: ".Length);
            // The site's parent node is its category, and its Name, Text and Tag describe that
            // category to the engine.
            oSE.SetCategory(oSite.Parent.Name, oSite.Parent.Text, oSite.Parent.Tag.ToString());
            oSE.AddSite(oSite.Name, oSite.Text);
            // The engine reads a new stream over the saved bytes, so the same page can be imported
            // again.
            oSE.ExecuteFile(new MemoryStream(m_aPage));
            m_sQueryID = oSE.Query.ID;

            // the query is complete, as a search's when its progress window closes
            clsBusinessQuery oQuery = new clsQueryManager(UserID).GetQuery(m_sQueryID);
            oQuery.Ready = true;
            oQuery.Save();

            // Raised only after the query has been saved as ready, so handlers can open it through
            // QueryID.
            if (ImportFinished != null)
                ImportFinished(this);
        }

        private void oSE_OnError(object oError, string sLocation)
        {
            // Errors reach the caller only when something has subscribed; otherwise they are
            // dropped.
            if (OnError != null)
                OnError(oError, sLocation);
        }
    }
}
