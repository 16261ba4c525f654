/*
 * Lists the Site rows whose CAT_ID equals a given category ID and builds clsDOMSite objects from
 * their IDs. It sets the SIT key prefix and CAT foreign-key prefix used by the base queries. It
 * also adds a storage list that carries each site's URL and is limited to active sites when a
 * category ID is set.
 */
using System;
using System.Collections;
using System.Data.OleDb;

namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Сайтове на определен клас.
	/// </summary>
	public class clsDOMSiteCollection : clsDOMObjectCollection
	{
		/// <summary>
		/// Hides the base indexer with a typed one, and each access loads a new clsDOMSite.
		/// </summary>
		public new clsDOMSite this[string sID] { get{ return (clsDOMSite)GetObject(sID); } }
		
		// Конструктори
		public clsDOMSiteCollection(clsDatabase oDatabase, string sFKID) : base(oDatabase, sFKID)
		{
		}
		public clsDOMSiteCollection(clsDatabase oDatabase, string sFKID, bool bLoad) : base(oDatabase, sFKID, bLoad)
		{
		}

		protected override void InitInternal()
		{
			m_sFKPrefix = "CAT";
			m_sPKPrefix = "SIT";
			m_sTableName = "Site";
		}

		protected override clsDOMObject GetObject(string sID)
		{
			return new clsDOMSite(m_oDatabase, sID);
		}

		public override bool Add(clsDOMObject oObject)
		{
			return base.Add(oObject);
		}
		public ArrayList GetSiteStorageCollection()
		{
			ArrayList oCollection = new ArrayList();
			OleDbDataReader oReader = null;

			try
			{
				// BuildSelectSites returns ID, name and URL in that order, matching the three
				// reader indexes below.
				oReader = m_oDatabase.OpenReader(BuildSelectSites(m_sFKID, ""));
				if(oReader != null)
				{
					while(oReader.Read())
					{
						oCollection.Add(new clsSiteStorageItem(oReader[0].ToString(), oReader[1].ToString(),oReader[2].ToString()));
					}
				}
				else
				{
					m_sErrorMessage = String.Format("Error in GetStorageCollection: {0} ", m_oDatabase.ErrorMessage);
				}
			}
			catch(Exception oError)
			{
				m_sErrorMessage = String.Format("Error in GetStorageCollection: {0} ", oError.Message);
			}
			finally
			{
				if(oReader != null && !oReader.IsClosed)
				{
					oReader.Close();
				}
			}
			
			return oCollection;
		}
		
	}
}
