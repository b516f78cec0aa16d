using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using com.peltatec.inaport.common;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.parser;
using com.peltatec.inaport.profile;
using com.peltatec.utils.config;
using Xunit;

namespace InaPort.Tests
{
    /// <summary>
    /// The program's start (Main, run as a process) and the unattended profile run.
    /// </summary>
    public class StartAndRunTests
    {
        static readonly string Data = DataDir();
        static readonly string Exe = Path.Combine(Path.GetDirectoryName(typeof(StartAndRunTests).Assembly.Location), "InaPort.exe");

        static string DataDir([CallerFilePath] string src = "")
        {
            return Path.Combine(Path.GetDirectoryName(src), "data", "start");
        }

        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ip-start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(Data, "IPConfigData.xml"), Path.Combine(dir, "IPConfigData.xml"));
            return dir;
        }

        /// <summary>
        /// A profile that logs its run to name.log beside it and chains to next, if given.
        /// </summary>
        static string WriteProfile(string dir, string name, string next, bool noChainOnError)
        {
            var p = new IPProfileData();
            p.setLoggingEnabled(true);
            p.setLogFileOp(IPProfileData.LOGOP_RUNDATA);
            p.setLogFileName(Path.Combine(dir, name + ".log"));
            p.setSrcConnectorName("src");
            p.setTargConnectorName("targ");
            if (next != null)
            {
                p.setRunAnotherTransform(true);
                p.setNextTransform(Path.Combine(dir, next + ".ipp"));
            }
            p.setNoChainOnError(noChainOnError);
            string file = Path.Combine(dir, name + ".ipp");
            ConfigManager.save(p, "IPProfileData", file);
            return file;
        }

        /// <summary>
        /// Runs InaPort.exe on the configuration in dir (through the pointer file beside the exe)
        /// and returns its exit code.
        /// </summary>
        static int RunMain(string dir, params string[] args)
        {
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(Exe), "IPConfigDataFilePath.txt"),
                Path.Combine(dir, "IPConfigData.xml"), new UTF8Encoding(false));
            var psi = new ProcessStartInfo("mono", "\"" + Exe + "\" " + string.Join(" ", args));
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.WorkingDirectory = dir;
            using (var proc = Process.Start(psi))
            {
                Assert.True(proc.WaitForExit(120000), "InaPort.exe did not end");
                return proc.ExitCode & 0xFF;
            }
        }

        [Fact]
        public void AnUnlicensedRunStopsAtTheLicenceCheck()
        {
            string dir = NewDir();
            string prof = WriteProfile(dir, "p1", null, false);

            Assert.Equal(255, RunMain(dir, prof));
            string log = File.ReadAllText(Path.Combine(dir, "p1.log"));
            Assert.Contains("Operation stopped with an error", log);
            Assert.Contains("No license file specified", log);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AFailedProfileChainsOnUnlessNoChainOnError(bool noChainOnError)
        {
            string dir = NewDir();
            string prof = WriteProfile(dir, "p1", "p2", noChainOnError);
            WriteProfile(dir, "p2", null, false);

            Assert.Equal(255, RunMain(dir, prof));
            Assert.Equal(!noChainOnError, File.Exists(Path.Combine(dir, "p2.log")));
        }

        /// <summary>
        /// Points the program (in this process and in InaPort.exe beside the tests) at the
        /// configuration in dir.
        /// </summary>
        static void UseConfig(string dir)
        {
            string config = Path.Combine(dir, "IPConfigData.xml");
            File.WriteAllText(Path.Combine(Application.StartupPath, "IPConfigDataFilePath.txt"), config, new UTF8Encoding(false));
            IPConfigData.getIPConfigData(config);
        }

        /// <summary>
        /// The file chosen in Tools - Configuration file (ConfigFileLocator) is the one loaded and
        /// saved from then on, also where the build wrote the pointer file beside the exe.
        /// </summary>
        [Fact]
        public void TheChosenConfigurationFileIsTheOneUsed()
        {
            UseConfig(NewDir());
            string chosen = Path.Combine(NewDir(), "IPConfigData.xml");
            IPConfigData.setConfigFilePath(chosen);
            Assert.Equal(chosen, IPConfigData.getConfigFilePath());
        }

        [Fact]
        public void CommandLineVariablesReachAnExpression()
        {
            string dir = NewDir();
            string prof = WriteProfile(dir, "p1", null, false);
            RunMain(dir, prof, "-sCity:Paris", "-nLimit:2", "-bFlag:true");

            // Main saves the configuration, with the variables, after the profile
            UseConfig(dir);
            var eval = new MathEvaluator();
            Assert.Equal("Paris", eval.evaluate(Parser.getParser().parse("glostr(\"City\")"), null));
            Assert.Equal(3.0, eval.evaluate(Parser.getParser().parse("glonum(\"Limit\") + 1"), null));
            Assert.Equal(true, eval.evaluate(Parser.getParser().parse("globool(\"Flag\")"), null));
        }

        /// <summary>
        /// Behind the licence check: people.csv (Ann/Paris, Bob/Lyon) copied to out.csv through
        /// one text table node with the given filter and insert map.
        /// </summary>
        [Theory]
        [InlineData("", "name", "Completed successfully")]
        [InlineData("#city == \"Paris\"", "name", "Completed - some records excluded")]
        [InlineData("", "nosuchfield", "Completed - with errors")]
        public void ARunReturnsItsResult(string filter, string mapFrom, string expected)
        {
            string dir = NewDir();
            UseConfig(dir);
            var src = new ConnectorText();
            src.setBaseServerName(Path.Combine(Data, "people.csv"));
            var targ = new ConnectorText();
            targ.setBaseServerName(Path.Combine(dir, "out.csv"));

            var node = new IPTableNode("out", null);
            node.setOp(DBEnums.ROW_INSERT);
            var map = new IPMapVec();
            map.addMap("", mapFrom, "name", 0, false, false, "");
            node.setInsertMap(map);
            var p = new IPProfileData();
            p.setRootNode(node);
            if (filter != "")
                p.getFilters().Add(new IPFieldFilter(filter, ""));
            var run = new IPRun_Profile();
            run.setProfileData(p, Path.Combine(dir, "p.ipp"));

            Assert.Equal(expected, run.runLicensed(new InaportNoGui(), src, targ, -1).Result);
        }
    }
}
