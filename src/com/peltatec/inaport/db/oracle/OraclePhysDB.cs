/*
 * Runs SQL against Oracle through the managed Oracle provider and hands results back as a
 * DataTable. The connection comes from the base class via getDataCon, and the type-safety flag
 * from the connector, which must be a ConnectorOracle. When that flag is set, every column is
 * mapped to string before filling. Provider, data and SQL client failures are caught and rethrown
 * as MVException, with the SQL text attached.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using log4net;
using System.Threading.Tasks;

using com.peltatec.inaport.profile;
using com.peltatec.utils;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.db.oracle
{
	public class OraclePhysDB : PhysDB
	{
		private static ILog dlog = LogManager.GetLogger( "debug." + typeof(OraclePhysDB).FullName);
		private static ILog iolog = LogManager.GetLogger( "io");

		public OraclePhysDB(ConnectorBase conBase) : base(conBase)
		{
			dlog.Debug("OraclePhysDB.ctor");
		}

		/// <summary>
		/// Runs the query and returns its results as a DataTable named "OT"; Oracle, data and SQL
		/// errors are all rethrown as MVException 50132.
		/// </summary>
		public override async Task<DataTable> queryDT(string sql)
		{
			// This cast sits outside the try, so a connector of another kind raises
			// InvalidCastException to the caller rather than an MVException.
			bool useTypeSafety = ((ConnectorOracle)m_conBase).getUseTypeSafety();
			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("oracle.queryDT: useTypeSafety: " +useTypeSafety.ToString() + "  sql = " + sql);
			}
			try
			{
				OracleConnection oc = (OracleConnection) getDataCon();
				OracleDataAdapter da = new OracleDataAdapter(sql, oc);
				// all columns are rep as string
				if (useTypeSafety)
					da.SafeMapping.Add("*", typeof(string));
				OracleCommandBuilder cb = new OracleCommandBuilder(da);
				DataSet DS = new DataSet();
				// Fill names its result table "OT", and the lookup below relies on that same name.
				da.Fill(DS, "OT");
				if (dlog.IsDebugEnabled)
				{
					dlog.Debug("oracle.queryDT: number of tables retrieved: " + DS.Tables.Count);
					foreach (DataTable defTable in DS.Tables)
					{dlog.Debug("oracle.queryDT: Table Name: "+ defTable.TableName + "   RowCount: "+ defTable.Rows.Count);}
				}
				DataTable retVal = DS.Tables["OT"];
				if (iolog.IsDebugEnabled)
				{
					// The connection's hash code acts as an ID, so entries written by one
					// connection can be matched up across the io and debug logs.
					iolog.Debug("oracle.queryDT return: con ID: "+ oc.GetHashCode().ToString() +  "  row count = " + retVal.Rows.Count);
				}
				if (dlog.IsDebugEnabled)
				{
					dlog.Debug("queryDT return: con ID: "+ oc.GetHashCode().ToString() +  "  row count = " + retVal.Rows.Count);
				}
				return retVal;
			}

			catch(OracleException oraExc)
			{
				string msg = "oracle.queryDT: Oracle Exception:  " + Logging.BuildExceptionMsg(oraExc);
				// Errors are logged only when debug logging is enabled on that logger, but the
				// exception is thrown regardless.
				if(dlog.IsDebugEnabled)
					dlog.Fatal(msg);
				if(iolog.IsDebugEnabled)
					iolog.Fatal(msg);
				// The failing SQL comes first in the error arguments and the built exception
				// message second.
				throw new MVException (MVErrors.ADO_READFAIL, new string []{sql, msg});						
			}
			catch(DataException e)
			{
				string msg = "queryDT: "+Logging.BuildExceptionMsg(e);
				if(dlog.IsDebugEnabled)
					dlog.Fatal(msg);
				if(iolog.IsDebugEnabled)
					iolog.Fatal(msg);
				throw new MVException (MVErrors.ADO_READFAIL, new string []{sql, msg});						
			}
			catch(SqlException e)
			{
				string msg = "queryDT: "+Logging.BuildExceptionMsg(e);
				if(dlog.IsDebugEnabled)
					dlog.Fatal(msg);
				if(iolog.IsDebugEnabled)
					iolog.Fatal(msg);
				throw new MVException (MVErrors.ADO_READFAIL, new string []{sql, msg});						
			}		
		}
	}
}
