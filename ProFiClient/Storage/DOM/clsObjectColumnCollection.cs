/*
 * Keeps an ordered list of column descriptors that is searched by exact name. Add ignores a
 * descriptor whose name is already present.
 */
using System.Collections;

namespace calvoDor.ProFi.Storage.DOM
{
	public class clsObjectColumnCollection
	{
		// Свойства
		public ArrayList Collection { get{ return m_oCollection; } }
		public clsDOMObjectColumn this[string sName] { get{ return GetColumn(sName); } set{clsDOMObjectColumn oColumn = GetColumn(sName); if(oColumn != null) {oColumn.Value = value;}} }
		
		// Конструктор
		public clsObjectColumnCollection()
		{
			m_oCollection = new ArrayList();
		}
		~clsObjectColumnCollection()
		{
			Clear();
		}

		// Добавя елемент в колекцията
		public void Add(clsDOMObjectColumn oColumn)
		{
			// Only the first descriptor per name is kept, so a subclass cannot replace a base
			// column by adding one with the same name.
			if(GetColumn(oColumn.Name) == null)
			{
				m_oCollection.Add(oColumn);
			}
		}

		// Връща елемент от колекцията
		public clsDOMObjectColumn GetColumn(string sName)
		{
			clsDOMObjectColumn oResult = null;			// Резултат
			
			// A linear search with case-sensitive ordinal comparison, which returns null when no
			// name matches.
			foreach(clsDOMObjectColumn oItem in m_oCollection)
			{
				if(oItem.Name == sName)
				{
					oResult = oItem;
					break;
				}
			}

			return oResult;
		}

		// Изтриване на колекцията
		public void Clear()
		{
			m_oCollection.Clear();
		}

		private ArrayList m_oCollection;					// Колекция
	}
}
