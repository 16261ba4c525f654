using calvoDor.ProFi.Storage;

namespace calvoDor.ProFi.Business
{
    /// <summary>
    /// objekt slouží jako kontejner s informací o všech vlastnostech 
    /// formulářových prvků, jsnou odvozeny z databáze z tabulky InputControl
    /// </summary>
    public class clsBusinessInputParameter
    {
        /// <summary>
        /// Every field starts as an empty string or zero. The constructor then replaces all of them
        /// except the category with values read from oIC.
        /// </summary>
        string m_sParameterID = "";     //ID tohoto parametru WF_ID ve storage-u
        string m_sName = "";            //název  ve storage-u
        string m_sCategoryID = "";      //kategorie ve storage-u
        string m_sControlType = "";     //typ ve storage-u
        string m_sTitle = "";           //titulek ve storage-u
        int m_iOrder = 0;               //pořadí ve storage-u
        int m_iSearchType = 0;          //tento parametr určuje ke které z karty parametrů patří

        /******************************************************************************
         Properties
         ******************************************************************************/

        /// <summary>
        /// (get-only) ID tohoto parametru WF_ID
        /// </summary>
        public string ParameterID
        {
            get
            {
                return m_sParameterID;
            }
        }

        /// <summary>
        /// název parametru
        /// </summary>
        public string Name
        {
            get
            {
                return m_sName;
            }
            // Name, CategoryID and ControlType can be changed after loading. Title, Order,
            // SearchType and ParameterID have no setter and keep the value from the constructor.
            set
            {
                m_sName = value;
            }
        }

        /// <summary>
        /// ID kategorie parametru
        /// </summary>
        public string CategoryID
        {
            get
            {
                return m_sCategoryID;
            }
            set
            {
                m_sCategoryID = value;
            }
        }

        /// <summary>
        /// typ parametru
        /// </summary>
        public string ControlType
        {
            get
            {
                return m_sControlType;
            }
            set
            {
                m_sControlType = value;
            }
        }

        /// <summary>
        /// titulek parametru
        /// </summary>
        public string Title
        {
            get
            {
                return m_sTitle;
            }
        }

        /// <summary>
        /// pořadí
        /// </summary>
        public int Order
        {
            // The manager returns a parameter only if this order lies from 0 to the number of
            // parameters. A negative or larger value is never listed.
            get
            {
                return m_iOrder;
            }
        }

        /// <summary>
        /// tab number - do ktré záložky parametr patří
        /// </summary>
        public int SearchType
        {
            get
            {
                return m_iSearchType;
            }
        }

        /******************************************************************************
         Constructor
         ******************************************************************************/

        public clsBusinessInputParameter(calvoDor.ProFi.Storage.clsInputControl oIC)
        {
            // Each value is read from oIC only once. The object does not follow later changes in
            // oIC. CategoryID is not taken from oIC, so it stays empty until the setter is called.
            m_sParameterID = oIC.IC_ID;                 //ID tohoto parametru WF_ID
            m_sName = oIC.GetName();                    //název
            m_iSearchType = oIC.GetTabNumber();         //tab - číslo záložky
            m_iOrder = oIC.GetControlOrder();           //pořadí
            m_sTitle = oIC.GetTitle();                  //titile, popis
            m_sControlType = oIC.GetTypeCode();         //typ parametru
        }

        public System.Collections.ArrayList GetParameterItems()
        {
            System.Collections.ArrayList arlRetVal = null;

            return arlRetVal;
        }
    }
}
