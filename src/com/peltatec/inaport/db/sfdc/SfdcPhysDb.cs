/*
 * Connects to the Sfdc service through SfdcAdapter and exposes it as a physical database. init
 * logs in once; most public entry points then block on the adapter's async calls. Schemas come
 * from entity metadata cached per table name, which BuildSfdcRecFromIPRec also uses to turn
 * records into name/value pairs for Insert and Update. Source reading is stateful: openSource runs
 * a query and stores its records, getSourceRecSchema builds a VARCHAR schema from the result's
 * fields, and getRecord copies one stored record at a time into a caller's record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db;
using com.peltatec.utils;
using log4net;
using System.Diagnostics;
using com.peltatec.inaport.exceptions;
using System.Data.OleDb;
using System.Threading;
using Nito.AsyncEx;
using Nito.AsyncEx.Synchronous;
using System.Threading.Tasks;
using com.peltatec.IP_Sfdc;
using com.peltatec.IP_Sfdc.Models;
using com.peltatec.inaport.config;
using System.Diagnostics.Eventing.Reader;
using com.peltatec.inaport.db.datadict;
using System.Web.Services.Description;
using com.peltatec.IP_Sfdc.Exceptions;
using com.peltatec.inaport.profile;


namespace com.peltatec.inaport.db.sfdc
{
	/// <summary>
	/// Summary description for SfdcPhysDb.
	/// </summary>
    public class SfdcPhysDb : PhysDB
    {
         static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(SfdcPhysDb).FullName);
         static ILog iolog = LogManager.GetLogger("io");
        

        private ConnectorSfdc m_con;
        private string m_baseURL;
        /// <summary>
        /// m_inInit is true only while a login is running, so a call made during that time returns
        /// without logging in.
        /// </summary>
        bool m_inInit;
        bool m_initialised;
        private  com.peltatec.IP_Sfdc.SfdcAdapter m_sfdc;

        /// <summary>
        /// Filled once by getUserInfo and then reused; null means not yet read.
        /// </summary>
        System.Collections.ArrayList m_userInfoList;
        String m_lastInsertedID;
        bool m_wasInserted;

            

        // maintained outside of the class, needed for iteration
        private QueryResult m_srcQueryRes;
        /// <summary>
        /// Records from the last openSource query; getRecord indexes into this list.
        /// </summary>
        private List<QueryRecord> m_srcDataTbl;
        private string m_srcSQL;
        private string m_srcTableName;

        private string[] m_srcFieldNames;

        /// <summary>
        /// Entity metadata cache keyed by the exact table name string, filled by GetEntityMetadata.
        /// </summary>
        private Dictionary<string, SfdcEntityMetadata> m_entityMetadata = new Dictionary<string, SfdcEntityMetadata>();

        public SfdcPhysDb(ConnectorBase conBase) : base(conBase) {
            m_con = (ConnectorSfdc)m_conBase;
            m_baseURL = m_con.getBaseServerName();
            dlog.Debug("PhysDB_Sfdc.ctor:  ");
        }

        public override async Task init()
        {
            // If a login throws, m_inInit is cleared, so a later call tries the login again.
            if (m_inInit || m_initialised)
                return;
            try
            {
                m_inInit = true;
                // A new adapter is built on each login attempt, so a failed attempt does not carry
                // its adapter into the next.
                m_sfdc = new SfdcAdapter(m_con.ConsumerKey, m_con.ConsumerSecret, m_con.UseSandbox, m_baseURL);
                if (m_con.AuthType == OAth_Auth_Type.AuthUserPW)
                {
                    // User/password login also sends the connector's security token, and blocks
                    // until the login finishes.
                    m_sfdc.LoginUserPW(m_con.getBaseLoginName(), m_con.getBasePassword(), m_con.SecurityToken).WaitAndUnwrapException();
                }
                else
                {
                    // Token login needs Tok_Access; without it an MVException with SFDC_NO_TOKEN
                    // and the connector name is thrown, which is not an SfdcException and so
                    // reaches the caller as it is.
                    if(String.IsNullOrEmpty(m_con.Tok_Access))
                    {
                        int code = MVErrors.SFDC_NO_TOKEN;
                        Object[] sa = { m_con.getName() };
                        throw new MVException(code, sa);

                    }
                    m_sfdc.LoginWithToken(m_con.AuthToken).WaitAndUnwrapException();
                }
                // m_initialised is set only after a login succeeds, which is what makes later
                // calls skip the login.
                m_inInit = false;
                m_initialised = true;
            }
            catch (SfdcException ex)
            {
                // Only SfdcException is turned into SFDC_LOGINFAIL, and the new exception carries
                // no detail from the original.
                throw new MVException(MVErrors.SFDC_LOGINFAIL);
            }
            finally
            {
                m_inInit = false;
            }

        }

        public override void close()
        {

        }

        public override string getLicenseStr()
        {
            // init is waited on synchronously here and in getTableSet, so a login failure is
            // raised to the caller.
            init().WaitAndUnwrapException();
            // The org id from the adapter is returned as the licence string.
            return m_sfdc.getOrgId().WaitAndUnwrapException();

        }


        /// <summary>
        /// Returns the set of fields.  NOTE:  only gets currently available fields,
        /// enhancement request for dynamic entity management (tables/fields).
        /// </summary>
        /// <param name="requiredSet"></param>
        /// <returns></returns>
        public override IntToStr[] getTableSet(IPhysDB.RequiredSet requiredSet = IPhysDB.RequiredSet.Source)
        {
            init().WaitAndUnwrapException();
            IEnumerable<SfdcEntityGlobalMetadata> entityList;

            var entities = m_sfdc.GetAllEntities().WaitAndUnwrapException();
            // Source requests keep queryable entities; any other request keeps entities that are
            // both createable and updateable.
            if (requiredSet == IPhysDB.RequiredSet.Source)
                entityList = entities.Where(obj => obj.queryable == true);
            else
                entityList = entities.Where(obj => obj.createable == true && obj.updateable == true);

            IntToStr[] tableSet = new IntToStr[entityList.Count()];
            int idx=0;
            foreach(var e in entityList)
            {
                // Ids are consecutive positions among the kept entities: if only the 2nd and 5th
                // entities pass the filter, they become (0, name) and (1, name).
                tableSet[idx] = new IntToStr(idx, e.name);
                idx++;
            }
            return tableSet;

        }

        /// <summary>
        /// The entity whose key prefix (the first three characters of a record id) starts the id,
        /// null for none.
        /// </summary>
        public string getEntityForId(string id)
        {
            init().WaitAndUnwrapException();
            // The first entity in the adapter's list whose non-empty key prefix matches the start
            // of id is used.
            SfdcEntityGlobalMetadata entity = m_sfdc.GetAllEntities().WaitAndUnwrapException()
                .FirstOrDefault(e => !String.IsNullOrEmpty(e.keyPrefix) && id.StartsWith(e.keyPrefix));
            return entity == null ? null : entity.name;
        }

        public override ITRecordSchema getRecordSchema(string tableName)
        {
            dlog.Debug("getRecSchema: table: " + tableName);
            DDDatabase ddd = m_con.getDatabaseDef();
            DDTable ddt = ddd.getTable(tableName);
            // A table missing from the connector's data dictionary is added, so the dictionary
            // ends up holding every table asked for.
            if (ddt == null)
            {
                ddt = new DDTable(tableName, "", "");
                ddd.addTable(ddt);
            }
            // GetEntityMetadata does not call init, so this relies on an earlier call having
            // logged in.
            SfdcEntityMetadata fields = GetEntityMetadata(tableName);
            DDField ddf;
            ITRecordSchema rs = new ITRecordSchema();
            int fpos = 0;
            foreach (var f in fields.fields)
            {
                // Time fields, unmapped types, and fields that are not createable, updateable or
                // idLookup are skipped, except that CALCULATED fields are kept.
                if (f.type == "time")
                {
                    dlog.Debug("    field: " + f.name + " type 'time' skipped ");
                    continue;
                }
                DBEnums.DataType iptype = DBEnums.MapSfdcTypeToDBEnums(f.type, f.name);
                dlog.Debug("     " + f.ToString());
                dlog.Debug("               DBEnums.DataType:  " + iptype.ToString());
            

                if (iptype == DBEnums.DataType.UNKNOWN)
                {
                    dlog.Debug("           UNKNOWN FIELD TYPE ");
                    continue;
                }
                if(!f.createable && !f.updateable && !f.idLookup && iptype != DBEnums.DataType.CALCULATED)
                { 
                    dlog.Debug("           NOT VALID FOR INSERT/UPDATE ");
                    continue;
                }
                ddf = ddt.getField(f.name);
                if (ddf == null)
                {
                    ddf = new DDField(f.name, f.name, "", iptype, 0);
                    ddt.addField(ddf);
                }
                else {
                    // An existing dictionary field takes the current type and a length of 0, the
                    // same as a new one.
                    ddf.setFldLength(0);
                    ddf.setFldType(iptype);
                }

                // fpos counts only kept fields: with a skipped time field first, the next kept
                // field gets position 0.
                ITFieldSchema afs = new ITFieldSchema(fpos, fpos, f.label, f.name, iptype, 0);
                fpos++;
                rs.addFieldSchema(afs);
            }
            return rs;
        }

        private SfdcEntityMetadata GetEntityMetadata(string tableName)
        {
            // On a cache hit no service call is made; on a miss the schema is fetched once and
            // stored under tableName.
            if (m_entityMetadata.ContainsKey(tableName))
                return m_entityMetadata[tableName];
            dlog.Debug("GetEntityMetadata:  table:  " + tableName);
            SfdcEntityMetadata md = m_sfdc.GetEntitySchema(tableName).WaitAndUnwrapException();
            m_entityMetadata.Add(tableName, md);
            return md;
        }
        public override  System.Collections.ArrayList getUserInfo()
		{
            dlog.Debug("getUserInfo:");

            if(m_userInfoList == null)
			{
                dlog.Debug("getUserInfo: reading user info");
				m_userInfoList = new System.Collections.ArrayList();

                SFDCUserInfo ui;
                // The columns are read by position, assuming values come back as id, alias,
                // firstname, lastname.
                foreach (String[] r in queryAL("SELECT id, alias, firstname,  lastname FROM user"))
                {
                    // Rows whose id is the NULL_VALUE marker or whose alias is empty are left out
                    // of the list.
                    if (r[0].Equals("NULL_VALUE") || String.IsNullOrEmpty(r[1]))
                        continue;
                    ui = new SFDCUserInfo(r[0], r[1], r[2], r[3]);
                    m_userInfoList.Add(ui);
                    dlog.Debug("     User:  "  + r[0] + "  " + ui.ToString());
                }
			}
			return m_userInfoList;
		}

        /// <summary>
        /// Returns  row values for each input control object.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns>string[row #][pos]</returns>
        public override string[][] query(String sql)
        {
            if (dlog.IsDebugEnabled) dlog.DebugFormat("query:  sql: {0}", sql);
            init().WaitAndUnwrapException();

            QueryResult qr = m_sfdc.Query(sql).WaitAndUnwrapException();

            // Rows are jagged: each row is as long as its own record's field count.
            string[][] res = new string[qr.Records.Count][];

            int ridx, k;
            ridx = 0;
            foreach(QueryRecord qrec in qr.Records)
            {
                res[ridx] = new string[qrec.fields.Count];
                k=0;
                foreach (KeyValuePair<string, string> entry in qrec.fields)
                {
                    // Values are stored in the enumeration order of the record's field dictionary;
                    // field names are dropped.
                    res[ridx][k] = entry.Value;
                    k++;
                }
                ridx++;
            }

            return res;
        }


        public override string[][] query(string sql, bool releaseRst)
        {
            return query(sql);
        }

        /// <summary>
        /// Same row building as query, but the rows are returned in an ArrayList.
        /// </summary>
        public override System.Collections.ArrayList queryAL(string sql)
        {
            if (dlog.IsDebugEnabled) dlog.DebugFormat("queryAL:  sql: {0}", sql);
            init().WaitAndUnwrapException();

            try
            {
                CancellationTokenSource cts = new CancellationTokenSource();
                QueryResult qr = m_sfdc.Query(sql).WaitAndUnwrapException(cts.Token);

                System.Collections.ArrayList dataItems = new System.Collections.ArrayList();
                foreach (QueryRecord qrec in qr.Records)
                {
                    var rowData = new string[qrec.fields.Count];
                    int k = 0;
                    foreach (KeyValuePair<string, string> entry in qrec.fields)
                    {
                        rowData[k] = entry.Value;
                        k++;
                    }
                    dataItems.Add(rowData);
                }
                return dataItems;
            }
            catch(SfdcException ex)
            {
                // The SfdcException is logged at Fatal level only when debug logging is on, then
                // rethrown unchanged.
                string emsg = Logging.BuildExceptionMsg(ex, false);
                if (dlog.IsDebugEnabled)
                {
                    dlog.Fatal(emsg);
                }
                throw;
            }

        }


        public async override System.Threading.Tasks.Task<DataTable> queryDT(string tableName, System.Collections.ArrayList requestedFields, string fkFieldName, System.Collections.ArrayList fkVals)
        {
            // Not supported here; it throws NOTIMPLEMENTED naming this method.
            int code = MVErrors.NOTIMPLEMENTED;
            object[] sa = { "PhysDB_Sfdc.queryDT" };
            throw new MVException(code, sa);

        }


        /// <summary>
        /// execsp, execspWithRet and insert(sql) all throw NOTIMPLEMENTED with the method name.
        /// </summary>
        public override void execsp(string spName, List<DBEnums.DBParams> plist)
        {
            int code = MVErrors.NOTIMPLEMENTED;
            object[] sa = { "PhysDB_Sfdc.execsp" };
            throw new MVException(code, sa);

        }

        public override int execspWithRet(string spName, List<DBEnums.DBParams> plist)
        {
            int code = MVErrors.NOTIMPLEMENTED;
            object[] sa = { "PhysDB_Sfdc.execspWithRet" };
            throw new MVException(code, sa);
        }

        public override void insert(string sql)
        {
            int code = MVErrors.NOTIMPLEMENTED;
            object[] sa = { "PhysDB_Sfdc.insert(sql)" };
            throw new MVException(code, sa);
        }

        #region SFDC custom methods  (not getters or setters for SFDC data)
        /// <summary>
        /// Converts a record to Sfdc name/value strings using the table's field metadata; the
        /// marker "NULL_VALUE" stands for a null value.
        /// </summary>
        private SfdcRecord BuildSfdcRecFromIPRec(String tableName, ITRecord rec)
        {
            SfdcEntityMetadata tableMetaData = GetEntityMetadata(tableName);

            SfdcRecord res = new SfdcRecord();
            string val;
            string dateFmt = "yyyy-MM-ddTHH:mm:ss";
            foreach (DictionaryEntry f in rec.FieldsByName)
            {
                string key = (string)f.Key;
                ITField itf = (ITField)f.Value;
                if (key.Equals("id", System.StringComparison.InvariantCultureIgnoreCase))
                    continue;       // leaving out ID works.  otherwise error requesting a read-only field.
                ITFieldSchema afs = itf.getFieldSchema();
                // The metadata lookup uses the lower-cased name, while the output keeps the
                // record's own spelling of the key.
                SfdcFieldMetadata fmd = tableMetaData.FieldsByName[key.ToLowerInvariant()];
                object o = itf.getVal();
                // Null values become NULL_VALUE except for booleans, which always go through
                // getBool and become "true" or "false".
                if (itf.isNull() && afs.getType() != DBEnums.DataType.BOOLEAN)
                      val = "NULL_VALUE";
                else {
                    switch (afs.getType())
                    {
                        case DBEnums.DataType.DATE:
                        case DBEnums.DataType.DATETIME:
                            // For dates, an empty string becomes NULL_VALUE, any other string is
                            // sent unchanged, a DateTime is formatted as yyyy-MM-ddTHH:mm:ss with
                            // no zone, and any other type becomes NULL_VALUE.
                            if(o is String)
                                if(String.IsNullOrEmpty((string)o))
                                    val = "NULL_VALUE";
                            else 
                                    val = (String)o;
                            else if (o is DateTime)
                                val = ((DateTime)o).ToString(dateFmt);
                            else
                                val = "NULL_VALUE";
                            break;

                        case DBEnums.DataType.BOOLEAN:
                            val = (itf.getBool() ? "true" : "false");
                            break;

                        case DBEnums.DataType.I_USER_DEFINED_2225:
                        case DBEnums.DataType.I_USER_DEFINED_2226:
                        default:
                            // A picklist value is sent only if it is a string that the field
                            // metadata's CheckPicklistVal accepts; otherwise it becomes
                            // NULL_VALUE.
                            if(afs.getType() == DBEnums.DataType.SF_PICKLIST)
                            {
                                val = "NULL_VALUE";
                                if (o is string && fmd.CheckPicklistVal((string)o))
                                    val = (string)o;
                            }
                            else 
                                val = itf.getValAsStr();
                            break;
                    }
                }
                res.fields.Add(key, val);
            }
            return res;
        }

        /// <summary>
        /// Set only by Insert on success; it keeps the previous id after a failed insert, so check
        /// WasInserted before reading it.
        /// </summary>
        internal String LastInsertedID
        {
            get { return m_lastInsertedID; }
            set { m_lastInsertedID = value; }
        }

        internal bool WasInserted
        {
            get { return m_wasInserted; }
            set { m_wasInserted = value; }
        }

        internal void Insert(string tableName, string parentName, ITRecord rec, IPTableNode tblNode)
        {
            try
            {
                // Cleared first so a failed call leaves it false. It is set true only when the
                // result reports success.
                WasInserted = false;
                var tableRecord = BuildSfdcRecFromIPRec(tableName, rec);
                // A result without Success throws nothing; it just leaves WasInserted false.
                var r = m_sfdc.Insert(tableName, tableRecord).WaitAndUnwrapException();
                if (r.Success)
                {
                    LastInsertedID = r.Id;
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.DebugFormat("Insert:  new pk: {0}", r.Id);
                    }
                    WasInserted = true;
                }
            }
            catch(SfdcException ex)
            {
                string emsg = ex.Message;
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("Insert:  exception  type: " + ex.GetType().FullName + "  Msg: " + emsg);
                }
                // An SfdcException becomes a DBRowException with SFDC_INSERTFAIL, the table name
                // and the service message.
                int code = MVErrors.SFDC_INSERTFAIL;
                Object[] sa = { tableName, ex.Message };
                throw new DBRowException(code, sa);

            }
        }

        internal void Update(string tableName, string parentName, string id, ITRecord rec, IPTableNode tblNode)
        {

            try
            {
                // The id is passed separately because BuildSfdcRecFromIPRec leaves out any id
                // field.
                var tableRecord = BuildSfdcRecFromIPRec(tableName, rec);
                m_sfdc.Update(tableName, id, tableRecord).WaitAndUnwrapException();
            }
            catch (SfdcException ex)
            {
                string emsg = ex.Message;
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("Update:  exception  type: " + ex.GetType().FullName + "  Msg: " + emsg);
                }
                // Update failures map to SFDC_UPDATEFAIL with the table name and the service
                // message.
                int code = MVErrors.SFDC_UPDATEFAIL;
                Object[] sa = { tableName, ex.Message };
                throw new DBRowException(code, sa);
            }
 
        }

        internal void Delete(string tableName, string parentName, string id)
        {
            try
            {
                m_sfdc.Delete(tableName, id).WaitAndUnwrapException();
            }
            catch (SfdcException ex)
            {
                string emsg = ex.Message;
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("Delete:  exception  type: " + ex.GetType().FullName + "  Msg: " + emsg);
                }
                // Delete failures map to SFDC_DELETEFAIL with the table name and the service
                // message.
                int code = MVErrors.SFDC_DELETEFAIL;
                Object[] sa = { tableName, ex.Message };
                throw new DBRowException(code, sa);
            }

        }
        #endregion
        #region Sfdc game code / used to build a native logical table. NOT Used in the logical DB
        public async override Task<int> openSource()
        {
            // not supported at the phygical DB.  Logical DB will support naive implementation using SF URL and max records
            int code = MVErrors.NOTIMPLEMENTED;
            object[] sa = { "SfdcPhysDB.openSource()"};
            throw new MVException(code, sa);
        }

        public async override Task<int> openSource(string sql)
        {
            /// SFDC doesnt supprot all 'functions' in the .quesf language.
            sql = ReplaceGloFuncInSQL(sql);
            // The query is rewritten by ReplaceGloFuncInSQL before login and sending; all result
            // records are held in memory.
            await init();

            var tsk = m_sfdc.Query(sql);
            m_srcQueryRes = tsk.WaitAndUnwrapException();
            m_srcDataTbl = m_srcQueryRes.Records;
            m_currentRecNo = -1;            // need to track last data read.  -1 means start at rec 0; 
                                // we iterate over m_srcDataTbl to get records.
            return 0;
        }
        public async override Task<ITRecordSchema> getSourceRecSchema()
        {
            dlog.Debug("getSourceRecSchema:");
            ITFieldSchema afs;
            ITRecordSchema rs = new ITRecordSchema();
            int fpos = 0;
            // Needs a prior openSource, since it reads m_srcQueryRes; every column is typed
            // VARCHAR and named from the result's field list.
            foreach (var f in m_srcQueryRes.FieldSchemas)
            {
                afs = new ITFieldSchema(fpos, fpos, f.name, f.name, DBEnums.DataType.VARCHAR, 0);
                rs.addFieldSchema(afs);
                fpos++;
            }
            // Stored because getRecord looks up each field's schema here by name.
            m_srcRecSchema = rs;
            return m_srcRecSchema;
        }

        public async override Task<int> getRecord(int requestedRecNo,  ITRecord rec)
        {
            if(dlog.IsDebugEnabled) dlog.Debug("getRecord: recNo = " + requestedRecNo);
            // An index out of range ends the data: current position resets to -1 and -1 is
            // returned, so with 3 records asking for 3 returns -1.
            if (requestedRecNo < 0 || requestedRecNo >= m_srcDataTbl.Count)
            {
                if (iolog.IsDebugEnabled) iolog.Debug("SOURCE: end of data -------------------------------------------");
                dlog.Debug("SOURCE: end of data -------------------------------------------");
                m_currentRecNo = -1;
                return -1;
            }
            if (requestedRecNo != m_currentRecNo)
            {
                if (requestedRecNo < 0)
                    m_currentRecNo = 0;
                else if (requestedRecNo >= m_srcDataTbl.Count)
                    m_currentRecNo = m_srcDataTbl.Count - 1;
                else
                    m_currentRecNo = requestedRecNo;


            }

            // we iterate over m_srcDataTbl to get records.
            rec.removeAllFields();

            // Asking for 1 clears rec, copies record 1's fields using the schema from
            // getSourceRecSchema, and returns 1.
            foreach (var pair in m_srcDataTbl[requestedRecNo].fields)
            {
                String fieldName = pair.Key;
                ITFieldSchema afs = m_srcRecSchema.getFieldSchema(fieldName);
                ITField fld = rec.addField(afs.getFieldId(), pair.Value, afs);

                // When m_snipNulls is set, NUL characters are removed from string values.
                if (m_snipNulls && fld.isString())
                {
                    String str = fld.getValAsStr();
                    str = str.Replace("\0", String.Empty);
                    fld.setVal(str);
                }

            }
            dlog.Debug("getRecord: exit = " + m_currentRecNo);
            if (iolog.IsDebugEnabled) iolog.Debug("SOURCE: read record no: " + m_currentRecNo + "  -----------------------------------------------");
            return  m_currentRecNo;

        }
		#endregion

    }
}
