/*
 * Holds the row IDs of one table, optionally limited to rows whose foreign key equals a given ID,
 * and builds the matching objects on demand. Subclasses set the table name, key prefix and
 * foreign-key prefix in InitInternal and supply GetObject to build one item from an ID. Load fills
 * only the ID list. The lookup methods compare the object count with the ID count and rebuild
 * every object through GetObject when they differ. Add and Delete keep the two lists in step, and
 * failures are reported through an ErrorMessage that clears on read.
 */
using System;
using System.Collections;
using System.Data.OleDb;

namespace calvoDor.ProFi.Storage.DOM
{
	public abstract class clsDOMObjectCollection
	{
		public string ErrorMessage { get{ string sError = m_sErrorMessage; m_sErrorMessage = ""; return sError; } }
		public ArrayList Identities { get{ return m_oIdentities; } }
		public ArrayList Objects { get{ return m_oObjects; } }
		public string FKID { get{ return m_sFKID; } }
		public bool IsLimited { get{ return m_bIsLimited; } }
		/// <summary>
		/// Each access builds a new object for the ID rather than returning a member of Objects,
		/// and the base GetObject returns null.
		/// </summary>
		public clsDOMObject this[string sID] { get{ return GetObject(sID); } }
		
		// Конструктора на базовия клас
		public clsDOMObjectCollection(clsDatabase oDatabase)
		{
			m_oDatabase = oDatabase;
			// InitInternal runs before any load, so the prefixes and table name already exist when
			// BuildSelect is called.
			InitInternal();
		}

		public clsDOMObjectCollection(clsDatabase oDatabase, string sFKID, bool bLoad)
		{
			m_oDatabase = oDatabase;
			m_sFKID = sFKID;
			InitInternal();
				
			if(bLoad)
			{
				Load();
			}
		}

		public clsDOMObjectCollection(clsDatabase oDatabase, string sFKID)
		{
			m_oDatabase = oDatabase;
			m_sFKID = sFKID;
			InitInternal();
			// This constructor always queries at once. The three-argument form with false defers
			// the query.
			Load();
		}
		
		protected virtual void InitInternal()
		{

		}
		public clsDOMObject GetObjectByName(string sObjectName)
		{
			// Objects are rebuilt only when the counts differ. After Add, which adds an ID but no
			// object, the next lookup reloads all objects from the database.
			if(m_oObjects.Count != m_oIdentities.Count)LoadObjects();
			clsDOMObject oObject = null;
			foreach(clsDOMObject oItem in m_oObjects)
			{
				// Returns the first match in ID order, or null when no object has that name.
				if(oItem.Name == sObjectName)
				{
					oObject = oItem;
					break;
				}
			}
			return oObject;
		}
		public ArrayList GetAllObjects()
		{
			if(m_oObjects.Count != m_oIdentities.Count)LoadObjects();
			ArrayList oCollection = new ArrayList();
			foreach(clsDOMObject oItem in m_oObjects)
			{
				oCollection.Add(oItem);
			}
			return oCollection;
		}
		public ArrayList GetAllObjects(string sNameStartsWith)
		{
			if(m_oObjects.Count != m_oIdentities.Count)LoadObjects();
			ArrayList oCollection = new ArrayList();
			foreach(clsDOMObject oItem in m_oObjects)
			{
				if(oItem.Name.StartsWith(sNameStartsWith))
				{
					oCollection.Add(oItem);
				}
			}
			return oCollection;
		}

		public virtual bool Add(clsDOMObject oObject)
		{
			// Create gives the object a new Guid and inserts it. Only the ID list grows, and on
			// failure the object's error message is taken over.
			bool bResult = oObject.Create();
			if(bResult)
			{
				m_oIdentities.Add(oObject.ID);
			}
			else
			{
				m_sErrorMessage = oObject.ErrorMessage;
			}
			return bResult;
		}

		protected void LoadObjects()
		{
			m_oObjects.Clear();
			foreach(string sID in m_oIdentities)
			{
				m_oObjects.Add(GetObject(sID));
			}
		}

		// Зареждане на данните от базата данни
		public bool Load()
		{
			return Load(m_sFKID, "");
		}

		public virtual string BuildSelect(string sFKID, string sCondition)
		{
			string sWhere = "";

			// With prefix CAT and foreign-key ID g, the clause is where CAT_ID = {g}. An extra
			// condition c gives where CAT_ID = {g} and c, or just where c when there is no
			// foreign-key ID.
			if(sFKID.Length > 0)
			{
				sWhere = String.Format("where {0}_ID = {1}", m_sFKPrefix, "{" + sFKID + "}");
			}

			// IsLimited records only whether the last built query had an extra condition, whatever
			// the foreign-key filter.
			m_bIsLimited = sCondition.Length > 0;
			if(sCondition.Length > 0)
			{
				if(sWhere.Length > 0)
				{
					sWhere += " and " + sCondition;
				}
				else
				{
					sWhere += "where " + sCondition;
				}
			}

			// Only ID and name are selected. Load reads column 0 and GetStorageCollection reads
			// both.
			return String.Format("select {0}_ID,{0}_NAME from [{1}] {2}", m_sPKPrefix, m_sTableName, sWhere);
		}
		public virtual string BuildSelectCategories(string sFKID, string sCondition)
		{
			string sWhere = "";

			if(sFKID.Length > 0)
			{
				sWhere = String.Format("where {0}_ID = {1}", m_sFKPrefix, "{" + sFKID + "}");
			}

			m_bIsLimited = sCondition.Length > 0;
			if(sCondition.Length > 0)
			{
				if(sWhere.Length > 0)
				{
					sWhere += " and " + sCondition;
				}
				else
				{
					sWhere += "where " + sCondition;
				}
			}

			// Uses the same filter rules as BuildSelect but also returns PREFIX_COLUMNS and
			// PREFIX_PARENT_ID. LoadCategories still keeps only column 0.
			return String.Format("select {0}_ID,{0}_NAME,{0}_COLUMNS, {0}_PARENT_ID from [{1}] {2}", m_sPKPrefix, m_sTableName, sWhere);
		}
		public virtual string BuildSelectSites(string sFKID, string sCondition)
		{
			string sWhere = "";

			if(sFKID.Length > 0)
			{
				// With a foreign-key ID only rows with SIT_ACTIVE true match. Without one, the
				// active test is not applied at all.
				sWhere = String.Format("where {0}_ID = {1} AND (SIT_ACTIVE=True)", m_sFKPrefix, "{" + sFKID + "}");
			}

			m_bIsLimited = sCondition.Length > 0;
			if(sCondition.Length > 0)
			{
				if(sWhere.Length > 0)
				{
					sWhere += " and " + sCondition;
				}
				else
				{
					sWhere += "where " + sCondition;
				}
			}

			return String.Format("select {0}_ID,{0}_NAME,{0}_URL from [{1}] {2}", m_sPKPrefix, m_sTableName, sWhere);
		}

		// Зареждане на данните от базата данни с определени критерии за филтриране
		public virtual bool Load(string sFKID, string sCondition)
		{
			bool bResult = false;					// Резултат
			OleDbDataReader oReader = null;

			// Both lists are cleared before the query, so a failed load leaves the collection
			// empty rather than stale.
			m_oIdentities.Clear();
			m_oObjects.Clear();
			try
			{
				oReader = m_oDatabase.OpenReader(BuildSelect(sFKID, sCondition));
				if(oReader != null)
				{
					while(oReader.Read())
					{
						// Only the ID is kept here, and the objects are built later by
						// LoadObjects.
						m_oIdentities.Add(oReader.GetValue(0).ToString());
					}
					bResult = true;
				}
				else
				{
					m_sErrorMessage = String.Format("Error in Load: {0} ", m_oDatabase.ErrorMessage);
				}
			}
			catch(Exception oError)
			{
				m_sErrorMessage = String.Format("Error in Load: {0} ", oError.Message);
			}
			finally
			{
				if(oReader != null && !oReader.IsClosed)
				{
					oReader.Close();
				}
			}

			return bResult;
		}
		// Зареждане на данните от базата данни с определени критерии за филтриране
		public virtual bool LoadCategories(string sFKID, string sCondition)
		{
			bool bResult = false;					// Резултат
			OleDbDataReader oReader = null;

			m_oIdentities.Clear();
			m_oObjects.Clear();
			try
			{
				oReader = m_oDatabase.OpenReader(BuildSelectCategories(sFKID, sCondition));
				if(oReader != null)
				{
					while(oReader.Read())
					{
						m_oIdentities.Add(oReader.GetValue(0).ToString());
					}
					bResult = true;
				}
				else
				{
					m_sErrorMessage = String.Format("Error in Load: {0} ", m_oDatabase.ErrorMessage);
				}
			}
			catch(Exception oError)
			{
				m_sErrorMessage = String.Format("Error in Load: {0} ", oError.Message);
			}
			finally
			{
				if(oReader != null && !oReader.IsClosed)
				{
					oReader.Close();
				}
			}

			return bResult;
		}
		public ArrayList GetStorageCollection()
		{
			return GetStorageCollection("");
		}
		public ArrayList GetStorageCollection(string sCondition)
		{
			ArrayList oCollection = new ArrayList();
			OleDbDataReader oReader = null;

			try
			{
				// Reads ID and name pairs using the stored foreign-key ID and an ad hoc condition,
				// without touching the ID list. On an error it returns whatever was read so far,
				// which may be empty.
				oReader = m_oDatabase.OpenReader(BuildSelect(m_sFKID, sCondition));
				if(oReader != null)
				{
					while(oReader.Read())
					{
						oCollection.Add(new clsStorageItem(oReader[0].ToString(), oReader[1].ToString()));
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


		/// <summary>
		/// Because the base returns null, Delete skips every ID and the indexer returns null unless
		/// a subclass overrides this method.
		/// </summary>
		protected virtual clsDOMObject GetObject(string sID)
		{
			return null;
		}

		public virtual bool Delete()
		{
			bool bResult = true;
			foreach(string sID in m_oIdentities)
			{
				clsDOMObject oProp = GetObject(sID);
				if(oProp != null)
				{
					// Stops at the first failed delete. Items deleted before it stay deleted, yet
					// the ID list keeps all IDs, including theirs.
					bResult = bResult && oProp.Delete();
					if(!bResult)
					{
						m_sErrorMessage = String.Format("Cannot delete collection - item {1}. {0}", oProp.ErrorMessage, oProp.ID);
						break;
					}
				}
			}
			if(bResult)
			{
				m_oIdentities.Clear();
				m_oObjects.Clear();
			}
			return bResult;
		}


		protected string m_sErrorMessage = "";						// Съобщение за грешка
		private ArrayList m_oIdentities = new ArrayList();			// Колекция от идентификатори
		private ArrayList m_oObjects = new ArrayList();				// Колекция от обекти
		
		// Променливи за форсиране на връзка
		protected string m_sTableName = "";							// Име на таблицата в базата данни, през която е във форсирана връзка
		protected string m_sPKPrefix = "";							// Префикс на първичния ключ, т.е. Идентификатора
		protected string m_sFKPrefix = "";							// Външен ключ, през който е във форсирана връзка

		protected string m_sFKID = "";								// Идентификатор на външен ключ
		protected clsDatabase m_oDatabase;							// Връзка към базата данни
		protected bool m_bIsLimited;								// True, ако колекцията е с някакво филтриране
	}
}
