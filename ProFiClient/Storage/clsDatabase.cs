/*
 * Wraps one OleDb connection to an Access database file under the user's application-data folder,
 * opened in the constructor. OpenReader returns an open reader or null, and GetOneResult reads the
 * first value of a query. Execute runs a non-query in its own ReadCommitted transaction and
 * returns the affected-row count, or 0 after most errors. Failures are written to ErrorMessage
 * rather than thrown, and OpenReader and Execute clear that message at the start of each call.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Diagnostics;
using System.Windows.Forms;

namespace calvoDor.ProFi.Storage
{
	public class clsDatabase
	{
		public string ErrorMessage { get{ return m_sErrorMessage; } }

		// Конструктор
		public clsDatabase()
		{
			try
			{
				m_sConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" +
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Professional Web Orchestra", "StorageProFi.mdb") + ";" + 
					"Jet OLEDB:Database Password=YOUR_DB_PASSWORD" + ";Persist Security Info=True";
				
				m_oCon = new OleDbConnection(m_sConnectionString);
				// An open failure is only recorded in ErrorMessage. The object is still created,
				// and later calls then fail on the connection.
				m_oCon.Open();
			}
			catch(Exception oError)
			{
				m_sErrorMessage = oError.ToString();
			}
		}
		
		// Отваряфе на таблица
		public OleDbDataReader OpenReader(string sSQL, params object[] aParameters)
		{
			try
			{
				// Waits as long as the connection reports Executing before a new command is
				// issued.
				while(m_oCon.State == System.Data.ConnectionState.Executing)
				{
				}
				m_sErrorMessage = "";
				OleDbCommand oCmd = new OleDbCommand(sSQL, m_oCon);
				// Parameters are positional, so each value binds to the next ? in the SQL, in
				// order.
				foreach(object oParameter in aParameters)
					oCmd.Parameters.AddWithValue("?", oParameter);
				// The reader holds the connection until the caller closes it, and the callers here
				// do so in finally blocks.
				OleDbDataReader oReader = oCmd.ExecuteReader();
				return oReader;
			}
			catch(Exception oError)
			{
				m_sErrorMessage = String.Format("SQL:{0} OriginalError:{1}", sSQL, oError.Message);
				Trace.WriteLine(m_sErrorMessage, "SQL ERROR");
				return null;
			}
		}
	
		// Връща първата стойност от резултата на SQL израза
		public object GetOneResult(string sSQL)
		{
			object oResult = null;
			OleDbDataReader oReader = OpenReader(sSQL);
			// Returns null both for an empty result and for a failed query.
			if(oReader != null && oReader.Read())
			{
				oResult = oReader[0];
			}
			if(oReader != null)
			{
				oReader.Close();
			}

			return oResult;
		}

		// Изпълнява SQL израза с OleDb.NET (инсърт, апдейт и прочие)
		public int Execute(string sSQL, ref int nID, params object[] aParameters)
		{
			// The connection is reopened outside the try, so a failed reopen is thrown to the
			// caller instead of being recorded.
			if(m_oCon.State == System.Data.ConnectionState.Closed)
			{
				m_oCon.Open();
			}
			OleDbTransaction oTransaction;
			oTransaction = m_oCon.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

			m_sErrorMessage = "";
			int nResult = 0;
			
			try
			{
				OleDbCommand oCmd = new OleDbCommand(sSQL, m_oCon);
				foreach(object oParameter in aParameters)
					oCmd.Parameters.AddWithValue("?", oParameter);
				oCmd.Transaction = oTransaction;
				nResult = oCmd.ExecuteNonQuery();
				// Any nID other than -1 receives the select @@identity value read in the same
				// transaction. The overload without nID passes -1 and skips this query.
				if(nID != -1)
				{
					oCmd.CommandText = "select @@identity";
					nID = Convert.ToInt32(oCmd.ExecuteScalar());
				}
				oTransaction.Commit();
				
				while ((m_oCon.State == System.Data.ConnectionState.Connecting) ||
					(m_oCon.State == System.Data.ConnectionState.Executing) ||
					(m_oCon.State == System.Data.ConnectionState.Fetching)) 
				{
					Application.DoEvents();
				}
			
				return nResult;
			}
			catch(Exception oError)
			{
				m_sErrorMessage = String.Format("SQL:{0} OriginalError:{1}", sSQL, oError.Message);
				Trace.WriteLine(m_sErrorMessage);
				// After a rollback, nResult is returned. It is 0 unless the failure came after the
				// command ran, such as in the identity query or the commit.
				oTransaction.Rollback();
			
				return nResult;
			}
		}
		public int Execute(string sSQL, params object[] aParameters)
		{
			int nID = -1;
			return Execute(sSQL, ref nID, aParameters);
		}

		// Затваря базата данни
		public void Close()
		{
			try
			{
				if(m_oCon != null)
				{
					if(m_oCon.State != System.Data.ConnectionState.Closed)
					{
						try
						{
							m_oCon.Close();
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		protected string m_sErrorMessage = "";						// Съобщение за грешка

		private string m_sConnectionString;			// низ за връзка
		private OleDbConnection m_oCon;						// ADO.NET връзка
	}
}
