// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which Mono leaves unimplemented and whose
// Jet engine this machine lacks. It is compiled as source into ProFiClient, so these classes take
// precedence over Mono's (warning CS0436), and keeps only the members the storage calls. The work is
// handed on to SQLite through Mono.Data.Sqlite; the Jet SQL the program emits is translated on the way:
// {guid} literals, '{guid}' strings, CDate('...') in the current culture and select @@identity. Parameters
// (positional, ?) keep GUIDs and dates in the database's text forms.
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection Inner;

        public OleDbConnection(string sConnectionString)
        {
            // the password and the other Jet options have no meaning for SQLite
            string sFile = Regex.Match(sConnectionString, "Data Source=([^;]*)").Groups[1].Value.Replace('\\', '/');
            // many connections are open at once and the search thread writes while the window reads
            Inner = new SqliteConnection("Data Source=" + sFile + ";FailIfMissing=True;Journal Mode=WAL");
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open()
        {
            Inner.Open();
            using (SqliteCommand oCmd = Inner.CreateCommand())
            {
                // as in a Jet file, what is committed stands in the database file itself (a copy of it is whole)
                oCmd.CommandText = "PRAGMA busy_timeout=10000; PRAGMA wal_autocheckpoint=1";
                oCmd.ExecuteNonQuery();
            }
        }

        public void Close() { Inner.Close(); }

        /// <summary>
        /// The library's OleDbTransaction also has Connection, IsolationLevel and Dispose; this
        /// stub has only Commit and Rollback.
        /// </summary>
        public OleDbTransaction BeginTransaction(IsolationLevel eLevel)
        {
            return new OleDbTransaction(Inner.BeginTransaction(eLevel));
        }
    }

    public class OleDbTransaction
    {
        internal readonly SqliteTransaction Inner;

        internal OleDbTransaction(SqliteTransaction oInner) { Inner = oInner; }

        public void Commit() { Inner.Commit(); }

        public void Rollback() { Inner.Rollback(); }
    }

    public class OleDbCommand
    {
        // a string literal (left as it is, but for a braced GUID), CDate('...'), a {guid} literal, @@identity
        private static readonly Regex s_oJet = new Regex(
            @"'(?:[^']|'')*'|CDate\('([^']*)'\)|\{+([0-9A-Fa-f]{8}(?:-[0-9A-Fa-f]{4}){3}-[0-9A-Fa-f]{12})?\}+|@@identity",
            RegexOptions.IgnoreCase);
        private static readonly Regex s_oQuotedGuid = new Regex(@"^'\{+([0-9A-Fa-f-]{36})\}+'$");

        private readonly SqliteCommand m_oInner;

        public OleDbCommand(string sSQL, OleDbConnection oConnection)
        {
            m_oInner = oConnection.Inner.CreateCommand();
            CommandText = sSQL;
        }

        /// <summary>
        /// This is write-only here, while the library's CommandText can also be read back.
        /// </summary>
        public string CommandText { set { m_oInner.CommandText = s_oJet.Replace(value, TranslateJet); } }

        /// <summary>
        /// Setting null throws a NullReferenceException in this stub, whereas the library's command
        /// accepts a null transaction.
        /// </summary>
        public OleDbTransaction Transaction { set { m_oInner.Transaction = value.Inner; } }

        public OleDbParameterCollection Parameters { get { return new OleDbParameterCollection(m_oInner.Parameters); } }

        public OleDbDataReader ExecuteReader() { return new OleDbDataReader(m_oInner.ExecuteReader()); }

        public int ExecuteNonQuery() { return m_oInner.ExecuteNonQuery(); }

        public object ExecuteScalar() { return m_oInner.ExecuteScalar(); }

        private static string TranslateJet(Match oMatch)
        {
            string s = oMatch.Value;
            if (s.StartsWith("'"))
            {
                Match oGuid = s_oQuotedGuid.Match(s);
                return oGuid.Success ? "'" + oGuid.Groups[1].Value.ToLowerInvariant() + "'" : s;
            }
            if (s.StartsWith("@"))
                return "last_insert_rowid()";
            if (oMatch.Groups[1].Success)
                return "'" + DateTime.Parse(oMatch.Groups[1].Value, CultureInfo.CurrentCulture).ToString("yyyy-MM-dd HH:mm:ss") + "'";
            // {guid}; an empty {} is a GUID column without a value
            return oMatch.Groups[2].Success ? "'" + oMatch.Groups[2].Value.ToLowerInvariant() + "'" : "NULL";
        }
    }

    public class OleDbParameterCollection
    {
        private readonly SqliteParameterCollection m_oInner;

        internal OleDbParameterCollection(SqliteParameterCollection oInner) { m_oInner = oInner; }

        // Jet's parameters go by their order, not by their names
        public void AddWithValue(string sName, object oValue)
        {
            if (oValue is Guid)
                oValue = oValue.ToString();
            else if (oValue is DateTime)
                oValue = ((DateTime)oValue).ToString("yyyy-MM-dd HH:mm:ss");
            m_oInner.Add(new SqliteParameter { Value = oValue });
        }
    }

    public class OleDbDataReader : IDisposable
    {
        private readonly SqliteDataReader m_oInner;

        internal OleDbDataReader(SqliteDataReader oInner) { m_oInner = oInner; }

        public object this[int i] { get { return m_oInner[i]; } }

        public object this[string sName] { get { return m_oInner[sName]; } }

        public int FieldCount { get { return m_oInner.FieldCount; } }

        public bool IsClosed { get { return m_oInner.IsClosed; } }

        public bool Read() { return m_oInner.Read(); }

        public object GetValue(int i) { return m_oInner.GetValue(i); }

        public string GetName(int i) { return m_oInner.GetName(i); }

        public void Close() { m_oInner.Close(); }

        public void Dispose() { m_oInner.Dispose(); }
    }
}
