/*
 * Turns a list of search parameters into a GET query string and a POST body for one site.
 * ProcessSettings looks up each parameter's expression template, method, encoding and grouping in
 * storage. It puts the value into the {?VALUE?} placeholder and routes the result to GET or POST.
 * The value is a site-specific synonym from the database when one exists, otherwise the
 * URL-encoded raw value. Grouped parameters are joined per group and appended after the ungrouped
 * ones. StringGet and StringPost return the strings from the last ProcessSettings call, or ''
 * before any call.
 */
namespace calvoDor.ProFi
{
    using calvoDor.ProFi.Storage;
    using System;
    using System.Collections;
    using System.Text;
    using System.Web;

    public class clsSettingsToGetAndPostStrings
    {
        private string m_sGet = "";
        private string m_sPost = "";
        private string m_sSiteID = "";
        /// <summary>
        /// A separate database connection used only for synonym lookups. InitInternal creates it in
        /// both constructors, and the finalizer closes it.
        /// </summary>
        private clsDatabase m_oDatabase;
        private ArrayList m_arlSearchParameters;

        /// <summary>
        /// Leaves the parameter list null, so LoadSettingsIntoInstance has to supply one before
        /// ProcessSettings enumerates it.
        /// </summary>
        public clsSettingsToGetAndPostStrings(string sSiteID)
        {
            this.InitInternal();
            this.m_sSiteID = sSiteID;
        }

        public clsSettingsToGetAndPostStrings(string sSiteID, ArrayList arlSearchParameters)
        {
            this.InitInternal();
            this.m_sSiteID = sSiteID;
            this.LoadSettingsIntoInstance(arlSearchParameters);
        }

        ~clsSettingsToGetAndPostStrings()
        {
            this.m_oDatabase.Close();
        }

        private string ApplyEncodingForHttpRequest(string sStr, string sEncoding)
        {
            if ((sEncoding == null) || (sEncoding == ""))
            {
                return sStr;
            }
            return HttpUtility.UrlEncode(sStr, Encoding.GetEncoding(sEncoding));
        }

        public void LoadSettingsIntoInstance(ArrayList arlSearchParameters)
        {
            this.m_arlSearchParameters = arlSearchParameters;
        }

        /// <summary>
        /// Each list entry must be a string array. Element 0 is the parameter context looked up in
        /// storage, and element 1 is the catalog ID used as the value. Both strings are rebuilt
        /// from scratch on every call.
        /// </summary>
        public void ProcessSettings(clsStorage oStorage)
        {
            this.m_sGet = "";
            StringBuilder sbGet = new StringBuilder("");
            this.m_sPost = "";
            StringBuilder sbPost = new StringBuilder("");
            clsConcatURLParameterStringManager objGroupedParams = new clsConcatURLParameterStringManager();
            string strExpression = "";
            string strMethod = "";
            string strEncoding = "";
            string strGroupSym = "";
            string strGroupCode = "";
            foreach (string[] strArrParam in this.m_arlSearchParameters)
            {
                string sExprContext = strArrParam[0];
                oStorage.FindRequestParameterInfo(sExprContext, this.m_sSiteID, out strExpression, out strMethod, out strEncoding, out strGroupSym, out strGroupCode);
                string strExprTemplate = strExpression;
                string strConCatID = strArrParam[1];
                // '(null)' marks a missing synonym, in which case the raw ID is URL-encoded with
                // the parameter's encoding. A found synonym is used as stored, without encoding. A
                // synonym whose text is literally '(null)' is treated like a missing one.
                string strParamValue = this.GetSynonym(this.m_sSiteID, strConCatID);
                // A non-empty group symbol sends the value to its group, which delays template
                // substitution until all parameters have been seen.
                if ((strGroupSym != null) && (strGroupSym != ""))
                {
                    objGroupedParams.AddURLParameterToCategory((strParamValue == "(null)") ? this.ApplyEncodingForHttpRequest(strConCatID, strEncoding) : strParamValue, strGroupCode, strGroupSym, strExpression, strMethod);
                }
                else
                {
                    strExprTemplate = strExprTemplate.Replace("{?VALUE?}", (strParamValue == "(null)") ? this.ApplyEncodingForHttpRequest(strConCatID, strEncoding) : strParamValue);
                    // Only the exact text 'POST' selects the body. Any other method, including
                    // empty, goes to the query string.
                    if (strMethod == "POST")
                    {
                        sbPost.Append(((sbPost.ToString() == "") ? "" : "&") + strExprTemplate);
                    }
                    else
                    {
                        sbGet.Append(((sbGet.ToString() == "") ? "" : "&") + strExprTemplate);
                    }
                }
            }
            // Groups are emitted after all ungrouped parameters, in the order their codes first
            // appeared.
            for (int i = 0; i < objGroupedParams.GetNumberOfRecords(); i++)
            {
                clsConcatURLParameterString group = objGroupedParams.GetConcatURLParameterStringByIndex(i);
                strExpression = group.ExpressionTemplate;
                strExpression = strExpression.Replace("{?VALUE?}", group.ConcatString);
                if (group.Method == "POST")
                {
                    sbPost.Append(((sbPost.ToString() == "") ? "" : "&") + strExpression);
                }
                else
                {
                    sbGet.Append(((sbGet.ToString() == "") ? "" : "&") + strExpression);
                }
            }
            // Collapses repeated ampersands and drops one trailing ampersand, so 'a=1&&&b=2&'
            // becomes 'a=1&b=2'.
            this.RemoveExcessAmpersands(sbGet);
            this.RemoveExcessAmpersands(sbPost);
            this.m_sGet = sbGet.ToString();
            this.m_sPost = sbPost.ToString();
        }

        private void InitInternal()
        {
            this.m_oDatabase = new clsDatabase();
        }

        public string StringGet()
        {
            return this.m_sGet;
        }

        public string StringPost()
        {
            return this.m_sPost;
        }

        /// <summary>
        /// The loop repeats because one Replace pass turns '&amp;&amp;&amp;&amp;' into
        /// '&amp;&amp;'. A leading '&amp;' is left in place.
        /// </summary>
        private void RemoveExcessAmpersands(StringBuilder sb)
        {
            while (sb.ToString().Contains("&&"))
            {
                sb.Replace("&&", "&");
            }
            if (sb.ToString().EndsWith("&"))
            {
                sb.Remove(sb.ToString().Length - 1, 1);
            }
        }

        /// <summary>
        /// Looks up the site's synonym for a catalog ID, doubling single quotes in both values
        /// before they go into the SQL text. It returns '(null)' when the query yields no value.
        /// </summary>
        private string GetSynonym(string sSiteID, string sCatalogID)
        {
            string sSynonym = "(null)";
            object oSynonym = this.m_oDatabase.GetOneResult(string.Format("select CSN_NAME from [Catalog_Synonyms] where SIT_ID = '{0}' and CPR_ID = '{1}'", EscapeSqlLiteral(sSiteID), EscapeSqlLiteral(sCatalogID)));
            if (oSynonym != null)
            {
                sSynonym = oSynonym.ToString();
            }
            return sSynonym;
        }

        private static string EscapeSqlLiteral(string sValue)
        {
            if (sValue == null)
            {
                return null;
            }
            return sValue.Replace("'", "''");
        }

        public ArrayList SearchParameters
        {
            get
            {
                return this.m_arlSearchParameters;
            }
        }
    }
}
