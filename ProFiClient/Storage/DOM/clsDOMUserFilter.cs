/*
 * Maps a row of the UserFilters table to a filter owned by a user: whether results are deleted,
 * which items to keep, case sensitivity and the owning user's ID. Save and Create copy these into
 * the FLT_ columns before calling the base. Load reads them back after the base has filled them,
 * and GetResults opens the word collection of this filter.
 */
using System;

namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Summary description for clsDOMUserFilter.
	/// </summary>
	public class clsDOMUserFilter : clsDOMObject
	{
		protected bool m_bDeleteResults = false;
		/// <summary>
		/// The default "s" is kept as text and passes through Save and Load unchanged.
		/// </summary>
		protected string m_sItemsToKeep = "s";
		protected bool m_bCaseSensitive = false;
		protected string m_sUserID = "";

		#region Properties
		/// <summary>
		/// None of these setters sets m_bIsChanged, unlike the setters of the other entities.
		/// </summary>
		public bool DeleteResults
		{
			get{ return m_bDeleteResults; }
			set{ m_bDeleteResults = value;}
		}
		public string ItemsToKeep
		{
			get{ return m_sItemsToKeep; }
			set{ m_sItemsToKeep = value;}
		}
		public bool CaseSensitive
		{
			get{ return m_bCaseSensitive; }
			set{ m_bCaseSensitive = value;}
		}
		public string UserID
		{
			get{ return m_sUserID; }
			set{ m_sUserID = value;}
		}

		#endregion

		#region Constructors
		public clsDOMUserFilter(clsDatabase oDatabase) : base(oDatabase) 
		{
		}

		public clsDOMUserFilter(clsDatabase oDatabase, string sID) : base(oDatabase, sID) 
		{
		}
		#endregion

		protected override void InitInternal()
		{
			m_sPKPrefix = "FLT";
			m_sTableName = "UserFilters";
			base.InitInternal();
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_DELETE_RESULTS", Type.GetType("System.Boolean")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_ITEMS_TO_KEEP", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_CASE_SENSITIVE", Type.GetType("System.Boolean")));
			// Declared as a Guid column, while m_sUserID carries the value as text. Save and
			// Create write it as is, and Load reads it back through ToString.
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_USR_ID", Type.GetType("System.Guid")));
		}
		
		public override bool Save(string sID)
		{			
			m_oColumns[m_sPKPrefix + "_DELETE_RESULTS"].Value = m_bDeleteResults;
			m_oColumns[m_sPKPrefix + "_ITEMS_TO_KEEP"].Value = m_sItemsToKeep;
			m_oColumns[m_sPKPrefix + "_CASE_SENSITIVE"].Value = m_bCaseSensitive;
			m_oColumns[m_sPKPrefix + "_USR_ID"].Value = m_sUserID;
			return base.Save(sID);
		}

		public override bool Create(string sID)
		{				
			m_oColumns[m_sPKPrefix + "_DELETE_RESULTS"].Value = m_bDeleteResults;
			m_oColumns[m_sPKPrefix + "_ITEMS_TO_KEEP"].Value = m_sItemsToKeep;
			m_oColumns[m_sPKPrefix + "_CASE_SENSITIVE"].Value = m_bCaseSensitive;
			m_oColumns[m_sPKPrefix + "_USR_ID"].Value = m_sUserID;
			return base.Create(sID);
		}

		public override bool Load(string sID)
		{			
			bool bRes = base.Load (sID);
			if(bRes) 
			{
				// Convert.ToBoolean turns the stored flags back into bool values; a DBNull column
				// makes it throw InvalidCastException.
				m_bDeleteResults = Convert.ToBoolean(m_oColumns[m_sPKPrefix + "_DELETE_RESULTS"].Value);
				m_sItemsToKeep = m_oColumns[m_sPKPrefix + "_ITEMS_TO_KEEP"].Value.ToString();
				m_bCaseSensitive = Convert.ToBoolean(m_oColumns[m_sPKPrefix + "_CASE_SENSITIVE"].Value);
				m_sUserID = m_oColumns[m_sPKPrefix + "_USR_ID"].Value.ToString();
			}
			return bRes;
		}

		public override bool Delete(string sID)
		{
			return base.Delete(sID);
		}

		//***********************************************
		//***********************************************
		//		SPECIFIC FUNCTIONS AND PROPERTIES
		//***********************************************
		//***********************************************
		public clsDOMUserFilterWordCollection GetResults()
		{
			// Builds a new word collection on every call, keyed by this filter's ID.
			return new clsDOMUserFilterWordCollection(m_oDatabase, this.ID);
		}
	}
}
