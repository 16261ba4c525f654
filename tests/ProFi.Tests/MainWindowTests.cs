/*
 * Checks the main window as it opens and as its frame is used: the source tree, the history roots,
 * the status bar and the dock windows. It also covers the search forms built when the category is
 * checked, the View menu's dock toggles and the close confirmation. Each test opens its own
 * ClientWindow in a using block, so the window is disposed even when an assertion fails. None of
 * these tests runs a search or takes the SearchSite fixture.
 */
using System.Linq;
using System.Windows.Forms;
using TD.SandDock;
using Xunit;

namespace ProFi.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void WindowOpensWithTheSourcesHistoryAndUser()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                Assert.True(oClient.Form.Visible);
                TreeNode oCategory = oClient.Category;
                Assert.Equal("Nabídky práce", oCategory.Text);
                // The category lists its two sites in the order Alfa, Beta.
                Assert.Equal(new[] { "Alfa", "Beta" }, oCategory.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The quick search combo holds TreeNode objects, so its items are cast to read
                // their text.
                Assert.Equal(new[] { "Nabídky práce" }, oClient.Get<ToolStripComboBox>("tscboQSCategory").Items.Cast<TreeNode>().Select(n => n.Text));
                // The history has two fixed roots, search results first and favourites second;
                // other tests reach them as Nodes[0] and Nodes[1].
                Assert.Equal(new[] { "Výsledky vyhledávání", "Oblíbené položky" }, oClient.History.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("Jan " + oClient.Login, oClient.Get<ToolStripStatusLabel>("tsStatus2").Text);
                // Each window's name is passed as the assertion message, so a failure says which
                // one was closed.
                Assert.All(new[] { "dwSources", "dwSearchCriteria", "dwFiltersToApply", "dwQueries", "dwDetail", "dwWebBrowser" },
                    s => Assert.True(oClient.Get<DockableWindow>(s).IsOpen, s));
                // The version status is read from the private field m_VersionStatus; a fresh
                // window reports Free.
                Assert.Equal("Free", oClient.Get<string>("m_VersionStatus"));
            }
        }

        [Fact]
        public void CheckingTheCategoryBuildsBothSearchForms()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // Checking the category node must check every site under it and, once pumped,
                // build both search forms.
                oClient.Category.Checked = true;
                ClientWindow.Pump();

                Assert.True(oClient.Category.Nodes.Cast<TreeNode>().All(n => n.Checked));
                Assert.True(oClient.Get<Button>("butSearch").Enabled);
                Control[] aSimple = oClient.SimplePanel.Controls.Cast<Control>().ToArray();
                Label lblKeyword = (Label)aSimple.Single(c => c is Label && c.Text == "Klíčové slovo");
                // PreferredHeight is the height the label's text needs, so this fails if the title
                // would be clipped.
                Assert.True(lblKeyword.Height >= lblKeyword.PreferredHeight, "the title's text fits its label");
                Assert.IsType<TextBox>(oClient.SimplePanel.Controls[ClientWindow.Keyword]);

                Panel pnlAdvanced = oClient.AdvancedPanel;
                Assert.IsType<TextBox>(pnlAdvanced.Controls[ClientWindow.AdvancedKeyword]);
                // Advanced controls are looked up by their control key, a GUID string.
                ComboBox cboRegion = (ComboBox)pnlAdvanced.Controls["00000002-0000-0000-0000-000000000000"];
                // The region combo holds clsStorageItem objects: an item with an empty name first,
                // then the three cities.
                Assert.Equal(new[] { "", "Brno", "Ostrava", "Praha" }, cboRegion.Items.Cast<calvoDor.ProFi.Storage.clsStorageItem>().Select(i => i.Name));
                Assert.Equal("Jen plný úvazek", ((CheckBox)pnlAdvanced.Controls["00000003-0000-0000-0000-000000000000"]).Text);

                // Unchecking undoes the build: the search button is disabled and the simple panel
                // is left with one control.
                oClient.Category.Checked = false;
                ClientWindow.Pump();
                Assert.False(oClient.Get<Button>("butSearch").Enabled);
                Assert.Equal(1, oClient.SimplePanel.Controls.Count);
            }
        }

        [Fact]
        public void ViewMenuClosesAndReopensADockWindow()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // Each dock window has a menu item named tsmiDisplay_ followed by the window's
                // name. The item is passed as the sender to the shared handler
                // tsmiDisplayDock_Click.
                ToolStripMenuItem tsmiSources = (ToolStripMenuItem)oClient.Get<ToolStripMenuItem>("tsmiDisplay").DropDownItems["tsmiDisplay_dwSources"];
                DockableWindow dwSources = oClient.Get<DockableWindow>("dwSources");

                // The same call toggles. The first call closes the window and unchecks the item,
                // and the second reopens the window and checks the item again.
                oClient.Call("tsmiDisplayDock_Click", tsmiSources, System.EventArgs.Empty);
                Assert.False(dwSources.IsOpen);
                Assert.False(tsmiSources.Checked);
                Assert.False(dwSources.Visible);

                oClient.Call("tsmiDisplayDock_Click", tsmiSources, System.EventArgs.Empty);
                Assert.True(dwSources.IsOpen);
                Assert.True(tsmiSources.Checked);
                Assert.True(dwSources.Visible);
            }
        }

        [Fact]
        public void ClosingAsksForConfirmation()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // Answering No to the confirmation cancels the close, so the form must not be
                // disposed.
                oClient.Answer(DialogResult.No, () => oClient.Form.Close());
                Assert.Equal("Zavřít vše?", oClient.Messages.Single());
                Assert.False(oClient.Form.IsDisposed);

                oClient.Answer(DialogResult.Yes, () => oClient.Form.Close());
                // After Yes, Pump is given 200 before the check. Either a disposed form or a
                // hidden one counts as closed.
                ClientWindow.Pump(200);
                Assert.True(oClient.Form.IsDisposed || !oClient.Form.Visible);
            }
        }
    }
}
