/*
 * Provides the shared row mapping for storage objects. Each subclass sets a table name and key
 * prefix and adds its columns in InitInternal, and this class turns that ordered column list into
 * select, insert, update and delete SQL run through clsDatabase. Every row has PREFIX_ID,
 * PREFIX_NAME and PREFIX_REVISION, which mirror ID, Name and Revision. Subclass overrides fill
 * their own columns before calling the base Save or Create, and read them after the base Load.
 * Database errors are caught inside each method, which returns false and leaves text that
 * ErrorMessage hands out once.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace calvoDor.ProFi.Storage.DOM
{
	public abstract class clsDOMObject
	{
		// Зареждане на поле от базата данни
		public bool Load()
		{
			return Load(m_sID);
		}

		// Запис на поле в базата данни
		public bool Save()
		{
			return Save(m_sID);
		}

		// Създаване на ново поле в базата данни
		public bool Create()
		{
			// Each call draws a fresh Guid and overwrites the current ID, so calling Create twice
			// inserts two separate rows.
			m_sID = Guid.NewGuid().ToString();
			return Create(m_sID);
		}

		// Изтриване на поле от базата данни
		public bool Delete()
		{
			return Delete(m_sID);
		}

		// Свойства
		public clsDatabase Database { get{ return m_oDatabase; } }
		public string ID { get{ return m_sID; } }
		public string Name { get{ return m_sName; } set{m_bIsChanged = true; m_sName = value;} }
		public int Revision { get{ return m_nRevision; } set{m_bIsChanged = true; m_nRevision = value;} }
		/// <summary>
		/// Reading ErrorMessage clears it, so a second read returns an empty string.
		/// </summary>
		public string ErrorMessage { get{ string s = m_sErrorMessage; m_sErrorMessage = ""; return s; } }
		public bool IsChanged { get{ return m_bIsChanged; } }
		public bool IsInitialized { get{ return m_bIsInitialized; } }

		private enum eBuildColumnType
		{
			enbctSelect = 0,
			enbctInsert,
			enbctUpdate
		};

		private string m_sID = "";									// Идентификатор на поле в базата данни
		private string m_sName = "";								// Име на поле в базата данни
		private int m_nRevision;									// Поредни версии на поле в базата данни
		/// <summary>
		/// True after the plain constructor, and after the ID constructor only when its Load
		/// succeeded.
		/// </summary>
		private bool m_bIsInitialized;								// Зададен ли е идентификатора на полето, по-което може да 
																	// бъде зареден обектът

		protected string m_sErrorMessage = "";						// Съобщение за грешка
		protected string m_sTableName = "";							// Име на таблицата в базата данни, през която е във форсирана връзка
		protected string m_sPKPrefix = "";							// Префикс на първичния ключ, т.е. Идентификатора
		protected clsDatabase m_oDatabase;							// Връзка към базата данни
		protected clsObjectColumnCollection m_oColumns = new clsObjectColumnCollection();	// Колекция от данни на елемент
		protected bool m_bIsChanged;								// True, ако сме променили данните в обекта без да сме ги записали
		// Конструктори
		public clsDOMObject(clsDatabase oDatabase)
		{
			if(oDatabase == null)
			{
				oDatabase = new clsDatabase();
			}

			m_oDatabase = oDatabase;
			// InitInternal is virtual and called from here, so a subclass override runs before
			// that subclass's own constructor body.
			InitInternal();
			m_bIsInitialized = true;
		}

		
		public clsDOMObject(clsDatabase oDatabase, string sID)
		{
			if(oDatabase == null)
			{
				oDatabase = new clsDatabase();
			}
			m_oDatabase = oDatabase;
			m_sID = sID;
			InitInternal();
			// The load happens inside the constructor. An ID that is malformed or not found
			// therefore gives an object with IsInitialized false rather than an exception.
			m_bIsInitialized =Load();
		}
		
		// Инициализация
		protected virtual void InitInternal()
		{
			m_oColumns.Clear();
			// The base columns come first and use the prefix the subclass set before calling this
			// method. Clearing first keeps a repeated call from doubling the columns.
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_ID", System.Type.GetType("System.Guid")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_NAME", System.Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_REVISION", System.Type.GetType("System.Int32")));
		}

		// Зареждане от базата данни
		public virtual bool Load(string sID)
		{
			bool bResult = false;					// Резултат
			OleDbDataReader oReader = null;
			try
			{
				// For clsDOMCategory the query becomes select
				// CAT_ID,CAT_NAME,CAT_REVISION,CAT_DESCRIPTION,CAT_COLUMNS from [Category] where
				// CAT_ID = {guid}. new Guid(sID) throws on a malformed ID, and the catch turns
				// that into the error message.
				oReader = m_oDatabase.OpenReader(String.Format("select {0} from [{1}] where {2}_ID = {3}",
					BuildColumns(eBuildColumnType.enbctSelect),
					m_sTableName,
					m_sPKPrefix,
					"{" + new Guid(sID).ToString() + "}"));
				if(oReader != null)
				{
					if(oReader.Read())
					{
						for(int i = 0; i < oReader.FieldCount; i++)
						{
							// Each reader field is stored under its returned name. A name with no
							// matching column makes the indexer return null, and the assignment
							// then throws into the catch, leaving bResult false.
							m_oColumns[oReader.GetName(i).ToString()].Value = oReader[i];
						}
						bResult = true;
					}
					else
					{
						m_sErrorMessage = String.Format("Error in Load: cannot find entity {0} with id  {1}", m_sTableName, m_sID);
					}
				}
				else
				{
					m_sErrorMessage = String.Format("Error in Load: {0} ", m_oDatabase.ErrorMessage);
				}
			}
			catch(Exception oError)
			{
				m_sErrorMessage = String.Format("Error in Load: {0} ", oError.Message);
			}
			finally
			{
				if(oReader != null && !oReader.IsClosed)
				{
					oReader.Close();
				}
			}
			if(bResult)
			{
				// Name and Revision are copied out of the columns only after a successful read,
				// and m_bIsChanged is reset only then.
				m_sName = m_oColumns[m_sPKPrefix + "_NAME"].Value.ToString();
				m_nRevision = Convert.ToInt32(m_oColumns[m_sPKPrefix + "_REVISION"].Value);

				m_bIsChanged = false;
			}
			return bResult;
		}

		// Запис в базата данни
		public virtual bool Save(string sID)
		{
			bool bResult = false;					// Резултат

			try
			{
				// Name and Revision are pushed into the columns here, so subclass overrides only
				// need to fill their own columns before calling this method.
				m_oColumns[m_sPKPrefix + "_NAME"].Value = m_sName;
				m_oColumns[m_sPKPrefix + "_REVISION"].Value = m_nRevision;

				// Every column except the key is set, for example update [Category] set CAT_NAME =
				// 'x',CAT_REVISION = 0,... where CAT_ID = {guid}. Zero affected rows counts as
				// failure, meaning no row had that ID.
				bResult = m_oDatabase.Execute(String.Format("update [{1}] set {0} where {2}_ID = {3}", 
					BuildColumns(eBuildColumnType.enbctUpdate),
					m_sTableName,
					m_sPKPrefix,
					"{" + new Guid(sID).ToString() + "}"
					)) > 0;
				if(!bResult)
				{
					m_sErrorMessage = String.Format("Error in Save: cannot update entity {0} with id  {1}", m_sTableName, m_sID);
				}
				else
				{
					bResult = true;
				}
			}
			catch(Exception oError)
			{
				m_sErrorMessage = String.Format("Error in Save: {0} ", oError.Message);
			}

			if(bResult)
			{
				m_bIsChanged = false;
			}
			return bResult;
		}

		// Създаване в базата данни
		public virtual bool Create(string sID)
		{
			bool bResult = false;					// Резултат

			try
			{
				// The key column receives the string ID. GetColumnValue wraps Guid-typed values in
				// braces via ToString, so a string value produces the same literal.
				m_oColumns[m_sPKPrefix + "_ID"].Value = sID;
				m_oColumns[m_sPKPrefix + "_NAME"].Value = m_sName;
				m_oColumns[m_sPKPrefix + "_REVISION"].Value = m_nRevision;
				
				// Produces insert into [T] (columns) select values. Both lists come from the same
				// ordered collection, so each value lines up with its column by position.
				string sSQL = String.Format("insert into [{1}] ({0}) select {2}", 
					BuildColumns(eBuildColumnType.enbctSelect),
					m_sTableName,
					BuildColumns(eBuildColumnType.enbctInsert));
				bResult = m_oDatabase.Execute(sSQL) > 0;
				if(!bResult)
				{
					m_sErrorMessage = String.Format("Error in Create: cannot insert entity {0} with id  {1}", m_sTableName, m_sID);
				}
				else
				{
					bResult = true;
				}
			}
			catch(Exception oError)
			{
				m_sErrorMessage = String.Format("Error in Create: {0} ", oError.Message);
			}

			if(bResult)
			{
				m_bIsChanged = false;
			}
			return bResult;
		}

		// Изтриване от базата данни
		public virtual bool Delete(string sID)
		{
			bool bResult = false;					// Резултат

			try
			{
				// Only the database row is removed. The in-memory fields keep their values and
				// m_bIsChanged is reset on success.
				bResult = m_oDatabase.Execute(String.Format("delete from [{0}] where {1}_ID = {2}", 
					m_sTableName,
					m_sPKPrefix,
					"{" + new Guid(sID).ToString() + "}"
					)) > 0;
				if(!bResult)
				{
					m_sErrorMessage = String.Format("Error in Delete: cannot delete entity {0} with id  {1}. Original error: {2}", 
						m_sTableName, 
						m_sID,
						m_oDatabase.ErrorMessage);
				}
				else
				{
					bResult = true;
				}
			}
			catch(Exception oError)
			{
				m_sErrorMessage = String.Format("Error in Delete: {0} ", oError.Message);
			}

			if(bResult)
			{
				m_bIsChanged = false;
			}
			return bResult;
		}

		/// <summary>
		/// Changes only the key used by the parameterless Load, Save and Delete. It neither loads
		/// data nor marks the object as changed.
		/// </summary>
		public void SetID(string sID)
		{
			m_sID = sID;
		}
		// Създаване на текущата форма на данните за SQL
		private string BuildColumns(eBuildColumnType eType)
		{
			string sResult = "";				// Резултат

			foreach(clsDOMObjectColumn oColumn in m_oColumns.Collection)
			{
				if(eType == eBuildColumnType.enbctUpdate)
				{
					if(oColumn.Name != m_sPKPrefix + "_ID")
					{
						sResult += oColumn.Name + " = " + GetColumnValue(oColumn) + ",";
					}
				}
				else if(eType == eBuildColumnType.enbctSelect)
				{
					sResult += oColumn.Name + ",";
				}
				else // eBuildColumnType.enbctInsert
				{
					sResult += GetColumnValue(oColumn) + ",";
				}
			}
			
			// With no columns the list falls back to *. Otherwise the trailing comma is cut, so
			// A,B, becomes A,B.
			if(sResult.Length == 0)
			{
				sResult = "*";
			}
			else
			{
				sResult = sResult.Substring(0, sResult.Length - 1);
			}

			return sResult;
		}

		// Връща съдържанието на поле в SQL формат
		private string GetColumnValue(clsDOMObjectColumn oItem)
		{
			// Null becomes the SQL literal null. Any other value starts from ToString and is then
			// formatted by the column's declared type name, not by the runtime type of the value.
			if(oItem.Value == null)
			{
				return "null";
			}

			string sResult = oItem.Value.ToString();			// Резултат

			if(oItem.Type.Name == "String")
			{
				// Single quotes are doubled, so it's becomes 'it''s'.
				sResult = "'" + oItem.Value.ToString().Replace("'", "''") + "'";
			}
			else if(oItem.Type.Name == "DateTime")
			{
				// Dates are passed as text to CDate in year-month-day order with a 24-hour time.
				sResult = "CDate('" + ((DateTime)oItem.Value).ToString("yyyy-MM-dd HH:mm:ss") + "')";
			}
			else if(oItem.Type.Name == "Guid")
			{
				sResult = "{" + oItem.Value.ToString() + "}";
			}
			else if(oItem.Type.Name == "Decimal")
			{
				// A decimal printed with a comma separator, such as 12,5, is sent as 12.5.
				sResult = oItem.Value.ToString().Replace(",", ".");
			}
			else if(oItem.Type.Name == "Object")
			{
				// A column declared as Object is cast to Bitmap and stored as a quoted Base64
				// string of its JPEG bytes. Any other value type makes the cast throw.
				MemoryStream oStream = new MemoryStream();
				Bitmap oBitmap = (Bitmap)oItem.Value;
				oBitmap.Save(oStream, ImageFormat.Jpeg);
				sResult = "'" + Convert.ToBase64String(oStream.ToArray()) + "'";
			}
			
			return sResult;
		}
	}
}
