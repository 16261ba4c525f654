/*
 * Exercises the main window's query history tree. Each test opens a fresh ClientWindow and runs a
 * keyword search so that a saved query exists. It then drives private handlers by name through
 * Call or Click, and checks the open tab, the result grid and the query's tree node. A query is
 * identified by the string ID that Search returns, which the tests compare with the tab's Tag and
 * pass to QueryNode and SelectQuery. Being in the SearchSite collection, these tests share that
 * collection's fixture and are not run in parallel with the other classes in it.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using calvoDor.ProFi.Business;
using Xunit;

namespace ProFi.Tests
{
    /// <summary>The query history: jobs 6, 8, 9, 11 and 12.</summary>
    [Collection("SearchSite")]
    public class HistoryJobTests
    {
        /// <summary>
        /// The shared fixture is accepted and not stored; nothing in the class reads it.
        /// </summary>
        public HistoryJobTests(SearchSiteFixture oSite)
        {
        }

        [Fact]
        public void SavedQueryOpensFromTheHistoryEachWay()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.License();
                string sQueryID = oClient.Search("programátor");
                // The node is taken while the query's tab is still open and is reused after the
                // tab closes, by the double-click and by both drags, which carry only the node.
                TreeNode oNode = oClient.QueryNode(sQueryID);

                // Every way of opening starts from a closed tab, so a passing Tag check can only
                // come from the handler that was just called.
                oClient.CurrentTab.Close();
                // The double-click is sent as a left-button event with a click count of 2 on the
                // stored node, and with a null sender.
                oClient.Call("tvQueries_NodeMouseDoubleClick", null, new TreeNodeMouseClickEventArgs(oNode, MouseButtons.Left, 2, 0, 0));
                Assert.Equal(sQueryID, oClient.CurrentTab.Tag);
                // The keyword yields six rows in these tests, and the reopened tab must show all
                // of them again.
                Assert.Equal(6, oClient.Grid.Rows.Count);

                oClient.CurrentTab.Close();
                oClient.SelectQuery(sQueryID);
                oClient.Click("tsmiOpenQuery_Click");
                Assert.Equal(sQueryID, oClient.CurrentTab.Tag);

                oClient.CurrentTab.Close();
                // The drop onto the main panel carries the tree node itself inside a DataObject,
                // with Copy as both the allowed and the chosen effect and no key state or
                // position.
                oClient.Call("pnlMain_DragDrop", null, new DragEventArgs(new DataObject(oNode), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                Assert.Equal(6, oClient.Grid.Rows.Count);

                // The update item must be enabled for the selected query before it can be used.
                oClient.SelectQuery(sQueryID);
                Assert.True(oClient.Get<ToolStripMenuItem>("tsmiUpdateResultsForQuery").Enabled);
                // The row is removed from the grid only, so a count back at six shows that the
                // update refilled the grid from the query's results.
                oClient.Grid.Rows.RemoveAt(0);
                oClient.Click("tsmiUpdateResultsForQuery_Click");
                Assert.Equal(6, oClient.Grid.Rows.Count);
            }
        }

        [Fact]
        public void HistoryComboOpensTheChosenQuery()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                // The tab is closed first, so the tab checked below can only have been opened by
                // the combo.
                oClient.CurrentTab.Close();
                ToolStripComboBox tsComboBoxResults = oClient.Get<ToolStripComboBox>("tsComboBoxResults");

                // Index 0 is expected to be the query just searched. Setting the index raises the
                // combo's selection handling, and Pump lets it run before the checks.
                tsComboBoxResults.SelectedIndex = 0;
                ClientWindow.Pump();

                Assert.Equal(sQueryID, oClient.CurrentTab.Tag);
                Assert.Equal(6, oClient.Grid.Rows.Count);
            }
        }

        [Fact]
        public void ColumnWidthsAreKeptPerCategoryAndTabsRestoreTheirSearchForm()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sFirst = oClient.Search("programátor");
                // The width is set on the first tab's grid. It is then checked on a new search in
                // the same category after that tab has closed, so it must carry over from one tab
                // to the next.
                oClient.Grid.Columns["RES_COMPANY"].Width = 222;
                oClient.CurrentTab.Close();
                oClient.Search("analytik");
                Assert.Equal(222, oClient.Grid.Columns["RES_COMPANY"].Width);

                oClient.SelectQuery(sFirst);
                // The first query is reopened from the tree with false as the second argument. Its
                // tab must become current and its keyword must reappear in the simple form.
                oClient.Call("OpenQueryFromQueryTree", oClient.QueryNode(sFirst), false);
                Assert.Equal(sFirst, oClient.CurrentTab.Tag);
                Assert.Equal("programátor", oClient.SimplePanel.Controls[ClientWindow.Keyword].Text);
            }
        }

        [Fact]
        public void DeletedQueryLeavesTheHistoryWithItsResults()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                oClient.SelectQuery(sQueryID);

                // Answer supplies Yes to the confirmation box that the delete shows. Single then
                // requires that exactly one message was recorded.
                oClient.Answer(DialogResult.Yes, () => oClient.Click("tvqDelete_Click"));

                Assert.Contains("Smazat tuto složku a všechny výsledky v ní?", oClient.Messages.Single());
                Assert.Null(oClient.QueryNode(sQueryID));
                Assert.Null(oClient.CurrentTab);
                clsQueryManager oQM = oClient.Get<clsQueryManager>("m_oQueryManager");
                // The manager still returns a query object for the ID, but it is no longer
                // initialized, and its results read through TestAppData.Columns come back as an
                // empty table.
                Assert.False(oQM.GetQuery(sQueryID).IsInitialized);
                Assert.Equal(0, oQM.GetDataTableWithResults(sQueryID, TestAppData.Columns, false).Rows.Count);
            }
        }

        [Fact]
        public void RenamedQueryKeepsItsNameInTheHistoryAndTab()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                TreeNode oNode = oClient.QueryNode(sQueryID);
                oClient.SelectQuery(sQueryID);

                // F2 must turn on label editing. The end of the edit is then sent directly with
                // the new label, as the tree would send it after typing.
                oClient.Call("tvQueries_KeyDown", null, new KeyEventArgs(Keys.F2));
                Assert.True(oClient.History.LabelEdit);
                oClient.Call("tvQueries_AfterLabelEdit", null, new NodeLabelEditEventArgs(oNode, "Programátoři"));

                // The node puts the result count in parentheses before the name, while the tab and
                // the stored Description carry the bare name.
                Assert.Equal("(6) Programátoři", oNode.Text);
                Assert.Equal("Programátoři", oClient.CurrentTab.Text);
                Assert.Equal("Programátoři", oClient.Get<clsQueryManager>("m_oQueryManager").GetQuery(sQueryID).Description);
                // LabelEdit must be switched back off once the edit is done.
                Assert.False(oClient.History.LabelEdit);
            }
        }

        [Fact]
        public void DraggingAQueryOntoAnotherMovesAllItsResults()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sFrom = oClient.Search("analytik");
                string sTo = oClient.Search("programátor");
                TreeNode oTarget = oClient.QueryNode(sTo);
                // DragDrop takes screen coordinates, so a point two pixels inside the target
                // node's bounds is converted from tree coordinates to screen coordinates.
                Point oDrop = oClient.History.PointToScreen(new Point(oTarget.Bounds.X + 2, oTarget.Bounds.Y + 2));

                oClient.Call("tvQueries_DragDrop", null, new DragEventArgs(new DataObject(oClient.QueryNode(sFrom)), 0, oDrop.X, oDrop.Y, DragDropEffects.Move, DragDropEffects.Move));

                // The moved query is left with no rows. The target has seven: its six programmer
                // results plus the single analyst result, which Names then confirms.
                Assert.StartsWith("(0) ", oClient.QueryNode(sFrom).Text);
                Assert.StartsWith("(7) ", oClient.QueryNode(sTo).Text);
                Assert.Equal(sTo, oClient.CurrentTab.Tag);
                Assert.Contains("Analytik dat", oClient.Names);
            }
        }

        [Fact]
        public void RefreshedTreeShowsTheStoredHistory()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                // The rename goes through the manager, not the tree, so the node still shows the
                // old text until the tree is reloaded.
                oClient.Get<clsQueryManager>("m_oQueryManager").RenameQuery(sQueryID, "jinde přejmenováno");
                Assert.DoesNotContain("jinde přejmenováno", oClient.QueryNode(sQueryID).Text);

                oClient.Click("tsbtnRefreshTree_Click");

                // The refreshed node is rebuilt with its count prefix, six here, in front of the
                // new name.
                Assert.Equal("(6) jinde přejmenováno", oClient.QueryNode(sQueryID).Text);
            }
        }
    }
}
