/*
 * Reads and writes records of an SData REST service for the import framework. init creates the
 * SDataClient from the connector's URL and credentials and loads the service's $schema once. Each
 * resource type goes into a sorted map keyed by element name. Table lists, field lists, record
 * schemas, query paths and writes all look up that map, so init must have run before any of them.
 * queryUrl pages through a resource collection and returns rows as string arrays in the requested
 * field order. insert, update, sdInsert and sdUpdate turn record fields or parallel name/value
 * arrays into SDataResource objects and POST or PUT them to the resource's plural-name collection.
 */
using Saleslogix.SData.Client;
using Saleslogix.SData.Client.Metadata;

using log4net;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.profile;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System;
using System.Threading.Tasks;
using com.peltatec.inaport.db.indexes;

namespace com.peltatec.inaport.db.sdata
{

    public class PhysDB_SData : PhysDB
    {
        /// <summary>
        /// Debug output goes to a logger named debug. plus the full type name, so it can be
        /// switched on for this class alone.
        /// </summary>
        private static ILog dlog = LogManager.GetLogger("debug." + typeof(PhysDB_SData).FullName);
        private static ILog iolog = LogManager.GetLogger("io");

        /// <summary>
        /// Page size that SDataPhysTable passes to queryUrl when reading index values; each request
        /// asks for at most this many resources.
        /// </summary>
        public const int DEFAULTPAGESIZE = 100;

        private Connector_SData m_con = null;
        private string m_baseURL = null;
        private bool m_inInit = false;
        private bool m_initialised = false;
        /// <summary>
        /// Created by init. Every request in this class goes through it, so methods that do not
        /// call init themselves rely on it having run earlier.
        /// </summary>
        private SDataClient m_service = null;
        SDataSchema m_schema = null;
        /// <summary>
        /// Resource types from the $schema response keyed by element name. Table names passed to
        /// the lookup methods must match these keys exactly, and the sorted order is also the
        /// numbering used by getTableSet.
        /// </summary>
        private SortedDictionary<string, SDataSchemaResourceType> m_tableSchemas = null;

        /// <summary>
        /// Current cursor position; getNextRec and getPrevRec compute their target as one past or
        /// one before it.
        /// </summary>
        protected int m_srcCurrentRecNo = 0;

        public PhysDB_SData()
            : base()
        {
        }

        /// <summary>
        /// The connector must be a Connector_SData, or the cast throws InvalidCastException. The
        /// parameterless constructor leaves m_con unset.
        /// </summary>
        public PhysDB_SData(ConnectorBase conBase)
            : base(conBase)
        {
            m_con = (Connector_SData)m_conBase;
            m_baseURL = m_con.getBaseServerName();

            dlog.Debug("PhysDB_SData.ctor:  URL: " + m_con.Url + "  connector is: " + m_con.GetType().FullName);
        }

        /// <summary>
        /// Builds the client with the connector's URL, login name and password, then loads the
        /// schema. Both flags are checked, so a call made while set-up is running, or after it has
        /// finished, returns at once. The method contains no await, so its work runs on the calling
        /// thread before the task is handed back.
        /// </summary>
        public override async Task init()
        {
            if (m_inInit || m_initialised)
                return;
            
            this.m_inInit = true;

            string Loc = m_con.Url;

            if (dlog.IsDebugEnabled)
                dlog.Debug("init: m_initialised = " + m_initialised + "  service URI = " + Loc);

            m_service = new SDataClient(Loc);
            m_service.UserName = m_con.getBaseLoginName();
            m_service.Password = m_con.getBasePassword();

            GetSchema();

            this.m_inInit = false;
            this.m_initialised = true;
        }

        public override void close()
        {
            base.close();
        }

        /// <summary>
        /// Builds a collection URL by appending the resource's plural name straight onto the
        /// connector URL, with no separator inserted, so the connector URL has to end with one. An
        /// unknown table name makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public string GetQueryURLFor(string tableName)
        {
            init();

            // Get the plural name (i.e. SLXAccounts)
            string PluralName = m_tableSchemas[tableName].PluralName;

            string URL = m_con.Url + PluralName;

            return URL;
        }

        public override ConnectorBase getConnector()
        {
            return (m_con);
        }

        protected override DbConnection getServerSchemaCon()
        {
            string[] s = { "SLXPhysDB_SData.getServerSchemaCon" };
            throw new MVException(MVErrors.NOTIMPLEMENTED, s);
        }

        protected override DbConnection getDatabaseSchemaCon()
        {
            string[] s = { "SLXPhysDB_SData.getDatabaseSchemaCon" };
            throw new MVException(MVErrors.NOTIMPLEMENTED, s);
        }

        public override DbConnection getDataCon()
        {
            string[] s = { "SLXPhysDB_SData.getDataCon" };
            throw new MVException(MVErrors.NOTIMPLEMENTED, s);
        }

        protected override DbConnection openConnection(string conStr)
        {
            string[] s = { "SLXPhysDB_SData.openConnection" };
            throw new MVException(MVErrors.NOTIMPLEMENTED, s);
        }

        public override string getLicenseStr()
        {
            return (m_con.getBaseServerName());
        }

        /// <summary>
        /// Loads the service metadata from the $schema path only once; later calls return as soon
        /// as m_schema is set.
        /// </summary>
        protected void GetSchema()
        {
            if (this.m_schema != null)
                return;

            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("GetSchema:");
            }
            try
            {
                SDataParameters Parameters = new SDataParameters
                {
                    Path = "$schema"
                };

                ISDataResults<SDataSchema> Results = m_service.Execute<SDataSchema>(Parameters);
                m_schema = Results.Content;

                // Create a dictionary of tables
                m_tableSchemas = new SortedDictionary<string, SDataSchemaResourceType>();

                foreach (SDataSchemaResourceType RestType in m_schema.ResourceTypes)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("  ElementName: " + RestType.ElementName +
                                        "  Label: " + RestType.Label +
                                        "  PluralName:  " + RestType.PluralName +
                                        "  CanGet: " + RestType.CanGet +
                                        "  CanPut: " + RestType.CanPost);
                    }

                    // Add throws on a repeated element name. That, like any failure of the
                    // request, ends in the catch below.
                    m_tableSchemas.Add(RestType.ElementName, RestType);
                }
            }
            catch (Exception e)
            {
                // The full exception text goes only to the debug log. The thrown MVException
                // carries the outer message, the inner message when there is one, and the service
                // URI.
                string sDB = Logging.BuildExceptionMsg(e);

                dlog.Debug("GetSchema exception: " + sDB);

                string sMsg = e.Message;

                if (e.InnerException != null)
                {
                    sMsg = sMsg + "  Inner Exception: " + e.InnerException.Message;
                }

                throw new MVException(MVErrors.SD_EXCEPTION, sMsg, m_service.Uri.ToString());
            }
        }

        public override IntToStr[] getDatabaseSet()
        {
            string[] s = { "PhysDB_SData.getDatabaseSet" };
            throw new MVException(MVErrors.NOTIMPLEMENTED, s);
        }

        /// <summary>
        /// Lists every resource type as a table, numbered from 0 in the map's sorted order; for
        /// example keys Account and Contact give (0, Account) and (1, Contact).
        /// </summary>
        public override IntToStr[] getTableSet(IPhysDB.RequiredSet requiredSet = IPhysDB.RequiredSet.Source)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("getTableSet: ");
            }
            //	Retrieve all tables defined in the structure

            init();

            int i;
            IntToStr[] tableSet = new IntToStr[m_tableSchemas.Keys.Count];

            i = 0;

            foreach (string sTableName in m_tableSchemas.Keys)
            {
                tableSet[i] = new IntToStr(i, sTableName);
                i++;
            }

            return (tableSet);
        }

        /// <summary>
        /// Lists field names for one resource: Key at index 0, then each value property, then each
        /// relationship property with Id appended. For example, two value properties and a
        /// relationship named Account give Key, the two names and AccountId at indexes 0 to 3. It
        /// does not call init, so the schema must already be loaded, and an unknown table name
        /// throws KeyNotFoundException.
        /// </summary>
        public IntToStr[] getFieldSet(string tableName)
        {
            IntToStr[] fieldSet = null;
            List<string> fieldList;

            SDataSchemaResourceType ATableSchema = m_tableSchemas[tableName];

            if (ATableSchema != null)
            {
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getFieldSet:  table: " + tableName);
                }

                fieldList = new List<string>();
                fieldList.Add("Key");

                //  Get the value fields
                foreach (SDataSchemaValueProperty AValueProperty in ATableSchema.ValueProperties)
                {
                    string Name = AValueProperty.Name;

                    fieldList.Add(Name);

                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("    field: " + Name +
                             "  Type: " + AValueProperty.Type.Code +
                             "  Mandatory: " + AValueProperty.IsMandatory +
                             "  IsNillable: " + AValueProperty.IsNillable);
                    }
                }

                //  Now get the relationship fields
                foreach (SDataSchemaRelationshipProperty ARelationshipProperty in ATableSchema.RelationshipProperties)
                {
                    string Name = ARelationshipProperty.Name + "Id";

                    fieldList.Add(Name);

                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("    fieldReln: " + Name +
                                "  Type: " + ARelationshipProperty.Type.Code +
                                "  Mandatory: " + ARelationshipProperty.IsMandatory +
                                "  IsNillable: " + ARelationshipProperty.IsNillable);
                    }
                }

                int i = 0;
                fieldSet = new IntToStr[fieldList.Count];
                foreach (string sField in fieldList)
                {
                    fieldSet[i] = new IntToStr(i, sField);
                    i++;
                }
            }
            return (fieldSet);
        }

        public override ITRecordSchema getRecordSchema(string tableName)
        {
            return (getRecordSchema(tableName, false));
        }

        /// <summary>
        /// Builds the record schema for one resource and brings the connector's data dictionary in
        /// line with it. Positions run consecutively from 0 with Key first. For example, three
        /// value properties and two relationships, one of them a child, give Key at 0, the values
        /// at 1 to 3 and the one kept relationship at 4. Like getFieldSet it relies on init having
        /// run, and any failure, including an unknown table name, is rethrown as MVException
        /// ISINK_RECSCHEMA.
        /// </summary>
        private ITRecordSchema getRecordSchema(string tableName, bool allowReadOnly)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("getRecordSchema:  tableName = " + tableName);
            }

            ITFieldSchema field;
            ITRecordSchema recSchema = null;


            DDDatabase DataDef = m_conBase.getDatabaseDef();
            DDTable Table = DataDef.getTable(tableName);

            // A missing dictionary table is created and registered first, so the field updates
            // below always have a table to write to.
            if (Table == null)
            {
                Table = new DDTable(tableName, "", "");
                DataDef.addTable(Table);
            }

            try
            {
                SDataSchemaResourceType ATableSchema = m_tableSchemas[tableName];

                if (ATableSchema != null)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getRecordSchema:  table: " + tableName);

                        //  Get the value fields
                        dlog.Debug("  Value Props  ------------------------------------");
                        foreach (SDataSchemaValueProperty AValueProperty in ATableSchema.ValueProperties)
                        {
                            dlog.Debug("    " + AValueProperty.Label + "  :  " + AValueProperty.Name +
                                 "  type: " + AValueProperty.Type.QualifiedName +
                                 "  IsMandatory: " + AValueProperty.IsMandatory);
                        }

                        //  Get the relationship fields
                        dlog.Debug("  Relationship Props  ------------------------------------");
                        foreach (SDataSchemaRelationshipProperty ARelationshipProperty in ATableSchema.RelationshipProperties)
                        {
                            dlog.Debug("    " + ARelationshipProperty.Name +
                                     "  Reln: " + ARelationshipProperty.Relationship +
                                     "  IsMandatory: " + ARelationshipProperty.IsMandatory);
                        }
                    }

                    //  SDataServer internally adds a Key value, which is the Id
                    int iFldPos = 0;
                    recSchema = new ITRecordSchema();
                    // The Key field is fixed at 50 characters of text and is not added to the data
                    // dictionary.
                    field = new ITFieldSchema(iFldPos, 50, iFldPos, "Key", "Key", DBEnums.DataType.TEXT, (long)DbType.String);
                    recSchema.addFieldSchema(field);
                    iFldPos++;

                    dlog.Debug("  Build fields  ------------------------------------");

                    string sPhysFieldName;

                    DBEnums.DataType iColType;
                    int iMaxLen;

                    //  Get the value fields
                    foreach (SDataSchemaValueProperty AValueProperty in ATableSchema.ValueProperties)
                    {
                        sPhysFieldName = AValueProperty.Name;

                        // The schema's type code is mapped to the framework's data type by
                        // DBEnums.XmlCodeToDataType, and the length is taken as the service
                        // reports it.
                        iColType = DBEnums.XmlCodeToDataType(AValueProperty.Type.Code);

                        iMaxLen = AValueProperty.MaxLength;

                        if (dlog.IsDebugEnabled)
                        {
                            dlog.Debug("    field: " + sPhysFieldName + " (" + AValueProperty.Label + ")" +
                                "    colType: " + iColType + "  XmlTypeCode: " + AValueProperty.Type.Code +
                                "  MaxLen: " + iMaxLen);
                        }

                        // An existing dictionary field keeps its entry but takes the service's
                        // current length and type, so the dictionary follows the server schema
                        // each time this runs.
                        if (Table != null)
                        {
                            DDField dfi = Table.getField(sPhysFieldName);
                            if (dfi != null)
                            {
                                dfi.setFldLength(iMaxLen);
                                dfi.setFldType(iColType);
                            }
                            else {
                                dfi = new DDField(sPhysFieldName, AValueProperty.Label, "", iColType, iMaxLen);

                                Table.addField(dfi);
                            }
                        }

                        field = new ITFieldSchema(iFldPos, iMaxLen, iFldPos, AValueProperty.Label,
                                            sPhysFieldName, iColType, (long)DbType.Int32);
                        recSchema.addFieldSchema(field);
                        iFldPos++;
                    }

                    //  Now get the relationship fields
                    foreach (SDataSchemaRelationshipProperty ARelationshipProperty in ATableSchema.RelationshipProperties)
                    {
                        // Only Reference and Parent relationships become fields; any other
                        // relationship kind is skipped and takes no position.
                        if (ARelationshipProperty.Relationship != RelationshipType.Reference &&
                             ARelationshipProperty.Relationship != RelationshipType.Parent)
                            continue;

                        // The relationship name is used as the field name as it stands, without
                        // the Id suffix that getFieldSet adds.
                        sPhysFieldName = ARelationshipProperty.Name;

                        // A relationship field carries the related resource's key, which is why
                        // buildSDataRes sends its value as the key of a nested resource; here it
                        // is modelled as 50-character text.
                        iMaxLen = 50;
                        iColType = DBEnums.DataType.TEXT;

                        if (Table != null)
                        {
                            DDField dfi = Table.getField(sPhysFieldName);
                            if (dfi != null)
                            {
                                dfi.setFldLength(iMaxLen);
                                dfi.setFldType(iColType);
                            }
                            else
                            {
                                dfi = new DDField(sPhysFieldName, sPhysFieldName,
                                        "", iColType, iMaxLen);

                                Table.addField(dfi);
                            }
                        }

                        if (dlog.IsDebugEnabled)
                        {
                            dlog.Debug("    field: " + sPhysFieldName + " (" + ARelationshipProperty.Label + ")" +
                                "    colType: " + iColType + "  SchemaType: " + ARelationshipProperty.Type.SchemaType +
                                "  MaxLen: " + iMaxLen);
                        }

                        field = new ITFieldSchema(iFldPos, iMaxLen, iFldPos, sPhysFieldName,
                                            sPhysFieldName, iColType, (long)DbType.Int32);
                        recSchema.addFieldSchema(field);
                        iFldPos++;
                    }
                }
            }
            catch (Exception e)
            {
                string sDebug = Logging.BuildExceptionMsg(e);

                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getRecSchema: table = " + tableName +
                            Environment.NewLine + sDebug);
                }

                throw new MVException(MVErrors.ISINK_RECSCHEMA, tableName, e.Message);
            }


            return (recSchema);
        }

        /// <summary>
        /// Runs a paged query against a resource collection and returns an ArrayList of string
        /// arrays, one per resource, each laid out in the order of fldNames. The names are trimmed
        /// in place in the caller's array and sent as a comma-separated select list. whereClause is
        /// passed unchanged as the SData where filter. Any failure, including an unknown table or a
        /// repeated field name, is rethrown as DBRowException SD_QUERYFAIL with the table and where
        /// clause.
        /// </summary>
        public ArrayList queryUrl(string tblName, string[] fldNames, string whereClause, int pageSize)
        {
            ArrayList AL;
            string sFields;

            SDataParameters Parameters = new SDataParameters
            {
                StartIndex = 1,
                Where = whereClause,
                Count = pageSize
            };

            init();

            try
            {
                Parameters.Path = m_tableSchemas[tblName].PluralName;

                sFields = "EMPTY";

                Dictionary<string, int> FieldToIndex = new Dictionary<string, int>();

                // With no field names, no select list is sent and the debug log shows EMPTY.
                if (fldNames != null && fldNames.Length > 0)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();

                    for (int i = 0; i < fldNames.Length; i++)
                    {
                        fldNames[i] = fldNames[i].Trim();

                        sb.Append(fldNames[i].Trim() + ",");

                        // FieldToIndex maps each name back to its column, so Add throws if a name
                        // appears twice after trimming.
                        FieldToIndex.Add(fldNames[i], i);
                    }

                    // Drops the trailing comma, so Name and Type become Name,Type.
                    sb.Length = sb.Length - 1;
                    sFields = sb.ToString();
                    Parameters.Select = sFields;
                }

                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("queryUrl:  table: " + tblName +
                            "  fields: " + sFields + "  where: " + whereClause);
                }

                AL = new ArrayList();

                bool fGetMoreData = true;
                string FieldValue;

                while (fGetMoreData == true)
                {
                    ISDataResults<SDataCollection<SDataResource>> Results = m_service.Execute<SDataCollection<SDataResource>>(Parameters);
                    var Resources = Results.Content;

                    foreach (SDataResource Resource in Resources)
                    {
                        string[] r = new string[fldNames.Length];

                        foreach (string fieldName in fldNames)
                        {
                            // Key is read from the resource's own key rather than from its
                            // properties.
                            if (fieldName.Equals("Key"))
                            {
                                FieldValue = Resource.Key;
                            }
                            else if (Resource[fieldName] != null)
                            {
                                FieldValue = Resource[fieldName].ToString();
                            }
                            else
                            {
                                // Missing or null properties are stored as the marker NULL_VALUE.
                                // Every column therefore holds a string, and callers must test for
                                // that marker rather than for null.
                                FieldValue = "NULL_VALUE";
                            }

                            r[FieldToIndex[fieldName]] = FieldValue;
                        }


                        AL.Add(r);
                    }

                    // For example, with a page size of 100 and 250 total results, requests start
                    // at 1, 101 and 201. After the third page StartIndex becomes 251, which passes
                    // the total and stops the loop. When no total is reported, a request that
                    // returns an empty page ends it.
                    Parameters.StartIndex = (Parameters.StartIndex ?? 1) + Resources.Count;

                    // The loop ends when the service returns an empty page or when the start index
                    // passes the reported TotalResults.
                    if (Resources.Count == 0 || (Resources.TotalResults != null && (Parameters.StartIndex > Resources.TotalResults)))
                    {
                        fGetMoreData = false;
                    }
                }

                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("queryUrl:  returning " + AL.Count + "  records");
                }

                return (AL);
            }
            catch (Exception e)
            {
                dlog.Fatal("queryUrl: exception: " + Logging.BuildExceptionMsg(e));

                throw new DBRowException(MVErrors.SD_QUERYFAIL, e.Message,
                    tblName, whereClause);
            }
        }

        public override async Task<int> openSource()
        {
            string[] s = { "PhysDB_SData.openSource(sqlSelect)" };
            throw new MVException(MVErrors.NOTIMPLEMENTED, s);
        }

        /// <summary>
        /// Reading begins at record 0 through getRecord, the same positioned read that the next and
        /// previous methods use.
        /// </summary>
        public override async Task<int> getFirstRec(ITRecord rec)
        {
            return await getRecord(0,rec).ConfigureAwait(false);
        }

        /// <summary>
        /// Only the target position is computed here, relative to m_srcCurrentRecNo; the read
        /// itself is left to getRecord.
        /// </summary>
        public override async Task<int> getNextRec(ITRecord rec)
        {
            int iNext = m_srcCurrentRecNo + 1;
            return await getRecord(iNext, rec).ConfigureAwait(false);
        }

        public override async Task<int> getPrevRec(ITRecord rec)
        {
            int iRecNo = m_srcCurrentRecNo - 1;
            return await getRecord(iRecNo,rec).ConfigureAwait(false);
        }

        public override void insert(string sql)
        {
            string[] s = { "PhysDB_SData.insert(sql)" };
            throw new MVException(MVErrors.NOTIMPLEMENTED, s);
        }

        /////  Overloaded insert to include parent table info
        public void insert(string tableName, string parentName, ITRecord rec, IPTableNode tblNode)
        {
            SDataSchemaResourceType ATableSchema = m_tableSchemas[tableName];

            if (dlog.IsDebugEnabled)
                dlog.Debug("insert:  table: " + tableName + "  parentName: " + parentName);

            SDataResource resourceToCreate = buildSDataRes(rec, ATableSchema);

            SDataPayloadOptions options = null;   //  This is included because it CAN take a Serializer

            SDataResource createdResource = m_service.Post(resourceToCreate,
                                                ATableSchema.PluralName,
                                                options);

            string sKey = createdResource.Key;

            rec.addField("Key", sKey, true);
        }

        /// <summary>
        /// Converts a record into an SData resource that holds only fields which are dirty, not
        /// null, and whose program name does not begin with vf_ in any letter case. Key sets the
        /// resource key. A field named after a relationship property becomes a nested resource
        /// carrying just that key. Every other field is added as its string value.
        /// </summary>
        private SDataResource buildSDataRes(ITRecord rec, SDataSchemaResourceType schema)
        {
            SDataResource ASDataRes = new SDataResource();

            foreach (ITField fld in rec)
            {
                if (fld.isDirty() == false)
                    continue;

                string sFieldName = fld.getFieldSchema().getProgFieldName();
                if (fld.isNull() || sFieldName.StartsWith("vf_", StringComparison.InvariantCultureIgnoreCase))
                    continue;
                {
                    if (sFieldName.Equals("Key"))
                    {
                        ASDataRes.Key = fld.getValAsStr();
                    }
                    else if (schema.RelationshipProperties[sFieldName] != null)
                    {
                        SDataResource subRes = new SDataResource();
                        subRes.Key = fld.getValAsStr();

                        ASDataRes.Add(sFieldName, subRes);
                    }
                    else
                    {
                        ASDataRes.Add(sFieldName, fld.getValAsStr());
                    }
                }
            }

            return (ASDataRes);
        }

        /// <summary>
        /// Creates a resource from parallel arrays, pairing fields[i] with vals[i], so vals must be
        /// at least as long as fields. Values go out as given, without type mapping, and the
        /// server-assigned key is returned.
        /// </summary>
        public string sdInsert(string entity, string[] fields, string[] vals)
        {
            if (dlog.IsDebugEnabled)
                dlog.Debug("sdUpdate:  table: " + entity);

            SDataSchemaResourceType ATableSchema = m_tableSchemas[entity];
            
            SDataResource ASDataRes = new SDataResource();

            for (int i = 0; i < fields.Length; i++)
            {
                ASDataRes.Add(fields[i], vals[i]);
            }

            SDataPayloadOptions options = null;

            SDataResource createdResource = m_service.Post(ASDataRes,
                                                ATableSchema.PluralName,
                                                options);

            return (createdResource.Key);
        }

        /// <summary>
        /// PUTs a resource identified by key, carrying only the listed fields paired by index with
        /// vals.
        /// </summary>
        public void sdUpdate(string entity, string key, string[] fields, string[] vals)
        {
            if (dlog.IsDebugEnabled)
                dlog.Debug("sdUpdate:  table: " + entity + "  key: " + key);

            SDataSchemaResourceType ATableSchema = m_tableSchemas[entity];

            SDataResource ASDataRes = new SDataResource();
            ASDataRes.Key = key;

            for (int i = 0; i < fields.Length; i++)
            {
                ASDataRes.Add(fields[i], vals[i]);
            }

            SDataPayloadOptions options = null;

            m_service.Put(ASDataRes,
                                                ATableSchema.PluralName,
                                                options);
        }

        /////  Overloaded update to include parent table info
        public void update(string tableName, string parentName, ITRecord rec, IPTableNode tblNode)
        {
            SDataSchemaResourceType ATableSchema = m_tableSchemas[tableName];

            if (dlog.IsDebugEnabled)
                dlog.Debug("update:  table: " + tableName + "  parentName: " + parentName);

            SDataResource resourceToCreate = buildSDataRes(rec, ATableSchema);

            SDataPayloadOptions options = null;   //  This is included because it CAN take a Serializer

            m_service.Put(resourceToCreate,
                                                ATableSchema.PluralName,
                                                options);
        }
    }
}
