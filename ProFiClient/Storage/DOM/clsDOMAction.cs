/*
 * Maps one row of the Action table to an object. Each property setter stores a value and sets the
 * changed flag inherited from the base class. InitInternal registers the ACT_ columns plus the
 * SIT_ID foreign key. Save and Create copy the fields into those columns before handing off to the
 * base class, and both refuse to run without a site. Load does the reverse copy after the base
 * reads the row, then builds the owning site and this action's parameter collection from the
 * loaded IDs.
 */
using System;
using calvoDor.ProFi.Storage.DOM;

namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Entity for Action.
	/// </summary>
	public class clsDOMAction : clsDOMObject
	{
		/// <summary>
		/// Properties.
		/// </summary>
		public string URL
		{
			get { return m_sURL; }
			set { m_bIsChanged = true;  m_sURL = value; }
		}
		public string RequestEncoding
		{
			get { return m_sRequestEncoding; }
			set { m_bIsChanged = true; m_sRequestEncoding = value; }
		}
		public string ConstPost
		{
			get { return m_sConstPost; }
			set { m_bIsChanged = true; m_sConstPost = value; }
		}
		public string Removing
		{
			get { return m_sRemoving; }
			set { m_sRemoving = value; }
		}
		public string Template
		{
			get { return m_sTemplate; }
			set { m_bIsChanged = true; m_sTemplate = value; }
		}
		public clsDOMSite Site
		{
			get { return m_oSite; }
			set { m_bIsChanged = true; m_oSite = value; }
		}
		/// <summary>
		/// Parameters has no setter and stays null until a successful Load creates the collection.
		/// </summary>
		public clsDOMParameterCollection Parameters
		{
			get { return m_oParameters; }
		}

		private string m_sURL = "";
		private string m_sRequestEncoding = "";
		private string m_sConstPost = "";
		private string m_sRemoving = "";
		private string m_sTemplate = "";
		private clsDOMSite m_oSite = null;
		private clsDOMParameterCollection m_oParameters = null;

		/// <summary>
		/// Init action.
		/// </summary>
		/// <param name="oDatabase">Database.</param>
		public clsDOMAction(clsDatabase oDatabase)
			: base(oDatabase)
		{ }
		/// <summary>
		/// Init action.
		/// </summary>
		/// <param name="oDatabase">Database.</param>
		/// <param name="sID">ID.</param>
		public clsDOMAction(clsDatabase oDatabase, string sID)
			: base(oDatabase, sID)
		{ }

		/// <summary>
		/// Init entity.
		/// </summary>
		protected override void InitInternal()
		{
			// Prefix and table name are set first so they are already in place when
			// base.InitInternal is called and when the column names below are built.
			m_sPKPrefix = "ACT";
			m_sTableName = "Action";

			base.InitInternal();

			// Each column name is the prefix plus a suffix, so "ACT" + "_URL" gives ACT_URL. Save,
			// Create and Load look columns up by the same strings, so renaming one here means
			// changing it in all three.
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_URL", System.Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_REQUEST_ENCODING", System.Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_CONST_POST", System.Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_REMOVING", System.Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_TEMPLATE", System.Type.GetType("System.String")));
			// SIT_ID carries no ACT prefix; it holds the owning site's ID as a Guid column.
			m_oColumns.Add(new clsDOMObjectColumn("SIT_ID", System.Type.GetType("System.Guid")));
		}
		/// <summary>
		/// Save.
		/// </summary>
		/// <param name="sID">ID.</param>
		/// <returns>Operation result.</returns>
		public override bool Save(string sID)
		{
			// A site is required because its ID fills SIT_ID. Without one, nothing is copied, the
			// error message names the table and ID, and false is returned.
			if (m_oSite != null)
			{
				// Property values reach the column values only at this point, so changes made
				// through the setters are not in the columns until Save or Create runs.
				m_oColumns[m_sPKPrefix + "_URL"].Value = m_sURL;
				m_oColumns[m_sPKPrefix + "_REQUEST_ENCODING"].Value = m_sRequestEncoding;
				m_oColumns[m_sPKPrefix + "_CONST_POST"].Value = m_sConstPost;
				m_oColumns[m_sPKPrefix + "_REMOVING"].Value = m_sRemoving;
				m_oColumns[m_sPKPrefix + "_TEMPLATE"].Value = m_sTemplate;
				m_oColumns["SIT_ID"].Value = m_oSite.ID;

				return base.Save(sID);
			}
			else
			{
				m_sErrorMessage = string.Format("Error Save : Cannot save entity {0} with id {1}. Site property not set!", m_sTableName, sID);
				return false;
			}
		}
		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="sID">ID.</param>
		/// <returns>Operation result.</returns>
		public override bool Create(string sID)
		{
			// Same site guard and column copy as Save, ending in base.Create instead of base.Save.
			if (m_oSite != null)
			{
				m_oColumns[m_sPKPrefix + "_URL"].Value = m_sURL;
				m_oColumns[m_sPKPrefix + "_REQUEST_ENCODING"].Value = m_sRequestEncoding;
				m_oColumns[m_sPKPrefix + "_CONST_POST"].Value = m_sConstPost;
				m_oColumns[m_sPKPrefix + "_REMOVING"].Value = m_sRemoving;
				m_oColumns[m_sPKPrefix + "_TEMPLATE"].Value = m_sTemplate;
				m_oColumns["SIT_ID"].Value = m_oSite.ID;

				return base.Create(sID);
			}
			else
			{
				m_sErrorMessage = string.Format("Error Save : Cannot create entity {0} with id {1}. Site property not set!", m_sTableName, sID);
				return false;
			}
		}
		/// <summary>
		/// Load.
		/// </summary>
		/// <param name="sID">ID.</param>
		/// <returns>Operation result.</returns>
		public override bool Load(string sID)
		{
			// The fields are overwritten only when base.Load reports success; on failure they keep
			// their previous values.
			bool bResult = base.Load(sID);
			if (bResult)
			{
				// Every column value is turned into a string with ToString, including the Guid in
				// SIT_ID, which is then passed on as the site ID.
				m_sURL = m_oColumns[m_sPKPrefix + "_URL"].Value.ToString();
				m_sRequestEncoding = m_oColumns[m_sPKPrefix + "_REQUEST_ENCODING"].Value.ToString();
				m_sConstPost = m_oColumns[m_sPKPrefix + "_CONST_POST"].Value.ToString();
				m_sRemoving = m_oColumns[m_sPKPrefix + "_REMOVING"].Value.ToString();
				m_sTemplate = m_oColumns[m_sPKPrefix + "_TEMPLATE"].Value.ToString();
				// A new clsDOMSite is built from the stored SIT_ID rather than reusing any Site
				// object assigned earlier.
				m_oSite = new clsDOMSite(m_oDatabase, m_oColumns["SIT_ID"].Value.ToString());

				// The parameter collection uses this action's own sID as its foreign key value.
				m_oParameters = new clsDOMParameterCollection(m_oDatabase, sID);
			}
			return bResult;
		}
	}
}
