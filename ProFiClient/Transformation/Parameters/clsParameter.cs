/*
 * Holds one named request parameter. The name is fixed at construction, while the value and a
 * URL-encoding flag can be changed later through properties.
 */
namespace calvoDor.ProFi.Transformation.Parameters
{
    public class clsParameter
    {
        /// <summary>
        /// Defaults to false when either of the first two constructors is used. The class only
        /// stores this flag and applies no encoding itself.
        /// </summary>
        private bool m_bUrlEncode;
        private string m_sName = "";
        private string m_sValue = "";

        /// <summary>
        /// Leaves the value as the empty string from its field initializer.
        /// </summary>
        public clsParameter(string sName)
        {
            this.m_sName = sName;
        }

        public clsParameter(string sName, string sValue)
        {
            this.m_sName = sName;
            this.m_sValue = sValue;
        }

        public clsParameter(string sName, string sValue, bool bUrlEncode)
        {
            this.m_sName = sName;
            this.m_sValue = sValue;
            this.m_bUrlEncode = bUrlEncode;
        }

        public string Name
        {
            get
            {
                return this.m_sName;
            }
        }

        public string Value
        {
            get
            {
                return this.m_sValue;
            }
            set
            {
                this.m_sValue = value;
            }
        }

        public bool UrlEncode
        {
            get
            {
                return this.m_bUrlEncode;
            }
            set
            {
                this.m_bUrlEncode = value;
            }
        }
    }
}
