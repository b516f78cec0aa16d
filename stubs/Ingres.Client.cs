// Stand-in for Ingres.Client (the Ingres/Actian .NET data provider), which can't be had here, nor an Ingres
// server. InaPort only tests a connection's type against IngresConnection (PhysDB.getConType); opening one
// fails saying that no Ingres client is here.
using System;
using System.Data;
using System.Data.Common;

namespace Ingres.Client
{
	public sealed class IngresConnection : DbConnection
	{
		public override string ConnectionString { get; set; }
		public override string Database { get { return ""; } }
		public override string DataSource { get { return ""; } }
		public override string ServerVersion { get { throw new InvalidOperationException("connection is not open"); } }
		public override ConnectionState State { get { return ConnectionState.Closed; } }

		public override void Open()
		{
			throw new NotSupportedException("no Ingres client here: Ingres.Client is a stand-in and cannot reach an Ingres database");
		}
		public override void Close() { }
		public override void ChangeDatabase(string databaseName) { throw new InvalidOperationException("connection is not open"); }
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new InvalidOperationException("connection is not open"); }
		protected override DbCommand CreateDbCommand() { throw new NotSupportedException("no Ingres client here"); }
	}
}
