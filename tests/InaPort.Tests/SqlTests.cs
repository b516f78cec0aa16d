using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using com.peltatec.inaport.common;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.text;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using com.peltatec.utils.config;
using Xunit;
using Record = com.peltatec.inaport.db.text.Record;

namespace InaPort.Tests
{
	/// <summary>
	/// SQL databases: ODBC (ConnectorSystemDSN) against PostgreSQL through the DSN InaPortPG
	/// that .ci/run makes (database and login inaport on 127.0.0.1), and the connection strings
	/// of the connectors whose servers can't be had here.
	/// </summary>
	public class SqlTests
	{
		const string Dsn = "InaPortPG";

		static string Data(string name, [CallerFilePath] string src = "")
		{
			return Path.Combine(Path.GetDirectoryName(src), "data", name);
		}

		/// <summary>Runs the statement on the DSN; values go in as parameters (?).</summary>
		static void Exec(string sql, params object[] vals)
		{
			using (var con = new OdbcConnection("DSN=" + Dsn))
			{
				con.Open();
				var cmd = con.CreateCommand();
				cmd.CommandText = sql;
				foreach (object v in vals)
					cmd.Parameters.Add(new OdbcParameter { Value = v });
				cmd.ExecuteNonQuery();
			}
		}

		static List<string> Rows(string sql)
		{
			var rows = new List<string>();
			using (var con = new OdbcConnection("DSN=" + Dsn))
			{
				con.Open();
				var cmd = con.CreateCommand();
				cmd.CommandText = sql;
				using (var rdr = cmd.ExecuteReader())
				{
					while (rdr.Read())
					{
						var vals = new object[rdr.FieldCount];
						rdr.GetValues(vals);
						rows.Add(string.Join("|", vals));
					}
				}
			}
			return rows;
		}

		static ConnectorSystemDSN DsnCon()
		{
			var con = new ConnectorSystemDSN();
			con.setBaseServerName(Dsn);
			con.setBaseLoginName("inaport");
			con.setBasePassword("inaport");
			return con;
		}

		static IPRun_Profile Run(IPTableNode root, string srcSql)
		{
			string dir = Path.Combine(Path.GetTempPath(), "inaport-sql-" + Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			string config = Path.Combine(dir, "IPConfigData.xml");
			File.Copy(Data(Path.Combine("start", "IPConfigData.xml")), config);
			File.WriteAllText(Path.Combine(Application.StartupPath, "IPConfigDataFilePath.txt"), config, new UTF8Encoding(false));
			IPConfigData.getIPConfigData(config);
			var p = new IPProfileData();
			p.setRootNode(root);
			p.setSrcSQLString(srcSql);
			var run = new IPRun_Profile();
			run.setProfileData(p, Path.Combine(dir, "sql.ipp"));
			return run;
		}

		static IPTableNode Node(string table, int op, params string[] srcTarg)
		{
			var node = new IPTableNode(table, null);
			node.setOp(op);
			var map = new IPMapVec();
			for (int i = 0; i < srcTarg.Length; i += 2)
				map.addMap("", srcTarg[i], srcTarg[i + 1], 0, false, false, "");
			node.setInsertMap(map);
			node.setUpdateMap(map);
			return node;
		}

		/// <summary>PostgreSQL through Npgsql, the provider PhysDB knows it by.</summary>
		class NpgsqlCon : ConnectorSystemDSN
		{
			public override DbProviderFactory getProviderFactory() { return Npgsql.NpgsqlFactory.Instance; }
			public override string getDataConStrNET() { return "Host=127.0.0.1;Database=inaport;Username=inaport;Password=inaport"; }
		}

		/// <summary>
		/// The table list and a table's columns, as the profile editor and the target read them,
		/// through ODBC (no schema collections under Mono) and through Npgsql.
		/// </summary>
		[Fact]
		public void TablesAndColumnsAreReadThroughOdbcAndNpgsql()
		{
			Exec("DROP TABLE IF EXISTS ina_types; CREATE TABLE ina_types (id integer, name varchar(40), born timestamp, amount numeric(10,2))");
			// ODBC gives the .NET type of each column (a string is NCHAR), Npgsql the SQL type
			foreach (var con in new[] { Tuple.Create((ConnectorBase)DsnCon(), "NCHAR"), Tuple.Create((ConnectorBase)new NpgsqlCon(), "VARCHAR") })
			{
				PhysDB db = con.Item1.getPhysDB();
				var tables = new List<string>();
				foreach (IntToStr t in db.getTableSet())
					tables.Add(t.intStr);
				Assert.Contains("ina_types", tables);
				Assert.DoesNotContain("pg_class", tables);
				var cols = new List<string>();
				foreach (ITFieldSchema fs in db.getRecordSchema("ina_types"))
					cols.Add(fs.getProgFieldName() + " " + fs.getType() + (fs.getProgFieldName() == "name" ? " " + fs.getFldLength() : ""));
				Assert.Equal(new[] { "id INT32", "name " + con.Item2 + " 40", "born DATETIME", "amount DECIMAL" }, cols);
				Assert.Equal(4, db.queryDT("SELECT * FROM ina_types").Result.Columns.Count);
				db.close();
				// after close the next query connects again
				Assert.Equal(4, db.queryDT("SELECT * FROM ina_types").Result.Columns.Count);
				db.close();
			}
		}

		/// <summary>Test Connection in the SQL connector editors: true when the settings connect, false when refused.</summary>
		[Fact]
		public void TestConnectionSaysWhetherTheSettingsConnect()
		{
			Assert.True(DsnCon().getPhysDB().testConnection());
			var none = DsnCon();
			none.setBaseServerName("NoSuchDsn");
			Assert.False(none.getPhysDB().testConnection());
		}

		/// <summary>
		/// Stored procedures (dbexecsp, dbexecspres) on ODBC: the parameters are the provider's,
		/// given in ODBC's call syntax; NULL_VALUE goes in as NULL.
		/// </summary>
		[Fact]
		public void StoredProceduresRunOnOdbc()
		{
			Exec("DROP TABLE IF EXISTS ina_sp; CREATE TABLE ina_sp (code varchar(10))");
			Exec("CREATE OR REPLACE FUNCTION ina_add(p_code varchar) RETURNS integer AS "
				+ "'INSERT INTO ina_sp VALUES (p_code); SELECT count(*)::integer FROM ina_sp' LANGUAGE sql");
			PhysDB db = DsnCon().getPhysDB();
			db.execsp("{call ina_add(?)}", new List<DBEnums.DBParams> { new DBEnums.DBParams("p_code", "Z9") });
			db.execsp("{call ina_add(?)}", new List<DBEnums.DBParams> { new DBEnums.DBParams("p_code", "NULL_VALUE") });
			Assert.Equal(3, db.execspWithRet("{? = call ina_add(?)}", new List<DBEnums.DBParams> { new DBEnums.DBParams("p_code", "Y8") }));
			db.close();
			Assert.Equal(new[] { "Z9", "", "Y8" }, Rows("SELECT code FROM ina_sp"));
		}

		/// <summary>
		/// Behind the licence check: an ODBC source table into an ODBC target table, found by
		/// the index on code: A1 is there and is updated, B2 and C3 are inserted. The target's
		/// columns come through PhysDB.getRecordSchema, its rows for the index through queryAL.
		/// </summary>
		[Fact]
		public void AnOdbcRunUpdatesAndInsertsByIndex()
		{
			Exec("DROP TABLE IF EXISTS ina_src; CREATE TABLE ina_src (code varchar(10), name varchar(40), amount numeric(10,2))");
			Exec("DROP TABLE IF EXISTS ina_targ; CREATE TABLE ina_targ (code varchar(10) PRIMARY KEY, name varchar(40), amount numeric(10,2), note varchar(20))");
			foreach (object[] row in new[] { new object[] { "A1", "Ann O'Neil", 1.5m }, new object[] { "B2", "Bob", 2m }, new object[] { "C3", "Cid", 3.25m } })
				Exec("INSERT INTO ina_src (code, name, amount) VALUES (?, ?, ?)", row);
			Exec("INSERT INTO ina_targ (code, name, amount, note) VALUES (?, ?, ?, ?)", "A1", "Old", 0m, "kept");

			var node = Node("ina_targ", DBEnums.ROW_UPDATECREATE, "code", "code", "name", "name", "amount", "amount");
			node.getIndexSetup().setPKExpr("#[code]");
			var and = new IPVector();
			and.Add(new IPIndexMap("#code", "#[code]"));
			var userIdx = new IPVector();
			userIdx.Add(and);
			node.getIndexSetup().setUserIndexes(userIdx);

			// global variables in the source SQL, a number before a string
			var run = Run(node, "SELECT code, name, amount FROM ina_src WHERE amount >= glonum(\"minAmt\") AND code <> 'glostr(\"skip\")' ORDER BY code");
			IPConfigData.getIPConfigData().getTables().getGloVars().put(new GlobalVar("minAmt", GlobalVar.DOUBLE, 1.0));
			IPConfigData.getIPConfigData().getTables().getGloVars().put(new GlobalVar("skip", GlobalVar.STRING, "Z9"));
			// A1 matched; B2 and C3 had no match and were created: every record was written, none excluded
			Assert.Equal("Completed successfully", run.runLicensed(new InaportNoGui(), DsnCon(), DsnCon(), -1).Result);
			Assert.Equal(new[] { "A1|Ann O'Neil|1.50|kept", "B2|Bob|2.00|", "C3|Cid|3.25|" },
				Rows("SELECT code, name, amount, note FROM ina_targ ORDER BY code"));
		}

		/// <summary>
		/// Behind the licence check: the cp1252 CSV of the text tests into a PostgreSQL table;
		/// quotes and non-ASCII letters arrive as written, and a date as text goes into a date column
		/// (only text columns take a length from ODBC).
		/// </summary>
		[Fact]
		public void ACsvRunInsertsIntoPostgreSQL()
		{
			Exec("DROP TABLE IF EXISTS ina_csv; CREATE TABLE ina_csv (id integer, name varchar(40), city varchar(40), born date)");
			var src = new ConnectorText();
			src.setBaseServerName(Data(Path.Combine("textxml", "contacts_cp1252.csv")));
			src.setFieldDelimeter(Record.FD_SEMICOLON);
			src.setTextDelimeter(Record.TD_DOUBLEQ);
			src.setCharEncoding(CharEncoding.ENC_CP1252);

			var node = Node("ina_csv", DBEnums.ROW_INSERT, "Id", "id", "Name", "name", "City", "city");
			node.getInsertMap().addMap("\"2024-03-05\"", "", "born", 0, false, false, "");
			var run = Run(node, null);
			Assert.Equal("Completed successfully", run.runLicensed(new InaportNoGui(), src, DsnCon(), -1).Result);
			Assert.Equal(new[] { "1|Müller; Hans|Köln|2024-03-05", "2|Say \"hi\"|Zürich|2024-03-05" },
				Rows("SELECT id, name, city, to_char(born, 'YYYY-MM-DD') FROM ina_csv ORDER BY id"));
		}

		/// <summary>An Excel connector saved before it had the OLE DB version parameter.</summary>
		class OldExcel : ConnectorExcel
		{
			public OldExcel()
			{
				var kept = new ConfigHashtable();
				foreach (DictionaryEntry e in m_conParams)
				{
					if (!"oledbXclVersion".Equals(e.Key))
						kept.put((string)e.Key, (ConfigBase)e.Value);
				}
				m_conParams = kept;
			}
		}

		/// <summary>
		/// The connection strings the connectors of servers that can't be had here build from
		/// their parameters; an Excel connector without the OLE DB version keeps its Excel version.
		/// </summary>
		[Fact]
		public void ConnectorsBuildTheirConnectionStrings()
		{
			var sql = new ConnectorMSSQL();
			sql.setBaseServerName("db1\\SQL2019");
			sql.setBaseDatabaseName("crm");
			sql.setBaseLoginName("sa");
			sql.setBasePassword("p;w");
			Assert.Equal("Data Source=db1\\SQL2019;Initial Catalog=crm;Integrated Security=False;User ID=sa;Password=\"p;w\";Connect Timeout=15;Application Name=Inaport", sql.getDataConStr());
			sql.setUseWinAuth(true);
			Assert.Equal("Data Source=db1\\SQL2019;Initial Catalog=crm;Integrated Security=True;Connect Timeout=15;Application Name=Inaport", sql.getDataConStr());
			Assert.Equal("Data Source=db1\\SQL2019;Integrated Security=SSPI;Application Name=Inaport;Connect Timeout=15", sql.getServerSchemaConStr());

			var ora = new ConnectorOracle();
			ora.setBaseServerName("orcl");
			ora.setBaseLoginName("scott");
			ora.setBasePassword("tiger");
			ora.setUseOracle(true);
			Assert.Equal("Data Source=orcl;User Id=scott;Password=tiger;Connection Timeout=15", ora.getDataConStr());

			var acc = new ConnectorAccess();
			acc.setBaseServerName("C:\\data\\crm.accdb");
			Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\\data\\crm.accdb;", acc.getDataConStr());
			acc.setAccessVer(2);
			Assert.Equal("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\\data\\crm.accdb;", acc.getDataConStr());

			var xcl = new ConnectorExcel();
			xcl.setBaseServerName("C:\\data\\list.xlsx");
			Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\\data\\list.xlsx;Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=0\"", xcl.getDataConStr());
			var old = new OldExcel();
			old.setBaseServerName("C:\\data\\list.xlsx");
			old.setOledbVer(12);
			old.setOledbIMEX(1);
			Assert.Equal("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\\data\\list.xlsx;Extended Properties=\"Excel 12.0;HDR=Yes;IMEX=1\"", old.getDataConStr());
			Assert.Equal(4, old.getExcelVersion());
		}

		/// <summary>A date value goes into Access SQL as a date literal Access reads: #yyyy-MM-dd HH:mm:ss#.</summary>
		[Fact]
		public void AccessWritesDatesAsLiteralsItReads()
		{
			var schema = new ITRecordSchema();
			schema.addFieldSchema(new ITFieldSchema(0, 0, "born", "born", DBEnums.DataType.DATETIME, 0));
			ITField born = new ITRecord(schema).addField("born", new DateTime(2024, 3, 5, 14, 7, 9), true);
			Assert.Equal("#2024-03-05 14:07:09#", new ConnectorAccess().formatFieldForSQL(new StringBuilder(), born, false).ToString());
		}

		/// <summary>The SQL the Hubspot source takes apart; SQL it can't read is error 87518.</summary>
		[Fact]
		public void SqlIsTakenApartOrRefused()
		{
			SqlUtils.SqlElements e = SqlUtils.ParseSQLToElts("SELECT Name, [First Name] FROM [My Contacts] WHERE city = 'O''Hare' and age > 30");
			Assert.Equal("my contacts", e.TableName);
			Assert.Equal(new[] { "name", "first name" }, e.Fields);
			Assert.Equal(new[] { "city=O'Hare", "and", "age>30" }, e.WhereClause.ConvertAll(t => t.LogicalTerm ?? t.ToString()));
			var ex = Assert.Throws<DBRowException>(() => SqlUtils.ParseSQLToElts("DELETE FROM contacts"));
			Assert.Equal(87518, ex.getErrNo());
		}
	}
}
