/*
 * Tests the search paths of the main window. It covers the simple form, the advanced form with a
 * combo box, check box and list box, an empty keyword, a missing category and cancelling. It also
 * covers refreshes with and without duplicate checks, a site action, the quick search bar, user
 * filters and XSLT debugging. Searches started by clicking a handler are followed by FinishSearch
 * before any check, while Search runs a whole simple search and returns the new query's ID. Across
 * these tests, programátor yields six rows and analytik one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using calvoDor.ProFi;
using calvoDor.ProFi.Business;
using calvoDor.ProFi.Client;
using calvoDor.ProFi.Storage;
using TD.SandDock;
using Xunit;

namespace ProFi.Tests
{
    /// <summary>Searches from the main window: jobs 4, 5, 7, 10, 22, 23 and 25.</summary>
    [Collection("SearchSite")]
    public class SearchJobTests
    {
        /// <summary>
        /// Keys of two advanced-form controls, used to find the region combo and the full-time
        /// check box on the advanced panel.
        /// </summary>
        private const string Region = "00000002-0000-0000-0000-000000000000", FullTime = "00000003-0000-0000-0000-000000000000";

        public SearchJobTests(SearchSiteFixture oSite)
        {
        }

        [Fact]
        public void SimpleSearchOpensTheResultTabAndTheHistoryGainsTheQuery()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");

                Assert.Equal(6, oClient.Grid.Rows.Count);
                // Single requires that the first history root has exactly one query node. The node
                // is tagged with the query ID, and its text starts with the count and contains the
                // keyword and category.
                TreeNode oNode = oClient.History.Nodes[0].Nodes.Cast<TreeNode>().Single();
                Assert.Equal(sQueryID, oNode.Tag);
                Assert.StartsWith("(6) ", oNode.Text);
                Assert.Contains(": programátor (Nabídky práce)", oNode.Text);
                Assert.Contains("programátor", oClient.CurrentTab.Text);
            }
        }

        [Fact]
        public void AdvancedSearchSendsTheComboValueAndTheCheckBox()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Category.Checked = true;
                ClientWindow.Pump();
                // Index 1 selects the advanced tab, whose own search button is clicked next.
                oClient.Get<TabControl>("tbcSearchCriteria").SelectedIndex = 1;
                oClient.AdvancedPanel.Controls[ClientWindow.AdvancedKeyword].Text = "programátor";
                ComboBox cboRegion = (ComboBox)oClient.AdvancedPanel.Controls[Region];
                // The combo holds clsStorageItem objects, so the wanted item is picked by its
                // Name.
                cboRegion.SelectedItem = cboRegion.Items.Cast<clsStorageItem>().Single(i => i.Name == "Praha");
                ((CheckBox)oClient.AdvancedPanel.Controls[FullTime]).Checked = true;

                oClient.Click("butSearchA_Click");
                oClient.FinishSearch();

                // Praha together with full time narrows the six programmer offers to two.
                Assert.Equal(new[] { "Programátor C#", "Programátor mobilních aplikací" }, oClient.Names);
                TabbedDocument oAdvanced = oClient.CurrentTab;

                // back from another tab, the advanced form holds the query's keyword, and a re-run keeps it
                oClient.Search("analytik");
                oAdvanced.Activate();
                ClientWindow.Pump();
                Assert.Equal("programátor", oClient.AdvancedPanel.Controls[ClientWindow.AdvancedKeyword].Text);
                oClient.Click("tsbRRefresh_Click");
                oClient.FinishSearch();
                Assert.Equal(new[] { "Programátor C#", "Programátor mobilních aplikací" }, oClient.Names);
            }
        }

        [Fact]
        public void ListWithNoItemChosenSendsNoValue()
        {
            // a list box of the advanced form whose catalog has no items yet
            string sAppData = TestAppData.Install();
            clsDatabase oDatabase = new clsDatabase();
            // A list-box control type is added, with one control of that type in the test
            // category; no catalog items are inserted for it.
            oDatabase.Execute("INSERT INTO Input_Controls_Types VALUES ('00000005-0000-0000-0000-000000000000', 'Field', 'lbo')");
            oDatabase.Execute("INSERT INTO Input_Controls VALUES ('1c000000-0000-0000-0000-000000000005', '" + TestAppData.CategoryID + "', '00000005-0000-0000-0000-000000000000', 'Obor', 3, 2)");
            using (ClientWindow oClient = new ClientWindow(sAppData))
            {
                oClient.Category.Checked = true;
                ClientWindow.Pump();
                oClient.Get<TabControl>("tbcSearchCriteria").SelectedIndex = 1;
                oClient.AdvancedPanel.Controls[ClientWindow.AdvancedKeyword].Text = "analytik";
                Assert.Null(((ListBox)oClient.AdvancedPanel.Controls["00000005-0000-0000-0000-000000000000"]).SelectedItem);

                oClient.Click("butSearchA_Click");
                oClient.FinishSearch();

                // The search still returns the analyst row, so the unselected list added no
                // condition.
                Assert.Equal(new[] { "Analytik dat" }, oClient.Names);
            }
        }

        [Fact]
        public void EmptyKeywordSearchesAllOffers()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // An empty keyword matches all eleven offers.
                oClient.Search("");
                Assert.Equal(11, oClient.Grid.Rows.Count);
            }
        }

        [Fact]
        public void SearchWithoutACheckedCategoryIsRefused()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // Without a checked category, the click shows exactly one message and opens no
                // progress window.
                oClient.Click("butSearch_Click");
                Assert.Equal("Není vybrána žádná kategorie", oClient.Messages.Single());
                Assert.Empty(Application.OpenForms.OfType<frmSearchProgress>());
            }
        }

        [Fact]
        public void CancelledSearchStopsBeforeTheNextSite()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // the search thread waits for the window at its first site: Storno comes before the second
                oClient.StartSearch("programátor");
                // The progress form is found among the open forms, and its private cancel handler
                // is invoked by reflection.
                frmSearchProgress fProgress = Application.OpenForms.OfType<frmSearchProgress>().Single();
                typeof(frmSearchProgress).GetMethod("btnCancel_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fProgress, new object[] { null, EventArgs.Empty });
                oClient.FinishSearch();

                // Storno stops the search before its second site (and before the first, when it comes first)
                Assert.All(oClient.Grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal("Alfa", r.Cells["RES_SIT_ID"].Value));
            }
        }

        [Fact]
        public void DuplicityCheckOptionsDecideWhatARefreshAdds()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.License();
                string sQueryID = oClient.Search("programátor");

                // both checks on: a refresh finds the same results again
                oClient.SelectQuery(sQueryID);
                // With both checks on, the refresh keeps the count at six.
                oClient.Click("tsbQRefresh_Click");
                oClient.FinishSearch();
                Assert.Equal(6, oClient.Grid.Rows.Count);

                // no check: every result of the refresh is added
                oClient.Get<ToolStripMenuItem>("tsmiCompareName").Checked = false;
                oClient.Get<ToolStripMenuItem>("tsmiCompareURL").Checked = false;
                oClient.SelectQuery(sQueryID);
                oClient.Click("tvqRefresh_Click");
                oClient.FinishSearch();
                Assert.Equal(12, oClient.Grid.Rows.Count);
            }
        }

        [Fact]
        public void QuickSearchBarSearchesTheChosenCategory()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // Index 0 chooses the category in the quick search combo, whose keyword box is 100
                // wide.
                oClient.Get<ToolStripComboBox>("tscboQSCategory").SelectedIndex = 0;
                Assert.Equal(100, oClient.Get<ToolStripTextBox>("tstxtQSKeyword").Bounds.Width);
                oClient.Get<ToolStripTextBox>("tstxtQSKeyword").Text = "analytik";
                // the advanced form shows: the quick search still searches the simple one with its word
                oClient.Get<TabControl>("tbcSearchCriteria").SelectedIndex = 1;
                oClient.Click("tsbtnQSSearch_Click");
                oClient.FinishSearch();

                Assert.Equal(new[] { "Analytik dat" }, oClient.Names);
                // The quick search also checks the category in the source tree.
                Assert.True(oClient.Category.Checked);
            }
        }

        [Fact]
        public void RefreshFromTheResultToolbarAddsNoDuplicates()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Search("programátor");
                // The IDs are sorted, so the comparison ignores row order.
                string[] aIDs = oClient.Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).OrderBy(s => s).ToArray();

                oClient.Click("tsbRRefresh_Click");
                oClient.FinishSearch();

                // After the refresh, the same sorted IDs must be present, with no row added or
                // lost.
                Assert.Equal(aIDs, oClient.Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).OrderBy(s => s));
            }
        }

        [Fact]
        public void SiteActionOfAQueryAddsItsRows()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.License();
                string sQueryID = oClient.Search("programátor");
                oClient.SelectQuery(sQueryID);
                // The site action item must be enabled for the selected query before it is
                // clicked.
                Assert.True(oClient.Get<ToolStripMenuItem>("tvqDoAction").Enabled);

                oClient.Click("tvqDoAction_Click");
                oClient.FinishSearch();

                // The action adds two rows, among them Programátor COBOL: six plus two gives
                // eight, in the grid and in the node's count.
                Assert.Equal(8, oClient.Grid.Rows.Count);
                Assert.Contains("Programátor COBOL", oClient.Names);
                Assert.StartsWith("(8) ", oClient.QueryNode(sQueryID).Text);
            }
        }

        [Fact]
        public void CheckedUserFilterAppliesToTheCurrentQuery()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                clsQueryManager oQM = oClient.Get<clsQueryManager>("m_oQueryManager");
                // The filter is created before its word, which is linked to it by the filter's ID.
                clsBusinessUserFilter oFilter = oQM.CreateNewBusinessUserFilter();
                oFilter.Name = "jen Brno";
                oFilter.ItemsToKeep = "s";
                oFilter.Create();
                clsBusinessUserFilterWord oWord = oQM.CreateNewBusinessUserFilterWord();
                oWord.FilterID = oFilter.ID;
                oWord.Name = "Brno";
                oWord.Create();
                string sQueryID = oClient.Search("programátor");

                // The checked list sits inside the first child control of ucApplyFilters1.
                CheckedListBox chklbFilters = (CheckedListBox)oClient.Get<UserControl>("ucApplyFilters1").Controls[0].Controls["chklbFilters"];
                Assert.Equal(new[] { "jen Brno" }, chklbFilters.Items.Cast<clsBusinessUserFilter>().Select(f => f.Name));
                chklbFilters.SetItemChecked(0, true);
                // The apply handler is called with the query ID, and it must keep only the Brno
                // offers and record the filter as selected for this query.
                oClient.Call("ucApplyFilters1_ApplyFiltersClicked", sQueryID);

                Assert.Equal(new[] { "Programátor Java", "Senior programátor .NET" }, oClient.Names);
                Assert.True(oQM.IsFilterSelectedForQuery(oFilter.ID, sQueryID));

                // the next search applies the checked filter at once
                oClient.Search("programátor");
                Assert.Equal(2, oClient.Grid.Rows.Count);

                // with no query left, there is nothing to apply the filters to
                oClient.Call("CloseResultTabs");
                Assert.False(ClientWindow.Field<Button>(oClient.Get<UserControl>("ucApplyFilters1"), "btnApplyFilters").Enabled);
            }
        }

        [Fact]
        public void XsltDebuggingOpensAFormPerSiteThatRunsTheScriptOnTheSavedPage()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // Debugging is switched on before the search, which then opens a debug form per
                // site and leaves the grid empty.
                oClient.Click("tsmiDebugXSLT_Click");
                oClient.Search("programátor");

                frmDebugXSLT[] aDebug = Application.OpenForms.OfType<frmDebugXSLT>().ToArray();
                // Each main XSLT file lies two folders below a folder named after its site.
                // Backslashes become slashes so that Path splits either form, for example
                // Alfa/a/b.xslt gives Alfa.
                Assert.Equal(new[] { "Alfa", "Beta" }, aDebug.Select(f => Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(f.MainXSLTFile.Replace('\\', '/'))))).OrderBy(s => s));
                TextBox txtResult = (TextBox)typeof(frmDebugXSLT).GetField("txtTransformationResult", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aDebug[0]);
                // Splitting on the Result tag gives one more piece than there are matches, so the
                // script's output holds three results.
                Assert.Equal(3, txtResult.Text.Split(new[] { "<Result " }, StringSplitOptions.None).Length - 1);
                Assert.Equal(0, oClient.Grid.Rows.Count);

                // with a prefix, a node's path carries it at each step, the root's too
                ClientWindow.Field<ComboBox>(aDebug[0], "cboPrefix").SelectedIndex = 1;
                TreeView tvwDocumentTree = ClientWindow.Field<TreeView>(aDebug[0], "tvwDocumentTree");
                // The first child of the first root node that has children is selected.
                tvwDocumentTree.SelectedNode = tvwDocumentTree.Nodes.Cast<TreeNode>().First(n => n.Nodes.Count > 0).Nodes[0];
                string sPath = ClientWindow.Field<TextBox>(aDebug[0], "txtNodePath").Text;
                Assert.StartsWith("/html:", sPath);
                // The selected node's path has two steps, so the prefix appears twice.
                Assert.Equal(2, sPath.Split(new[] { "/html:" }, StringSplitOptions.None).Length - 1);
            }
        }
    }
}
