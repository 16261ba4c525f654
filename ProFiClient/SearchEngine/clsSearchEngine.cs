/*
 * Runs a search described by a category, a list of sites and search parameters against each site
 * in turn and reports its progress through events. A caller builds the engine (without an ID for a
 * new query, with a query ID to refresh a stored one), checks Error, then calls SetCategory,
 * AddSite, AddSearchParameter, FiltersToApply and SetOwner before ExecuteAll, ActionAll or
 * ExecuteFile. Each run first prepares the query record in InitQuery, then creates one
 * clsTransformation per site whose step events are forwarded as OnProgress. Failures are not
 * thrown to the caller but kept in Error and passed to OnError, and every run ends by calling
 * Close on the shared storage.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace calvoDor.ProFi.SearchEngine
{
    using calvoDor.ProFi.Storage.DOM;
    using calvoDor.ProFi.Storage;
    using calvoDor.ProFi.Transformation;
    using calvoDor.ProFi.Business;

    /// <summary>
    /// handling pro událost při začátku a konci vyhledávání
    /// </summary>
    /// <param name="oBusinessQuery">iBP objekt dotazu</param>
    /// <param name="bIsRefresh">příznak jedná se o obnovení dotazu</param>
    public delegate void BeginAndEndSearchEventHandler(clsBusinessQuery oBusinessQuery, bool bIsRefresh);

    /// <summary>
    /// handling pro událost při začátku a konci vyhledávání na daném webu
    /// </summary>
    /// <param name="sSiteID">iD web</param>
    public delegate void BeginAndEndSearchSiteEventHandler(string sSiteID);
    /// <summary>
    /// Raised once for each transformation step event (request sent, response read, parsed, saved),
    /// so a caller can advance a progress bar sized by GetNumberOfProgressSteps.
    /// </summary>
    public delegate void SearchProgressEventHandler();
    public delegate void SearchEngineOnErrorEventHandler(object oError, string sErrorLocation);

    public class clsSearchEngine
    {
        /// <summary>
        /// Query record handed to every transformation; a new one is filled by InitQuery, a
        /// refreshed one is loaded from storage by its ID.
        /// </summary>
        protected clsDOMQuery m_oQuery;
        protected clsStorage m_oStorage;
        /// <summary>
        /// Each item is string[] { siteID, siteName } added by AddSite; sites run in this list's
        /// order.
        /// </summary>
        protected ArrayList m_arlSites;
        /// <summary>
        /// Each item is string[] { controlID, value, controlType }; the list is given to the query
        /// and also to FriendlySite and GetSiteProperty.
        /// </summary>
        protected ArrayList m_arlSearchParameters;
        /// <summary>
        /// Holds { catID, catName, columns } from SetCategory; InitQuery reads element 0 as CatID
        /// for a new query, so SetCategory must come first.
        /// </summary>
        protected string[] m_aCategory;
        protected string m_sSearchName = "";
        protected string m_sDuplicityCheck = ""; 
        protected bool m_bDebugXSLT;
        protected string m_sUID = "";
        /// <summary>
        /// Filled only while DebugXSLT is true, with string[] { category, xml } pairs from each
        /// site's transformation.
        /// </summary>
        protected ArrayList m_aDebugList;
        /// <summary>
        /// Both flags are checked only between sites, so a site that is already running finishes
        /// before the loop stops.
        /// </summary>
        protected bool m_bCancelled;
        /// <summary>
        /// An empty string means no error. The run methods stop right after InitQuery whenever it
        /// is not empty, and nothing in them clears it, so an error left from an earlier call also
        /// stops the next run unless the caller resets Error.
        /// </summary>
        protected string m_sError = "";
        protected string m_sErrorLocation = "";
        /// <summary>
        /// True only when built from a query ID; InitQuery then saves the stored query with a
        /// higher revision instead of creating a new one.
        /// </summary>
        protected bool m_bIsRefresh;
        protected bool m_bClosingRequested;
        /// <summary>
        /// Form used to Invoke OnBeginSearch and OnEndSearch on its UI thread; it must be set when
        /// those events have handlers.
        /// </summary>
        protected System.Windows.Forms.Form m_fOwner;
        /// <summary>
        /// Enumerated by ExecuteAll and ExecuteSite, so it has to be assigned before ExecuteAll
        /// runs.
        /// </summary>
        protected clsBusinessUserFilter[] m_aFiltersToApply;

        public event BeginAndEndSearchEventHandler OnBeginSearch;
        public event BeginAndEndSearchEventHandler OnEndSearch;
        public event BeginAndEndSearchSiteEventHandler OnBeginSearchSite;
        public event BeginAndEndSearchSiteEventHandler OnEndSearchSite;
        public event SearchProgressEventHandler OnProgress;
        public event SearchEngineOnErrorEventHandler OnError;

        public string SearchName
        {
            get
            {
                return m_sSearchName;
            }
            set
            {
                m_sSearchName = value;
            }
        }

        public string DuplicityCheck
        {
            get
            {
                return m_sDuplicityCheck;
            }
            set
            {
                m_sDuplicityCheck = value;
            }
        }

        public bool DebugXSLT
        {
            get
            {
                return m_bDebugXSLT;
            }
            set
            {
                m_bDebugXSLT = value;
            }
        }

        public string UID
        {
            get
            {
                return m_sUID;
            }
            set
            {
                m_sUID = value;
            }
        }

        public clsDOMQuery Query
        {
            get
            {
                return m_oQuery;
            }
        }

        public int NumberOfSitesInList
        {
            get
            {
                return m_arlSites.Count;
            }
        }

        public ArrayList DebugList
        {
            get
            {
                return m_aDebugList;
            }
        }

        public string[] Category
        {
            get
            {
                return m_aCategory;
            }
        }

        public bool ClosingRequested
        {
            get
            {
                return m_bClosingRequested;
            }
        }

        public string Error
        {
            get
            {
                return m_sError;
            }
            set
            {
                m_sError = value;
            }
        }

        public string ErrorLocation
        {
            get
            {
                return m_sErrorLocation;
            }
            set
            {
                m_sErrorLocation = value;
            }
        }

        public clsBusinessUserFilter[] FiltersToApply
        {
            get
            {
                return m_aFiltersToApply;
            }
            set
            {
                m_aFiltersToApply = value;
            }
        }

        /// <summary>
        /// Has the same effect on the site loops as CancelExecuting, but is also readable through
        /// ClosingRequested.
        /// </summary>
        public void RequestClosing()
        {
            m_bClosingRequested = true;
        }

        /// <summary>
        /// handling ukonceni search engine
        /// </summary>
        public void CancelExecuting()
        {
            m_bCancelled = true;
        }

        /// <summary>
        /// On a failure the error is recorded and InitEngine is skipped, so the site and parameter
        /// lists stay null; callers check Error before using the engine.
        /// </summary>
        public clsSearchEngine()
        {
            m_bIsRefresh = false;

            try
            {
                m_oStorage = new clsStorage();
                m_oQuery = new clsDOMQuery(m_oStorage.Database);
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
            }

            if (m_sError != "")
            {
                m_sErrorLocation = "clsSearchEngine..ctor()";
                return;
            }

            InitEngine();
        }

        /// <summary>
        /// Refresh mode: a query that loads but reports IsInitialized false is treated as an error
        /// just like an exception.
        /// </summary>
        public clsSearchEngine(string sQueryID)
        {
            m_bIsRefresh = true;

            try
            {
                m_oStorage = new clsStorage();
                m_oQuery = new clsDOMQuery(m_oStorage.Database, sQueryID);
                m_sError = m_oQuery.IsInitialized ? "" : "Nepodařilo se načíst dotaz.";
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
            }

            if (m_sError != "")
            {
                m_sErrorLocation = "clsSearchEngine..ctor(string sQueryID)";
                return;
            }

            InitEngine();
        }

        public void SetOwner(System.Windows.Forms.Form fOwningForm)
        {
            m_fOwner = fOwningForm;
        }

        /// <summary>
        /// Creates the lists only after storage and query were set up successfully.
        /// </summary>
        private void InitEngine()
        {
            m_arlSites = new ArrayList();
            m_arlSearchParameters = new ArrayList();
            m_aDebugList = new ArrayList();
        }

        /// <summary>
        /// Copies the engine's settings into the query and stores it. A new query gets category,
        /// user, description, revision 0 and the Source type; a refreshed one keeps its stored
        /// values and only increments Revision (revision 2 is saved as 3). Sites and parameters are
        /// always replaced and the XML parameters rebuilt before Create or Save. A storage
        /// exception is kept in m_sError and sent to OnError, which the caller checks.
        /// </summary>
        private void InitQuery()
        {
            if (!m_bIsRefresh)
            {
                m_oQuery.Category = m_aCategory;
                m_oQuery.CatID = m_aCategory[0];
                m_oQuery.UserID = m_sUID;
                m_oQuery.Revision = 0;
                m_oQuery.QueryType = (int)BusinessQueryType.Source;
                m_oQuery.Description = m_sSearchName;
            }
            else
            {
                m_oQuery.Revision++;
            }

            m_oQuery.SearchParameters = m_arlSearchParameters;
            m_oQuery.Sites = m_arlSites;
            m_oQuery.CreateXMLParameters();

            try
            {
                if (!m_bIsRefresh)
                {
                    // A newly created query is stored as not ready.
                    m_oQuery.Ready = false;
                    m_oQuery.Create();
                }
                else
                {
                    m_oQuery.Save();
                }
            }
            catch (Exception ex)
            {
                this.m_sError = ex.ToString();
                if (OnError != null)
                {
                    OnError(ex, "clsSearchEngine.InitQuery");
                }
            }
        }

        public void SetCategory(string sCatID, string sCatName, string sColumns)
        {
            m_aCategory = new string[] { sCatID, sCatName, sColumns };
        }

        public void AddSite(string sSiteID, string sSiteName)
        {
            m_arlSites.Add(new string[] { sSiteID, sSiteName });            
        }

        public void AddSearchParameter(string sControlID, string sControlValue, string sControlType)
        {
            m_arlSearchParameters.Add(
                new string[] { sControlID, sControlValue, sControlType });
        }

        /// <summary>
        /// Each site counts three steps (request, response, parse) per stored GetList action plus
        /// one. Two sites with 2 and 1 actions give (3*2+1)+(3*1+1) = 11.
        /// </summary>
        public int GetNumberOfProgressSteps()
        {
            int iRetVal = 0;
            string sSiteID;
            foreach (string[] aItem in m_arlSites)
            {
                sSiteID = aItem[0];
                //3x - request, response, parse
                iRetVal += 3*m_oStorage.GetNumberOfActions(sSiteID, "GetList") + 1;
            }
            return iRetVal;
        }

        public void ExecuteAll()
        {
            // Control.Invoke runs the handler on the owner form's thread and waits for it; for a
            // new query the snapshot is taken before InitQuery has filled the query's fields.
            if (OnBeginSearch != null)
                this.m_fOwner.Invoke(new BeginAndEndSearchEventHandler(this.OnBeginSearch),
                new object[] { GetBusinessQuery(), m_bIsRefresh }
                );


            try
            {
                InitQuery();
                // An early return still passes through the finally block, so the storage is closed
                // and OnEndSearch is raised.
                if (m_sError != "") return;

                // Links from any earlier run are removed before the current filters are connected
                // to the query ID, which exists only after InitQuery has created or saved the
                // query.
                m_oStorage.DisconnectAllFiltersFromQuery(m_oQuery.ID);
                // connect all the filters to the query
                foreach (clsBusinessUserFilter bizFilter in m_aFiltersToApply)
                {
                    this.m_oStorage.ConnectFilterWithQuery(
                        bizFilter.ID, m_oQuery.ID
                        );
                }

                foreach (string[] aItem in m_arlSites)
                {
                    // A cancel or close request stops before the next site; the sites already done
                    // keep their results.
                    if (m_bCancelled || m_bClosingRequested)
                    {
                        //canceled
                        break;
                    }
                    ExecuteSite(aItem);
                }
            }
            finally
            {
                // Runs on normal end, early return and exception alike.
                Close();
                if (OnEndSearch != null)
                    this.m_fOwner.Invoke(new BeginAndEndSearchEventHandler(this.OnEndSearch),
                    new object[] { GetBusinessQuery(), m_bIsRefresh }
                    );
            }
        }

        /// <summary>
        /// provedení vyhledávání na jednom webu
        /// </summary>
        /// <param name="sSiteItem"></param>
        private void ExecuteSite(string[] sSiteItem)
        {
            // Searches one site: loads its definition, wires a fresh transformation to this
            // engine's handlers and runs the site's GetList action for the query.
            string sSiteID = sSiteItem[0];
            string sSiteName = sSiteItem[1];

            if (OnBeginSearchSite != null) 
                OnBeginSearchSite(sSiteName);
            
            clsDOMSite oSite;

            try
            {
                oSite = new clsDOMSite(m_oStorage.Database, sSiteID);

                // A missing site definition sets the error and leaves the method before
                // OnEndSearchSite is raised.
                if (!oSite.IsInitialized)
                {
                    m_sError = "Nepodařilo se najít zdroj.";
                    return;
                }
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (OnError != null)
                {
                    OnError(ex, "clsSearchEngine.ExecuteSite: \"new clsDOMSite\"");
                }
                return;
            }

            // connect all the needed filters to the query saved in the storage
            foreach (clsBusinessUserFilter bizFilter in m_aFiltersToApply)
            {
                this.m_oStorage.ConnectFilterWithQuery(
                    bizFilter.ID, m_oQuery.ID
                    );
            }

            // A new transformation is made per site so each gets its own site ID, user agent and
            // event wiring.
            clsTransformation oTransf = new clsTransformation(m_oStorage);
            oTransf.clsTransformationOnRequestSent 
                += new clsTransformationRequestSentEventHandler(this.oTransf_clsTransformationOnRequestSent);
            oTransf.clsTransformationOnResponseRead 
                += new clsTransformationResponseReadEventHandler(this.oTransf_clsTransformationOnResponseRead);
            oTransf.clsTransformationOnParsed 
                += new clsTransformationParsedEventHandler(this.oTransf_clsTransformationOnParsed);
            oTransf.clsTransformationOnSaved 
                += new clsTransformationSavedEventHandler(this.oTransf_clsTransformationOnSaved);
            oTransf.OnError += new clsTransformationOnErrorEventHandler(this.oTransf_OnError);
            oTransf.SetSite(oSite.ID, oSite.UserAgent);
            oTransf.DuplicityCheckSettings = this.m_sDuplicityCheck; ;

            ArrayList aXMLList = new ArrayList();
            ArrayList aCategoryList = new ArrayList();

            try
            {
                // In debug mode the two out lists are paired by index, so aCategoryList must hold
                // at least as many items as aXMLList.
                if (oTransf.Execute(m_oQuery, "", "GetList", m_bDebugXSLT, out aXMLList, out aCategoryList))
                {
                    if (m_bDebugXSLT)
                    {
                        for (int iIndex = 0; iIndex < aXMLList.Count; iIndex++)
                        {
                            m_aDebugList.Add(new string[] { 
                                aCategoryList[iIndex] as string, 
                                aXMLList[iIndex] as string
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (OnError != null)
                {
                    OnError(ex, "clsSearchEngine.ExecuteSite: \"oTransf.Execute\"");
                }
            }

            if (OnEndSearchSite != null) 
                OnEndSearchSite(sSiteName);
        }

        /// <summary>
        /// Feeds an already available HTML stream to the transformation for every site instead of
        /// fetching pages; no begin events are raised, and OnEndSearchSite receives the last site
        /// ID, or "" with no sites.
        /// </summary>
        public void ExecuteFile(Stream oHtmlStream)
        {
            clsTransformation oTransf = null;

            try
            {
                oTransf = new clsTransformation(m_oStorage);
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (OnError != null)
                {
                    OnError(ex, "clsSearchEngine.ExecuteFile");
                }
                return;
            }


            // The query must exist in storage before the transformation can save results to it.
            InitQuery();
            if (m_sError != "") return;

            string sSiteID = "";
            foreach (string[] aItem in m_arlSites)
            {
                sSiteID = aItem[0];
                oTransf.ExecuteFile(m_oQuery, sSiteID, oHtmlStream);
            }

            Close();
            if (OnEndSearchSite != null) 
                OnEndSearchSite(sSiteID);
        }

        public void SetParameters()
        {

        }

        /// <summary>
        /// These four handlers each turn one transformation step into one OnProgress call.
        /// </summary>
        private void oTransf_clsTransformationOnRequestSent()
        {
            if (OnProgress != null)
                this.OnProgress();
        }
        
        private void oTransf_clsTransformationOnResponseRead()
        {
            if (OnProgress != null)
                this.OnProgress();
        }

        private void oTransf_clsTransformationOnParsed()
        {
            if (OnProgress != null)
                this.OnProgress();
        }

        private void oTransf_clsTransformationOnSaved()
        {
            if (OnProgress != null)
                this.OnProgress();
        }

        /// <summary>
        /// Walking backwards keeps RemoveAt from shifting items not yet visited, so every entry
        /// with that ID is removed, duplicates included.
        /// </summary>
        public void RemoveSite(string sSiteID)
        {
            for (int iIndex = m_arlSites.Count - 1; iIndex >= 0; iIndex--)
            {
                string[] aItem = m_arlSites[iIndex] as string[];
                if (aItem != null && aItem[0] == sSiteID)
                {
                    m_arlSites.RemoveAt(iIndex);
                }
            }
        }

        public void Close()
        {
            m_oStorage.Close();
        }

        /// <summary>
        /// Builds a new business wrapper around the current query state on each call.
        /// </summary>
        private clsBusinessQuery GetBusinessQuery()
        {
            return new clsBusinessQuery(m_oQuery);
        }

        /// <summary>
        /// Keeps the error text so the run methods notice it, then forwards the original object and
        /// location to OnError.
        /// </summary>
        private void oTransf_OnError(object oError, string sErrorLocation)
        {
            m_sError = oError.ToString();
            if (OnError != null)
            {
                OnError(oError, sErrorLocation);
            }
        }

        /// <summary>
        /// provedení akce na jednom webu
        /// </summary>
        /// <param name="sSiteItem"></param>
        private void ExecuteAction(string[] sSiteItem)
        {
            string sSiteID = sSiteItem[0];
            string sSiteName = sSiteItem[1];

            if (OnBeginSearchSite != null)
                OnBeginSearchSite(sSiteName);

            clsDOMSite oSite;

            try
            {
                oSite = new clsDOMSite(m_oStorage.Database, sSiteID);

                if (!oSite.IsInitialized)
                {
                    m_sError = "Nepodařilo se najít zdroj.";
                    return;
                }
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (OnError != null)
                {
                    OnError(ex, "clsSearchEngine.ExecuteSite: \"new clsDOMSite\"");
                }
                return;
            }

            clsTransformation oTransf = new clsTransformation(m_oStorage);
            oTransf.clsTransformationOnRequestSent
                += new clsTransformationRequestSentEventHandler(this.oTransf_clsTransformationOnRequestSent);
            oTransf.clsTransformationOnResponseRead
                += new clsTransformationResponseReadEventHandler(this.oTransf_clsTransformationOnResponseRead);
            oTransf.clsTransformationOnParsed
                += new clsTransformationParsedEventHandler(this.oTransf_clsTransformationOnParsed);
            oTransf.clsTransformationOnSaved
                += new clsTransformationSavedEventHandler(this.oTransf_clsTransformationOnSaved);
            oTransf.OnError += new clsTransformationOnErrorEventHandler(this.oTransf_OnError);
            oTransf.SetSite(oSite.ID, oSite.UserAgent);
            oTransf.DuplicityCheckSettings = this.m_sDuplicityCheck; ;

            ArrayList aXMLList = new ArrayList();
            ArrayList aCategoryList = new ArrayList();

            try
            {
                if (oTransf.Execute(m_oQuery, "", "GetAction", m_bDebugXSLT, out aXMLList, out aCategoryList))
                {
                    if (m_bDebugXSLT)
                    {
                        for (int iIndex = 0; iIndex < aXMLList.Count; iIndex++)
                        {
                            m_aDebugList.Add(new string[] { 
                                aCategoryList[iIndex] as string, 
                                aXMLList[iIndex] as string
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (OnError != null)
                {
                    OnError(ex, "clsSearchEngine.ExecuteSite: \"oTransf.Execute\"");
                }
            }

            if (OnEndSearchSite != null)
                OnEndSearchSite(sSiteID);
        }

        /// <summary>
        /// Like ExecuteAll, but filters are only disconnected from the query, never reconnected.
        /// The thread pauses 500 ms after every site and 200 ms after closing the storage before
        /// OnEndSearch.
        /// </summary>
        public void ActionAll()
        {
            if (OnBeginSearch != null)
                this.m_fOwner.Invoke(new BeginAndEndSearchEventHandler(this.OnBeginSearch),
                new object[] { GetBusinessQuery(), m_bIsRefresh }
                );

            try
            {
                InitQuery();
                if (m_sError != "") return;

                m_oStorage.DisconnectAllFiltersFromQuery(m_oQuery.ID);

                foreach (string[] aItem in m_arlSites)
                {
                    if (m_bCancelled || m_bClosingRequested)
                    {
                        //canceled
                        break;
                    }
                    ExecuteAction(aItem);

                    System.Threading.Thread.Sleep(500);
                }
            }
            finally
            {
                Close();
                System.Threading.Thread.Sleep(200);

                if (OnEndSearch != null)
                    this.m_fOwner.Invoke(new BeginAndEndSearchEventHandler(this.OnEndSearch),
                    new object[] { GetBusinessQuery(), m_bIsRefresh }
                    );
            }
        }

        /// <summary>
        /// provede vyhledávání na jednom webu
        /// </summary>
        /// <param name="sSiteID">iD webu</param>
        /// <returns>text odeslaný na web</returns>
        public string ExecuteSite(string sSiteID)
        {
            if (this.OnBeginSearchSite != null)
                this.OnBeginSearchSite("");

            clsDOMSite oSite;

            try
            {
                oSite = new clsDOMSite(m_oStorage.Database, sSiteID);

                if (!oSite.IsInitialized)
                {
                    m_sError = "Nepodařilo se najít zdroj.";
                    return null;
                }
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (OnError != null)
                {
                    OnError(ex, "clsSearchEngine.ExecuteSite: \"new clsDOMSite\"");
                }
                return null;
            }

            clsTransformation oTransf = new clsTransformation(m_oStorage);
            oTransf.SetSite(oSite.ID, oSite.UserAgent);

            string sResult = null;
            try
            {
                sResult = oTransf.FriendlySite(m_arlSearchParameters);
            }
            catch (Exception ex)
            {
                m_sError = ex.ToString();
                if (OnError != null)
                {
                    OnError(ex, "clsSearchEngine.ExecuteSite: \"oTransf.Execute\"");
                }
            }

            if (OnEndSearchSite != null)
                OnEndSearchSite(sSiteID);

            return sResult;
        }
        /// <summary>
        /// Has no error handling, so exceptions from loading the site or the transformation reach
        /// the caller. The list from GetSiteProperty must hold at least three items: result, post
        /// data and header, in that order.
        /// </summary>
        public string GetSiteProperty(string sSiteID,out string sPost, out string sHeader)
        {
            string sResult = "";
            clsDOMSite oSite = new clsDOMSite(m_oStorage.Database, sSiteID);

            clsTransformation oTransf = new clsTransformation(m_oStorage);
            oTransf.SetSite(oSite.ID, oSite.UserAgent);
            ArrayList aRetVal = oTransf.GetSiteProperty(m_arlSearchParameters);
            sResult = aRetVal[0].ToString();
            sPost = aRetVal[1].ToString();
            sHeader = aRetVal[2].ToString();
            return sResult;
        }
    }
}
