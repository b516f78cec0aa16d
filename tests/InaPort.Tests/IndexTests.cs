using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.peltatec.inaport.common;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using Xunit;

namespace InaPort.Tests
{
	/// <summary>
	/// Matching by the table node's indexes, behind the licence check: a run from contacts.csv
	/// into a CONTACT table on SQLite updates what the indexes find and inserts the rest.
	/// </summary>
	public class IndexTests
	{
		static string Csv(string name, [CallerFilePath] string src = "")
		{
			return Path.Combine(Path.GetDirectoryName(src), "data", "indexes", name);
		}

		/// <summary>
		/// A generic SQL target on an SQLite file. Mono's SQLite provider has no GetSchema
		/// ("Restrictions"), so CONTACT's schema is given here.
		/// </summary>
		class SqliteDSN : ConnectorSystemDSN
		{
			public string File = Path.Combine(Path.GetTempPath(), "inaport-idx-" + Guid.NewGuid().ToString("N") + ".db");
			PhysDB m_db;
			public override PhysDB getPhysDB() { return m_db ?? (m_db = new SqlitePhysDB(this)); }
			public override DbProviderFactory getProviderFactory() { return Mono.Data.Sqlite.SqliteFactory.Instance; }
			public override string getDataConStrNET() { return "Data Source=" + File; }
		}

		class SqlitePhysDB : PhysDB
		{
			public SqlitePhysDB(ConnectorBase con) : base(con) { }
			public override ITRecordSchema getRecordSchema(string tableName)
			{
				var schema = new ITRecordSchema();
				foreach (string f in new[] { "ID", "NAME", "CITY", "EMAIL" })
					schema.addFieldSchema(new ITFieldSchema(schema.getMaxFieldId() + 1, 0, f, f, DBEnums.DataType.VARCHAR, 0));
				return schema;
			}
		}

		/// <summary>CONTACT (ID, NAME, CITY, EMAIL) holding the given rows.</summary>
		static SqliteDSN Target(params string[] rows)
		{
			var targ = new SqliteDSN();
			PhysDB db = targ.getPhysDB();
			db.insert("CREATE TABLE CONTACT (ID TEXT, NAME TEXT, CITY TEXT, EMAIL TEXT)");
			foreach (string row in rows)
				db.insert("INSERT INTO CONTACT VALUES (" + row + ")");
			return targ;
		}

		/// <summary>UPDATECREATE on CONTACT keyed by ID; a new row takes its ID from the source's srcid.</summary>
		static IPTableNode Node()
		{
			var node = new IPTableNode("CONTACT", null);
			node.setOp(DBEnums.ROW_UPDATECREATE);
			var ins = new IPMapVec();
			ins.addMap("", "srcid", "ID", 0, false, false, "");
			ins.addMap("", "name", "NAME", 0, false, false, "");
			ins.addMap("", "city", "CITY", 0, false, false, "");
			ins.addMap("", "email", "EMAIL", 0, false, false, "");
			node.setInsertMap(ins);
			var upd = new IPMapVec();
			upd.addMap("", "city", "CITY", 0, false, false, "");
			upd.addMap("", "email", "EMAIL", 0, false, false, "");
			node.setUpdateMap(upd);
			node.getIndexSetup().setPKExpr("#[ID]");
			return node;
		}

		static IPVector Group(params string[] srcTarg)
		{
			var and = new IPVector();
			for (int i = 0; i < srcTarg.Length; i += 2)
				and.Add(new IPIndexMap(srcTarg[i], srcTarg[i + 1]));
			return and;
		}

		/// <summary>An unattended caller that keeps each record's outcome.</summary>
		class Reasons : IUpdateCallback
		{
			public List<string> All = new List<string>();
			public void init(ITRecordSchema recSchema) { }
			public bool updateCallback(int recNo, int readCnt, int writeCnt, int skippedCnt, int filteredCnt, int dataErrCnt,
				int noMatchCnt, int multMatchCnt, string reason, ITRecord srcRec) { All.Add(reason); return false; }
			public bool updateStatus(string status) { return false; }
			public int getReadCnt() { return 0; }
			public int getFilCnt() { return 0; }
			public int getWriteCnt() { return 0; }
		}

		/// <summary>Runs the profile of the node to its end; returns each record's outcome.</summary>
		static string[] Run(IPTableNode node, SqliteDSN targ, string csv = "contacts.csv")
		{
			var src = new ConnectorText();
			src.setBaseServerName(Csv(csv));
			var p = new IPProfileData();
			p.setRootNode(node);
			var run = new IPRun_Profile();
			run.setProfileData(p, Path.ChangeExtension(targ.File, "ipp"));
			var caller = new Reasons();
			Assert.StartsWith("Completed", run.runLicensed(caller, src, targ, -1).GetAwaiter().GetResult());
			return caller.All.ToArray();
		}

		static string[] Rows(SqliteDSN targ)
		{
			return targ.getPhysDB().query("SELECT ID, NAME, CITY, EMAIL FROM CONTACT ORDER BY ID")
				.Select(r => string.Join("|", r)).ToArray();
		}

		/// <summary>
		/// An exact index on the name: Acme is found and updated; Beta is inserted, and its second
		/// row finds the inserted one (the index is kept in step with what the run writes).
		/// </summary>
		[Fact]
		public void AnExactIndexUpdatesWhatItFindsAndInsertsTheRest()
		{
			var targ = Target("'T1', 'Acme', 'Rome', NULL");
			var node = Node();
			var idx = new IPVector();
			idx.Add(Group("#name", "#[NAME]"));
			node.getIndexSetup().setUserIndexes(idx);

			Assert.Equal(new[] { "OK", "OK", "OK" }, Run(node, targ));
			Assert.Equal(new[] { "2|Beta|Lyon|hi@beta.test", "T1|Acme|Paris|info@acme.test" }, Rows(targ));
			Assert.Equal(1, node.getInserts());
			Assert.Equal(2, node.getUpdates());
		}

		/// <summary>
		/// Two index groups, OR-ed: name AND city, else email. Acme's city differs, so the first
		/// group finds nothing and the e-mail finds T1; Beta in Lyon is T2 by the first group;
		/// Beta in Nice is found by neither and inserted. The last Acme row finds T1 by the first
		/// group through the city the first row wrote.
		/// </summary>
		[Fact]
		public void IndexGroupsAreOredAndTheirIndexesAnded()
		{
			var targ = Target("'T1', 'Acme', 'Rome', 'info@acme.test'", "'T2', 'Beta', 'Lyon', 'old@beta.test'");
			var node = Node();
			var idx = new IPVector();
			idx.Add(Group("#name", "#[NAME]", "#city", "#[CITY]"));
			idx.Add(Group("#email", "#[EMAIL]"));
			node.getIndexSetup().setUserIndexes(idx);

			Assert.Equal(new[] { "OK", "OK", "OK", "OK" }, Run(node, targ, "or_and.csv"));
			Assert.Equal(new[] { "3|Beta|Nice|x@beta.test", "T1|Acme|Paris|sales@acme.test", "T2|Beta|Lyon|new@beta.test" }, Rows(targ));
		}

		/// <summary>
		/// Fuzzy on the name within the city's cluster: "Acme Corp." scores above the upper
		/// bound against Paris's "Acme Corp" (Rome's is in another cluster) and is updated;
		/// "Beta Sarl" against "Beta Ltd" is only a possible match. The index asks for review of
		/// every match (the default), but an unattended run has no window: only good matches are
		/// taken, so Beta is inserted.
		/// </summary>
		[Fact]
		public void AFuzzyIndexUpdatesAboveTheUpperScoreAndInsertsBelowIt()
		{
			var targ = Target("'T1', 'Acme Corp', 'Paris', NULL", "'T2', 'Beta Ltd', 'Lyon', NULL", "'T3', 'Acme Corp', 'Rome', NULL");
			var node = Node();
			IPTableIndexes ti = node.getIndexSetup();
			ti.setMatchType(IPTableIndexes.MATCHTYPE_FUZZY);
			ti.setClusterMap(new IPIndexMap("#city", "#[CITY]"));
			ti.setFuzzyMap(new IPIndexMap("#name", "#[NAME]"));

			Assert.Equal(new[] { "OK", "OK" }, Run(node, targ, "fuzzy.csv"));
			Assert.Equal(new[] { "2|Beta Sarl|Lyon|b@beta.test", "T1|Acme Corp|Paris|a@acme.test",
				"T2|Beta Ltd|Lyon|NULL_VALUE", "T3|Acme Corp|Rome|NULL_VALUE" }, Rows(targ));
		}

		/// <summary>
		/// Fuzzy on the name with no cluster map: every row is in one cluster, so "Acme Corp." finds
		/// Rome's "Acme Corp" and is updated; Beta is only a possible match and is inserted.
		/// </summary>
		[Fact]
		public void AFuzzyIndexWithoutAClusterMapScoresAgainstEveryRow()
		{
			var targ = Target("'T1', 'Acme Corp', 'Rome', NULL", "'T2', 'Beta Ltd', 'Lyon', NULL");
			var node = Node();
			IPTableIndexes ti = node.getIndexSetup();
			ti.setMatchType(IPTableIndexes.MATCHTYPE_FUZZY);
			ti.setFuzzyMap(new IPIndexMap("#name", "#[NAME]"));

			Assert.Equal(new[] { "OK", "OK" }, Run(node, targ, "fuzzy.csv"));
			Assert.Equal(new[] { "2|Beta Sarl|Lyon|b@beta.test", "T1|Acme Corp|Paris|a@acme.test", "T2|Beta Ltd|Lyon|NULL_VALUE" }, Rows(targ));
		}

		/// <summary>
		/// An update that changes only the key (ID from srcid) moves the row to its new key in the
		/// index, exact or fuzzy: the second Beta row finds the row under the key the first wrote.
		/// </summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AnUpdateThatChangesOnlyTheKeyIsFoundUnderTheNewKey(bool fuzzy)
		{
			var targ = Target("'T1', 'Acme', 'Rome', NULL", "'T2', 'Beta', 'Lyon', NULL");
			var node = Node();
			node.getUpdateMap().addMap("", "srcid", "ID", 0, false, false, "");
			IPTableIndexes ti = node.getIndexSetup();
			if (fuzzy)
			{
				ti.setMatchType(IPTableIndexes.MATCHTYPE_FUZZY);
				ti.setClusterMap(new IPIndexMap("#name", "#[NAME]"));
				ti.setFuzzyMap(new IPIndexMap("#name", "#[NAME]"));
			}
			else
			{
				var idx = new IPVector();
				idx.Add(Group("#name", "#[NAME]"));
				ti.setUserIndexes(idx);
			}

			Assert.Equal(new[] { "OK", "OK", "OK" }, Run(node, targ));
			Assert.Equal(new[] { "1|Acme|Paris|info@acme.test", "3|Beta|Lyon|hi@beta.test" }, Rows(targ));
		}

		/// <summary>
		/// In the similar-character pass an unmatched character pairs only with a similar one
		/// (strcmp95): JONES / JOHNSON scores 0.874, not 0.849. Case is ignored; an empty text
		/// scores 0.
		/// </summary>
		[Fact]
		public void JaroWinklerPairsAnUnmatchedCharacterOnlyWithASimilarOne()
		{
			var jw = new JaroWinkler();
			Assert.Equal(0.874, jw.Compare("Jones", "Johnson"), 3);
			Assert.Equal(1.0, jw.Compare("Peltatec Ltd", "PELTATEC LTD"), 3);
			Assert.Equal(0, jw.Compare("", "abc"));
		}

		/// <summary>
		/// An external match file pairs source ids with target keys: srcid 1 is T1 and is
		/// updated; 2 and 3 are not in the file and are inserted.
		/// </summary>
		[Fact]
		public void AnXmlMatchFileUpdatesTheTargetsItNamesAndTheRestAreInserted()
		{
			var targ = Target("'T1', 'Acme', 'Rome', NULL");
			var node = Node();
			IPTableIndexes ti = node.getIndexSetup();
			ti.setPKExpr("#ID");
			ti.setMatchType(IPTableIndexes.MATCHTYPE_EXT);
			ti.setExtMatchFileName(Csv("match.xml"));

			Assert.Equal(new[] { "OK", "OK", "OK" }, Run(node, targ));
			Assert.Equal(new[] { "2|Beta|Lyon|hi@beta.test", "3|Beta|Lyon|hi@beta.test", "T1|Acme|Paris|info@acme.test" }, Rows(targ));
		}

		/// <summary>
		/// SQL matching with a #field placeholder, run on the target: Acme's e-mail finds T1;
		/// Beta's finds nothing and is inserted, and the second Beta row then finds that row.
		/// </summary>
		[Fact]
		public void AnSqlIndexFillsItsFieldPlaceholdersAndQueriesTheTarget()
		{
			var targ = Target("'T1', 'Acme', 'Rome', 'info@acme.test'");
			var node = Node();
			node.getIndexSetup().setMatchType(IPTableIndexes.MATCHTYPE_SQL);
			node.getIndexSetup().setSql("SELECT ID FROM CONTACT WHERE EMAIL = '#email'");

			Assert.Equal(new[] { "OK", "OK", "OK" }, Run(node, targ));
			Assert.Equal(new[] { "2|Beta|Lyon|hi@beta.test", "T1|Acme|Paris|info@acme.test" }, Rows(targ));
		}

		/// <summary>
		/// A node that matches (update or create) needs a primary-key expression to keep an index
		/// manager: without one the run stops at the start and says so.
		/// </summary>
		[Fact]
		public void AMatchingNodeWithoutAKeyExpressionStopsTheRunAndAsksForIt()
		{
			var node = Node();
			node.getIndexSetup().setPKExpr("");
			MVException e = Assert.ThrowsAny<MVException>(() => Run(node, Target()));
			Assert.Equal(MVErrors.INDEX_PKEXPRMISSING, e.getErrNo());
		}

		/// <summary>
		/// A key of two fields: the row found is updated through a WHERE on both fields, the
		/// quote in the name doubled, and O'Hara in Dublin is left alone.
		/// </summary>
		[Fact]
		public void ATwoFieldKeyUpdatesThroughAWhereOnBothFields()
		{
			var targ = Target("'A', 'O''Hara', 'Cork', 'a@ohara.test'", "'B', 'O''Hara', 'Dublin', 'b@ohara.test'");
			var node = Node();
			node.getIndexSetup().setPKExpr("#[NAME] & #[CITY]");
			var idx = new IPVector();
			idx.Add(Group("#srcid", "#[ID]"));
			node.getIndexSetup().setUserIndexes(idx);

			Assert.Equal(new[] { "OK" }, Run(node, targ, "pk.csv"));
			Assert.Equal(new[] { "A|O'Hara|Cork|new@ohara.test", "B|O'Hara|Dublin|b@ohara.test" }, Rows(targ));
		}
	}
}
