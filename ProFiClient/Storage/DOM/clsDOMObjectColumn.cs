using System;

namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Digest for db columns for specified table (or object)
	/// </summary>
	public class clsDOMObjectColumn
	{
		// Свойства
		public string Name { get{ return m_sName; } }
		/// <summary>
		/// Assigned values are not checked against Type.
		/// </summary>
		public object Value { get{ return m_oValue; } set{m_oValue = value;} }
		public Type Type { get{ return m_oType; } }

		private string m_sName = "";
		private Object m_oValue;
		/// <summary>
		/// The only constructor always overwrites this default.
		/// </summary>
		private Type m_oType = Type.Missing.GetType();

		// Конструктори
		public clsDOMObjectColumn(string sName, Type oType)
		{
			m_sName = sName;
			m_oType = oType;
		}
	}
}
