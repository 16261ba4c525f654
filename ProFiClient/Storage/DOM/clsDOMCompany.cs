/*
 * Maps a Company row and adds a description and a Guid link to a catalog property, exposed as
 * Branch, on top of clsDOMObject. Save and Create require Branch to be set. They then write the
 * description and the branch ID into the columns before the base SQL runs. Load reads both values
 * back and rebuilds Branch from the stored ID.
 */
using System;

namespace calvoDor.ProFi.Storage.DOM
{
	public class clsDOMCompany : clsDOMObject
	{
		// Свойства
		public string Description { get{ return m_sDescription; } set{m_bIsChanged = true;m_sDescription = value;} }
		public clsDOMCatalogProperty Branch { get{ return m_oBranch; } set{m_bIsChanged = true;m_oBranch = value;} }

		private string m_sDescription = "";
		private clsDOMCatalogProperty m_oBranch;
		// Конструктори
		public clsDOMCompany(clsDatabase oDatabase) :
			base(oDatabase)
		{
		}

		public clsDOMCompany(clsDatabase oDatabase, string sID) : 
			base(oDatabase, sID)
		{
		}

		protected override void InitInternal()
		{
			m_sPKPrefix = "COM";
			m_sTableName = "Company";
			base.InitInternal();
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_DESCRIPTION", System.Type.GetType("System.String")));
			// The column is named CPR_BRNACH_ID here and in Save, Create and Load, and all four
			// spellings must match the database column exactly.
			m_oColumns.Add(new clsDOMObjectColumn("CPR_BRNACH_ID", System.Type.GetType("System.Guid")));		
		}

		public override bool Save(string sID)
		{
			// Without a Branch the method returns false with its reason in m_sErrorMessage, and
			// the description is not copied into the columns either.
			if(m_oBranch != null)
			{
				m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value = m_sDescription;
				m_oColumns["CPR_BRNACH_ID"].Value = m_oBranch.ID;
				return base.Save(sID);
			}
			else
			{
				m_sErrorMessage = String.Format("Error Save : Cannot save entity {0} with id {1}. Branch property not set!", m_sTableName, sID);
				return false;
			}
		}

		public override bool Create(string sID)
		{
			if(m_oBranch != null)
			{
				m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value = m_sDescription;
				m_oColumns["CPR_BRNACH_ID"].Value = m_oBranch.ID;
				return base.Create(sID);
			}
			else
			{
				m_sErrorMessage = String.Format("Error Save : Cannot create entity {0} with id {1}. Branch property not set!", m_sTableName, sID);
				return false;
			}
		}

		public override bool Load(string sID)
		{
			bool bResult = base.Load(sID);
			if(bResult)
			{
				m_sDescription = m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value.ToString();
				m_oBranch = new clsDOMCatalogProperty(m_oDatabase, m_oColumns["CPR_BRNACH_ID"].Value.ToString());
			}
			return bResult;
		}
	}
}
