/*
 * Tests that drive the client's main window through the ClientWindow helper: menu and button
 * handlers are private, so they are found by name and invoked by reflection, and private fields
 * are read the same way before asserting on controls, the query manager and files on disk. Dialogs
 * opened by a handler are met by callbacks registered beforehand (WhenShown) or by a prepared
 * answer (Answer), so each of those calls must come before the click that opens the dialog.
 * Membership in the "SearchSite" collection makes xUnit share one SearchSiteFixture across these
 * tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using calvoDor.ProFi;
using calvoDor.ProFi.Business;
using calvoDor.ProFi.Client;
using TD.SandDock;
using Xunit;

namespace ProFi.Tests
{
    /// <summary>The main window's menus and forms: jobs 2, 21, 25, 27 to 32.</summary>
    [Collection("SearchSite")]
    public class WindowJobTests
    {
        /// <summary>
        /// Only non-public instance members match, so a handler or field that is public or static
        /// is not found, GetMethod or GetField returns null and the following call throws.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public WindowJobTests(SearchSiteFixture oSite)
        {
        }

        /// <summary>
        /// Calls the handler as its event would, with a null sender and EventArgs.Empty, so it must
        /// take exactly those two arguments and must not use the sender; an exception inside it
        /// surfaces wrapped in a TargetInvocationException.
        /// </summary>
        private static void Click(object oOwner, string sHandler)
        {
            oOwner.GetType().GetMethod(sHandler, Private).Invoke(oOwner, new object[] { null, EventArgs.Empty });
            ClientWindow.Pump();
        }

        private static void SignInWhenAsked(ClientWindow oClient, string sLogin)
        {
            // Only registers the reaction; the login form appears later, when the following menu
            // click opens it, and the password matches the one Register is given.
            oClient.WhenShown<frmLogin>(f =>
            {
                ClientWindow.Field<TextBox>(f, "tbUID").Text = sLogin;
                ClientWindow.Field<TextBox>(f, "tbPassword").Text = "heslo";
                Click(f, "butLogin_Click");
            });
        }

        [Fact]
        public void SignOutAndSignInShowEachUsersHistory()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                // Eight hex digits of a new GUID give a login that differs on each run.
                string sOther = "jiny" + Guid.NewGuid().ToString("N").Substring(0, 8);
                ClientWindow.Register(sOther, "heslo");

                // Signing out shows the login form, so the registered callback signs the second
                // user straight in and the status bar then names that user.
                SignInWhenAsked(oClient, sOther);
                oClient.Click("mnuSignOut_Click");
                Assert.Equal("Jan " + sOther, oClient.Get<ToolStripStatusLabel>("tsStatus2").Text);
                Assert.Null(oClient.CurrentTab);
                // The first user's query must not appear in the second user's history.
                Assert.Null(oClient.QueryNode(sQueryID));
                Assert.Equal("", new clsLocalConfiguration().DefaultUserPassword);

                SignInWhenAsked(oClient, oClient.Login);
                oClient.Click("mnuSignIn_Click");
                Assert.Equal("Jan " + oClient.Login, oClient.Get<ToolStripStatusLabel>("tsStatus2").Text);
                Assert.NotNull(oClient.QueryNode(sQueryID));
            }
        }

        [Fact]
        public void UserFiltersAreCreatedRenamedFilledAndDeleted()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Click("tsmiFilteringResults_Click");
                frmUserFilters fFilters = Application.OpenForms.OfType<frmUserFilters>().Single();
                Click(fFilters, "btnCreateNewUserFilter_Click");
                ClientWindow.Field<TextBox>(fFilters, "txtNewUserFilterName").Text = "bez Javy";
                Click(fFilters, "btnConfirmCreation_Click");
                // The list box sits inside the first child control of the apply-filters user
                // control and is looked up by its control name.
                CheckedListBox chklbFilters = (CheckedListBox)oClient.Get<UserControl>("ucApplyFilters1").Controls[0].Controls["chklbFilters"];
                Assert.Equal(new[] { "bez Javy" }, chklbFilters.Items.Cast<clsBusinessUserFilter>().Select(f => f.Name));

                // a word typed before a rename, the empty row Mono's grid commits when a user passes through, and a word still in the editor
                DataGridView dgvWords = ClientWindow.Field<DataGridView>(fFilters, "dgvUserFilterWords");
                // Places the cell on the grid's new row, starts editing with the text selected,
                // types the word and commits it with EndEdit.
                Action<DataGridView, string> TypeWord = (dgv, sWord) =>
                {
                    dgv.CurrentCell = dgv.Rows[dgv.NewRowIndex].Cells[0];
                    dgv.BeginEdit(true);
                    dgv.EditingControl.Text = sWord;
                    dgv.EndEdit();
                };
                TypeWord(dgvWords, "Java");
                Click(fFilters, "btnRenameFilter_Click");
                ClientWindow.Field<TextBox>(fFilters, "txtNewUserFilterName").Text = "žádná Java";
                Click(fFilters, "btnConfirmCreation_Click");
                // The empty row goes straight into the table behind the grid, as if the grid had
                // committed it.
                ClientWindow.Field<System.Data.DataTable>(fFilters, "m_oDataTableOfWords").Rows.Add("");
                // Editing starts but is not ended, so "Praha" exists only in the editing control
                // when the form closes.
                dgvWords.CurrentCell = dgvWords.Rows[dgvWords.NewRowIndex].Cells[0];
                dgvWords.BeginEdit(true);
                dgvWords.EditingControl.Text = "Praha";
                // Index 2 of the first combo is expected to end as ItemsToKeep "n" and index 1 of
                // the second as DeleteResults true in the assertion below.
                ClientWindow.Field<ComboBox>(fFilters, "cboItemsToBeLeft").SelectedIndex = 2;
                ClientWindow.Field<ComboBox>(fFilters, "cboHideOrDelete").SelectedIndex = 1;
                // closing keeps the changes
                Click(fFilters, "btnCancel_Click");

                clsQueryManager oQM = oClient.Get<clsQueryManager>("m_oQueryManager");
                clsBusinessUserFilter oFilter = oQM.GetUserFilters().Single();
                Assert.Equal(("žádná Java", "n", true), (oFilter.Name, oFilter.ItemsToKeep, oFilter.DeleteResults));
                // Only two words come back: the empty row is not stored, while the word left in
                // the editor is.
                Assert.Equal(new[] { "Java", "Praha" }, oQM.GetDataTableWithUserFilterWords(oFilter.ID).Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
                Assert.Equal("žádná Java", chklbFilters.Items.Cast<clsBusinessUserFilter>().Single().Name);

                // opened again from the filter list, for the filter to delete
                oClient.Call("ucApplyFilters1_FilterEditingRequested", oFilter.ID);
                // Single also proves the earlier form was closed rather than a second copy opened.
                fFilters = Application.OpenForms.OfType<frmUserFilters>().Single();
                // a word entered in another filter stays when the user goes to the list of filters and picks one with the keys
                Click(fFilters, "btnCreateNewUserFilter_Click");
                ClientWindow.Field<TextBox>(fFilters, "txtNewUserFilterName").Text = "jen Brno";
                Click(fFilters, "btnConfirmCreation_Click");
                TypeWord(ClientWindow.Field<DataGridView>(fFilters, "dgvUserFilterWords"), "Brno");
                ComboBox cboUserFilterName = ClientWindow.Field<ComboBox>(fFilters, "cboUserFilterName");
                // OnEnter is protected on Control, so it is invoked through reflection to mimic
                // focus reaching the filter list before a filter is picked from it.
                typeof(Control).GetMethod("OnEnter", Private).Invoke(cboUserFilterName, new object[] { EventArgs.Empty });
                cboUserFilterName.SelectedItem = cboUserFilterName.Items.Cast<clsBusinessUserFilter>().Single(f => f.ID == oFilter.ID);
                string sOtherID = oQM.GetUserFilters().Single(f => f.Name == "jen Brno").ID;
                // Picking another filter must first save the word typed into "jen Brno".
                Assert.Equal(new[] { "Brno" }, oQM.GetDataTableWithUserFilterWords(sOtherID).Rows.Cast<System.Data.DataRow>().Select(r => r[0]));

                // The Yes answer is prepared before the click so the delete confirmation is
                // accepted.
                oClient.Answer(DialogResult.Yes, () => Click(fFilters, "btnDeleteFilter_Click"));
                Assert.Equal(new[] { sOtherID }, oQM.GetUserFilters().Select(f => f.ID));
                Assert.Equal(new[] { "jen Brno" }, chklbFilters.Items.Cast<clsBusinessUserFilter>().Select(f => f.Name));
            }
        }

        [Fact]
        public void ResultsImportedFromTheBrowsersPageFormANewQuery()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Click("tsmiImportResultsFromBrowser_Click");
                frmImportResultsFromBrowser fImport = Application.OpenForms.OfType<frmImportResultsFromBrowser>().Single();
                // the browser shows no page on this machine: the form gets the page it would have read from it
                WebClient oWeb = new WebClient();
                oWeb.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                typeof(frmImportResultsFromBrowser).GetField("m_aPage", Private).SetValue(fImport,
                    oWeb.UploadData("http://127.0.0.1:18080/beta/search", Encoding.ASCII.GetBytes("kw=program%C3%A1tor")));
                ComboBox cboSite = ClientWindow.Field<ComboBox>(fImport, "cboSite");
                // The site is picked by the text of its tree node among the combo's items.
                cboSite.SelectedItem = cboSite.Items.Cast<TreeNode>().Single(n => n.Text == "Beta");

                Click(fImport, "btnImport_Click");

                Assert.True(fImport.IsDisposed || !fImport.Visible);
                Assert.Equal(new[] { "Junior programátor", "Programátor mobilních aplikací", "Senior programátor .NET" }, oClient.Names);
                // The history node's text begins with the result count, here (3) for the three
                // imported names.
                Assert.StartsWith("(3) ", oClient.QueryNode(fImport.QueryID).Text);
            }
        }

        [Fact]
        public void SynonymsButtonShowsTheSynonymsSiteForItsWord()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Category.Checked = true;
                // Pumping after checking the category lets the simple search panel be built before
                // its keyword box is read.
                ClientWindow.Pump();
                TextBox txtKeyword = (TextBox)oClient.SimplePanel.Controls[ClientWindow.Keyword];
                txtKeyword.Text = "programátor";
                // The synonyms button is reached through the keyword box's Tag.
                Button btnSynonyms = (Button)txtKeyword.Tag;
                Assert.True(btnSynonyms.Enabled);
                ToolStripMenuItem tsmiBrowser = (ToolStripMenuItem)oClient.Get<ToolStripMenuItem>("tsmiDisplay").DropDownItems["tsmiDisplay_dwWebBrowser"];
                // The real menu item is passed as sender, unlike Click, so the handler can tell
                // which dockable window to show.
                oClient.Call("tsmiDisplayDock_Click", tsmiBrowser, EventArgs.Empty);

                oClient.Call("btnSynonyms_Click", btnSynonyms, EventArgs.Empty);

                Assert.True(oClient.Get<DockableWindow>("dwWebBrowser").IsOpen);
                ToolStripLabel oAddress = ClientWindow.Field<ToolStripLabel>(oClient.Get<ucWebBrowser>("ucWebBrowser1"), "m_oAddress");
                // The keyword appears percent-encoded in lowercase hex at the end of the address.
                Assert.Equal("https://cs.wiktionary.org/wiki/program%c3%a1tor", oAddress.Text);
                // A non-null Owner shows the address label is placed on a tool strip.
                Assert.NotNull(oAddress.Owner);
            }
        }

        [Fact]
        public void AboutBoxShowsTheEdition()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sEdition = null;
                // The callback reads the label before closing the form; if the form never shows,
                // sEdition stays null and the assertion fails.
                oClient.WhenShown<frmAbout>(f =>
                {
                    sEdition = f.Controls.OfType<Label>().Single(l => l.Text.StartsWith("Edice")).Text;
                    f.Close();
                });
                oClient.Click("mnuMAbout_Click");
                Assert.Equal("Edice: Free", sEdition);
                // the version the project sets, without the commit the SDK would append
                Assert.Equal("1.0.0", typeof(frmAbout).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion);
            }
        }

        [Fact]
        public void HelpFileStandsBesideTheProgram()
        {
            // The path is fixed to the Debug build for net48, so the test expects that build to
            // have been made.
            Assert.True(File.Exists(Path.Combine(TestAppData.RepoRoot, "ProFiClient/bin/Debug/net48/PWO.chm")));
        }

        [Fact]
        public void DockLayoutAndToolStripsComeBackOnlyFromALicensedEdition()
        {
            // A folder of its own, because what this test saves must not reach the other tests.
            string sLayout, sAppData = TestAppData.Install();
            using (ClientWindow oFree = new ClientWindow(sAppData))
            {
                oFree.Call("tsmiDisplayDock_Click", oFree.Get<ToolStripMenuItem>("tsmiDisplay").DropDownItems["tsmiDisplay_dwDetail"], EventArgs.Empty);
                oFree.Get<ToolStrip>("tsQuickSearchBar").Location = new Point(300, 0);
                // Closing with Yes in the free edition must leave no layout file behind.
                oFree.Answer(DialogResult.Yes, () => oFree.Form.Close());
                Assert.False(File.Exists(Path.Combine(sAppData, "DockableComponentsLayout.xml")));
            }
            using (ClientWindow oLicensed = new ClientWindow(sAppData))
            {
                // The second start still shows the detail window open and the strip at X 300
                // before the license is applied.
                Assert.True(oLicensed.Get<DockableWindow>("dwDetail").IsOpen);
                Assert.Equal(300, oLicensed.Get<ToolStrip>("tsQuickSearchBar").Location.X);
                oLicensed.License();
                // With the license applied, the same menu item toggles the detail window closed,
                // and the layout reported by the arrangement command must record it with
                // Open="False".
                oLicensed.Call("tsmiDisplayDock_Click", oLicensed.Get<ToolStripMenuItem>("tsmiDisplay").DropDownItems["tsmiDisplay_dwDetail"], EventArgs.Empty);
                oLicensed.Click("tsmiArrangement_Click");
                sLayout = oLicensed.Messages.Single();
                Assert.Contains("444ce9e8-1826-4027-b35e-7e9369f544cf\" Open=\"False\"", sLayout);
                oLicensed.Answer(DialogResult.Yes, () => oLicensed.Form.Close());
            }
            using (ClientWindow oNextStart = new ClientWindow(sAppData))
            {
                // The third start must restore the closed window, the unchecked menu item and the
                // exact layout text saved by the licensed run.
                Assert.False(oNextStart.Get<DockableWindow>("dwDetail").IsOpen);
                Assert.False(((ToolStripMenuItem)oNextStart.Get<ToolStripMenuItem>("tsmiDisplay").DropDownItems["tsmiDisplay_dwDetail"]).Checked);
                Assert.Equal(sLayout, oNextStart.Get<SandDockManager>("sandDockManager1").GetLayout());
            }
        }

        [Fact]
        public void DebugMenuListsRunningSearchesThatExitStops()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // the search waits for the window: it runs while the list is asked for
                oClient.StartSearch("programátor");
                // The handler belongs to frmClient, so it is invoked on the form itself while the
                // search started above is still running.
                typeof(frmClient).GetMethod("tsmiListOfForms_Click", Private).Invoke(oClient.Form, new object[] { null, EventArgs.Empty });
                Assert.Contains("Vyhledávání", oClient.Messages.Single());

                oClient.Answer(DialogResult.Yes, () => oClient.Form.Close());
                // Closing only asks the search to stop, so the test waits until no progress form
                // is left open.
                ClientWindow.WaitFor(() => !Application.OpenForms.OfType<frmSearchProgress>().Any(), "the search to stop");
                Assert.True(oClient.Get<bool>("m_bExitApplication"));
            }
        }

        [Fact]
        public void DebugMenuClearsTheHistoryExportsTheDatabaseAndAddsATab()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                oClient.CurrentTab.Close();
                oClient.SelectQuery(sQueryID);
                oClient.Click("tsmiAddTab_Click");
                // The new tab takes the selected query's ID as its Tag and starts with an empty
                // grid.
                Assert.Equal(sQueryID, oClient.CurrentTab.Tag);
                Assert.Equal(0, oClient.Grid.Rows.Count);

                string sExport = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N") + ".mdb");
                oClient.FileToSave = sExport;
                oClient.Click("tsmiExportDatabase_Click");
                // the copy holds the history: another installation reads it
                string sOther = TestAppData.Install();
                File.Copy(sExport, Path.Combine(sOther, "StorageProFi.mdb"), true);
                Assert.Equal(sQueryID, new clsQueryManager(oClient.UID).GetQueries().Single().ID);
                // Points the environment back at the shared folder so the rest of this test and
                // later tests use it again.
                TestAppData.Ensure();

                // The clear command asks for confirmation, answered Yes beforehand; afterwards no
                // query, history node or tab remains.
                oClient.Answer(DialogResult.Yes, () => oClient.Click("tsmiDBClear_Click"));
                Assert.Empty(oClient.Get<clsQueryManager>("m_oQueryManager").GetQueries());
                Assert.Empty(oClient.History.Nodes[0].Nodes);
                Assert.Null(oClient.CurrentTab);
            }
        }
    }
}
