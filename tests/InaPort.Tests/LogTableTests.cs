/*
 * Tests for DBLogTable's per-record row work, plus one test of ConnectorLibrary. Each test pairs a
 * DBLogTable with MemPhysTable, which stands in for the physical table: it returns preset keys
 * from match and logs every call. Each test then checks the log, the last record written and the
 * node's counters. The order of operations is the test's evidence, so the tests compare whole logs
 * rather than just results. The last test saves a connector to XML, loads it into a library, and
 * checks which lookups share the live instance and which give copies.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using com.peltatec.utils.config;
using Xunit;

namespace InaPort.Tests
{
	public class LogTableTests
	{
		/// <summary>In-memory physical table: match gives the preset keys, writes are logged.</summary>
		class MemPhysTable : ITablePhysical
		{
			public ITRecordSchema Schema = NewSchema();
			/// <summary>
			/// Keys returned by every match call; while null the table sees no match, as in the
			/// first record of the update-create test.
			/// </summary>
			public TablePrimaryKey[] Matches;
			public List<string> Log = new List<string>();
			public ITRecord LastWritten;
			public ITRecord StoredRow;

			public ITRecordSchema getRecordSchema() { return Schema; }
			public Task<ArrayList> getIndexFieldVals(DDTable t, ArrayList f, IPStrToInt m) { return Task.FromResult(new ArrayList()); }
			public TableIndexManager getTableIndexManager() { return null; }
			public void initIndexes(IUpdateCallback caller) { }
			/// <summary>
			/// Logs the match type it was asked for, so the tests can check that both update and
			/// insert-if-missing nodes match with type 2.
			/// </summary>
			public TablePrimaryKey[] match(ITRecord srcRec, TablePrimaryKey parentKey, int matchType) { Log.Add("match " + matchType); return Matches; }
			public ITRecord newRecord() { return new ITRecord(Schema); }
			public ITRecord readRec(TablePrimaryKey recPK) { Log.Add("read " + recPK.getMatchVal()); return StoredRow; }
			public TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey recPK, TablePrimaryKey parentKey) { Log.Add("update " + recPK.getMatchVal()); LastWritten = rec; return recPK; }
			public TablePrimaryKey delRec(TablePrimaryKey recPK) { Log.Add("delete " + recPK.getMatchVal()); return recPK; }
			/// <summary>
			/// Every insert reports the key "new", which the update-create test reads back from
			/// doOp's result.
			/// </summary>
			public TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey) { Log.Add("insert"); LastWritten = rec; return new TablePrimaryKey(null, "new"); }
			public void close() { }
		}

		/// <summary>A log table that caches its row's ID for child tables, as the vendor tables do.</summary>
		class CachingLogTable : DBLogTable
		{
			public CachingLogTable(IPTableNode n, ITablePhysical p) : base(n, p, null)
			{
				// Registering ID with an empty entry is what makes getCacheVal answer for ID,
				// while NAME, never registered, gives null.
				m_currentRowCache.Add("ID", new RowCacheEntry(null));
			}
		}

		static ITRecordSchema NewSchema()
		{
			ITRecordSchema s = new ITRecordSchema();
			s.addFieldSchema(new ITFieldSchema(1, 10, 1, "ID", "ID", DBEnums.DataType.VARCHAR, 1));
			s.addFieldSchema(new ITFieldSchema(2, 50, 2, "NAME", "NAME", DBEnums.DataType.VARCHAR, 0));
			s.addFieldSchema(new ITFieldSchema(3, 50, 3, "CITY", "CITY", DBEnums.DataType.VARCHAR, 0));
			return s;
		}

		static ITRecord Source(string name, string city)
		{
			ITRecord r = new ITRecord(NewSchema());
			r.addField("NAME", name, false);
			r.addField("CITY", city, false);
			return r;
		}

		static IPTableNode Node(int op)
		{
			IPTableNode node = new IPTableNode("ACCOUNT", null);
			node.setOp(op);
			IPMapVec ins = new IPMapVec();
			ins.addMap("", "NAME", "NAME", 0, false, false, "");
			// This CITY map sets the blank-source flag, so a record with an empty city leaves CITY
			// unset, as the doMap test checks.
			ins.addMap("", "CITY", "CITY", 0, true, false, "");
			node.setInsertMap(ins);
			IPMapVec upd = new IPMapVec();
			// The update map writes only CITY, with the flag that the update-create test reads
			// back as SkipTargetNotBlank, so updates never touch NAME.
			upd.addMap("", "CITY", "CITY", 0, false, true, "");
			node.setUpdateMap(upd);
			return node;
		}

		static TablePrimaryKey Key(string v) { return new TablePrimaryKey(null, v); }

		[Fact]
		public void UpdateCreate_InsertsWithoutMatch_UpdatesOneMatch_RejectsSeveral()
		{
			IPTableNode node = Node(DBEnums.ROW_UPDATECREATE);
			MemPhysTable phys = new MemPhysTable();
			DBLogTable table = new DBLogTable(node, phys, null);

			TablePrimaryKey[] keys = table.doOp(Source("Acme", "Leeds"), null, null);
			// With Matches still null, the update-create node matches once and then inserts.
			Assert.Equal(new[] { "match 2", "insert" }, phys.Log);
			Assert.Equal("new", keys[0].getMatchVal());
			Assert.Equal("Acme", phys.LastWritten.getFieldValAsStr("NAME"));
			Assert.Equal(DBEnums.TableOpResult.Inserted, node.TableOpResult);

			phys.Log.Clear();
			phys.Matches = new[] { Key("7") };
			keys = table.doOp(Source("Acme", "York"), null, null);
			Assert.Equal(new[] { "match 2", "update 7" }, phys.Log);
			// NAME is null because an update uses only the update map, which has no NAME entry.
			Assert.Null(phys.LastWritten.getField("NAME"));
			ITField city = phys.LastWritten.getField("CITY");
			Assert.Equal("York", city.getValAsStr());
			Assert.True(city.FieldMapOptions.IsMapped && city.FieldMapOptions.SkipTargetNotBlank);
			Assert.Equal(DBEnums.MatchResult.SingleMatch, node.MatchResult);

			phys.Log.Clear();
			phys.Matches = new[] { Key("7"), Key("8") };
			MVException e = Assert.ThrowsAny<MVException>(() => table.doOp(Source("Acme", "York"), null, null));
			Assert.Equal(MVErrors.DBROW_MULTMATCH, e.getErrNo());
			// Two matching keys stop the record after the match, before anything is written, so
			// the counters stay at one insert and one update.
			Assert.Equal(new[] { "match 2" }, phys.Log);
			Assert.Equal(1, node.getInserts());
			Assert.Equal(1, node.getUpdates());
		}

		[Fact]
		public void NoMatch_FollowsTheNodesErrorAction()
		{
			MemPhysTable phys = new MemPhysTable();
			IPTableNode update = Node(DBEnums.ROW_UPDATE);
			DBLogTable table = new DBLogTable(update, phys, null);
			// default action for an update without a match: stop the row
			MVException e = Assert.ThrowsAny<MVException>(() => table.doOp(Source("Acme", "York"), null, null));
			Assert.Equal(MVErrors.DBROW_NOMATCH, e.getErrNo());

			update.setErrAct_NoMatch(DBEnums.ERRACT_CONTINUE);
			Assert.Null(table.doOp(Source("Acme", "York"), null, null));
			Assert.DoesNotContain("insert", phys.Log);
			// The count is two because the record that threw also counted as a no-match, not only
			// the one that continued.
			Assert.Equal(2, update.getNoMatch());

			// "create if not existing" inserts when nothing matches, and never matches with ROW_INSERT
			phys.Log.Clear();
			new DBLogTable(Node(DBEnums.ROW_INSERTNOTEXIST), phys, null).doOp(Source("Acme", "York"), null, null);
			phys.Matches = new[] { Key("7") };
			new DBLogTable(Node(DBEnums.ROW_INSERT), phys, null).doOp(Source("Acme", "York"), null, null);
			// Only one "match 2" appears: the insert-if-missing node matched and inserted, while
			// the plain insert node skipped matching although keys were preset.
			Assert.Equal(new[] { "match 2", "insert", "insert" }, phys.Log);
		}

		[Fact]
		public void DoMap_SkipsBlankSources_RejectsUnknownSourceField_ChkFldKeepsMappedValue()
		{
			DBLogTable table = new DBLogTable(Node(DBEnums.ROW_INSERT), new MemPhysTable(), null);
			IPMapVec map = new IPMapVec();
			map.addMap("", "NAME", "NAME", 0, false, false, "");
			map.addMap("", "CITY", "CITY", 0, true, false, "");
			ITRecord targ = table.doMap(Source("Acme", ""), table.newRecord(), map);
			Assert.Equal("Acme", targ.getFieldValAsStr("NAME"));
			// CITY stays unset because its source is empty and the map skips blank sources.
			Assert.Null(targ.getField("CITY"));

			// a default set through chkFld leaves the mapped value, and fills a field the map left out
			Assert.Equal("Acme", table.chkFld(targ, "NAME", "Beta").getValAsStr());
			// chkFld fills CITY, which the map left out, but keeps NAME's mapped "Acme" rather
			// than the default "Beta".
			Assert.Equal("York", table.chkFld(targ, "CITY", "York").getValAsStr());

			IPMapVec bad = new IPMapVec();
			bad.addMap("", "NOSUCH", "NAME", 0, false, false, "");
			MVException e = Assert.ThrowsAny<MVException>(() => table.doMap(Source("Acme", "York"), table.newRecord(), bad));
			Assert.Equal(MVErrors.MAP_BADINFLDSCHEMA, e.getErrNo());
		}

		[Fact]
		public void RowCache_ReadsTheWrittenRowOnce_AndForgetsItForTheNextRecord()
		{
			IPTableNode node = Node(DBEnums.ROW_UPDATE);
			MemPhysTable phys = new MemPhysTable { Matches = new[] { Key("7") } };
			phys.StoredRow = new ITRecord(phys.Schema);
			phys.StoredRow.addField("ID", "42", false);
			CachingLogTable table = new CachingLogTable(node, phys);

			table.doOp(Source("Acme", "York"), null, null);
			Assert.Equal("42", table.getCacheVal("ID"));
			Assert.Equal("42", table.getCacheVal("ID"));
			// Two lookups of ID give one read of the stored row: the first read fills the cache
			// and the second is served from it.
			Assert.Single(phys.Log.FindAll(s => s.StartsWith("read")));
			Assert.Null(table.getCacheVal("NAME"));

			node.setErrAct_NoMatch(DBEnums.ERRACT_CONTINUE);
			phys.Matches = null;
			table.doOp(Source("Acme", "York"), null, null);
			// The next record finds nothing and continues, and the cached ID from the previous
			// record is gone.
			Assert.Null(table.getCacheVal("ID"));
		}

		[Fact]
		public void ConnectorLibrary_FindsByName_AndHandsARunACopy()
		{
			ConnectorMSSQL con = new ConnectorMSSQL();
			// Config state is reset before the connector gets its key, so the saved XML holds only
			// what this test sets.
			ConfigBase.resetSaved();
			con.setKey("Target");
			con.setBaseServerName("db1");
			ConfigHashtable cons = new ConfigHashtable();
			cons.put(con);
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("ConnectorLibrary");
			root.AppendChild(cons.save(doc, "connectors"));
			ConnectorLibrary lib = new ConnectorLibrary();
			lib.load(root);

			ConnectorBase live = lib.getConnectorByName("Target");
			Assert.IsType<ConnectorMSSQL>(live);
			Assert.Equal("db1", live.getBaseServerName());
			// getConnectorByName hands out the library's own instance each time.
			Assert.Same(live, lib.getConnectorByName("Target"));

			ConnectorBase forRun = lib.getConnector("Target");
			Assert.NotSame(live, forRun);
			Assert.Equal("Target", forRun.getName());
			forRun.setBaseServerName("db2");
			// getConnector gives a run its own copy with the same name, so changing the copy's
			// server leaves the library's connector on db1.
			Assert.Equal("db1", lib.getConnectorByName("Target").getBaseServerName());

			// An unknown name gives null rather than throwing.
			Assert.Null(lib.getConnector("Nobody"));
		}
	}
}
