/*
 * A user control holding a WebBrowser under a toolstrip with two buttons and an address label. The
 * buttons only raise events, which the owner handles. Navigate writes the address into the label
 * before loading the page. After each completed document the owner form's keywords are highlighted
 * by rewriting the body's HTML, and DocumentCompleted is raised only while
 * ProcessDocumentCompletedEvent is set.
 */
using System.Windows.Forms;
using calvoDor.ProFi.Business;

namespace calvoDor.ProFi.Client
{
    public delegate void delButtonClickedEventHandler();

    /// <summary>
    /// The main window's web browser, with its buttons for saving the shown page into the current query's
    /// results and for importing results from the page; it marks the search's keywords in the pages it shows.
    /// </summary>
    public class ucWebBrowser : UserControl
    {
        private readonly WebBrowser m_oBrowser = new WebBrowser();
        private readonly ToolStripButton m_oButtonSavePage = new ToolStripButton("Uložit stránku do výsledků");
        private readonly ToolStripButton m_oButtonImport = new ToolStripButton("Importovat výsledky ze stránky");
        private readonly ToolStripLabel m_oAddress = new ToolStripLabel();

        public event delButtonClickedEventHandler RequestedSavePageInQueryResults;
        public event delButtonClickedEventHandler RequestedImportResultsFromBrowser;
        public event delButtonClickedEventHandler DocumentCompleted;

        public ucWebBrowser()
        {
            ToolStrip oToolStrip = new ToolStrip();
            oToolStrip.Items.AddRange(new ToolStripItem[] { m_oButtonSavePage, m_oButtonImport, m_oAddress });
            m_oButtonSavePage.Click += delegate
            {
                if (RequestedSavePageInQueryResults != null)
                    RequestedSavePageInQueryResults();
            };
            m_oButtonImport.Click += delegate
            {
                if (RequestedImportResultsFromBrowser != null)
                    RequestedImportResultsFromBrowser();
            };
            // The toolstrip, added last, is docked first and takes the top, and the browser fills
            // the rest.
            m_oBrowser.Dock = DockStyle.Fill;
            m_oBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(m_oBrowser_DocumentCompleted);
            Controls.Add(m_oBrowser);
            Controls.Add(oToolStrip);
        }

        public WebBrowser WebBrowser { get { return m_oBrowser; } }

        /// <summary>The grid, and its row, whose page is being loaded.</summary>
        public DataGridView DGV { get; set; }

        public int DGVRow { get; set; }

        public string HomeUrl { get; set; }

        public frmClient OwnerForm { get; set; }

        /// <summary>Whether a loaded page raises DocumentCompleted.</summary>
        public bool ProcessDocumentCompletedEvent { get; set; }

        public ToolStripButton ButtonSavePageInQueryResults { get { return m_oButtonSavePage; } }

        public void Navigate(string sUrl)
        {
            // The label shows the requested address, not the one the browser reaches after any
            // redirect.
            m_oAddress.Text = sUrl;
            m_oBrowser.Navigate(sUrl);
        }

        public void Navigate(string sUrl, byte[] aPostData, string sHeaders)
        {
            m_oAddress.Text = sUrl;
            // A null target frame loads the page into this browser, and the post data and headers
            // are sent with the request.
            m_oBrowser.Navigate(sUrl, null, aPostData, sHeaders);
        }

        public void GoHome()
        {
            // Without a home page set, nothing happens.
            if (!string.IsNullOrEmpty(HomeUrl))
                Navigate(HomeUrl);
        }

        private void m_oBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Highlighting runs for every completed document, frames included, before
            // DocumentCompleted is raised.
            HighlightKeywords();
            if (ProcessDocumentCompletedEvent && DocumentCompleted != null)
                DocumentCompleted();
        }

        private void HighlightKeywords()
        {
            // Nothing changes when there is no owner, no keyword list, or no document body yet.
            if (OwnerForm == null || OwnerForm.KeywordsToHighlight == null || m_oBrowser.Document == null || m_oBrowser.Document.Body == null)
                return;
            clsHtmlHighlightManager oHighlighter = new clsHtmlHighlightManager();
            // The body's HTML is handled as text: each keyword is wrapped in an orange span, then
            // the body's whole content is replaced with the result.
            oHighlighter.HtmlCode = m_oBrowser.Document.Body.InnerHtml;
            foreach (string sKeyword in OwnerForm.KeywordsToHighlight)
                oHighlighter.Highlight(sKeyword, "<span style=\"background-color: orange\">", "</span>");
            m_oBrowser.Document.Body.InnerHtml = oHighlighter.HtmlCode;
        }
    }
}
