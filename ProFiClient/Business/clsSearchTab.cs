/*
 * Holds one search tab's XML settings string and its result collection, and builds a fresh result
 * table whenever one is asked for.
 */
using calvoDor.ProFi.Storage.DOM;
using System.Data;

namespace calvoDor.ProFi.Business
{
	/// <summary>
	/// Tab page container.
	/// </summary>
	public class clsSearchTab
	{
		private string m_sXMLSettings ="";
			
		private clsDOMResultCollection m_oResultCollection;

		public string XMLSettings
		{
			get
			{
				return m_sXMLSettings;
			}
			set
			{
				m_sXMLSettings = value;
			}
		}

		public clsDOMResultCollection ResultCollection
		{
			get
			{
				return m_oResultCollection;
			}
		}

		/// <summary>
		/// Each read calls BuildDataTable and returns a new instance, so rows added to one returned
		/// table are not seen by later reads.
		/// </summary>
		public DataTable ResultTable
		{
			get
			{
				return BuildDataTable();
			}
		}

		
		#region empty constructor

		public clsSearchTab()
		{
		}
		#endregion

		private DataTable BuildDataTable()
		{
			DataTable dt = new DataTable();

			return dt;
		}
	}
}
