using calvoDor.ProFi.Storage;
using calvoDor.ProFi.Storage.DOM;

namespace calvoDor.ProFi.Business
{
    /// <summary>
    /// Objekt pro práci se slovem uživtelského filtru
    /// </summary>
    public class clsBusinessUserFilterWord
    {
        /// <summary>
        /// Every operation delegates to m_oUserFilterWord; this class adds no validation or state
        /// of its own.
        /// </summary>
        private clsStorage m_oStorage;
        private clsDOMUserFilterWord m_oUserFilterWord;

		/// <summary>
		/// jednoznačný identifikátor
		/// </summary>
		public string ID { get { return m_oUserFilterWord.ID; } }

		/// <summary>
		/// slovo filtru
		/// </summary>
		public string Name
		{ 
			get { return m_oUserFilterWord.Name; }
			set { m_oUserFilterWord.Name = value; }
		}

		/// <summary>
		/// identifikátor filtru
		/// </summary>
		public string FilterID
		{ 
			get { return m_oUserFilterWord.FilterID; }
			set { m_oUserFilterWord.FilterID = value; }
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="oStorage"></param>
		public clsBusinessUserFilterWord(clsStorage oStorage)
		{
            m_oStorage = oStorage;
            // oStorage must not be null, because its Database is read here.
            m_oUserFilterWord = new clsDOMUserFilterWord(m_oStorage.Database);
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="oStorage"></param>
		/// <param name="sUserFilterID"></param>
		public clsBusinessUserFilterWord(clsStorage oStorage, string sUserFilterID)
		{
			m_oStorage = oStorage;
            // The word is bound to sUserFilterID in the storage's database; the ID is passed
            // through unchecked.
            m_oUserFilterWord = new clsDOMUserFilterWord(m_oStorage.Database, sUserFilterID);
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="oUFW"></param>
		public clsBusinessUserFilterWord(clsDOMUserFilterWord oUFW)
		{
			// No storage is passed in, so a fresh clsStorage is created; it is not taken from
			// oUFW.
			m_oStorage = new clsStorage();
			m_oUserFilterWord = oUFW;
		}

		/// <summary>
		/// metoda vytvoří záznam v databázi
		/// </summary>
		public void Create()
		{
			m_oUserFilterWord.Create();
		}

		/// <summary>
		/// metoda uloží objekt do databáze
		/// </summary>
		public void Save()
		{
			m_oUserFilterWord.Save();
		}

		/// <summary>
		/// metoda odstraní objekt z databáze
		/// </summary>
		public void Delete()
		{
			m_oUserFilterWord.Delete();
		}
    }
}
