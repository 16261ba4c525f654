/*
 * Wraps a local clsStorage database for one user ID and gives callers operations on queries, their
 * results, user filters, sites and input parameters, turning storage DOM objects into business
 * objects or DataTables. Failures are recorded in m_sError, which ReadError returns and clears,
 * and most of them are also raised through OnError. Result tables are shaped by
 * SetDataTableColumns from a "Caption:Column:Type;…" spec and filled by GetDataTableWithResults,
 * which ApplySingleFilterOnResults reuses to delete or hide results that fail a user filter.
 * Website thumbnails are built on separate STA threads that are tracked in m_arlRunningThumnails,
 * limited to five at once, and stopped by StopRunThumbanil, which the finalizer also calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using calvoDor.ProFi.Storage;
using System.Collections;
using calvoDor.ProFi.Storage.DOM;
using System.Data;

namespace calvoDor.ProFi.Business
{
    /// <summary>
    /// Holds one storage connection and one user ID for its whole lifetime, so one instance serves
    /// one user.
    /// </summary>
    public class clsQueryManager
    {
        /// <summary>
        /// Created in the constructor; every data operation in the class goes through it or through
        /// its Database.
        /// </summary>
        protected clsStorage m_oStorage;
        /// <summary>
        /// Set only when the storage connection test passes, so after a failed start it stays ""
        /// and user-scoped reads run with an empty ID.
        /// </summary>
        protected string m_sUID = "";
        /// <summary>
        /// Most public methods reset this to "" on entry, so a non-empty value right after a call
        /// means that call failed.
        /// </summary>
        protected string m_sError = "";

        /// <summary>
        /// Holds clsWebsiteThumbnailImage objects whose threads are still running; the caller's
        /// thread and the thumbnail callbacks both change it, so changes are made under a lock on
        /// the list itself.
        /// </summary>
        protected ArrayList m_arlRunningThumnails = new ArrayList();

        /// <summary>
        /// Requests beyond this many running thumbnails are dropped, not queued.
        /// </summary>
        const int iMaxTumbnails = 5;

        #region EventHandlers and Events

        /// <summary>
        /// Each event keeps an explicit private delegate so the class can check it for null and
        /// invoke it directly; handlers run synchronously on whatever thread raises them.
        /// </summary>
        private delProgressBuildingDataTableEventHandler _ProgressBuildingDataTable;
        public event delProgressBuildingDataTableEventHandler ProgressBuildingDataTable
        {
            add { _ProgressBuildingDataTable += value; }
            remove { _ProgressBuildingDataTable -= value; }
        }

        private delEndBuildingDataTableEventHandler _EndBuildingDataTable;
        public event delEndBuildingDataTableEventHandler EndBuildingDataTable
        {
            add { _EndBuildingDataTable += value; }
            remove { _EndBuildingDataTable -= value; }
        }

        private delQueryManagerOnErrorEventHandler _OnError;
        public event delQueryManagerOnErrorEventHandler OnError
        {
            add { _OnError += value; }
            remove { _OnError -= value; }
        }

        private delRefreshEventHandler _OnRefresh;
        public event delRefreshEventHandler OnRefresh
        {
            add { _OnRefresh += value; }
            remove { _OnRefresh -= value; }
        }

        private delBeginThumbnailEventHandler _OnBeginThumbnail;
        public event delBeginThumbnailEventHandler OnBeginThumbnail
        {
            add { _OnBeginThumbnail += value; }
            remove { _OnBeginThumbnail -= value; }
        }

        #endregion

        /// <summary>
        /// Settable from outside, so callers can clear or set the error without raising OnError.
        /// </summary>
        public string Error
        {
            get { return m_sError; }
            set { m_sError = value; }
        }

        /// <summary>
        /// Read-and-clear: a second call returns "" unless another failure occurs in between.
        /// </summary>
        public string ReadError()
        {
            string sPom = m_sError;
            m_sError = "";
            return sPom;
        }

        /// <summary>
        /// A failed connection does not throw; the message is kept so the caller can subscribe to
        /// OnError first and then call CheckConstructorError to have it raised.
        /// </summary>
        public clsQueryManager(string sUID)
        {
            m_oStorage = new clsStorage();
            // Test is only called when ErrorMessage is already empty, because || stops at the
            // first true operand.
            if (m_oStorage.ErrorMessage != "" || !m_oStorage.Test())
            {
                m_sError = string.Format("Nemohu se připojit na lokální databázi programu. Aplikace bude ukončena.\n{0}", m_oStorage.ErrorMessage);
            }
            else
            {
                m_sUID = sUID;
            }
        }

        /// <summary>
        /// Runs on the finalizer thread and takes the same list lock as the other thumbnail
        /// methods, so any thumbnail threads still running are flagged and aborted when the manager
        /// is collected.
        /// </summary>
        ~clsQueryManager()
        {
            StopRunThumbanil();
        }

        /// <summary>
        /// Raises OnError only for a failure recorded by the constructor; nothing happens if no
        /// handler is attached or there was no error.
        /// </summary>
        public void CheckConstructorError()
        {
            if (m_sError != "")
            {
                if (_OnError != null)
                    _OnError(m_sError, "clsQueryManager..ctor");
            }
        }

        /// <summary>
        /// Passes the storage list through unchanged.
        /// </summary>
        public System.Collections.ArrayList GetAllSitesWithCategories()
        {
            System.Collections.ArrayList arlPom = m_oStorage.GetAllSitesWithCategories();
            return arlPom;
        }

        public clsSiteStorageItem[] GetSites(string sCategoryID)
        {
            return m_oStorage.GetSites(sCategoryID);
        }

        /// <summary>
        /// Progress is reported as (done, total); with three stored queries the handler sees (1,3),
        /// (2,3), (3,3) and then EndBuildingDataTable. On any exception it returns null rather than
        /// an empty array, and EndBuildingDataTable is not raised.
        /// </summary>
        public clsBusinessQuery[] GetQueries()
        {
            m_sError = "";

            try
            {
                ArrayList arlQueries = m_oStorage.GetQueries(m_sUID);

                ArrayList arlBQs = new ArrayList();
                int i = 0;
                foreach (clsDOMQuery oQuery in arlQueries)
                {
                    arlBQs.Add(new clsBusinessQuery(oQuery));
                    ++i;
                    if (_ProgressBuildingDataTable != null)
                        _ProgressBuildingDataTable(i, arlQueries.Count);
                }
                if (_EndBuildingDataTable != null)
                    _EndBuildingDataTable();
                return (clsBusinessQuery[])arlBQs.ToArray(typeof(clsBusinessQuery));
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if(_OnError != null)
                    _OnError(ex, "clsQueryManager.GetQueries");
                return null;
            }
        }

        /// <summary>
        /// Same conversion and null-on-error rule as GetQueries, but without progress events.
        /// </summary>
        public clsBusinessUserFilter[] GetUserFilters()
        {
            m_sError = "";
            try
            {
                clsDOMUserFilter[] aUserFilters = m_oStorage.GetUserFilters(m_sUID);

                ArrayList arlBUs = new ArrayList();
                foreach (clsDOMUserFilter oFilter in aUserFilters) 
                {
                    arlBUs.Add(new clsBusinessUserFilter(oFilter));
                }
                return (clsBusinessUserFilter[])arlBUs.ToArray(typeof(clsBusinessUserFilter));
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (_OnError != null)
                    _OnError(ex, "clsQueryManager.GetUserFilters");
                return null;
            }
        }

        /// <summary>
        /// Looks up the current user's favorite query for the given category path.
        /// </summary>
        private clsDOMQuery GetFavoriteQueryByCategory(string[] aCategory)
        {
            return m_oStorage.GetFavoriteQueryByCategory(m_sUID, aCategory);
        }

        public clsBusinessQuery GetFavoriteBusinessQueryByCategory(string[] aCategory)
        {
            return new clsBusinessQuery(GetFavoriteQueryByCategory(aCategory));
        }

        /// <summary>
        /// Wraps each clsInputControl for the category in a clsBusinessInputParameter, keeping
        /// storage order.
        /// </summary>
        public ArrayList GetParametersForCategory(string sCatID)
        {
            ArrayList arlPom = new ArrayList();
            ArrayList arlPars = m_oStorage.GetParametersForCategory(sCatID);
            foreach (clsInputControl oPar in arlPars)
            {
                clsBusinessInputParameter oBPar = new clsBusinessInputParameter(oPar);
                arlPom.Add(oBPar);
            }
            return arlPom;
        }

        public ArrayList GetItemsForListControl(string sCode)
        {
            return m_oStorage.GetFilters(sCode);
        }

        public int GetNumberOfActions(string sSiteID, string sActionName)
        {
            return m_oStorage.GetNumberOfActions(sSiteID, sActionName);
        }

        /// <summary>
        /// The tag is used only if it parses as a GUID and is otherwise replaced by "", so the
        /// filter becomes "{}". Single quotes in the name are doubled, and the leading % makes LIKE
        /// match any CPR_NAME that ends with sName.
        /// </summary>
        public string GetCheckedStateIdentifier(string sName, string sTag)
        {
            Guid gTag;
            string sSafeTag = Guid.TryParse(sTag, out gTag) ? gTag.ToString() : "";
            return m_oStorage.Database.GetOneResult("SELECT CPR_ID FROM Catalog_Property WHERE CPR_NAME LIKE '%" +
                    (sName ?? "").Replace("'", "''") + "' AND CPR_IC_ID = {" + sSafeTag + "}").ToString();
        }

        /// <summary>
        /// If the query cannot be loaded, the returned table has no columns at all. If results
        /// cannot be read, it has columns but no rows. sColumns must be non-empty, because the
        /// INTERNAL_ columns written below exist only when SetDataTableColumns adds them.
        /// </summary>
        public DataTable GetDataTableWithResults(string sQueryID, string sColumns, bool bThumbnail)
        {
            m_sError = "";
            DataTable dt = new DataTable();

            clsDOMQuery dom_oQuery = null;
            try
            {
                dom_oQuery = new clsDOMQuery(m_oStorage.Database, sQueryID);
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
            }
            // One check covers both a constructor exception and a query that was not initialized.
            // After an exception dom_oQuery is still null, so the exception text is replaced by
            // the generic message before OnError is raised.
            if (dom_oQuery == null || !dom_oQuery.IsInitialized)
                m_sError = "Chyba při načítání dotazu";
            if (m_sError != "")
            {
                if (_OnError != null)
                    _OnError(m_sError, "clsQueryManager.GetDataTableWithResults: new clsDOMQuery");
                return dt;
            }
            // Builds the columns before any rows, so the copy loop below can be driven by
            // dt.Columns.
            SetDataTableColumns(dt, sColumns,bThumbnail);
           
            ArrayList arlResults = null;
            try
            {
                // Here OnError receives the exception object itself, unlike the string passed when
                // the query fails to load.
                arlResults = m_oStorage.GetResult(sQueryID);
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (_OnError != null)
                    _OnError(ex, "clsQueryManager.GetDataTableWithResults: m_oStorage.GetResult");
                return dt;
            }
            int iCount = 0;
            foreach (clsDOMResult oRes in arlResults)  //pro každý výsledek (každou karetu) v databázi
            {
                DataRow dr = dt.NewRow();
                foreach (DataColumn dc in dt.Columns) 
                {
                    // Every column from the spec is filled by name from the result; the INTERNAL_
                    // columns are computed separately below.
                    if (!dc.ColumnName.StartsWith("INTERNAL"))
                    {
                        dr[dc.ColumnName] = oRes.GetFieldValueByName(dc.ColumnName);
                    }
                }
                dr["INTERNAL_URL"] = oRes.URL.StartsWith("http") ?
                    oRes.URL : string.Format("http://{0}/{1}",
                        oRes.Site.URL, oRes.URL.StartsWith("/") ? oRes.URL.Remove(0, 1) : oRes.URL);
                // Hit count and site ID go into hidden columns for later use.
                dr["INTERNAL_HIT"] = oRes.Hit;
                dr["INTERNAL_SIT_ID"] = oRes.Site.ID;
                dt.Rows.Add(dr);
                ++iCount;
                // Raised once per row, so a handler sees counts from 1 up to the total number of
                // results.
                if (_ProgressBuildingDataTable != null)
                    _ProgressBuildingDataTable(iCount, arlResults.Count);
            }
            if (_EndBuildingDataTable != null)
                _EndBuildingDataTable();
            return dt;
        }

        /// <summary>
        /// Filters the stored results rather than a table in memory. It reloads the results using
        /// the query's column spec (Category[2]) without thumbnails, matches the filter's words
        /// against each row, and persists a delete or hide for each row that fails. Nothing happens
        /// for a null or uninitialized filter, or for a filter with no words. The spec must contain
        /// a RES_ID column, because failing rows are reloaded by that value.
        /// </summary>
        public void ApplySingleFilterOnResults(string sQueryID, clsBusinessUserFilter oBUF)
        {
            if (oBUF == null || !oBUF.IsInitialized)
                return;
            clsBusinessQuery oBQ = GetQuery(sQueryID);
            string sCategory = oBQ.Category[2];
            DataTable dtResults = GetDataTableWithResults(sQueryID, sCategory, false);
            DataTable dtFilterWords = GetDataTableWithUserFilterWords(oBUF.ID);
            if (dtFilterWords == null || dtFilterWords.Rows.Count == 0)
                return;
            foreach (DataRow drRes in dtResults.Rows)	//všechny filtry máme a od této chvíle chodíme pro každým výsledkem (každá karetu)
            {
                // 'a' means leave the result alone; it becomes 'd' (delete) or 'h' (hide) only
                // when the row fails the filter.
                char cAction = 'a';	//postup pro vyhovující filtr
                // One flag per filter word, set when that word occurs in any column of this row.
                bool[] abInRes = new bool[dtFilterWords.Rows.Count];
                for (int j=0; j < dtFilterWords.Rows.Count; j++)
                {
                    abInRes[j] = false;     //pro každý filtr předpokládáme, že na kartě není ani jedno slovo filtru
                }

                foreach (DataColumn dc in dtResults.Columns)  //pro každý sloupec výsledku kromě technických sloupců
                {
                    // Hidden columns and the ID are skipped, so a word that matches only the URL
                    // or the ID does not count.
                    if (dc.ColumnName.StartsWith("INTERNAL") || dc.ColumnName == "RES_ID")
                        continue;
                    string sValue = drRes[dc.ColumnName].ToString();	//obsah sloupce na kartě
                    for (int i=0; i < dtFilterWords.Rows.Count; i++)
                    {
                        if (oBUF.CaseSensitive)
                        {
                            if (sValue.Contains(dtFilterWords.Rows[i].ItemArray[0].ToString()))
                            {
                                abInRes[i] = true;
                            }
                        }
                        else
                        {
                            // Without case sensitivity a word matches if either the upper-case or
                            // the lower-case forms of the value and the word contain one another.
                            if (sValue.ToUpper().Contains(dtFilterWords.Rows[i].ItemArray[0].ToString().ToUpper()) ||
                            sValue.ToLower().Contains(dtFilterWords.Rows[i].ItemArray[0].ToString().ToLower()))
                            {
                                abInRes[i] = true;
                            }
                        }
                    }
                }
                // At least one word is known to exist here, because filters without words returned
                // earlier.
                bool isAnyFilterSatisfied = false;	//aspoň jeden filtr testovací postup vyhovuje
                bool isAllFiltersSatisfied = true;	//všechny postupy vyhovují
                foreach (bool b in abInRes)
                {
                    // These ternaries act as OR and AND over the flags; for flags [true, false],
                    // any is true and all is false.
                    isAnyFilterSatisfied = isAnyFilterSatisfied ? true : b;
                    isAllFiltersSatisfied = !isAllFiltersSatisfied ? false : b; //když je jeden z postupů nevyhovující, zašle se false
                }
                // "s" keeps rows containing some word, "a" keeps rows containing every word, and
                // "n" keeps rows containing none. Any other code keeps every row. For example,
                // with mode "a", words A and B, and a row containing only A, the row fails.
                switch (oBUF.ItemsToKeep)
                {
                    case "s":
                        if (!isAnyFilterSatisfied)
                            cAction = oBUF.DeleteResults ? 'd' : 'h';
                        break;
                    case "a":
                        if (!isAllFiltersSatisfied)
                            cAction = oBUF.DeleteResults ? 'd' : 'h';
                        break;
                    case "n":
                        if (isAnyFilterSatisfied != false)
                            cAction = oBUF.DeleteResults ? 'd' : 'h';
                        break;
                }

                // karta, která vyhovuje filtru, žádnou akci nevykoná; karta, která filtru nevyhovuje, bude smazána nebo skryta
                if (cAction != 'a')
                {
                    // Each failing row is reloaded from storage by its ID. Deleting or hiding
                    // (Visible false, then Save) changes the database only; dtResults itself is
                    // left unchanged.
                    clsDOMResult oRes = new clsDOMResult(m_oStorage.Database, drRes["RES_ID"].ToString());
                    switch (cAction)
                    {
                        case 'd':
                            oRes.Delete();
                            break;
                        case 'h':
                            oRes.Visible = false;
                            oRes.Save();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a table with a single string column "word", one row per stored filter word. It
        /// follows the same error pattern as GetDataTableWithResults: no columns if the filter
        /// cannot be loaded, and columns without rows if the words cannot be read.
        /// </summary>
        public DataTable GetDataTableWithUserFilterWords(string sUserFilterID)
        {
            m_sError = "";
            DataTable dt = new DataTable();

            clsDOMUserFilter dom_oUserFilter = null;
            try
            {
                dom_oUserFilter = new clsDOMUserFilter(m_oStorage.Database, sUserFilterID);
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
            }
            if (dom_oUserFilter == null || !dom_oUserFilter.IsInitialized)
                m_sError = "Chyba při načítání filtru";
            if (m_sError != "")
            {
                if (_OnError != null)
                    _OnError(m_sError, "clsQueryManager.GetDataTableWithUserFilterWords: new clsDOMUserFilter");
                return dt;
            }
            DataColumn dc = new DataColumn("word");
            dc.DataType = typeof(string);
            dt.Columns.Add(dc);
            
            clsDOMUserFilterWord[] aFilterWords = null;
            try
            {
                aFilterWords = m_oStorage.GetFilterWordArray(sUserFilterID);
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (_OnError != null)
                    _OnError(ex, "clsQueryManager.GetDataTableWithResults: m_oStorage.GetResult");
                return dt;
            }
            foreach (clsDOMUserFilterWord oFilterWord in aFilterWords)
            {
                DataRow dr = dt.NewRow();
                dr["word"] = oFilterWord.Name;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Results move only between queries whose top category (Category[0]) is the same. Each
        /// result is reassigned and saved one at a time without a try/catch, so an exception
        /// partway through leaves the earlier results moved and reaches the caller.
        /// </summary>
        public void MoveAllResultsFromQueryToQuery(string sFromQueryID, string sToQueryID)
        {
            m_sError = "";
            clsDOMQuery oFromQuery = new clsDOMQuery(m_oStorage.Database, sFromQueryID);
            clsDOMQuery oToQuery = new clsDOMQuery(m_oStorage.Database, sToQueryID);
            if (oFromQuery.Category[0] != oToQuery.Category[0])
            {
                m_sError = "Dotazy nejsou ze stejné kategorie.";
                if (_OnError != null)
                    _OnError(m_sError, "clsQueryManager.MoveAllResultsFromQueryToQuery");
                return;
            }
            ArrayList arlResults = m_oStorage.GetResult(sFromQueryID);
            foreach (clsDOMResult oRes in arlResults)
            {
                oRes.Query = oToQuery;
                oRes.Save();
            }
        }

        /// <summary>
        /// The spec has ';'-separated segments of "Caption:ColumnName:TypeCode". For example,
        /// "Name:RES_NAME:S;Date:RES_DATE:D" gives the columns RES_NAME and RES_DATE with those
        /// captions, followed by the three INTERNAL_ columns. An empty spec leaves the table
        /// untouched, including any existing columns.
        /// </summary>
        public void SetDataTableColumns(DataTable oDT, string sColumns, bool bThumbnail)
        {
            if (sColumns == "")
                return;

            clsColumnDataTypes oColumnTypes = new clsColumnDataTypes();
            oDT.Columns.Clear();
            // Each segment needs all three parts, so an empty segment such as one after a trailing
            // ';' makes aAttribute[1] throw.
            string[] aColumns = sColumns.Split(';');
            DataColumn dc;
            foreach (string s in aColumns)
            {
                string[] aAttribute = s.Split(':');
                dc = new DataColumn(aAttribute[1]);
                dc.Caption = aAttribute[0];
                dc.DataType = oColumnTypes.GetTypeFromCodeWithStringAsImplicit(aAttribute[2]);
                // DateTime.Now is read once when the column is built, so every new row gets that
                // same default until it is overwritten.
                if (dc.DataType == typeof(int))
                    dc.DefaultValue = 0;
                else if (dc.DataType == typeof(DateTime))
                    dc.DefaultValue = DateTime.Now;
                oDT.Columns.Add(dc);
            }
            dc = new DataColumn("INTERNAL_URL");
            dc.DataType = typeof(string);
            oDT.Columns.Add(dc);
            dc = new DataColumn("INTERNAL_HIT");
            dc.DataType = typeof(int);
            oDT.Columns.Add(dc);
            dc = new DataColumn("INTERNAL_SIT_ID");
            dc.DataType = typeof(Guid);
            oDT.Columns.Add(dc);

            // The optional thumbnail column is added last and accepts DBNull, because rows start
            // without an image.
            if (bThumbnail)
            {
                dc = new DataColumn("RES_THUMBNAIL");
                dc.Caption = "Náhled";
                dc.DataType = typeof(System.Drawing.Bitmap);
                dc.AllowDBNull = true;
                oDT.Columns.Add(dc);
            }
        }

        /// <summary>
        /// Only Source-type queries have settings here; every other type gets "".
        /// </summary>
        public string GetQuerySettingsAsXML(string sQueryID)
        {
            clsDOMQuery oQuery = new clsDOMQuery(m_oStorage.Database, sQueryID);
            if (oQuery.QueryType != (int)BusinessQueryType.Source)
                return "";
            return oQuery.SettingsAsXML;
        }

        public void SetAllResultsVisible(string sQueryID)
        {
            m_oStorage.SetAllResultsVisible(sQueryID);
        }

        /// <summary>
        /// Failures are only written to trace output; neither m_sError nor OnError is touched.
        /// </summary>
        public void IncrementResult(string sResultID)
        {
            try
            {
                clsDOMResult oRes = new clsDOMResult(m_oStorage.Database, sResultID);
                oRes.Hit += 1;
                oRes.Save();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        public void DeleteResult(string sResultID)
        {
            clsDOMResult oRes = new clsDOMResult(m_oStorage.Database,sResultID);
            oRes.Delete();
        }

        public clsBusinessQuery GetQuery(string sQueryID)
        {
            return new clsBusinessQuery(m_oStorage,sQueryID);
        }

        public clsBusinessUserFilter GetUserFilter(string sUserFilterID)
        {
            return new clsBusinessUserFilter(m_oStorage,sUserFilterID);
        }

        /// <summary>
        /// The query's results are deleted one by one before the query itself; an exception partway
        /// through leaves the query in place with only some results removed.
        /// </summary>
        public void DeleteQuery(string sQueryID)
        {
            ArrayList arlResults = m_oStorage.GetResult(sQueryID);
            foreach(clsDOMResult oRes in arlResults)
            {
                oRes.Delete();
            }
            clsDOMQuery oQuery = new clsDOMQuery(m_oStorage.Database,sQueryID);
            oQuery.Delete();
        }

        public void RenameQuery(string sQueryID, string sNewName)
        {
            clsDOMQuery oQuery = new clsDOMQuery(m_oStorage.Database, sQueryID);
            oQuery.Description = sNewName;
            oQuery.Save();
        }

        /// <summary>
        /// Reassigns the result to the favorites query, so it leaves its previous query rather than
        /// being copied.
        /// </summary>
        public void PutInFavorites(string sResultID, string sFavoriteQueryID)
        {
            clsDOMResult oRes = new clsDOMResult(m_oStorage.Database,sResultID);
            clsDOMQuery oQuery = new clsDOMQuery(m_oStorage.Database,sFavoriteQueryID);
            oRes.Query = oQuery;
            oRes.Save();
        }

        public int GetQueryType(string sQueryID)
        {
            return new clsDOMQuery(m_oStorage.Database, sQueryID).QueryType;
        }

        public void ToggleResultVisibility(string sResultID, bool bValue)
        {
            clsDOMResult oRes = new clsDOMResult(m_oStorage.Database, sResultID);
            oRes.Visible = bValue;
            oRes.Save();
        }

        /// <summary>
        /// Builds one "Caption: value" line per column in the owning query's spec, printing "D"
        /// columns as short dates. A line is left out when its value text is empty or its caption
        /// is "" or "#". For example, "Name:RES_NAME:S" with value X gives "Name: X" and a newline.
        /// </summary>
        public string GetResultPresentation(string sResultID)
        {
            StringBuilder builder = new StringBuilder();
            clsDOMResult oRes = new clsDOMResult(m_oStorage.Database, sResultID);
            string sCategory = oRes.Query.Category[2];
            string[] aCat = sCategory.Split(';');
            string sCaption, sColumnName, sDataType;
            object oValue;
            string sPom;
            foreach (string s in aCat)
            {
                string[] aAttribute = s.Split(':');
                sCaption = aAttribute[0];
                sColumnName = aAttribute[1];
                sDataType = aAttribute[2];
                oValue = oRes.GetFieldValueByName(sColumnName);
                sPom = "";
                if (sDataType == "D")
                    sPom = ((DateTime)oValue).ToShortDateString();
                else
                    sPom = oValue.ToString();
                if ((sPom != "") && (sCaption != "") && (sCaption != "#"))
                    builder.Append(sCaption + ": " + sPom + Environment.NewLine);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns the caption that comes before the column's first occurrence in the spec. For
        /// "Name:RES_NAME:S;Date:RES_DATE:D" and "RES_DATE", i is 21, the loop stops at j=16 just
        /// after the ';', and Substring(16, 4) gives "Date". It gives "" when the column is not
        /// found or is at index 0.
        /// </summary>
        private string GetTitleForColumn(string sColumns, string sColumn)
        {
            string s = "";
            int i = sColumns.IndexOf(sColumn);
            if (i > 0)
            {
                int j = i;
                for (; (j > 0) && (sColumns[j - 1] != ';'); j--) ;
                s = sColumns.Substring(j, i - 1 - j);
            }
            return s;
        }

        /// <summary>
        /// Each item in arlFormInfo is an object[] of {column name, value}; unknown names are
        /// ignored. The result is created visible with zero hits, and its new ID is returned
        /// through sResultID.
        /// </summary>
        public void SavePageInResults(string sQueryID, ArrayList arlFormInfo, out string sResultID)
        {
            clsDOMResult oRes = new clsDOMResult(m_oStorage.Database);
            oRes.Query = new clsDOMQuery(m_oStorage.Database, sQueryID);
            string sColumnName;
            foreach (object[] item in arlFormInfo)
            {
                sColumnName = item[0] as string;
                switch (sColumnName)
                {
                    case "RES_URL":
                        oRes.URL = item[1] as string;
                        break;
                    case "RES_NAME":
                        oRes.Name = item[1] as string;
                        break;
                    case "RES_NUMBER":
                        // The Convert calls throw on text that cannot be parsed; a null value
                        // gives 0, 0m or DateTime.MinValue.
                        oRes.ResultNumber = Convert.ToInt32(item[1]);
                        break;
                    case "RES_CENA":
                        oRes.Cena = Convert.ToDecimal(item[1]);
                        break;
                    case "RES_DATE":
                        oRes.Date = Convert.ToDateTime(item[1]);
                        break;
                    case "RES_SIT_ID":
                        // The site is loaded from the database by the ID given in the item.
                        oRes.Site = new clsDOMSite(m_oStorage.Database, item[1] as string);
                        break;
                    case "RES_DETAIL":
                        oRes.Detail = item[1] as string;
                        break;
                    case "RES_LOCATION":
                        oRes.Location = item[1] as string;
                        break;
                    case "RES_COMPANY":
                        oRes.Company = item[1] as string;
                        break;
                    case "RES_REQUIREMENTS":
                        oRes.Requirements = item[1] as string;
                        break;
                    case "RES_BONUS":
                        oRes.Bonus = item[1] as string;
                        break;
                }
            }
            oRes.Visible = true;
            oRes.Hit = 0;
            oRes.Create();
            sResultID = oRes.ID;
        }

        /// <summary>
        /// The filter is only built in memory and tied to the current user; nothing is saved here.
        /// </summary>
        public clsBusinessUserFilter CreateNewBusinessUserFilter()
        {
            clsBusinessUserFilter oBUF = new clsBusinessUserFilter(m_oStorage);
            oBUF.UserID = m_sUID;
            return oBUF;
        }

        public clsBusinessUserFilterWord CreateNewBusinessUserFilterWord()
        {
            return new clsBusinessUserFilterWord(m_oStorage);
        }

        public void DeleteAllFilterWords(string sUserFilterID)
        {
            m_oStorage.DeleteAllFilterWords(sUserFilterID);
        }

        /// <summary>
        /// Builds an in-memory placeholder that stands for "no filter": its user ID is the empty
        /// GUID, and its name is a fixed text with UTF-8 (code page 65001) byte sequences decoded
        /// on both sides. It is not stored.
        /// </summary>
        public clsBusinessUserFilter GetNoFilter()
        {
            clsBusinessUserFilter oBUF = new clsBusinessUserFilter(m_oStorage);
            oBUF.UserID = Guid.Empty.ToString();
            oBUF.Name = Encoding.GetEncoding(65001).GetString(new byte[]{226, 128, 147, 226, 128, 147, 226, 128, 147, 226, 128, 147, 226, 128, 147, 226, 128, 147}) + " žádný filtr " + Encoding.GetEncoding(65001).GetString(new byte[] {
                                226, 128, 147, 226, 128, 147, 226, 128, 147, 226, 128, 147, 226, 128, 147, 226, 128, 147});
            return oBUF;
        }

        public bool IsFilterSelectedForQuery(string sUserFilterID, string sQueryID)
        {
            return m_oStorage.IsFilterSelectedForQuery(sUserFilterID,sQueryID);
        }

        public void ConnectFilterWithQuery(string sUserFilterID, string sQueryID)
        {
            m_oStorage.ConnectFilterWithQuery(sUserFilterID,sQueryID);
        }

        public void DisconnectFilterFromQuery(string sUserFilterID, string sQueryID)
        {
            m_oStorage.DisconnectFilterFromQuery(sUserFilterID,sQueryID);
        }

        public void DisconnectAllFiltersFromQuery(string sQueryID)
        {
            m_oStorage.DisconnectAllFiltersFromQuery(sQueryID);
        }

        public void DisconnectFilterFromAllQueries(string sUserFilterID)
        {
            m_oStorage.DisconnectFilterFromAllQueries(sUserFilterID);
        }

        /// <summary>
        /// Does the same as SetAllResultsVisible.
        /// </summary>
        public void ShowHiddenResults(string sQueryID)
        {
            m_oStorage.SetAllResultsVisible(sQueryID);
        }

        /// <summary>
        /// Starts a background thumbnail capture for one result unless five are already running, in
        /// which case the request is ignored. Completion removes the item from the running list,
        /// and the finished image is saved and announced through OnRefresh. A failure while
        /// starting is recorded only in m_sError.
        /// </summary>
        public void RunSiteThumbnail(string sUrl, string sResultID, string sQueryID)
        {
            if (m_arlRunningThumnails.Count >= iMaxTumbnails)
                return;

            try
            {
                //Create the web site thumbnail class
                clsWebsiteThumbnailImage sWebsiteThumbnail = new clsWebsiteThumbnailImage();
                //Register the events
                //Raised when the image for the website has been created
                sWebsiteThumbnail.OnEndSearch += new EndSearchEventHandler(SaveThumbnail);
                // This completion callback is what removes the item from the running list; without
                // it, finished captures would keep counting against the limit.
                sWebsiteThumbnail.onSearchCompleted += new  SearchCompletedEventHandler(ThumbnailSearchCompleted);
                sWebsiteThumbnail.OnBeginSearch += new BeginSearchEventHandler(BeginSearchThumbnail);
                //Set the properties
                sWebsiteThumbnail.BrowserHeight = 1024;
                // The virtual browser is 768 wide by 1024 high, and the result is scaled to a 170
                // by 170 thumbnail.
                sWebsiteThumbnail.BrowserWidth = 768;
                sWebsiteThumbnail.ThumbnailHeight = 170;
                sWebsiteThumbnail.ThumbnailWidth = 170;
                sWebsiteThumbnail.QueryID = sQueryID;
                sWebsiteThumbnail.ResultID = sResultID;
                sWebsiteThumbnail.Url = sUrl;
                //Create a new thread
                System.Threading.Thread tWebsiteThumbnail = new System.Threading.Thread(new System.Threading.ThreadStart(sWebsiteThumbnail.GenerateWebSiteThumbnailImage));
                // The capture thread must be STA, and the apartment state has to be set before
                // Start.
                tWebsiteThumbnail.SetApartmentState(System.Threading.ApartmentState.STA);
                // The thread is stored on the item so StopRunThumbanil can abort it later.
                sWebsiteThumbnail.THBThread = tWebsiteThumbnail;
                //Keep the thumbnail in the running collection
                lock (m_arlRunningThumnails)
                    m_arlRunningThumnails.Add(sWebsiteThumbnail);
                // Started only after the item is in the list, so the completion callback can never
                // try to remove it before it has been added.
                tWebsiteThumbnail.Start();
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
            }
        }

        /// <summary>
        /// First flags every running item to stop, then aborts and removes them one by one until
        /// the list is empty. The lock is held the whole time, so completion callbacks wait until
        /// it finishes; any exception is only traced.
        /// </summary>
        public void StopRunThumbanil()
        {
            lock (m_arlRunningThumnails)
            try
            {
                foreach (clsWebsiteThumbnailImage sWebsite in m_arlRunningThumnails)
                {
                    //Stop threads
                    sWebsite.ThreadStopStatus = true;
                }
                while (m_arlRunningThumnails.Count > 0)
                {
                    clsWebsiteThumbnailImage sWebsite = m_arlRunningThumnails[0] as clsWebsiteThumbnailImage;
                    sWebsite.THBThread.Abort();
                    m_arlRunningThumnails.Remove(sWebsite);
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Stops only the captures that belong to one query, counting the matches first and then
        /// aborting and removing them.
        /// </summary>
        public void StopRunThumbanil(string sQueryID)
        {
            lock (m_arlRunningThumnails)
            try
            {
                int iNumberOfAborts = 0;
                foreach (clsWebsiteThumbnailImage sWebsite in m_arlRunningThumnails)
                {
                    //Stop threads
                    if (sWebsite.QueryID == sQueryID)
                    {
                        sWebsite.ThreadStopStatus = true;
                        ++iNumberOfAborts;
                    }
                }
                // The counter ends the outer loop once every matching item has been removed.
                while ((iNumberOfAborts != 0) && (m_arlRunningThumnails.Count != 0))
                {
                    for (int i = 0; i < m_arlRunningThumnails.Count; i++)
                    {
                        clsWebsiteThumbnailImage sWebsite = m_arlRunningThumnails[i] as clsWebsiteThumbnailImage;
                        if(sWebsite.QueryID == sQueryID)
                        {
                            sWebsite.THBThread.Abort();
                            m_arlRunningThumnails.Remove(sWebsite);
                            --iNumberOfAborts;
                            // Removing an item shifts the next one into slot i, so i is stepped
                            // back to check it. For [A(q1), B(q1), C(q2)], stopping q1 removes A
                            // and then B, both at index 0, and leaves C.
                            --i;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs when a capture finishes and removes it under the lock, which frees a slot for
        /// RunSiteThumbnail.
        /// </summary>
        private void ThumbnailSearchCompleted(clsWebsiteThumbnailImage clsThumbnail)
        {
            try
            {
                lock (m_arlRunningThumnails)
                    m_arlRunningThumnails.Remove(clsThumbnail);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        //Once the website thumbnail has been created - save it to the database
        public void SaveThumbnail(string sQueryID, string sResultID, System.Drawing.Bitmap img)
        {
            try
            {
                clsDOMResult oRes = new clsDOMResult(m_oStorage.Database, sResultID);
                oRes.Thumbnail = img;
                oRes.Save();
                _OnRefresh(sQueryID, sResultID, img);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Forwards the start of a capture to OnBeginThumbnail; exceptions, including those from
        /// handlers, are only traced.
        /// </summary>
        public void BeginSearchThumbnail(string sQueryID, string sResultID)
        {
            try
            {
                _OnBeginThumbnail(sQueryID, sResultID);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        public string CreateUrl(clsDOMResult oRes)
        {
            return oRes.URL.StartsWith("http") ? oRes.URL : string.Format("http://{0}/{1}", oRes.Site.URL, oRes.URL);
        }

        /// <summary>
        /// Read without the lock, so the count can change right after it is returned.
        /// </summary>
        public int RunningThumbnailsCount()
        {
            return m_arlRunningThumnails.Count;
        }
    }
}
