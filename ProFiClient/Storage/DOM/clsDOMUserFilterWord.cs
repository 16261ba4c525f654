using System;
using calvoDor.ProFi.Storage;
using System.Collections;
using System.Data.OleDb;

namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Collection of user filter words.
	/// </summary>
	public class clsDOMUserFilterWordCollection : clsDOMObjectCollection
	{
		/// <summary>
		/// Init collection.
		/// </summary>
		/// <param name="oDatabase">Database information.</param>
		public clsDOMUserFilterWordCollection(clsDatabase oDatabase, string sFKID)
			: base(oDatabase, sFKID)
		{ }
		/// <summary>
		/// Init collection.
		/// </summary>
		/// <param name="oDatabase">Database information.</param>
		public clsDOMUserFilterWordCollection(clsDatabase oDatabase, string sFKID, bool bLoad)
			: base(oDatabase, sFKID, bLoad)
		{ }

		/// <summary>
		/// Get entity.
		/// </summary>
		/// <param name="sID">ID.</param>
		/// <returns>Entity.</returns>
		public clsDOMUserFilterWord this[string sID]
		{
			// Builds a new filter word object on every call rather than returning a stored member.
			get { return (clsDOMUserFilterWord)GetObject(sID); }
		}

		/// <summary>
		/// Init entity.
		/// </summary>
		protected override void InitInternal()
		{
			m_sPKPrefix = "UFW";
			m_sTableName = "UserFilterWords";
		}

		/// <summary>
		/// Get object.
		/// </summary>
		/// <param name="sID">ID.</param>
		/// <returns>DOMObject.</returns>
		protected override clsDOMObject GetObject(string sID)
		{
			return new clsDOMUserFilterWord(m_oDatabase, sID);
		}

		public override bool Add(clsDOMObject oObject)
		{
			return base.Add(oObject);
		}

		/// <summary>
		/// Returns the words of the filter whose ID is in m_sFKID. If FKID is not a Guid, or the
		/// query fails or throws, the reason is stored in m_sErrorMessage. Rows read before an
		/// exception are still returned, so the array may be empty or partial.
		/// </summary>
		public clsDOMUserFilterWord[] GetFilterWords()
		{
			ArrayList filterWords = new ArrayList();

			OleDbDataReader oReader = null;
			try
			{
				String sSQL = "SELECT UFW_ID, UFW_FLT_ID, UFW_NAME FROM [UserFilterWords] WHERE UFW_FLT_ID = {0}";

				Guid oFilterID;
				// A non-Guid FKID skips the query. The reader then stays null and the error branch
				// takes its message from the database.
				if (Guid.TryParse(this.m_sFKID, out oFilterID))
				{
					// Format "B" writes the Guid in braces, e.g.
					// {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}.
					oReader = m_oDatabase.OpenReader(String.Format(sSQL, oFilterID.ToString("B")));
				}
				if (oReader != null)
				{
					while (oReader.Read())
					{
						// Objects are filled straight from the row instead of through Load, so the
						// ID is set with SetID.
						clsDOMUserFilterWord userFilter = new clsDOMUserFilterWord(m_oDatabase);
						userFilter.SetID(oReader["UFW_ID"].ToString());
						userFilter.FilterID = oReader["UFW_FLT_ID"].ToString();
						userFilter.Name = oReader["UFW_NAME"].ToString();
						filterWords.Add(userFilter);
					}
				}
				else
				    m_sErrorMessage = String.Format("Error in GetFilterWords: {0} ", m_oDatabase.ErrorMessage);
			}
			catch (Exception ex)
			{
				m_sErrorMessage = String.Format("Error in GetFilterWords: {0} ", ex.Message);
			}
			finally
			{
				// The reader is closed on every path, including after an exception.
				if (oReader != null && !oReader.IsClosed)
				{
					oReader.Close();
				}
			}

			return (clsDOMUserFilterWord[])filterWords.ToArray(typeof(clsDOMUserFilterWord));
		}
	}

	/// <summary>
	/// Entity for UserFilterWords.
	/// </summary>
	public class clsDOMUserFilterWord : clsDOMObject
	{
		/// <summary>
		/// Init user filter word.
		/// </summary>
		/// <param name="oDatabase">Database.</param>
		public clsDOMUserFilterWord(clsDatabase oDatabase)
			: base(oDatabase)
		{ }
		/// <summary>
		/// Init user filter word.
		/// </summary>
		/// <param name="oDatabase">Database.</param>
		/// <param name="sID">ID.</param>
		public clsDOMUserFilterWord(clsDatabase oDatabase, string sID)
			: base(oDatabase, sID)
		{ }

		/// <summary>
		/// The filter ID is kept as a string, but it is written to a Guid column.
		/// </summary>
		protected string m_sFilterID = "";
		public string FilterID
		{
			set { m_sFilterID = value; }
			get { return m_sFilterID; }
		}

		/// <summary>
		/// Init user filter word.
		/// </summary>
		protected override void InitInternal()
		{
			// Set before base.InitInternal, so the column below is named "UFW_FLT_ID".
			m_sPKPrefix = "UFW";
			m_sTableName = "UserFilterWords";

			base.InitInternal();

			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_FLT_ID", System.Type.GetType("System.Guid")));
		}
		/// <summary>
		/// Save.
		/// </summary>
		/// <param name="sID">ID.</param>
		/// <returns>Operation result.</returns>
		public override bool Save(string sID)
		{
			// A word cannot be saved without a filter ID. On a null or empty ID, only the error
			// message is set and false is returned.
			if (!string.IsNullOrEmpty(m_sFilterID))
			{
				m_oColumns[m_sPKPrefix + "_FLT_ID"].Value = m_sFilterID;

				return base.Save(sID);
			}
			else
			{
				m_sErrorMessage = string.Format("Error Save : Cannot save entity {0} with id {1}. Filter property not set!", m_sTableName, sID);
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
			// Same rule as Save: Create needs a non-empty filter ID.
			if (!string.IsNullOrEmpty(m_sFilterID))
			{
				m_oColumns[m_sPKPrefix + "_FLT_ID"].Value = m_sFilterID;

				return base.Create(sID);
			}
			else
			{
				m_sErrorMessage = string.Format("Error Create : Cannot save entity {0} with id {1}. Filter property not set!", m_sTableName, sID);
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
			bool bResult = base.Load(sID);
			if (bResult)
			{
				// After a load, FilterID holds the string form of the stored Guid.
				m_sFilterID = m_oColumns[m_sPKPrefix + "_FLT_ID"].Value.ToString();
			}
			return bResult;
		}

		/// <summary>
		/// Delete.
		/// </summary>
		/// <param name="sID">ID.</param>
		/// <returns>Operation result.</returns>
		public override bool Delete(string sID)
		{
			return base.Delete(sID);
		}

	}
}
