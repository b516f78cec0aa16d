using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.peltatec.inaport.common;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.hubspot;
using com.peltatec.inaport.db.sfdc;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using Newtonsoft.Json.Linq;
using Xunit;
using static InaPort.Tests.TestMaps;

namespace InaPort.Tests
{
	/// <summary>
	/// The Salesforce and HubSpot targets: runs against SfdcServer / HubspotServer (CrmServers.cs).
	/// </summary>
	[Collection("Parser")]
	public class SfdcHubspotTests
	{
		static readonly string Csv = CsvPath();

		static string CsvPath([CallerFilePath] string src = "")
		{
			return Path.Combine(Path.GetDirectoryName(src), "data", "crm", "contacts.csv");
		}

		static JObject Field(string name, string type, bool write = true, params string[] picks)
		{
			return new JObject { ["name"] = name, ["label"] = name, ["type"] = type, ["length"] = 80, ["createable"] = write,
				["updateable"] = write, ["idLookup"] = type == "id", ["nillable"] = true,
				["picklistValues"] = new JArray(picks.Select(p => new JObject { ["label"] = p, ["value"] = p, ["active"] = true })) };
		}

		static JObject Describe(string name, bool write, params JObject[] fields)
		{
			return new JObject { ["name"] = name, ["label"] = name, ["createable"] = write, ["updateable"] = write,
				["queryable"] = true, ["fields"] = new JArray(fields) };
		}

		static SfdcServer Salesforce()
		{
			return new SfdcServer(
				Describe("Account", true, Field("Id", "id", false), Field("Name", "string"),
					Field("Industry", "picklist", true, "Banking", "Retail"), Field("Score", "double", false)),
				Describe("Contact", true, Field("Id", "id", false), Field("FirstName", "string"), Field("LastName", "string"),
					Field("AccountId", "reference")),
				Describe("LoginHistory", false, Field("Id", "id", false)));
		}

		static ConnectorSfdc SfdcConnector(SfdcServer server, string password)
		{
			var con = new ConnectorSfdc();
			con.setBaseServerName(server.Url);
			con.setBaseLoginName("admin");
			con.setBasePassword(password);
			con.ConsumerKey = "ck";
			con.SecurityToken = "TOK";
			return con;
		}

		static IPTableNode Node(string table, IPTableNode parent, int op, IPMapVec map, string pk, string fkTarg, string srcIdx, string targIdx)
		{
			var node = new IPTableNode(table, parent);
			parent?.addKid(node);
			node.setOp(op);
			node.setInsertMap(map);
			node.setUpdateMap(map);
			node.getIndexSetup().setPKExpr(pk);
			if (fkTarg != null)
				node.getIndexSetup().setFKMap(new IPIndexMap("#[" + pk.Substring(2), fkTarg));
			if (srcIdx != null)
			{
				var and = new IPVector();
				and.Add(new IPIndexMap(srcIdx, targIdx));
				var userIdx = new IPVector();
				userIdx.Add(and);
				node.getIndexSetup().setUserIndexes(userIdx);
			}
			return node;
		}

		static string Run(IPTableNode root, ConnectorBase targ, string name)
		{
			var src = new ConnectorText();
			src.setBaseServerName(Csv);
			var p = new IPProfileData();
			p.setRootNode(root);
			var run = new IPRun_Profile();
			run.setProfileData(p, Path.Combine(Path.GetTempPath(), name + ".ipp"));
			return run.runLicensed(new InaportNoGui(), src, targ, -1).Result;
		}

		/// <summary>
		/// Behind the licence check: Acme (Banking) with Ann, then Acme (Mining) with Bob. The
		/// first row creates the Account, the second finds it by its Name index and updates it;
		/// Mining is not in the Industry pick list, so the update clears Industry. Both Contacts
		/// point at the Account.
		/// </summary>
		[Fact]
		public void ASalesforceRunInsertsAccountsAndContactsAndUpdatesByIndex()
		{
			using (var server = Salesforce())
			{
				var acct = Node("Account", null, DBEnums.ROW_UPDATECREATE, Map("account", "Name", "industry", "Industry"),
					"#[Id]", null, "#account", "#[Name]");
				Node("Contact", acct, DBEnums.ROW_INSERT, Map("first", "FirstName", "last", "LastName"), "#[Id]", "#[AccountId]", null, null);

				Assert.StartsWith("Completed", Run(acct, SfdcConnector(server, "pw"), "sfdc"));

				JObject account = server.Data["Account"].Single();
				Assert.Equal("Acme", (string)account["Name"]);
				Assert.Equal(JTokenType.Null, account["Industry"].Type);
				Assert.Contains(server.Requests, r => r == "PATCH /services/data/v59.0/sobjects/Account/" + account["Id"]);
				List<JObject> contacts = server.Data["Contact"];
				Assert.Equal(new[] { "Ann", "Bob" }, contacts.Select(c => (string)c["FirstName"]));
				Assert.All(contacts, c => Assert.Equal((string)account["Id"], (string)c["AccountId"]));
			}
		}

		/// <summary>
		/// Targets are the objects that can be created and updated; an object's fields come from
		/// its describe, read-only ones left out except the id.
		/// </summary>
		[Fact]
		public void SalesforceTablesAndFieldsComeFromTheDescribe()
		{
			using (var server = Salesforce())
			{
				var db = (SfdcPhysDb)SfdcConnector(server, "pw").getPhysDB();
				db.init().Wait();
				Assert.Equal(new[] { "Account", "Contact" }, db.getTableSet(IPhysDB.RequiredSet.Target).Select(t => t.intStr));
				Assert.Equal(3, db.getTableSet(IPhysDB.RequiredSet.Source).Length);
				var types = new List<string>();
				foreach (ITFieldSchema fs in db.getRecordSchema("Account"))
					types.Add(fs.getProgFieldName() + ":" + fs.getType());
				Assert.Equal(new[] { "Id:SF_ID", "Name:NCHAR", "Industry:SF_PICKLIST" }, types);
			}
		}

		[Fact]
		public void ARefusedSalesforceLoginIsError86156()
		{
			using (var server = Salesforce())
			{
				var db = SfdcConnector(server, "wrong").getPhysDB();
				var e = Assert.Throws<MVException>(() => db.init().GetAwaiter().GetResult());
				Assert.Equal(MVErrors.SFDC_LOGINFAIL, e.getErrNo());
			}
		}

		/// <summary>
		/// A query whose login is refused says so, and the next call logs in again: with the
		/// password put right, the same connection reads the tables.
		/// </summary>
		[Fact]
		public void ARefusedLoginStopsTheQueryAndIsTriedAgainOnTheNextCall()
		{
			using (var server = Salesforce())
			{
				var con = SfdcConnector(server, "wrong");
				var db = (SfdcPhysDb)con.getPhysDB();
				var e = Assert.Throws<MVException>(() => db.queryAL("select Id from Account"));
				Assert.Equal(MVErrors.SFDC_LOGINFAIL, e.getErrNo());

				con.setBasePassword("pw");
				Assert.Equal(new[] { "Account", "Contact" }, db.getTableSet(IPhysDB.RequiredSet.Target).Select(t => t.intStr));
			}
		}

		/// <summary>
		/// "*" takes every field but addresses; a location field comes back as a nested value and
		/// is read as its JSON text.
		/// </summary>
		[Fact]
		public void ANestedFieldValueIsReadAsItsJsonText()
		{
			using (var server = new SfdcServer(Describe("Account", true, Field("Id", "id", false), Field("Site", "location"))))
			{
				server.Data["Account"].Add(new JObject { ["Id"] = "001A", ["Site"] = new JObject { ["latitude"] = 48.5, ["longitude"] = 2.25 } });
				var db = SfdcConnector(server, "pw").getPhysDB();

				var row = (string[])db.queryAL("select * from Account").Cast<object>().Single();
				Assert.Equal(new[] { "001A", "{\"latitude\":48.5,\"longitude\":2.25}" }, row);
			}
		}

		/// <summary>All contacts by their email index into the server; the OAuth code is exchanged for a token first.</summary>
		static string RunHubspot(HubspotServer server, string portal = null)
		{
			var targ = new ConnectorHubspot();
			targ.setBaseServerName(server.Url);
			targ.PortalId = portal ?? "h15-" + Guid.NewGuid();
			targ.OAuthCode = "hs-code";
			var node = Node("AllContacts", null, DBEnums.ROW_UPDATECREATE,
				Map("email", "email", "first", "firstname", "last", "lastname"), "#[vid]", null, "#email", "#[email]");
			return Run(node, targ, "hubspot");
		}

		/// <summary>
		/// Behind the licence check: the contact found by its email index is updated, the other
		/// one created.
		/// </summary>
		[Fact]
		public void AHubspotRunInsertsAndUpdatesContacts()
		{
			using (var server = new HubspotServer())
			{
				int ann = server.Add(new Dictionary<string, string> { { "email", "ann@acme.com" }, { "firstname", "Ann" }, { "lastname", "Old" } });

				Assert.StartsWith("Completed", RunHubspot(server));

				Assert.Equal(2, server.Contacts.Count);
				Assert.Equal("Lee", server.Contacts[ann]["lastname"]);
				Assert.Equal("Bob", server.Contacts.Values.Single(c => c["email"] == "bob@acme.com")["firstname"]);
				Assert.Contains(server.Requests, r => r == "POST /contacts/v1/contact/vid/" + ann + "/profile");
			}
		}

		/// <summary>
		/// Two new contacts: each goes into the index under the id it was created with. A run for
		/// the same portal with the connector pointed at another server writes there.
		/// </summary>
		[Fact]
		public void AHubspotRunCreatesNewContacts()
		{
			string portal = "h15-" + Guid.NewGuid();
			using (var server = new HubspotServer())
			using (var other = new HubspotServer())
			{
				Assert.StartsWith("Completed", RunHubspot(server, portal));
				Assert.Equal(new[] { "ann@acme.com", "bob@acme.com" }, server.Contacts.Values.Select(c => c["email"]));
				Assert.StartsWith("Completed", RunHubspot(other, portal));
				Assert.Equal(2, other.Contacts.Count);
			}
		}

		/// <summary>An update of a contact list adds a member by email and removes one by id.</summary>
		[Fact]
		public void AContactListUpdateAddsAndRemovesMembers()
		{
			using (var server = new HubspotServer())
			{
				int ann = server.Add(new Dictionary<string, string> { { "email", "ann@acme.com" } });
				var con = new ConnectorHubspot();
				con.setBaseServerName(server.Url);
				con.PortalId = "h15-" + Guid.NewGuid();
				con.OAuthCode = "hs-code";
				var db = (HSPhysDB)con.getPhysDB();
				var schema = new ITRecordSchema();
				schema.addFieldSchema(new ITFieldSchema(0, 0, "vf_AddContactEmail", "vf_AddContactEmail", DBEnums.DataType.VARWCHAR, 0));
				schema.addFieldSchema(new ITFieldSchema(1, 1, "vf_DelContactId", "vf_DelContactId", DBEnums.DataType.INT32, 0));

				var add = new ITRecord(schema);
				add.addField("vf_AddContactEmail", "ann@acme.com", true);
				db.Update("Newsletter", null, ann.ToString(), add, null);
				Assert.Equal(new[] { ann }, server.Newsletter);

				var del = new ITRecord(schema);
				del.addField("vf_DelContactId", ann, true);
				db.Update("Newsletter", null, ann.ToString(), del, null);
				Assert.Empty(server.Newsletter);
			}
		}
	}
}
