using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.peltatec.inaport.common;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.goldmine;
using com.peltatec.inaport.orgchart;
using com.peltatec.inaport.profile;
using com.peltatec.utils.config;
using Xunit;
using static InaPort.Tests.TestMaps;

namespace InaPort.Tests
{
	/// <summary>
	/// The GoldMine target and the org chart run, against the in-memory GoldMine stand-in.
	/// </summary>
	[Collection("Parser")]
	public class GoldMineTests
	{
		static readonly string Data = DataDir();

		static string DataDir([CallerFilePath] string src = "")
		{
			return Path.Combine(Path.GetDirectoryName(src), "data");
		}

		static string UseConfig()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ip-gm-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(Data, "start", "IPConfigData.xml"), Path.Combine(dir, "IPConfigData.xml"));
			IPConfigData.getIPConfigData(Path.Combine(dir, "IPConfigData.xml"));
			GMnS32.Tables.Clear();
			return dir;
		}

		static ConnectorGM GoldMine()
		{
			var gm = new ConnectorGM();
			gm.setBDELoginName("jdoe");
			gm.setBDEContSetShort("IG");
			return gm;
		}

		/// <summary>A GoldMine table's columns: the log table's column-name constants.</summary>
		static ITRecordSchema Schema(Type names, params string[] more)
		{
			var schema = new ITRecordSchema();
			int i = 0;
			foreach (string n in names.GetFields().Where(f => f.IsLiteral).Select(f => (string)f.GetValue(null))
				.Concat(more).Where(n => n != "" && !n.StartsWith("_")).Distinct())
			{
				schema.addFieldSchema(new ITFieldSchema(i, i, n, n, DBEnums.DataType.VARCHAR, 0));
				i++;
			}
			return schema;
		}

		static IPTableNode Node(string table, IPTableNode parent, IPMapVec map, string pk)
		{
			var node = new IPTableNode(table, parent);
			parent?.addKid(node);
			node.setOp(DBEnums.ROW_INSERT);
			node.setInsertMap(map);
			node.getIndexSetup().setPKExpr(pk);
			if (parent != null)
				node.getIndexSetup().setFKMap(new IPIndexMap("#[ACCOUNTNO]", "#[ACCOUNTNO]"));
			return node;
		}

		/// <summary>
		/// Behind the licence check: contacts.csv (Acme: Ann Lee, Bolt: Bob Ray) into a contact with
		/// a history, a calendar entry and a detail each; every row reaches GoldMine linked to its
		/// contact, with the values the log tables set.
		/// </summary>
		[Fact]
		public void ContactHistoryCalendarAndDetailReachGoldMine()
		{
			string dir = UseConfig();
			var lookup = GMnS32.newRecord();
			lookup["FIELDNAME"] = "MPROFHEAD V";
			lookup["ENTRY"] = "Hobby";
			lookup["LOOKUPSUPP"] = "H123";
			GMnS32.getTable("LOOKUP").Add(lookup);

			var src = new ConnectorText();
			src.setBaseServerName(Path.Combine(Data, "gm", "contacts.csv"));
			ConnectorGM targ = GoldMine();
			var db = (GMPhysDB)targ.getPhysDB();
			db.m_tblSchemas["CONTACT1"] = Schema(typeof(GMLogTableCont1.C1), "COMPANY");
			db.m_tblSchemas["CONTSUPP"] = Schema(typeof(GMLogTableCSBase.CS));
			db.m_tblSchemas["CONTHIST"] = Schema(typeof(GMLogTableHisBase.CONTHIST));
			db.m_tblSchemas["CAL"] = Schema(typeof(GMLogTableCalBase.CAL));

			var cont = Node("_Contact1", null, Map("company", "COMPANY", "contact", "CONTACT"), "#[ACCOUNTNO]");
			Node("_History", cont, Map("ref", "Reference"), "#[RECID]");
			Node("_Calendar", cont, Map("ref", "Reference"), "#[RECID]");
			Node("_Details", cont, Map("detail", "DetailName", "value", "Field 1 (Title)"), "#[RECID]");
			var p = new IPProfileData();
			p.setRootNode(cont);
			var run = new IPRun_Profile();
			run.setProfileData(p, Path.Combine(dir, "gm.ipp"));
			Assert.StartsWith("Completed", run.runLicensed(new InaportNoGui(), src, targ, -1).Result);

			var contacts = GMnS32.Tables["CONTACT1"];
			Assert.Equal(new[] { "Acme", "Bolt" }, contacts.Select(c => c["COMPANY"]));
			Assert.All(contacts, c => Assert.Equal("I0", c["STATUS"]));
			var acnt = contacts.Select(c => c["ACCOUNTNO"]).ToArray();
			Assert.Equal(2, acnt.Distinct().Count(a => a != ""));

			var hist = GMnS32.Tables["CONTHIST"];
			Assert.Equal(acnt, hist.Select(h => h["ACCOUNTNO"]));
			Assert.Equal(new[] { "First call", "Demo" }, hist.Select(h => h["REF"]));
			Assert.All(hist, h => { Assert.Equal("JDOE    ", h["USERID"]); Assert.Equal("INP", h["ACTVCODE"]); Assert.Equal("00:00:00", h["DURATION"]); });

			var cal = GMnS32.Tables["CAL"];
			Assert.Equal(acnt, cal.Select(c => c["ACCOUNTNO"]));
			Assert.Equal(new[] { "Ann Lee", "Bob Ray" }, cal.Select(c => c["COMPANY"]));
			Assert.All(cal, c => { Assert.Equal("N", c["RSVP"]); Assert.Equal("IG", c["DIRCODE"]); });

			var details = GMnS32.Tables["CONTSUPP"];
			Assert.Equal(acnt, details.Select(d => d["ACCOUNTNO"]));
			Assert.Equal(new[] { "Chess", "Golf" }, details.Select(d => d["TITLE"]));
			Assert.All(details, d => { Assert.Equal("P", d["RECTYPE"]); Assert.Equal("Hobby", d["CONTACT"]); Assert.Equal("123", d["PHONE"]); });
		}

		/// <summary>Runs contacts.csv into a GoldMine table, matching its rows by an index of source on target field.</summary>
		static void RunMatched(string dir, string table, string phys, Type names, IPMapVec map, string src, string targ)
		{
			var csv = new ConnectorText();
			csv.setBaseServerName(Path.Combine(Data, "gm", "contacts.csv"));
			ConnectorGM gm = GoldMine();
			((GMPhysDB)gm.getPhysDB()).m_tblSchemas[phys] = Schema(names);
			var node = new IPTableNode(table, null);
			node.setOp(DBEnums.ROW_UPDATECREATE);
			node.setInsertMap(map);
			node.setUpdateMap(map);
			node.getIndexSetup().setPKExpr("#[RECID]");
			var and = new IPVector();
			and.Add(new IPIndexMap("#" + src, "#[" + targ + "]"));
			var idx = new IPVector();
			idx.Add(and);
			node.getIndexSetup().setUserIndexes(idx);
			var p = new IPProfileData();
			p.setRootNode(node);
			var run = new IPRun_Profile();
			run.setProfileData(p, Path.Combine(dir, "gm.ipp"));
			Assert.Equal("Completed successfully", run.runLicensed(new InaportNoGui(), csv, gm, -1).Result);
		}

		/// <summary>
		/// Behind the licence check, twice: additional contacts found by their city; the first run
		/// gives each an e-mail, the second leaves it alone. The city stays in CITY and the state in
		/// STATE, so the second run updates the same rows; the merge codes keep their flag
		/// character and STATUS keeps the e-mail flag.
		/// </summary>
		[Fact]
		public void AdditionalContactsAreFoundByCityAndKeepTheirFlags()
		{
			string dir = UseConfig();
			foreach (bool email in new[] { true, false })
			{
				var map = Map("contact", "Contact", "company", "City", "detail", "State");
				map.addMap("\"AB\"", "", "Mergecodes", 0, false, false, "");
				if (email)
					map.addMap("\"info@example.com\"", "", "vfEmail", 0, false, false, "");
				RunMatched(dir, "_AdditionalContacts", "CONTSUPP", typeof(GMLogTableCSBase.CS), map, "company", "City");
			}

			var adds = GMnS32.Tables["CONTSUPP"].Where(r => r["RECTYPE"] == "C").ToList();
			Assert.Equal(new[] { "Acme", "Bolt" }, adds.Select(r => r["CITY"]));
			Assert.All(adds, r => Assert.Equal("Hobby", r["STATE"]));
			Assert.All(adds, r => Assert.Equal("\u0002AB", r["MERGECODES"]));
			Assert.All(adds, r => Assert.Equal("10", r["STATUS"]));
			Assert.Equal(2, GMnS32.Tables["CONTSUPP"].Count(r => r["CONTACT"] == "E-mail Address"));
		}

		/// <summary>
		/// Behind the licence check, twice: calendar entries found by their reference. The second
		/// run changes their notes: the stored two-character status gets the note flag in its
		/// second character, the first kept.
		/// </summary>
		[Fact]
		public void AnUpdatedCalendarNoteSetsTheStatusNoteFlag()
		{
			string dir = UseConfig();
			RunMatched(dir, "_Calendar", "CAL", typeof(GMLogTableCalBase.CAL), Map("ref", "Reference", "contact", "Notes"), "ref", "Reference");
			var cal = GMnS32.Tables["CAL"];
			foreach (var c in cal)
				c["STATUS"] = "X0";
			RunMatched(dir, "_Calendar", "CAL", typeof(GMLogTableCalBase.CAL), Map("ref", "Reference", "company", "Notes"), "ref", "Reference");

			Assert.Equal(new[] { "Acme", "Bolt" }, cal.Select(c => c["NOTES"]));
			Assert.All(cal, c => Assert.Equal("X1", c["STATUS"]));
		}

		static Dictionary<string, string> Contact(string acnt, string company, string dept, string name)
		{
			var c = GMnS32.newRecord();
			c["ACCOUNTNO"] = acnt;
			c["COMPANY"] = company;
			c["DEPARTMENT"] = dept;
			c["CONTACT"] = name;
			GMnS32.getTable("CONTACT1").Add(c);
			return c;
		}

		/// <summary>
		/// An org chart profile saved and loaded by ConfigManager, run after the licence check:
		/// the contacts become a chart per company (sections by department) kept beside the
		/// existing chart, which is read first (treeOp 2); a contact already in it is not added twice.
		/// </summary>
		[Fact]
		public void AnOrgChartProfileWritesTheChartToGoldMine()
		{
			string dir = UseConfig();
			Contact("A1", "Acme", "Sales", "Ann Lee");
			Contact("A2", "Acme", "Sales", "Bob Ray");
			Contact("A3", "Acme", "", "Cy Dunn");
			Contact("B1", "Bolt", "IT", "Di Fox");

			var profile = new OrgChartProfile();
			profile.SrcConnectorName = "gm";
			profile.SQL = "SELECT accountno, company, department, contact FROM contact1";
			string file = Path.Combine(dir, "chart.ipp");
			ConfigManager.save(profile, "OrgChartProfile", file);
			var loaded = (OrgChartProfile)ConfigManager.load(file, typeof(IPProfileData));

			var run = new OrgChart_Run();
			run.setProfileData(loaded, file);
			ConnectorGM gm = GoldMine();
			Assert.Equal("Completed successfully", run.runLicensed(new InaportNoGui(), gm, gm, -1).Result);
			// a second run of the same profile finds every contact already in the chart
			Assert.Equal("Completed successfully", run.runLicensed(new InaportNoGui(), gm, gm, -1).Result);

			var rows = GMnS32.Tables["CONTSUPP"];
			Assert.All(rows, r => Assert.Equal("O", r["RECTYPE"]));
			Func<string, Dictionary<string, string>> named = n => rows.Single(r => r["CONTACT"] == n);
			Assert.Equal("", named("Acme")["CONTSUPREF"]);
			Assert.Equal("", named("Bolt")["CONTSUPREF"]);
			Assert.Equal(named("Acme")["RECID"], named("Sales")["CONTSUPREF"]);
			Assert.Equal(named("Sales")["RECID"], named("Ann Lee")["CONTSUPREF"]);
			Assert.Equal(named("Sales")["RECID"], named("Bob Ray")["CONTSUPREF"]);
			Assert.Equal(named("Acme")["RECID"], named("Cy Dunn")["CONTSUPREF"]);
			Assert.Equal(named("IT")["RECID"], named("Di Fox")["CONTSUPREF"]);
			Assert.Equal("A2", named("Bob Ray")["LINKACCT"]);
			Assert.Equal("", named("Sales")["LINKACCT"]);
			Assert.All(rows.Where(r => RootOf(rows, r) == "Acme"), r => Assert.Equal("A1", r["ACCOUNTNO"]));
			Assert.Equal(8, rows.Count);
		}

		static string RootOf(List<Dictionary<string, string>> rows, Dictionary<string, string> r)
		{
			while (r["CONTSUPREF"] != "")
				r = rows.Single(x => x["RECID"] == r["CONTSUPREF"]);
			return r["CONTACT"];
		}
	}
}
