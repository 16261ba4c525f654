/*
 * Runs a site's search actions from start to finish. Search parameters become GET and POST
 * strings, each action's URL is requested over HTTP, that action's XSLT template transforms the
 * response, and every resulting Result node is merged into one ProFiData/Results document that
 * storage saves. Execute fetches pages live, while ExecuteFile feeds one already-loaded HTML
 * stream through every GetList template. Both catch failures around the storage, HTTP and template
 * steps and report them through OnError, Error and ErrorMessage. Progress events from the shared
 * clsHTTP instance are re-raised as this class's own events.
 */
namespace calvoDor.ProFi.Transformation
{
    using calvoDor.ProFi.HTTP;
    using calvoDor.ProFi.Storage;
    using calvoDor.ProFi.Storage.DOM;
    using System;
    using System.Collections;
    using System.IO;
    using System.Security.Principal;
    using System.Text;
    using System.Web;
    using System.Windows.Forms;
    using System.Xml;

    public class clsTransformation
    {
        /// <summary>
        /// One HTTP client is reused for every request this instance makes. Its request and
        /// response events are wired up once in InitInternal.
        /// </summary>
        private clsHTTP m_oHTTP = new clsHTTP();
        /// <summary>
        /// Passed unchanged to clsStorage.SaveData by Execute and ExecuteFile. It stays empty
        /// unless set through DuplicityCheckSettings.
        /// </summary>
        private string m_sDuplicityCheckSettings = "";
        /// <summary>
        /// Holds the text of the last caught exception, from exception.ToString(). Each new failure
        /// overwrites it, and the run methods never clear it.
        /// </summary>
        private string m_sError = "";
        /// <summary>
        /// Collects newline-separated failure text during Execute. It is read through ErrorMessage,
        /// which clears it.
        /// </summary>
        private string m_sErrorMessage = "";
        private string m_sSiteID = "";
        /// <summary>
        /// Sent with every HTTP request. It stays empty unless SetSite supplies one, because
        /// neither constructor sets it.
        /// </summary>
        private string m_sSiteUserAgent = "";
        private clsStorage m_oStorage;
        /// <summary>
        /// OnError is raised with either an Exception or a plain message string as its first
        /// argument, plus a context string naming the step that failed.
        /// </summary>
        public event clsTransformationOnErrorEventHandler OnError;
        public event clsTransformationParsedEventHandler clsTransformationOnParsed;
        public event clsTransformationRequestSentEventHandler clsTransformationOnRequestSent;
        public event clsTransformationResponseReadEventHandler clsTransformationOnResponseRead;
        public event clsTransformationSavedEventHandler clsTransformationOnSaved;

        /// <summary>
        /// Both constructors hook the HTTP events through InitInternal. This one also fixes the
        /// site ID that Execute, FriendlySite and GetSiteProperty read.
        /// </summary>
        public clsTransformation(clsStorage oStorage, string sSiteID)
        {
            this.m_oStorage = oStorage;
            this.m_sSiteID = sSiteID;
            this.InitInternal();
        }

        /// <summary>
        /// Leaves the site ID empty until SetSite is called.
        /// </summary>
        public clsTransformation(clsStorage oStorage)
        {
            this.m_oStorage = oStorage;
            this.InitInternal();
        }

        /// <summary>
        /// Replaces both values for all later calls. This is the only place the user agent can be
        /// set.
        /// </summary>
        public void SetSite(string sSiteID, string sSiteUserAgent)
        {
            this.m_sSiteID = sSiteID;
            this.m_sSiteUserAgent = sSiteUserAgent;
        }

        /// <summary>
        /// Returns the input untouched when no encoding name is given. Otherwise it URL-encodes the
        /// input with the named code page, and Encoding.GetEncoding throws for an unknown name.
        /// </summary>
        public static string ApplyEncodingForHttpRequest(string sStr, string sEncoding)
        {
            if ((sEncoding == null) || (sEncoding == ""))
            {
                return sStr;
            }
            return HttpUtility.UrlEncode(sStr, Encoding.GetEncoding(sEncoding));
        }

        private string CompleteGetString(string sUrlGet, string sGetString, string sActionURL)
        {
            string sResult = "";
            if (sUrlGet != "")
            {
                sResult = sUrlGet;
            }
            else if (sGetString != "")
            {
                string sSeparator = "";
                if (!sActionURL.EndsWith("//"))
                {
                    if (!sActionURL.Contains("?"))
                    {
                        sSeparator = "?";
                    }
                    else if (!sActionURL.EndsWith("&"))
                    {
                        sSeparator = "&";
                    }
                }
                else
                {
                    sActionURL = sActionURL.Substring(0, sActionURL.Length - 2);
                }
                sResult = sActionURL + sSeparator + sGetString;
            }
            else
            {
                sResult = sActionURL;
            }
            return sResult;
        }

        /// <summary>
        /// Puts the action's constant POST body in front of the generated one, joined with '&amp;',
        /// so const 'a=1' and generated 'b=2' give 'a=1&amp;b=2'. A null const body counts as
        /// empty. With no generated body, the const body alone is returned, which may be empty.
        /// </summary>
        private string CompletePostString(string sUrlPost, string sConstPost)
        {
            string sResult = "";
            if (sConstPost == null)
            {
                sConstPost = "";
            }
            if (sUrlPost != "")
            {
                string sConstPostPrefix = "";
                if (sConstPost != "")
                {
                    sConstPostPrefix = sConstPost + "&";
                }
                sResult = sConstPostPrefix + sUrlPost;
            }
            else
            {
                sResult = sConstPost;
            }
            return sResult;
        }

        /// <summary>
        /// Runs every action stored under sActionName for the current site and saves the merged
        /// results. A non-empty sURLWithGetParameters replaces each action's own URL. arlXMLSources
        /// gets one saved-XML location per template application, so an action whose HTTP call
        /// failed or threw earlier adds no entry. The return value reflects only whether SaveData
        /// succeeded, whatever happened to the individual actions.
        /// </summary>
        public bool Execute(clsDOMQuery oQuery, string sURLWithGetParameters, string sActionName, bool bDebugXSLT, out ArrayList arlXMLSources, out ArrayList arlMainXSLTFiles)
        {
            string sQueryID = oQuery.ID;
            arlXMLSources = new ArrayList();
            // Parameters are turned into GET and POST strings once, before the loop, and the same
            // strings are reused for every action.
            clsSettingsToGetAndPostStrings oGetPost = new clsSettingsToGetAndPostStrings(this.m_sSiteID, oQuery.SearchParameters);
            try
            {
                oGetPost.ProcessSettings(this.m_oStorage);
            }
            catch (Exception exception)
            {
                this.m_sError = exception.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception, "clsTransformation.Execute: oGetPost.ProcessSettings");
                }
                arlMainXSLTFiles = new ArrayList();
                // arlMainXSLTFiles is an out parameter, so it must be assigned before this early
                // return.
                return false;
            }
            bool bRetVal = false;
            // Preset failure message. Template, HTTP and storage errors are appended to it, and
            // only a successful save at the end resets it to empty.
            this.m_sErrorMessage = string.Format("clsTransformation.Execute: Cannot receive template '{0}' for site {1}'", sActionName, this.m_sSiteID);
            ArrayList arlActions = new ArrayList();
            arlMainXSLTFiles = new ArrayList();
            ArrayList actionTemplates = null;
            try
            {
                // Storage returns the template bytes and fills arlActions and arlMainXSLTFiles.
                // The loop below reads all three lists with the same index i.
                actionTemplates = this.m_oStorage.GetActionTemplates(this.m_sSiteID, sActionName, ref arlActions, out arlMainXSLTFiles);
            }
            catch (Exception exception)
            {
                this.m_sError = exception.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception, "clsTransformation.Execute: m_oStorage.GetActionTemplates");
                }
                return false;
            }
            // Collector document. Every action's Result nodes are imported under ProFiData/Results
            // here, in action order.
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("ProFiData"));
            XmlNode oResultsNode = doc.ChildNodes[0].AppendChild(doc.CreateElement("Results"));
            int iResultNumber = 1;
            for (int i = 0; i < actionTemplates.Count; i++)
            {
                string outputDocument = "";
                clsDOMAction action = arlActions[i] as clsDOMAction;
                string sActionURL = this.CompleteGetString(sURLWithGetParameters, oGetPost.StringGet(), action.URL);
                string strPost = this.CompletePostString(oGetPost.StringPost(), action.ConstPost);
                // Shows the final URL and POST body in a message box only when the process runs
                // under one fixed Windows account name.
                if (WindowsIdentity.GetCurrent().Name == @"DEVHOST\John Doe")
                {
                    MessageBox.Show("URL: " + sActionURL + '\r' + "CONST_POST: " + strPost);
                }
                // The site's encoding name is used both for the HTTP text and for the bytes handed
                // to the template.
                Encoding oEncoding = Encoding.GetEncoding(action.Site.Encoding);
                try
                {
                    if (this.m_oHTTP.Execute(sActionURL, strPost, ref outputDocument, oEncoding, this.m_sSiteUserAgent))
                    {
                        clsTemplate template = new clsTemplate(actionTemplates[i] as byte[]);
                        string sWhereXMLSaved = null;
                        // The response string is encoded back to bytes in the site encoding before
                        // the transformation. The XSLT path comes from the same index as the
                        // action.
                        bool bApplied = template.ApplyTemplate(oEncoding.GetBytes(outputDocument), oEncoding, arlMainXSLTFiles[i] as string, bDebugXSLT, out sWhereXMLSaved);
                        arlXMLSources.Add(sWhereXMLSaved);
                        if (!bApplied)
                        {
                            this.m_sErrorMessage = this.m_sErrorMessage + "\n" + template.ErrorMessage;
                            if (this.OnError != null)
                            {
                                this.OnError("!oTemplate.ApplyTemplate: " + template.ErrorMessage, "clsTransformation.Execute: oTemplate.ApplyTemplate, index akce i = " + i.ToString());
                            }
                        }
                        else
                        {
                            if (this.clsTransformationOnParsed != null)
                            {
                                this.clsTransformationOnParsed();
                            }
                            // clsDump.Dump receives the transformed bytes here; its body is empty.
                            clsDump.Dump(string.Format("oTemplate.OutputData ({0}:{1})", oQuery.Name, this.m_sSiteID), template.OutputData, oEncoding);
                            XmlDocument oOutputDocument = new XmlDocument();
                            // The template output must parse as XML. A parse error throws into the
                            // per-action catch, and none of this action's results are merged.
                            MemoryStream inStream = new MemoryStream(template.OutputData);
                            inStream.Position = 0L;
                            oOutputDocument.Load(inStream);
                            inStream.Close();
                            XmlDocument removingDocument = null;
                            // The action's Removing XML, when present, is parsed once per action
                            // and then applied to every result URL below.
                            if (!string.IsNullOrEmpty(action.Removing))
                            {
                                removingDocument = new XmlDocument();
                                removingDocument.InnerXml = action.Removing;
                            }
                            // Only elements at ProFiData/Results/Result in the transformed output
                            // are merged. Each copy gets a ResultNumber attribute of '0', and its
                            // URL attribute, which every Result is expected to carry, is rewritten
                            // by RemoveSearchIdentifiersFromUrl.
                            foreach (XmlNode oResult in oOutputDocument.SelectNodes("ProFiData/Results/Result"))
                            {
                                XmlNode oNode = doc.ImportNode(oResult, true);
                                XmlAttribute oResultNumber = doc.CreateAttribute("ResultNumber");
                                oResultNumber.Value = "0";
                                oNode.Attributes.Append(oResultNumber);
                                oNode.Attributes["URL"].Value = this.RemoveSearchIdentifiersFromUrl(removingDocument, oNode.Attributes["URL"].Value);
                                oResultsNode.AppendChild(oNode);
                                iResultNumber++;
                            }
                        }
                    }
                    else
                    {
                        this.m_sErrorMessage = this.m_sErrorMessage + "\n" + this.m_oHTTP.ErrorMessage;
                        if (this.OnError != null)
                        {
                            this.OnError("!m_oHTTP.Execute: " + this.m_oHTTP.ErrorMessage, "m_oHTTP.Execute: oTemplate.ApplyTemplate, index akce i = " + i.ToString());
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any exception in this action's request, transformation or merge is reported,
                    // and the loop moves on to the next action, so one failing action does not
                    // stop the rest.
                    this.m_sError = exception.ToString();
                    if (this.OnError != null)
                    {
                        this.OnError(exception, "clsTransformation.Execute: m_oHTTP.Execute, cyklus přes akce, i = " + i.ToString());
                    }
                }
            }
            // Saving runs even when every action failed, in which case an empty Results element is
            // passed to SaveData.
            try
            {
                if (this.m_oStorage.SaveData(oQuery, this.m_sSiteID, doc, sQueryID, this.DuplicityCheckSettings))
                {
                    if (this.clsTransformationOnSaved != null)
                    {
                        this.clsTransformationOnSaved();
                    }
                    bRetVal = true;
                    // A successful save discards all messages gathered during the run.
                    this.m_sErrorMessage = "";
                }
                else
                {
                    this.m_sErrorMessage = this.m_sErrorMessage + "\n" + this.m_oStorage.ErrorMessage;
                }
            }
            catch (Exception exception)
            {
                this.m_sError = exception.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception, "clsTransformation.Execute: m_oStorage.SaveData");
                }
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Feeds one HTML stream through every GetList template of sSiteID instead of fetching
        /// pages, then saves the merged results the same way Execute does. It uses the sSiteID
        /// argument rather than the instance's site ID, closes the input stream after reading, and
        /// runs templates with XSLT debugging off. Failures here go only to OnError and Error;
        /// ErrorMessage is left unchanged.
        /// </summary>
        public bool ExecuteFile(clsDOMQuery oQuery, string sSiteID, Stream oHtmlStream)
        {
            byte[] bytes = new byte[0];
            MemoryStream stream;
            try
            {
                stream = new MemoryStream();
                // Copies the stream one byte at a time until ReadByte returns -1. The whole input
                // is buffered first, and the same bytes are then given to every template.
                while (true)
                {
                    int iByte = oHtmlStream.ReadByte();
                    if (iByte == -1)
                    {
                        break;
                    }
                    stream.WriteByte((byte)iByte);
                }
                oHtmlStream.Close();
                stream.Position = 0L;
                bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
            }
            catch (Exception exception)
            {
                this.m_sError = exception.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception, "clsTransformation.ExecuteFile: načítání streamu");
                }
                return false;
            }
            ArrayList arlXMLSources = new ArrayList();
            bool bRetVal = false;
            ArrayList arlActions = new ArrayList();
            ArrayList arlMainXSLTFiles = new ArrayList();
            ArrayList actionTemplates = null;
            try
            {
                actionTemplates = this.m_oStorage.GetActionTemplates(sSiteID, "GetList", ref arlActions, out arlMainXSLTFiles);
            }
            catch (Exception exception)
            {
                this.m_sError = exception.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception, "clsTransformation.Execute: m_oStorage.GetActionTemplates");
                }
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("ProFiData"));
            XmlNode oResultsNode = doc.ChildNodes[0].AppendChild(doc.CreateElement("Results"));
            int iResultNumber = 1;
            for (int i = 0; i < actionTemplates.Count; i++)
            {
                clsDOMAction action = arlActions[i] as clsDOMAction;
                Encoding oEncoding = Encoding.GetEncoding(action.Site.Encoding);
                clsTemplate template = new clsTemplate(actionTemplates[i] as byte[]);
                string sWhereXMLSaved = null;
                bool bApplied = false;
                // Only ApplyTemplate is guarded here. An exception skips this action entirely,
                // without adding an entry to arlXMLSources.
                try
                {
                    bApplied = template.ApplyTemplate(bytes, oEncoding, arlMainXSLTFiles[i] as string, false, out sWhereXMLSaved);
                }
                catch (Exception exception)
                {
                    this.m_sError = exception.ToString();
                    if (this.OnError != null)
                    {
                        this.OnError(exception, "clsTransformation.ExecuteFile: oTemplate.ApplyTemplate");
                    }
                    continue;
                }
                arlXMLSources.Add(sWhereXMLSaved);
                if (bApplied)
                {
                    if (this.clsTransformationOnParsed != null)
                    {
                        this.clsTransformationOnParsed();
                    }
                    // The parse-and-merge steps below match those in Execute.
                    XmlDocument oOutputDocument = new XmlDocument();
                    MemoryStream inStream = new MemoryStream(template.OutputData);
                    inStream.Position = 0L;
                    oOutputDocument.Load(inStream);
                    inStream.Close();
                    XmlDocument removingDocument = null;
                    if (!string.IsNullOrEmpty(action.Removing))
                    {
                        removingDocument = new XmlDocument();
                        removingDocument.InnerXml = action.Removing;
                    }
                    foreach (XmlNode oResult in oOutputDocument.SelectNodes("ProFiData/Results/Result"))
                    {
                        XmlNode oNode = doc.ImportNode(oResult, true);
                        XmlAttribute oResultNumber = doc.CreateAttribute("ResultNumber");
                        oResultNumber.Value = "0";
                        oNode.Attributes.Append(oResultNumber);
                        oNode.Attributes["URL"].Value = this.RemoveSearchIdentifiersFromUrl(removingDocument, oNode.Attributes["URL"].Value);
                        oResultsNode.AppendChild(oNode);
                        iResultNumber++;
                    }
                }
                else if (this.OnError != null)
                {
                    this.OnError("!oTemplate.ApplyTemplate: " + template.ErrorMessage, "clsTransformation.ExecuteFile: index akce i = " + i.ToString());
                }
            }
            try
            {
                // Uses the query's own ID. A false result from SaveData is reported through
                // OnError as a message string.
                if (this.m_oStorage.SaveData(oQuery, sSiteID, doc, oQuery.ID, this.DuplicityCheckSettings))
                {
                    if (this.clsTransformationOnSaved != null)
                    {
                        this.clsTransformationOnSaved();
                    }
                    bRetVal = true;
                }
                else
                {
                    if (this.OnError != null)
                    {
                        this.OnError("!m_oStorage.SaveData", "clsTransformation.ExecuteFile");
                    }
                    bRetVal = false;
                }
            }
            catch (Exception exception)
            {
                this.m_sError = exception.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception, "clsTransformation.ExecuteFile: m_oStorage.SaveData");
                }
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Sends the search request built from the first GetList action of the current site and
        /// returns the raw response body as text, with no template or storage step. Nothing is
        /// caught here. The result is whatever the HTTP call leaves in outputDocument, which starts
        /// empty.
        /// </summary>
        public string FriendlySite(ArrayList arlSearchParameters)
        {
            clsSettingsToGetAndPostStrings oGetPost = new clsSettingsToGetAndPostStrings(this.m_sSiteID, arlSearchParameters);
            string outputDocument = "";
            oGetPost.ProcessSettings(this.m_oStorage);
            oGetPost.StringGet();
            // Actions are read straight from the storage database, and only the first GetList
            // action is used.
            ArrayList arlActions = new clsDOMActionCollection(this.m_oStorage.Database, this.m_sSiteID).GetAllObjects("GetList");
            clsDOMAction action = arlActions[0] as clsDOMAction;
            string strPost = this.CompletePostString(oGetPost.StringPost(), action.ConstPost);
            string sURLWithGetParameters = this.CompleteGetString("", oGetPost.StringGet(), action.URL);
            Encoding oEncoding = Encoding.GetEncoding(action.Site.Encoding);
            this.m_oHTTP.Execute(sURLWithGetParameters, strPost, ref outputDocument, oEncoding, this.m_sSiteUserAgent);
            return outputDocument;
        }

        /// <summary>
        /// Builds the same request as FriendlySite without sending it. It returns four items in
        /// order: the URL with the GET string, the POST body, the user agent and the Encoding
        /// object. On any failure the items are '', '', '' and null instead, so callers get four
        /// entries either way.
        /// </summary>
        public ArrayList GetSiteProperty(ArrayList arlSearchParameters)
        {
            ArrayList arlRetVal = new ArrayList();
            clsSettingsToGetAndPostStrings oGetPost = null;
            try
            { 
                oGetPost = new clsSettingsToGetAndPostStrings(this.m_sSiteID, arlSearchParameters);
                oGetPost.ProcessSettings(this.m_oStorage);
                oGetPost.StringGet();
                ArrayList arlActions = new clsDOMActionCollection(this.m_oStorage.Database, this.m_sSiteID).GetAllObjects("GetList");
                clsDOMAction action = arlActions[0] as clsDOMAction;
                string strPost = this.CompletePostString(oGetPost.StringPost(), action.ConstPost);
                string sURLWithGetParameters = this.CompleteGetString("", oGetPost.StringGet(), action.URL);
                Encoding encoding = Encoding.GetEncoding(action.Site.Encoding);
                arlRetVal.Add(sURLWithGetParameters);
                arlRetVal.Add(strPost);
                arlRetVal.Add(this.m_sSiteUserAgent);
                arlRetVal.Add(encoding);
            }
            catch
            {
                arlRetVal.Add("");
                arlRetVal.Add("");
                arlRetVal.Add("");
                arlRetVal.Add(null);
            }
            return arlRetVal;
        }

        /// <summary>
        /// Forwards clsHTTP's request-sent and response-read notifications to this class's events.
        /// Each constructor calls this once, so each handler is attached once per instance.
        /// </summary>
        private void InitInternal()
        {
            this.m_oHTTP.clsHTTPOnRequestSent += new clsHTTPRequestSentEventHandler(this.m_oHTTP_OnRequestSent);
            this.m_oHTTP.clsHTTPOnResponseRead += new clsHTTPResponseReadEventHandler(this.m_oHTTP_OnResponseRead);
        }

        /// <summary>
        /// Re-raises the event only when a subscriber exists.
        /// </summary>
        private void m_oHTTP_OnRequestSent()
        {
            if (this.clsTransformationOnRequestSent != null)
            {
                this.clsTransformationOnRequestSent();
            }
        }

        private void m_oHTTP_OnResponseRead()
        {
            if (this.clsTransformationOnResponseRead != null)
            {
                this.clsTransformationOnResponseRead();
            }
        }

        /// <summary>
        /// Applies each Removing/Remove rule to the URL in document order, and each rule cuts one
        /// range out of the current text. StartType 'from' starts the cut at the first occurrence
        /// of Start and removes Start itself; 'afterlast' starts right after the last occurrence
        /// and keeps Start. EndType 'end' cuts to the end of the string, 'before' stops just before
        /// the next End, and 'including' removes End too. When End is not found, both of the last
        /// two cut to the end. An unknown type, or a Start that is not found, stops processing and
        /// returns the URL as changed so far.
        /// </summary>
        private string RemoveSearchIdentifiersFromUrl(XmlDocument oRemovingDocument, string sURL)
        {
            // With no Removing XML the URL is kept unchanged. A null or empty URL becomes ''.
            if (oRemovingDocument == null)
            {
                return sURL;
            }
            if (string.IsNullOrEmpty(sURL))
            {
                return "";
            }
            StringBuilder builder = new StringBuilder(sURL);
            int startIndex = -1;
            int endIndex = -1;
            foreach (XmlNode oRemove in oRemovingDocument.SelectNodes("Removing/Remove"))
            {
                startIndex = -1;
                endIndex = -1;
                // Start and StartType are read without a null check, and so is EndType once a
                // start is found. End is optional and defaults to empty.
                string sStart = oRemove.Attributes["Start"].Value;
                string sEnd = "";
                if (oRemove.Attributes["End"] != null)
                {
                    sEnd = oRemove.Attributes["End"].Value;
                }
                switch (oRemove.Attributes["StartType"].Value.ToLower())
                {
                    case "from":
                        startIndex = builder.ToString().IndexOf(sStart);
                        break;

                    case "afterlast":
                    {
                        int iFoundIndex = -1;
                        // Steps through successive matches, each search starting one past the
                        // previous hit, so startIndex ends on the last occurrence. It is then
                        // moved past Start so that Start itself stays.
                        while (iFoundIndex + 1 < builder.ToString().Length)
                        {
                            iFoundIndex = builder.ToString().IndexOf(sStart, iFoundIndex + 1);
                            if (iFoundIndex <= -1)
                            {
                                break;
                            }
                            startIndex = iFoundIndex;
                        }
                        if (startIndex > -1)
                        {
                            startIndex += sStart.Length;
                        }
                        break;
                    }

                    default:
                        return builder.ToString();
                }
                if (startIndex == -1)
                {
                    return builder.ToString();
                }
                switch (oRemove.Attributes["EndType"].Value.ToLower())
                {
                    case "end":
                        endIndex = builder.ToString().Length - 1;
                        break;

                    case "before":
                        // Searches for End from one past startIndex. IndexOf's -1 becomes -2 here,
                        // and the check below maps that to the end of the string.
                        endIndex = builder.ToString().IndexOf(sEnd, startIndex + 1) - 1;
                        if (endIndex < 0)
                        {
                            endIndex = builder.ToString().Length - 1;
                        }
                        break;

                    case "including":
                        endIndex = builder.ToString().IndexOf(sEnd, startIndex + 1) - 1;
                        if (endIndex < 0)
                        {
                            endIndex = builder.ToString().Length - 1;
                        }
                        else
                        {
                            // Moves the end from just before End to End's last character, so End
                            // is removed along with the range.
                            endIndex += sEnd.Length;
                        }
                        break;

                    default:
                        return builder.ToString();
                }
                builder.Remove(startIndex, (endIndex - startIndex) + 1);
            }
            return builder.ToString();
        }

        public string DuplicityCheckSettings
        {
            get
            {
                return this.m_sDuplicityCheckSettings;
            }
            set
            {
                this.m_sDuplicityCheckSettings = value;
            }
        }

        public string Error
        {
            get
            {
                return this.m_sError;
            }
            set
            {
                this.m_sError = value;
            }
        }

        /// <summary>
        /// Reading this property clears the stored message, so a second read returns '' until
        /// another failure is recorded.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                string sReturn = this.m_sErrorMessage;
                this.m_sErrorMessage = "";
                return sReturn;
            }
        }
    }
}
