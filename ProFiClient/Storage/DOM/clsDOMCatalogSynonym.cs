/*
 * Stores a row of the Catalog_Synonyms table that links one catalog property to one site, using
 * the generic row mapping in clsDOMObject. InitInternal sets the CSN prefix and table name, then
 * adds a type column and two Guid foreign-key columns after the base columns. Save and Create
 * return false unless both linked objects are set. Otherwise they copy the linked IDs into the
 * column values and defer to the base SQL. Load does the reverse and builds new linked objects
 * from the stored IDs through their ID constructors.
 */
using System;

namespace calvoDor.ProFi.Storage.DOM
{
	public class clsDOMCatalogSynonym : clsDOMObject
	{
		// Свойства
		public clsDOMCatalogProperty Property { get{ return m_oProperty; } set{m_bIsChanged = true;m_oProperty = value;} }
		public clsDOMSite Site { get{ return m_oSite; } set{m_bIsChanged = true;m_oSite = value;} }

		private clsDOMCatalogProperty m_oProperty;
		private clsDOMSite m_oSite;

		// Конструктори
		public clsDOMCatalogSynonym(clsDatabase oDatabase) :
			base(oDatabase)
		{
		}

		public clsDOMCatalogSynonym(clsDatabase oDatabase, string sID) : 
			base(oDatabase, sID)
		{
		}
		
		protected override void InitInternal()
		{
			// The prefix and table name must be set before base.InitInternal, because the base
			// builds CSN_ID, CSN_NAME and CSN_REVISION from m_sPKPrefix.
			m_sPKPrefix = "CSN";
			m_sTableName = "Catalog_Synonyms";
			base.InitInternal();
			// CSN_TYPE is filled by Load but has no property here, so Save and Create write back
			// whatever value the column already holds.
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_TYPE", System.Type.GetType("System.Int32")));
			m_oColumns.Add(new clsDOMObjectColumn("CPR_ID", System.Type.GetType("System.Guid")));
			m_oColumns.Add(new clsDOMObjectColumn("SIT_ID", System.Type.GetType("System.Guid")));
		}

		public override bool Save(string sID)
		{
			// Site is checked before Property, so when both are missing the message names Site. In
			// either failure case nothing reaches the database and the reason waits in
			// ErrorMessage.
			if(m_oSite != null)
			{
				if(m_oProperty != null)
				{
					m_oColumns["CPR_ID"].Value = m_oProperty.ID;
					m_oColumns["SIT_ID"].Value = m_oSite.ID;
					return base.Save(sID);
				}
				else
				{
					m_sErrorMessage = String.Format("Error Save : Cannot save entity {0} with id {1}. Property property not set!", m_sTableName, sID);
					return false;
				}
			}
			else
			{
				m_sErrorMessage = String.Format("Error Save : Cannot save entity {0} with id {1}. Site property not set!", m_sTableName, sID);
				return false;
			}
		}

		public override bool Create(string sID)
		{
			if(m_oSite != null)
			{
				if(m_oProperty != null)
				{
					m_oColumns["CPR_ID"].Value = m_oProperty.ID;
					m_oColumns["SIT_ID"].Value = m_oSite.ID;
					return base.Create(sID);
				}
				else
				{
					m_sErrorMessage = String.Format("Error Save : Cannot create entity {0} with id {1}. Property property not set!", m_sTableName, sID);
					return false;
				}
			}
			else
			{
				m_sErrorMessage = String.Format("Error Save : Cannot create entity {0} with id {1}. Site property not set!", m_sTableName, sID);
				return false;
			}
		}

		public override bool Load(string sID)
		{
			bool bResult = base.Load(sID);
			if(bResult)
			{
				// Load replaces any links assigned in memory with fresh objects built from the
				// stored Guid strings, so unsaved link changes are lost on reload.
				m_oProperty = new clsDOMCatalogProperty(m_oDatabase, m_oColumns["CPR_ID"].Value.ToString());
				m_oSite = new clsDOMSite(m_oDatabase, m_oColumns["SIT_ID"].Value.ToString());
			}
			return bResult;
		}

	}
}
