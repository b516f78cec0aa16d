// Stand-in for Oracle.ManagedDataAccess.Client (Oracle's managed ODP.NET provider), which can't be had here:
// the framework build is not served and Oracle.ManagedDataAccess.Core does not run on net48; nor is there an
// Oracle server. Only what InaPort calls (OraclePhysDB, ConnectorOracle, ConnectorSLX62ORA), written from those
// callers. The connection string builder works; opening a connection or running a command fails with an
// OracleException saying that no Oracle client is here.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
	public class OracleException : DbException
	{
		internal OracleException(string message) : base(message) { }

		internal static OracleException NoClient()
		{
			return new OracleException("no Oracle client here: Oracle.ManagedDataAccess is a stand-in and cannot reach an Oracle database");
		}
	}

	public class OracleConnectionStringBuilder : DbConnectionStringBuilder
	{
		public string DataSource { get { return Get("Data Source"); } set { this["Data Source"] = value; } }
		public string UserID { get { return Get("User Id"); } set { this["User Id"] = value; } }
		public string Password { get { return Get("Password"); } set { this["Password"] = value; } }
		public int ConnectionTimeout
		{
			get { string s = Get("Connection Timeout"); return s.Length == 0 ? 15 : Convert.ToInt32(s); }
			set { this["Connection Timeout"] = value; }
		}

		private string Get(string key)
		{
			object val;
			return TryGetValue(key, out val) ? Convert.ToString(val) : "";
		}
	}

	public sealed class OracleConnection : DbConnection
	{
		public OracleConnection() { }
		public OracleConnection(string connectionString) { ConnectionString = connectionString; }

		public override string ConnectionString { get; set; }
		public override string Database { get { return ""; } }
		public override string DataSource { get { return new OracleConnectionStringBuilder { ConnectionString = ConnectionString ?? "" }.DataSource; } }
		public override string ServerVersion { get { throw new InvalidOperationException("connection is not open"); } }
		public override ConnectionState State { get { return ConnectionState.Closed; } }

		public override void Open() { throw OracleException.NoClient(); }
		public override void Close() { }
		public override void ChangeDatabase(string databaseName) { throw new InvalidOperationException("connection is not open"); }
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new InvalidOperationException("connection is not open"); }
		protected override DbCommand CreateDbCommand() { return new OracleCommand("", this); }
	}

	public sealed class OracleCommand : DbCommand
	{
		public OracleCommand() { }
		public OracleCommand(string cmdText, OracleConnection conn) { CommandText = cmdText; Connection = conn; }

		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; } = CommandType.Text;
		public override UpdateRowSource UpdatedRowSource { get; set; }
		public override bool DesignTimeVisible { get; set; }
		protected override DbConnection DbConnection { get; set; }
		protected override DbTransaction DbTransaction { get; set; }
		// nothing in InaPort binds Oracle parameters, and no command can run here
		protected override DbParameterCollection DbParameterCollection { get { throw OracleException.NoClient(); } }
		protected override DbParameter CreateDbParameter() { throw OracleException.NoClient(); }

		public override void Cancel() { }
		public override void Prepare() { throw OracleException.NoClient(); }
		public override int ExecuteNonQuery() { throw OracleException.NoClient(); }
		public override object ExecuteScalar() { throw OracleException.NoClient(); }
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw OracleException.NoClient(); }
	}

	public sealed class OracleDataAdapter : DbDataAdapter
	{
		private readonly Hashtable m_safeMapping = new Hashtable();

		public OracleDataAdapter(string selectCommandText, OracleConnection selectConnection)
		{
			SelectCommand = new OracleCommand(selectCommandText, selectConnection);
		}

		/// <summary>Column name ("*" for all) to the .NET type its values are read as.</summary>
		public Hashtable SafeMapping { get { return m_safeMapping; } }

		public event EventHandler<RowUpdatingEventArgs> RowUpdating;

		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			RowUpdating?.Invoke(this, value);
		}
	}

	public sealed class OracleCommandBuilder : DbCommandBuilder
	{
		public OracleCommandBuilder(OracleDataAdapter da) { DataAdapter = da; }

		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
		protected override string GetParameterName(int parameterOrdinal) { return "p" + parameterOrdinal; }
		protected override string GetParameterName(string parameterName) { return parameterName; }
		protected override string GetParameterPlaceholder(int parameterOrdinal) { return ":p" + parameterOrdinal; }

		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
			// called with the old adapter (to unhook) and then with the new one (to hook)
			if (adapter == DataAdapter)
				((OracleDataAdapter)adapter).RowUpdating -= OnRowUpdating;
			else
				((OracleDataAdapter)adapter).RowUpdating += OnRowUpdating;
		}

		private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
		{
			RowUpdatingHandler(e);
		}
	}
}
