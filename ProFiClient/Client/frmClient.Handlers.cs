/*
 * Event handlers of the main window: signing in and out, applying user filters to a query, the
 * query history, background thumbnails of results, the synonyms button and the database menu
 * items. Most of them work through the shared m_oQueryManager and the tabbed result documents,
 * where a tab's Tag holds its query ID and its grid is the control named oDGV. Thumbnails run as a
 * chain: RunThumbnail asks the manager for as many as it will start, and each thumbnail the
 * manager reports through OnRefresh calls RunThumbnail again. The manager's events are moved onto
 * the UI thread before they touch controls. Several menu handlers do nothing once
 * m_bClosingApplication is set.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Web;
using System.Windows.Forms;
using Microsoft.Win32;
using TD.SandDock;
using calvoDor.ProFi.Business;

namespace calvoDor.ProFi.Client
{
    /// <summary>
    /// The main window's handlers that its designer and its other parts wire.
    /// </summary>
    public partial class frmClient
    {
        /// <summary>Results whose thumbnail was asked for since thumbnails were last started.</summary>
        private readonly ArrayList m_arlThumbnailsRequested = new ArrayList();

        #region Sign-in and edition

        /// <summary>
        /// Signs a user in; without a signed-in user the program ends.
        /// </summary>
        private bool PWOLogin()
        {
            frmLogin fLogin = new frmLogin();
            // Cancelling returns false, but if no user was signed in before (m_sUID empty) the
            // process ends at once instead, so the window never stays open without a user.
            if (fLogin.ShowDialog() != DialogResult.OK)
            {
                if (m_sUID == "")
                    Environment.Exit(0);
                return false;
            }
            // The dialog supplies the user's ID, kept for the rest of the session, and the name
            // shown in the status bar.
            m_sUID = fLogin.UID;
            tsStatus2.Text = fLogin.UserName;
            return true;
        }

        private void mnuSignIn_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;
            SignIn();
        }

        private void mnuSignOut_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;
            // the remembered password signs in no more
            new clsLocalConfiguration().DefaultUserPassword = "";
            // With the ID cleared, cancelling the login dialog in SignIn ends the program instead
            // of leaving the previous user signed in.
            m_sUID = "";
            SignIn();
        }

        /// <summary>
        /// Signs a user in and shows his search history and filters.
        /// </summary>
        private void SignIn()
        {
            if (!PWOLogin())
                return;
            // Tabs close first, stopping their thumbnail runs through the current m_oQueryManager,
            // before InitQueryManager runs for the new user.
            CloseResultTabs();
            // An open filters window is closed so it does not keep showing the previous user's
            // filters.
            if (fUserFilters != null && !fUserFilters.IsDisposed)
                fUserFilters.Close();
            InitQueryManager();
            FillQueryTree("");
            ucApplyFilters1.InitializeUserControl(m_oQueryManager);
            ucApplyFilters1.RefreshFilters("");
        }

        /// <summary>
        /// The edition that a licence recorded for this installation; "Free" where none is recorded.
        /// </summary>
        private void SetVersionAppliaction()
        {
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey("Software\\Professional Web Orchestra"))
            {
                // A missing key, and a Version value that is not a string, both give "Free"; a
                // DWORD value, for example, fails the as-string cast and yields null.
                m_VersionStatus = (oKey == null ? null : oKey.GetValue("Version") as string) ?? "Free";
            }
        }

        #endregion

        #region User filters

        /// <summary>
        /// Links the filters checked in the filter list to the query and applies each on its results.
        /// </summary>
        private void ApplySelectedFilters(string sQueryID)
        {
            // Each checked filter is first linked to the query and then applied to its stored
            // results, one filter at a time.
            foreach (clsBusinessUserFilter oFilter in ucApplyFilters1.GetSelectedFilters())
            {
                m_oQueryManager.ConnectFilterWithQuery(oFilter.ID, sQueryID);
                m_oQueryManager.ApplySingleFilterOnResults(sQueryID, oFilter);
            }
        }

        private void ucApplyFilters1_ApplyFiltersClicked(string sQueryID)
        {
            ApplySelectedFilters(sQueryID);
            OpenResultTab(sQueryID, true, tsmiWebThumbnail.Checked);
            FillQueryTree(sQueryID);
        }

        #endregion

        #region Query history

        private void tvqDoAction_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;
            // Reuses the refresh handler, passing the action button as the sender.
            tvqRefresh_Click(tvqDoAction, e);
        }

        private void tsComboBoxResults_SelectedIndexChanged(object sender, EventArgs e)
        {
            TreeNode oQueryNode = tsComboBoxResults.SelectedItem as TreeNode;
            if (oQueryNode != null)
                OpenQueryFromQueryTree(oQueryNode, true);
        }

        private void tsComboBoxResults_Click(object sender, EventArgs e)
        {
            // A click opens the selected query again even when the selection has not changed,
            // which SelectedIndexChanged alone would not do.
            tsComboBoxResults_SelectedIndexChanged(sender, e);
        }

        private void CloseResultTabs()
        {
            // The loop runs until the dock manager has no document container. Each pass stops the
            // first tab's thumbnails by its query ID (the Tag) and closes that tab, and DoEvents
            // handles pending messages so the close takes effect before the next check.
            while (sandDockManager1.DocumentContainer != null)
            {
                TabbedDocument oTD = (TabbedDocument)sandDockManager1.DocumentContainer.Controls[0];
                m_oQueryManager.StopRunThumbanil(oTD.Tag.ToString());
                oTD.Close();
                Application.DoEvents();
            }
        }

        #endregion

        #region Thumbnails

        private void tsmiWebThumbnail_Click(object sender, EventArgs e)
        {
            // After the setting is toggled, the current tab's query is loaded again, so its grid
            // is rebuilt with or without thumbnails right away.
            tsmiWebThumbnail.Checked = !tsmiWebThumbnail.Checked;
            TabbedDocument oTD = GetCurrentTab();
            if (oTD != null)
                LoadQueryIntoTab(oTD, m_oQueryManager.GetQuery(oTD.Tag.ToString()));
        }

        private void tsmiAutoRunThumbnail_Click(object sender, EventArgs e)
        {
            tsmiAutoRunThumbnail.Checked = !tsmiAutoRunThumbnail.Checked;
        }

        private void tvrThumbnail_Click(object sender, EventArgs e)
        {
            // Clearing the list lets rows whose earlier request brought no picture be asked for
            // again.
            m_arlThumbnailsRequested.Clear();
            RunThumbnail();
        }

        /// <summary>
        /// Asks for the thumbnails of the current tab's results that have none, as many at a time as the
        /// query manager runs; each thumbnail that arrives asks for the next.
        /// </summary>
        private void RunThumbnail()
        {
            TabbedDocument oTD = GetCurrentTab();
            if (oTD == null)
                return;
            DataGridView dgv = oTD.Controls["oDGV"] as DataGridView;
            m_bIsThumbnailRunning = true;
            foreach (DataGridViewRow oRow in dgv.Rows)
            {
                // Cell 0 holds the result ID. A row is skipped if it was already requested in this
                // run or if its RES_THUMBNAIL cell already holds an Image.
                string sResultID = oRow.Cells[0].Value.ToString();
                if (m_arlThumbnailsRequested.Contains(sResultID) ||
                    (dgv.Columns.Contains("RES_THUMBNAIL") && oRow.Cells["RES_THUMBNAIL"].Value is Image))
                    continue;
                // The running count shows whether the manager took the request: if it did not
                // grow, no more can start now. Example: with three running and no room for a
                // fourth, the count stays 3, so the method returns, and that row is left for the
                // next OnRefresh.
                int iRunning = m_oQueryManager.RunningThumbnailsCount();
                m_oQueryManager.RunSiteThumbnail(oRow.Cells["INTERNAL_URL"].Value.ToString(), sResultID, oTD.Tag.ToString());
                if (m_oQueryManager.RunningThumbnailsCount() == iRunning)
                    return;
                // A row is marked only after the manager accepted it, so a refused row is tried
                // again later.
                m_arlThumbnailsRequested.Add(sResultID);
            }
            // Reached only after every row has been looked at; when nothing is running either, the
            // chain ends and the status goes back to ready.
            if (m_oQueryManager.RunningThumbnailsCount() == 0)
            {
                m_bIsThumbnailRunning = false;
                tsStatus1.Text = "Připraven";
            }
        }

        /// <summary>
        /// Shows a result without a thumbnail with its column's blank picture (the column's NullValue), which
        /// Mono's grid puts in neither for DBNull nor through the cell's style; till the column has its picture, none.
        /// </summary>
        private void dgvResult_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only DBNull values in image-typed cells are replaced, and FormattingApplied stops
            // the grid from converting the value any further.
            if (e.Value is DBNull && e.DesiredType == typeof(Image))
            {
                e.Value = (sender as DataGridView).Columns[e.ColumnIndex].DefaultCellStyle.NullValue as Image;
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Keeps a thumbnail of the page that the browser has shown for a result.
        /// </summary>
        private void SaveThumbanil(int iRow, DataGridView dgv)
        {
            WebBrowser oBrowser = ucWebBrowser1.WebBrowser;
            // Math.Max keeps the bitmap at least 1 by 1, because a Bitmap cannot have a zero width
            // or height, which a browser of no size would give.
            Bitmap oPage = new Bitmap(Math.Max(1, oBrowser.Width), Math.Max(1, oBrowser.Height));
            oBrowser.DrawToBitmap(oPage, new Rectangle(Point.Empty, oPage.Size));
            // The grid's parent is the result tab, whose Tag is the query ID, and cell 0 of the
            // row is the result ID. GetThumbnailImage scales the page to 170 by 170 regardless of
            // its aspect ratio.
            m_oQueryManager.SaveThumbnail(dgv.Parent.Tag.ToString(), dgv.Rows[iRow].Cells[0].Value.ToString(),
                (Bitmap)oPage.GetThumbnailImage(170, 170, null, IntPtr.Zero));
            // Only the full-size capture is disposed here; the thumbnail is handed to the manager.
            oPage.Dispose();
        }

        private void m_oQueryManager_OnBeginThumbnail(string sQueryID, string sRecordID)
        {
            // When called off the UI thread, BeginInvoke posts the same call to the UI thread
            // without waiting, and there InvokeRequired is false.
            if (InvokeRequired)
            {
                BeginInvoke(new delBeginThumbnailEventHandler(m_oQueryManager_OnBeginThumbnail), sQueryID, sRecordID);
                return;
            }
            tsStatus1.Text = "Generuji náhledy ...";
        }

        /// <summary>
        /// Puts a saved thumbnail into its row and asks for the next one.
        /// </summary>
        private void m_oQueryManager_OnRefresh(string sQueryID, string sRecordID, Bitmap img)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new delRefreshEventHandler(m_oQueryManager_OnRefresh), sQueryID, sRecordID, img);
                return;
            }
            // If the tab has closed since the request, no grid is found and the picture is
            // dropped, but the chain still goes on. Every row whose ID matches gets the picture.
            TabbedDocument oTD = GetResultTabByQueryId(sQueryID);
            DataGridView dgv = oTD == null ? null : oTD.Controls["oDGV"] as DataGridView;
            if (dgv != null && dgv.Columns.Contains("RES_THUMBNAIL"))
            {
                foreach (DataGridViewRow oRow in dgv.Rows)
                {
                    if (oRow.Cells[0].Value.ToString() == sRecordID)
                        oRow.Cells["RES_THUMBNAIL"].Value = img;
                }
            }
            // Continuing the chain: each thumbnail that arrives frees a place, so RunThumbnail can
            // start the next row.
            if (m_bIsThumbnailRunning)
                RunThumbnail();
        }

        #endregion

        #region Browser

        /// <summary>
        /// Shows the synonyms site for the word of the text box beside the button.
        /// </summary>
        private void btnSynonyms_Click(object sender, EventArgs e)
        {
            // The button's Tag holds the text box whose word is looked up.
            TextBox oWord = (sender as Button).Tag as TextBox;
            ToolStripMenuItem tsmi = FindDisplayMenuItemForWindow(dwWebBrowser.Name);
            // If the browser window's menu item is unchecked, the window is shown first.
            if (!tsmi.Checked)
                ToggleDockingWindowVisibility(tsmi);
            // The word is URL-encoded before it fills the template's placeholder, so spaces and
            // accented letters survive in the address.
            ucWebBrowser1.Navigate(string.Format(m_sSynonymsSiteUrlTemplate, HttpUtility.UrlEncode(oWord.Text)));
        }

        #endregion

        #region Debug menu

        /// <summary>
        /// Deletes the user's search history with its results.
        /// </summary>
        private void tsmiDBClear_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;
            // Any answer but Yes leaves the history untouched.
            if (MessageBox.Show("Smazat celou historii vyhledávání včetně výsledků?", "Vyprázdnit databázi",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Tabs close first, stopping their thumbnail runs, before their queries are deleted.
            CloseResultTabs();
            foreach (clsBusinessQuery oQuery in m_oQueryManager.GetQueries())
                m_oQueryManager.DeleteQuery(oQuery.ID);
            FillQueryTree("");
        }

        private void tsmiExportDatabase_Click(object sender, EventArgs e)
        {
            if (m_bClosingApplication)
                return;
            SaveFileDialog oDialog = new SaveFileDialog();
            oDialog.Title = "Exportovat databázi";
            oDialog.FileName = "StorageProFi.mdb";
            oDialog.Filter = "Databáze|*.mdb|Všechny soubory|*.*";
            if (oDialog.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                // The database file in the user's application data folder is copied over the
                // chosen file. Any failure goes to ReportError instead of ending the program.
                File.Copy(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Professional Web Orchestra\\StorageProFi.mdb",
                    oDialog.FileName, true);
            }
            catch (Exception exc)
            {
                ReportError(exc, "frmClient.tsmiExportDatabase_Click");
            }
        }

        #endregion

        #region Layout events

        private void dwWebBrowser_Paint(object sender, PaintEventArgs e)
        {
        }

        private void butSearch_LocationChanged(object sender, EventArgs e)
        {
        }

        private void butSearch_EnabledChanged(object sender, EventArgs e)
        {
        }

        private void butSearchA_LocationChanged(object sender, EventArgs e)
        {
        }

        private void butSearchA_EnabledChanged(object sender, EventArgs e)
        {
        }

        private void tsResult_LocationChanged(object sender, EventArgs e)
        {
        }

        private void tsQuickSearchBar_LocationChanged(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
