/*
 * Maps a row of the Parameter table to an object with a key, a URL-encode flag held as text and
 * its owning action. InitInternal declares the PAR_KEY, PAR_URLENCODE and ACT_ID columns. Save and
 * Create copy the fields into those columns before handing off to the base, and Load reads them
 * back after the base has filled them. The setters mark the entity as changed.
 */
using System;

namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Summary description for clsDOMParameter.
	/// </summary>
	public class clsDOMParameter : clsDOMObject
	{
		private string m_sKey = "";
		private clsDOMAction m_oAction;
		/// <summary>
		/// Kept as text, starting at "No", and written to and read from its column unchanged.
		/// </summary>
		private string m_sUrlEncode = "No";

		#region Properties
		public string Key
		{
			get{ return m_sKey; }
			set{ m_bIsChanged = true; m_sKey = value; }
		}

		public string UrlEncode
		{
			get{ return m_sUrlEncode; }
			set{ m_bIsChanged = true; m_sUrlEncode = value; }
		}
		
		public clsDOMAction Action
		{
			get{ return m_oAction; }
			set{ m_bIsChanged = true; m_oAction = value; }		
		}
		#endregion

		#region Constructors
		public clsDOMParameter(clsDatabase oDatabase) : base(oDatabase) 
		{
		}

		public clsDOMParameter(clsDatabase oDatabase, string sID) : base(oDatabase, sID) 
		{
		}
		#endregion

		protected override void InitInternal()
		{		
			m_sPKPrefix = "PAR";
			m_sTableName = "Parameter";
			// Prefix and table name are set before the base call, and the added column names are
			// built from the prefix, e.g. "PAR" + "_KEY" gives PAR_KEY.
			base.InitInternal();
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_KEY", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_URLENCODE", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn("ACT_ID", Type.GetType("System.Guid")));
		}
		
		public override bool Save(string sID)
		{
			// Without an action there is no ACT_ID to write, so nothing reaches the base and false
			// is returned with the reason in m_sErrorMessage.
			if(m_oAction != null) 
			{
				m_oColumns[m_sPKPrefix + "_KEY"].Value = m_sKey;
				m_oColumns[m_sPKPrefix + "_URLENCODE"].Value = m_sUrlEncode;
				m_oColumns["ACT_ID"].Value = m_oAction.ID;
				return base.Save(sID);
			}
			else
			{
				m_sErrorMessage = string.Format("Error Save : Cannot save entity {0} with id {1}. Action property not set!", m_sTableName, sID);
				return false;
			}

		}

		public override bool Create(string sID)
		{
			if(m_oAction != null) 
			{
				m_oColumns[m_sPKPrefix + "_KEY"].Value = m_sKey;
				m_oColumns[m_sPKPrefix + "_URLENCODE"].Value = m_sUrlEncode;
				m_oColumns["ACT_ID"].Value = m_oAction.ID;
				return base.Create(sID);
			}
			else
			{
				m_sErrorMessage = string.Format("Error Create : Cannot create entity {0} with id {1}. Action property not set!", m_sTableName, sID);
				return false;
			}
		}

		public override bool Load(string sID)
		{			
			bool bRes = base.Load (sID);
			if(bRes) 
			{
				m_sKey = m_oColumns[m_sPKPrefix + "_KEY"].Value.ToString();
				m_sUrlEncode = m_oColumns[m_sPKPrefix + "_URLENCODE"].Value.ToString();
				// Rebuilt from the stored ACT_ID as a new clsDOMAction, not the instance that was
				// saved.
				m_oAction = new clsDOMAction (m_oDatabase, m_oColumns["ACT_ID"].Value.ToString());
			}
			return bRes;
		}


	}
}
