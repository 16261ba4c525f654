using System;
using System.Text;

namespace calvoDor.ProFi.Business
{
    /// <summary>
    /// Each entry is a string[2] holding a name and a width as text, kept in insertion order. That
    /// order is the order ExportToSingleString writes.
    /// </summary>
    public class clsGridColumnWidthManager
    {
        protected string m_sCatID = "";
        protected System.Collections.ArrayList m_arlColumns;

       /// <summary>
        /// (get-only) kategorie k níž se sloupce pojí
       /// </summary>
        public string CategoryID
        {
            get
            {
                return m_sCatID;
            }
        }

        /// <summary>
        /// konstruktor
        /// </summary>
        /// <param name="sCatID">ID kategorie k níž se sloupce pojí</param>
        public clsGridColumnWidthManager(string sCatID)
        {
            m_sCatID = sCatID;
            // After construction m_arlColumns is never null, so the other methods do not check it.
            InitManager();
        }


        /// <summary>
        /// metoda označená jako "protected" je jako metoda 
        /// "private", ale může ji volat klasa, která ji dědí
        /// 
        /// v tomto konkrétním případě inicializuje šablonu,
        /// v objektu je uložena např. seznam všech sloupců
        /// v kolekci m_arlColumns
        /// </summary>
        protected void InitManager()
        {
            // An existing list is cleared rather than replaced. ImportFromSingleString relies on
            // this to drop the previous columns.
            if (m_arlColumns == null)
            {
                m_arlColumns = new System.Collections.ArrayList();
            }
            else
            {
                m_arlColumns.Clear();
            }
        }

        /// <summary>
        /// zjistí index položky v polickci m_arlColumns podle
        /// názvu sloupce
        /// </summary>
        /// <param name="sColumnName">název sloupce</param>
        /// <returns>-1 pokud sloupec nebyl nalezen, jinak jeho index</returns>
        protected int GetIndexByColumnName(string sColumnName)
        {
            int iRetVal = -1;
            for (int i = 0; i < m_arlColumns.Count; i++)
            {
                string[] aItem = m_arlColumns[i] as string[];
                // The comparison is ordinal and case-sensitive, so "Ceny" and "ceny" are different
                // columns.
                if(aItem[0] == sColumnName)
                {
                    iRetVal = i;
                    break;
                }
            }

            return iRetVal;
        }

        /// <summary>
        /// přidá nový sloupec do kolekce m_arlColumns
        /// </summary>
        /// <param name="sColumnName">název sloupce</param>
        /// <param name="iWidth">šířka sloupce</param>
        protected void RegisterNewColumn(string sColumnName, int iWidth)
        {
            // There is no duplicate check here. ImportFromSingleString can add the same name
            // twice, and lookups then only ever see the first entry.
            m_arlColumns.Add(new string[] { sColumnName, iWidth.ToString() });
        }

        /// <summary>
        /// upraví šířku sloupec v kolekci m_arlColumns podle 
        /// jeho názvu
        /// </summary>
        /// <param name="sColumnName">název sloupce</param>
        /// <param name="iWidth">šířka sloupce</param>
        protected void UpdateColumnWidth(string sColumnName, int iWidth)
        {
            int iIndex = this.GetIndexByColumnName(sColumnName);
            // An unknown name is ignored without error.
            if (iIndex >= 0)
            {
                (m_arlColumns[iIndex] as string[])[1] = iWidth.ToString();
            }
        }

        /// <summary>
        /// uloží informaci o šířce sloupce do interní kolekce,
        /// pokud daný sloupec v kolekci chybí je registrován
        /// 
        /// pokid je již zaregistrován dojde k aktualizaci,
        /// pokud je nový je na konec přidán
        /// </summary>
        /// <param name="sColumnName">název sloupce</param>
        /// <param name="iWidth">šířka sloupce</param>
        public void SaveColumnWidth(string sColumnName, int iWidth)
        {
            int iIndex = this.GetIndexByColumnName(sColumnName);
            if (iIndex >= 0)
            {
                UpdateColumnWidth(sColumnName, iWidth);
            }
            else
            {
                RegisterNewColumn(sColumnName, iWidth);
            }
        }

        /// <summary>
        /// pokusí se příslušnou hodnotu v textu převést na číslo
        /// </summary>
        /// <param name="sWidth">šířka jako text</param>
        /// <returns>šířka převedená do int nebo hodnota -1 v případě chba</returns>
        protected int ParseWidthFromString(string sWidth)
        {
            int iRetVal = -1;
            try
            {
                // Text that is not a number, or that overflows int, lands in the catch and gives
                // -1. Examples: "abc" and "" both become -1.
                iRetVal = Convert.ToInt32(sWidth);
            }
            catch 
            {}

            return iRetVal;
        }

        /// <summary>
        /// získá z interní kolekce šířku požadovaného sloupce
        /// </summary>
        /// <param name="sColumnName">název sloupce</param>
        /// <returns>šířka sloupce/hodnota -1 v případě chby/sloupce v kolekci nalezen nebyl</returns>
        public int GetColumnWidth(string sColumnName)
        {
            int iRetVal = -1;
            foreach (string[] aItem in m_arlColumns)
            {
                if (aItem[0] == sColumnName)
                {
                    // -1 means either a missing column or an unreadable width, and callers cannot
                    // tell which.
                    iRetVal = ParseWidthFromString(aItem[1]);
                    break;
                }
            }

            return iRetVal;
        }

        /// <summary>
        /// importuje z textu obsahujícího každý název a šířku sloupce
        /// do interní kolekce
        /// 
        /// před importem je kolekce promazána
        /// </summary>
        /// <param name="sSingleString">text se sloupci oddělenými ';', název a šířka oddělené ':'</param>
        public void ImportFromSingleString(string sSingleString)
        {
            InitManager();

            // An empty string produces one empty segment, which is skipped, so the list ends up
            // empty. A null string throws only after InitManager has already cleared the list.
            string[] aColumns = sSingleString.Split(new char[] { ';' });
            foreach (string sColumns in aColumns)
            {
                // Segments without ':' are skipped, and parts after the second are ignored.
                // Example: "ceny:250;x;csum:ab:1" gives ceny=250 and csum=-1.
                string[] aColumnDesc = sColumns.Split(new char[] { ':' });
                if (aColumnDesc.Length < 2)
                {
                    continue;
                }

                RegisterNewColumn(aColumnDesc[0], 
                    ParseWidthFromString(aColumnDesc[1]));
            }
        }

        /// <summary>
        /// export šablony sloupců do textu odděleným přesnými 
        /// odděloveči
        /// 
        /// formát 
        /// 
        /// ceny:250;csum:150
        /// </summary>
        /// <returns>vrací šablonu převedenou do textu</returns>
        public string ExportToSingleString()
        {
            StringBuilder oSB = new StringBuilder();
            // This flag prevents a leading ';'. An empty list exports as "".
            bool bFirst = true;
            foreach (string[] aColumn in m_arlColumns)
            {
                if (bFirst)
                {
                    bFirst = false;
                }
                else
                {
                    oSB.Append(";");
                }

                // Names are not escaped, so a name containing ':' or ';' will not round-trip
                // through ImportFromSingleString.
                oSB.Append(aColumn[0] + ":" 
                    + aColumn[1]);
            }

            return oSB.ToString();
        }
    }
}
