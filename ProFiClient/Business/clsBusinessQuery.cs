using System.Collections;
using calvoDor.ProFi.Storage;
using calvoDor.ProFi.Storage.DOM;

namespace calvoDor.ProFi.Business
{
	/// <summary>
	/// The query type: the root of the history tree that holds the query.
	/// </summary>
	public enum BusinessQueryType { Source = 0, Favorites = 1 }

	/// <summary>
	/// BusinessQuery object.
	/// </summary>
	public class clsBusinessQuery
	{
		private clsStorage m_oStorage;
		/// <summary>
		/// Every property reads and writes straight through this DOM query, and nothing is cached
		/// here. A caller sharing the same clsDOMQuery sees every change at once.
		/// </summary>
		private clsDOMQuery m_oQuery;

		/// <summary>
		/// The ID.
		/// </summary>
		public string ID
		{
			get {return m_oQuery.ID;}
		}

		/// <summary>
		/// The description.
		/// </summary>
		public string Description
		{
			get {return m_oQuery.Description;}
			set {m_oQuery.Description = value;}
		}

		/// <summary>
		/// The catID.
		/// </summary>
		public string CatID
		{
			get {return m_oQuery.CatID;}
			set {m_oQuery.CatID = value;}
		}

		/// <summary>
		/// The sites.
		/// </summary>
		public ArrayList Sites
		{
			get {return m_oQuery.Sites;}
		}

		/// <summary>
		/// The search parameters.
		/// </summary>
		public ArrayList SearchParameters
		{
			get {return m_oQuery.SearchParameters;}
		}

		/// <summary>
		/// Query is ready: search can be executed.
		/// </summary>
		public bool Ready
		{
			get {return m_oQuery.Ready;}
			set {m_oQuery.Ready = value;}
		}
		
		/// <summary>
		/// The query type: 0 is simple query, 1 is advanced query.
		/// </summary>
		public int QueryType
		{
			get {return m_oQuery.QueryType;}
			set {m_oQuery.QueryType = value;}
		}

		/// <summary>
		/// Number of results (per site or website per search parameter).
		/// </summary>
		public int NumberOfResults
		{
			get {return m_oQuery.NumberOfResults;}
			set {m_oQuery.NumberOfResults = value;}
		}

		/// <summary>
		/// Number of founds results.
		/// </summary>
		public int ResultsCount
		{
			// GetResults is called again on each read, so the count follows the current Identities
			// list and is never stored.
			get { return this.m_oQuery.GetResults().Identities.Count; }
		}

		/// <summary>
		/// The category of the simple Query
		/// </summary>
		public string[] Category
		{
			get { return m_oQuery.Category; }
			// Callers index this array. clsQueryManager compares element 0 between queries and
			// parses element 2 as the column definition string.
			set { m_oQuery.Category = value; }
		}
		
		/// <summary>
		/// Loaded in memory.
		/// </summary>
		public bool IsInitialized
		{
			get {return m_oQuery.IsInitialized;}
		}

		/// <summary>
		/// The grid sort.
		/// </summary>
		public string GridSort
		{
				get {return m_oQuery.GridSort;}
			set {m_oQuery.GridSort = value;}
		}
	
		/// <summary>
		/// Constructor with storage parameter.
		/// </summary>
		/// <param name="oStorage">Storage object.</param>
		public clsBusinessQuery(clsStorage oStorage)
		{
			m_oStorage = oStorage;			
			// Builds a new query on the storage's database; Save writes it.
			m_oQuery = new clsDOMQuery(m_oStorage.Database);
		}

		/// <summary>
		/// Constructor with ID.
		/// </summary>
		/// <param name="oStorage">Storage object.</param>
		/// <param name="sQueryID">Query ID.</param>
		public clsBusinessQuery(clsStorage oStorage, string sQueryID)
		{
			m_oStorage = oStorage;			
			// Loads the query with this ID. Callers check IsInitialized to tell whether loading
			// succeeded.
			m_oQuery = new clsDOMQuery(m_oStorage.Database, sQueryID);
		}
		
		/// <summary>
		/// Constructor with Query object.
		/// </summary>
		/// <param name="oQuery">Query object.</param>
		public clsBusinessQuery(clsDOMQuery oQuery)
		{
			// The DOM query carries no storage, so a fresh clsStorage is created here. The query
			// object is kept by reference, so changes made through this wrapper change the
			// caller's object.
			m_oStorage = new clsStorage();;			
			m_oQuery = oQuery;
		}

		/// <summary>
		/// Increments the number of 'Hits' of the selected query result as defined by sRowID.
		/// </summary>
		/// <param name="sRowID">Row ID of the query result.</param>
		public int IncrementHit(string sRowID) 
		{			
			return m_oQuery.IncrementHit(sRowID);	
		}

		/// <summary>
		/// Saves the Query in the Database.
		/// </summary>
		public void Save()
		{
			m_oQuery.Save();
		}

	}
}
