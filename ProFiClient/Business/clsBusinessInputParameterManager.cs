using System.Collections;

namespace calvoDor.ProFi.Business
{
    using calvoDor.ProFi.SearchEngine;

    /// <summary>
    /// metody něčeho jako šablony, má seznam dostupných parametrů
    /// </summary>
    public class clsBusinessInputParameterManager
    {
        private ArrayList m_arlBIP;

        /// <summary>
        /// konstruktor
        /// </summary>
        /// <param name="arlList">kontejner, obsahuje seznam parametrů, které čeká šablona</param>
        public clsBusinessInputParameterManager(ArrayList arlList)
        {
            // The list is kept by reference, so later changes the caller makes to it are seen
            // here. Every element must be a clsBusinessInputParameter, or the foreach in
            // FindElement throws InvalidCastException.
            m_arlBIP = arlList;
        }

        /// <summary>
        /// získání kontejneru s parametry, patřícími do konkrétní záložky,
        /// seřazenými podle jejich pořadí
        /// </summary>
        /// <param name="iSearchType">číslo záložky, z které se parametry ptáme</param>
        /// <returns>pole seřazených parametrů z konkrétní záložky</returns>
        public clsBusinessInputParameter [] GetOrderedListForSearchType(int iSearchType)
        {
            // Orders are tried from 0 to Count inclusive. Example: three parameters on one tab
            // with orders 0, 2 and 5 give the result [0, 2], and order 5 is dropped. An empty list
            // gives an empty array.
            ArrayList arlSelectedElements = new ArrayList();

            //projdi všechna pořadí od 0 do počtu parametrů
            for (int iOrder = 0; iOrder <= m_arlBIP.Count; iOrder++)
            {
                //najdi prvek pro dané pořadí
                clsBusinessInputParameter oBIP = FindElement(iSearchType, iOrder);
                if (oBIP != null)
                {
                    arlSelectedElements.Add(oBIP);
                }
            }

            //vrať jako pole objektů
            return arlSelectedElements.ToArray(typeof(clsBusinessInputParameter)) as clsBusinessInputParameter[];
        }

        /// <summary>
        /// najde parametr podle záložky a pořadí
        /// </summary>
        /// <param name="iSearchType">číslo záložky</param>
        /// <param name="iOrder">pořadí</param>
        /// <returns>vrací null nebo objektu</returns>
        private clsBusinessInputParameter FindElement(int iSearchType, int iOrder)
        {
            clsBusinessInputParameter oRetVal = null;
            // The first match in list order wins. If two parameters share tab and order, only the
            // earlier one is ever returned.
            foreach (clsBusinessInputParameter oBIP in m_arlBIP)
            {
                if (oBIP.SearchType == iSearchType && oBIP.Order == iOrder)
                {
                    oRetVal = oBIP;
                    break;
                }
            }

            return oRetVal;
        }
    }
}
