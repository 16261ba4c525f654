/*
 * Tests what can be done with the results in a query's tab: opening, detail and browser,
 * favourites, deleting, hiding, grid filters, searching within results, CSV export, saving a page
 * and thumbnails. Each test opens a ClientWindow, searches a keyword and acts through private
 * handlers by Call, Click or reflection. Where a change must be persisted, the result is read back
 * from the database with clsDOMResult, using the ID in the row's first cell. Rows are otherwise
 * picked and compared by their RES_NAME values through SelectRows and Names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using calvoDor.ProFi;
using calvoDor.ProFi.Business;
using calvoDor.ProFi.Client;
using calvoDor.ProFi.Storage;
using calvoDor.ProFi.Storage.DOM;
using Xunit;

namespace ProFi.Tests
{
    /// <summary>The results of a query in its tab: jobs 13 to 20, 24 and 26.</summary>
    [Collection("SearchSite")]
    public class ResultJobTests
    {
        /// <summary>
        /// The shared fixture is accepted and not stored.
        /// </summary>
        public ResultJobTests(SearchSiteFixture oSite)
        {
        }

        private static int Hits(string sResultID)
        {
            // Reads the stored hit counter through a new clsStorage, independently of the grid's
            // copy.
            return new clsDOMResult(new clsStorage().Database, sResultID).Hit;
        }

        /// <summary>Types a note for the result shown in the detail pane, which saves it when it moves on.</summary>
        private static void TypeNote(ClientWindow oClient)
        {
            ClientWindow.Field<TextBox>(oClient.Get<ucDetailPosition>("ucDetailPosition1"), "tbNotes").Text = "poznámka";
        }

        [Fact]
        public void OpeningAResultCountsItsHit()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Search("analytik");
                DataGridViewRow oRow = oClient.Grid.Rows[0];
                try
                {
                    // Double-clicking column 2 of row 0 opens the result. The hit must be counted
                    // even when opening the page throws.
                    oClient.Call("dgvResult_CellDoubleClick", oClient.Grid, new DataGridViewCellEventArgs(2, 0));
                }
                catch (Win32Exception)
                {
                    // Process.Start, the desktop's part, has no URL opener on this machine
                }
                // One open gives a count of one, both in the row's INTERNAL_HIT cell and in
                // storage.
                Assert.Equal(1, oRow.Cells["INTERNAL_HIT"].Value);
                Assert.Equal(1, Hits((string)oRow.Cells[0].Value));
            }
        }

        [Fact]
        public void SelectedResultShowsInTheDetailAndTheBrowser()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Search("programátor");
                // Selecting a row fills the detail pane and points the browser's address at the
                // row's page.
                oClient.SelectRows("Programátor Java");
                ucDetailPosition oDetail = oClient.Get<ucDetailPosition>("ucDetailPosition1");

                Assert.True(oDetail.Visible);
                Assert.Equal("Programátor Java", ClientWindow.Field<Label>(oDetail, "lName").Text);
                Assert.Equal("Bankovní systémy a.s.", ClientWindow.Field<Label>(oDetail, "lCompany").Text);
                Assert.Equal("Brno", ClientWindow.Field<Label>(oDetail, "lLocation").Text);
                Assert.Contains("Backend platebních systémů.", ClientWindow.Field<RichTextBox>(oDetail, "rtbDetail").Text);
                ucWebBrowser oBrowser = oClient.Get<ucWebBrowser>("ucWebBrowser1");
                Assert.Equal("http://127.0.0.1:18080/alfa/nabidka/2", ClientWindow.Field<ToolStripLabel>(oBrowser, "m_oAddress").Text);

                ClientWindow.Field<TextBox>(oDetail, "tbNotes").Text = "zavolat v pondělí";
                // The save handler is private on the user control, so it is invoked by reflection
                // with a null sender and null args. The note is then read back from storage by the
                // detail's PositionID.
                typeof(ucDetailPosition).GetMethod("btnSaveNote_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oDetail, new object[] { null, null });
                Assert.Equal("zavolat v pondělí", new clsDOMResult(new clsStorage().Database, oDetail.PositionID).Note);

                // the detail's tool strip moves to the next row
                int iRow = oClient.Grid.SelectedRows[0].Index;
                oClient.Click("tsdRight_Click");
                Assert.Equal(iRow + 1, oClient.Grid.SelectedRows.Cast<DataGridViewRow>().Single().Index);
                Assert.Equal(oClient.Grid.Rows[iRow + 1].Cells["RES_NAME"].Value, ClientWindow.Field<Label>(oDetail, "lName").Text);
            }
        }

        [Fact]
        public void FavouritesTakeTheSelectedResultsOutOfTheQuery()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                oClient.SelectRows("Programátor Java", "Junior programátor");
                // A typed, unsaved note is left in the detail before the move, so the move runs
                // with a pending save.
                TypeNote(oClient);

                oClient.Click("tsbRFav_Click");
                oClient.SelectRows("Programátor C#");

                // Six results minus the two favourites leaves four in the query. The single node
                // under the favourites root is named after the category and has a count of two.
                Assert.Equal(4, oClient.Grid.Rows.Count);
                TreeNode oFavourites = oClient.History.Nodes[1].Nodes.Cast<TreeNode>().Single();
                Assert.Equal("(2) Nabídky práce", oFavourites.Text);
                Assert.StartsWith("(4) ", oClient.QueryNode(sQueryID).Text);
                // Favourites open in their own tab titled with the Oblíbené prefix and show the
                // two moved rows.
                oClient.Call("OpenQueryFromQueryTree", oFavourites, true);
                Assert.Equal("Oblíbené: Nabídky práce", oClient.CurrentTab.Text);
                Assert.Equal(new[] { "Junior programátor", "Programátor Java" }, oClient.Names);
            }
        }

        [Fact]
        public void DeletedResultsLeaveTheQuery()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                oClient.SelectRows("Programátor Java");

                oClient.Click("tsbRDelete_Click");

                Assert.DoesNotContain("Programátor Java", oClient.Names);
                // Deleting one of six leaves five, both in the node's count and in the query's
                // stored ResultsCount.
                Assert.StartsWith("(5) ", oClient.QueryNode(sQueryID).Text);
                Assert.Equal(5, oClient.Get<clsQueryManager>("m_oQueryManager").GetQuery(sQueryID).ResultsCount);
            }
        }

        [Fact]
        public void HiddenResultsComeBackWhenShown()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                oClient.SelectRows("Programátor Java", "Junior programátor");
                TypeNote(oClient);
                oClient.Click("tsbtnHideSelectedResults_Click");
                oClient.SelectRows("Programátor C#");
                // The query is reopened from the tree, where the two hidden rows are left out: six
                // minus two gives four.
                oClient.Call("OpenQueryFromQueryTree", oClient.QueryNode(sQueryID), true);
                Assert.Equal(4, oClient.Grid.Rows.Count);

                oClient.SelectRows("Programátor C#");
                // Hiding the unselected rows leaves only the selected one.
                oClient.Click("tsmiHideUnselected_Click");
                Assert.Equal(new[] { "Programátor C#" }, oClient.Names);

                // Showing hidden results brings back the rows hidden by both actions, all six.
                oClient.Click("tsmiShowHiddenResults_Click");
                Assert.Equal(6, oClient.Grid.Rows.Count);
            }
        }

        [Fact]
        public void GridFiltersOnTheSelectedValueUntilTheFilterIsRemoved()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Search("programátor");
                // The current cell picks both the column and the value to filter on, here the
                // location of the first Praha row.
                DataGridViewRow oPraha = oClient.Grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["RES_LOCATION"].Value == "Praha");
                oClient.Grid.CurrentCell = oPraha.Cells["RES_LOCATION"];

                oClient.Click("tsbtnFilterOnSelection_Click");
                // Filtering on Praha leaves two of the six offers, and the remove button becomes
                // enabled.
                Assert.Equal(new[] { "Programátor C#", "Programátor mobilních aplikací" }, oClient.Names);
                Assert.True(oClient.Get<ToolStripButton>("tsbtnRemoveFilterOnSelection").Enabled);

                oClient.Click("tsbtnRemoveFilterOnSelection_Click");
                Assert.Equal(6, oClient.Grid.Rows.Count);
            }
        }

        [Fact]
        public void SearchInResultsSelectsTheMatchingRows()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Search("programátor");
                Assert.Equal(100, oClient.Get<ToolStripTextBox>("tstxtSearchInResults").Bounds.Width);
                // The lowercase word finds the rows located in Brno, so matching ignores case.
                // Pump lets the text-changed handling run.
                oClient.Get<ToolStripTextBox>("tstxtSearchInResults").Text = "brno";
                ClientWindow.Pump();

                // The label reports two matches, and those rows become the grid's selection.
                Assert.Equal("Nalezeno: 2", oClient.Get<ToolStripLabel>("tslblNumberFound").Text);
                Assert.Equal(new[] { "Programátor Java", "Senior programátor .NET" },
                    oClient.Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["RES_NAME"].Value).OrderBy(s => s));
            }
        }

        [Fact]
        public void ExportWritesTheVisibleColumnsAndTheAddressSeparatedBySemicolons()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                oClient.Search("analytik");
                Assert.True(oClient.Get<ToolStripMenuItem>("tsmiExportCSV").Enabled && oClient.Get<ToolStripButton>("tsbtnExportCSV").Enabled);
                // FileToSave supplies the path that the save dialog would return, and the GUID
                // keeps the name unique.
                string sFile = Path.Combine(Path.GetTempPath(), "export-" + System.Guid.NewGuid().ToString("N") + ".csv");
                oClient.FileToSave = sFile;

                oClient.Click("tsmiExportCSV_Click");

                // The file is read with Encoding.Default, and the Czech header compares equal only
                // if that matches how the export wrote it.
                string[] aLines = File.ReadAllLines(sFile, Encoding.Default);
                // The file holds a header plus one line for the single analyst result. The header
                // lists the visible column titles, then INTERNAL_URL and Náhled. The data line
                // ends with the salary, the site, the address and an empty last field.
                Assert.Equal(2, aLines.Length);
                Assert.Equal("#;Název;Firma;Místo;Datum;Plat;Zdroj;INTERNAL_URL;Náhled", aLines[0]);
                Assert.StartsWith("1;Analytik dat;Data a.s.;Brno;", aLines[1]);
                Assert.EndsWith(";52000;Beta;http://127.0.0.1:18080/beta/inzerat?id=15&zdroj=seznam;", aLines[1]);

                // a value with the separator and quotes stands in quotes, its quotes doubled
                oClient.Search("sazeč");
                oClient.FileToSave = sFile + ".2.csv";
                oClient.Click("tsmiExportCSV_Click");
                Assert.StartsWith("1;Sazeč;\"Tiskárna \"\"U Zlatého klasu\"\"; Brno\";Brno;", File.ReadAllLines(sFile + ".2.csv", Encoding.Default)[1]);
            }
        }

        [Fact]
        public void PageSavedIntoTheQueryAppearsInItsTab()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                string sQueryID = oClient.Search("programátor");
                clsBusinessQuery oQuery = oClient.Get<clsQueryManager>("m_oQueryManager").GetQuery(sQueryID);
                // the browser shows no page on this machine: the form gets the page's values as SavePageInQueryResults gives them
                frmSavePageInQueryResults fSave = oClient.Get<frmSavePageInQueryResults>("fSavePageInResults");
                // Every input is set before GetReady, which prepares the form from them, including
                // the variant fields and the site list.
                fSave.QueryID = sQueryID;
                fSave.URL = "http://127.0.0.1:18080/alfa/nabidka/99";
                fSave.PageName = "Programátor ručně";
                // Seven is one past the six existing rows, and the saved row must carry it as
                // RES_NUMBER.
                fSave.ResultNumberToSuggest = 7;
                fSave.QueryDescription = oQuery.Description;
                fSave.ColumnDescription = oQuery.Category[2];
                fSave.SitesInCategory = oQuery.Sites;
                fSave.GetReady();
                fSave.Show();
                ClientWindow.Field<TextBox>(fSave, "txtVariantField0").Text = "Ruční firma";

                // The save handler is invoked by reflection. After pumping, the new row must be in
                // the open tab and selected alone.
                typeof(frmSavePageInQueryResults).GetMethod("btnSave_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fSave, new object[] { null, null });
                ClientWindow.Pump();

                Assert.Equal(7, oClient.Grid.Rows.Count);
                DataGridViewRow oSaved = oClient.Grid.SelectedRows.Cast<DataGridViewRow>().Single();
                Assert.Equal("Programátor ručně", oSaved.Cells["RES_NAME"].Value);
                Assert.Equal("Ruční firma", oSaved.Cells["RES_COMPANY"].Value);
                Assert.Equal(7, oSaved.Cells["RES_NUMBER"].Value);

                // the category's favourites (a query of no sites), in more columns than the form has fields
                fSave.SitesInCategory = oClient.Get<clsQueryManager>("m_oQueryManager").GetFavoriteBusinessQueryByCategory(oQuery.Category).Sites;
                // Four Name:COLUMN:S entries are appended to the category's description. The
                // variant field labelled Výhody shows that the appended columns get fields too.
                fSave.ColumnDescription = oQuery.Category[2] + ";Popis:RES_DETAIL:S;Požadavky:RES_REQUIREMENTS:S;Výhody:RES_BONUS:S;Poznámka:RES_NOTE:S";
                fSave.GetReady();
                // The favourites query has no sites, so the site combo stays empty.
                Assert.Empty(ClientWindow.Field<ComboBox>(fSave, "cboSite").Items);
                Assert.Equal("Výhody", ClientWindow.Field<Label>(fSave, "lblVariantField4").Text);
            }
        }

        [Fact]
        public void GeneratedThumbnailIsStoredWithItsResult()
        {
            using (ClientWindow oClient = new ClientWindow())
            {
                // without the browser pane the grid is wide enough to paint the picture column as the tab loads
                oClient.Call("tsmiDisplayDock_Click", oClient.Get<ToolStripMenuItem>("tsmiDisplay").DropDownItems["tsmiDisplay_dwWebBrowser"], EventArgs.Empty);
                oClient.Search("analytik");
                DataGridViewRow oRow = oClient.Grid.Rows[0];
                // a blank picture till the thumbnail comes, and the grid scrolls to it
                Assert.IsType<DataGridViewImageColumn>(oClient.Grid.Columns["RES_THUMBNAIL"]);
                oClient.Grid.FirstDisplayedScrollingColumnIndex = oClient.Grid.Columns["RES_THUMBNAIL"].Index;
                oClient.Call("dgvResult_Scroll", oClient.Grid, new ScrollEventArgs(ScrollEventType.SmallIncrement, 1, ScrollOrientation.HorizontalScroll));

                // The thumbnail handler runs for the selected row. The wait below expects that
                // row's picture cell to become an Image.
                oClient.Click("tvrThumbnail_Click");
                // meanwhile a thumbnail made for a caller that listens to its end alone
                Bitmap oDelivered = null;
                clsWebsiteThumbnailImage oThumbnail = new clsWebsiteThumbnailImage("http://127.0.0.1:18080/", 768, 1024, 170, 170);
                // The handler keeps only the image and ignores the query and result IDs it is
                // given.
                oThumbnail.OnEndSearch += (sQueryID, sResultID, oImage) => oDelivered = oImage;
                Thread oThread = new Thread(oThumbnail.GenerateWebSiteThumbnailImage);
                // The thread is set to STA before Start, since a WinForms browser control needs a
                // single-threaded apartment.
                oThread.SetApartmentState(ApartmentState.STA);
                oThread.Start();

                // the browser has no engine here: the picture comes back blank after the 25 s timeout
                ClientWindow.WaitFor(() => oRow.Cells["RES_THUMBNAIL"].Value is Image, "the thumbnail", 60);
                // The picture must also be stored with the result, the status must return to
                // Připraven, and the separate thread must end within 30000 ms after delivering an
                // image.
                Assert.NotNull(new clsDOMResult(new clsStorage().Database, (string)oRow.Cells[0].Value).Thumbnail);
                Assert.Equal("Připraven", oClient.Get<ToolStripStatusLabel>("tsStatus1").Text);
                Assert.True(oThread.Join(30000));
                Assert.NotNull(oDelivered);
            }
        }
    }
}
