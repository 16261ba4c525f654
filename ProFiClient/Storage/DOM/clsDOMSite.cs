/*
 * Maps a row of the Site table: URL, description, encoding and user-agent text, the category the
 * site belongs to, and its collection of actions. Save and Create require a category and copy the
 * fields into the SIT_ columns plus CAT_ID before calling the base. Load reads them back and
 * rebuilds the category and the actions collection from the stored IDs. Delete removes the actions
 * before the site itself.
 */
using System;
using System.Data.OleDb;

namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Summary description for clsDOMSite.
	/// </summary>
	public class clsDOMSite : clsDOMObject
	{
		private string m_sURL = "";
		private string m_sDescription = "";
		private string m_sEncoding = "";
		private string m_sUserAgent = "";
		private clsDOMCategory m_oCategory;
		private clsDOMActionCollection m_oActions;

		#region Properties
		public string URL
		{
			get{ return m_sURL; }
			set{ m_bIsChanged = true; m_sURL = value; }
		}
		public string Description
		{
			get{ return m_sDescription ; }
			set{ m_bIsChanged = true; m_sDescription = value; }
		}
		public string Encoding
		{
			get{ return m_sEncoding ; }
			set{ m_bIsChanged = true; m_sEncoding = value; }
		}
		/// <summary>
		/// Unlike the other setters, this one does not set m_bIsChanged.
		/// </summary>
		public string UserAgent
		{
			get{ return m_sUserAgent; }
			set{ m_sUserAgent = value; }
		}
		public clsDOMCategory Category
		{
			get{ return m_oCategory ; }
			set{ m_bIsChanged = true; m_oCategory = value; }
		}
		/// <summary>
		/// Read-only, and null until a successful Load creates it.
		/// </summary>
		public clsDOMActionCollection Actions
		{
			get{ return m_oActions;}
		}
		#endregion


		#region Constructors
		public clsDOMSite(clsDatabase oDatabase) : base(oDatabase) 
		{
		}

		public clsDOMSite(clsDatabase oDatabase, string sID) : base(oDatabase, sID) 
		{
		}
		#endregion

		// Entity Specific implementation
		protected override void InitInternal()
		{
			m_sPKPrefix = "SIT";
			m_sTableName = "Site";
			base.InitInternal();
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_URL", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_DESCRIPTION", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_ENCODING", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_USER_AGENT", Type.GetType("System.String")));
			// CAT_ID is named in full, without the SIT prefix, unlike the columns above.
			m_oColumns.Add(new clsDOMObjectColumn("CAT_ID", Type.GetType("System.Guid")));
		}
		
		public override bool Save(string sID)
		{
			if(m_oCategory != null) 
			{
				m_oColumns[m_sPKPrefix + "_URL"].Value = m_sURL;
				m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value = m_sDescription;
				m_oColumns[m_sPKPrefix + "_ENCODING"].Value = m_sEncoding;
				m_oColumns[m_sPKPrefix + "_USER_AGENT"].Value = m_sUserAgent;
				m_oColumns["CAT_ID"].Value = m_oCategory.ID;
                // The category is saved first, and because of && the site row is saved only if
                // that succeeds. Create, by contrast, does not save the category.
                return m_oCategory.Save() && base.Save(sID);			
			}
			else
			{
				m_sErrorMessage = string.Format("Error Save : Cannot save entity {0} with id {1}. Category property not set!", m_sTableName, sID);
				return false;
			}
		}

		public override bool Create(string sID)
		{
			if(m_oCategory != null) 
			{
				m_oColumns[m_sPKPrefix + "_URL"].Value = m_sURL;
				m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value = m_sDescription;
				m_oColumns[m_sPKPrefix + "_ENCODING"].Value = m_sEncoding;
				m_oColumns[m_sPKPrefix + "_USER_AGENT"].Value = m_sUserAgent;
				m_oColumns["CAT_ID"].Value = m_oCategory.ID;
				return base.Create(sID);
			}
			else
			{
				m_sErrorMessage = string.Format("Error Create : Cannot Create entity {0} with id {1}. Category property not set!", m_sTableName, sID);
				return false;
			}
		}

		public override bool Load(string sID)
		{			
			bool bRes = base.Load (sID);
			if(bRes) 
			{
				m_sURL = m_oColumns[m_sPKPrefix + "_URL"].Value.ToString();
				m_sDescription = m_oColumns[m_sPKPrefix + "_DESCRIPTION"].Value.ToString();
				m_sEncoding = m_oColumns[m_sPKPrefix + "_ENCODING"].Value.ToString();
				m_sUserAgent = m_oColumns[m_sPKPrefix + "_USER_AGENT"].Value.ToString();
				m_oCategory = new clsDOMCategory(m_oDatabase, m_oColumns["CAT_ID"].Value.ToString());
				// The action collection is keyed by the site's ID, the sID passed to Load.
				m_oActions = new clsDOMActionCollection(m_oDatabase, sID);
			}
			return bRes;			
		}

		public override bool Delete(string sID)
		{
			// When the actions were never loaded, bRes stays true and only the site row is
			// deleted.
			bool bRes = true;

			// Delete actions
			if(m_oActions != null)
			{
				bRes = m_oActions.Delete();
			}
			// && skips deleting the site row when deleting its actions failed, so a site is not
			// removed while its actions remain.
			bRes = bRes && this.Delete();
			return bRes;
		}
	}

}
