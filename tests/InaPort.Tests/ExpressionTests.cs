/*
 * Tests the expression language end to end. Parser.getParser() turns text into a stack, and
 * MathEvaluator evaluates it, optionally against an ITRecord whose fields are read as #Name or
 * #[Name with spaces]. The tests cover functions, operators and dates, global variables kept in
 * the configuration, and name splitting with the prefix table. They also cover connector lookups
 * against a target set through TestSession and field-map instructions inside a licensed profile
 * run. Tests that need a configuration load a copy of the start data in a fresh temporary folder,
 * since global variables and tables come from IPConfigData.
 */
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.parser;
using com.peltatec.inaport.profile;
using Xunit;

namespace InaPort.Tests
{
    // Parser.getParser() is one shared instance that is not thread-safe: tests that parse share this collection
    [Collection("Parser")]
    public class ExpressionTests
    {
        private static object Eval(string expr, ITRecord rec = null)
        {
            // A fresh evaluator for each call, reading fields from rec when one is given.
            return new MathEvaluator().evaluate(Parser.getParser().parse(expr), rec);
        }

        private static ITRecord Rec()
        {
            var schema = new ITRecordSchema();
            int id = 0;
            foreach (var name in new[] { "Name", "Full Name", "A", "Qty" })
                schema.addFieldSchema(new ITFieldSchema(id, 20, ++id, name, name, DBEnums.DataType.VARCHAR, 0));
            var rec = new ITRecord(schema);
            rec.addField("Name", "peltatec");
            rec.addField("Full Name", "  Ann Lee ");
            rec.addField("A", "x");
            // Qty is stored from an int, so the expression can multiply it as a number.
            rec.addField("Qty", 4);
            return rec;
        }

        [Fact]
        public void NestedFunctionsAndFieldsEvaluateAgainstTheRecordWithoutConsumingTheStack()
        {
            var stack = Parser.getParser().parse("upper(left(#Name, 3)) & \"-\" & trim(#[Full Name]) & ntos(#Qty * 1.5, 1)");
            var eval = new MathEvaluator();
            // Trace: left of "peltatec" by 3 is "pel", which upper makes "PEL"; trim removes the
            // outer spaces; 4 * 1.5 = 6 with one decimal is "6.0". The same stack gives the same
            // result twice, so evaluate does not pop the parsed stack.
            Assert.Equal("PEL-Ann Lee6.0", eval.evaluate(stack, Rec()));
            Assert.Equal("PEL-Ann Lee6.0", eval.evaluate(stack, Rec()));
            var ex = Assert.Throws<MVException>(() => Eval("#Missing & \"x\"", Rec()));
            // A field the record does not have raises error 2590 rather than yielding an empty
            // value.
            Assert.Equal(2590, ex.getErrNo());
        }

        [Fact]
        public void IifEvaluatesOnlyTheChosenBranch()
        {
            // s2n("bad") throws, so reaching it would fail the test
            Assert.Equal("ok", Eval("iif(#A == \"x\", \"ok\", iif(1 = 1, s2n(\"bad\"), \"z\"))", Rec()));
            Assert.Equal("a", Eval("iif(#A == \"y\", s2n(\"bad\"), left(\"abc\", 1))", Rec()));
            // A condition that is not Boolean is rejected with a message naming the function and
            // the expected type.
            Assert.Equal("Incorrect argument type to function iif - expected Boolean", Assert.Throws<MVException>(() => Eval("iif(\"abc\", 1, 2)")).Message);
        }

        [Fact]
        public void OperatorsNumbersAndDates()
        {
            // mod(7, 3) is 1 and 2 ** 3 is 8, giving 9.0.
            Assert.Equal(9.0, Eval("mod(7, 3) + 2 ** 3"));
            // Adding 2 to a date adds two days, here across the end of a month with a leap day.
            Assert.Equal("20240301", Eval("dtos(date(2024, 2, 28) + 2)"));
            // = takes "ab" as equal to "abc" while == does not, so the two operators differ in how
            // much of the strings they compare.
            Assert.Equal(true, Eval("\"ab\" = \"abc\""));
            Assert.Equal(false, Eval("\"ab\" == \"abc\""));
            // Comparing a string with a number is an error, not a false result, and left with one
            // argument gives 2500.
            Assert.Equal(2520, Assert.Throws<MVException>(() => Eval("\"a\" < 1")).getErrNo());
            Assert.Equal(2500, Assert.Throws<MVException>(() => Eval("left(\"abc\")")).getErrNo());
        }

        static string TempConfig()
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ip-h19-" + System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            string config = System.IO.Path.Combine(dir, "IPConfigData.xml");
            System.IO.File.Copy(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(CallerFile()), "data", "start", "IPConfigData.xml"), config);
            return config;
        }

        /// <summary>Global variables live in the configuration's tables and are saved with it.</summary>
        [Fact]
        public void GlobalVariableIsSetAndReadThroughTheConfiguration()
        {
            string config = TempConfig();
            // Loading by path makes this the configuration that later getIPConfigData() calls
            // without an argument return.
            IPConfigData.getIPConfigData(config);
            // Trace: glonum with a value sets h3rate to 1.5 and returns it, and glonum with only
            // the name reads it back, so 1.5 + 1.5 * 1 = 3.0.
            Assert.Equal(3.0, Eval("glonum(\"h3rate\", 1.5) + glonum(\"h3rate\") * 1"));
            // A variable that was never set is an error (2570) rather than an empty value.
            Assert.Equal(2570, Assert.Throws<MVException>(() => Eval("glostr(\"h3none\")")).getErrNo());
            // The value reaches the copy only because it was persisted first; loading the copy
            // replaces the current configuration, and the variable is still there.
            IPConfigData.getIPConfigData().persistIPConfigData();
            string copy = System.IO.Path.ChangeExtension(config, "copy.xml");
            System.IO.File.Copy(config, copy);
            IPConfigData.getIPConfigData(copy);
            Assert.Equal(1.5, Eval("glonum(\"h3rate\")"));
        }

        [Fact]
        public void NamePartsUseThePrefixTableAndLastNameParticles()
        {
            var t = IPConfigData.getIPConfigData().getTables();
            // prefix, fname and lname read the configuration's name prefix table, so the defaults
            // are added to it first.
            foreach (var p in NameTableEntry.DefaultPrefixes)
                t.NamePref.Add(new NameTableEntry(p));
            const string name = "\"Dr Jan van der Berg\"";
            Assert.Equal("Dr", Eval("prefix(" + name + ")"));
            Assert.Equal("Jan", Eval("fname(" + name + ")"));
            // The lowercase particles van and der stay with the surname.
            Assert.Equal("van der Berg", Eval("lname(" + name + ")"));
            // the dot after a title is not a word of the name
            Assert.Equal("Jane", Eval("fname(\"Dr. Jane Doe\")"));
            // Neither "and" nor the second title counts as a middle name.
            Assert.Equal("", Eval("midName(\"Mr. and Mrs. John Smith\")"));
        }

        [Fact]
        public void ConnectorFunctionsWithoutTheirConnectorRaiseItsError()
        {
            // No target connector of these kinds is set, so each function raises its own error
            // number.
            Assert.Equal(2600, Assert.Throws<MVException>(() => Eval("slxGetOwner(\"bob\")")).getErrNo());
            Assert.Equal(2604, Assert.Throws<MVException>(() => Eval("msSetOwner(\"bob\")")).getErrNo());
            Assert.Equal(2606, Assert.Throws<MVException>(() => Eval("sfGetUserId(\"bob\")")).getErrNo());
        }

        [Fact]
        public void UnknownFunctionIsRejectedByTheParser()
        {
            // the parser wraps error 2557 in a ParseException
            Assert.Contains("nosuchfunc", Assert.Throws<ParseException>(() => Parser.getParser().parse("nosuchfunc(1)")).Message);
        }

        [Fact]
        public void DottedLogicalOperatorsParse()
        {
            Assert.Equal(true, Eval("(1 = 1) .and. .not. (1 = 2)"));
            Assert.Equal(true, Eval("(1 = 2) .or. (2 = 2)"));
        }

        [Fact]
        public void AndOrNeedAWordBoundary()
        {
            // orgname begins with "or" but is not split there, while the spaced "and" below is
            // still the operator.
            Assert.Equal("ORGNAME", Eval("upper(orgname)"));
            Assert.Equal(true, Eval("(1 = 1) and (2 = 2)"));
        }

        [Fact]
        public void MetaphoneKeepsHBeforeAVowel()
        {
            // In ahead the h sits between vowels and is kept, and the final d becomes t.
            Assert.Equal("aht", Eval("metaphone(\"ahead\")"));
            Assert.Equal("hm", Eval("metaphone(\"ham\")"));
        }

        [Fact]
        public void SalesLogixLookupsTakeTheirValuesAsParameters()
        {
            var con = new SalesLogixTests.SqliteSLX();
            var db = con.getPhysDB();
            // The list of lists names L1 as Title; the Mr item in L2 checks that the lookup stays
            // inside the named list.
            db.insert("CREATE TABLE PICKLIST (PICKLISTID TEXT, ITEMID TEXT, TEXT TEXT)");
            db.insert("INSERT INTO PICKLIST VALUES ('PICKLISTLIST', 'L1', 'Title'), ('L1', 'T1', 'Mr'), ('L1', 'T2', 'O''Neil'), ('L2', 'X9', 'Mr')");
            db.insert("CREATE TABLE CONTACT (CONTACTID TEXT, ACCOUNTID TEXT, LASTNAME TEXT, FIRSTNAME TEXT)");
            db.insert("INSERT INTO CONTACT VALUES ('C1', 'A1', 'Lee', 'Ann'), ('C2', 'A1', 'Lee', 'Bo')");
            // Target makes the connector the one the lookup functions use, and the finally resets
            // it to null for later tests.
            TestSession.Target(con);
            try
            {
                // The search ignores case, and the quote in the value needs no escaping, since the
                // value is passed as a parameter.
                Assert.Equal("T2", Eval("slxGetPickId(\"Title\", \"o'neil\")"));
                Assert.Equal("Mr", Eval("slxGetPickText(\"Title\", \"T1\")"));
                // A value that is not found gives the text NULL_VALUE, not an error.
                Assert.Equal("NULL_VALUE", Eval("slxGetPickId(\"Title\", \"Dr\")"));
                // With a first name, the match narrows to one of the two contacts of A1.
                Assert.Equal("C2", Eval("slxGetContactID(\"A1\", \"Lee\", \"Bo\")"));
                Assert.Equal("NULL_VALUE", Eval("slxGetContactID(\"A2\", \"Lee\")"));
            }
            finally
            {
                TestSession.Target(null);
            }
        }

        [Fact]
        public void SfEntFromIdNamesTheObjectByTheKeyPrefixOfTheId()
        {
            // The server describes two objects with key prefixes 001 and 003 and no fields, and
            // the connector below is pointed at it.
            using (var server = new SfdcServer(new Newtonsoft.Json.Linq.JObject { ["name"] = "Account", ["keyPrefix"] = "001", ["fields"] = new Newtonsoft.Json.Linq.JArray() },
                new Newtonsoft.Json.Linq.JObject { ["name"] = "Contact", ["keyPrefix"] = "003", ["fields"] = new Newtonsoft.Json.Linq.JArray() }))
            {
                var con = new ConnectorSfdc();
                con.setBaseServerName(server.Url);
                con.setBaseLoginName("admin");
                con.setBasePassword("pw");
                con.ConsumerKey = "ck";
                con.SecurityToken = "TOK";
                TestSession.Target(con);
                try
                {
                    // The ID starts with 003, so it names Contact; an ID whose prefix matches no
                    // described object gives NULL_VALUE.
                    Assert.Equal("Contact", Eval("sfEntFromID(\"0035g00000AbCdE\")"));
                    Assert.Equal("NULL_VALUE", Eval("sfEntFromID(\"a0B000000000001\")"));
                }
                finally
                {
                    TestSession.Target(null);
                }
            }
        }

        /// <summary>
        /// A profile run behind the licence check, people.csv (Ann/Paris, Bob/Lyon) into a text
        /// file: Ann's city gets recSplit(2), which sends her through twice (split 1 and 2), Bob's
        /// skipFld(), which leaves the field out.
        /// </summary>
        [Fact]
        public void InstructionsInAFieldMapSkipTheFieldAndSplitTheRecord()
        {
            string data = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(CallerFile()), "data", "start");
            string config = TempConfig(), dir = System.IO.Path.GetDirectoryName(config);
            IPConfigData.getIPConfigData(config);
            var src = new ConnectorText();
            src.setBaseServerName(System.IO.Path.Combine(data, "people.csv"));
            var targ = new ConnectorText();
            targ.setBaseServerName(System.IO.Path.Combine(dir, "out.csv"));
            var node = new IPTableNode("out", null);
            node.setOp(DBEnums.ROW_INSERT);
            var map = new IPMapVec();
            map.addMap("", "name", "name", 0, false, false, "");
            // This map has an expression and no source field, so what the expression returns
            // decides what reaches city.
            map.addMap("iif(#name == \"Bob\", skipFld(), recSplit(2))", "", "city", 0, false, false, "");
            node.setInsertMap(map);
            var p = new IPProfileData();
            p.setRootNode(node);
            var run = new IPRun_Profile();
            run.setProfileData(p, System.IO.Path.Combine(dir, "p.ipp"));
            Assert.Equal("Completed successfully", run.runLicensed(new com.peltatec.inaport.common.InaportNoGui(), src, targ, -1).Result);

            // the text target writes the fields a record has: Bob's line ends before the city
            Assert.Equal(new[] { "name,city", "Ann,1.0", "Ann,2.0", "Bob" }, System.IO.File.ReadAllLines(System.IO.Path.Combine(dir, "out.csv")));
        }

        /// <summary>
        /// The compiler fills src with the path of this source file, which locates the data folder
        /// beside it.
        /// </summary>
        static string CallerFile([System.Runtime.CompilerServices.CallerFilePath] string src = "") { return src; }
    }
}
