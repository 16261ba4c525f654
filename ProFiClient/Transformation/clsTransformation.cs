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
        private clsHTTP m_oHTTP = new clsHTTP();
        private string m_sDuplicityCheckSettings = "";
        private string m_sError = "";
        private string m_sErrorMessage = "";
        private string m_sSiteID = "";
        private string m_sSiteUserAgent = "";
        private clsStorage m_oStorage;
        public event clsTransformationOnErrorEventHandler OnError;
        public event clsTransformationParsedEventHandler clsTransformationOnParsed;
        public event clsTransformationRequestSentEventHandler clsTransformationOnRequestSent;
        public event clsTransformationResponseReadEventHandler clsTransformationOnResponseRead;
        public event clsTransformationSavedEventHandler clsTransformationOnSaved;

        public clsTransformation(clsStorage oStorage, string sSiteID)
        {
            this.m_oStorage = oStorage;
            this.m_sSiteID = sSiteID;
            this.InitInternal();
        }

        public clsTransformation(clsStorage oStorage)
        {
            this.m_oStorage = oStorage;
            this.InitInternal();
        }

        public void SetSite(string sSiteID, string sSiteUserAgent)
        {
            this.m_sSiteID = sSiteID;
            this.m_sSiteUserAgent = sSiteUserAgent;
        }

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
            string str = "";
            if (sUrlGet != "")
            {
                str = sUrlGet;
            }
            else if (sGetString != "")
            {
                string str2 = "";
                if (!sActionURL.EndsWith("//"))
                {
                    if (!sActionURL.Contains("?"))
                    {
                        str2 = "?";
                    }
                    else if (!sActionURL.EndsWith("&"))
                    {
                        str2 = "&";
                    }
                }
                else
                {
                    sActionURL = sActionURL.Substring(0, sActionURL.Length - 2);
                }
                str = sActionURL + str2 + sGetString;
            }
            else
            {
                str = sActionURL;
            }
            return str;
        }

        private string CompletePostString(string sUrlPost, string sConstPost)
        {
            string str = "";
            if (sConstPost == null)
            {
                sConstPost = "";
            }
            if (sUrlPost != "")
            {
                string str2 = "";
                if (sConstPost != "")
                {
                    str2 = sConstPost + "&";
                }
                str = str2 + sUrlPost;
            }
            else
            {
                str = sConstPost;
            }
            return str;
        }

        public bool Execute(clsDOMQuery oQuery, string sURLWithGetParameters, string sActionName, bool bDebugXSLT, out ArrayList arlXMLSources, out ArrayList arlMainXSLTFiles)
        {
            string id = oQuery.ID;
            arlXMLSources = new ArrayList();
            clsSettingsToGetAndPostStrings strings = new clsSettingsToGetAndPostStrings(this.m_sSiteID, oQuery.SearchParameters);
            try
            {
                strings.ProcessSettings(this.m_oStorage);
            }
            catch (Exception exception)
            {
                this.m_sError = exception.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception, "clsTransformation.Execute: oGetPost.ProcessSettings");
                }
                arlMainXSLTFiles = new ArrayList();
                return false;
            }
            bool ret = false;
            this.m_sErrorMessage = string.Format("clsTransformation.Execute: Cannot receive template '{0}' for site {1}'", sActionName, this.m_sSiteID);
            ArrayList list = new ArrayList();
            arlMainXSLTFiles = new ArrayList();
            ArrayList actionTemplates = null;
            try
            {
                actionTemplates = this.m_oStorage.GetActionTemplates(this.m_sSiteID, sActionName, ref list, out arlMainXSLTFiles);
            }
            catch (Exception exception2)
            {
                this.m_sError = exception2.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception2, "clsTransformation.Execute: m_oStorage.GetActionTemplates");
                }
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("ProFiData"));
            XmlNode newChild = doc.ChildNodes[0].AppendChild(doc.CreateElement("Results"));
            int num = 1;
            for (int i = 0; i < actionTemplates.Count; i++)
            {
                string outputDocument = "";
                clsDOMAction action = list[i] as clsDOMAction;
                string sActionURL = this.CompleteGetString(sURLWithGetParameters, strings.StringGet(), action.URL);
                string strPost = this.CompletePostString(strings.StringPost(), action.ConstPost);
                if (WindowsIdentity.GetCurrent().Name == @"DEVHOST\John Doe")
                {
                    MessageBox.Show("URL: " + sActionURL + '\r' + "CONST_POST: " + strPost);
                }
                Encoding oEncoding = Encoding.GetEncoding(action.Site.Encoding);
                try
                {
                    if (this.m_oHTTP.Execute(sActionURL, strPost, ref outputDocument, oEncoding, this.m_sSiteUserAgent))
                    {
                        clsTemplate template = new clsTemplate(actionTemplates[i] as byte[]);
                        string sWhereXMLSaved = null;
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
                            clsDump.Dump(string.Format("oTemplate.OutputData ({0}:{1})", oQuery.Name, this.m_sSiteID), template.OutputData, oEncoding);
                            XmlDocument document2 = new XmlDocument();
                            MemoryStream inStream = new MemoryStream(template.OutputData);
                            inStream.Position = 0L;
                            document2.Load(inStream);
                            inStream.Close();
                            XmlDocument removingDocument = null;
                            if (!string.IsNullOrEmpty(action.Removing))
                            {
                                removingDocument = new XmlDocument();
                                removingDocument.InnerXml = action.Removing;
                            }
                            foreach (XmlNode node2 in document2.SelectNodes("ProFiData/Results/Result"))
                            {
                                XmlNode oNode = doc.ImportNode(node2, true);
                                XmlAttribute node = doc.CreateAttribute("ResultNumber");
                                node.Value = "0";
                                oNode.Attributes.Append(node);
                                oNode.Attributes["URL"].Value = this.RemoveSearchIdentifiersFromUrl(removingDocument, oNode.Attributes["URL"].Value);
                                newChild.AppendChild(oNode);
                                num++;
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
                catch (Exception exception3)
                {
                    this.m_sError = exception3.ToString();
                    if (this.OnError != null)
                    {
                        this.OnError(exception3, "clsTransformation.Execute: m_oHTTP.Execute, cyklus přes akce, i = " + i.ToString());
                    }
                }
            }
            try
            {
                if (this.m_oStorage.SaveData(oQuery, this.m_sSiteID, doc, id, this.DuplicityCheckSettings))
                {
                    if (this.clsTransformationOnSaved != null)
                    {
                        this.clsTransformationOnSaved();
                    }
                    ret = true;
                    this.m_sErrorMessage = "";
                }
                else
                {
                    this.m_sErrorMessage = this.m_sErrorMessage + "\n" + this.m_oStorage.ErrorMessage;
                }
            }
            catch (Exception exception4)
            {
                this.m_sError = exception4.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception4, "clsTransformation.Execute: m_oStorage.SaveData");
                }
                ret = false;
            }
            return ret;
        }

        public bool ExecuteFile(clsDOMQuery oQuery, string sSiteID, Stream oHtmlStream)
        {
            byte[] bytes = new byte[0];
            MemoryStream stream;
            try
            {
                stream = new MemoryStream();
                while (true)
                {
                    int num = oHtmlStream.ReadByte();
                    if (num == -1)
                    {
                        break;
                    }
                    stream.WriteByte((byte)num);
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
            ArrayList list = new ArrayList();
            bool flag = false;
            ArrayList list2 = new ArrayList();
            ArrayList list3 = new ArrayList();
            ArrayList actionTemplates = null;
            try
            {
                actionTemplates = this.m_oStorage.GetActionTemplates(sSiteID, "GetList", ref list2, out list3);
            }
            catch (Exception exception2)
            {
                this.m_sError = exception2.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception2, "clsTransformation.Execute: m_oStorage.GetActionTemplates");
                }
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("ProFiData"));
            XmlNode newChild = doc.ChildNodes[0].AppendChild(doc.CreateElement("Results"));
            int num2 = 1;
            for (int i = 0; i < actionTemplates.Count; i++)
            {
                clsDOMAction action = list2[i] as clsDOMAction;
                Encoding oEncoding = Encoding.GetEncoding(action.Site.Encoding);
                clsTemplate template = new clsTemplate(actionTemplates[i] as byte[]);
                string sWhereXMLSaved = null;
                bool flag2 = false;
                try
                {
                    flag2 = template.ApplyTemplate(bytes, oEncoding, list3[i] as string, false, out sWhereXMLSaved);
                }
                catch (Exception exception3)
                {
                    this.m_sError = exception3.ToString();
                    if (this.OnError != null)
                    {
                        this.OnError(exception3, "clsTransformation.ExecuteFile: oTemplate.ApplyTemplate");
                    }
                    continue;
                }
                list.Add(sWhereXMLSaved);
                if (flag2)
                {
                    if (this.clsTransformationOnParsed != null)
                    {
                        this.clsTransformationOnParsed();
                    }
                    XmlDocument document = new XmlDocument();
                    MemoryStream inStream = new MemoryStream(template.OutputData);
                    inStream.Position = 0L;
                    document.Load(inStream);
                    inStream.Close();
                    XmlDocument removingDocument = null;
                    if (!string.IsNullOrEmpty(action.Removing))
                    {
                        removingDocument = new XmlDocument();
                        removingDocument.InnerXml = action.Removing;
                    }
                    foreach (XmlNode node2 in document.SelectNodes("ProFiData/Results/Result"))
                    {
                        XmlNode oNode = doc.ImportNode(node2, true);
                        XmlAttribute node = doc.CreateAttribute("ResultNumber");
                        node.Value = "0";
                        oNode.Attributes.Append(node);
                        oNode.Attributes["URL"].Value = this.RemoveSearchIdentifiersFromUrl(removingDocument, oNode.Attributes["URL"].Value);
                        newChild.AppendChild(oNode);
                        num2++;
                    }
                }
                else if (this.OnError != null)
                {
                    this.OnError("!oTemplate.ApplyTemplate: " + template.ErrorMessage, "clsTransformation.ExecuteFile: index akce i = " + i.ToString());
                }
            }
            try
            {
                if (this.m_oStorage.SaveData(oQuery, sSiteID, doc, oQuery.ID, this.DuplicityCheckSettings))
                {
                    if (this.clsTransformationOnSaved != null)
                    {
                        this.clsTransformationOnSaved();
                    }
                    flag = true;
                }
                else
                {
                    if (this.OnError != null)
                    {
                        this.OnError("!m_oStorage.SaveData", "clsTransformation.ExecuteFile");
                    }
                    flag = false;
                }
            }
            catch (Exception exception4)
            {
                this.m_sError = exception4.ToString();
                if (this.OnError != null)
                {
                    this.OnError(exception4, "clsTransformation.ExecuteFile: m_oStorage.SaveData");
                }
                flag = false;
            }
            return flag;
        }

        public string FriendlySite(ArrayList arlSearchParameters)
        {
            clsSettingsToGetAndPostStrings strings = new clsSettingsToGetAndPostStrings(this.m_sSiteID, arlSearchParameters);
            string outputDocument = "";
            strings.ProcessSettings(this.m_oStorage);
            strings.StringGet();
            ArrayList list = new clsDOMActionCollection(this.m_oStorage.Database, this.m_sSiteID).GetAllObjects("GetList");
            clsDOMAction action = list[0] as clsDOMAction;
            string strPost = this.CompletePostString(strings.StringPost(), action.ConstPost);
            string sURLWithGetParameters = this.CompleteGetString("", strings.StringGet(), action.URL);
            Encoding oEncoding = Encoding.GetEncoding(action.Site.Encoding);
            this.m_oHTTP.Execute(sURLWithGetParameters, strPost, ref outputDocument, oEncoding, this.m_sSiteUserAgent);
            return outputDocument;
        }

        public ArrayList GetSiteProperty(ArrayList arlSearchParameters)
        {
            ArrayList list = new ArrayList();
            clsSettingsToGetAndPostStrings strings = null;
            try
            { 
                strings = new clsSettingsToGetAndPostStrings(this.m_sSiteID, arlSearchParameters);
                strings.ProcessSettings(this.m_oStorage);
                strings.StringGet();
                ArrayList list2 = new clsDOMActionCollection(this.m_oStorage.Database, this.m_sSiteID).GetAllObjects("GetList");
                clsDOMAction action = list2[0] as clsDOMAction;
                string strPost = this.CompletePostString(strings.StringPost(), action.ConstPost);
                string sURLWithGetParameters = this.CompleteGetString("", strings.StringGet(), action.URL);
                Encoding encoding = Encoding.GetEncoding(action.Site.Encoding);
                list.Add(sURLWithGetParameters);
                list.Add(strPost);
                list.Add(this.m_sSiteUserAgent);
                list.Add(encoding);
            }
            catch
            {
                list.Add("");
                list.Add("");
                list.Add("");
                list.Add(null);
            }
            return list;
        }

        private void InitInternal()
        {
            this.m_oHTTP.clsHTTPOnRequestSent += new clsHTTPRequestSentEventHandler(this.m_oHTTP_OnRequestSent);
            this.m_oHTTP.clsHTTPOnResponseRead += new clsHTTPResponseReadEventHandler(this.m_oHTTP_OnResponseRead);
        }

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

        private string RemoveSearchIdentifiersFromUrl(XmlDocument oRemovingDocument, string sURL)
        {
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
            int num2 = -1;
            foreach (XmlNode node in oRemovingDocument.SelectNodes("Removing/Remove"))
            {
                startIndex = -1;
                num2 = -1;
                string str = node.Attributes["Start"].Value;
                string str2 = "";
                if (node.Attributes["End"] != null)
                {
                    str2 = node.Attributes["End"].Value;
                }
                switch (node.Attributes["StartType"].Value.ToLower())
                {
                    case "from":
                        startIndex = builder.ToString().IndexOf(str);
                        break;

                    case "afterlast":
                    {
                        int num3 = -1;
                        while (num3 + 1 < builder.ToString().Length)
                        {
                            num3 = builder.ToString().IndexOf(str, num3 + 1);
                            if (num3 <= -1)
                            {
                                break;
                            }
                            startIndex = num3;
                        }
                        if (startIndex > -1)
                        {
                            startIndex += str.Length;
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
                switch (node.Attributes["EndType"].Value.ToLower())
                {
                    case "end":
                        num2 = builder.ToString().Length - 1;
                        break;

                    case "before":
                        num2 = builder.ToString().IndexOf(str2, startIndex + 1) - 1;
                        if (num2 < 0)
                        {
                            num2 = builder.ToString().Length - 1;
                        }
                        break;

                    case "including":
                        num2 = builder.ToString().IndexOf(str2, startIndex + 1) - 1;
                        if (num2 < 0)
                        {
                            num2 = builder.ToString().Length - 1;
                        }
                        else
                        {
                            num2 += str2.Length;
                        }
                        break;

                    default:
                        return builder.ToString();
                }
                builder.Remove(startIndex, (num2 - startIndex) + 1);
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

        public string ErrorMessage
        {
            get
            {
                string str = this.m_sErrorMessage;
                this.m_sErrorMessage = "";
                return str;
            }
        }
    }
}
