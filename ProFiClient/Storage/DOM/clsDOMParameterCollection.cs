using System;
using calvoDor.ProFi.Storage;

namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Collection of parameters.
	/// </summary>
	public class clsDOMParameterCollection : clsDOMObjectCollection
	{
		/// <summary>
		/// Init collection.
		/// </summary>
		/// <param name="oDatabase">Database information.</param>
		public clsDOMParameterCollection(clsDatabase oDatabase, string sFKID)
			: base(oDatabase, sFKID)
		{ }
		/// <summary>
		/// Init collection.
		/// </summary>
		/// <param name="oDatabase">Database information.</param>
		public clsDOMParameterCollection(clsDatabase oDatabase, string sFKID, bool bLoad)
			: base(oDatabase, sFKID, bLoad)
		{ }

		/// <summary>
		/// Get entity.
		/// </summary>
		/// <param name="sID">ID.</param>
		/// <returns>Entity.</returns>
		public clsDOMParameter this[string sID]
		{
			// Builds a new parameter object on every call rather than returning a stored member.
			get { return (clsDOMParameter)GetObject(sID); }
		}

		/// <summary>
		/// Init entity.
		/// </summary>
		protected override void InitInternal()
		{
			// Parameters are linked to their action through the ACT foreign-key prefix.
			m_sFKPrefix = "ACT";
			m_sPKPrefix = "PAR";
			m_sTableName = "Parameter";
		}
		/// <summary>
		/// Get object.
		/// </summary>
		/// <param name="sID">ID.</param>
		/// <returns>DOMObject.</returns>
		protected override clsDOMObject GetObject(string sID)
		{
			return new clsDOMParameter(m_oDatabase, sID);
		}

		/// <summary>
		/// Get parameter by name.
		/// </summary>
		/// <param name="sObjectName">Name of parameter.</param>
		/// <returns>Parameter (null if not found).</returns>
		public clsDOMParameter GetObjectByName(string sObjectName)
		{
			return (clsDOMParameter)base.GetObjectByName(sObjectName);
		}

		/// <summary>
		/// Add a new parameter.
		/// </summary>
		public override bool Add(clsDOMObject oObject)
		{
			((clsDOMParameter)oObject).Action = new clsDOMAction(m_oDatabase, this.FKID);

			// The parameter's Action has just been set to this collection's owner from FKID,
			// before the base add runs.
			return base.Add(oObject);
		}

		/// <summary>
		/// Loads each parameter by ID and joins them as name=key pairs. For example, a/1 and b/2
		/// give "a=1&amp;b=2". An empty collection gives "".
		/// </summary>
		public string BuildPOSTParameters()
		{
			String sPostData = "";
			clsDOMParameter oParameter;

			foreach (string sParameterID in this.Identities)
			{
				oParameter = new clsDOMParameter(m_oDatabase, sParameterID);
				sPostData += String.Format("{0}={1}&", oParameter.Name, oParameter.Key);
			}

			if (sPostData.Length > 0)
			{
				// Drops the trailing '&' left by the last pair.
				sPostData = sPostData.Substring(0, sPostData.Length - 1);
			}

			return sPostData;
		}
	}
}
