/*
 * Provides a table view over ACT! entities. Subclasses supply m_mgr, through which it lists
 * entities, deletes them and reads their field descriptors. getRecordSchema turns those
 * descriptors into a schema of text fields and a name-to-descriptor table. getDataFor and
 * setDataFor use that table to copy values between ACT! entities and ITRecord objects. Sequential
 * reading works as a cursor: open or getFirstRec prepare the manager's enumerator, and getRecord
 * walks it to a requested position, rewinding to the start when asked to go backwards. Insert,
 * update and single-record read are left to subclasses; the base versions only throw.
 */
using System;
using System.Collections;
using System.Data;

using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using System.Threading.Tasks;

namespace com.peltatec.inaport.db.act_7_8
{
    /// <summary>     
    /// Title: ActPhysTableBase.cs
    /// </summary>
    public abstract class ActPhysTableBase : DBPhysTable
    {
        /// <summary>
        /// Cache of the manager's descriptors, filled on the first call to getFieldDescriptors and
        /// kept for the life of the object.
        /// </summary>
        protected Act.Framework.ComponentModel.DBFieldDescriptor[] m_DBFieldDescriptors;
        /// <summary>
        /// Assigned by subclass constructors, not here. Every member that reads entities,
        /// descriptors or the enumerator goes through it, so it must be set before any of them is
        /// called.
        /// </summary>
        protected ActManagerBase m_mgr;
        protected ActManagerCompany m_compMgr;
        protected ActManagerContact m_contMgr;
        protected ITRecordSchema m_recSchema;
        /// <summary>
        /// Maps each ACT field name to its descriptor and is built by getRecordSchema. getDataFor
        /// and setDataFor look fields up here, so they rely on the schema having been built first.
        /// </summary>
        protected Hashtable m_actFieldDescriptors;
        /// <summary>
        /// Enumerator over the manager's entities, created by open and repositioned by getRecord.
        /// </summary>
        internal IEnumerator m_enum;
        /// <summary>
        /// Zero-based position of m_enum in the entity sequence, where -1 means before the first
        /// entity.
        /// </summary>
        private int m_currentRecNo;
        /// <summary>
        /// Becomes false once MoveNext reports the end of the sequence.
        /// </summary>
        private bool m_notEof;

        protected Act.Framework.ActFramework m_fw;

        /// <summary> the key of the last record inserted or updated </summary>
        private string m_lastId;
        private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(ActPhysTableBase).FullName);

        public ActPhysTableBase(Act.Framework.ActFramework fw,
                IPTableNode tblNode, connectors.ConnectorBase conn)
            : base(tblNode, conn)
        {
            m_fw = fw;
            m_compMgr = new ActManagerCompany(m_fw);
            m_contMgr = new ActManagerContact(m_fw);
        }

        /// <summary>
        /// Builds the table without a table node or connector; only the ACT! framework and the two
        /// helper managers are set.
        /// </summary>
        public ActPhysTableBase(Act.Framework.ActFramework fw)
            : base(null, null)
        {
            m_fw = fw;
            m_compMgr = new ActManagerCompany(m_fw);
            m_contMgr = new ActManagerContact(m_fw);
        }

        #region CRUD methods

        /// <summary>
        /// Insert a new record to the Table.
        /// </summary>
        /// <param name="rec"> the record</param>
        /// <param name="parentKey"> the primary key to the parent record</param>
        /// <returns> the primary key for the new record</returns>
        public override TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
        {
            // This always throws MVException with NOTIMPLEMENTED and the method name; a subclass
            // that accepts inserts overrides it.
            int id = MVErrors.NOTIMPLEMENTED;
            string[] parms = { "ActPhysTableBase.insertRec" };
            throw new MVException(id, parms);
        }

        /// <summary>
        /// Update an existing record in the Table.     
        /// </summary>
        /// <param name="rec"> the record</param>
        /// <param name="pkRec"> the primary key for the existing record</param>
        /// <param name="parentKey"> the primary key to the parent record</param>
        /// <returns> the primary key for the updated record</returns>
        public override TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey pkRec, TablePrimaryKey parentKey)
        {
            // This always throws NOTIMPLEMENTED unless a subclass overrides it.
            int id = MVErrors.NOTIMPLEMENTED;
            string[] parms = { "ActPhysTableBase.updateRec" };
            throw new MVException(id, parms);
        }

        /// <summary>
        /// Delete an existing record in the Table.
        /// </summary>
        /// <param name="pkRec"> the primary key for the existing record</param>
        /// <returns> the primary key for the deleted record</returns>
        public override TablePrimaryKey delRec(TablePrimaryKey pkRec)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("delRec: id = " + pkRec.getMatchVal());
            }

            // Looks the entity up by the key's match value and casts it to Contact, so a manager
            // that returns any other entity type makes this cast throw InvalidCastException.
            Act.Framework.Contacts.Contact entity = (Act.Framework.Contacts.Contact)m_mgr.findEntity(pkRec.getMatchVal());

            if (entity == null)
            {
                int id = MVErrors.ACT_FINDENTITYFAIL;
                Object[] aobj = { "ActPhysTableBase.delete", pkRec.getMatchVal() };
                throw new DBRowException(id, aobj);
            }

            // The entity is removed before its index entry, so if deleteEntity throws, the index
            // still lists the key.
            m_mgr.deleteEntity(entity);
            if (indexManager != null)
            {
                indexManager.del(pkRec);
            }
            // Clears the last id, since no record now exists under the deleted key.
            setLastId(null);

            return pkRec;
        }

        #endregion

        /// 
        /// <summary>get the key of the last record inserted or updated.</summary>     
        public string getLastId()
        {
            dlog.Debug("getLastId: returning " + m_lastId);
            return m_lastId;
        }

        /// 
        /// <summary> set the key of the last record inserted or updated </summary>
        public void setLastId(string id)
        {
            m_lastId = id;
            dlog.Debug("setLastId:  " + m_lastId);
        }

        /**
         * method to return an array of the ACT field descriptors
         * of the current manager.
         *
         * @return an array of the field descriptors.
         */
        protected Act.Framework.ComponentModel.DBFieldDescriptor[] getFieldDescriptors()
        {
            if (m_DBFieldDescriptors == null)
            {
                // Only the first call asks the manager; later calls return the cached array even
                // if the manager's fields change.
                m_DBFieldDescriptors = m_mgr.getFieldDescriptors();
            }
            return m_DBFieldDescriptors;
        }

        /// Returns the Record Schema for the current Table
        public override ITRecordSchema getRecordSchema()
        {
            try
            {

                if (m_recSchema == null)
                {
                    ITFieldSchema fldSchema;
                    int fieldId, fieldNums, varFieldCount;
                    // The schema is built in a local and stored in m_recSchema only after every
                    // descriptor is processed, so a failure leaves the cache null and the next
                    // call starts again.
                    ITRecordSchema recSchema = new ITRecordSchema();
                    m_actFieldDescriptors = new Hashtable();

                    Act.Framework.ComponentModel.DBFieldDescriptor[] fieldDescriptors = getFieldDescriptors();

                    // fieldNums numbers only the fields actually added, starting from 1, while
                    // fieldId counts every descriptor from 2, skipped ones included. For example,
                    // descriptors A, B of Unknown type, and C give A id 2 number 1 and C id 4
                    // number 2.
                    fieldNums = 1;
                    varFieldCount = fieldDescriptors.Length;

                    fieldId = 2;
                    foreach (Act.Framework.ComponentModel.DBFieldDescriptor fd in fieldDescriptors)
                    {
                        string name = fd.Name;
                        string displayName = fd.DisplayName;
                        if (name == null)
                        {
                            name = fd.Name;
                        }
                        var fieldType = fd.ACTFieldType;


                        // Keeps only the first descriptor seen under a name and drops those of
                        // Unknown type; dropped ones get no entry in m_actFieldDescriptors.
                        if (!m_actFieldDescriptors.ContainsKey(name) &&
                            fieldType != Act.Framework.Database.FieldDataType.Unknown
                           )
                        {
                            m_actFieldDescriptors.Add(name, fd);

                            dlog.Debug("\tField: DisplayName:\t" + fd.DisplayName + Environment.NewLine +
                                        "\t\t\t\t\tACT Type:\t\t" + System.Enum.GetName(fieldType.GetType(),fieldType) + Environment.NewLine +
                                        "\t\t\t\t\tName:\t\t\t" + fd.Name + Environment.NewLine +
                                        "\t\t\t\t\tTableName:\t\t" + fd.TableName + Environment.NewLine +
                                        "\t\t\t\t\tColumnName:\t\t" + fd.ColumnName);

                            // Every field is declared VARCHAR whatever its ACT! type.
                            DBEnums.DataType ipType = DBEnums.DataType.VARCHAR;
                            try
                            {
                                fldSchema = new ITFieldSchema(fieldId, 0, fieldNums++,
                                           displayName, name, ipType, 17);
                                recSchema.addFieldSchema(fldSchema);
                            }
                            catch (MVException e)
                            {
                                // On a name clash the field is retried once with _1 appended to
                                // both names. The failed attempt has already advanced fieldNums,
                                // so the retry takes the next number. A second clash propagates to
                                // the outer catch.
                                if (e.getErrNo() == MVErrors.ISCH_NAMEEXISTS)
                                {
                                    // duplicate field
                                    name = name + "_1";
                                    displayName = displayName + "_1";
                                    fldSchema = new ITFieldSchema(fieldId, 0, fieldNums++,
                                               displayName, name, ipType, 17);
                                    recSchema.addFieldSchema(fldSchema);
                                }
                                else
                                {
                                    throw e;
                                }
                            }
                        }
                        fieldId++;
                    }

                    m_recSchema = recSchema;
                }

                return m_recSchema;
            }
            catch (Exception e)
            {
                // Any failure here, including a rethrown MVException, is reported as
                // ACT_GETSCHEMAFAIL carrying only the original message.
                dlog.Debug("***** Exception in ActPhysTableBase.getCurrRecSchema(): " + e.Message);
                int id = MVErrors.ACT_GETSCHEMAFAIL;
                Object[] aobj = { e.Message };
                throw new MVException(id, aobj);
            }
        }  //*** method getRecordSchema ***

        /// 
        /// <summary> Returns an ArrayList of columns, one per row. Each column's value is achieved
        /// by concatenating the fields named in the fieldNames list.  
        /// </summary>
        public async override Task<ArrayList> getIndexFieldVals(datadict.DDTable ddTable,
                                    ArrayList fieldNames, utils.IPStrToInt mapNamesToIndex)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("getIndexFieldVals: table " + myName);
            }

            // Records each requested name's position in mapNamesToIndex, so callers can find a
            // value by name in the returned arrays.
            int fldNameCount = fieldNames.Count;
            String[] fldNames = new String[fldNameCount];

            for (int i = 0; i < fldNameCount; i++)
            {
                fldNames[i] = (String)fieldNames[i];
                mapNamesToIndex.add(fldNames[i], i);
            }

            await myPhysDB.openSource(myName);

            // The schema must exist before getFirstRec, because getRecord fills records from
            // m_recSchema.
            ITRecordSchema schema = getRecordSchema();
            ITRecord rec = new ITRecord(schema);

            // Each record becomes an array of string values in fieldNames order. The loop ends
            // when the cursor returns -1, so an empty table yields an empty list.
            int recNo = await getFirstRec(rec);

            ArrayList recordList = new ArrayList();
            while (recNo != -1)
            {
                String[] recData = new String[fldNameCount];
                for (int i = 0; i < fldNameCount; i++)
                {
                    recData[i] = rec.getFieldValAsStr(fldNames[i]);
                }

                if (dlog.IsDebugEnabled)
                {
                    String buff = "rec: " + recNo.ToString();
                    for (int i = 0; i < fldNameCount; i++)
                    {
                        buff = buff + "  :  " + recData[i];
                    }
                    dlog.Debug(buff);
                }

                recordList.Add(recData);
                recNo = await getNextRec(rec);
            }
            return recordList;

        }  //*** method getIndexFieldVals ***

        #region Read through whole file methods

        /// <summary>
        /// Takes a fresh enumerator from the manager and places the cursor before the first entity.
        /// </summary>
        public void open()
        {
            dlog.Debug("open:");
            m_notEof = true;
            m_enum = m_mgr.getEnum();
            m_currentRecNo = -1;
        }

        public async Task<int> getFirstRec(ITRecord rec)
        {
            dlog.Debug("getFirstRec:");
           
            // The enumerator is created only on first use; later calls rewind the existing one.
            if(m_enum == null)
            {
                open();
            }

            m_enum.Reset();
            m_notEof = true;
            m_currentRecNo = -1;
            // From position -1 this moves the enumerator one step, onto the first entity.
            int recNo = getRecord(0, rec);
            return recNo;
        }

        public async Task<int> getNextRec(ITRecord rec)
        {
            dlog.Debug("getNextRec:");
           
            int recNo = m_currentRecNo + 1;
            return getRecord(recNo, rec);
        }

        /// <summary>
        /// From position 0 this asks for -1 and returns -1 without moving; any other backward step
        /// makes getRecord rewind and rescan from the start.
        /// </summary>
        public async Task<int> getPrevRec(ITRecord rec)
        {
            int recNo = m_currentRecNo - 1;
            return getRecord(recNo, rec);
        }

        /// <summary>
        /// Positions the enumerator at zero-based recNo, fills rec from that entity and returns
        /// recNo. It returns -1 when recNo is negative or past the last entity, and in the second
        /// case it also rewinds the cursor to before the first entity.
        /// </summary>
        public int getRecord(int recNo, ITRecord rec)
        {
            try
            {
                // A negative request returns at once and leaves the cursor where it was.
                if (recNo < 0)
                {
                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("getRecord: error exit recNo: " + recNo + "  m_notEof: " + m_notEof);
                    }
                    return -1;
                }

                // Asking for the current position skips all movement and re-reads the same entity.
                if (recNo != m_currentRecNo)
                {
                    int spaces = recNo - m_currentRecNo;
                    // The enumerator only moves forward, so a backward request resets it and steps
                    // recNo + 1 times. For example, at position 3 a request for 1 gives spaces -2,
                    // so it resets, moves twice and ends at 1.
                    if (spaces <= 0)
                    {
                        m_enum.Reset();
                        m_notEof = true;
                        m_currentRecNo = -1;
                        spaces = recNo + 1;
                        while (m_notEof && spaces > 0)
                        {
                            m_notEof = m_enum.MoveNext();
                            if (m_notEof)
                            {
                                spaces--;
                                m_currentRecNo++;
                            }
                        }
                        if (spaces > 0)
                        {
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("getRecord: exit could not get to requested record = -1");
                            }
                            m_enum.Reset();
                            m_currentRecNo = -1;
                            return -1;
                        }
                    }
                    else
                    {
                        // A forward request moves spaces steps from the current position; for
                        // example, at 2 a request for 5 moves three times and leaves
                        // m_currentRecNo at 5.
                        int nr = 0;
                        m_notEof = true;
                        while (m_notEof && spaces > 0)
                        {
                            m_notEof = m_enum.MoveNext();
                            if (m_notEof)
                            {
                                spaces--;
                                nr++;
                            }
                        }
                        m_currentRecNo += nr;
                        // Running out before reaching recNo means there is no such record. The
                        // cursor is rewound and -1 returned, which ends the reading loop in
                        // getIndexFieldVals.
                        if (spaces > 0)
                        {
                            if (dlog.IsDebugEnabled)
                            {
                                dlog.Debug("getRecord: exit could not get to requested record = -1");
                            }
                            m_enum.Reset();
                            m_currentRecNo = -1;
                            return -1;
                        }
                    }
                }

                Object actRec = m_enum.Current;

                // Clears rec first so fields from the previous entity do not survive, then adds
                // one field per entry of m_recSchema.
                rec.removeAllFields();

                System.Collections.IEnumerator it = m_recSchema.GetEnumerator();

                while (it.MoveNext())
                {
                    ITFieldSchema fs = (ITFieldSchema)it.Current;
                    object data = getDataFor(fs, actRec);
                    rec.addField(fs.getFieldId(), data, fs);
                }

                return m_currentRecNo;

            }
            catch (MVException mve)
            {
                if (dlog.IsDebugEnabled)
                {
                    // Read failures of either kind are rethrown as DBRowException with
                    // ACT_READFAIL and the message text.
                    dlog.Debug("getRecord: MVException  Msg: " + mve.getErrMsgStr());
                }
                throw new DBRowException(MVErrors.ACT_READFAIL, new Object[] { mve.getErrMsgStr() });


            }
            catch (Exception e)
            {
                String msg =
                    "getRecord: " + utils.Logging.BuildExceptionMsg(e);

                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug(msg);
                }
                int id = MVErrors.ACT_READFAIL;
                Object[] aobj = { msg };
                throw new DBRowException(id, aobj);
            }


        }  //*** method getRecord ***


        #endregion        //*** Read through whole file ***


        public override ITRecord readRec(TablePrimaryKey pkKey)
        {
            // This always throws NOTIMPLEMENTED unless a subclass overrides it.
            int id = MVErrors.NOTIMPLEMENTED;
            string[] parms = { "ActPhysTableBase.readRec" };
            throw new MVException(id, parms);

        }  //*** method readRec ***

        /// <summary>
        /// Read the record
        /// </summary>
        /// <param name="actRec"> the found record (an ACT entity)</param>
        /// <param name="rec"> the ITRecord to be populated</param>
        protected void readRecData(object actRec, ITRecord rec)
        {
            ITFieldSchema fs;

            // Uses the record's own schema, not m_recSchema, so the caller's record decides which
            // fields are filled.
            IEnumerator it = rec.getRecSchema().GetEnumerator();

            while (it.MoveNext())
            {
                fs = (ITFieldSchema)it.Current;
                object data = getDataFor(fs, actRec);
                rec.addField(fs.getFieldId(), data, fs);
            }
        }

        /// <summary>
        /// Reads one field from an ACT! entity and converts it to the value stored in records. A
        /// missing value becomes the text NULL_VALUE, which setDataFor treats as nothing to write.
        /// </summary>
        protected virtual object getDataFor(ITFieldSchema fs, Object actRec)
        {
            String actFieldName;
            object val = null;
            // The LongText default stays in force when the lookup fails, so the Boolean and
            // Currency branches apply only after a successful descriptor read.
            Act.Framework.Database.FieldDataType actFldType = Act.Framework.Database.FieldDataType.LongText;

            actFieldName = fs.getProgFieldName();
            // Fields whose name starts with vf_ are not read from the entity, so they always come
            // out as NULL_VALUE.
            if (!actFieldName.StartsWith("vf_"))
            {
                try
                {
                    Act.Framework.ComponentModel.DBFieldDescriptor fd =
                        (Act.Framework.ComponentModel.DBFieldDescriptor)m_actFieldDescriptors[actFieldName];
                    actFldType = fd.ACTFieldType;
                    val = fd.GetValue(actRec);
                }
                catch (Exception e)
                {
                    // A missing descriptor or a read failure is logged and treated as no value
                    // instead of being thrown.
                    dlog.Debug("***** Exception when reading ACT field: " +
                                        actFieldName + "   msg: " + e.Message);
                    val = null;
                }
            }

            if (val == null)
            {
                val = "NULL_VALUE";
            }
            else if (val is System.Guid)
            {
                val = val.ToString();
            }
            else if (val is System.Drawing.Bitmap)
            {
                // Images are not copied; the field holds only the text BITMAP.
                val = "BITMAP";
            }
            else if (val is System.Drawing.Color)
            {
                val = val.ToString();
            }
            else if (val is Act.Framework.TimeZone.TimeZoneInfo)
            {
                val = val.ToString();
            }
            else if (actFldType == Act.Framework.Database.FieldDataType.Boolean)
            {
                val = val.ToString();
            }
            else if (val is Decimal)
            {
                // Decimals are formatted with the current culture: C gives currency text and N
                // gives grouped digits. For example, 1234.5 with N becomes 1,234.50 under an en-US
                // culture.
                if (actFldType == Act.Framework.Database.FieldDataType.Currency) // Currency
                {
                    val = ((Decimal)val).ToString("C");
                }
                else
                {
                    val = ((Decimal)val).ToString("N");
                }
            }

            return val;
        }

        /// <summary>
        /// Looks up the ACT field by the schema's program field name and hands over to the
        /// name-based overload.
        /// </summary>
        protected virtual void setDataFor(ITFieldSchema fs, Object actRec, object data)
        {
            String actFieldName = fs.getProgFieldName();
            setDataFor(actFieldName, actRec, data);

        }  //*** method setDataFor ***

        protected virtual void setDataFor(String actFieldName, Object actRec, object data)
        {
            // Null, DBNull and the NULL_VALUE text all leave the entity field unchanged, so the
            // missing-value marker from getDataFor is never written back.
            if (data == null)
            {
                return;
            }
            if (data is System.DBNull)
            {
                return;
            }
            if (data is String && data.Equals("NULL_VALUE"))
            {
                return;
            }

            Act.Framework.ComponentModel.DBFieldDescriptor fd =
                            (Act.Framework.ComponentModel.DBFieldDescriptor)m_actFieldDescriptors[actFieldName];
            Act.Framework.Database.FieldDataType actFldType = fd.ACTFieldType;

            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("setDataFor: " + actFieldName + "  type: " + actFldType.ToString()
                                + "   val: " + data.ToString());
            }

            try
            {
                fd = (Act.Framework.ComponentModel.DBFieldDescriptor)m_actFieldDescriptors[actFieldName];
                actFldType = fd.ACTFieldType;
                // Dates, integers and booleans are converted with Convert, which reads text using
                // the current culture; any other type is written as the value's ToString text.
                switch (actFldType)
                {
                    case Act.Framework.Database.FieldDataType.LongDate:
                    case Act.Framework.Database.FieldDataType.ShortDate:
                    case Act.Framework.Database.FieldDataType.LongLocalTime:
                    case Act.Framework.Database.FieldDataType.ShortLocalTime:
                        DateTime dt = Convert.ToDateTime(data);
                        fd.SetValue(actRec, dt);
                        break;
                    case Act.Framework.Database.FieldDataType.Integer:
                        int i = Convert.ToInt32(data);
                        if (dlog.IsDebugEnabled)
                        {
                            dlog.Debug("setDataFor: int " + actFieldName + "  type: " + actFldType.ToString()
                                    + "   val: " + i.ToString() + "   i.type: " + i.GetType().FullName);
                        }

                        fd.SetValue(actRec, i);
                        break;
                    case Act.Framework.Database.FieldDataType.Boolean:
                        bool b = Convert.ToBoolean(data);
                        fd.SetValue(actRec, b);
                        break;
                    case Act.Framework.Database.FieldDataType.Currency:
                    case Act.Framework.Database.FieldDataType.Number:
                        // A value that does not convert to decimal is logged and decimal.MinValue
                        // is written in its place. Text may carry the currency symbol that
                        // getDataFor's "C" format gives.
                        decimal dec = decimal.MinValue;
                        try
                        {
                            dec = data is String ? Decimal.Parse((String)data, System.Globalization.NumberStyles.Currency) : Convert.ToDecimal(data);
                            dlog.Debug("setDataFor: dec value is : " + dec.ToString());
                        }
                        catch (Exception e)
                        {
                            dlog.Debug("setDataFor: exception in Convert.ToDecimal "+ utils.Logging.BuildExceptionMsg(e));
                        }
                        fd.SetValue(actRec, dec);
                        break;
                    default:
                        if (dlog.IsDebugEnabled)
                        {
                            dlog.Debug("setDataFor: default " + actFieldName + "  type: " + actFldType.ToString()
                                    + "   val: " + data.ToString());
                        }

                        fd.SetValue(actRec, data.ToString());
                        break;
                }
            }
            catch (Exception e)
            {
                // Any conversion or write failure outside the decimal case is rethrown as
                // ACT_WRITEFAIL with the message, the field name and the value text.
                dlog.Debug("***** Exception when writing ACT field: " +
                            actFieldName + "   msg: " + utils.Logging.BuildExceptionMsg(e));
                int id = MVErrors.ACT_WRITEFAIL;
                Object[] aobj = { e.Message, actFieldName, data.ToString() };
                throw new DBRowException(id, aobj);
            }

        }  //*** method setDataFor ***

        /// <summary>
        /// Before an insert, copies the parent's key values into the record's foreign-key fields,
        /// but only when the table needs a foreign key and a parent key is given.
        /// </summary>
        public void insertCheckFKs(ITRecord rec, TablePrimaryKey parentKey)
        {
            if (needFK && parentKey != null)
            {
                var enu = indexManager.getForeignIndex().getIndexExpr().getFldNames().GetEnumerator();
                while (enu.MoveNext())
                {
                    String fldName = (String)enu.Current;
                    ITField fld;
                    fld = rec.getField(fldName);
                    // A missing field is added with the parent's value and an empty one is filled;
                    // a field that already holds text is kept as it is.
                    if (fld == null)
                    {
                        fld = rec.addField(fldName, parentKey.getValFor(fldName), true);
                    }
                    else if (fld.getValAsStr().Equals(""))
                    {
                        fld.setValAsStr(parentKey.getValFor(fldName));
                    }
                }
            }
        }

        /// <summary>
        /// Copies the record's changed values onto the ACT! entity through setDataFor; saving the
        /// entity is left to the caller.
        /// </summary>
        protected virtual void updateEntity(Object entity, ITRecord rec)
        {

            // set all the fields in the related ACT! entity
            IEnumerator it = rec.GetEnumerator();

            while (it.MoveNext())
            {
                ITField fld = (ITField)it.Current;

                var fs = fld.getFieldSchema();

                String actFieldName = fs.getProgFieldName();
                // Writes only fields that changed and hold a value, and whose names start with
                // neither Act nor vf_, so key fields such as ActCompanyId and the vf_ fields never
                // reach the entity.
                if (fld.isDirty() &&
                    !actFieldName.StartsWith("Act") &&
                    !actFieldName.StartsWith("vf_") &&
                    !fld.isNull() )
                {

                    if (dlog.IsDebugEnabled)
                    {
                        dlog.Debug("updateEntity: field: " + actFieldName 
                            + "  skipTarget: " + fld.FieldMapOptions.SkipTargetNotBlank);
                    }

                    // With SkipTargetNotBlank, the entity's current value is read first and the
                    // new one is written only when that value is null, blank or NULL_VALUE. For
                    // example, a stored Main St is kept, while a blank one is replaced.
                    if( fld.FieldMapOptions.SkipTargetNotBlank )
                    { 
                        Object val = getDataFor(fs, entity);

                        if (dlog.IsDebugEnabled)
                        {
                            dlog.Debug("updateEntity: field: " + actFieldName 
                                        + "  val read: :" + (val==null?"NULL":val.ToString()) +  ":" );
                        }
                        if (val == null || string.IsNullOrEmpty( val.ToString().Trim()) || val.ToString().Trim().Equals("NULL_VALUE"))
                        {
                            setDataFor(fs, entity, fld.getVal());
                        }
                    }
                    else
                    {
                        setDataFor(fs, entity, fld.getVal());
                    }
                }
            }
        }
    } //*** End of ActPhysTableBase object ***
}
