using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.peltatec.inaport.common;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.saleslogix;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using static InaPort.Tests.TestMaps;

namespace InaPort.Tests
{
	/// <summary>
	/// The SalesLogix target: a run through the SData connector against SDataServer, and the ids
	/// the SLX tables allocate.
	/// </summary>
	public class SalesLogixTests
	{
		static readonly string Data = DataDir();

		static string DataDir([CallerFilePath] string src = "")
		{
			return Path.Combine(Path.GetDirectoryName(src), "data", "slx");
		}

		static object Val(string name, int len = 64)
		{
			return new { Name = name, Label = name, MaxLength = len, Type = new { Code = "String" } };
		}

		static object Rel(string name, string kind)
		{
			return new { Name = name, Label = name, Relationship = kind, Type = new { SchemaType = name } };
		}

		/// <summary>account, its contacts (Parent: Account) and their addresses (EntityId).</summary>
		static readonly string Schema = JsonConvert.SerializeObject(new
		{
			ResourceTypes = new object[]
			{
				new { ElementName = "account", PluralName = "accounts", CanGet = true, CanPost = true,
					ValueProperties = new[] { Val("AccountName"), Val("Type") }, RelationshipProperties = new object[0] },
				new { ElementName = "contact", PluralName = "contacts", CanGet = true, CanPost = true,
					ValueProperties = new[] { Val("FirstName"), Val("LastName") },
					RelationshipProperties = new[] { Rel("Account", "Parent"), Rel("Tickets", "Child") } },
				new { ElementName = "address", PluralName = "addresses", CanGet = true, CanPost = true,
					ValueProperties = new[] { Val("EntityId", 12), Val("City") }, RelationshipProperties = new object[0] },
			}
		});

		static IPTableNode Node(string table, IPTableNode parent, int op, IPMapVec map, string fkTarg)
		{
			var node = new IPTableNode(table, parent);
			parent?.addKid(node);
			node.setOp(op);
			node.setInsertMap(map);
			node.setUpdateMap(map);
			node.getIndexSetup().setPKExpr("#[Key]");
			if (fkTarg != null)
				node.getIndexSetup().setFKMap(new IPIndexMap("#[Key]", fkTarg));
			return node;
		}

		/// <summary>
		/// Behind the licence check: contacts.csv (Acme: Ann in Paris, then Acme again: Bob in
		/// Lyon) into account / contact / address. The first row inserts the account, the second
		/// finds it by its AccountName index and updates it; each contact points at the account's
		/// key and each address at its contact's.
		/// </summary>
		[Fact]
		public void AnSDataRunInsertsAccountContactAddressAndUpdatesByIndex()
		{
			using (var server = new SDataServer(Schema))
			{
				var src = new ConnectorText();
				src.setBaseServerName(Path.Combine(Data, "contacts.csv"));
				var targ = new ConnectorSLX_SData();
				targ.ServerName = "http://" + server.Server;
				targ.setBaseLoginName("admin");

				var acct = Node("account", null, DBEnums.ROW_UPDATECREATE, Map("account", "AccountName", "type", "Type"), null);
				var userIdx = new IPVector();
				var and = new IPVector();
				and.Add(new IPIndexMap("#account", "#[AccountName]"));
				userIdx.Add(and);
				acct.getIndexSetup().setUserIndexes(userIdx);
				var cont = Node("contact", acct, DBEnums.ROW_INSERT, Map("first", "FirstName", "last", "LastName"), "#[Account]");
				Node("address", cont, DBEnums.ROW_INSERT, Map("city", "City"), "#[EntityId]");

				var p = new IPProfileData();
				p.setRootNode(acct);
				var run = new IPRun_Profile();
				run.setProfileData(p, Path.Combine(Path.GetTempPath(), "slx-sdata.ipp"));

				// the first row's account is created after no match, which the run counts as excluded
				Assert.StartsWith("Completed", run.runLicensed(new InaportNoGui(), src, targ, -1).Result);

				JObject account = server.Data["accounts"].Single();
				Assert.Equal("Acme", (string)account["AccountName"]);
				Assert.Equal("Partner", (string)account["Type"]);
				List<JObject> contacts = server.Data["contacts"];
				Assert.Equal(new[] { "Ann", "Bob" }, contacts.Select(c => (string)c["FirstName"]));
				Assert.All(contacts, c => Assert.Equal((string)account["$key"], (string)c["Account"]["$key"]));
				Assert.Equal(contacts.Select(c => (string)c["$key"]), server.Data["addresses"].Select(a => (string)a["EntityId"]));
				Assert.Equal(new[] { "Paris", "Lyon" }, server.Data["addresses"].Select(a => (string)a["City"]));
				Assert.Contains(server.Requests, r => r.StartsWith("PUT accounts('" + account["$key"] + "')"));
			}
		}

		/// <summary>
		/// A service whose schema can't be read stops the target's opening with error 50201,
		/// naming the service.
		/// </summary>
		[Fact]
		public void AnUnreadableSchemaFailsTheOpeningWith50201()
		{
			using (var server = new SDataServer("<no schema/>"))
			{
				var targ = new ConnectorSLX_SData();
				targ.ServerName = server.Server;
				var e = Assert.Throws<MVException>(() => targ.getPhysDB().init().GetAwaiter().GetResult());
				Assert.Equal(50201, e.getErrNo());
				Assert.Contains(targ.Url, e.Message);
			}
		}

		/// <summary>
		/// SalesLogix on an SQLite file standing in for its database; the provider's record ids
		/// come from a counter, and the columns of ACCOUNT and ADDRESS are given here (Mono's
		/// SQLite provider has no schema collections).
		/// </summary>
		internal class SqliteSLX : ConnectorSLX6SQL
		{
			public string File = Path.Combine(Path.GetTempPath(), "inaport-slx-" + Guid.NewGuid().ToString("N") + ".db");
			PhysDB m_db;
			public override System.Data.Common.DbProviderFactory getProviderFactory() { return Mono.Data.Sqlite.SqliteFactory.Instance; }
			public override string getDataConStr() { return "Data Source=" + File; }
			public override PhysDB getPhysDB() { return m_db ?? (m_db = new Db(this)); }

			class Db : SLXPhysDB, ISLXPhysDB
			{
				int m_next;
				public Db(ConnectorBase con) : base(con) { }
				public new void buildIdList(ArrayList idList, string tableName, int count)
				{
					for (int i = 0; i < count; i++)
						idList.Add(tableName[0] + (++m_next).ToString());
				}
				public override ITRecordSchema getRecordSchema(string tableName)
				{
					var schema = new ITRecordSchema();
					foreach (string f in Columns[tableName].Split(','))
						schema.addFieldSchema(new ITFieldSchema(schema.getMaxFieldId() + 1, 0, f, f, DBEnums.DataType.VARCHAR, 0));
					return schema;
				}
			}

			public static readonly Dictionary<string, string> Columns = new Dictionary<string, string>
			{
				["ACCOUNT"] = "ACCOUNTID,ACCOUNT,ACCOUNT_UC,USERFIELD1,USERFIELD2,ACCOUNTMANAGERID,SECCODEID,ADDRESSID,SHIPPINGID",
				["ADDRESS"] = "ADDRESSID,ENTITYID,DESCRIPTION,ISPRIMARY,ISMAILING,CITY",
				["ATTACHMENT"] = "ATTACHID,DATATYPE,ATTACHDATE,USERID,FILENAME,DOCUMENTTYPE,DESCRIPTION,FILESIZE",
			};
		}

		/// <summary>
		/// Behind the licence check, contacts.csv into ACCOUNT: Ann's row gives the owner and the
		/// account manager through slxSetOwner and slxSetAcntMgr (mapped into spare fields, which
		/// take their values), Bob's gives neither and falls back to the node's own.
		/// </summary>
		[Fact]
		public void OwnerAndAccountManagerFunctionsSetTheAccountsRow()
		{
			var targ = new SqliteSLX();
			PhysDB db = targ.getPhysDB();
			foreach (var t in SqliteSLX.Columns)
				db.insert("CREATE TABLE " + t.Key + " (" + t.Value + ")");
			var src = new ConnectorText();
			src.setBaseServerName(Path.Combine(Data, "contacts.csv"));
			var acct = Node("ACCOUNT", null, DBEnums.ROW_INSERT, Map("account", "ACCOUNT"), null);
			acct.getIndexSetup().setPKExpr("#[ACCOUNTID]");
			acct.setOwnerSecCode("SYST1");
			acct.setDefaultUserId("ADMIN");
			acct.getInsertMap().addMap("iif(#first = \"Ann\", slxSetOwner(\"SYST2\"), skipFld())", "", "USERFIELD1", 0, false, false, "");
			acct.getInsertMap().addMap("iif(#first = \"Ann\", slxSetAcntMgr(\"U2\"), skipFld())", "", "USERFIELD2", 0, false, false, "");
			var p = new IPProfileData();
			p.setRootNode(acct);
			var run = new IPRun_Profile();
			run.setProfileData(p, Path.ChangeExtension(targ.File, "ipp"));
			TestSession.Target(targ);
			try
			{
				Assert.Equal("Completed successfully", run.runLicensed(new InaportNoGui(), src, targ, -1).Result);
			}
			finally
			{
				TestSession.Target(null);
			}
			Assert.Equal(new[] { "SYST2|U2", "SYST1|ADMIN" },
				db.query("SELECT SECCODEID, ACCOUNTMANAGERID FROM ACCOUNT ORDER BY ACCOUNTID").Select(r => string.Join("|", r)));
		}

		/// <summary>
		/// An account whose primary and shipping address are one row, updated with shipping
		/// fields only: the shared row stays the primary address and becomes the mailing one.
		/// </summary>
		[Fact]
		public void ShippingChangesToASharedAddressKeepItPrimary()
		{
			var targ = new SqliteSLX();
			PhysDB db = targ.getPhysDB();
			foreach (var t in SqliteSLX.Columns)
				db.insert("CREATE TABLE " + t.Key + " (" + t.Value + ")");
			db.insert("INSERT INTO ACCOUNT (ACCOUNTID, ACCOUNT, ADDRESSID, SHIPPINGID) VALUES ('A1', 'Acme', 'D1', 'D1')");
			db.insert("INSERT INTO ADDRESS VALUES ('D1', 'A1', 'Mailing', 'T', 'T', 'Rome')");
			var src = new ConnectorText();
			src.setBaseServerName(Path.Combine(Data, "contacts.csv"));
			var acct = Node("ACCOUNT", null, DBEnums.ROW_UPDATE, Map("city", "vfShipping_City"), null);
			acct.getIndexSetup().setPKExpr("#[ACCOUNTID]");
			var userIdx = new IPVector();
			var and = new IPVector();
			and.Add(new IPIndexMap("#account", "#[ACCOUNT]"));
			userIdx.Add(and);
			acct.getIndexSetup().setUserIndexes(userIdx);
			var p = new IPProfileData();
			p.setRootNode(acct);
			var run = new IPRun_Profile();
			run.setProfileData(p, Path.ChangeExtension(targ.File, "ipp"));
			TestSession.Target(targ);
			try
			{
				Assert.Equal("Completed successfully", run.runLicensed(new InaportNoGui(), src, targ, -1).Result);
			}
			finally
			{
				TestSession.Target(null);
			}
			Assert.Equal(new[] { "D1|Lyon|T|T" },
				db.query("SELECT ADDRESSID, CITY, ISPRIMARY, ISMAILING FROM ADDRESS").Select(r => string.Join("|", r)));
		}

		/// <summary>
		/// An attachment given by a bare file name is the file already in the attachment folder
		/// (BRANCHOPTIONS): it is stored under that name with its size, and nothing is copied.
		/// </summary>
		[Fact]
		public void AnAttachmentByABareNameIsTheFileInTheAttachmentFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "inaport-att-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				File.WriteAllText(dir + @"\report.txt", "report");
				var targ = new SqliteSLX();
				PhysDB db = targ.getPhysDB();
				foreach (var t in SqliteSLX.Columns)
					db.insert("CREATE TABLE " + t.Key + " (" + t.Value + ")");
				db.insert("CREATE TABLE BRANCHOPTIONS (SITECODE, ATTACHMENTPATH)");
				db.insert("INSERT INTO BRANCHOPTIONS VALUES ('S1', '" + dir + "')");
				var table = (DBLogTable)targ.getTableFactory().getLogicalTable(new IPTableNode("ATTACHMENT", null), targ);
				var rec = new ITRecord(table.getRecordSchema());
				rec.addField("vf_NEWFILENAME", "report.txt", true);
				table.insertRec(null, rec, null);

				Assert.Equal(new[] { "report.txt|6" },
					db.query("SELECT FILENAME, FILESIZE FROM ATTACHMENT").Select(r => string.Join("|", r)));
				Assert.Single(Directory.GetFiles(dir));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		/// <summary>SalesLogix on Oracle writes a date through to_date with its format mask.</summary>
		[Fact]
		public void TheSLX62OracleConnectorWritesDatesThroughToDate()
		{
			var schema = new ITRecordSchema();
			schema.addFieldSchema(new ITFieldSchema(1, 0, "CREATEDATE", "CREATEDATE", DBEnums.DataType.DATETIME, 0));
			var rec = new ITRecord(schema);
			ITField fld = rec.addField("CREATEDATE", new DateTime(2024, 1, 5, 14, 30, 0), true);
			Assert.Equal("to_date('20240105 14:30:00', 'yyyyMMdd HH24:mi:ss')",
				new ConnectorSLX62ORA().formatFieldForSQL(new System.Text.StringBuilder(), fld, false).ToString());
		}

		/// <summary>An SLX store whose ids come in batches of SLX ids (site AAAA, base-36 counter).</summary>
		class IdPhysDB : PhysDB, ISLXPhysDB
		{
			public List<string> Batches = new List<string>();
			public List<string> Inserts = new List<string>();
			int m_next = 35;

			public IdPhysDB(ConnectorBase con) : base(con) { }

			public void buildIdList(ArrayList idList, string tableName, int count)
			{
				Batches.Add(tableName + ":" + count);
				for (int i = 0; i < count; i++, m_next++)
				{
					string b36 = "";
					for (int v = m_next; v > 0; v /= 36)
						b36 = "0123456789abcdefghijklmnopqrstuvwxyz"[v % 36] + b36;
					idList.Add("tAAAA" + b36.PadLeft(7, '0'));
				}
			}

			public PickListManager getPickListManager() { return new PickListManager(this); }

			public override string[][] query(string sql)
			{
				return new[] { new[] { "SUP" } };    // SITEOPTIONS.KEYPREFIX
			}

			public override void insert(string sql) { Inserts.Add(sql); }
		}

		class IdConnector : ConnectorSLXBase
		{
			public IdPhysDB Db;
			public IdConnector() { Db = new IdPhysDB(this); }
			public override PhysDB getPhysDB() { return Db; }
			public override TableFactory getTableFactory() { return m_fac ?? (m_fac = new SLXTableFactory()); }
			TableFactory m_fac;
		}

		/// <summary>
		/// Tickets take the table's SLX ids in turn from one batch, and their alternate key is the
		/// site's key prefix and the id's last six base-36 digits in decimal.
		/// </summary>
		[Fact]
		public void TicketsTakeSLXIdsInTurnWithTheirAlternateKey()
		{
			var con = new IdConnector();
			var node = new IPTableNode("TICKET", null);
			var schema = new ITRecordSchema();
			foreach (string f in new[] { "TICKETID", "ALTERNATEKEYPREFIX", "ALTERNATEKEYSUFFIX" })
				schema.addFieldSchema(new ITFieldSchema(schema.getMaxFieldId() + 1, 0, f, f, DBEnums.DataType.VARCHAR, 0));
			var tickets = (DBLogTable)con.getTableFactory().getLogicalTable(node, con);
			Assert.IsType<SLXLogTableTicket>(tickets);

			var first = new ITRecord(schema);
			tickets.insertRec(null, first, null);
			var second = new ITRecord(schema);
			tickets.insertRec(null, second, null);

			Assert.Equal(new[] { "TICKET:50" }, con.Db.Batches);
			Assert.Equal("tAAAA000000z", first.getFieldVal("TICKETID"));
			Assert.Equal("tAAAA0000010", second.getFieldVal("TICKETID"));
			Assert.Equal("SUP-00", first.getFieldVal("ALTERNATEKEYPREFIX"));
			Assert.Equal("000035", first.getFieldVal("ALTERNATEKEYSUFFIX"));
			Assert.Equal("000036", second.getFieldVal("ALTERNATEKEYSUFFIX"));
			Assert.Equal(2, con.Db.Inserts.Count);
		}
	}
}
