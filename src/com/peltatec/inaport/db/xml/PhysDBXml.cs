using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Schema;

using com.peltatec.utils;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.text;

namespace com.peltatec.inaport.db.xml
{
    /// <summary>
    /// Physical database over an XML file named by the connector's server name. Each child
    /// element of the document element is a record and each child element of a record a field.
    /// When a schema file of the same name with the extension .xsd lies beside the file, the file
    /// is validated against it and the field types come from it.
    /// </summary>
    public class PhysDBXml : PhysDB
    {
        static private log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(PhysDBXml).FullName);

        private ConnectorXML m_con;

        // source side
        private string m_srcFile;
        private XmlNodeList m_srcRecs;
        private ITFieldSchema[] m_fldSchemas;
        private bool m_readToEnd;

        // target side
        private string m_targFile;
        private XmlDocument m_targDoc;

        public PhysDBXml(ConnectorBase conBase) : base(conBase)
        {
            m_con = (ConnectorXML)conBase;
        }

        /// <summary>The file is one table, named as the file without its extension.</summary>
        public override IntToStr[] getTableSet(IPhysDB.RequiredSet requiredSet = IPhysDB.RequiredSet.Source)
        {
            return new IntToStr[] { new IntToStr(0, Path.GetFileNameWithoutExtension(m_con.getBaseServerName())) };
        }

        private Encoding getEncoding()
        {
            int enc = m_con.getCharEncoding();
            return Encoding.GetEncoding(CharEncoding.getEncodingFor(enc == -1 ? CharEncoding.ENC_UTF8 : enc).getCodePage());
        }

        #region Source

        /// <summary>
        /// Loads the file and builds the schema from the field elements of all records, in the
        /// order they first appear. A missing file gives SRCF_NOFILESFOUND (3005), at the call as
        /// for text files.
        /// </summary>
        public override Task<int> openSource()
        {
            m_srcFile = m_con.getBaseServerName();
            if (!File.Exists(m_srcFile))
                throw new MVException(MVErrors.SRCF_NOFILESFOUND, m_srcFile);
            PhysDBText.chkMoveLicence(m_con.getDirFileMove(), m_con.getChangeExt());
            XmlDocument doc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            string xsd = Path.ChangeExtension(m_srcFile, "xsd");
            if (File.Exists(xsd))
            {
                settings.Schemas.Add(null, xsd);
                settings.ValidationType = ValidationType.Schema;
            }
            try
            {
                using (XmlReader rdr = (m_con.getCharEncoding() == -1) ? XmlReader.Create(m_srcFile, settings)
                    : XmlReader.Create(new StreamReader(m_srcFile, getEncoding()), settings))
                {
                    doc.Load(rdr);
                }
            }
            catch (Exception ex)
            {
                throw new MVException(MVErrors.ERRORINFILEREAD, m_srcFile, ex.Message);
            }
            if (dlog.IsDebugEnabled)
                dlog.Debug("openSource: " + m_srcFile);

            m_srcRecs = doc.DocumentElement.SelectNodes("*");
            ArrayList names = new ArrayList();
            ArrayList flds = new ArrayList();
            m_srcRecSchema = new ITRecordSchema();
            foreach (XmlNode rec in m_srcRecs)
            {
                foreach (XmlNode node in rec.SelectNodes("*"))
                {
                    string name = XmlConvert.DecodeName(node.LocalName);
                    if (names.Contains(name))
                        continue;
                    XmlSchemaType st = node.SchemaInfo.SchemaType;
                    ITFieldSchema fs = new ITFieldSchema(flds.Count, -1, flds.Count + 1, name, name,
                        DBEnums.XmlCodeToDataType(st == null ? (XmlTypeCode?)null : st.TypeCode), 17);
                    m_srcRecSchema.addFieldSchema(fs);
                    names.Add(name);
                    flds.Add(fs);
                }
            }
            m_fldSchemas = (ITFieldSchema[])flds.ToArray(typeof(ITFieldSchema));
            m_readToEnd = false;
            m_currentRecNo = -1;
            return Task.FromResult(0);
        }

        /// <summary>
        /// An XML source has no SQL; the text is ignored and the file is opened as above.
        /// </summary>
        public override Task<int> openSource(string sql)
        {
            return openSource();
        }

        public override Task<ITRecordSchema> getSourceRecSchema()
        {
            if (m_srcRecSchema == null)
                openSource();
            return Task.FromResult(m_srcRecSchema);
        }

        /// <summary>
        /// Fills rec from record requestedRecNo. A record without an element for one of the fields
        /// gives SRCF_INCORRECT_NUM_FLDS (3000) unless allowMissingNodes is set; the field is then
        /// empty.
        /// </summary>
        public override async Task<int> getRecord(int requestedRecNo, ITRecord rec)
        {
            if (m_srcRecSchema == null)
                await openSource();
            if (requestedRecNo < 0 || requestedRecNo >= m_srcRecs.Count)
            {
                if (requestedRecNo >= m_srcRecs.Count)
                    m_readToEnd = true;
                m_currentRecNo = -1;
                return -1;
            }
            m_currentRecNo = requestedRecNo;
            Hashtable vals = new Hashtable();
            foreach (XmlNode node in m_srcRecs[requestedRecNo].SelectNodes("*"))
                vals[XmlConvert.DecodeName(node.LocalName)] = node.InnerText;
            rec.removeAllFields();
            foreach (ITFieldSchema fs in m_fldSchemas)
            {
                string val = (string)vals[fs.getProgFieldName()];
                if (val == null && !m_con.getAllowMissingNodes())
                    throw new DBRowException(MVErrors.SRCF_INCORRECT_NUM_FLDS, (requestedRecNo + 1).ToString());
                rec.addField(fs.getFieldId(), val ?? "", fs);
            }
            return m_currentRecNo;
        }

        #endregion Source

        #region Target

        /// <summary>
        /// Adds rec to the target document as one record element holding an element for each
        /// mapped field. The first call starts the document: the existing file when appendTarget is
        /// set, otherwise a new one whose document element is named after the file. The file is
        /// written on close.
        /// </summary>
        public void makeXMLFile(ITRecord rec, IPMapVec map)
        {
            if (m_targDoc == null)
            {
                m_targFile = m_con.getBaseServerName();
                m_targDoc = new XmlDocument();
                if (m_con.getAppendTarget() && File.Exists(m_targFile))
                {
                    try
                    {
                        m_targDoc.Load(m_targFile);
                    }
                    catch (Exception ex)
                    {
                        throw new MVException(MVErrors.ERRORINFILEREAD, m_targFile, ex.Message);
                    }
                }
                else
                {
                    m_targDoc.AppendChild(m_targDoc.CreateElement(XmlConvert.EncodeLocalName(Path.GetFileNameWithoutExtension(m_targFile))));
                }
            }
            XmlElement recElt = m_targDoc.CreateElement("Record");
            IEnumerator en = map.enumMap();
            while (en.MoveNext())
            {
                string fldName = ((IPMapPair)en.Current).getOutRecFldName();
                ITField fld = rec.getField(fldName);
                if (fld == null)
                    continue;
                XmlElement fldElt = m_targDoc.CreateElement(XmlConvert.EncodeLocalName(fldName));
                fldElt.InnerText = fld.getValAsStr();
                recElt.AppendChild(fldElt);
            }
            m_targDoc.DocumentElement.AppendChild(recElt);
        }

        #endregion Target

        /// <summary>
        /// Writes the target document, and moves or renames the source file once it was read to
        /// the end.
        /// </summary>
        public override void close()
        {
            if (m_targDoc != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = getEncoding();
                settings.Indent = true;
                try
                {
                    using (XmlWriter wr = XmlWriter.Create(m_targFile, settings))
                    {
                        m_targDoc.Save(wr);
                    }
                }
                catch (Exception ex)
                {
                    throw new MVException(MVErrors.ERRORINFILEWRITE, ex.Message);
                }
                m_targDoc = null;
            }
            m_srcRecSchema = null;
            if (m_readToEnd)
                PhysDBText.moveFile(m_srcFile, m_con.getDirFileMove(), m_con.getDirFileMoveName(), m_con.getChangeExt(), m_con.getChangeExtName());
            m_readToEnd = false;
        }
    }
}
