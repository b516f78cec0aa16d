using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Text;
using System.Windows.Forms;
using com.peltatec.inaport.common;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using Xunit;

namespace InaPort.Tests
{
	/// <summary>
	/// What the run's window decides: the fuzzy review dialog (a window run only).
	/// </summary>
	public class UiTests
	{
		static void Exec(string sql, params object[] vals)
		{
			using (var con = new OdbcConnection("DSN=InaPortPG"))
			{
				con.Open();
				var cmd = con.CreateCommand();
				cmd.CommandText = sql;
				foreach (object v in vals)
					cmd.Parameters.Add(new OdbcParameter { Value = v });
				cmd.ExecuteNonQuery();
			}
		}

		static ConnectorSystemDSN Pg()
		{
			var con = new ConnectorSystemDSN();
			con.setBaseServerName("InaPortPG");
			con.setBaseLoginName("inaport");
			con.setBasePassword("inaport");
			return con;
		}

		/// <summary>
		/// Behind the licence check, unattended: John Smith is only a possible fuzzy match of Jon
		/// Smyth and Jonathan Smith (review of possible matches asked for), so the run must not
		/// open the review dialog but take the no-review path: no match, a new row.
		/// </summary>
		[Fact]
		public void AnUnattendedRunDoesNotReviewFuzzyMatches()
		{
			Exec("DROP TABLE IF EXISTS ina_fuzzy; CREATE TABLE ina_fuzzy (code varchar(10) PRIMARY KEY, name varchar(40))");
			Exec("INSERT INTO ina_fuzzy (code, name) VALUES ('C1', 'Jonathan Smith'), ('C2', 'Jon Smyth')");
			string dir = Path.Combine(Path.GetTempPath(), "inaport-ui-" + Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			string config = Path.Combine(dir, "IPConfigData.xml");
			File.WriteAllText(config, "<IPConfigData className=\"com.peltatec.inaport.config.IPConfigData\"><version>1</version></IPConfigData>");
			File.WriteAllText(Path.Combine(Application.StartupPath, "IPConfigDataFilePath.txt"), config, new UTF8Encoding(false));
			IPConfigData.getIPConfigData(config);
			File.WriteAllText(Path.Combine(dir, "src.csv"), "code,name\nX1,John Smith\n");
			var src = new ConnectorText();
			src.setBaseServerName(Path.Combine(dir, "src.csv"));

			var node = new IPTableNode("ina_fuzzy", null);
			node.setOp(DBEnums.ROW_UPDATECREATE);
			var map = new IPMapVec();
			map.addMap("", "code", "code", 0, false, false, "");
			map.addMap("", "name", "name", 0, false, false, "");
			node.setInsertMap(map);
			node.setUpdateMap(map);
			IPTableIndexes ix = node.getIndexSetup();
			ix.setPKExpr("#[code]");
			ix.setMatchType(IPTableIndexes.MATCHTYPE_FUZZY);
			ix.setClusterMap(new IPIndexMap("", ""));
			ix.setFuzzyMap(new IPIndexMap("#name", "#[name]"));
			ix.setFuzzyLower(0.6);
			ix.setFuzzyUpper(0.99);
			ix.setUserReview(TableIndexFuzzy.USERREVIEW_PROB);
			var p = new IPProfileData();
			p.setRootNode(node);
			var run = new IPRun_Profile();
			run.setProfileData(p, Path.Combine(dir, "fuzzy.ipp"));

			Assert.Equal("Completed - some records excluded", run.runLicensed(new InaportNoGui(), src, Pg(), -1).Result);
			var codes = new List<string>();
			using (var con = new OdbcConnection("DSN=InaPortPG"))
			{
				con.Open();
				var cmd = con.CreateCommand();
				cmd.CommandText = "SELECT code FROM ina_fuzzy ORDER BY code";
				using (var rdr = cmd.ExecuteReader())
					while (rdr.Read())
						codes.Add(rdr.GetString(0));
			}
			Assert.Equal(new[] { "C1", "C2", "X1" }, codes);
		}
	}
}
