/*
 * Tests clsStorage and the DOM classes directly on the database, without the stub server. The
 * areas covered are saving parsed result XML, duplicate detection, loading collections by
 * condition, favourite queries, user filters and their links to queries, hidden results, and
 * deleting a query. Each test gets a new instance and user ID. NewQuery creates a stored query
 * owned by that ID, so user-scoped reads such as GetQueries(m_sUID) see only that test's queries.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml;
using calvoDor.ProFi.Storage;
using calvoDor.ProFi.Storage.DOM;
using Xunit;

namespace ProFi.Tests
{
    public class StorageTests
    {
        private readonly clsStorage m_oStorage;
        private readonly string m_sUID = Guid.NewGuid().ToString();

        public StorageTests()
        {
            TestAppData.Ensure();
            // A non-empty error message here fails every test in the class before it starts.
            m_oStorage = new clsStorage();
            Assert.Equal("", m_oStorage.ErrorMessage);
        }

        /// <summary>
        /// Builds and stores a ready query for the current user, with Alfa as its only site and one
        /// keyword triple; CreateXMLParameters runs after the sites and parameters are set and
        /// before Create.
        /// </summary>
        private clsDOMQuery NewQuery()
        {
            clsDOMQuery oQuery = new clsDOMQuery(m_oStorage.Database);
            oQuery.UserID = m_sUID;
            oQuery.Category = new[] { TestAppData.CategoryID, "Nabídky práce", TestAppData.Columns };
            oQuery.Sites.Add(new[] { TestAppData.AlfaID, "Alfa" });
            oQuery.SearchParameters.Add(new[] { "00000001-0000-0000-0000-000000000000", "programátor", "System.Windows.Forms.TextBox" });
            oQuery.Description = "programátor";
            oQuery.Ready = true;
            oQuery.CreateXMLParameters();
            Assert.True(oQuery.Create());
            return oQuery;
        }

        /// <summary>
        /// Builds the ProFiData/Results document that SaveData reads, one Result per triple of URL,
        /// name and company; three triples give three Result elements. Location, date and price are
        /// the same for every result.
        /// </summary>
        private static XmlDocument Results(params string[] aUrlNameCompany)
        {
            XmlDocument oDoc = new XmlDocument();
            XmlNode oResults = oDoc.AppendChild(oDoc.CreateElement("ProFiData")).AppendChild(oDoc.CreateElement("Results"));
            for (int i = 0; i < aUrlNameCompany.Length; i += 3)
            {
                XmlElement oResult = (XmlElement)oResults.AppendChild(oDoc.CreateElement("Result"));
                oResult.SetAttribute("URL", aUrlNameCompany[i]);
                oResult.SetAttribute("Name", aUrlNameCompany[i + 1]);
                oResult.SetAttribute("Company", aUrlNameCompany[i + 2]);
                oResult.SetAttribute("Location", "Praha");
                oResult.SetAttribute("Date", "2024-05-02");
                // The price is text with a space and a currency suffix; the save test shows it
                // read back as 45000.
                oResult.SetAttribute("Cena", "45 000 Kč");
            }
            return oDoc;
        }

        private clsDOMResult[] Saved(clsDOMQuery oQuery)
        {
            // Orders by ResultNumber so tests can index rows; hidden results are not returned.
            return m_oStorage.GetResult(oQuery.ID).Cast<clsDOMResult>().OrderBy(r => r.ResultNumber).ToArray();
        }

        [Fact]
        public void SavedResultsComeBackWithTheirValuesAndCount()
        {
            clsDOMQuery oQuery = NewQuery();

            // Three results go in, but the one with an empty URL is not saved, leaving two.
            Assert.True(m_oStorage.SaveData(oQuery, TestAppData.AlfaID,
                Results("http://127.0.0.1:18080/alfa/nabidka/1", "Programátor C#", "Soft &amp; spol.",
                        "http://127.0.0.1:18080/alfa/nabidka/2", "Tester", "Kvalita a.s.",
                        "", "bez adresy", "nikdo"),
                oQuery.ID, "tsmiCompareName,tsmiCompareURL"));

            clsDOMResult[] aResults = Saved(oQuery);
            Assert.Equal(2, aResults.Length);
            // Only the path after the site's address is stored.
            Assert.Equal("nabidka/1", aResults[0].URL);
            Assert.Equal("Programátor C#", aResults[0].Name);
            // The company was given as "Soft &amp; spol." and comes back with the entity decoded
            // once.
            Assert.Equal("Soft & spol.", aResults[0].Company);
            Assert.Equal(new DateTime(2024, 5, 2), aResults[0].Date);
            Assert.Equal(45000m, aResults[0].Cena);
            Assert.Equal("Alfa", aResults[0].Site.Name);
            // Numbers start at 1 and follow the order of the XML.
            Assert.Equal(new[] { 1, 2 }, aResults.Select(r => r.ResultNumber));

            clsDOMQuery oListed = m_oStorage.GetQueries(m_sUID).Cast<clsDOMQuery>().Single();
            Assert.Equal(oQuery.ID, oListed.ID);
            Assert.Equal(2, oListed.NumberOfResults);
            Assert.Equal(TestAppData.CategoryID, oListed.CatID);
            // the query keeps its own name and its time of day, the category's name goes to the category
            Assert.Equal(oQuery.Name, oListed.Name);
            Assert.Equal("Nabídky práce", oListed.Category[1]);
            // Compared to the second in the sortable "s" format.
            Assert.Equal(oQuery.Created.ToString("s"), oListed.Created.ToString("s"));
        }

        [Fact]
        public void ResultCollectionLoadsTheRowsOfItsKeyAndCondition()
        {
            clsDOMQuery oFirst = NewQuery(), oSecond = NewQuery();
            m_oStorage.SaveData(oFirst, TestAppData.AlfaID, Results("u1", "první", "a", "u2", "druhý", "b"), oFirst.ID, "tsmiCompareURL");
            m_oStorage.SaveData(oSecond, TestAppData.AlfaID, Results("u3", "třetí", "c", "u4", "čtvrtý", "d"), oSecond.ID, "tsmiCompareURL");
            // The ordinal sort puts "druhý" before "první", and "třetí" before "čtvrtý" because
            // 't' has a lower code than 'č'.
            Func<clsDOMObjectCollection, string[]> Names = c => c.GetAllObjects().Cast<clsDOMObject>().Select(o => o.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();

            // The constructor loads the rows of the given query.
            clsDOMResultCollection oResults = new clsDOMResultCollection(m_oStorage.Database, oFirst.ID);
            Assert.Equal(new[] { "druhý", "první" }, Names(oResults));
            // another query's results, as many as the first's
            oResults.Load(oSecond.ID, "");
            Assert.Equal(new[] { "třetí", "čtvrtý" }, Names(oResults));
            // The second argument is an SQL condition on the result columns, narrowing the two
            // rows to one.
            oResults.Load(oSecond.ID, "RES_NAME = 'třetí'");
            Assert.Equal(new[] { "třetí" }, Names(oResults));

            clsDOMCategoryCollection oCategories = new clsDOMCategoryCollection(m_oStorage.Database);
            // LoadCategories takes a condition the same way; a name that matches no category
            // leaves Identities empty.
            Assert.True(oCategories.LoadCategories("", "CAT_NAME = 'Nabídky práce'"));
            Assert.Equal(new[] { TestAppData.CategoryID }, oCategories.Identities.Cast<string>());
            oCategories.LoadCategories("", "CAT_NAME = 'Auta'");
            Assert.Empty(oCategories.Identities);
        }

        [Fact]
        public void DuplicatesAreFoundByTheCheckedColumnsOnly()
        {
            clsDOMQuery oQuery = NewQuery();
            // The first save stores one row for the following saves to compare against.
            XmlDocument oFirst = Results("http://127.0.0.1:18080/alfa/nabidka/1", "Tester", "Stará firma");
            m_oStorage.SaveData(oQuery, TestAppData.AlfaID, oFirst, oQuery.ID, "tsmiCompareName,tsmiCompareURL");

            // the same URL and name (names compare without case): the row is updated, not added
            m_oStorage.SaveData(oQuery, TestAppData.AlfaID,
                Results("http://127.0.0.1:18080/alfa/nabidka/1", "TESTER", "Nová firma"), oQuery.ID, "tsmiCompareName,tsmiCompareURL");
            Assert.Equal("Nová firma", Saved(oQuery).Single().Company);

            // another name at the same URL is a new row while names are compared, an existing row when only URLs are
            XmlDocument oRenamed = Results("http://127.0.0.1:18080/alfa/nabidka/1", "Vývojář", "Nová firma");
            m_oStorage.SaveData(oQuery, TestAppData.AlfaID, oRenamed, oQuery.ID, "tsmiCompareName,tsmiCompareURL");
            Assert.Equal(2, Saved(oQuery).Length);
            m_oStorage.SaveData(oQuery, TestAppData.AlfaID,
                Results("http://127.0.0.1:18080/alfa/nabidka/1", "Analytik", "Nová firma"), oQuery.ID, "tsmiCompareURL");
            Assert.Equal(2, Saved(oQuery).Length);

            // with no check every result is added
            m_oStorage.SaveData(oQuery, TestAppData.AlfaID, oRenamed, oQuery.ID, "");
            // An empty check string adds the renamed result again as a third row.
            Assert.Equal(3, Saved(oQuery).Length);
        }

        [Fact]
        public void FavouriteQueryOfACategoryIsCreatedOnceAndFoundAgain()
        {
            string[] aCategory = { TestAppData.CategoryID, "Nabídky práce", TestAppData.Columns };
            // The first call creates the user's favourite query of this category and the second
            // returns that same query.
            clsDOMQuery oFirst = m_oStorage.GetFavoriteQueryByCategory(m_sUID, aCategory);
            clsDOMQuery oAgain = m_oStorage.GetFavoriteQueryByCategory(m_sUID, aCategory);

            Assert.Equal(oFirst.ID, oAgain.ID);
            // The favourite has QueryType 1, the category name as its description, and the
            // category's columns.
            Assert.Equal(1, oAgain.QueryType);
            Assert.Equal("Nabídky práce", oAgain.Description);
            Assert.Equal(TestAppData.Columns, oAgain.Category[2]);
            // Only one query exists for the user, so the second call created nothing.
            Assert.Equal(1, m_oStorage.GetQueries(m_sUID).Count);
        }

        [Fact]
        public void UserFilterKeepsItsOptionsAndWords()
        {
            clsDOMUserFilter oFilter = new clsDOMUserFilter(m_oStorage.Database);
            oFilter.Name = "bez Javy";
            oFilter.UserID = m_sUID;
            oFilter.ItemsToKeep = "n";
            oFilter.DeleteResults = true;
            oFilter.CaseSensitive = true;
            Assert.True(oFilter.Create());
            foreach (string sWord in new[] { "Java", "J2EE" })
            {
                clsDOMUserFilterWord oWord = new clsDOMUserFilterWord(m_oStorage.Database);
                oWord.FilterID = oFilter.ID;
                oWord.Name = sWord;
                Assert.True(oWord.Create());
            }

            clsDOMUserFilter oRead = m_oStorage.GetUserFilters(m_sUID).Single();
            // All four options survive the round trip through storage.
            Assert.Equal(("bez Javy", "n", true, true), (oRead.Name, oRead.ItemsToKeep, oRead.DeleteResults, oRead.CaseSensitive));
            // Word order is not relied on; once sorted, "J2EE" precedes "Java".
            Assert.Equal(new[] { "J2EE", "Java" }, m_oStorage.GetFilterWordArray(oFilter.ID).Select(w => w.Name).OrderBy(s => s));

            m_oStorage.DeleteAllFilterWords(oFilter.ID);
            Assert.Empty(m_oStorage.GetFilterWordArray(oFilter.ID));
        }

        [Fact]
        public void FiltersAreLinkedToQueriesOnceAndUnlinked()
        {
            string sQueryID = NewQuery().ID, sOtherQueryID = NewQuery().ID;
            // These filter IDs are new GUIDs with no stored filter, so linking works on the IDs
            // alone.
            string sFilterID = Guid.NewGuid().ToString(), sOtherFilterID = Guid.NewGuid().ToString();

            m_oStorage.ConnectFilterWithQuery(sFilterID, sQueryID);
            // Linking the same pair a second time leaves no database error.
            m_oStorage.ConnectFilterWithQuery(sFilterID, sQueryID);
            Assert.Equal("", m_oStorage.Database.ErrorMessage);
            Assert.True(m_oStorage.IsFilterSelectedForQuery(sFilterID, sQueryID));
            Assert.False(m_oStorage.IsFilterSelectedForQuery(sFilterID, sOtherQueryID));

            m_oStorage.DisconnectFilterFromQuery(sFilterID, sQueryID);
            Assert.False(m_oStorage.IsFilterSelectedForQuery(sFilterID, sQueryID));

            m_oStorage.ConnectFilterWithQuery(sFilterID, sQueryID);
            m_oStorage.ConnectFilterWithQuery(sOtherFilterID, sQueryID);
            m_oStorage.ConnectFilterWithQuery(sFilterID, sOtherQueryID);
            // Removes every link of this query but leaves the same filter's link to the other
            // query.
            m_oStorage.DisconnectAllFiltersFromQuery(sQueryID);
            Assert.False(m_oStorage.IsFilterSelectedForQuery(sOtherFilterID, sQueryID));
            Assert.True(m_oStorage.IsFilterSelectedForQuery(sFilterID, sOtherQueryID));
            // Removes the filter's links from every query.
            m_oStorage.DisconnectFilterFromAllQueries(sFilterID);
            Assert.False(m_oStorage.IsFilterSelectedForQuery(sFilterID, sOtherQueryID));
        }

        [Fact]
        public void HiddenResultsAreLeftOutUntilAllAreMadeVisible()
        {
            clsDOMQuery oQuery = NewQuery();
            m_oStorage.SaveData(oQuery, TestAppData.AlfaID,
                Results("u1", "první", "a", "u2", "druhý", "b"), oQuery.ID, "tsmiCompareURL");
            // Loads the first result by ID, hides it and saves it; Saved then leaves it out.
            clsDOMResult oHidden = new clsDOMResult(m_oStorage.Database, Saved(oQuery)[0].ID);
            oHidden.Visible = false;
            Assert.True(oHidden.Save());
            Assert.Equal(new[] { "druhý" }, Saved(oQuery).Select(r => r.Name));

            // Makes every result of the query visible again.
            m_oStorage.SetAllResultsVisible(oQuery.ID);
            Assert.Equal(2, Saved(oQuery).Length);
        }

        [Fact]
        public void DeletingAQueryDeletesItsResults()
        {
            clsDOMQuery oQuery = NewQuery();
            m_oStorage.SaveData(oQuery, TestAppData.AlfaID, Results("u1", "první", "a"), oQuery.ID, "tsmiCompareURL");
            string sResultID = Saved(oQuery)[0].ID;

            // Delete is called on a freshly loaded copy of the query.
            Assert.True(m_oStorage.GetQuery(oQuery.ID).Delete());

            // After deletion GetQuery returns an uninitialized object rather than null, and the
            // result row is gone too.
            Assert.False(m_oStorage.GetQuery(oQuery.ID).IsInitialized);
            Assert.False(new clsDOMResult(m_oStorage.Database, sResultID).IsInitialized);
            Assert.Empty(m_oStorage.GetQueries(m_sUID));
        }
    }
}
