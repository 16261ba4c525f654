/*
 * Defines small read-only item types used as entries in list boxes and combo boxes. The base item
 * holds an ID and a display name. A category item adds a columns string and a parent ID, and a
 * site item adds a URL. All values are set once through the constructors and exposed only through
 * getters.
 */
namespace calvoDor.ProFi.Storage
{
	/// <summary>
	/// Storage item.
	/// </summary>
	public class clsStorageItem
	{
		/// <summary>
		/// Properties.
		/// </summary>
		public string ID
		{
			get { return m_sID; }
		}
		public string Name
		{
			get { return m_sName; }
		}

		protected string m_sID = "";
		protected string m_sName = "";

		public clsStorageItem(string sID, string sName)
		{
			m_sID = sID;
			m_sName = sName;
		}
	}

	/// <summary>
	/// Category item.
	/// </summary>
	public class clsCategoryStorageItem : clsStorageItem
	{
		/// <summary>
		/// Properties.
		/// </summary>
		public string Columns
		{
			get { return m_sColumns; }
		}
		public string ParentID
		{
			get { return m_sParentID; }
		}

		private string m_sColumns = "";
		private string m_sParentID = "";

		/// <summary>
		/// Passes ID and name to the base constructor and stores columns and parent ID exactly as
		/// given, without any checks.
		/// </summary>
		public clsCategoryStorageItem(string sID, string sName, string sColumns, string sParentID)
			: base(sID, sName)
		{
			m_sColumns = sColumns;
			m_sParentID = sParentID;
		}
	}

	/// <summary>
	/// Site item.
	/// </summary>
	public class clsSiteStorageItem : clsStorageItem
	{
		/// <summary>
		/// Properties.
		/// </summary>
		public string URL
		{
			get { return m_sURL; }
		}

		private string m_sURL = "";

		public clsSiteStorageItem(string sID, string sName, string sURL)
			: base(sID, sName)
		{
			m_sURL = sURL;
		}
	}
}
