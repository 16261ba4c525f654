/*
 * Maps one Query row, whose saved search settings are kept in memory as a category array, a list
 * of sites and a list of search parameters. These are turned into an XML string by
 * CreateXMLParameters and read back by SetParametersFromXML, and that string is the value stored
 * in the settings column. Save and Create write m_sSettingsAsXML as it stands, so
 * CreateXMLParameters has to run first or the stored XML will not match the lists. The ID
 * constructor parses the XML right after the base constructor runs. Load refreshes only the
 * string, not the lists. Deleting a query deletes its results collection first, and the query row
 * only if that succeeds.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections;

namespace calvoDor.ProFi.Storage.DOM
{
    /// <summary>
    /// Summary description for clsDOMQuery.
    /// </summary>
    public class clsDOMQuery : clsDOMObject
    {
        private string m_sDescription = "";
        private string m_sSettings = "";
        private int m_iQueryType;
        private string m_sUserID = "";
        private int m_iNumberOfResults;
        /// <summary>
        /// Created and Refreshed default to the time the object is built, so a new query gets real
        /// timestamps even if neither is set.
        /// </summary>
        private DateTime m_dCreated = DateTime.Now;
        private DateTime m_dRefreshed = DateTime.Now;
        /// <summary>
        /// Serialized form of the category, sites and parameters. Its setter does not set
        /// m_bIsChanged.
        /// </summary>
        private string m_sSettingsAsXML;
        /// <summary>
        /// Expected layout is {ID, Name, Columns}, and element 0 is kept equal to m_sCatID.
        /// </summary>
        protected string[] m_aCategory;
        private Boolean m_bReady = true;
        /// <summary>
        /// Each entry is a string[2] of {ID, Name}; CreateXMLParameters casts every entry to
        /// string[].
        /// </summary>
        protected ArrayList m_arlSites = new ArrayList();
        /// <summary>
        /// Each entry is a string[3] of {ControlID, Value, ControlType}.
        /// </summary>
        protected ArrayList m_arlSearchParameters = new ArrayList();
        protected string m_sCatID = "";
        protected string m_sGridColumnWidthsAsSingleString = "";
        protected string m_sGridSort = "";

        private clsDOMResultCollection m_oResults;

        #region PROPERTIES

        public string Description
        {
            get { return m_sDescription; }
            set { m_bIsChanged = true; m_sDescription = value; }
        }

        public string Settings
        {
            get { return m_sSettings; }
            set { m_bIsChanged = true; m_sSettings = value; }
        }

        public string UserID
        {
            get { return m_sUserID; }
            set { m_bIsChanged = true; m_sUserID = value; }
        }

        public int QueryType
        {
            get { return m_iQueryType; }
            set { m_bIsChanged = true; m_iQueryType = value; }
        }

        public int NumberOfResults
        {
            get { return m_iNumberOfResults; }
            set { m_bIsChanged = true; m_iNumberOfResults = value; }
        }

        public DateTime Created
        {
            get { return m_dCreated; }
            set { m_bIsChanged = true; m_dCreated = value; }
        }

        public DateTime Refreshed
        {
            get { return m_dRefreshed; }
            set { m_bIsChanged = true; m_dRefreshed = value; }
        }

        public string SettingsAsXML
        {
            get { return m_sSettingsAsXML; }
            set { m_sSettingsAsXML = value; }
        }

        public string CatID
        {
            get { return m_sCatID; }
            set { m_sCatID = value; }
        }

        public string[] Category
        {
            get { return m_aCategory; }
            // The category ID is taken from element 0, so a null array throws
            // NullReferenceException and an empty one throws IndexOutOfRangeException before
            // m_sCatID changes.
            set { m_bIsChanged = true; m_aCategory = value; m_sCatID = value[0]; }
        }

        public bool Ready
        {
            get { return m_bReady; }
            set { m_bReady = value; }
        }

        public ArrayList Sites
        {
            get { return m_arlSites; }
            set { m_arlSites = value; }
        }

        public ArrayList SearchParameters
        {
            get { return m_arlSearchParameters; }
            set { m_arlSearchParameters = value; }
        }

        public string GridSort
        {
            get { return m_sGridSort; }
            set { m_sGridSort = value; }
        }

        #endregion

        #region INIT
        public clsDOMQuery(clsDatabase oDatabase) : base(oDatabase)
        {

        }

        public clsDOMQuery(clsDatabase oDatabase, string sID) : base(oDatabase, sID)
        {
            SetParametersFromXML();
        }

        protected override void InitInternal()
        {
            m_sPKPrefix = "QRY";
            m_sTableName = "Query";

            // Runs after the prefix and table name are set and before the extra columns are added,
            // the same order as the other DOM objects.
            base.InitInternal();

            m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_DESCRIPTION", System.Type.GetType("System.String")));
            m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_SETTINGS", System.Type.GetType("System.String")));
            // QueryType is stored in the _FAV column; Save, Create and Load all map it there.
            m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_FAV", System.Type.GetType("System.Int32")));
            m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_CREATED", System.Type.GetType("System.DateTime")));
            m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_REFRESHED", System.Type.GetType("System.DateTime")));
            m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_CAT_ID", System.Type.GetType("System.String")));
            m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_READY", System.Type.GetType("System.Boolean")));
            m_oColumns.Add(new clsDOMObjectColumn("USR_ID", System.Type.GetType("System.Guid")));
            m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_GRID_SORT", System.Type.GetType("System.String")));
        }
        #endregion

        #region IO
        /// <summary>
        /// The column values written here and in Create must match, one for one, the columns added
        /// in InitInternal.
        /// </summary>
        public override bool Save(string sID)
        {
            m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value = m_sDescription;
            // Writes the cached XML, not the lists, so changes to Sites or SearchParameters
            // persist only after CreateXMLParameters.
            m_oColumns[m_sPKPrefix + "_SETTINGS"].Value = m_sSettingsAsXML;
            m_oColumns[m_sPKPrefix + "_FAV"].Value = m_iQueryType;
            m_oColumns[m_sPKPrefix + "_CREATED"].Value = m_dCreated;
            m_oColumns[m_sPKPrefix + "_REFRESHED"].Value = m_dRefreshed;
            m_oColumns[m_sPKPrefix + "_CAT_ID"].Value = m_sCatID;
            m_oColumns[m_sPKPrefix + "_READY"].Value = m_bReady;
            m_oColumns["USR_ID"].Value = m_sUserID;
            m_oColumns[m_sPKPrefix + "_GRID_SORT"].Value = m_sGridSort;

            return base.Save(sID);
        }

        public override bool Create(string sID)
        {
            m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value = m_sDescription;
            m_oColumns[m_sPKPrefix + "_SETTINGS"].Value = m_sSettingsAsXML;
            m_oColumns[m_sPKPrefix + "_FAV"].Value = m_iQueryType;
            m_oColumns[m_sPKPrefix + "_CREATED"].Value = m_dCreated;
            m_oColumns[m_sPKPrefix + "_REFRESHED"].Value = m_dRefreshed;
            m_oColumns[m_sPKPrefix + "_CAT_ID"].Value = m_sCatID;
            m_oColumns[m_sPKPrefix + "_READY"].Value = m_bReady;
            m_oColumns["USR_ID"].Value = m_sUserID;
            m_oColumns[m_sPKPrefix + "_GRID_SORT"].Value = m_sGridSort;

            return base.Create(sID);
        }


        /// <summary>
        /// The fields are filled only when the base load succeeds. A null column value makes
        /// ToString throw NullReferenceException and makes the DateTime casts throw as well. The
        /// lists are not rebuilt here; call SetParametersFromXML afterwards.
        /// </summary>
        public override bool Load(string sID)
        {
            bool b = base.Load(sID);

            if (b)
            {
                m_sDescription = m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value.ToString();
                m_sSettingsAsXML = m_oColumns[m_sPKPrefix + "_SETTINGS"].Value.ToString();
                m_dCreated = (DateTime)m_oColumns[m_sPKPrefix + "_CREATED"].Value;
                m_dRefreshed = (DateTime)m_oColumns[m_sPKPrefix + "_REFRESHED"].Value;
                m_sCatID = m_oColumns[m_sPKPrefix + "_CAT_ID"].Value.ToString();
                m_sUserID = m_oColumns["USR_ID"].Value.ToString();
                // Convert.ToInt32 and Convert.ToBoolean turn null into 0 and false.
                m_iQueryType = Convert.ToInt32(m_oColumns[m_sPKPrefix + "_FAV"].Value);
                m_bReady = Convert.ToBoolean(m_oColumns[m_sPKPrefix + "_READY"].Value);
                m_sGridSort = m_oColumns[m_sPKPrefix + "_GRID_SORT"].Value.ToString();
            }

            return b;
        }

        #endregion

        /// <summary>
        /// Builds a new collection each call, keyed by this query's ID.
        /// </summary>
        public clsDOMResultCollection GetResults()
        {
            return new clsDOMResultCollection(m_oDatabase, ID);
        }

        public override bool Delete(string sID)
        {
            bool bOK = true;

            clsDOMResultCollection oResults = GetResults();
            // The && short-circuits, so if deleting the results returns false the query row is
            // left in place and false is returned.
            bOK = bOK && oResults.Delete();

            bOK = bOK && base.Delete(sID);

            return bOK;
        }

        /// <summary>
        /// Loads the result row by its ID, adds one to its hit count, saves it and returns the new
        /// count; a row with Hit 4 is saved with 5 and 5 is returned.
        /// </summary>
        public int IncrementHit(string sRowID)
        {
            clsDOMResult oResult = new clsDOMResult(Database, sRowID);
            oResult.Hit = oResult.Hit + 1;
            oResult.Save();

            return oResult.Hit;
        }

        /// <summary>
        /// Builds a QuerySettings document with Category, Sites and Parameters children.
        /// m_aCategory must be set and have at least three elements, or this throws before
        /// m_sSettingsAsXML changes. Example: one site {"7","A"} becomes a Site element with ID="7"
        /// and Name="A".
        /// </summary>
        public void CreateXMLParameters()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode oRoot = xmlDoc.AppendChild(xmlDoc.CreateElement("QuerySettings"));
            XmlNode oCategNode = oRoot.AppendChild(xmlDoc.CreateElement("Category"));
            XmlNode oSitesNode = oRoot.AppendChild(xmlDoc.CreateElement("Sites"));
            XmlNode oParamsNode = oRoot.AppendChild(xmlDoc.CreateElement("Parameters"));

            XmlAttribute oAttr;

            oAttr = xmlDoc.CreateAttribute("ID");
            oAttr.Value = m_aCategory[0];
            oCategNode.Attributes.Append(oAttr);

            oAttr = xmlDoc.CreateAttribute("Name");
            oAttr.Value = m_aCategory[1];
            oCategNode.Attributes.Append(oAttr);

            oAttr = xmlDoc.CreateAttribute("Columns");
            oAttr.Value = m_aCategory[2];
            oCategNode.Attributes.Append(oAttr);

            foreach (string[] aSite in m_arlSites)
            {
                XmlNode oSiteNode = oSitesNode.AppendChild(xmlDoc.CreateElement("Site"));
                oAttr = xmlDoc.CreateAttribute("ID");
                oAttr.Value = aSite[0];
                oSiteNode.Attributes.Append(oAttr);

                oAttr = xmlDoc.CreateAttribute("Name");
                oAttr.Value = aSite[1];
                oSiteNode.Attributes.Append(oAttr);
            }

            foreach (string[] aParam in m_arlSearchParameters)
            {
                XmlNode oParamNode = oParamsNode.AppendChild(xmlDoc.CreateElement("Parameter"));
                oAttr = xmlDoc.CreateAttribute("ControlID");
                oAttr.Value = aParam[0];
                oParamNode.Attributes.Append(oAttr);

                oAttr = xmlDoc.CreateAttribute("Value");
                oAttr.Value = aParam[1];
                oParamNode.Attributes.Append(oAttr);

                oAttr = xmlDoc.CreateAttribute("ControlType");
                oAttr.Value = aParam[2];
                oParamNode.Attributes.Append(oAttr);
            }

            // Replaces the cached XML outright; the object is not marked as changed.
            m_sSettingsAsXML = xmlDoc.OuterXml;
        }

        /// <summary>
        /// A null or empty XML string leaves the category and lists untouched.
        /// </summary>
        public void SetParametersFromXML()
        {
            if (m_sSettingsAsXML != null && m_sSettingsAsXML != "")
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external entities or DTDs referenced by the stored XML are not
                // fetched.
                xmlDoc.XmlResolver = null;
                // Parsing happens before the lists are cleared, so malformed XML throws
                // XmlException and leaves the existing lists intact.
                xmlDoc.InnerXml = m_sSettingsAsXML;

                m_arlSites.Clear();
                m_arlSearchParameters.Clear();

                // Once the lists are cleared, a missing Category, Sites or Parameters node or
                // attribute throws NullReferenceException and leaves them partly filled.
                XmlNode oCategNode = xmlDoc.SelectSingleNode("QuerySettings/Category");
                string[] aCategory = new string[3];
                aCategory[0] = oCategNode.Attributes["ID"].Value;
                aCategory[1] = oCategNode.Attributes["Name"].Value;
                aCategory[2] = oCategNode.Attributes["Columns"].Value;
                m_aCategory = aCategory;
                // Keeps CatID in step with the parsed category, just as the Category setter does.
                m_sCatID = m_aCategory[0];

                foreach (XmlNode oSiteNode in xmlDoc.SelectSingleNode("QuerySettings/Sites").ChildNodes)
                {
                    m_arlSites.Add(new string[] {oSiteNode.Attributes["ID"].Value, oSiteNode.Attributes["Name"].Value});
                }

                foreach (XmlNode oParamNode in xmlDoc.SelectSingleNode("QuerySettings/Parameters").ChildNodes)
                {
                    m_arlSearchParameters.Add(new string[] { oParamNode.Attributes["ControlID"].Value, oParamNode.Attributes["Value"].Value, oParamNode.Attributes["ControlType"].Value });
                }
            }
        }
    }
}
