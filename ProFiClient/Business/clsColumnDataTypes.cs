/*
 * Maps short type codes to .NET types for the columns of a data table. The constructor fills two
 * parallel arrays, and GetTypeFromCode scans the codes for an exact, case-sensitive match and
 * returns the type at the same index, or null when nothing matches;
 * GetTypeFromCodeWithStringAsImplicit turns that null into String.
 */
using System;
using System.Drawing;

namespace calvoDor.ProFi.Business
{
    /// <summary>
    /// Trída pro zjištění typu sloupce datové tabulky.
    /// </summary>
    public class clsColumnDataTypes
    {
        private string[] m_aTypeCodes;
        private Type[] m_tTypes;

        public clsColumnDataTypes()
        {
            m_aTypeCodes = new string[] { "NI" , "ND" , "S" , "I" , "D" };
            // The order must match m_aTypeCodes index by index; for example, "ND" at index 1 gives
            // Decimal.
            m_tTypes = new Type[] { typeof(Int32), typeof(Decimal), typeof(String), typeof(Image), typeof(DateTime) };
        }

        public Type GetTypeFromCode(String sCode)
        {
            Type returnType = null;

            for (int i = 0; i < m_aTypeCodes.Length; i++)
            {
                if (m_aTypeCodes[i] == sCode)
                {
                    returnType = m_tTypes[i];
                    break;
                }
            }
       
            return returnType;
        }

        public Type GetTypeFromCodeWithStringAsImplicit(String sCode)
        {
            Type tType = GetTypeFromCode(sCode);
            if (tType == null)
                return typeof(System.String);
            else
                return tType;
        }
    }
}
