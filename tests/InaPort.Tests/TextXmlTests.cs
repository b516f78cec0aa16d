/*
 * Reads CSV and XML files through PhysDB and writes them either through a connector's table
 * factory or through a full profile run, then reads the output back to check it. A read goes
 * getSourceRecSchema, then an ITRecord built on that schema, then getFirstRec and getNextRec,
 * which return the record index (0, 1, …) and -1 at the end; getRecord(i, rec) fetches record i
 * directly. Output goes into a fresh temp directory from TempFile. RunProfile points the static
 * configuration at a copy of the start configuration before each run, so every profile run starts
 * from the same settings.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using com.peltatec.inaport.common;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.text;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using Xunit;
using Record = com.peltatec.inaport.db.text.Record;

namespace InaPort.Tests
{
    /// <summary>
    /// Text and XML files as source and target, joined as the program joins them: connector,
    /// getPhysDB, getSourceRecSchema, getFirstRec/getNextRec; table factory, logical table, doOp.
    /// </summary>
    public class TextXmlTests
    {
        /// <summary>
        /// CallerFilePath is filled in at compile time with this source file's path, so the data
        /// folder is found beside the test sources, not the build output; Data("") gives the
        /// textxml folder itself, which RunProfile uses to reach the sibling start folder.
        /// </summary>
        static string Data(string name, [CallerFilePath] string src = "")
        {
            return Path.Combine(Path.GetDirectoryName(src), "data", "textxml", name);
        }

        static string TempFile(string name)
        {
            // Each call makes its own random directory, so tests don't share output files; the
            // file itself is not created here, which MissingSourceFileGives3005AtTheCall relies
            // on.
            string dir = Path.Combine(Path.GetTempPath(), "inaport-textxml-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// Text fields are always double-quote delimited; fldDelim takes a Record.FD_ constant and
        /// encoding a CharEncoding.ENC_ constant.
        /// </summary>
        static ConnectorText CsvCon(string path, int fldDelim, int encoding)
        {
            ConnectorText con = new ConnectorText();
            con.setBaseServerName(path);
            con.setFieldDelimeter(fldDelim);
            con.setTextDelimeter(Record.TD_DOUBLEQ);
            con.setCharEncoding(encoding);
            return con;
        }

        static string Val(ITRecord rec, string fld)
        {
            return rec.getField(fld).getValAsStr();
        }

        /// <summary>
        /// The same two records in three encodings; each first name holds its own file's field
        /// delimiter, so the match shows a quoted field keeps the delimiter as text.
        /// </summary>
        [Theory]
        [InlineData("contacts_cp1252.csv", Record.FD_SEMICOLON, CharEncoding.ENC_CP1252, "Müller; Hans")]
        [InlineData("contacts_utf8.csv", Record.FD_COMMA, CharEncoding.ENC_UTF8, "Müller, Hans")]
        [InlineData("contacts_utf32.csv", Record.FD_COMMA, CharEncoding.ENC_UTF32, "Müller, Hans")]
        public async Task CsvSourceReadsHeaderQuotedFieldsAndEncoding(string file, int fldDelim, int enc, string name1)
        {
            PhysDB db = CsvCon(Data(file), fldDelim, enc).getPhysDB();
            ITRecord rec = new ITRecord(await db.getSourceRecSchema());
            // The first record is index 0; the second read returns 1 and the third -1, so each
            // file holds exactly two records.
            Assert.Equal(0, await db.getFirstRec(rec));
            Assert.Equal(new[] { "1", name1, "Köln" }, new[] { Val(rec, "Id"), Val(rec, "Name"), Val(rec, "City") });
            Assert.Equal(1, await db.getNextRec(rec));
            Assert.Equal("Say \"hi\"", Val(rec, "Name"));
            Assert.Equal("Zürich", Val(rec, "City"));
            Assert.Equal(-1, await db.getNextRec(rec));
            db.close();
        }

        [Fact]
        public async Task CsvShortRecordIsAnErrorUnlessAllowed()
        {
            ConnectorText con = CsvCon(Data("short.csv"), Record.FD_COMMA, CharEncoding.ENC_UTF8);
            // With record delimiters allowed inside fields, the line break in the first record's
            // quoted Name stays part of that field instead of ending the record.
            con.setAllowRecDelimInFld(true);
            PhysDB db = con.getPhysDB();
            ITRecord rec = new ITRecord(await db.getSourceRecSchema());
            await db.getFirstRec(rec);
            Assert.Equal("Line one\nline two", Val(rec, "Name"));
            // The second record has fewer fields than the header; while short records aren't
            // allowed, reading it raises DBRowException 3000.
            MVException ex = await Assert.ThrowsAsync<DBRowException>(() => db.getNextRec(rec));
            Assert.Equal(3000, ex.getErrNo());
            db.close();

            // The setting is changed and getPhysDB fetched again after close, so the next read
            // uses it.
            con.setAllowShortRecs(true);
            db = con.getPhysDB();
            rec = new ITRecord(await db.getSourceRecSchema());
            await db.getRecord(1, rec);
            Assert.Equal("Short", Val(rec, "Name"));
            // The missing trailing field reads as an empty string rather than raising an error.
            Assert.Equal("", Val(rec, "Note"));
            db.close();
        }

        /// <summary>
        /// Thrown at the call, not from the task: Main only catches MVException around the run.
        /// </summary>
        static int ThrownAtCall(System.Func<Task> call)
        {
            // call() is not awaited and its task is dropped, so only an exception raised before
            // the called method's first await is caught here; one that only faults the task is
            // lost and the result is 0.
            try
            {
                call();
            }
            catch (MVException ex)
            {
                return ex.getErrNo();
            }
            // 0 means nothing was thrown at the call.
            return 0;
        }

        [Fact]
        public void MissingSourceFileGives3005AtTheCall()
        {
            ConnectorText txt = CsvCon(TempFile("none.csv"), Record.FD_COMMA, CharEncoding.ENC_UTF8);
            // Both the text and the XML connector raise 3005 when the source file doesn't exist.
            Assert.Equal(3005, ThrownAtCall(() => txt.getPhysDB().getSourceRecSchema()));
            ConnectorXML xml = new ConnectorXML();
            xml.setBaseServerName(TempFile("none.xml"));
            Assert.Equal(3005, ThrownAtCall(() => xml.getPhysDB().getSourceRecSchema()));
        }

        /// <summary>The map tab's table list for a file target: the one table the file is.</summary>
        [Fact]
        public async Task AFileTargetListsItsOneTable()
        {
            ConnectorText txt = CsvCon(TempFile("out.csv"), Record.FD_COMMA, CharEncoding.ENC_UTF8);
            ConnectorXML xml = new ConnectorXML();
            xml.setBaseServerName(TempFile("out.xml"));
            foreach (PhysDB db in new[] { txt.getPhysDB(), xml.getPhysDB() })
            {
                // init comes before getTableSet; for a Target set the one table is named after the
                // file without its extension, so out.csv and out.xml both give "out".
                await db.init();
                Assert.Equal(new[] { "out" }, System.Array.ConvertAll(db.getTableSet(IPhysDB.RequiredSet.Target), t => t.intStr));
            }
        }

        [Fact]
        public async Task XmlSourceTakesTypesFromXsdAndMissingNodeIsAnErrorUnlessAllowed()
        {
            ConnectorXML con = new ConnectorXML();
            con.setBaseServerName(Data("contacts.xml"));
            PhysDB db = con.getPhysDB();
            ITRecordSchema schema = await db.getSourceRecSchema();
            // Id typed INT32 rather than as text shows the XSD types were applied to the schema.
            Assert.Equal(DBEnums.DataType.INT32, schema.getFieldSchema("Id").getType());
            ITRecord rec = new ITRecord(schema);
            await db.getFirstRec(rec);
            Assert.Equal(new[] { "1", "Müller", "Köln" }, new[] { Val(rec, "Id"), Val(rec, "Name"), Val(rec, "City") });
            // The second record lacks its City node; like a short CSV record, that raises
            // DBRowException 3000 unless missing nodes are allowed.
            MVException ex = await Assert.ThrowsAsync<DBRowException>(() => db.getNextRec(rec));
            Assert.Equal(3000, ex.getErrNo());
            db.close();

            con.setAllowMissingNodes(true);
            db = con.getPhysDB();
            rec = new ITRecord(await db.getSourceRecSchema());
            Assert.Equal(1, await db.getRecord(1, rec));
            Assert.Equal("Smith", Val(rec, "Name"));
            // With missing nodes allowed, the absent City reads as an empty string.
            Assert.Equal("", Val(rec, "City"));
            db.close();
        }

        /// <summary>
        /// Reads the cp1252 CSV, adds a computed field as the run adds new fields to the source
        /// schema, and writes every record through a table node's insert map.
        /// </summary>
        static async Task CopyCsvTo(ConnectorBase targCon, int op)
        {
            PhysDB src = CsvCon(Data("contacts_cp1252.csv"), Record.FD_SEMICOLON, CharEncoding.ENC_CP1252).getPhysDB();
            ITRecordSchema schema = await src.getSourceRecSchema();
            // Greeting is added to the schema before the ITRecord is built from it, so each record
            // has a slot that the addField call in the loop fills.
            schema.addFieldSchema(new ITFieldSchema(3, -1, 4, "Greeting", "Greeting", DBEnums.DataType.VARWCHAR, 17));
            IPTableNode node = new IPTableNode("Contacts", null);
            node.setOp(op);
            IPMapVec map = new IPMapVec();
            map.addMap("", "Name", "Name", 0, false, false, "");
            map.addMap("", "Greeting", "Greeting", 0, false, false, "");
            node.setInsertMap(map);
            // The logical table binds the node's op and insert map to the target connector; each
            // doOp then writes or skips the record according to that op.
            ITableLogical table = targCon.getTableFactory().getLogicalTable(node, targCon);
            ITRecord rec = new ITRecord(schema);
            // The loop runs until a read returns -1, so every source record passes through doOp
            // once.
            for (int ret = await src.getFirstRec(rec); ret != -1; ret = await src.getNextRec(rec))
            {
                rec.addField("Greeting", "Hello " + Val(rec, "City"), true);
                table.doOp(rec, null, null);
            }
            // Both sides are closed before returning, so the caller reads the output file only
            // after the copy has ended.
            src.close();
            targCon.getPhysDB().close();
        }

        [Fact]
        public async Task CsvToTextTargetInsertsAndAppendsButDoesNotUpdate()
        {
            string outFile = TempFile("out.csv");
            ConnectorText targ = CsvCon(outFile, Record.FD_COMMA, CharEncoding.ENC_UTF8);
            // A CRLF record delimiter gives the \r\n line ends in the expected text, which starts
            // with a header of the target field names; every field is quoted and inner quotes are
            // doubled.
            targ.setRecordDelimeter(Record.RD_CRLF);
            await CopyCsvTo(targ, DBEnums.ROW_INSERT);
            string expected = "\"Name\",\"Greeting\"\r\n\"Müller; Hans\",\"Hello Köln\"\r\n\"Say \"\"hi\"\"\",\"Hello Zürich\"\r\n";
            Assert.Equal(expected, File.ReadAllText(outFile, Encoding.UTF8));

            // an update needs an existing row found by an index; a text file has none, so nothing is written
            targ.setAppendTarget(true);
            await CopyCsvTo(targ, DBEnums.ROW_UPDATE);
            Assert.Equal(expected, File.ReadAllText(outFile, Encoding.UTF8));

            // With append on, a second insert adds only the two data rows: the expected text is
            // the first output plus everything after its header line.
            await CopyCsvTo(targ, DBEnums.ROW_INSERT);
            Assert.Equal(expected + expected.Substring(expected.IndexOf('\n') + 1), File.ReadAllText(outFile, Encoding.UTF8));
        }

        [Fact]
        public async Task CsvToXmlTargetWritesOneElementPerRecord()
        {
            string outFile = TempFile("out.xml");
            ConnectorXML targ = new ConnectorXML();
            targ.setBaseServerName(outFile);
            await CopyCsvTo(targ, DBEnums.ROW_INSERT);

            XmlDocument doc = new XmlDocument();
            doc.Load(outFile);
            // Each record becomes a Record element under the root, with one child element per
            // mapped target field.
            XmlNodeList recs = doc.DocumentElement.SelectNodes("Record");
            Assert.Equal(2, recs.Count);
            Assert.Equal("Müller; Hans", recs[0]["Name"].InnerText);
            Assert.Equal("Hello Zürich", recs[1]["Greeting"].InnerText);

            // read back through the XML source
            ConnectorXML src = new ConnectorXML();
            src.setBaseServerName(outFile);
            PhysDB db = src.getPhysDB();
            ITRecord rec = new ITRecord(await db.getSourceRecSchema());
            // The second written record is read back through the XML source, index 1.
            Assert.Equal(1, await db.getRecord(1, rec));
            Assert.Equal("Say \"hi\"", Val(rec, "Name"));
            db.close();
        }

        /// <summary>
        /// A profile run behind the licence check: src through one table node with a field map and
        /// a computed field (Greeting = "Hello " &amp; #City) into targ.
        /// </summary>
        static string RunProfile(ConnectorBase src, ConnectorBase targ, string outFile, out IPTableNode node)
        {
            // The configuration copy goes into the output file's directory; the pointer file
            // beside the exe and the loaded IPConfigData both name it, and the profile path is the
            // same name with an ipp extension.
            string config = Path.Combine(Path.GetDirectoryName(outFile), "IPConfigData.xml");
            File.Copy(Path.Combine(Data(""), "..", "start", "IPConfigData.xml"), config);
            File.WriteAllText(Path.Combine(Application.StartupPath, "IPConfigDataFilePath.txt"), config, new UTF8Encoding(false));
            IPConfigData.getIPConfigData(config);
            node = new IPTableNode("Contacts", null);
            node.setOp(DBEnums.ROW_INSERT);
            IPMapVec map = new IPMapVec();
            map.addMap("", "Name", "Name", 0, false, false, "");
            map.addMap("", "Greeting", "Greeting", 0, false, false, "");
            node.setInsertMap(map);
            IPProfileData p = new IPProfileData();
            p.setRootNode(node);
            // Greeting is computed per record from City and added as a new source field, so the
            // insert map can take it by name.
            p.getNewFields().Add(new IPAddField("Greeting", "\"Hello \" & #City", ""));
            IPRun_Profile run = new IPRun_Profile();
            run.setProfileData(p, Path.ChangeExtension(config, "ipp"));
            // Result blocks until the run's task ends and gives its completion text.
            return run.runLicensed(new InaportNoGui(), src, targ, -1).Result;
        }

        /// <summary>
        /// The cp1252 CSV into a text or an XML target, read back through the connector of the same kind.
        /// </summary>
        [Theory]
        [InlineData("out.csv")]
        [InlineData("out.xml")]
        public async Task AProfileRunWritesMappedAndComputedFields(string outName)
        {
            string outFile = TempFile(outName);
            ConnectorBase targ, back;
            // The output is read back through a second connector of the same kind, separate from
            // the one that wrote it.
            if (outName.EndsWith(".csv"))
            {
                targ = CsvCon(outFile, Record.FD_COMMA, CharEncoding.ENC_UTF8);
                back = CsvCon(outFile, Record.FD_COMMA, CharEncoding.ENC_UTF8);
            }
            else
            {
                targ = new ConnectorXML();
                targ.setBaseServerName(outFile);
                back = new ConnectorXML();
                back.setBaseServerName(outFile);
            }
            ConnectorText src = CsvCon(Data("contacts_cp1252.csv"), Record.FD_SEMICOLON, CharEncoding.ENC_CP1252);
            // The out node is not needed here, so it is discarded.
            Assert.Equal("Completed successfully", RunProfile(src, targ, outFile, out _));

            PhysDB db = back.getPhysDB();
            ITRecord rec = new ITRecord(await db.getSourceRecSchema());
            Assert.Equal(1, await db.getRecord(1, rec));
            Assert.Equal("Say \"hi\"", Val(rec, "Name"));
            Assert.Equal("Hello Zürich", Val(rec, "Greeting"));
            db.close();
        }

        /// <summary>
        /// The XML source's second record lacks City: that record is a data error, logged, and the
        /// run reads on; the text table counts the rows it wrote.
        /// </summary>
        [Fact]
        public async Task AProfileRunMovesAnXmlSourceIntoCsvPastABadRecord()
        {
            string outFile = TempFile("out.csv");
            ConnectorXML src = new ConnectorXML();
            src.setBaseServerName(Data("contacts.xml"));
            // The source holds Müller, Smith (no City) and Lee; Smith's record fails, so the run
            // completes with errors and the node counts 2 inserts.
            Assert.Equal("Completed - with errors", RunProfile(src, CsvCon(outFile, Record.FD_COMMA, CharEncoding.ENC_UTF8), outFile, out IPTableNode node));
            Assert.Equal(2, node.getInserts());

            PhysDB db = CsvCon(outFile, Record.FD_COMMA, CharEncoding.ENC_UTF8).getPhysDB();
            ITRecord rec = new ITRecord(await db.getSourceRecSchema());
            Assert.Equal(0, await db.getFirstRec(rec));
            Assert.Equal(new[] { "Müller", "Hello Köln" }, new[] { Val(rec, "Name"), Val(rec, "Greeting") });
            Assert.Equal(1, await db.getNextRec(rec));
            // Lee lands at output index 1 because the failed record was not written: source
            // indexes 0 and 2 become output indexes 0 and 1.
            Assert.Equal(new[] { "Lee", "Hello Rom" }, new[] { Val(rec, "Name"), Val(rec, "Greeting") });
            db.close();
        }
    }
}
