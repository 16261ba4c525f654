using calvoDor.ProFi.Storage;
using calvoDor.ProFi.Storage.DOM;

namespace calvoDor.ProFi.Business
{
	/// <summary>
	/// Business User Filter object.
	/// </summary>
	public class clsBusinessUserFilter
	{
		/// <summary>
		/// All state lives in m_oUserFilter; every property reads and writes through to it, so this
		/// class keeps no copy of the values.
		/// </summary>
		private clsStorage m_oStorage;
		private clsDOMUserFilter m_oUserFilter;

		/// <summary>
		/// The ID.
		/// </summary>
		public string ID
		{
			// Read-only here: the ID comes from the underlying filter object and cannot be changed
			// through this wrapper.
			get {return m_oUserFilter.ID;}
		}

		/// <summary>
		/// The name of the User Filter.
		/// </summary>
		public string Name
		{
			get {return m_oUserFilter.Name;}
			set {m_oUserFilter.Name = value;}
		}

		/// <summary>
		/// Indicates if the filter will delete results or not.
		/// </summary>
		public bool DeleteResults
		{
			get {return m_oUserFilter.DeleteResults;}
			set {m_oUserFilter.DeleteResults = value;}
		}

		/// <summary>
		/// Contains the Words that the keeping or deletion will be based on.
		/// </summary>
		public string ItemsToKeep
		{
			get {return m_oUserFilter.ItemsToKeep;}
			set {m_oUserFilter.ItemsToKeep = value;}
		}

		/// <summary>
		/// CaseSensitvity of the search.
		/// </summary>
		public bool CaseSensitive
		{
			get {return m_oUserFilter.CaseSensitive;}
			set {m_oUserFilter.CaseSensitive = value;}
		}

		/// <summary>
		/// The UserID of the User that will have this User Filter
		/// </summary>
		public string UserID
		{
			get {return m_oUserFilter.UserID;}
			set {m_oUserFilter.UserID = value;}
		}
		
		/// <summary>
		/// Loaded in memory.
		/// </summary>
		public bool IsInitialized
		{
			get {return m_oUserFilter.IsInitialized;}
		}

		/// <summary>
		/// Constructor with storage parameter.
		/// </summary>
		/// <param name="oStorage">Storage object.</param>
		public clsBusinessUserFilter(clsStorage oStorage)
		{
			m_oStorage = oStorage;			
			// oStorage must not be null, because its Database is read at once to build the filter
			// object.
			m_oUserFilter = new clsDOMUserFilter(m_oStorage.Database);
		}

		/// <summary>
		/// Constructor with ID.
		/// </summary>
		/// <param name="oStorage">Storage object.</param>
		/// <param name="sUserFilterID">User Filter ID.</param>
		public clsBusinessUserFilter(clsStorage oStorage, string sUserFilterID)
		{
			m_oStorage = oStorage;			
			m_oUserFilter = new clsDOMUserFilter(m_oStorage.Database, sUserFilterID);
		}
		
		/// <summary>
		/// Constructor with UserFilter object.
		/// </summary>
		/// <param name="oUserFilter">User Filter object.</param>
		public clsBusinessUserFilter(clsDOMUserFilter oUserFilter)
		{
			// The given filter is held by reference, not copied, so changes through this wrapper
			// show in the caller's object. Storage is a fresh instance, not one supplied by the
			// caller.
			m_oStorage = new clsStorage();;			
			m_oUserFilter = oUserFilter;
		}

		/// <summary>
		/// Create the User Filter.
		/// </summary>
		public void Create()
		{
			m_oUserFilter.Create();
		}

		/// <summary>
		/// Saves the User Filter in the Database.
		/// </summary>
		public void Save()
		{
			m_oUserFilter.Save();
		}

		/// <summary>
		/// Deletes the User Filter.
		/// </summary>
		public void Delete()
		{
			m_oUserFilter.Delete();
		}
	}
}
