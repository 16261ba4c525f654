/*
 * Drives clsSearchEngine as the main window does, against the stub sites served by
 * SearchSiteFixture, and checks the saved rows by reading them back through clsQueryManager. Every
 * search and every read uses the same per-instance user ID. Errors the engine raises are gathered
 * into a list that several tests require to stay empty. Tests reuse a query ID to refresh it, run
 * site actions, apply user filters, or change the installed data before searching; the last two
 * exercise clsUpdater against the stub's update endpoint.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using calvoDor.ProFi.HTTP;
using calvoDor.ProFi.Business;
using calvoDor.ProFi.SearchEngine;
using calvoDor.ProFi.Storage;
using calvoDor.ProFi.Storage.DOM;
using Xunit;

namespace ProFi.Tests
{
    [Collection("SearchSite")]
    public class SearchTests
    {
        /// <summary>
        /// Keyword, Region and FullTime are parameter IDs passed to AddSearchParameter and Praha is
        /// a value for Region; Region is also the key whose filter names the updater test reads
        /// back.
        /// </summary>
        private const string Keyword = "00000001-0000-0000-0000-000000000000", Region = "00000002-0000-0000-0000-000000000000",
                             FullTime = "00000003-0000-0000-0000-000000000000", Praha = "c9000000-0000-0000-0000-000000000001";
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own user ID and an empty
        /// error list; queries and filters are created and read under this ID.
        /// </summary>
        private readonly string m_sUID = Guid.NewGuid().ToString();
        private readonly List<string> m_aErrors = new List<string>();

        /// <summary>
        /// The stub server fixture is injected by xUnit and not used further; TestAppData.Ensure
        /// runs before every test.
        /// </summary>
        public SearchTests(SearchSiteFixture oSite)
        {
            TestAppData.Ensure();
        }

        /// <summary>A search engine set up as the main window sets it up (new query, or a refresh with its ID).</summary>
        private clsSearchEngine Engine(string sQueryID, string[] aSites, params string[] aParams)
        {
            // A null ID starts a new query, any other ID refreshes that existing query; Error must
            // be empty after construction or the test fails before any search runs.
            clsSearchEngine oSE = sQueryID == null ? new clsSearchEngine() : new clsSearchEngine(sQueryID);
            Assert.Equal("", oSE.Error);
            oSE.UID = m_sUID;
            // aParams holds triples of parameter ID, value and control type; the first triple's
            // value becomes the search name, so at least one triple is required. With
            // Search("programátor") the name is "programátor".
            oSE.SearchName = aParams[1];
            oSE.SetCategory(TestAppData.CategoryID, "Nabídky práce", TestAppData.Columns);
            foreach (string sSite in aSites)
                oSE.AddSite(sSite, sSite == TestAppData.AlfaID ? "Alfa" : "Beta");
            // Steps by three; a length that is not a multiple of three would read past the end of
            // aParams.
            for (int i = 0; i < aParams.Length; i += 3)
                oSE.AddSearchParameter(aParams[i], aParams[i + 1], aParams[i + 2]);
            // Duplicates are matched by name and URL, which is what lets a repeated search leave
            // the saved rows unchanged.
            oSE.DuplicityCheck = "tsmiCompareName,tsmiCompareURL";
            // An empty array, so no user filter runs during the search.
            oSE.FiltersToApply = new clsBusinessUserFilter[0];
            // Each error is recorded as location, colon, error text; the site failure test matches
            // on the location prefix.
            oSE.OnError += (oError, sLocation) => m_aErrors.Add(sLocation + ": " + oError);
            return oSE;
        }

        private string Search(string sWord, params string[] aSites)
        {
            clsSearchEngine oSE = Engine(null, aSites, Keyword, sWord, "System.Windows.Forms.TextBox");
            // ExecuteAll searches every added site; Query.ID is read afterwards and is the key
            // Rows uses.
            oSE.ExecuteAll();
            return oSE.Query.ID;
        }

        private DataRow[] Rows(string sQueryID)
        {
            // Reads the query's saved rows with the category's columns, through a query manager
            // for the same user ID.
            DataTable oTable = new clsQueryManager(m_sUID).GetDataTableWithResults(sQueryID, TestAppData.Columns, false);
            return oTable.Rows.Cast<DataRow>().ToArray();
        }

        private static string[] Names(IEnumerable<DataRow> aRows)
        {
            // Ordinal order sorts by character code, so the expected arrays list "Programátor C#",
            // "Java" and "PHP…" before "mobilních" because C, J and P precede m.
            return aRows.Select(r => (string)r["RES_NAME"]).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void SearchOfBothSitesSavesTheirRowsInTheCategorysColumns()
        {
            // Both stub sites return three rows each for this word, giving the six names below.
            string sQueryID = Search("programátor", TestAppData.AlfaID, TestAppData.BetaID);

            Assert.Empty(m_aErrors);
            DataRow[] aRows = Rows(sQueryID);
            // The category's columns come first in their defined order, followed by the internal
            // URL, hit and site columns.
            Assert.Equal(new[] { "RES_ID", "RES_NUMBER", "RES_NAME", "RES_COMPANY", "RES_LOCATION", "RES_DATE", "RES_CENA", "RES_SIT_ID",
                                 "INTERNAL_URL", "INTERNAL_HIT", "INTERNAL_SIT_ID" },
                aRows[0].Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "Junior programátor", "Programátor C#", "Programátor Java", "Programátor PHP na zkrácený úvazek",
                                 "Programátor mobilních aplikací", "Senior programátor .NET" }, Names(aRows));

            DataRow oAlfa = aRows.Single(r => (string)r["RES_NAME"] == "Programátor C#");
            // Alfa gives a calendar date and a price that comes back as a decimal; the site column
            // holds the site's name and the URL is a full address.
            Assert.Equal(new object[] { "Softwarová dílna s.r.o.", "Praha", new DateTime(2024, 5, 2), 55000m, "Alfa", "http://127.0.0.1:18080/alfa/nabidka/1" },
                new[] { oAlfa["RES_COMPANY"], oAlfa["RES_LOCATION"], oAlfa["RES_DATE"], oAlfa["RES_CENA"], oAlfa["RES_SIT_ID"], oAlfa["INTERNAL_URL"] });
            // Beta's dates are words (days back from the search's time), its links carry a session id that the site's Removing strips
            DataRow oBeta = aRows.Single(r => (string)r["RES_NAME"] == "Senior programátor .NET");
            // Comparing only .Date drops the time of day at which the search ran.
            Assert.Equal(new object[] { DateTime.Today, 70000m, "Beta", "http://127.0.0.1:18080/beta/inzerat?id=11&zdroj=seznam" },
                new[] { ((DateTime)oBeta["RES_DATE"]).Date, oBeta["RES_CENA"], oBeta["RES_SIT_ID"], oBeta["INTERNAL_URL"] });
            Assert.Equal(DateTime.Today.AddDays(-3), ((DateTime)aRows.Single(r => (string)r["RES_NAME"] == "Junior programátor")["RES_DATE"]).Date);
        }

        [Fact]
        public void RepeatedSearchOfAQueryAddsNoDuplicates()
        {
            string sQueryID = Search("programátor", TestAppData.AlfaID, TestAppData.BetaID);
            // IDs are sorted so that the comparison below ignores row order.
            string[] aIDs = Rows(sQueryID).Select(r => (string)r["RES_ID"]).OrderBy(s => s).ToArray();

            // Refreshes the same query with the same sites and word; every returned row matches an
            // existing one by name and URL, so the set of row IDs must stay the same, with no rows
            // added or replaced.
            Engine(sQueryID, new[] { TestAppData.AlfaID, TestAppData.BetaID }, Keyword, "programátor", "System.Windows.Forms.TextBox").ExecuteAll();

            Assert.Empty(m_aErrors);
            Assert.Equal(aIDs, Rows(sQueryID).Select(r => (string)r["RES_ID"]).OrderBy(s => s));
        }

        [Fact]
        public void UnknownKeywordGivesAnEmptyQuery()
        {
            // Neither stub site returns rows for this word.
            string sQueryID = Search("astronaut", TestAppData.AlfaID, TestAppData.BetaID);

            Assert.Empty(m_aErrors);
            Assert.Empty(Rows(sQueryID));
            // The query is still stored even though no site returned a row.
            Assert.True(new clsQueryManager(m_sUID).GetQuery(sQueryID).IsInitialized);
        }

        [Fact]
        public void AdvancedFormValuesReachEachSiteInItsOwnTerms()
        {
            // Alfa gets the region's catalog id, Beta its synonym; both the full-time check box
            clsSearchEngine oSE = Engine(null, new[] { TestAppData.AlfaID, TestAppData.BetaID },
                Keyword, "programátor", "System.Windows.Forms.TextBox",
                Region, Praha, "System.Windows.Forms.ComboBox",
                FullTime, "_Checked", "System.Windows.Forms.CheckBox");
            // Only two of the six rows match the keyword, the region and full time together.
            oSE.ExecuteAll();

            Assert.Empty(m_aErrors);
            Assert.Equal(new[] { "Programátor C#", "Programátor mobilních aplikací" }, Names(Rows(oSE.Query.ID)));
        }

        [Fact]
        public void SiteActionAddsItsRowsToTheQuery()
        {
            string sQueryID = Search("programátor", TestAppData.AlfaID, TestAppData.BetaID);

            clsSearchEngine oSE = Engine(sQueryID, new[] { TestAppData.AlfaID, TestAppData.BetaID }, Keyword, "programátor", "System.Windows.Forms.TextBox");
            // ActionAll runs each site's actions on the existing query: the search's six rows plus
            // two more make eight.
            oSE.ActionAll();

            Assert.Empty(m_aErrors);
            string[] aNames = Names(Rows(sQueryID));
            Assert.Equal(8, aNames.Length);
            Assert.Contains("Programátor Delphi", aNames);
            Assert.Contains("Programátor COBOL", aNames);
        }

        [Fact]
        public void UserFilterHidesOrDeletesByItsWordsUnderEachRule()
        {
            string sQueryID = Search("programátor", TestAppData.AlfaID, TestAppData.BetaID);
            clsQueryManager oQM = new clsQueryManager(m_sUID);
            // Stores a filter and its words, then reads it back through GetUserFilter so the
            // returned object carries the stored words; the filter's name is just its keep code.
            Func<string, bool, bool, string[], clsBusinessUserFilter> Filter = (sKeep, bDelete, bCase, aWords) =>
            {
                clsBusinessUserFilter oFilter = oQM.CreateNewBusinessUserFilter();
                oFilter.Name = sKeep;
                oFilter.ItemsToKeep = sKeep;
                oFilter.DeleteResults = bDelete;
                oFilter.CaseSensitive = bCase;
                oFilter.Create();
                foreach (string sWord in aWords)
                {
                    clsBusinessUserFilterWord oWord = oQM.CreateNewBusinessUserFilterWord();
                    oWord.FilterID = oFilter.ID;
                    oWord.Name = sWord;
                    oWord.Create();
                }
                return oQM.GetUserFilter(oFilter.ID);
            };

            // "s": keep the rows with some of the words (the locations)
            oQM.ApplySingleFilterOnResults(sQueryID, Filter("s", false, false, new[] { "praha", "BRNO" }));
            // Case-insensitive matching lets "praha" and "BRNO" match the locations, leaving four
            // of the six rows.
            Assert.Equal(new[] { "Programátor C#", "Programátor Java", "Programátor mobilních aplikací", "Senior programátor .NET" }, Names(Rows(sQueryID)));
            // Unhides what the filter hid, so each step below starts again from all six rows.
            oQM.ShowHiddenResults(sQueryID);

            // "a": keep the rows with all the words
            oQM.ApplySingleFilterOnResults(sQueryID, Filter("a", false, false, new[] { "Praha", "c#" }));
            // Only one row holds both the location and "c#" in any case.
            Assert.Equal(new[] { "Programátor C#" }, Names(Rows(sQueryID)));
            oQM.ShowHiddenResults(sQueryID);

            // case-sensitive words match only in their case
            oQM.ApplySingleFilterOnResults(sQueryID, Filter("s", false, true, new[] { "praha" }));
            // No row has the location in lower case, so every row is hidden.
            Assert.Empty(Rows(sQueryID));
            oQM.ShowHiddenResults(sQueryID);

            // "n": keep the rows with none of the words; deleted rows do not come back
            oQM.ApplySingleFilterOnResults(sQueryID, Filter("n", true, false, new[] { "Java", "PHP" }));
            oQM.ShowHiddenResults(sQueryID);
            // Six rows less the two deleted ones (Java and PHP); ShowHiddenResults does not bring
            // them back.
            Assert.Equal(4, Rows(sQueryID).Length);
            Assert.DoesNotContain("Programátor Java", Names(Rows(sQueryID)));
        }

        [Fact]
        public void SiteThatDoesNotAnswerReportsItsErrorAndTheOtherSiteIsSaved()
        {
            // Install returns the data directory, which the Gama script is copied into below.
            string sDir = TestAppData.Install();
            clsStorage oStorage = new clsStorage();
            clsDOMSite oGama = new clsDOMSite(oStorage.Database);
            oGama.Name = "Gama";
            // Gama points at port 9 on the loopback address, which the stub server does not serve,
            // so its request fails.
            oGama.URL = "127.0.0.1:9/gama";
            oGama.Encoding = "utf-8";
            oGama.UserAgent = "WebClient*Mozilla/5.0";
            oGama.Category = new clsDOMCategory(oStorage.Database, TestAppData.CategoryID);
            Assert.True(oGama.Create());
            clsDOMAction oList = new clsDOMAction(oStorage.Database);
            oList.Name = "GetList";
            oList.URL = "http://127.0.0.1:9/gama/search";
            Assert.True(new clsDOMActionCollection(oStorage.Database, oGama.ID).Add(oList));
            Directory.CreateDirectory(Path.Combine(sDir, "TransformationScripts/Gama/GetList"));
            // Gama reuses Alfa's list script, so Gama's request is the only step that can fail for
            // it.
            File.Copy(Path.Combine(sDir, "TransformationScripts/Alfa/GetList/GetList.xslt"), Path.Combine(sDir, "TransformationScripts/Gama/GetList/GetList.xslt"));

            clsSearchEngine oSE = Engine(null, new[] { TestAppData.AlfaID }, Keyword, "programátor", "System.Windows.Forms.TextBox");
            oSE.AddSite(oGama.ID, "Gama");
            oSE.ExecuteAll();

            // The error location names the HTTP call, and Alfa's three rows are still saved
            // despite Gama failing.
            Assert.Contains(m_aErrors, s => s.StartsWith("m_oHTTP.Execute"));
            Assert.Equal(3, Rows(oSE.Query.ID).Length);
        }

        [Fact]
        public void PostedParametersBeyondAsciiReachTheSite()
        {
            string sPage = "";
            clsHTTP oHTTP = new clsHTTP();
            // Posts the word as UTF-8 form data; if the request fails, the assertion message shows
            // the client's error.
            Assert.True(oHTTP.Execute("http://127.0.0.1:18080/beta/search", "kw=programátor", ref sPage, Encoding.UTF8, "Mozilla/5.0"), oHTTP.ErrorMessage);
            Assert.Contains("Junior programátor", sPage);
        }

        [Fact]
        public void GroupedValueAndEachListActionOfASiteReachItsRequests()
        {
            TestAppData.Install();
            clsStorage oStorage = new clsStorage();
            // Alfa's region joins a group of values (it has no synonym: its catalog id goes), its archive is a second list
            oStorage.Database.Execute("UPDATE Request_Parameters SET RP_CONCAT = 'R', RP_CONCAT_CODE = ',' WHERE RP_IC_ID = '1c000000-0000-0000-0000-000000000003' AND RP_SIT_ID = '" + TestAppData.AlfaID + "'");
            clsDOMAction oArchive = new clsDOMAction(oStorage.Database);
            oArchive.Name = "GetList";
            oArchive.URL = "http://127.0.0.1:18080/alfa/archiv";
            // A second GetList action on Alfa, so the search runs both lists.
            Assert.True(new clsDOMActionCollection(oStorage.Database, TestAppData.AlfaID).Add(oArchive));

            clsSearchEngine oSE = Engine(null, new[] { TestAppData.AlfaID }, Keyword, "programátor", "System.Windows.Forms.TextBox",
                Region, Praha, "System.Windows.Forms.ComboBox");
            oSE.ExecuteAll();

            Assert.Empty(m_aErrors);
            // With both list actions and the grouped region value, only these two names are saved.
            Assert.Equal(new[] { "Programátor C#", "Programátor Delphi" }, Names(Rows(oSE.Query.ID)));
        }

        [Fact]
        public void UpdaterAppliesTheServersScriptsAndRowsOnce()
        {
            // The server offers one script file and one table that differ from the installed ones.
            string sDir = TestAppData.Install();

            clsUpdater oUpdater = new clsUpdater(SearchSiteFixture.UpdateUrl);
            Assert.Equal(1, oUpdater.GetNumberOfFilesToUpdate());
            Assert.Equal(1, oUpdater.GetNumberOfDatabaseTablesToUpdate());
            oUpdater.UpdateApplicationFiles();

            // The installed Alfa script now has the same text as the server's copy.
            Assert.Equal(File.ReadAllText(Path.Combine(TestAppData.RepoRoot, "stubs/SearchSite/update/TransformationScripts/Alfa/GetList/GetList.xslt")),
                File.ReadAllText(Path.Combine(sDir, "TransformationScripts/Alfa/GetList/GetList.xslt")));
            // The updated table gives four region filter names, in this order.
            Assert.Equal(new[] { "Brno", "Ostrava a okolí", "Plzeň", "Praha" },
                new clsStorage().GetFilters(Region).Cast<clsStorageItem>().Select(i => i.Name));

            clsUpdater oAgain = new clsUpdater(SearchSiteFixture.UpdateUrl);
            // A fresh updater finds nothing left, so the applied updates were recorded.
            Assert.Equal(0, oAgain.GetNumberOfFilesToUpdate() + oAgain.GetNumberOfDatabaseTablesToUpdate());
        }

        [Fact]
        public void TableWhoseRowsFailToUpdateStaysToBeUpdated()
        {
            TestAppData.Install();
            clsStorage oStorage = new clsStorage();
            // an older layout of the table, without a column that the server's rows carry
            oStorage.Database.Execute("ALTER TABLE Catalog_Property DROP COLUMN CPR_IC_ID");

            clsUpdater oUpdater = new clsUpdater(SearchSiteFixture.UpdateUrl);
            // The table still counts as one to update even though its layout cannot take the rows.
            Assert.Equal(1, oUpdater.GetNumberOfDatabaseTablesToUpdate());
            oUpdater.UpdateApplicationFiles();

            // The recorded version is still the one asserted here rather than the server's, so the
            // table is left to be updated again.
            Assert.Equal(new DateTime(2024, 1, 1), oStorage.Database.GetOneResult("SELECT [TIMESTAMP] FROM [Table_Update_Version] WHERE [TABLE_NAME] = 'Catalog_Property'"));
        }
    }
}
