/*
 * Maps a Category row with description and column text onto clsDOMObject. Save, Create and Load
 * copy these two strings between the fields and the column collection around the base SQL calls.
 * Delete first removes the sites that the site collection finds for this category, and only then
 * deletes the category row.
 */
using System;

namespace calvoDor.ProFi.Storage.DOM
{
	public class clsDOMCategory : clsDOMObject
	{
		// Свойства
		public string Description { get{ return m_sDescription; } set{m_bIsChanged = true;m_sDescription = value;} }
		public string Columns { get{ return m_sColumns; } set{m_bIsChanged = true;m_sColumns = value;} }

		private string m_sDescription = "";
		private string m_sColumns = "";

		// Конструктори
		public clsDOMCategory(clsDatabase oDatabase) :
			base(oDatabase)
		{
		}

		public clsDOMCategory(clsDatabase oDatabase, string sID) : 
			base(oDatabase, sID)
		{
		}
		
		protected override void InitInternal()
		{
			m_sPKPrefix = "CAT";
			m_sTableName = "Category";
			base.InitInternal();
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_DESCRIPTION", System.Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_COLUMNS", System.Type.GetType("System.String")));
		}

		public override bool Save(string sID)
		{
			m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value = m_sDescription;
			m_oColumns[m_sPKPrefix + "_COLUMNS"].Value = m_sColumns;
			return base.Save(sID);
		}

		public override bool Create(string sID)
		{
			m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value = m_sDescription;
			m_oColumns[m_sPKPrefix + "_COLUMNS"].Value = m_sColumns;
			return base.Create(sID);
		}

		public override bool Load(string sID)
		{
			bool bResult = base.Load(sID);
			if(bResult)
			{
				m_sDescription = m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value.ToString();
				m_sColumns = m_oColumns[m_sPKPrefix + "_COLUMNS"].Value.ToString();
			}
			return bResult;
		}

		/// <summary>
		/// Builds a new collection on each call, and its two-argument constructor queries the site
		/// IDs for this category's ID at once.
		/// </summary>
		public clsDOMSiteCollection GetSites()
		{
			return new clsDOMSiteCollection(m_oDatabase, ID);
		}

		public override bool Delete(string sID)
		{
			// изтриваме всички сайтове свързани с този клас по-точно
			//тези сайтове чиито ключ е равен на този на категорията.
			clsDOMSiteCollection oSites = GetSites();
			// Sites are found by the current ID, not by sID. If any site deletion fails, &&
			// short-circuits, base.Delete is never called and the category row stays.
			bool bResult = oSites.Delete();
			//след това изтриваме самият клас
			bResult = bResult && base.Delete(sID);
			return bResult;
		}

	}
}
