/*
 * Gives the rest of the program one object per connector for a relational database reached through
 * ADO.NET: it lists databases and tables, reads a table's columns into a record schema and into
 * the connector's data dictionary, runs queries, stored procedures and insert, update and delete
 * statements, and streams source records. Connections are built lazily from the connector's
 * strings and provider factory. They are kept in three fields (server schema, database schema and
 * data), plus a separate connection owned by the source reader command. Most commands are cached
 * on the data connection and enlisted in the single transaction held in m_transaction while one is
 * open. Reading a source takes the order openSource, then getSourceRecSchema, then getRecord or
 * its first, next and previous wrappers, and close releases readers, commands and connections.
 */
using com.peltatec.inaport.config;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db
{
    /*==================================================================
    ' Class: PhysDB
    '
    ' Description:
    ' Physical database
     ==================================================================*/
    public class PhysDB : IPhysDB
    {
        /// <summary>
        /// The debug logger, named "debug." plus this type's full name. Nearly every message is
        /// built inside an IsDebugEnabled check, so the string building and the connection-string
        /// masking cost nothing when the level is off. The Fatal lines in close and in the
        /// transaction methods are written without such a check.
        /// </summary>
        private static readonly log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(PhysDB).FullName);
        /// <summary>
        /// The shared "io" logger records connections opened and closed, SQL text, transaction
        /// boundaries and row counts. Its level checks are made apart from dlog's, so either trace
        /// can be switched on alone.
        /// </summary>
        private static readonly log4net.ILog iolog = log4net.LogManager.GetLogger("io");

        #region Class Fields

        /// <summary>
        /// The connector supplies every connection string, the provider factory, timeouts, the SQL
        /// check, table-name formatting and the data dictionary. The parameterless constructor
        /// leaves it null, and the methods here read it directly, so it has to be set before any of
        /// them run.
        /// </summary>
        protected ConnectorBase m_conBase;
        /// <summary>
        /// Stored by setGlobalId and returned by getGlobalId; no other method here reads it.
        /// </summary>
        protected string globalId;

        /// <summary>
        /// Filled by getSourceRecSchema and walked by getRecord to decide which fields each
        /// returned record gets. It stays null until getSourceRecSchema has run with a source open.
        /// </summary>
        protected ITRecordSchema m_srcRecSchema;
        /// <summary>
        /// The source cursor position. It is -1 after end of data. In reader mode it is the
        /// zero-based row the open reader sits on, which lets getRecord tell whether a request lies
        /// ahead of or behind the reader.
        /// </summary>
        protected int m_currentRecNo;

        /// <summary>
        /// The data connection shared by queries, insert, update, delete, stored procedures and the
        /// transaction. getDataCon creates it on first use, and close sets it to null when it was
        /// open.
        /// </summary>
        protected DbConnection m_dataCon;
        /// <summary>
        /// Used only for listing databases. getServerSchemaCon closes and reopens it on each call,
        /// and getDatabaseSet closes it again when done.
        /// </summary>
        protected DbConnection m_serverSchemaCon;
        /// <summary>
        /// Used for table lists and column schemas. Because it is a separate connection from
        /// m_dataCon, schema reads do not run on the connection that holds the transaction.
        /// </summary>
        protected DbConnection m_databaseSchemaCon;

        /// <summary>
        /// The one open transaction, or null. beginTransaction sets it, and only a successful
        /// commit or rollback clears it. Commands look at it before running and enlist in it when
        /// it is set.
        /// </summary>
        protected DbTransaction m_transaction;

        /// <summary>
        /// Cached once per instance and handed to queryALCmd, which passes them to its ToString
        /// calls.
        /// </summary>
        private NumberFormatInfo m_InvNumFmtInfo = CultureInfo.InvariantCulture.NumberFormat;
        private DateTimeFormatInfo m_InvDtFmtInfo = CultureInfo.InvariantCulture.DateTimeFormat;

        /** Used for working with databases */
        protected DbCommand m_dataQueryCmd;
        /// <summary>
        /// Owns its own connection, opened in srcReader from the data connection string rather than
        /// taken from getDataCon. close closes that connection and sets this field to null, so the
        /// next srcReader opens a fresh one.
        /// </summary>
        protected DbCommand m_srcReaderCmd;
        /// <summary>
        /// Created by the first execsp call and bound to the data connection at that moment; later
        /// calls reuse it with new text and parameters.
        /// </summary>
        private DbCommand m_netExecSpCmd;
        /// <summary>
        /// Insert, update and delete each cache one command. close sets all three to null, so they
        /// are rebuilt, and bound to the data connection current then, on next use.
        /// </summary>
        private DbCommand m_netInsertCmd;
        private DbCommand m_netUpdateCmd;
        private DbCommand m_netDeleteCmd;

        /// <summary>
        /// Picks the source mode: true reads row by row through m_srcDataRdr, false works from
        /// m_srcDataTbl. openSource sets it, and getSourceRecSchema and getRecord branch on it.
        /// </summary>
        public bool m_useReader = false;
        /// <summary>
        /// The whole source result in table mode; getRecord indexes its rows directly by position.
        /// </summary>
        public DataTable m_srcDataTbl = null;
        /// <summary>
        /// The forward-only source reader in reader mode, running on m_srcReaderCmd's own
        /// connection.
        /// </summary>
        public DbDataReader m_srcDataRdr = null;
        /// <summary>
        /// The checked and rewritten source SQL, kept so getRecord can run it again when it has to
        /// move backwards.
        /// </summary>
        public string m_srcSQL = null;

        /// <summary>
        /// When true, getRecord strips NUL characters from string fields. No method here changes
        /// it.
        /// </summary>
        protected bool m_snipNulls = true;

        /// <summary>
        /// Provider families that decide which schema collections and column names getDatabaseSet,
        /// getTableSet and getRecordSchema read. getConType picks one per connection.
        /// </summary>
        enum ConType
        {
            OLEDB, SQL, POSTGRESQL, ORACLE_ORA, ORACLE_MS, ODBC, INGRES, DBASE
        }

        #endregion Class Fields

        #region Class methods

        /// <summary>
        /// Leaves m_conBase null, so nothing here can open a connection until a connector has been
        /// assigned.
        /// </summary>
        public PhysDB()
        {
        }

        /// <summary>
        /// Only stores the connector. No connection is opened here; each one is created the first
        /// time a getter or command needs it.
        /// </summary>
        public PhysDB(ConnectorBase conBase)
        {
            m_conBase = conBase;
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("PhysDB.ctor: m_conBase name = " + m_conBase.getName() + "  Type: " + m_conBase.GetType().FullName);
            }
        }

        /// <summary>
        /// Does nothing here; every connection opens lazily on first use.
        /// </summary>
        public override async Task init()
        {
        }

        /// <summary>
        /// Returns the connection string with any password or pwd value replaced by asterisks, for
        /// logging. A string that cannot be parsed is replaced entirely by "*****". Null or empty
        /// is returned as is.
        /// </summary>
        private static string maskConStr(string conStr)
        {
            if (string.IsNullOrEmpty(conStr))
            {
                return conStr;
            }
            try
            {
                // DbConnectionStringBuilder parses the key=value pairs and looks keys up without
                // regard to case, so "Pwd=" and "PASSWORD=" are both found and masked.
                DbConnectionStringBuilder csb = new DbConnectionStringBuilder();
                csb.ConnectionString = conStr;
                foreach (string key in new string[] { "password", "pwd" })
                {
                    if (csb.ContainsKey(key))
                    {
                        csb[key] = "*****";
                    }
                }
                // The rebuilt string is used only for log text and never to connect.
                return csb.ConnectionString;
            }
            catch (Exception)
            {
                // A string that cannot be parsed might still contain a password, so none of it is
                // written out.
                return "*****";
            }
        }

        /// <summary>
        /// Releases everything in dependency order. The source reader is cancelled and closed
        /// before its connection, and the cached insert, update and delete commands are dropped so
        /// they are rebuilt on a fresh connection. Each schema and data connection is closed only
        /// when it is open. Any exception is logged and swallowed, so close never throws.
        /// </summary>
        public override void close()
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("close: m_conBase name = " + m_conBase.getName());
            }
            try
            {
                // The reader has to be closed before its connection. m_srcReaderCmd is used here
                // without a check; in this class the reader is set from srcReader, which creates
                // that command first.
                if(m_srcDataRdr != null)
                {
                    m_srcReaderCmd.Cancel();
                    m_srcDataRdr.Close();
                    m_srcDataRdr.Dispose();
                    m_srcDataRdr = null;
                }
                // Drops the table-mode source result so its rows are not held after close.
                if (m_srcDataTbl != null)
                {
                    m_srcDataTbl.Dispose();
                    m_srcDataTbl = null;
                }

                if (m_srcReaderCmd != null)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("close: closing m_srcReaderCmd.Connection  conID: " + m_srcReaderCmd.Connection.GetHashCode().ToString() + "  con: " + maskConStr(m_srcReaderCmd.Connection.ConnectionString));
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("close: closing m_srcReaderCmd.Connection  conID: " + m_srcReaderCmd.Connection.GetHashCode().ToString() + "  con: " + maskConStr(m_srcReaderCmd.Connection.ConnectionString));
                    }
                    // The reader's connection is closed whatever its state, unlike the shared
                    // connections below, and the command is dropped so srcReader opens a new
                    // connection at the next openSource.
                    m_srcReaderCmd.Connection.Close();
                    m_srcReaderCmd.Connection = null;
                    m_srcReaderCmd = null;
                }
                // The exec-sp and query commands are not cleared here. Their connection,
                // m_dataCon, is set to null below only when it was open.
                m_netUpdateCmd = null;
                m_netInsertCmd = null;
                m_netDeleteCmd = null;

                // A schema connection that is not open is left in its field. getServerSchemaCon
                // later reopens that same object, while getDatabaseSchemaCon replaces it with a
                // new one.
                if (m_serverSchemaCon != null && m_serverSchemaCon.State == ConnectionState.Open)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("close: closing m_serverSchemaCon  conID: " + (m_serverSchemaCon.GetHashCode()).ToString()
                            + "  con: " + maskConStr(m_serverSchemaCon.ConnectionString));
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("close: closing m_serverSchemaCon  conID: " + (m_serverSchemaCon.GetHashCode()).ToString()
                            + "  con: " + maskConStr(m_serverSchemaCon.ConnectionString));
                    }
                    m_serverSchemaCon.Close();
                    m_serverSchemaCon = null;
                }

                if (m_databaseSchemaCon != null && m_databaseSchemaCon.State == ConnectionState.Open)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("close: closing m_databaseSchemaCon  conID: " + (m_databaseSchemaCon.GetHashCode()).ToString()
                            + "  con: " + maskConStr(m_databaseSchemaCon.ConnectionString));
                    }

                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("close: closing m_databaseSchemaCon  conID: " + (m_databaseSchemaCon.GetHashCode()).ToString()
                            + "  con: " + maskConStr(m_databaseSchemaCon.ConnectionString));
                    }
                    m_databaseSchemaCon.Close();
                    m_databaseSchemaCon = null;
                }

                // After m_dataCon is set to null, m_dataQueryCmd still points at the closed
                // connection object. queryAL and queryRdr then see its Closed state and call
                // getDataCon, which opens a brand new connection. m_transaction is not cleared
                // here.
                if (m_dataCon != null && m_dataCon.State == ConnectionState.Open)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("close: closing m_dataCon  conID: " + (m_dataCon.GetHashCode()).ToString() 
                            + "  con: " + maskConStr(m_dataCon.ConnectionString));
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("close: closing m_dataCon  conID: " + (m_dataCon.GetHashCode()).ToString()
                            + "  con: " + maskConStr(m_dataCon.ConnectionString));
                    }
                    m_dataCon.Close();
                    m_dataCon = null;
                }
            }
            catch (Exception e)
            {
                // A failure part way leaves the later steps undone; for example, if closing the
                // reader connection throws, the schema and data connections stay open. The Fatal
                // lines are written without a level check.
                dlog.Fatal("PhysDB.close: exception " + e.Message);
                iolog.Fatal("PhysDB.close: exception " + e.Message);
            }
        }

        /// <summary>
        /// Returns fixed text; no license check is made at this level.
        /// </summary>
        public override string getLicenseStr()
        {
            return "No license";
        }

        /// <summary>
        /// Always returns an open connection built from the current server-schema string. An
        /// already open connection is closed and reopened so that a changed string takes effect.
        /// </summary>
        protected virtual DbConnection getServerSchemaCon()
        {
            // First use: a new connection is created and opened through openConnection, which also
            // refuses a null or empty string.
            if (m_serverSchemaCon == null)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getServerSchemaCon: serverSchemaCon is NULL   con str: " + maskConStr(m_conBase.getServerSchemaConStr()));
                }
                string conStr = m_conBase.getServerSchemaConStr();

                m_serverSchemaCon = openConnection(conStr);
            }
            else if (m_serverSchemaCon.State == ConnectionState.Closed)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getServerSchemaCon: serverSchemaCon is CLOSED - will open con: " + maskConStr(m_conBase.getServerSchemaConStr()));
                }

                m_serverSchemaCon.ConnectionString = m_conBase.getServerSchemaConStr();
                // Open errors on this branch and the next reach the caller as provider exceptions;
                // only the first branch goes through openConnection's MVException wrapping.
                m_serverSchemaCon.Open();
            }
            else
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getServerSchemaCon: serverSchemaCon is OPEN con: " + maskConStr(m_conBase.getServerSchemaConStr()));
                }
                // Closing first is needed because a connection's string cannot be changed while it
                // is open.
                m_serverSchemaCon.Close();
                m_serverSchemaCon.ConnectionString = m_conBase.getServerSchemaConStr();
                m_serverSchemaCon.Open();
            }
            return m_serverSchemaCon;
        }

        /// <summary>
        /// Always returns an open database-schema connection built from the current string. When
        /// the old one is closed, a new connection object replaces it instead of reopening the old
        /// one. Non-MVException failures become M_CONNECTION_ERR; that message carries the data
        /// connection string, not the schema string.
        /// </summary>
        protected virtual DbConnection getDatabaseSchemaCon()
        {
            string conStr;
            try
            {
                if (m_databaseSchemaCon == null)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getDatabaseSchemaCon: m_databaseSchemaCon is NULL con str: " + maskConStr(m_conBase.getDatabaseSchemaConStr()));
                    }
                    conStr = m_conBase.getDatabaseSchemaConStr();
                    m_databaseSchemaCon = openConnection(conStr);
                }
                else if (m_databaseSchemaCon.State == ConnectionState.Closed)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getDatabaseSchemaCon: m_databaseSchemaCon is CLOSED - will open con str: " + maskConStr(m_conBase.getDatabaseSchemaConStr()));
                    }
                    conStr = m_conBase.getDatabaseSchemaConStr();
                    m_databaseSchemaCon = openConnection(conStr);

                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getDatabaseSchemaCon: opened conID: " + m_databaseSchemaCon.GetHashCode().ToString()
                            + "   connection string = {" + maskConStr(conStr) + "}");
                    }
                }
                else
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getDatabaseSchemaCon: m_databaseSchemaCon is OPEN - will close and reopen con str: " + maskConStr(m_conBase.getDatabaseSchemaConStr()));
                    }
                    // Same close, set string, open order as getServerSchemaCon, keeping the same
                    // connection object.
                    m_databaseSchemaCon.Close();
                    conStr = m_conBase.getDatabaseSchemaConStr();
                    m_databaseSchemaCon.ConnectionString = conStr;
                    m_databaseSchemaCon.Open();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getDatabaseSchemaCon: opened conID: " + m_databaseSchemaCon.GetHashCode().ToString()
                            + "   connection string = {" + maskConStr(conStr) + "}");
                    }
                }
                return m_databaseSchemaCon;
            }
            catch (MVException x)
            {
                // An MVException, such as M_BAD_CON_STR from openConnection, is passed on rather
                // than wrapped a second time.
                throw x;
            }
            catch (Exception ex)
            {
                // Provider errors from Close or Open on the reuse branch end up here and are
                // turned into M_CONNECTION_ERR.
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug(Logging.BuildExceptionMsg(ex));
                }
                throw new MVException(ErrDefs.M_CONNECTION_ERR,
                    new string[] {
                        Logging.BuildExceptionMsg(ex, false),
                        maskConStr(m_conBase.getDataConStr())});
            }
        }
        /// <summary>
        /// Returns the shared data connection and opens it on first use. A connection that is
        /// already open is returned unchanged, so a changed data connection string only takes
        /// effect after it closes or breaks. Connections in other states, such as Connecting, are
        /// also returned as they are.
        /// </summary>
        public virtual DbConnection getDataCon()
        {
            try
            {
                string conStr;
                // First use goes through openConnection. A null or empty data string there raises
                // M_BAD_CON_STR, which the handler below turns into M_CONNECTION_ERR.
                if (m_dataCon == null)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getDataCon: m_dataCon is NULL con: " + maskConStr(m_conBase.getDataConStr()));
                    }
                    conStr = m_conBase.getDataConStr();
                    m_dataCon = openConnection(conStr);
                }
                else if (m_dataCon.State == ConnectionState.Closed || m_dataCon.State == ConnectionState.Broken)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getDataCon: m_dataCon is CLOSED or BROKEN - will open con str: " + maskConStr(m_conBase.getDataConStr()));
                    }
                    
                    conStr = m_conBase.getDataConStr();

                    // Closed and Broken both reopen the existing object with the current string,
                    // so every command already bound to it works again without being rebound.
                    m_dataCon.ConnectionString = conStr;
                    m_dataCon.Open();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getDataCon: opened conID: " + m_dataCon.GetHashCode().ToString()
                            + "   connection string = {" + maskConStr(conStr) + "}");
                    }
                }
                return m_dataCon;
            }
            catch (Exception ex)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug(Logging.BuildExceptionMsg(ex));
                }
                // Unlike getDatabaseSchemaCon, this handler also catches MVException, so every
                // failure here, including an empty string, reaches the caller as M_CONNECTION_ERR.
                throw new MVException(ErrDefs.M_CONNECTION_ERR,
                    new string[] {
                        Logging.BuildExceptionMsg(ex, false),
                        maskConStr(m_conBase.getDataConStr())});
            }
        }

        /// <summary>
        /// Creates, configures and opens a connection through the connector's provider factory.
        /// Null or empty strings are refused with M_BAD_CON_STR. Provider errors become
        /// M_CONNECTION_ERR carrying the masked connection string.
        /// </summary>
        protected override DbConnection openConnection(string conStr)
        {
            DbConnection con = null;

            if (string.IsNullOrEmpty(conStr))
            {
                throw new MVException(ErrDefs.M_BAD_CON_STR);
            }

            if (dlog.IsDebugEnabled)
            {
                dlog.DebugFormat("openCon: constr {0}", maskConStr(conStr));
            }

            // Failures in the steps below are sorted by type. SqlException is listed before
            // DbException, its base class, though both give the same error. Exceptions outside the
            // three types, such as an ArgumentException from an unknown connection-string keyword,
            // are not caught and reach the caller unwrapped.
            try
            {
                // The factory decides the concrete connection type, and getConType later
                // recognises the provider from that type.
                con = m_conBase.getProviderFactory().CreateConnection();
                con.ConnectionString = conStr;
                // Open runs before the connection is returned, so callers get either an open
                // connection or an exception.
                con.Open();

                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("openConnection: connection opened conID: " + con.GetHashCode().ToString() + "  Conn str: " + maskConStr(conStr));
                }

                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("openConnection: opened conID: " + con.GetHashCode().ToString() + "  Conn str: " + maskConStr(conStr));
                }
                return con;
            }
            catch (SqlException ex)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(Logging.BuildExceptionMsg(ex));
                }
                throw new MVException(ErrDefs.M_CONNECTION_ERR,
                    new string[] { Logging.BuildExceptionMsg(ex, false), maskConStr(conStr) });
            }
            catch (DbException ex)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(Logging.BuildExceptionMsg(ex));
                }
                throw new MVException(ErrDefs.M_CONNECTION_ERR,
                    new string[] { Logging.BuildExceptionMsg(ex, false), maskConStr(conStr) });
            }
            catch (DataException ex)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(Logging.BuildExceptionMsg(ex));
                }
                throw new MVException(ErrDefs.M_CONNECTION_ERR,
                    new string[] { Logging.BuildExceptionMsg(ex, false), maskConStr(conStr) });
            }
        }

        public override ConnectorBase getConnector()
        {
            return m_conBase;
        }

        /// <summary>
        /// Opens and closes a new data connection with the connector's settings: true when it
        /// opens, false when the provider refuses it.
        /// </summary>
        public virtual bool testConnection()
        {
            try
            {
                // A separate connection is opened and disposed, so the shared data connection and
                // any open transaction are left as they are.
                openConnection(m_conBase.getDataConStr()).Dispose();
                return true;
            }
            catch (MVException ex)
            {
                // Only a connection failure means false. Other codes, such as M_BAD_CON_STR for an
                // empty string, are rethrown.
                if (ex.getErrNo() != ErrDefs.M_CONNECTION_ERR)
                    throw;
                return false;
            }
        }

        /// <summary>
        /// Always throws M_NOT_IMPLEMENTED at this level.
        /// </summary>
        public virtual bool testPhysConnection()
        {
            throw new MVException(ErrDefs.M_NOT_IMPLEMENTED, new string[] { "PhysDB.testPhysConnection()" });
        }
        /// <summary>
        /// Starts a transaction on the data connection unless one is already open. A second call
        /// while in a transaction does nothing, so calls do not nest. Every command created
        /// afterwards enlists in m_transaction.
        /// </summary>
        public virtual void beginTransaction()
        {
            if (m_transaction == null)
            {
                try
                {
                    // getDataCon opens or reopens the data connection first, so a transaction can
                    // be the first thing done on a new instance.
                    DbConnection con = getDataCon();
                    // Commands already cached are not changed here. insert, update, delete and
                    // execsp attach m_transaction each time they run; queryRdr and srcReader
                    // attach it only to a command that has no transaction yet.
                    m_transaction = con.BeginTransaction();

                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("*** Begin transaction   con id: " + con.GetHashCode().ToString() + "  "
                            + "Transaction id: " + m_transaction.GetHashCode().ToString()
                            + "   ****************************");
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("*** Begin transaction   con id: " + con.GetHashCode().ToString() + "  "
                            + "Transaction id: " + m_transaction.GetHashCode().ToString()
                            + "   ****************************");
                    }
                }
                catch (Exception e)
                {
                    dlog.Fatal("beginTransaction: " + Logging.BuildExceptionMsg(e));
                    // m_transaction is still null after a failure here, so inTransaction keeps
                    // reporting false and a later call can try again.
                    throw new MVException(ErrDefs.M_BEGIN_TRANS_FAILED,
                        new string[] { Logging.BuildExceptionMsg(e, false) });
                }
            }
        }

        /// <summary>
        /// Does nothing when no transaction is open. m_transaction is cleared only after a
        /// successful commit. A failed commit leaves it set and throws M_COMMIT_TRANS_FAILED.
        /// </summary>
        public virtual void commitTransaction()
        {
            if (m_transaction != null)
            {
                try
                {
                    // The connection is read only for the log lines below.
                    DbConnection con = m_transaction.Connection;

                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("*** Commit transaction   con id: " + con.GetHashCode().ToString() + "  "
                            + "Transaction id: " + m_transaction.GetHashCode().ToString()
                            + "   ****************************");
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("*** Commit transaction   con id: " + con.GetHashCode().ToString() + "  "
                            + "Transaction id: " + m_transaction.GetHashCode().ToString()
                            + "   ****************************");
                    }

                    m_transaction.Commit();
                    m_transaction.Dispose();
                    // Clearing it lets the next beginTransaction start a new transaction and stops
                    // later commands from being given the finished one.
                    m_transaction = null;
                }
                catch (Exception e)
                {
                    dlog.Fatal("commitTransaction: " + Logging.BuildExceptionMsg(e));
                    throw new MVException(ErrDefs.M_COMMIT_TRANS_FAILED,
                        new string[] { Logging.BuildExceptionMsg(e, false) });
                }
            }
        }

        /// <summary>
        /// Does nothing when no transaction is open. As with commit, m_transaction stays set when
        /// the rollback itself fails.
        /// </summary>
        public virtual void rollbackTransaction()
        {
            if (m_transaction != null)
            {
                try
                {
                    // As in commit, the connection is read only for logging.
                    DbConnection con = m_transaction.Connection;
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("*** Rollback transaction   con id: " + con.GetHashCode().ToString() + "  "
                            + "Transaction id: " + m_transaction.GetHashCode().ToString()
                            + "   ****************************");
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("*** Rollback transaction   con id: " + con.GetHashCode().ToString() + "  "
                            + "Transaction id: " + m_transaction.GetHashCode().ToString()
                            + "   ****************************");
                    }

                    m_transaction.Rollback();
                    m_transaction.Dispose();
                    m_transaction = null;
                }
                catch (Exception e)
                {
                    dlog.Fatal("rollbackTransaction: " + Logging.BuildExceptionMsg(e));
                    throw new MVException(ErrDefs.M_ROLLBACK_TRANS_FAILED,
                        new string[] { Logging.BuildExceptionMsg(e, false) });
                }
            }
        }

        /// <summary>
        /// True from a successful beginTransaction until a successful commit or rollback.
        /// </summary>
        public virtual bool inTransaction()
        {
            return (m_transaction != null);
        }

        /// <summary>
        /// Maps a connection to the provider family that decides which schema column names are
        /// read. Anything unrecognised counts as OLEDB. The ODP.NET connection is recognised by its
        /// type name, so the Oracle.DataAccess assembly is never referenced directly. An ODBC
        /// connection counts as dBase when its string contains "dBase", with exact case.
        /// </summary>
        private ConType getConType(DbConnection con)
        {
            ConType conType;
            // The full type name is kept for the ODP.NET test below and for the debug line.
            string type = con.GetType().FullName;
            // OLEDB is the default, so a connection matched by none of the tests below is read
            // with OLEDB's column names.
            conType = ConType.OLEDB;

            // The tests run in order and the first one that matches decides the result.
            if (con is SqlConnection)
            {
                conType = ConType.SQL;
            }
            else if (con is OdbcConnection)
            {
                if (con.ConnectionString.Contains("dBase"))
                {
                    conType = ConType.DBASE;
                }
                else
                {
                    conType = ConType.ODBC;
                }
            }
            else if (type.Equals("Oracle.DataAccess.Client.OracleConnection"))
            {
                // Chosen by a string compare on the type name, unlike the type tests around it.
                conType = ConType.ORACLE_ORA;
            }
            else if (con is System.Data.OracleClient.OracleConnection)
            {
                conType = ConType.ORACLE_MS;
            }
            else if (con is Ingres.Client.IngresConnection)
            {
                conType = ConType.INGRES;
            }
            else if (con is Npgsql.NpgsqlConnection)
            {
                conType = ConType.POSTGRESQL;
            }

            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("getConType: returning: " + conType.ToString() + "  con is: " + con.GetType().FullName);
            }
            return conType;
        }

        /// <summary>
        /// Calls the schema overload with restrictions only when an array is supplied. Passing null
        /// restrictions to the restricted overload is not used.
        /// </summary>
        private DataTable GetSchema(DbConnection con, string schemaName, string[] restrictions)
        {
            DataTable dt;
            if (restrictions == null)
            {
                if(dlog.IsDebugEnabled)
                {
                    dlog.Debug("GetSechema:  restrictions array NULL");
                }
                dt = con.GetSchema(schemaName);
            }
            else
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("GetSechema:  restrictions array length: " + restrictions.Length.ToString());
                }
                dt = con.GetSchema(schemaName, restrictions);
            }

            // The dump lists the columns each provider returns for a collection, which are the
            // names getDatabaseSet, getTableSet and getRecordSchema have to match. It calls
            // getConType again, only for this log line.
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("GetSchema: schemaName: " + schemaName + "  conType: " + getConType(con).ToString());
                foreach (DataColumn col in dt.Columns)
                {
                    dlog.Debug("        schema col name: " + col.ColumnName + "  dataType: " + col.DataType.FullName);
                }
            }
            return dt;
        }

        // Mono's OdbcConnection has no schema collections: its GetSchema throws.
        private static readonly bool m_odbcNoSchema = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Where ODBC has no schema collections: the tables from information_schema (null name),
        /// or a table's columns from the result schema of a query that returns no row.
        /// </summary>
        private DataTable odbcSchema(DbConnection con, string tableName)
        {
            // The command runs on the given connection with no transaction attached.
            DbCommand cmd = con.CreateCommand();
            if (tableName == null)
            {
                // The columns come back as table_schema, table_name and table_type. getTableSet's
                // substring matching then finds them: table_name contains "name", table_type
                // contains "type" and table_schema contains "schema". The two schemas excluded are
                // PostgreSQL's system schemas.
                cmd.CommandText = "SELECT table_schema, table_name, table_type FROM information_schema.tables"
                    + " WHERE table_schema NOT IN ('information_schema', 'pg_catalog')";
            }
            else
            {
                // WHERE 1=0 returns no rows, but the reader still describes every column. The
                // table name is formatted by the connector before it goes into the text.
                cmd.CommandText = "SELECT * FROM " + m_conBase.formatTableName(tableName) + " WHERE 1=0";
            }
            using (DbDataReader rdr = cmd.ExecuteReader())
            {
                if (tableName != null)
                {
                    // The schema table has one row per result column, with ColumnName, DataType
                    // and ColumnSize, which is what getRecordSchema reads in this mode.
                    return rdr.GetSchemaTable();
                }
                DataTable dt = new DataTable();
                // Load copies every row into a table whose columns carry the query's column names.
                dt.Load(rdr);
                return dt;
            }
        }
        /// <summary>
        /// Lists the server's databases. OLEDB reads the Catalogs collection and every other
        /// provider reads "DATABASES". Only SQL Server, OLEDB, ODBC and PostgreSQL rows are read,
        /// so other providers yield an empty array. The server-schema connection is closed
        /// afterwards, and the next getServerSchemaCon reopens it.
        /// </summary>
        public override IntToStr[] getDatabaseSet()
        {
            IntToStr[] its;
            DataTable dtSchema;
            ArrayList databaseSet;
            string desc = null;
            string databaseName = null;
            int i = 0;

            databaseSet = new ArrayList();
            // Each call closes and reopens the server-schema connection, so a changed server
            // string is picked up.
            DbConnection con = getServerSchemaCon();
            ConType conType = getConType(con);

            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("getDatabaseSet: conID: " + con.GetHashCode().ToString());
            }
            try
            {
                // Which collection is asked for depends only on whether the provider is OLEDB.
                if (conType == ConType.OLEDB)
                {
                    dtSchema = GetSchema(con, OleDbMetaDataCollectionNames.Catalogs, null);
                }
                else
                {
                    dtSchema = GetSchema(con, "DATABASES", null);
                }

                switch (conType)
                {
                    case ConType.SQL:
                        foreach (DataRow row in dtSchema.Rows)
                        {
                            // SQL Server rows whose database_name is null are skipped.
                            if (!(row["database_name"] is DBNull))
                            {
                                databaseName = (string)row["database_name"];
                                databaseSet.Add(databaseName);
                                if (dlog.IsDebugEnabled)
                                {
                                    dlog.Debug("getDatabaseSet: database = " + databaseName);
                                }
                            }
                        }
                        break;

                    case ConType.OLEDB:
                    case ConType.ODBC:
                        foreach (DataRow row in dtSchema.Rows)
                        {
                            databaseName = (string)row["CATALOG_NAME"];
                            // An OLEDB or ODBC catalog whose description is "SYSTEM TABLE" is left
                            // out. Rows with no description are always kept.
                            if (!(row["DESCRIPTION"] is DBNull))
                            {
                                desc = (string)row["DESCRIPTION"];
                                // The compare is exact, so a description of "system table" in
                                // other letter case is kept.
                                if (desc != null  && !desc.Equals("SYSTEM TABLE"))
                                {
                                    databaseSet.Add(databaseName);
                                }
                            }
                            else
                            {
                                databaseSet.Add(databaseName);
                            }
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("getDatabaseSet: database = " + databaseName);
                            }
                        }
                        break;

                    case ConType.POSTGRESQL:
                        foreach (DataRow row in dtSchema.Rows)
                        {
                            // PostgreSQL names are added with no null check and no filtering.
                            databaseName = (string)row["database_name"];
                            databaseSet.Add(databaseName);
                        }
                        break;
                }
                // The connection is closed only on success; after a failure it stays open until
                // the next getServerSchemaCon or close.
                con.Close();
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getDatabaseSet: closed conID: " + con.GetHashCode().ToString());
                }
            }
            catch (Exception ex)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug(Logging.BuildExceptionMsg(ex));
                }
                // Any error in the block, including one while reading a row, becomes
                // ADO_GETDATABASES with the connection string and the provider's message.
                throw new MVException(MVErrors.ADO_GETDATABASES, new string[] { con.ConnectionString,
                    Logging.BuildExceptionMsg(ex, false)});
            }

            // Entries are numbered in the order the provider listed them, starting at 0.
            its = new IntToStr[databaseSet.Count];

            i = 0;
            foreach (string v in databaseSet)
            {
                // Example: a list of master then sales gives the pairs (0, master) and (1, sales).
                its[i] = new IntToStr(i, v);
                i++;
            }

            return its;
        }
        /// <summary>
        /// Lists tables on the database-schema connection and numbers them from 0 in the order
        /// getTableSet added them.
        /// </summary>
        public override IntToStr[] getTableSet(IPhysDB.RequiredSet requiredSet = IPhysDB.RequiredSet.Source)
        {
            ArrayList strAL = new ArrayList();
            // getDatabaseSchemaCon closes and reopens the connection, so the list reflects the
            // current database string.
            DbConnection con = getDatabaseSchemaCon();

            getTableSet(strAL, con);

            IntToStr[] its = new IntToStr[strAL.Count];
            int i = 0;

            foreach (string v in strAL)
            {
                its[i] = new IntToStr(i, v);
                i++;
            }
            return its;
        }

        /// <summary>
        /// Appends table names from the Tables schema collection to vec. An empty collection is
        /// reported as M_DB_SCHEMA_TABLE_NOT_FOUND. Columns are located by name because every
        /// provider names them differently.
        /// </summary>
        public void getTableSet(ArrayList vec, DbConnection con)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("getTableSet: conID: " + con.GetHashCode().ToString());
            }

            DataTable dtSchem;
            string tableName, tableType, col;
            int nameCol, typeCol, schemaCol;
            ConType conType;

            try
            {
                conType = getConType(con);

                // On Mono, ODBC reads the table list from information_schema instead of the Tables
                // collection.
                dtSchem = conType == ConType.ODBC && m_odbcNoSchema ? odbcSchema(con, null) : GetSchema(con, "Tables", null);
                // An empty list is treated as an error, not returned as an empty result.
                if (dtSchem.Rows.Count == 0)
                {
                    throw new MVException(ErrDefs.M_DB_SCHEMA_TABLE_NOT_FOUND, new string[] { "TableSet", con.ConnectionString });
                }

                // -1 means no matching column was found.
                nameCol = typeCol = schemaCol = -1;
                // Column names are lower-cased, then matched by substring. "name" is tested before
                // "type", so TYPE_NAME would count as the name column; a column named exactly
                // TYPENAME is therefore caught first. When several columns match, the last one
                // wins.
                foreach (DataColumn dc in dtSchem.Columns)
                {
                    col = dc.ColumnName.ToLower();

                    if (col.Equals("TYPENAME", StringComparison.InvariantCultureIgnoreCase))
                    {
                        typeCol = dc.Ordinal;
                    }
                    else if (col.IndexOf("name") != -1)
                    {
                        nameCol = dc.Ordinal;
                    }
                    else if (col.IndexOf("type") != -1)
                    {
                        typeCol = dc.Ordinal;
                    }
                    else if (col.IndexOf("schema") != -1)
                    {
                        schemaCol = dc.Ordinal;
                    }
                }
                foreach (DataRow dr in dtSchem.Rows)
                {
                    // The name is cast to string, so a null name throws and is reported as
                    // ADO_GETTABLES by the handler below.
                    tableName = (string)dr[nameCol];
                    // With schema-qualified names turned on, "dbo" and "Orders" become
                    // "dbo.Orders". getRecordSchema strips the part before the first dot again.
                    if (m_conBase.getUseTableSchemaInName() && (schemaCol != -1))
                    {
                        tableName = (string)dr[schemaCol] + "." + tableName;
                    }
                    // ODBC tables, and every table when system tables are included, are added
                    // without reading the type or schema columns.
                    if (m_conBase.includeSystemTables() || conType == ConType.ODBC)
                    {
                        vec.Add(tableName);
                    }
                    else
                    {
                        // ToString turns a null type into an empty string, which matches neither
                        // skip test, so such a table is kept.
                        tableType = dr[typeCol].ToString();
                        // With no schema column the schema reads as empty; for PostgreSQL that
                        // means nothing is skipped.
                        string tableSchema = (schemaCol != -1) ? dr[schemaCol].ToString() : "";
                        if (dlog.IsDebugEnabled)
                        {
                            dlog.DebugFormat("getTableSet: table schema: {0}  name: {1}  type: {2}",
                                tableSchema, tableName, tableType);
                        }
                        bool skip = false;
                        // PostgreSQL system objects are recognised by schema. Every other provider
                        // uses the table-type text, compared without regard to case.
                        if (conType == ConType.POSTGRESQL)
                        {
                            skip = (tableSchema.Equals("pg_catalog") || tableSchema.Equals("information_schema"));
                        }
                        else
                        {
                            skip = (tableType.Equals("SYSTEM TABLE", StringComparison.InvariantCultureIgnoreCase) ||
                                tableType.Equals("SYSTEM VIEW", StringComparison.InvariantCultureIgnoreCase));
                        }
                        if (!skip)
                        {
                            vec.Add(tableName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug(Logging.BuildExceptionMsg(e));
                }
                // Every error, including the M_DB_SCHEMA_TABLE_NOT_FOUND thrown above, is
                // rewrapped here as ADO_GETTABLES.
                throw new MVException(MVErrors.ADO_GETTABLES, new string[] { con.ConnectionString,
                    Logging.BuildExceptionMsg(e, false)});
            }
        }

        public override ITRecordSchema getRecordSchema(string tableName)
        {
            // Uses the database-schema connection, which getDatabaseSchemaCon closes and reopens
            // for each table read.
            DbConnection con = getDatabaseSchemaCon();
            return getRecordSchema(tableName, con);
        }

        /// <summary>
        /// Builds the field schema of one table from the provider's Columns collection. It also
        /// adds the table and its fields to the connector's data dictionary, or updates their type
        /// and length there. A table with no columns is reported as M_DB_SCHEMA_TABLE_NOT_FOUND.
        /// </summary>
        public virtual ITRecordSchema getRecordSchema(string tableName, DbConnection con)
        {
            ITFieldSchema fldSchema;
            ITRecordSchema recSchema;
            int ordinal;

            DataTable dtSchem;
            string fldName;
            int fldLen;
            DBEnums.DataType fldType;

            DDDatabase dDatabase;
            DDTable dDTable;
            DDField dDField;

            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("PhysDB.getRecordSchema:  conID: " + con.GetHashCode().ToString() + "  tableName = " + tableName);
            }
            // Only the part after the first dot is kept. For example, "dbo.Orders" becomes
            // "Orders", and "a.b.c" becomes "b.c".
            if (m_conBase.getUseTableSchemaInName() && (tableName.IndexOf(".") != -1))
            {
                tableName = tableName.Substring(tableName.IndexOf(".") + 1);
            }

            // The provider family decides the restriction layout and which row columns give the
            // type and length.
            ConType conType = getConType(con);
            // The Restrictions collection is read only so it can be written to the debug log.
            if (dlog.IsDebugEnabled && !(conType == ConType.ODBC && m_odbcNoSchema))
            {
                dtSchem = GetSchema(con, "Restrictions", null);
                StringBuilder names = new StringBuilder();
                foreach (DataColumn col in dtSchem.Columns)
                {
                    names.Append("\t" + col.ColumnName);
                }
                dlog.Debug(names.ToString());
                foreach (DataRow row in dtSchem.Rows)
                {
                    names = new StringBuilder();
                    foreach (DataColumn col in dtSchem.Columns)
                    {
                        names.Append("\t\t" + row[col].ToString());
                    }
                    dlog.Debug(names.ToString());
                }
            }
            // The connector's data dictionary is looked up by the name left after the schema
            // prefix is stripped.
            dDatabase = m_conBase.getDatabaseDef();

            dDTable = dDatabase.getTable(tableName);
            if (dDTable == null)
            {
                // A table missing from the dictionary is added, with two empty strings as its
                // other arguments, before its fields are read.
                dDTable = new DDTable(tableName, "", "");
                dDatabase.addTable(dDTable);
            }

            recSchema = new ITRecordSchema();
            // Placeholder for the InvalidCast log line, in case the failure comes before any
            // column name has been read.
            fldName = "Not defined";
            try
            {
                // Oracle's column restrictions are owner, table, column. The others are catalog,
                // schema, table, column. So the table name goes in position 1 for Oracle and
                // position 2 elsewhere.
                if (conType == ConType.ORACLE_MS || conType == ConType.ORACLE_ORA)
                {
                    dtSchem = GetSchema(con, "Columns", new string[] { null, tableName, null });
                }
                else if (conType == ConType.ODBC && m_odbcNoSchema)
                {
                    // On Mono, ODBC columns come from a zero-row query's result schema instead of
                    // the Columns collection.
                    dtSchem = odbcSchema(con, tableName);
                }
                else
                {
                    dtSchem = GetSchema(con, "Columns", new string[] { null, null, tableName, null });
                }

                // No rows means the table was not found under that name. This MVException passes
                // through the MVException handler below unchanged.
                if (dtSchem.Rows.Count == 0)
                {
                    throw new MVException(ErrDefs.M_DB_SCHEMA_TABLE_NOT_FOUND,
                        new string[] { tableName, con.ConnectionString });
                }
                ordinal = 0;
                foreach (DataRow row in dtSchem.Rows)
                {
                    // -1 marks "no type mapped" for a provider outside the switch. The length
                    // defaults to 0 when the provider gives none.
                    fldType = (DBEnums.DataType)(-1);
                    fldLen = 0;

                    // The Mono fallback names the column ColumnName; every other path reads
                    // COLUMN_NAME.
                    fldName = (string)row[conType == ConType.ODBC && m_odbcNoSchema ? "ColumnName" : "COLUMN_NAME"];

                    switch (conType)
                    {
                        case ConType.OLEDB:
                            // OLEDB reports DATA_TYPE as a numeric type code; Convert.ToInt32
                            // accepts it whatever integer width it is boxed as.
                            fldType = DBEnums.OleDbToDataType(Convert.ToInt32(row["DATA_TYPE"]));
                            if (ColExists(dtSchem, "CHARACTER_MAXIMUM_LENGTH") && !row.IsNull("CHARACTER_MAXIMUM_LENGTH"))
                            {
                                fldLen = Convert.ToInt32(row["CHARACTER_MAXIMUM_LENGTH"]);
                            }
                            break;

                        case ConType.SQL:
                            // SQL Server reports DATA_TYPE as the type's name text, so it is
                            // mapped by string.
                            fldType = DBEnums.StringToDataType((string)row["DATA_TYPE"]);
                            if (ColExists(dtSchem, "CHARACTER_MAXIMUM_LENGTH") && !row.IsNull("CHARACTER_MAXIMUM_LENGTH"))
                            {
                                // A direct unboxing cast, which works only when the value is boxed
                                // as Int32. Any other boxed type throws InvalidCastException,
                                // which the handler below reports together with the column name.
                                fldLen = (int)row["CHARACTER_MAXIMUM_LENGTH"];
                            }
                            break;

                        case ConType.DBASE:
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("   colName: " + fldName + "  DataType: " + row["DATA_TYPE"].ToString()
                                    + "  TypeName: " + row["TYPE_NAME"].ToString());
                            }
                            // A Memo column is recognised by TYPE_NAME, ignoring letter case,
                            // before the numeric code is looked at.
                            if ((!(row["TYPE_NAME"] is DBNull)) &&
                                ((string)row["TYPE_NAME"]).Equals("Memo", StringComparison.InvariantCultureIgnoreCase))
                            {
                                fldType = DBEnums.DataType.LONGVARCHAR;
                            }
                            else if ((short)row["DATA_TYPE"] == 91)
                            {
                                // dBase Date
                                fldType = DBEnums.DataType.DATE;
                            }
                            else
                            {
                                // DATA_TYPE has to be boxed as Int16 for these short casts to
                                // succeed.
                                fldType = DBEnums.ODBCToDataType((short)row["DATA_TYPE"]);
                            }
                            // Without COLUMN_SIZE, or with a null in it, the length stays 0.
                            if (ColExists(dtSchem, "COLUMN_SIZE") && !row.IsNull("COLUMN_SIZE"))
                            {
                                // The column size arrives as either Int64 or Int32, depending on
                                // the driver.
                                if ((row["COLUMN_SIZE"] is Int64))
                                {
                                    // The Int64 size is narrowed to int with the default unchecked
                                    // conversion.
                                    fldLen = (int)(Int64)row["COLUMN_SIZE"];
                                }
                                else
                                {
                                    fldLen = (int)row["COLUMN_SIZE"];
                                }
                            }
                            break;

                        case ConType.ODBC:
                            if (m_odbcNoSchema)
                            {
                                // the result schema gives the .NET type, as the source schema reads it; only text has a length
                                fldType = DBEnums.StringToDataType(((Type)row["DataType"]).FullName);
                                fldLen = (Type)row["DataType"] == typeof(string) ? (int)row["ColumnSize"] : 0;
                                break;
                            }
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("   colName: " + fldName + "  DataType: " + row["DATA_TYPE"].ToString()
                                    + "  TypeName: " + row["TYPE_NAME"].ToString() + "  SQL Type: " + row["SQL_DATA_TYPE"].ToString());
                            }
                            fldType = DBEnums.ODBCToDataType((short)row["DATA_TYPE"]);
                            // CHARACTER_MAXIMUM_LENGTH is preferred and LENGTH is the fallback;
                            // both must be boxed as Int32.
                            if (ColExists(dtSchem, "CHARACTER_MAXIMUM_LENGTH") && !row.IsNull("CHARACTER_MAXIMUM_LENGTH"))
                            {
                                fldLen = (int)row["CHARACTER_MAXIMUM_LENGTH"];
                            }
                            else if ((ColExists(dtSchem, "LENGTH")) && !row.IsNull("LENGTH"))
                            {
                                fldLen = (int)row["LENGTH"];
                            }
                            break;

                        case ConType.ORACLE_ORA:
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("   colName: " + fldName + "  DataType: " + row["DATATYPE"].ToString()
                                    + "  Length: " + row["LENGTH"].ToString() + "  Precision: " + row["PRECISION"].ToString()
                                    + "  Char_Used: " + row["CHAR_USED"].ToString());
                            }
                            fldLen = 0;
                            // LengthInChars may arrive as Decimal or as Int32, and both are
                            // handled. fldLen stays 0 when it is missing or null.
                            if ((ColExists(dtSchem, "LengthInChars")) && (!row.IsNull("LengthInChars")))
                            {
                                if ((row["LengthInChars"] is Decimal))
                                {
                                    fldLen = Convert.ToInt32((Decimal)row["LengthInChars"]);
                                }
                                else
                                {
                                    fldLen = (int)row["LengthInChars"];
                                }
                            }
                            // The length is passed to the mapping, so the chosen type can depend
                            // on it as well as on the type name.
                            fldType = DBEnums.OracleToDataType(((string)row["DATATYPE"]), fldLen);
                            break;

                        case ConType.ORACLE_MS:
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("   colName: " + fldName + "  DataType: " + row["DATATYPE"].ToString() + "  Length: " + row["LENGTH"].ToString());
                            }
                            fldLen = 0;
                            if ((ColExists(dtSchem, "LENGTH")) && (!row.IsNull("LENGTH")))
                            {
                                // LENGTH has to be boxed as Decimal for this cast.
                                fldLen = Convert.ToInt32((Decimal)row["LENGTH"]);
                            }
                            fldType = DBEnums.OracleToDataType(((string)row["DATATYPE"]), fldLen);
                            break;

                        case ConType.INGRES:
                            fldLen = 0;
                            if ((ColExists(dtSchem, "CHARACTER_MAXIMUM_LENGTH")) && (!row.IsNull("CHARACTER_MAXIMUM_LENGTH")))
                            {
                                fldLen = (int)row["CHARACTER_MAXIMUM_LENGTH"];
                            }
                            fldType = DBEnums.IngresToDataType(((string)row["DATA_TYPE"]), fldLen);
                            break;

                        case ConType.POSTGRESQL:
                            if (dlog.IsDebugEnabled)
                            {
                                // The lower-case names in this log line and the upper-case ones
                                // below reach the same column, because DataRow lookup by name
                                // falls back to a case-insensitive match.
                                dlog.Debug("   colName: " + fldName + "  DataType: " + row["data_type"].ToString()
                                    + "  Length: " + row["character_maximum_length"].ToString());
                            }
                            fldLen = 0;
                            if ((ColExists(dtSchem, "CHARACTER_MAXIMUM_LENGTH")) && (!row.IsNull("CHARACTER_MAXIMUM_LENGTH")))
                            {
                                fldLen = (int)row["CHARACTER_MAXIMUM_LENGTH"];
                            }
                            fldType = DBEnums.PostgreSQLToDataType(((string)row["DATA_TYPE"]), fldLen);
                            break;
                    }
                    if (dlog.IsDebugEnabled)

                    {
                        dlog.Debug("      " + fldName + ":    type = " + fldType.ToString() + "  maxLen = " + fldLen.ToString());

                    }

                    if (dDTable != null)
                    {
                        dDField = dDTable.getField(fldName);
                        if (dDField != null)
                        {
                            // An existing dictionary field keeps its other settings; only length
                            // and type are overwritten with what the provider reports now.
                            dDField.setFldLength(fldLen);
                            dDField.setFldType(fldType);
                        }
                        else
                        {
                            // A new field uses the column name for both of its names.
                            dDField = new DDField(fldName, fldName, "", fldType, fldLen);
                            dDTable.addField(dDField);
                        }
                    }
                    // The ordinal here counts from 0 and is used as both the field id and the
                    // position.
                    fldSchema = new ITFieldSchema(ordinal, fldLen, ordinal, fldName, fldName, fldType, 49);
                    recSchema.addFieldSchema(fldSchema);
                    ordinal++;
                }
            }
            catch (InvalidCastException e)
            {
                // Casts of provider values fail here; fldName shows which column was being read
                // when it happened.
                dlog.Debug("getRecSchema: InvalidCast: colName = " + fldName);
                throw new MVException(ErrDefs.M_GET_RECORD_SCHEMA_ERR,
                    new string[] { tableName, Logging.BuildExceptionMsg(e, false) });
            }
            catch (MVException e)
            {
                // MVExceptions, such as table not found, are logged and passed on unchanged.
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getRecSchema: " + Logging.BuildExceptionMsg(e));
                }
                throw;
            }
            catch (Exception e)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getRecSchema: " + Logging.BuildExceptionMsg(e));
                }
                // Every other failure becomes M_GET_RECORD_SCHEMA_ERR carrying the table name.
                throw new MVException(ErrDefs.M_GET_RECORD_SCHEMA_ERR,
                    new string[] { tableName, Logging.BuildExceptionMsg(e, false) });
            }
            return recSchema;
        }

        /// <summary>
        /// Column names are compared ignoring case, because providers differ in the case they use.
        /// </summary>
        private bool ColExists(DataTable dtSchema, string colName)
        {
            foreach (DataColumn col in dtSchema.Columns)
            {
                if (col.ColumnName.Equals(colName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads users from ipusers, unless the database contains a contact1 table. In that case
        /// the users table is read, with username used as both id and login.
        /// </summary>
        public virtual ArrayList getUserInfo()
        {
            ArrayList users;
            string[][] results;
            string sqlText = "SELECT id, login, name FROM ipusers";


            // Reads the whole table list through the database-schema connection just to test for
            // contact1.
            IntToStr[] tableSet = getTableSet(IPhysDB.RequiredSet.Source);
            bool openDB = false;
            foreach (IntToStr its in tableSet)
            {
                if (its.intStr.Equals("contact1", StringComparison.InvariantCultureIgnoreCase))
                {
                    openDB = true;
                    break;
                }
            }
            if (openDB)
            {
                sqlText = "select username, username, name from users";
            }

            users = new ArrayList();
            // query runs on the data connection. A NULL column arrives as the text "NULL_VALUE",
            // so a user with no name gets that text as its full name.
            results = query(sqlText);
            if (results != null)
            {
                for (int i = 0; i < results.Length; i++)
                {
                    UserInfo user = new UserInfo();
                    // Each row is read by position, id, login and name, matching both select
                    // lists.
                    user.setId(results[i][0]);
                    user.setLogin(results[i][1]);
                    user.setFullName(results[i][2]);
                    users.Add(user);
                }
            }
            return users;
        }

        public override void setGlobalId(string id)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("setGlobalId: globalId = " + id);
            }
            globalId = id;
        }

        public override string getGlobalId()
        {
            return globalId;
        }

        public override string[][] query(string sql)
        {
            return query(sql, false);
        }

        /// <summary>
        /// Copies queryAL's rows into a jagged array. releaseRst has no effect here.
        /// </summary>
        public override string[][] query(string sql, bool releaseRst)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("query: sql = " + sql);
            }
            int rows;
            string[][] result;
            // queryAL does the validation, connection handling and formatting; this overload only
            // changes the container.
            ArrayList al = queryAL(sql);
            rows = al.Count;
            result = new string[rows][];
            for (int i = 0; i < rows; i++)
            {
                // Each entry is the string[] built by queryALCmd for one row.
                result[i] = (string[])al[i];
            }
            return result;
        }

        /// <summary>
        /// Returns the rows as string arrays, using the format described in queryALCmd. Blank or
        /// null SQL is refused before any connection is touched.
        /// </summary>
        public override ArrayList queryAL(string sql)
        {
            if(string.IsNullOrWhiteSpace(sql))
            {
                int ecode = ErrDefs.M_QUERY_DISALLOWED;
                string[] savDescr = { "No SQL", "No SQL supplied when doing a database query" };
                // Thrown before the try below, so it skips that handler's logging.
                throw new DBRowException(ecode, savDescr);
            }
            try
            {
                // checkSql may rewrite the text, and the rewritten SQL is what runs.
                sql = m_conBase.checkSql(sql);
                // m_dataQueryCmd is created once and shared with queryRdr. Its timeout is fixed
                // when it is created: here from getConnectionTimeout, there from
                // getCommandTimeout. Whichever method creates it first decides the timeout.
                if (m_dataQueryCmd == null)
                {
                    m_dataQueryCmd = m_conBase.getProviderFactory().CreateCommand();
                    // The command binds to whatever getDataCon returns, opening it first if
                    // needed.
                    m_dataQueryCmd.Connection = getDataCon();
                    m_dataQueryCmd.CommandType = CommandType.Text;
                    m_dataQueryCmd.CommandTimeout = m_conBase.getConnectionTimeout();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("queryAL: created new query command con ID: " + m_dataQueryCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_dataQueryCmd.CommandTimeout.ToString());
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("queryAL: created new query command con ID: " + m_dataQueryCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_dataQueryCmd.CommandTimeout.ToString());
                    }
                }
                else if ((m_dataQueryCmd.Connection.State == ConnectionState.Broken) || m_dataQueryCmd.Connection.State == ConnectionState.Closed)
                {
                    // After close or a broken link the command is rebound. getDataCon hands back
                    // the same object reopened, or a new one if close set m_dataCon to null.
                    m_dataQueryCmd.Connection = getDataCon();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("queryAL: connection was broken - NEW con ID: " + m_dataQueryCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_dataQueryCmd.CommandTimeout.ToString());
                    }
                }

                m_dataQueryCmd.CommandText = sql;
                return queryALCmd(m_dataQueryCmd);
            }
            catch (MVException x)
            {
                // Only MVException is caught here; queryALCmd already turns provider errors into
                // DBRowException.
                string excMsg = Logging.BuildExceptionMsg(x, false);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                throw;
            }
        }
        /// <summary>
        /// Runs cmd and turns every row into a string array. The format is fixed so callers get the
        /// same text whatever the provider or machine culture. SQL NULL becomes the marker
        /// "NULL_VALUE", which execsp and execspWithRet turn back into DBNull. Numbers use the
        /// invariant culture, so 1234.5 is "1234.5" and never "1234,5". Date-typed columns use
        /// "yyyyMMdd HH:mm:ss": an eight-digit date, a space, and 24-hour time.
        /// </summary>
        public ArrayList queryALCmd(DbCommand cmd)
        {
            IDataReader rdr = null;
            int noFields;
            string[] row;
            ArrayList registerSet;
            // These codes must stay equal to the case labels in the switch below, which use the
            // literal numbers.
            int T_SKIP = 10;
            int T_INT16 = 20;
            int T_INT32 = 22;
            int T_INT64 = 24;
            int T_FLOAT = 30;
            int T_DOUBLE = 32;
            int T_DECIMAL = 40;
            int T_DATETIME = 50;
            int[] selRowDatatypes;

            NumberFormatInfo nfi = m_InvNumFmtInfo;
            DateTimeFormatInfo dtfi = m_InvDtFmtInfo;

            try
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("queryALCmd: con ID: " + cmd.Connection.GetHashCode().ToString() + "   sql = " + cmd.CommandText);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("queryALCmd: con ID: " + cmd.Connection.GetHashCode().ToString() + "  sql = " + cmd.CommandText);
                }
                // Within an open transaction the command must be enlisted in it, or providers that
                // require enlistment reject the command.
                if (m_transaction != null)
                {
                    cmd.Transaction = m_transaction;
                }
                // The reader runs on the caller's command and connection, and the finally block
                // closes it.
                rdr = cmd.ExecuteReader();
                registerSet = new ArrayList();
                noFields = rdr.FieldCount;
                // One kind per column, worked out once before any row is read.
                selRowDatatypes = new int[noFields];
                // Column kinds are chosen once per result set from the reported .NET type name.
                // Anything not listed is written with ToString().
                for (int j = 0; j < noFields; j++)
                {
                    // FullName is the namespace-qualified name, such as System.Int32, so the tests
                    // below look for substrings. For example, System.UInt16 also contains Int16
                    // and is read through GetInt16; if the provider refuses, the
                    // InvalidCastException handler falls back to ToString.
                    string typeName = rdr.GetFieldType(j).FullName;

                    if (typeName.Equals("string"))
                    {
                        selRowDatatypes[j] = T_SKIP;
                    }
                    else if (typeName.Contains("Int16"))
                    {
                        selRowDatatypes[j] = T_INT16;
                    }
                    else if (typeName.Contains("Int32"))
                    {
                        selRowDatatypes[j] = T_INT32;
                    }
                    else if (typeName.Contains("Int64"))
                    {
                        selRowDatatypes[j] = T_INT64;
                    }
                    else if (typeName.Contains("Single"))
                    {
                        selRowDatatypes[j] = T_FLOAT;
                    }
                    else if (typeName.Contains("Double"))
                    {
                        selRowDatatypes[j] = T_DOUBLE;
                    }
                    else if (typeName.Contains("Date"))
                    {
                        // Contains("Date") matches System.DateTime and also System.DateTimeOffset.
                        selRowDatatypes[j] = T_DATETIME;
                    }
                    else if (typeName.Contains("Decimal"))
                    {
                        selRowDatatypes[j] = T_DECIMAL;
                    }
                    else
                    {
                        // Default to String
                        selRowDatatypes[j] = T_SKIP;
                    }
                }

                // Each row gets a new array, so the returned list holds independent rows.
                while (rdr.Read())
                {
                    row = new string[noFields];
                    for (int j = 0; j < noFields; j++)
                    {
                        try
                        {
                            // NULL is tested before any typed getter, because the typed getters
                            // cannot return a database null.
                            if (rdr.IsDBNull(j))
                            {
                                row[j] = "NULL_VALUE";
                            }
                            else
                            {
                                switch (selRowDatatypes[j])
                                {
                                    case 10:    // Skip
                                        // The value is written through object.ToString with no
                                        // format provider; for example, a byte array column gives
                                        // the text System.Byte[].
                                        row[j] = (((IDataRecord)rdr)[j]).ToString();
                                        break;

                                    case 20:
                                        Int16 fldValInt16 = rdr.GetInt16(j);
                                        // "G" with the invariant format writes plain digits with
                                        // no group separators; for example, -1234 becomes -1234.
                                        row[j] = fldValInt16.ToString("G", nfi);
                                        break;

                                    case 22:
                                        Int32 fldValInt32 = rdr.GetInt32(j);
                                        row[j] = fldValInt32.ToString("G", nfi);
                                        break;

                                    case 24:
                                        Int64 fldValInt64 = rdr.GetInt64(j);
                                        row[j] = fldValInt64.ToString("G", nfi);
                                        break;

                                    case 30:
                                        float fldValFloat = (float)rdr.GetFloat(j);
                                        row[j] = ((float)fldValFloat).ToString("G", nfi);
                                        break;

                                    case 32:
                                        double fldValDouble = (double)rdr.GetDouble(j);
                                        row[j] = ((double)fldValDouble).ToString("G", nfi);
                                        break;

                                    case 40:
                                        Decimal fldValDecimal = rdr.GetDecimal(j);
                                        row[j] = fldValDecimal.ToString("G", nfi);
                                        break;

                                    case 50:
                                        DateTime fldValDateTime = rdr.GetDateTime(j);
                                        // HH is the 24-hour clock, so a time of 2:05 in the
                                        // afternoon is written 14:05:00.
                                        row[j] = fldValDateTime.ToString("yyyyMMdd HH:mm:ss", dtfi);
                                        break;
                                }
                            }
                        }
                        catch (InvalidCastException)
                        {
                            // A failed typed read affects only this field: the value is fetched
                            // again as an object and written with ToString, and the row carries
                            // on.
                            object fldVal = ((IDataRecord)rdr)[j];
                            dlog.Debug("queryALCmd: InvalidCastException  - fldNo: " + j.ToString()
                                + "  reportedFldType: " + rdr.GetFieldType(j).FullName
                                + "  actual FldType: " + fldVal.GetType().FullName
                                + "  fldVal: " + ((IDataRecord)rdr)[j].ToString());
                            row[j] = fldVal.ToString();
                        }
                    }
                    registerSet.Add(row);
                }
                int resultRows = registerSet.Count;
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("queryALCmd: row count = " + resultRows.ToString());
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("queryALCmd: row count = " + resultRows.ToString());
                }
                return registerSet;
            }
            catch (MVException nvex)
            {
                // MVExceptions are rethrown as they are. Each handler after this one turns its
                // failure into DBRowException M_QUERY_DISALLOWED with the command text and
                // message.
                string excMsg = Logging.BuildExceptionMsg(nvex, false);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                throw;
            }
            catch (DataException dbex)
            {
                string excMsg = Logging.BuildExceptionMsg(dbex, false);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(ErrDefs.M_QUERY_DISALLOWED, new string[] { cmd.CommandText, excMsg });
            }
            catch (SqlException sqex)
            {
                string excMsg = Logging.BuildExceptionMsg(sqex, false);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(ErrDefs.M_QUERY_DISALLOWED, new string[] { cmd.CommandText, excMsg });
            }
            catch (OleDbException oledbex)
            {
                string excMsg = Logging.BuildExceptionMsg(oledbex, false);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(ErrDefs.M_QUERY_DISALLOWED, new string[] { cmd.CommandText, excMsg });
            }
            catch (Exception ex)
            {
                string excMsg = Logging.BuildExceptionMsg(ex, false);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(ErrDefs.M_QUERY_DISALLOWED, new string[] { cmd.CommandText, excMsg });
            }
            finally
            {
                // The reader is closed even on failure, because the shared data connection is
                // reused by the next command.
                if (rdr != null)
                {
                    if (!rdr.IsClosed)
                    {
                        rdr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Builds SELECT fields FROM table WHERE (fk = 'v1') OR (fk = 'v2') ... Blank entries in
        /// requestedFields are skipped. The key field is appended when it was not requested, so the
        /// result can always be matched back by key. Every key value is compared as a quoted string
        /// with single quotes doubled. For example, O'Neil becomes 'O''Neil'. The WHERE clause is
        /// added only when both fkFieldName and fkVals are non-null.
        /// </summary>
        public override async Task<DataTable> queryDT(string tableName,
                                                        ArrayList requestedFields,
                                                        string fkFieldName,
                                                        ArrayList fkVals)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("queryDT: table = " + tableName + "  fkFieldName = " + fkFieldName);
            }

            StringBuilder sql = new StringBuilder("SELECT ");

            int noOfFlds;
            bool isFirst = true;
            bool containsFKField = false;

            // Null or empty names are left out, and commas go only between the names actually
            // written.
            noOfFlds = requestedFields.Count;
            for (int i = 0; i < noOfFlds; i++)
            {
                string fldName = (string)requestedFields[i];
                if (!String.IsNullOrEmpty(fldName))
                {
                    if (isFirst)
                    {
                        isFirst = false;
                        sql.Append(fldName);
                    }
                    else
                    {
                        sql.Append(", ");
                        sql.Append(fldName);
                    }
                    // An exact, case-sensitive compare. For example, requesting "ID" with key "id"
                    // writes both columns.
                    if (fldName.Equals(fkFieldName))
                    {
                        containsFKField = true;
                    }
                }
            }
            if (!containsFKField && !String.IsNullOrEmpty(fkFieldName))
            {
                sql.Append(", " + fkFieldName);
            }


            sql.Append(" FROM ");
            // The table name is inserted as given, with no quoting.
            sql.Append(tableName);

            if (fkFieldName != null && fkVals != null)
            {
                sql.Append(" WHERE ");
                isFirst = true;
                noOfFlds = fkVals.Count;
                for (int i = 0; i < noOfFlds; i++)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                        sql.Append(" (");
                    }
                    else
                    {
                        sql.Append(" OR (");
                    }
                    sql.Append(fkFieldName);
                    sql.Append(" = '");
                    // Convert.ToString turns a null value into an empty string, so it is compared
                    // against ''.
                    sql.Append(Convert.ToString(fkVals[i]).Replace("'", "''"));
                    sql.Append("') ");
                }
            }
           
            // Example: table t, fields a and b, key id, values 1 and 2 give SELECT a, b, id FROM t
            // WHERE  (id = '1')  OR (id = '2') .
            return await queryDT(sql.ToString());
        }

        /// <summary>
        /// Loads the whole result into a DataTable and closes the reader before returning, freeing
        /// the data connection for the next command.
        /// </summary>
        public override async Task<DataTable> queryDT(string sql)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("PhysDB.queryDT: sql = " + sql);
            }
            try
            {
                // The reader comes from the shared query command and has to be closed before that
                // command runs again.
                DbDataReader rdr = queryRdr(sql);
                DataTable dt = new DataTable();
                // Load reads every row and builds the columns from the reader's schema.
                dt.Load(rdr);
                rdr.Close();
                rdr.Dispose();

                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("queryDT return: con ID: " + m_dataQueryCmd.Connection.GetHashCode().ToString() + "  row count = " + dt.Rows.Count.ToString());
                }
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("queryDT return: con ID: " + m_dataQueryCmd.Connection.GetHashCode().ToString() + "  row count = " + dt.Rows.Count.ToString());
                }
                return dt;
            }
            catch (DataException x)
            {
                // Only DataException and SqlException are converted. An MVException from queryRdr,
                // and any other exception, passes on unchanged.
                string excMsg;
                excMsg = "queryDT: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new MVException(ErrDefs.M_QUERY_DISALLOWED, new string[] { sql, excMsg });
            }
            catch (SqlException x)
            {
                string excMsg;
                excMsg = "queryDT: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new MVException(ErrDefs.M_QUERY_DISALLOWED, new string[] { sql, excMsg });
            }
        }

        /// <summary>
        /// Executes SQL on the shared query command and hands the open reader to the caller, who
        /// must close it. Until it is closed, the data connection is still occupied by that reader.
        /// </summary>
        public DbDataReader queryRdr(string sql)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("queryRdr: sql = " + sql);
            }
            DbDataReader rdr = null;

            try
            {

                sql = m_conBase.checkSql(sql);

                if (m_dataQueryCmd == null)
                {
                    m_dataQueryCmd = m_conBase.getProviderFactory().CreateCommand();
                    m_dataQueryCmd.Connection = getDataCon();
                    m_dataQueryCmd.CommandType = CommandType.Text;
                    m_dataQueryCmd.CommandTimeout = m_conBase.getCommandTimeout();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("queryRdr: created new query command con ID: " + m_dataQueryCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_dataQueryCmd.CommandTimeout.ToString());
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("queryRdr: created new query command con ID: " + m_dataQueryCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_dataQueryCmd.CommandTimeout.ToString());
                    }
                }
                else if ((m_dataQueryCmd.Connection.State == ConnectionState.Broken) || m_dataQueryCmd.Connection.State == ConnectionState.Closed)
                {
                    // Rebinding after close or a broken link, as in queryAL.
                    m_dataQueryCmd.Connection = getDataCon();
                }
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("queryRdr: con ID: " + m_dataQueryCmd.Connection.GetHashCode().ToString()
                        + "  sql = " + sql);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("queryRdr: con ID: " + m_dataQueryCmd.Connection.GetHashCode().ToString() 
                        + "  sql = " + sql);
                }

                // The transaction is attached only when the command has none yet. A command
                // created inside one transaction keeps that first transaction object.
                if (m_transaction != null)
                {
                    if (m_dataQueryCmd.Transaction == null)
                    {
                        m_dataQueryCmd.Transaction = m_transaction;
                    }
                }
                m_dataQueryCmd.CommandText = sql;
                rdr = m_dataQueryCmd.ExecuteReader();
            }
            catch (DataException x)
            {
                // As in queryDT, only these two exception types become M_QUERY_DISALLOWED; others
                // pass on unchanged.
                string excMsg;
                excMsg = "queryRdr: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new MVException(ErrDefs.M_QUERY_DISALLOWED, new string[] { sql, excMsg });
            }
            catch (SqlException x)
            {
                string excMsg;
                excMsg = "queryRdr: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new MVException(ErrDefs.M_QUERY_DISALLOWED, new string[] { sql, excMsg });
            }

            return rdr;
        }

        /// <summary>
        /// Opens the source reader on a connection of its own, separate from m_dataCon. The reader
        /// can stay open across many getRecord calls while inserts, updates and queries use the
        /// data connection. close() closes this connection.
        /// </summary>
        public virtual DbDataReader srcReader(string sql)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("srcReader: sql = " + sql);
            }
            string conStr;
            DbDataReader rdr = null;

            try
            {

                sql = m_conBase.checkSql(sql);

                // The command and its connection are created once and reused for every requery of
                // the source.
                if (m_srcReaderCmd == null)
                {
                    m_srcReaderCmd = m_conBase.getProviderFactory().CreateCommand();
                    conStr = m_conBase.getDataConStr();
                    // openConnection is called directly, not getDataCon: the same data string, but
                    // a separate connection object. An empty data string therefore surfaces here
                    // as M_BAD_CON_STR rather than being rewrapped as in getDataCon.
                    m_srcReaderCmd.Connection = openConnection(conStr);
                    m_srcReaderCmd.CommandType = CommandType.Text;
                    m_srcReaderCmd.CommandTimeout = m_conBase.getCommandTimeout();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("srcReader: created new query command con ID: " + m_srcReaderCmd.Connection.GetHashCode().ToString()
                        + "   timeout = " + m_srcReaderCmd.CommandTimeout.ToString());
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("srcReader: created new query command con ID: " + m_srcReaderCmd.Connection.GetHashCode().ToString()
                        + "   timeout = " + m_srcReaderCmd.CommandTimeout.ToString());
                    }
                }
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("srcReader: con ID: " + m_srcReaderCmd.Connection.GetHashCode().ToString() + "  sql = " + sql);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("srcReader: con ID: " + m_srcReaderCmd.Connection.GetHashCode().ToString() + "  sql = " + sql);
                }

                if (m_transaction != null)
                {
                    if (m_srcReaderCmd.Transaction == null)
                    {
                        m_srcReaderCmd.Transaction = m_transaction;
                    }
                }
                m_srcReaderCmd.CommandText = sql;
                // Both callers in this class, openSource and getRecord, close the previous source
                // reader before calling here again.
                rdr = m_srcReaderCmd.ExecuteReader();
            }
            catch (DataException x)
            {
                string excMsg;
                excMsg = "srcReader: " + Logging.BuildExceptionMsg(x, false);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new MVException(ErrDefs.M_QUERY_DISALLOWED, new string[] { sql, excMsg });
            }
            catch (SqlException x)
            {
                string excMsg;
                excMsg = "srcReader: " + Logging.BuildExceptionMsg(x, false);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new MVException(ErrDefs.M_QUERY_DISALLOWED, new string[] { sql, excMsg });
            }

            return rdr;
        }

        /// <summary>
        /// Runs a stored procedure on one reused command. Parameters are rebuilt on every call. A
        /// null value or the string "NULL_VALUE" is sent as DBNull. Parameters are made by the
        /// provider's command.
        /// </summary>
        public override void execsp(string spName, List<DBEnums.DBParams> plist)
        {
            try
            {
                if (m_netExecSpCmd == null)
                {
                    m_netExecSpCmd = m_conBase.getProviderFactory().CreateCommand();
                    // Bound once, to the data connection current at creation.
                    m_netExecSpCmd.Connection = getDataCon();
                    m_netExecSpCmd.CommandType = CommandType.StoredProcedure;
                    m_netExecSpCmd.CommandTimeout = m_conBase.getCommandTimeout();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("execsp: created new execsp command con ID: " + m_netExecSpCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_netExecSpCmd.CommandTimeout.ToString());
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("execsp: created new execsp command con ID: " + m_netExecSpCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_netExecSpCmd.CommandTimeout.ToString());
                    }
                }
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("execsp: con ID: " + m_netExecSpCmd.Connection.GetHashCode().ToString() + "  sql = " + spName);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("execsp: con ID: " + m_netExecSpCmd.Connection.GetHashCode().ToString() + "  sql = " + spName);
                }

                if (m_transaction != null)
                {
                    // Reassigned on every call, so the command follows the transaction that is
                    // current now.
                    m_netExecSpCmd.Transaction = m_transaction;
                }
                m_netExecSpCmd.CommandText = spName;
                // Clearing first drops the previous call's parameters.
                m_netExecSpCmd.Parameters.Clear();
                foreach (DBEnums.DBParams param in plist)
                {
                    DbParameter dbParam = m_netExecSpCmd.CreateParameter();
                    dbParam.ParameterName = param.Name;
                    // Example: a value read by query as "NULL_VALUE" is sent back to the database
                    // as NULL. Any value whose ToString gives that text is treated the same way.
                    if (param.Val == null || param.Val.ToString().Equals("NULL_VALUE"))
                    {
                        dbParam.Value = DBNull.Value;
                    }
                    else
                    {
                        // Other values go in as objects, and the provider infers the parameter
                        // type from them.
                        dbParam.Value = param.Val;
                    }
                    m_netExecSpCmd.Parameters.Add(dbParam);
                }
                // ExecuteNonQuery runs the procedure; any result sets it returns are discarded.
                m_netExecSpCmd.ExecuteNonQuery();
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("execsp: completed");
                }
            }
            catch (DataException x)
            {
                // Every failure becomes DBRowException ADO_EXECSPFAIL with the procedure name. The
                // four handlers differ only in the exception type they match.
                string excMsg = "execsp: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_EXECSPFAIL, new string[] { spName, Logging.BuildExceptionMsg(x, false) });
            }
            catch (SqlException x)
            {
                string excMsg = "execsp: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_EXECSPFAIL, new string[] { spName, Logging.BuildExceptionMsg(x, false) });
            }
            catch (OleDbException x)
            {
                string excMsg = "execsp: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_EXECSPFAIL, new string[] { spName, Logging.BuildExceptionMsg(x, false) });
            }
            catch (Exception x)
            {
                string excMsg = "execsp: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_EXECSPFAIL, new string[] { spName, Logging.BuildExceptionMsg(x, false) });
            }
        }

        /// <summary>
        /// Creates a fresh command on every call and returns the procedure's integer return value.
        /// The ReturnValue parameter is added before the input parameters. Its Value is read only
        /// after ExecuteNonQuery, because providers fill output values only once execution
        /// finishes.
        /// </summary>
        public override int execspWithRet(string spName, List<DBEnums.DBParams> plist)
        {
            DbCommand spCmd;
            DbParameter retParam;
            int retVal;

            try
            {
                // A new command on each call, so m_netExecSpCmd and its parameters are left alone.
                spCmd = m_conBase.getProviderFactory().CreateCommand();
                spCmd.Connection = getDataCon();
                spCmd.CommandType = CommandType.StoredProcedure;
                spCmd.CommandTimeout = m_conBase.getCommandTimeout();
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("execspWithRet: created new execsp command con ID: " + spCmd.Connection.GetHashCode().ToString()
                        + "   timeout = " + spCmd.CommandTimeout.ToString());
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("execspWithRet: created new execsp command con ID: " + spCmd.Connection.GetHashCode().ToString()
                        + "   timeout = " + spCmd.CommandTimeout.ToString());
                }
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("execspWithRet: con ID: " + spCmd.Connection.GetHashCode().ToString() + "  sql = " + spName);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("execspWithRet: con ID: " + spCmd.Connection.GetHashCode().ToString() + "  sql = " + spName);
                }

                if (m_transaction != null)
                {
                    spCmd.Transaction = m_transaction;
                }
                spCmd.CommandText = spName;

                retParam = spCmd.CreateParameter();
                retParam.Direction = ParameterDirection.ReturnValue;
                // Typed as Int32 because its value is unboxed as int after execution.
                retParam.DbType = DbType.Int32;
                retParam.ParameterName = "ReturnValue";
                spCmd.Parameters.Add(retParam);

                foreach (DBEnums.DBParams param in plist)
                {
                    DbParameter dbParam = spCmd.CreateParameter();
                    dbParam.ParameterName = param.Name;
                    if (param.Val == null || param.Val.ToString().Equals("NULL_VALUE"))
                    {
                        dbParam.Value = DBNull.Value;
                    }
                    else
                    {
                        dbParam.Value = param.Val;
                    }
                    spCmd.Parameters.Add(dbParam);
                }
                spCmd.ExecuteNonQuery();
                // An unboxing cast: if Value is not a boxed Int32, it throws and the general
                // handler reports ADO_EXECSPFAIL.
                retVal = (int)retParam.Value;
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("execspWithRet: completed");
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("execspWithRet: completed returning:" + retVal.ToString());
                }
                return retVal;
            }
            catch (SqlException x)
            {
                // The log text here also starts with "execsp:".
                string excMsg = "execsp: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_EXECSPFAIL, new string[] { spName, Logging.BuildExceptionMsg(x, false) });
            }
            catch (Exception x)
            {
                string excMsg = "execsp: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_EXECSPFAIL, new string[] { spName, Logging.BuildExceptionMsg(x, false) });
            }
        }

        /// <summary>
        /// Runs one INSERT on a reused command bound to the data connection and enlisted in the
        /// current transaction when one is open. Failures become DBRowException 50130 with the
        /// checked SQL.
        /// </summary>
        public override void insert(string sql)
        {
            try
            {
                // If checkSql throws, sql still holds the caller's text, and that is what the
                // error reports.
                sql = m_conBase.checkSql(sql);
                if (m_netInsertCmd == null)
                {
                    m_netInsertCmd = m_conBase.getProviderFactory().CreateCommand();
                    m_netInsertCmd.Connection = getDataCon();
                    m_netInsertCmd.CommandType = CommandType.Text;
                    m_netInsertCmd.CommandTimeout = m_conBase.getCommandTimeout();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("insert: created new insert command con ID: " + m_netInsertCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_netInsertCmd.CommandTimeout.ToString());
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("insert: created new insert command con ID: " + m_netInsertCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_netInsertCmd.CommandTimeout.ToString());
                    }
                }
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("insert: con ID: " + m_netInsertCmd.Connection.GetHashCode().ToString() + "  sql = " + sql);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("insert: con ID: " + m_netInsertCmd.Connection.GetHashCode().ToString() + "  sql = " + sql);
                }

                if (m_transaction != null)
                {
                    m_netInsertCmd.Transaction = m_transaction;
                }
                m_netInsertCmd.CommandText = sql;
                // The affected row count is not read.
                m_netInsertCmd.ExecuteNonQuery();
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("insert: completed");
                }
            }
            catch (DataException x)
            {
                // Every failure becomes DBRowException ADO_INSERTFAIL; the handlers differ only in
                // the type they match.
                string excMsg = "insert: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_INSERTFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
            catch (SqlException x)
            {
                string excMsg = "insert: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_INSERTFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
            catch (OleDbException x)
            {
                string excMsg = "insert: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_INSERTFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
            catch (Exception x)
            {
                string excMsg = "insert: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_INSERTFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
        }

        /// <summary>
        /// Same pattern as insert, for UPDATE. Failures become DBRowException 50128.
        /// </summary>
        public override void update(string sql)
        {
            try
            {
                // As in insert, the checked SQL runs and is the text reported on failure.
                sql = m_conBase.checkSql(sql);
                if (m_netUpdateCmd == null)
                {
                    m_netUpdateCmd = m_conBase.getProviderFactory().CreateCommand();
                    m_netUpdateCmd.Connection = getDataCon();
                    m_netUpdateCmd.CommandType = CommandType.Text;
                    m_netUpdateCmd.CommandTimeout = m_conBase.getCommandTimeout();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("update: created new update command con ID: " + m_netUpdateCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_netUpdateCmd.CommandTimeout.ToString());
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("update: created new update command con ID: " + m_netUpdateCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_netUpdateCmd.CommandTimeout.ToString());
                    }
                }
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("update: con ID: " + m_netUpdateCmd.Connection.GetHashCode().ToString() + "   checked sql = " + sql);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("update: con ID: " + m_netUpdateCmd.Connection.GetHashCode().ToString() + "  sql = " + sql);
                }

                if (m_transaction != null)
                {
                    m_netUpdateCmd.Transaction = m_transaction;
                }
                m_netUpdateCmd.CommandText = sql;
                // The affected row count is ignored, so an UPDATE that matches no row still counts
                // as success.
                m_netUpdateCmd.ExecuteNonQuery();
                // The message goes to iolog even when only dlog has debug enabled. iolog's own
                // level still decides whether it is written.
                if (iolog.IsDebugEnabled || dlog.IsDebugEnabled)
                {
                    iolog.Debug("update: completed");
                }
            }
            catch (DataException x)
            {
                string excMsg = "update: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_UPDATEFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
            catch (SqlException x)
            {
                string excMsg = "update: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_UPDATEFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
            catch (OleDbException x)
            {
                string excMsg = "update: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_UPDATEFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
            catch (Exception x)
            {
                string excMsg = "update: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_UPDATEFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
        }

        /// <summary>
        /// Same pattern as insert, for DELETE. Failures become DBRowException 50129.
        /// </summary>
        public void delete(string sql)
        {
            try
            {
                sql = m_conBase.checkSql(sql);
                if (m_netDeleteCmd == null)
                {
                    m_netDeleteCmd = m_conBase.getProviderFactory().CreateCommand();
                    m_netDeleteCmd.Connection = getDataCon();
                    m_netDeleteCmd.CommandType = CommandType.Text;
                    m_netDeleteCmd.CommandTimeout = m_conBase.getCommandTimeout();
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("delete: created new delete command con ID: " + m_netDeleteCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_netDeleteCmd.CommandTimeout.ToString());
                    }
                    if (iolog.IsDebugEnabled)
                    {
                        iolog.Debug("delete: created new delete command con ID: " + m_netDeleteCmd.Connection.GetHashCode().ToString()
                            + "   timeout = " + m_netDeleteCmd.CommandTimeout.ToString());
                    }
                }
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("delete: con ID: " + m_netDeleteCmd.Connection.GetHashCode().ToString() + "   checked sql = " + sql);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("delete: con ID: " + m_netDeleteCmd.Connection.GetHashCode().ToString() + "  sql = " + sql);
                }

                if (m_transaction != null)
                {
                    m_netDeleteCmd.Transaction = m_transaction;
                }
                m_netDeleteCmd.CommandText = sql;
                // As with update, zero affected rows is not treated as an error.
                m_netDeleteCmd.ExecuteNonQuery();
            }
            catch (DataException x)
            {
                string excMsg = "delete: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_DELFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
            catch (SqlException x)
            {
                string excMsg = "delete: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_DELFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
            catch (OleDbException x)
            {
                string excMsg = "delete: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_DELFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
            catch (Exception x)
            {
                string excMsg = "delete: " + Logging.BuildExceptionMsg(x);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(excMsg);
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal(excMsg);
                }
                throw new DBRowException(MVErrors.ADO_DELFAIL, new string[] { sql, Logging.BuildExceptionMsg(x, false) });
            }
        }

        /// <summary>
        /// The parameterless overload is not supported at this level and always throws
        /// M_NOT_IMPLEMENTED.
        /// </summary>
        public override async Task<int> openSource()
        {
            throw new MVException(ErrDefs.M_NOT_IMPLEMENTED, new string[] { "PhysDB.openSource()" });
        }

        public override async Task<int> openSource(string sql)
        {
            // The mode comes from the connector setting and is stored before the two-argument
            // overload runs.
            m_useReader = m_conBase.getUseDataReader();
            return await openSource(sql, m_useReader);
        }

        /// <summary>
        /// Opens the source record stream in one of two modes. Reader mode keeps a forward-only
        /// DbDataReader open on its own connection. Table mode loads the whole result into
        /// m_srcDataTbl. checkSql runs before the global-function rewrite, so the rewrite sees the
        /// already checked text. The final SQL is kept in m_srcSQL so reader mode can requery it
        /// when a caller moves backwards.
        /// </summary>
        public async Task<int> openSource(string sql, bool useReader)
        {
            // The mode is set before any SQL is checked, so it changes even when the open then
            // fails.
            m_useReader = useReader;

            // check if any odbc extensions should be removed
            sql = m_conBase.checkSql(sql);
            // check if GLO FUNCTIONS in sql statement must be replaced
            sql = ReplaceGloFuncInSQL(sql);

            // Saved before the reader or table is opened; getRecord reruns exactly this text when
            // it has to requery.
            m_srcSQL = sql;

            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("openSource: sql = " + sql + "  useReader = " + m_useReader.ToString());
            }

            if (iolog.IsDebugEnabled)
            {
                iolog.Debug("SOURCE OPEN:  sql = " + sql + "  useReader = " + m_useReader.ToString());
            }

            if (m_useReader)
            {
                // An earlier reader is cancelled before it is closed, so closing it does not have
                // to consume the rows still pending from the previous query.
                if (m_srcDataRdr != null)
                {
                    m_srcReaderCmd.Cancel();
                    m_srcDataRdr.Close();
                    m_srcDataRdr.Dispose();
                }
                // srcReader reuses its command and connection, so a second openSource runs on the
                // connection the first one opened.
                m_srcDataRdr = srcReader(sql);
                // In reader mode m_currentRecNo is the zero-based index of the row the reader currently sits
                // on. The first Read puts it on row 0. With an empty result, m_currentRecNo becomes -1 and the
                // method returns -1.
                if (m_srcDataRdr.Read())
                {
                    m_currentRecNo = 0;
                }
                else
                {
                    m_currentRecNo = -1;
                    // -1 tells the caller the source has no rows. The empty reader is left open in
                    // m_srcDataRdr.
                    return -1;
                }
            }
            else
            {
                // Table mode has no open reader. Records are later fetched by index from the
                // loaded table, and m_currentRecNo is only a position marker.
                m_srcDataTbl = await queryDT(sql);
                if (m_srcDataTbl == null)
                {
                    return -1;
                }
                if (m_srcDataTbl.Rows.Count == 0)
                {
                    m_currentRecNo = 0;
                }
                else
                {
                    m_currentRecNo = -1;
                }
            }
            // 0 means the source was opened.
            return 0;
        }

        /// <summary>
        /// Builds the source record schema from whichever mode openSource used and caches it in
        /// m_srcRecSchema, which getRecord depends on. It returns null when no source is open.
        /// </summary>
        public override async Task<ITRecordSchema> getSourceRecSchema()
        {
            ITFieldSchema fldSchema;
            int ordinal;
            ITRecordSchema recSchema;

            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("getSourceRecSchema: m_srcDataTbl " + (m_srcDataTbl == null ? "is NULL" : "is NOT NULL"));
                dlog.Debug("getSourceRecSchema: field:     Caption     ColumnName     DataType     MaxLength     Unique     AllowDBNull");
            }
            // Follows the mode set by the last openSource.
            if (m_useReader)
            {
                if (m_srcDataRdr == null)
                {
                    return null;
                }
                DataTable dtSchema;
                // GetSchemaTable has one row per result column, in result order.
                dtSchema = m_srcDataRdr.GetSchemaTable();
                recSchema = new ITRecordSchema();

                // The ordinal counts from 1. The field id passed first is the provider's
                // ColumnOrdinal, which counts from 0. Both are kept because they differ by one.
                ordinal = 1;
                foreach (DataRow col in dtSchema.Rows)
                {
                    // ColumnOrdinal and ColumnSize are unboxed as int, and DataType is mapped
                    // through its full type name. getRecord later uses the first argument,
                    // ColumnOrdinal, as the reader column index.
                    fldSchema = new ITFieldSchema((int)col["ColumnOrdinal"], (int)col["ColumnSize"],
                        ordinal, (string)col["ColumnName"], (string)col["ColumnName"],
                        DBEnums.StringToDataType(((Type)(col["DataType"])).FullName), 17);
                    recSchema.addFieldSchema(fldSchema);
                    ordinal++;
                }

            }
            else
            {
                if (m_srcDataTbl == null)
                {
                    return null;
                }
                recSchema = new ITRecordSchema();
                ordinal = 1;
                foreach (DataColumn col in m_srcDataTbl.Columns)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getSourceRecSchema: field: " + col.Caption + ", " + col.ColumnName + ", " + col.DataType.ToString()
                        + ", " + col.MaxLength.ToString() + ", " + col.Unique.ToString() + ", " + col.AllowDBNull.ToString());
                    }
                    // In table mode the field schema is built from the DataColumn itself, and
                    // getRecord looks values up by its name.
                    fldSchema = new ITFieldSchema(ordinal, 17, col);
                    recSchema.addFieldSchema(fldSchema);
                    ordinal++;
                }
            }
            // Cached for getRecord. openSource does not clear it, so after opening a source with
            // different columns this has to be called again.
            m_srcRecSchema = recSchema;
            return m_srcRecSchema;
        }

        /// <summary>
        /// Returns the earliest position, at or after start, of any of the four call names, or -1.
        /// For example, in "glonum(a) glostr(b)" from 0 it returns 0 for glonum. The search is
        /// case-sensitive, so GLOSTR( is not found.
        /// </summary>
        private static int firstGloFunc(string sql, int start)
        {
            int best = -1;
            foreach (string name in new string[] { "glostr(", "glonum(", "globool(", "glodate(" })
            {
                int pos = sql.IndexOf(name, start);
                if (pos != -1 && (best == -1 || pos < best))
                {
                    best = pos;
                }
            }
            return best;
        }

        /// <summary>
        /// openSource calls this after checkSql. It is virtual, so a subclass can change how the
        /// calls are expanded.
        /// </summary>
        protected virtual string ReplaceGloFuncInSQL(string sql)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("parseSQL: sql = " + sql);
            }
            // This is a quick exit for SQL with no "glo" anywhere. The match is case-sensitive,
            // the same as the function-name searches below.
            if (sql.IndexOf("glo") == -1)
            {
                return sql;
            }
            int nxtPos, funcPos, endPos, k;
            string funcParamName, sqlBefore, funcVal;

            // Capacity starts at the input length; substituted values can make the result longer
            // or shorter.
            StringBuilder sb = new StringBuilder(sql.Length);
            nxtPos = 0;
            while (nxtPos != -1)
            {
                // Rewrites every glostr(, glonum(, globool( and glodate( call into the text of a
                // global variable's value. Each call's argument names the variable. One pair of
                // surrounding double quotes is stripped from the name. For example, WHERE region =
                // 'glostr("Reg")' becomes WHERE region = 'North' when Reg holds North. The
                // replacement goes in as raw text, so any SQL quoting must already be written
                // around the call.
                if ((funcPos = firstGloFunc(sql, nxtPos)) != -1)
                {
                    // The argument ends at the first ')' after the function name, so a variable
                    // name cannot contain a closing parenthesis.
                    endPos = sql.IndexOf(")", funcPos);
                    // funcPos points at the function name, whose last character is '(', so this
                    // finds that parenthesis and k is the first character of the argument.
                    k = sql.IndexOf("(", funcPos) + 1;
                    // Example: in a=glonum(N) and b=1, funcPos is 2, the '(' is at 8, k is 9 and
                    // endPos is 10, so the name is N.
                    funcParamName = sql.Substring(k, endPos - k);
                    if (funcParamName[0] == '\"')
                    {
                        funcParamName = funcParamName.Substring(1);
                    }
                    if (funcParamName[funcParamName.Length - 1] == '\"')
                    {
                        funcParamName = funcParamName.Substring(0, funcParamName.Length - 1);
                    }

                    // check for function parameter - throw exception if not available it is undefined
                    object funcParam = IPConfigData.getIPConfigData().getTables().getGloVars().get(funcParamName);
                    // A name that is not among the global variables stops the whole statement with
                    // M_GLOINSQL_UNDEFVAL rather than leaving the call in place.
                    if (funcParam == null)
                    {
                        throw new MVException(ErrDefs.M_GLOINSQL_UNDEFVAL, new string[] { funcParamName });
                    }
                    // The value was looked up in the configuration object from
                    // IPConfigData.getIPConfigData(), not in this connector. A GlobalVar gives its
                    // value as text through getValAsStr; any other stored object is written with
                    // ToString.
                    if (funcParam is GlobalVar)
                    {
                        funcVal = ((GlobalVar)funcParam).getValAsStr();
                    }
                    else
                    {
                        funcVal = funcParam.ToString();
                    }

                    // Copies the text between the previous call and this one, then appends the
                    // value. nxtPos then jumps past the closing parenthesis so the call text
                    // itself is dropped.
                    sqlBefore = sql.Substring(nxtPos, funcPos - nxtPos) + funcVal;

                    nxtPos = endPos + 1;
                }
                else
                {
                    sqlBefore = sql.Substring(nxtPos);
                    nxtPos = -1;
                }
                // Continuing the example, with N holding 5 the first piece is a=5 and the last is
                // " and b=1", giving a=5 and b=1.
                sb.Append(sqlBefore);
            }
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("parseSQL: return SQL = " + sb.ToString());
            }
            return sb.ToString();
        }
        public override async Task<int> getFirstRec(ITRecord rec)
        {
            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronization context.
            return await getRecord(0, rec).ConfigureAwait(false);
        }

        /// <summary>
        /// Moves relative to m_currentRecNo, the last row returned. After end of data m_currentRecNo is -1, so the next
        /// call asks for row 0 and restarts from the top.
        /// </summary>
        public override async Task<int> getNextRec(ITRecord rec)
        {
            // Get the _next_ record.  No such thing as the current record
            int recNo = m_currentRecNo + 1;
            return await getRecord(recNo, rec).ConfigureAwait(false);
        }

        public override async Task<int> getPrevRec(ITRecord rec)
        {
            // Get the _previous_ record.  No such thing as the current record
            int recNo = m_currentRecNo - 1;
            // From row 0 this asks for -1, which is end of data. Reader mode then leaves
            // m_currentRecNo as it was, while table mode sets it to -1.
            return await getRecord(recNo, rec).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the requested row's index, or -1 at end of data or for a negative index. On
        /// success, rec is cleared and refilled with one field per entry of m_srcRecSchema.
        /// getSourceRecSchema must therefore have run after openSource, otherwise the field loop
        /// has no schema to walk.
        /// </summary>
        public override async Task<int> getRecord(int requestedRecNo, ITRecord rec)
        {
            if (dlog.IsDebugEnabled)
                dlog.Debug("getRecord: recNo = " + requestedRecNo.ToString());

            try
            {

                if (m_useReader)
                {
                    if (requestedRecNo < 0)
                    {
                        if (iolog.IsDebugEnabled)
                        {
                            iolog.Debug("SOURCE: end of data -------------------------------------------");
                        }
                        if (dlog.IsDebugEnabled)
                        {
                            dlog.Debug("SOURCE: end of data -------------------------------------------");
                        }
                        return -1;
                    }
                    // The reader can only move forward. If the requested row is behind the current
                    // one, or the reader is already exhausted (m_currentRecNo == -1), the query is run again
                    // from the start. For example, with m_currentRecNo = 5 a request for row 2 requeries,
                    // lands on row 0, then reads twice. With m_currentRecNo = 3 a request for row 5 simply
                    // reads twice more.
                    if (requestedRecNo != m_currentRecNo)
                    {
                        // Check for forward skip
                        if (requestedRecNo < m_currentRecNo || m_currentRecNo == -1)
                        {
                            // Not reading forward. Close and requery data
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("getRecord: about to close source reader");
                            }
                            m_srcReaderCmd.Cancel();
                            m_srcDataRdr.Close();
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("getRecord: about to dispose source reader");
                            }
                            m_srcDataRdr.Dispose();
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("getRecord: back from dispose source reader");
                            }
                            // srcReader reruns m_srcSQL on the same command and connection.
                            m_srcDataRdr = srcReader(m_srcSQL);
                            if (m_srcDataRdr.Read())
                            {
                                m_currentRecNo = 0;
                            }
                            else
                            {
                                m_currentRecNo = -1;
                                return -1;
                            }
                        }
                        // read forward
                        while (m_currentRecNo < requestedRecNo)
                        {
                            // Each Read moves one row forward; running out sets the end-of-data
                            // state and returns -1.
                            if (m_srcDataRdr.Read())
                            {
                                m_currentRecNo++;
                            }
                            else
                            {
                                m_currentRecNo = -1;
                                return -1;
                            }
                        }
                    }
                }
                else
                {
                    // In table mode any index outside 0..Rows.Count-1 is end of data, and m_currentRecNo is
                    // reset to -1.
                    if (requestedRecNo < 0 || requestedRecNo >= m_srcDataTbl.Rows.Count)
                    {
                        if (iolog.IsDebugEnabled)
                        {
                            iolog.Debug("SOURCE: end of data -------------------------------------------");
                        }
                        if (dlog.IsDebugEnabled)
                        {
                            dlog.Debug("SOURCE: end of data -------------------------------------------");
                        }
                        m_currentRecNo = -1;
                        return -1;
                    }
                    else if (requestedRecNo != m_currentRecNo)
                    {
                        if (requestedRecNo < 0)
                        {
                            m_currentRecNo = 0;
                        }
                        else if (requestedRecNo >= m_srcDataTbl.Rows.Count)
                        {
                            m_currentRecNo = m_srcDataTbl.Rows.Count - 1;
                        }
                        else
                        {
                            // Table mode only records the position; the row itself is read below
                            // by index.
                            m_currentRecNo = requestedRecNo;
                        }
                    }
                }
                // The record is cleared only after the position check succeeds, so at end of data
                // rec keeps its previous fields.
                rec.removeAllFields();
                // If getSourceRecSchema has not run, m_srcRecSchema is null and this line throws;
                // the handler below reports it as M_READ_REC_ERR.
                IEnumerator srcSchemaEnum = m_srcRecSchema.GetEnumerator();
                while (srcSchemaEnum.MoveNext())
                {
                    ITFieldSchema fldSchema = (ITFieldSchema)srcSchemaEnum.Current;
                    ITField fld;
                    object fldVal;
                    if (m_useReader)
                    {
                        // In reader mode the field id is used as the reader column index. It comes
                        // from ColumnOrdinal in getSourceRecSchema, so it is zero-based.
                        Type fldType = m_srcDataRdr.GetFieldType(fldSchema.getFieldId());
                        bool fldValIsNull = m_srcDataRdr.IsDBNull(fldSchema.getFieldId());
                        try
                        {
                            // GetValue returns DBNull.Value for a NULL column, and that goes into
                            // the field as it is.
                            fldVal = m_srcDataRdr.GetValue(fldSchema.getFieldId());
                        }
                        catch (ArgumentException aex)
                        {
                            // This exception is a special case that Oracle returns when trying to get date
                            // values that are too old.  It can retrun a 'not a legal OleAutDate' value
                            // For now we'll just ignore the value and set it to NULL
                            if (aex.Message.Equals("Not a legal OleAut date."))
                            {
                                fldVal = "NULL_VALUE";
                            }
                            else // It's not, let it fall through and get handled by the general case
                            {
                                throw;
                            }
                        }
                    }
                    else
                    {
                        // Table mode looks the value up by column name (getProgFieldName), not by
                        // position.
                        fldVal = m_srcDataTbl.Rows[requestedRecNo][fldSchema.getProgFieldName()];
                    }
                    // The schema's field id also becomes the field's id in rec.
                    fld = rec.addField(fldSchema.getFieldId(), fldVal, fldSchema);
                    // When m_snipNulls is set, embedded NUL characters are removed from string
                    // fields. For example, "AB\0\0" becomes "AB".
                    if (m_snipNulls && fld.isString())
                    {
                        string val = fld.getValAsStr();
                        val = val.Replace("\0", "");
                        fld.setVal(val);
                    }
                }
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getRecord: exit = " + m_currentRecNo.ToString());
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Debug("SOURCE: read record no: " + m_currentRecNo.ToString() + "  -----------------------------------------------");
                }
                // The row index now current, which equals requestedRecNo on success.
                return m_currentRecNo;
            }
            catch (MVException dex)
            {
                // Both handlers turn the failure into DBRowException M_READ_REC_ERR, so callers
                // see one code for any read failure.
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal("getRecord: Error while reading record: " + Logging.BuildExceptionMsg(dex));
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal("SOURCE read: Error while reading record: " + Logging.BuildExceptionMsg(dex, false));
                }
                throw new DBRowException(ErrDefs.M_READ_REC_ERR, new string[] { Logging.BuildExceptionMsg(dex, false) });
            }
            catch (Exception ex)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal("getRecord: Error while reading record: " + Logging.BuildExceptionMsg(ex));
                }
                if (iolog.IsDebugEnabled)
                {
                    iolog.Fatal("SOURCE read: Error while reading record: " + Logging.BuildExceptionMsg(ex, false));
                }
                throw new DBRowException(ErrDefs.M_READ_REC_ERR, new string[] { Logging.BuildExceptionMsg(ex, false) });
            }
        }

        #endregion Class methods
    }
}
