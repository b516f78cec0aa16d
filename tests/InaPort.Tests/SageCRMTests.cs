using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.peltatec.inaport.common;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.accpac;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using Xunit;

namespace InaPort.Tests
{
	/// <summary>
	/// The Sage CRM target: a run through the web-service connector against SageCRMServer, and
	/// the ids ACCPACIdGenerator hands out for the SQL connectors.
	/// </summary>
	[Collection("Parser")]
	public class SageCRMTests
	{
		static string DataDir([CallerFilePath] string src = "")
		{
			return Path.Combine(Path.GetDirectoryName(src), "data", "accpac");
		}

		static IPTableNode Node(string table, IPTableNode parent, int op, string pk, params string[] srcTarg)
		{
			var node = new IPTableNode(table, parent);
			parent?.addKid(node);
			node.setOp(op);
			var map = new IPMapVec();
			for (int i = 0; i < srcTarg.Length; i += 2)
				map.addMap("", srcTarg[i], srcTarg[i + 1], 0, false, false, "");
			node.setInsertMap(map);
			node.setUpdateMap(map);
			node.getIndexSetup().setPKExpr("#[" + pk + "]");
			return node;
		}

		static void Index(IPTableNode node, string src, string targ)
		{
			var and = new IPVector();
			and.Add(new IPIndexMap(src, targ));
			var idx = new IPVector();
			idx.Add(and);
			node.getIndexSetup().setUserIndexes(idx);
		}

		/// <summary>
		/// Behind the licence check: people.csv into company / person / address, phone, e-mail.
		/// Acme and Ann are new; Beta is found by name and Bob, already in the CRM, by his last
		/// name and updated. Each address gets its Address_Link, and each phone and e-mail the ids
		/// of its person and company (for Bob the company is read back from the CRM). Ann's address
		/// is by the user setCRMUserByName finds in the CRM; Bob's falls back to the connector's.
		/// Each communication keeps the user id its map gives, and the attachment field is in the
		/// table's definition.
		/// </summary>
		[Fact]
		public void AWebServiceRunInsertsCompanyPersonAddressPhoneEmailAndUpdatesByIndex()
		{
			var fields = new Dictionary<string, string[]>
			{
				["company"] = new[] { "Comp_CompanyId", "Comp_Name" },
				["person"] = new[] { "Pers_PersonId", "Pers_CompanyId", "Pers_FirstName", "Pers_LastName", "Pers_Title" },
				["address"] = new[] { "Addr_AddressId", "Addr_City", "Addr_CreatedBy", "Addr_UpdatedBy" },
				["address_link"] = new[] { "AdLi_AddressLinkId", "AdLi_AddressId", "AdLi_CompanyID", "AdLi_PersonID", "AdLi_Type" },
				["phone"] = new[] { "Phon_PhoneId", "Phon_CompanyID", "Phon_PersonID", "Phon_Type", "Phon_Number" },
				["email"] = new[] { "Emai_EmailId", "Emai_CompanyID", "Emai_PersonID", "Emai_Type", "Emai_EmailAddress" },
				["users"] = new[] { "User_UserId", "User_Logon", "User_FirstName", "User_LastName" },
				["communication"] = new[] { "Comm_CommunicationId", "Comm_Note", "Comm_CreatedBy", "Comm_CreatedDate", "Comm_UpdatedBy", "Comm_UpdatedDate" },
			};
			using (var server = new SageCRMServer(fields))
			{
				string beta = server.Add("company", "Comp_Name", "Beta");
				string bob = server.Add("person", "Pers_CompanyId", beta, "Pers_FirstName", "Bob", "Pers_LastName", "Jones", "Pers_Title", "Clerk");
				string jsmith = server.Add("users", "User_Logon", "jsmith", "User_FirstName", "John", "User_LastName", "Smith");

				var src = new ConnectorText();
				src.setBaseServerName(Path.Combine(DataDir(), "people.csv"));
				var targ = new ConnectorAccPacWS();
				targ.setURL(server.Wsdl);
				targ.setBaseLoginName("admin");
				targ.setDefAccPacUser(7);

				var comp = Node("COMPANY", null, DBEnums.ROW_INSERTNOTEXIST, "Comp_CompanyId", "company", "Comp_Name");
				Index(comp, "#company", "#[Comp_Name]");
				var pers = Node("PERSON", comp, DBEnums.ROW_UPDATECREATE, "Pers_PersonId", "first", "Pers_FirstName", "last", "Pers_LastName", "title", "Pers_Title");
				pers.getIndexSetup().setFKMap(new IPIndexMap("#[Comp_CompanyId]", "#[Pers_CompanyId]"));
				Index(pers, "#last", "#[Pers_LastName]");
				Node("ADDRESS", pers, DBEnums.ROW_INSERT, "Addr_AddressId", "city", "Addr_City").getInsertMap()
					.addMap("iif(#first = \"Ann\", setCRMUserByName(\"JSmith\"), skipFld())", "", "Addr_CreatedBy", 0, false, false, "");
				Node("PHONE", pers, DBEnums.ROW_INSERT, "Phon_PhoneId", "phone", "Phon_Number");
				Node("EMAIL", pers, DBEnums.ROW_INSERT, "Emai_EmailId", "email", "Emai_EmailAddress");
				Node("COMMUNICATION", pers, DBEnums.ROW_INSERT, "Comm_CommunicationId", "email", "Comm_Note").getInsertMap()
					.addMap("\"12\"", "", "userid", 0, false, false, "");

				var p = new IPProfileData();
				p.setRootNode(comp);
				var run = new IPRun_Profile();
				run.setProfileData(p, Path.Combine(Path.GetTempPath(), "sagecrm-ws.ipp"));

				TestSession.Target(targ);
				try
				{
					Assert.StartsWith("Completed", run.runLicensed(new InaportNoGui(), src, targ, -1).Result);
				}
				finally
				{
					TestSession.Target(null);
				}

				var acme = server.Rows("company").Single(c => c["Comp_Name"] == "Acme")["Comp_CompanyId"];
				Assert.Equal(2, server.Rows("company").Count);
				var persons = server.Rows("person");
				Assert.Equal(2, persons.Count);
				var ann = persons.Single(r => r["Pers_FirstName"] == "Ann");
				Assert.Equal(acme, ann["Pers_CompanyId"]);
				Assert.Equal("CEO", persons.Single(r => r["Pers_PersonId"] == bob)["Pers_Title"]);
				Assert.Equal(new[] { "Paris", "Lyon" }, server.Rows("address").Select(a => a["Addr_City"]));
				Assert.Equal(new[] { jsmith, "7" }, server.Rows("address").Select(a => a["Addr_CreatedBy"]));
				Assert.Equal(new[] { jsmith, "7" }, server.Rows("address").Select(a => a["Addr_UpdatedBy"]));
				var owners = new[] { new[] { acme, ann["Pers_PersonId"] }, new[] { beta, bob } };
				Assert.Equal(owners, server.Rows("address_link").Select(l => new[] { l["AdLi_CompanyID"], l["AdLi_PersonID"] }));
				Assert.Equal(server.Rows("address").Select(a => a["Addr_AddressId"]), server.Rows("address_link").Select(l => l["AdLi_AddressId"]));
				Assert.Equal(owners, server.Rows("phone").Select(r => new[] { r["Phon_CompanyID"], r["Phon_PersonID"] }));
				Assert.Equal(new[] { "555-0101", "555-0202" }, server.Rows("phone").Select(r => r["Phon_Number"]));
				Assert.Equal(owners, server.Rows("email").Select(r => new[] { r["Emai_CompanyID"], r["Emai_PersonID"] }));
				Assert.Equal("Business", server.Rows("email")[0]["Emai_Type"]);
				Assert.Equal(owners, server.Rows("communication").Select(r => new[] { r["companyid"], r["personid"] }));
				Assert.All(server.Rows("communication"), r => Assert.Equal("12", r["userid"]));
				Assert.NotNull(targ.getDatabaseDef().getTable("COMMUNICATION").getField(AccPacLogTableCommunication.F_COMM_VF_ATTACH));
				Assert.Equal("logon", server.Calls[0]);
				Assert.Contains("updaterecord person", server.Calls);
				Assert.Equal("logoff", server.Calls.Last());
			}
		}

		/// <summary>
		/// getCRMTerritoryID over the web service: the territories are read through the service,
		/// a name the CRM lacks gives no territory and no data error.
		/// </summary>
		[Fact]
		public void TerritoryIdsComeFromTheWebService()
		{
			var fields = new Dictionary<string, string[]>
			{
				["company"] = new[] { "Comp_CompanyId", "Comp_Name", "Comp_SecTerr" },
				["territories"] = new[] { "Terr_TerritoryID", "Terr_Caption" },
			};
			using (var server = new SageCRMServer(fields))
			{
				string europe = server.Add("territories", "Terr_Caption", "Europe");
				var src = new ConnectorText();
				src.setBaseServerName(Path.Combine(DataDir(), "territories.csv"));
				var targ = new ConnectorAccPacWS();
				targ.setURL(server.Wsdl);
				targ.setBaseLoginName("admin");
				var comp = Node("COMPANY", null, DBEnums.ROW_INSERT, "Comp_CompanyId", "company", "Comp_Name");
				comp.getInsertMap().addMap("getCRMTerritoryID(#terr)", "", "Comp_SecTerr", 0, false, false, "");
				var p = new IPProfileData();
				p.setRootNode(comp);
				var run = new IPRun_Profile();
				run.setProfileData(p, Path.Combine(Path.GetTempPath(), "sagecrm-terr.ipp"));

				TestSession.Target(targ);
				try
				{
					Assert.Equal("Completed successfully", run.runLicensed(new InaportNoGui(), src, targ, -1).Result);
				}
				finally
				{
					TestSession.Target(null);
				}
				Assert.Equal(new[] { europe, europe, null, europe },
					server.Rows("company").Select(c => c.ContainsKey("Comp_SecTerr") ? c["Comp_SecTerr"] : null));
			}
		}

		/// <summary>Sage CRM on an SQLite stand-in for SQL Server: Custom_Tables and SQL_Identity.</summary>
		class SqliteAccPac : ConnectorAccPacSQL57
		{
			public override DbProviderFactory getProviderFactory() { return Mono.Data.Sqlite.SqliteFactory.Instance; }
			public override string getDataConStr() { return "Data Source=:memory:"; }
		}

		/// <summary>
		/// The generator takes its table's ids in turn from batches of fifty reserved in
		/// SQL_Identity; the table's prefix and id come from Custom_Tables.
		/// </summary>
		[Fact]
		public void TheIdGeneratorHandsOutIdsReservedInBatchesOfFifty()
		{
			var con = new SqliteAccPac();
			var db = (AccPacPhysDB)con.getPhysDB();
			db.insert("CREATE TABLE Custom_Tables (Bord_Name TEXT, Bord_Prefix TEXT, Bord_TableId INTEGER)");
			db.insert("INSERT INTO Custom_Tables VALUES ('Company', 'Comp', 5)");
			db.insert("INSERT INTO Custom_Tables VALUES ('Person', 'Pers', 13)");
			db.insert("CREATE TABLE SQL_Identity (Id_TableId INTEGER, Id_NextId INTEGER)");
			db.insert("INSERT INTO SQL_Identity VALUES (5, 100)");
			db.insert("INSERT INTO SQL_Identity VALUES (13, 7)");

			Assert.Equal("Comp", db.getPrefixFor("COMPANY"));
			Assert.Equal(13, db.getIdFor("person"));
			Assert.Null(db.getPrefixFor("Nothing"));

			var comp = new ACCPACIdGenerator(con, "Company", "Comp", 5);
			var ids = Enumerable.Range(0, 51).Select(i => comp.getID()).ToList();
			Assert.Equal(Enumerable.Range(100, 51).Select(i => i.ToString()), ids);
			Assert.Equal("200", db.query("SELECT Id_NextId FROM SQL_Identity WHERE Id_TableId = 5")[0][0]);
			Assert.Equal("7", new ACCPACIdGenerator(con, "Person", "Pers", 13).getID());

			var ex = Assert.Throws<com.peltatec.inaport.exceptions.MVException>(() => new ACCPACIdGenerator(con, "Lead", "Lead", 99).getID());
			Assert.Equal(89006, ex.getErrNo());
		}

		/// <summary>
		/// Connection errors give the cause, the server and the login they name: a wrong
		/// web-service URL (89007) and an SQL database without Custom_Tables (89009).
		/// </summary>
		[Fact]
		public void ConnectionErrorsNameTheCauseServerAndLogin()
		{
			using (var server = new SageCRMServer(new Dictionary<string, string[]>()))
			{
				var ws = new ConnectorAccPacWS();
				ws.setURL(server.Url + "/nowhere/webservice.wsdl");
				ws.setBaseLoginName("admin");
				var e = Assert.Throws<MVException>(() => ws.getPhysDB().testConnection());
				Assert.Contains("Error message:\tThe request failed", e.Message);
				Assert.EndsWith("URL:\t\t" + ws.getURL() + Environment.NewLine + "Login:\t\tadmin", e.Message);
			}
			var sql = new SqliteAccPac();
			sql.setBaseServerName("crmdb");
			sql.setBaseLoginName("sa");
			var ex = Assert.Throws<MVException>(() => ((AccPacPhysDB)sql.getPhysDB()).getPrefixFor("Company"));
			Assert.Contains("no such table: Custom_Tables", ex.Message);
			Assert.EndsWith("URL:\t\tcrmdb" + Environment.NewLine + "Login:\t\tsa", ex.Message);
		}
	}
}
