using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Histories;
using com.peltatec.inaport.common;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using Xunit;

namespace InaPort.Tests
{
	/// <summary>The ACT! target, over the in-memory ACT! stand-in.</summary>
	[Collection("Parser")]
	public class ActTests
	{
		static string Csv([CallerFilePath] string src = "")
		{
			return Path.Combine(Path.GetDirectoryName(src), "data", "act", "contacts.csv");
		}

		static IPTableNode Node(string table, IPTableNode parent, int op, string pk, string[] srcTarg, string userIdx = null)
		{
			var node = new IPTableNode(table, parent);
			parent?.addKid(node);
			node.setOp(op);
			var map = new IPMapVec();
			for (int i = 0; i < srcTarg.Length; i += 2)
			{
				bool expr = srcTarg[i].StartsWith("\"");
				map.addMap(expr ? srcTarg[i] : "", expr ? "" : srcTarg[i], srcTarg[i + 1], 0, false, false, "");
			}
			node.setInsertMap(map);
			node.setUpdateMap(map);
			node.getIndexSetup().setPKExpr("#[" + pk + "]");
			if (userIdx != null)
			{
				var and = new IPVector();
				and.Add(new IPIndexMap("#" + userIdx.Split('=')[0], "#[" + userIdx.Split('=')[1] + "]"));
				var idx = new IPVector();
				idx.Add(and);
				node.getIndexSetup().setUserIndexes(idx);
			}
			return node;
		}

		static object Val(Act.Framework.ComponentModel.DBFieldDescriptor[] fields, object entity, string name)
		{
			return fields.Single(f => f.Name == name).GetValue(entity);
		}

		static string Run(IPTableNode root, string pad)
		{
			var src = new ConnectorText();
			src.setBaseServerName(Csv());
			var targ = new ConnectorACT_7_8();
			targ.setBaseServerName(pad);
			targ.setBaseLoginName("Chris");
			var p = new IPProfileData();
			p.setRootNode(root);
			var run = new IPRun_Profile();
			run.setProfileData(p, Path.ChangeExtension(pad, "ipp"));
			return run.runLicensed(new InaportNoGui(), src, targ, -1).Result;
		}

		/// <summary>
		/// Behind the licence check, twice over the same database: Acme is inserted and then
		/// updated (found by name, first by the run's index, then by the index read back from the
		/// database); Ann and Bob are inserted under it, linked to it, and updated the second time.
		/// Each row adds a Call history and a Call activity to its contact and a city group. The
		/// revenue is given as the currency text the company's Revenue field reads as.
		/// </summary>
		[Fact]
		public void ARunWritesCompaniesContactsHistoriesActivitiesAndGroups()
		{
			string pad = Path.Combine(Path.GetTempPath(), "act-" + Guid.NewGuid().ToString("N") + ".pad");
			File.WriteAllText(pad, "");
			try
			{
				var comp = Node("COMPANY", null, DBEnums.ROW_UPDATECREATE, "ActCompanyId",
					new[] { "company", "Company", "city", "City", "\"" + 1234.5m.ToString("C") + "\"", "Revenue" }, "company=Company");
				var cont = Node("CONTACT", comp, DBEnums.ROW_UPDATECREATE, "ActContactId",
					new[] { "contact", "Contact" }, "contact=Contact");
				cont.getIndexSetup().setFKMap(new IPIndexMap("#[ActCompanyId]", "#[ActCompanyId]"));
				Node("CONTACT_HISTORY", cont, DBEnums.ROW_INSERT, "ActHistoryId", new[] { "note", "Regarding", "\"Call\"", "HistoryType" });
				Node("ACTIVITIES", cont, DBEnums.ROW_INSERT, "ActivityId", new[] { "todo", "Regarding", "\"Call\"", "Type" });
				// the FK map a new node gets, without a target expression: no foreign key
				Node("GROUPS", comp, DBEnums.ROW_INSERT, "ActGroupId", new[] { "city", "Group Name" });

				Assert.StartsWith("Completed", Run(comp, pad));
				Assert.StartsWith("Completed", Run(comp, pad));

				var fw = new ActFramework();
				fw.LogOn(pad, "Chris", "");
				Company acme = fw.Companies.GetCompanies().Cast<Company>().Single();
				Assert.Equal("Lyon", Val(fw.Companies.GetFieldDescriptors(), acme, "City"));
				Assert.Equal(1234.5m, Val(fw.Companies.GetFieldDescriptors(), acme, "Revenue"));
				Contact[] people = fw.Contacts.GetContacts().Cast<Contact>().ToArray();
				Assert.Equal(new object[] { "Ann Lee", "Bob Ray" }, people.Select(c => Val(fw.Contacts.GetFieldDescriptors(), c, "Contact")));
				Assert.All(people, c => Assert.Equal("Acme", c.Company));
				Assert.All(people, c => Assert.Equal(acme.ID, c.CompanyID));

				History[] hist = fw.Histories.GetHistories().Cast<History>().ToArray();
				Assert.Equal(new[] { "Met at fair", "Sent offer", "Met at fair", "Sent offer" }, hist.Select(h => h.Regarding));
				Assert.All(hist, h => Assert.Equal((int)SystemHistoryType.Call, h.HistoryType.ClearType));
				Assert.Equal(new[] { people[0].ID, people[1].ID, people[0].ID, people[1].ID },
					hist.Select(h => h.ContactList.Cast<Contact>().Single().ID));
				Assert.All(hist, h => Assert.Equal(acme.ID, h.CompanyList.Cast<Company>().Single().ID));

				Activity[] acts = fw.Activities.GetActivities().Cast<Activity>().ToArray();
				Assert.Equal(4, acts.Length);
				Assert.All(acts, a => Assert.Equal("Call", a.Type.Name));
				Assert.Equal(hist.Select(h => h.ContactList.Cast<Contact>().Single().ID),
					acts.Select(a => a.ActivityContacts.Cast<ActivityContact>().Single().Key));
				Assert.All(acts, a => Assert.Equal(acme.ID, a.GetCompaniesFromDB().Cast<Company>().Single().ID));

				Assert.Equal(new object[] { "Paris", "Lyon", "Paris", "Lyon" }, fw.Groups.GetGroups().Cast<Group>()
					.Select(g => Val(fw.Groups.GetFieldDescriptors(), g, "Group Name")));
			}
			finally
			{
				File.Delete(pad);
			}
		}

		/// <summary>
		/// The licence check asks the installed ACT! for its serial numbers; where there is none
		/// (no HKLM\SOFTWARE\Act here) no key is accepted.
		/// </summary>
		[Fact]
		public void WithoutAnInstalledACTNoKeyIsAccepted()
		{
			var e = Assert.Throws<MVException>(() => new ConnectorACT_7_8().validateLicEntry("ABC-123"));
			Assert.Equal(MVErrors.LIC_ACT_NOSERNOS, e.getErrNo());
		}
	}
}
