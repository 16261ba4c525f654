using System.Collections; 

namespace calvoDor.ProFi.Business
{
	/// <summary>
	/// Container of Category Settings  managers used in advanced search grid tabs.
	/// </summary>
	public class clsCategorySettingsManager
	{
		protected ArrayList m_arlManagers;

		public clsCategorySettingsManager()
		{
			// initialize managers container
			m_arlManagers = new ArrayList();
		}

		
		/// <summary>
		/// Gets the columnwidthmanager for the selected category.
		/// </summary>
		/// <param name="sCatID">the category ID.</param>
		/// <returns>the columnWidthmanager.</returns>
		public clsGridColumnWidthManager GetColumnWidthManagerByCategory(string sCatID)
		{
			clsGridColumnWidthManager manager=null;

			// foreach casts each element, so any entry of another type throws
			// InvalidCastException. With duplicate IDs the first match wins; null means no match.
			foreach(clsGridColumnWidthManager man in m_arlManagers)
			{
				// String == compares by value, ordinal and case-sensitive.
				if (man.CategoryID ==sCatID)
				{
					manager=man;
					break;
				}
			}

			return manager;

		}

	}
}
