/*
 * Groups URL parameter values by a group code so several values can be sent as one parameter. Each
 * group joins its values with its own symbol, and the manager keeps the groups in insertion order
 * and finds them by code or by index. clsSettingsToGetAndPostStrings fills a manager while it
 * processes grouped parameters, then reads each group's template, joined string and method.
 */
namespace calvoDor.ProFi
{
    using System.Collections;
    using System.Text;

    /// <summary>
    /// Represents one group: the accumulated values plus the symbol, code, expression template and
    /// HTTP method given when the group was created.
    /// </summary>
    internal class clsConcatURLParameterString
    {
        private string m_sConcatCode = "";
        private string m_sConcatSymbol = "";
        private string m_sExpressionTemplate = "";
        private string m_sMethod = "";
        private StringBuilder m_sbConcatString = new StringBuilder("");

        public clsConcatURLParameterString(string sSymbol, string sCode, string sExprTemplate, string sMethod)
        {
            this.m_sConcatSymbol = sSymbol;
            this.m_sConcatCode = sCode;
            this.m_sExpressionTemplate = sExprTemplate;
            this.m_sMethod = sMethod;
        }

        /// <summary>
        /// The first value goes in bare and later ones are prefixed with the symbol, so with ','
        /// the values 'a', 'b', 'c' give 'a,b,c'. Emptiness is tested on the built text, so if the
        /// first value is '' the next one is also added without a symbol.
        /// </summary>
        public void AddURLParameterValue(string sParamValue)
        {
            if (this.m_sbConcatString.ToString() == "")
            {
                this.m_sbConcatString.Append(sParamValue);
            }
            else
            {
                this.m_sbConcatString.Append(this.m_sConcatSymbol + sParamValue);
            }
        }

        public string ConcatCode
        {
            get
            {
                return this.m_sConcatCode;
            }
            set
            {
                this.m_sConcatCode = value;
            }
        }

        /// <summary>
        /// Built from the builder on each read, so it reflects every value added so far.
        /// </summary>
        public string ConcatString
        {
            get
            {
                return this.m_sbConcatString.ToString();
            }
        }

        public string ConcatSymbol
        {
            get
            {
                return this.m_sConcatSymbol;
            }
            set
            {
                this.m_sConcatSymbol = value;
            }
        }

        public string ExpressionTemplate
        {
            get
            {
                return this.m_sExpressionTemplate;
            }
            set
            {
                this.m_sExpressionTemplate = value;
            }
        }

        public string Method
        {
            get
            {
                return this.m_sMethod;
            }
            set
            {
                this.m_sMethod = value;
            }
        }
    }

    /// <summary>
    /// Keeps groups in insertion order. Codes stay unique because AddURLParameterToCategory reuses
    /// the existing group for a known code.
    /// </summary>
    internal class clsConcatURLParameterStringManager
    {
        private ArrayList m_arlList = new ArrayList();

        /// <summary>
        /// Linear search that returns the first group whose code equals sCode exactly, or null when
        /// none matches.
        /// </summary>
        public clsConcatURLParameterString GetConcatURLParameterStringByCode(string sCode)
        {
            clsConcatURLParameterString oRetVal = null;
            foreach (clsConcatURLParameterString oGroup in this.m_arlList)
            {
                if (oGroup.ConcatCode == sCode)
                {
                    oRetVal = oGroup;
                    break;
                }
            }
            return oRetVal;
        }

        /// <summary>
        /// Only the upper bound is checked. An index at or beyond the count yields null, while a
        /// negative index lets ArrayList throw.
        /// </summary>
        public clsConcatURLParameterString GetConcatURLParameterStringByIndex(int iIndex)
        {
            clsConcatURLParameterString oRetVal = null;
            if (iIndex < this.GetNumberOfRecords())
            {
                oRetVal = this.m_arlList[iIndex] as clsConcatURLParameterString;
            }
            return oRetVal;
        }

        /// <summary>
        /// Returns null, not '', when no group has this code.
        /// </summary>
        public string GetStringByCode(string sCode)
        {
            string sRetVal = null;
            clsConcatURLParameterString group = this.GetConcatURLParameterStringByCode(sCode);
            if (group != null)
            {
                sRetVal = group.ConcatString;
            }
            return sRetVal;
        }

        public string GetExpressionTemplateByCode(string sCode)
        {
            string sRetVal = null;
            clsConcatURLParameterString group = this.GetConcatURLParameterStringByCode(sCode);
            if (group != null)
            {
                sRetVal = group.ExpressionTemplate;
            }
            return sRetVal;
        }

        public int GetNumberOfRecords()
        {
            return this.m_arlList.Count;
        }

        /// <summary>
        /// Follows the same bounds rule as GetConcatURLParameterStringByIndex.
        /// </summary>
        public string GetStringByIndex(int iIndex)
        {
            string sRetVal = null;
            if (iIndex < this.GetNumberOfRecords())
            {
                sRetVal = (this.m_arlList[iIndex] as clsConcatURLParameterString).ConcatString;
            }
            return sRetVal;
        }

        public string GetExpressionTemplateByIndex(int iIndex)
        {
            string sRetVal = null;
            if (iIndex < this.GetNumberOfRecords())
            {
                sRetVal = (this.m_arlList[iIndex] as clsConcatURLParameterString).ExpressionTemplate;
            }
            return sRetVal;
        }

        /// <summary>
        /// Creates the group on the first use of a code, with this call's symbol, template and
        /// method. Later calls with the same code only append the value, and their symbol, template
        /// and method are ignored.
        /// </summary>
        public void AddURLParameterToCategory(string sParamValue, string sCode, string sSymbol, string sExprTemplate, string sMethod)
        {
            clsConcatURLParameterString group = this.GetConcatURLParameterStringByCode(sCode);
            if (group == null)
            {
                group = new clsConcatURLParameterString(sSymbol, sCode, sExprTemplate, sMethod);
                this.m_arlList.Add(group);
            }
            group.AddURLParameterValue(sParamValue);
        }
    }
}
