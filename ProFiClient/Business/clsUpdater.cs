/*
 * Brings local application files and database tables up to the versions described by a remote
 * update list. Construction picks the base URL, prepares the application data folder and an
 * emptied Update staging folder, and loads the list into m_oListOfFilesToUpdate.
 * GetNumberOfFilesToUpdate and GetNumberOfDatabaseTablesToUpdate compare remote timestamps with
 * local ones and set NeedsUpdating="True" on outdated entries in place. UpdateApplicationFiles
 * acts only on entries carrying that mark. Files are downloaded to staging and then copied into
 * place with a .timestamp sidecar, table rows are inserted or updated through positional
 * parameters, and each outcome is reported to the owner form through UpdatedAFile before
 * UpdateFinished is raised.
 */
using System;
using System.Text;
using System.IO;

using System.Xml;
using System.Windows.Forms;
using System.Data.OleDb;
using calvoDor.ProFi.Storage;

namespace calvoDor.ProFi.Business
{
    public class clsUpdater
    {
        // Protected properties
        protected string m_sBaseUrlForUpdate = "";
        /// <summary>
        /// Sentinel that GetTimestampOfLocalFile returns when a sidecar can't be read, so the file
        /// compares unequal to list timestamps and counts as outdated.
        /// </summary>
        protected DateTime m_dtInvalidTimestamp;
        protected string m_sApplicationDataDirectory = "";
        protected string m_sUpdateDirectory = "";
        protected string m_sErrorMessage = "";
        /// <summary>
        /// Holds the XML node lists for files and tables; the counting methods write NeedsUpdating
        /// into these nodes and UpdateApplicationFiles reads it back from the same nodes.
        /// </summary>
        protected clsListOfFilesToUpdate m_oListOfFilesToUpdate;
        /// <summary>
        /// Both events are raised through Invoke on this form, so it has to be set before
        /// UpdateApplicationFiles whenever handlers are attached.
        /// </summary>
        protected Form m_fOwner;
        protected clsDatabase m_oDatabase;

        /// <summary>
        /// Raised once per processed entry, with text of the form "path ... outcome".
        /// </summary>
        public event delUpdatedAFile UpdatedAFile;
        public event delUpdateFinished UpdateFinished;

        public string ErrorMessage
        {
            get { return m_sErrorMessage; }
        }

        public Form OwnerForm
        {
            get { return m_fOwner; }
            set { m_fOwner = value; }
        }

        public clsUpdater()
        {
            ConstructorBody(null);
        }

        public clsUpdater(string sBaseUrlForUpdate)
        {
            ConstructorBody(sBaseUrlForUpdate);
        }

        /// <summary>
        /// Shared by both constructors; a null or empty URL falls back to the built-in default base
        /// address.
        /// </summary>
        protected void ConstructorBody(string sBaseUrlForUpdate)
        {
            m_oDatabase = new clsDatabase();

            m_sBaseUrlForUpdate = String.IsNullOrEmpty(sBaseUrlForUpdate) ? "http://203.0.113.10/PWO/Update/" : sBaseUrlForUpdate;
            m_dtInvalidTimestamp = DateTime.Parse("01.01.1900 00:00:00");
            m_sApplicationDataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Professional Web Orchestra");
            m_sUpdateDirectory = Path.Combine(m_sApplicationDataDirectory, "Update");
            // The Update folder is deleted and recreated here, so each updater instance starts
            // with an empty staging folder.
            CheckApplicationDirectories();
            
            m_oListOfFilesToUpdate = new clsListOfFilesToUpdate(m_sBaseUrlForUpdate, m_sApplicationDataDirectory);
            // Holds only problems from loading the list; later failures travel in the UpdatedAFile
            // messages instead.
            m_sErrorMessage=m_oListOfFilesToUpdate.ErrorMessage;
        }

        /// <summary>
        /// Checks if there are all nessecery directories, if not, creates them.
        /// </summary>
        public void CheckApplicationDirectories()
        {
            if (!Directory.Exists(m_sApplicationDataDirectory))
                Directory.CreateDirectory(m_sApplicationDataDirectory);

            // Deleted recursively so that downloads left over from an earlier run don't remain.
            if (Directory.Exists(m_sUpdateDirectory))
                Directory.Delete(m_sUpdateDirectory, true);

            Directory.CreateDirectory(m_sUpdateDirectory);
        }
        /// <summary>
        /// Gets number of files which need updating
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfFilesToUpdate()
        {
            int iNumberOfFiles = 0;

            // With no file list the count stays 0. Every entry must carry the Directory, Name,
            // Timestamp and NeedsUpdating attributes, or reading .Value on a missing one throws.
            if (m_oListOfFilesToUpdate.XmlListOfFilesToUpdate != null)
                foreach(XmlNode xmlNode in m_oListOfFilesToUpdate.XmlListOfFilesToUpdate)
                {
                    string sDirectory = xmlNode.Attributes["Directory"].Value;
                    string sName = xmlNode.Attributes["Name"].Value;
                    DateTime dtTimestamp = DateTime.Parse(xmlNode.Attributes["Timestamp"].Value);
                    bool bToUpdate = true;

                    // For example, Directory "bin/x" and Name "a.dll" give <appdata>\bin\x\a.dll
                    // with the sidecar a.dll.timestamp next to it.
                    string sLocalDirectory = Path.Combine(m_sApplicationDataDirectory, sDirectory.Replace("/", "\\"));
                    string sLocalFile = Path.Combine(sLocalDirectory, sName);
                    string sLocalFileTimestamp = sLocalFile + ".timestamp";

                    // A file is up to date only when the file and its sidecar both exist and the
                    // sidecar time equals the list Timestamp exactly; any missing piece or
                    // unreadable sidecar leaves bToUpdate true.
                    if (File.Exists(sLocalFile) && File.Exists(sLocalFileTimestamp))
                    {
                        DateTime dtLocalTimestamp = GetTimestampOfLocalFile(sLocalFile);

                        if (dtLocalTimestamp == dtTimestamp)
                            bToUpdate = false;
                    }

                    if (bToUpdate)
                    {
                        iNumberOfFiles++;
                        // Entries found current keep whatever NeedsUpdating value the list itself
                        // supplied.
                        xmlNode.Attributes["NeedsUpdating"].Value = "True";
                    }
                }

            return iNumberOfFiles;
        }

        public int GetNumberOfDatabaseTablesToUpdate()
        {
            // The local version of each table is one row in Table_Update_Version, keyed by table
            // name.
            int iNumberOfTables = 0;
            if (m_oListOfFilesToUpdate.XmlListOfTablesToUpdate != null)
                foreach (XmlNode xmlNode in m_oListOfFilesToUpdate.XmlListOfTablesToUpdate)
                {
                    string sTableName = xmlNode.Attributes["Name"].Value;
                    string sTimestampWeb = xmlNode.Attributes["TIMESTAMP"].Value;

                    string sTimestampLocal = null;
                    // Single quotes in the name are doubled so the name stays inside the string
                    // literal.
                    string sSql = "SELECT [TABLE_NAME], [TIMESTAMP] FROM [Table_Update_Version] WHERE [TABLE_NAME] = '" + sTableName.Replace("'", "''") + "'";

                    OleDbDataReader oReader = m_oDatabase.OpenReader(sSql);
                    // If there is no reader or no matching row, sTimestampLocal stays null, which
                    // differs from any list value, so the table is counted.
                    if (oReader != null && oReader.Read())
                        sTimestampLocal = oReader["TIMESTAMP"].ToString();
                    if (oReader != null)
                        oReader.Close();

                    // The comparison is on text, so both sides are seen as equal only when they
                    // are written in the same format.
                    if (sTimestampLocal != sTimestampWeb)
                    {
                        iNumberOfTables++;
                        xmlNode.Attributes["NeedsUpdating"].Value = "True";
                    }
                }

            return iNumberOfTables;
        }

        /// <summary>
        /// Builds a quoted "year-MM-dd HH:mm:ss" literal: the year is written unpadded and every
        /// other part is padded to two digits, so month 3 becomes 03.
        /// </summary>
        protected string ConvertDateTimeFromDotNetToSql(string sDateTime)
        {
            DateTime dtInputDateTime = DateTime.Parse(sDateTime);
            return "'" + dtInputDateTime.Year.ToString() + "-" + dtInputDateTime.Month.ToString("00") + "-" + dtInputDateTime.Day.ToString("00") +
                " " + dtInputDateTime.Hour.ToString("00") +":"+ dtInputDateTime.Minute.ToString("00") +":" +dtInputDateTime.Second.ToString("00")+"'";
        }

        /// <summary>
        /// Downloads and copies new versions of applecation files and database to local datasource.
        /// </summary>
        public void UpdateApplicationFiles()
        {
            // Every path below reassigns this status before it is reported.
            string sSuccesMessage = "???";

            // file update
            foreach (XmlNode xmlNode in m_oListOfFilesToUpdate.XmlListOfFilesToUpdate)
            {
                if (xmlNode.Attributes["NeedsUpdating"].Value == "True")
                {
                    string sDirectory = xmlNode.Attributes["Directory"].Value;
                    string sName = xmlNode.Attributes["Name"].Value;
                    try
                    {
                        // the file goes into the application's folder and nowhere else
                        string sFullPath = Path.GetFullPath(Path.Combine(m_sApplicationDataDirectory, (sDirectory + "/" + sName).Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar)));
                        // After slashes are normalized and ".." segments are resolved, the target
                        // must lie strictly below the application data folder, and Name may
                        // contain no slash. A Directory of ".." resolves to the parent folder and
                        // is rejected here; the exception is caught below, so the entry is
                        // reported as failed.
                        if (!sFullPath.StartsWith(Path.GetFullPath(m_sApplicationDataDirectory) + Path.DirectorySeparatorChar) || sName.IndexOfAny(new char[] { '/', '\\' }) >= 0)
                            throw new Exception("soubor mimo složku aplikace");

                        // The file is downloaded to staging under its bare name first, so an
                        // existing local file is replaced only after a successful download.
                        string sDownloadFilePath = Path.Combine(m_sUpdateDirectory, sName);

                        string sResultStatus = clsDownloadUtility.DownloadFile(m_sBaseUrlForUpdate + sDirectory + "/" + sName, sDownloadFilePath);

                        // An empty result means success; any other text describes the error, and
                        // the local file is left as it was.
                        if (sResultStatus != "")
                            sSuccesMessage = "chyba při stahování: " + sResultStatus;
                        else
                        {
                            DateTime dtTimestamp = DateTime.Parse(xmlNode.Attributes["Timestamp"].Value);
                            string sLocalDirectory = Path.Combine(m_sApplicationDataDirectory, sDirectory.Replace("/", "\\"));
                            string sLocalFile = Path.Combine(sLocalDirectory, sName);
                            string sLocalFileTimestamp = sLocalFile + ".timestamp";

                            if (!Directory.Exists(sLocalDirectory))
                                Directory.CreateDirectory(sLocalDirectory);

                            // File.Copy is called without overwrite and throws if the target
                            // exists, so the old file and its sidecar are removed first.
                            if (File.Exists(sLocalFile))
                                File.Delete(sLocalFile);
                            if (File.Exists(sLocalFileTimestamp))
                                File.Delete(sLocalFileTimestamp);

                            File.Copy(sDownloadFilePath, sLocalFile);
                            File.Delete(sDownloadFilePath);

                            //Save timestamp
                            XmlDocument xml = new XmlDocument();
                            // The sidecar is a root Timestamp element with a Value attribute,
                            // which GetTimestampOfLocalFile reads back.
                            XmlNode timestamp = xml.AppendChild(xml.CreateElement("Timestamp"));
                            XmlAttribute xmlValueAttribute = xml.CreateAttribute("Value");
                            xmlValueAttribute.Value = dtTimestamp.ToString();
                            timestamp.Attributes.Append(xmlValueAttribute);
                            xml.Save(sLocalFile + ".timestamp");

                            sSuccesMessage = "stažení nové verze";
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, a rejected path included, affects only this entry; the
                        // loop goes on with the next one.
                        sSuccesMessage = "chyba při aktualizaci: " + ex.Message;
                    }

                    if (UpdatedAFile != null)
                    {
                        sSuccesMessage = sDirectory.Replace("/", "\\") + "\\" + sName + " ... " + sSuccesMessage;
                        // Control.Invoke runs the handler on the owner form's UI thread and waits
                        // until it returns.
                        m_fOwner.Invoke(UpdatedAFile, sSuccesMessage);
                    }
                }

            }

            // database update
            foreach (XmlNode xmlNode in m_oListOfFilesToUpdate.XmlListOfTablesToUpdate)
            {
                // A table entry carries Name, TIMESTAMP and Columns; its child nodes are rows
                // whose attributes are named after the columns and hold values written as SQL
                // literals.
                if (xmlNode.Attributes["NeedsUpdating"].Value == "True")
                {
                    string sTableName = xmlNode.Attributes["Name"].Value;
                    DateTime dtTimestamp = Convert.ToDateTime(xmlNode.Attributes["TIMESTAMP"].Value);
                    OleDbDataReader oReader = null;
                    
                    try
                    {
                        // the names stand in brackets, the values go as parameters
                        if ((sTableName + xmlNode.Attributes["Columns"].Value).Contains("]"))
                            throw new Exception("neplatný název tabulky nebo sloupce");

                        // For example, "ID:X;NAME:Y;TIMESTAMP:DATE" makes ID the key. Only the
                        // part before the colon is used as a name, and the full text matters only
                        // for the TIMESTAMP:DATE check.
                        string[] aColumns = xmlNode.Attributes["Columns"].Value.Split(';');

                        // get PRIMARY column
                        string sPrimary = aColumns[0].Split(':')[0];


                        // A reader is opened for each row and closed before the next row, and the
                        // row's key value is passed as a parameter.
                        foreach (XmlNode xmlTableUpdateRow in xmlNode.ChildNodes)
                        {
                            string sPrimaryValue=xmlTableUpdateRow.Attributes[sPrimary].Value;
                            string sRemoteTimestamp=xmlTableUpdateRow.Attributes["TIMESTAMP"].Value;

                            oReader = m_oDatabase.OpenReader("SELECT * FROM [" + sTableName + "] WHERE [" + sPrimary + "] = ?", ParameterFromSqlLiteral(sPrimaryValue));

                            if (oReader.Read()) // local sql row exists
                            {
                                // An existing row is rewritten only when its TIMESTAMP text
                                // differs from the row's TIMESTAMP attribute; otherwise it is left
                                // untouched.
                                if (oReader["TIMESTAMP"].ToString() != xmlTableUpdateRow.Attributes["TIMESTAMP"].Value) // timestamps differ
                                {
                                    // update
                                    StringBuilder sbUpdate = new StringBuilder("UPDATE [" + sTableName + "] SET ");
                                    // The SET list covers every column except the key, and the "?"
                                    // markers are positional. With three columns, slots 0 and 1
                                    // take columns 1 and 2, and slot 2 takes the key for the WHERE
                                    // clause.
                                    object[] aValues = new object[aColumns.Length];
                                    for (int i=1; i < aColumns.Length; i++)
                                    {
                                        if (i > 1)
                                            sbUpdate.Append(", ");

                                        sbUpdate.Append("[" + aColumns[i].Split(':')[0] + "] = ?");

                                        // The timestamp column is filled from the row's TIMESTAMP
                                        // attribute, parsed as a DateTime rather than as a
                                        // literal.
                                        if (aColumns[i] == "TIMESTAMP:DATE")
                                            aValues[i - 1] = DateTime.Parse(xmlTableUpdateRow.Attributes["TIMESTAMP"].Value);
                                        else
                                            aValues[i - 1] = ParameterFromSqlLiteral(xmlTableUpdateRow.Attributes[aColumns[i].Split(':')[0]].Value);   
                                    }
                                    
                                    sbUpdate.Append(" WHERE [" + sPrimary + "] = ?");
                                    aValues[aColumns.Length - 1] = ParameterFromSqlLiteral(sPrimaryValue);
                                    m_oDatabase.Execute(sbUpdate.ToString(), aValues);
                                    // Execute reports a failure through ErrorMessage rather than
                                    // by throwing; turning it into an exception stops this table's
                                    // remaining rows.
                                    if (m_oDatabase.ErrorMessage != "")
                                        throw new Exception(m_oDatabase.ErrorMessage);
                                }
                            }
                            else
                            {
                                // insert
                                StringBuilder sbInsert = new StringBuilder("INSERT INTO [" + sTableName + "] (");

                                // An insert lists every column, the key included, and uses the
                                // same order for the names and for the parameter values.
                                for (int i = 0; i < aColumns.Length; i++ )
                                {
                                    if (i > 0)
                                        sbInsert.Append(", ");
                                    
                                    sbInsert.Append("[" + aColumns[i].Split(':')[0] + "]");
                                }

                                sbInsert.Append(") VALUES (");
                                object[] aValues = new object[aColumns.Length];
                                for (int i = 0; i < aColumns.Length; i++)
                                {
                                    if (i > 0)
                                        sbInsert.Append(", ");
                                    sbInsert.Append("?");

                                    if (aColumns[i] == "TIMESTAMP:DATE")
                                        aValues[i] = DateTime.Parse(xmlTableUpdateRow.Attributes["TIMESTAMP"].Value);
                                    else
                                        aValues[i] = ParameterFromSqlLiteral(xmlTableUpdateRow.Attributes[aColumns[i].Split(':')[0]].Value);
                                }

                                sbInsert.Append(")");
                                m_oDatabase.Execute(sbInsert.ToString(), aValues);
                                if (m_oDatabase.ErrorMessage != "")
                                    throw new Exception(m_oDatabase.ErrorMessage);
                            }

                            oReader.Close();
                            oReader.Dispose();
                        }
                        OleDbDataReader oRead = m_oDatabase.OpenReader("SELECT ["+sPrimary+"] FROM ["+ sTableName +"]");
                        while (oRead.Read())
                        {
                        }
                        oRead.Close();
                        oRead.Dispose();

                        // the table is current once all its rows are
                        m_oDatabase.Execute("UPDATE [Table_Update_Version] SET [TIMESTAMP] = ? WHERE [TABLE_NAME] = ?", dtTimestamp, sTableName);
                        // This status and the version update just above are reached only when no
                        // row threw, so a table with a failed row keeps its old version and shows
                        // up as outdated on the next check.
                        sSuccesMessage = "aktualizace tabulky";
                    }
                    catch (Exception ex)
                    {
                        // Closes a reader that was left open by a row that threw before its Close
                        // call.
                        if (oReader != null && !oReader.IsClosed)
                            oReader.Close();
                        sSuccesMessage = "chyba při aktualizaci: " + ex.Message;
                    }

                    if (UpdatedAFile != null)
                    {
                        sSuccesMessage = sTableName + " ... " + sSuccesMessage;
                        m_fOwner.Invoke(UpdatedAFile, sSuccesMessage);
                    }
                }
            }

            // Raised once, after the file and table loops, on the owner form's thread.
            if (UpdateFinished != null)
                m_fOwner.Invoke(UpdateFinished);
        }

        /// <summary>
        /// A value of the update list, written as an SQL literal ('text', {guid}, NULL or a number), as a parameter.
        /// </summary>
        protected object ParameterFromSqlLiteral(string sLiteral)
        {
            // For example, "'it''s'" becomes it's. A lone "'" is only one character long, so it is
            // not stripped and passes through unchanged.
            if (sLiteral.Length > 1 && sLiteral.StartsWith("'") && sLiteral.EndsWith("'"))
                return sLiteral.Substring(1, sLiteral.Length - 2).Replace("''", "'");
            // A malformed GUID makes the constructor throw a FormatException, which the table loop
            // catches for the whole table.
            if (sLiteral.StartsWith("{"))
                return new Guid(sLiteral);
            if (sLiteral.ToUpper() == "NULL")
                return DBNull.Value;
            // Numbers and other text go through as strings, and conversion is left to the
            // provider.
            return sLiteral;
        }

        /// <summary>
        /// Gets timestamp from local file.
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        protected DateTime GetTimestampOfLocalFile(string sFilePath)
        {
            // A missing or malformed sidecar, a missing node or a missing attribute throws inside
            // the try; the exception is swallowed and the sentinel is returned.
            DateTime dtTimestamp=m_dtInvalidTimestamp;

            XmlDocument xml = new XmlDocument();
            
            try
            {
                xml.Load(sFilePath+".timestamp");
                dtTimestamp = DateTime.Parse(xml.SelectSingleNode("Timestamp").Attributes["Value"].Value);
            }
            catch
            { }

            return dtTimestamp;
        }

        
    }
}
