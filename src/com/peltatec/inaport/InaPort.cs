/*
 * Starts the program: it reads command-line switches and app settings, loads the shared
 * configuration, and then either opens the main window or runs profile files without a window. A
 * profile file argument selects the windowless path. With no profile argument, the window is shown
 * and the exception handlers may show dialogs. Switches -s, -n and -b become global variables,
 * which are stored in the configuration tables before anything runs. In windowless mode each pass
 * loads a profile, runs it, saves the configuration and maps the result string to an exit code. It
 * then either follows a chain to the next profile or repeats the first one on a timed loop.
 */
using com.peltatec.inaport.db.goldmine;
using com.peltatec.inaport.enums;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.config;
using com.peltatec.inaport.IPExtension;
using com.peltatec.inaport.ui;
using com.peltatec.inaport.common;
using com.peltatec.utils;
using com.peltatec.utils.config;
using com.peltatec.inaport.profile;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Collections;
using log4net;
using System.Configuration;
using com.peltatec.inaport.orgchart;

namespace com.peltatec.inaport
{
    static class InaPort
    {
        public const string EXPDATE = "2018-02-28";

        /// <summary>
        /// Negative codes mean the run stopped, 0 is a clean finish, and positive codes mean it
        /// finished with excluded records or errors; the run loop maps each RETSTR_ string to one
        /// of these.
        /// </summary>
        public const int RETCODE_BAD_NOCONFIG = -2;		//= 'Stopped because could not load the Configuration file'
        public const int RETCODE_BAD_STOPPED = -1;		//= 'Stopped due to errors'
        public const int RETCODE_GOOD = 0;
        public const int RETCODE_GOOD_WITHEX = 1;
        public const int RETCODE_GOOD_ERRORS = 2;

        // This is to support profiles that were written so as to have the GUI popup a message
        // and prompt the user to choose "Continue execution" or "Stop Execution"
        // in place of a prompt for a CSV file.  The NoGUI version’s return code will need to
        // tell the wrapper to exit.
        public const string RETSTR_BAD_NOCONFIG = "Stopped because could not load the Configuration file";
        public const string RETSTR_BAD_STOPPED = "Stopped due to errors";
        /// <summary>
        /// A user stop ends with RETCODE_BAD_STOPPED, as a run stopped by errors does.
        /// </summary>
        public const string RETSTR_USER_STOPPED = "Stopped by user";
        public const string RETSTR_GOOD = "Completed successfully";
        public const string RETSTR_GOOD_EXC = "Completed - some records excluded";
        public const string RETSTR_GOOD_ERRORS = "Completed - with errors";
        // *************** LOGGING***************
        private static log4net.ILog dlog;
        /// <summary>
        /// User-facing log that gets a block of text at each profile load and after each pass.
        /// </summary>
        private static log4net.ILog m_userLog;

        private static void initSys()
        {
        }

        public static void shutdownSys()
        {
        }

        static string NL = Environment.NewLine;

		/// <summary>
		/// STAThread is needed for the Windows Forms window. The corrupted-state attribute lets the
		/// catch blocks below also see exceptions such as access violations.
		/// </summary>
		[STAThread]
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, ControlAppDomain = true)]
        public static void Main(string[]	args)
		{
			string			fName, cArg, argLetter, argData;
			int				i1, colonPos;
			bool			hasGUI = false;
			bool			runAnother = false;
			Tables			cfgTables;
			int	retCode = RETCODE_GOOD;
			String retStr = RETSTR_GOOD;
            bool noChainOnError = false;
			ArrayList		gVarList;
			IEnumerator		gVarIter;
			GlobalVar		gVar;
            IPConfigData configData;
            bool runLoop = false;
            int delaySecs = 30;
            int stopHours = 18;
            string LoopProfile = null;

			// Both handlers start with UI_Allowed false, so they cannot show dialogs unless GUI
			// mode is chosen later.
			IPUnhandledExceptionHandler UE_Handler = new IPUnhandledExceptionHandler(false);	// Add an unhandled exception handler                                                                            
			System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UE_Handler.OnUnhandledException);	// Add an UnhandledException handler

			IPThreadExceptionHandler TH_Handler = new IPThreadExceptionHandler(false);	// Add an unhandled exception handler for windows Threads
			Application.ThreadException += new ThreadExceptionEventHandler(TH_Handler.OnThreadException);

			Thread.CurrentThread.Name = "IP_Main";
            //***** LOGGING*****
            Logging.Init(Properties.Settings.Default.LogConfigLocation);
			//***** LOGGING*****
			dlog = LogManager.GetLogger ("debug."+typeof(InaPort).FullName);
            m_userLog = Logging.getUserLog();

			fName = null;
            try
			{
				// Process and verify the passed argumnets
				gVarList = new ArrayList();
				fName = "";

                // Set defaults from settings if not set in the command line
                runLoop = Convert.ToBoolean(ConfigurationManager.AppSettings["RunLoopEnabled"]);
                delaySecs = Convert.ToInt32(ConfigurationManager.AppSettings["RunLoopDelaySecs"]);
                stopHours = Convert.ToInt32(ConfigurationManager.AppSettings["RunLoopStopHours"]);


                // Arguments are read in order; a later profile argument replaces an earlier one in
                // both fName and LoopProfile.
                for (i1 =0; i1 < args.Length; i1++)
				{
					cArg = args[i1];
					if (cArg.EndsWith(".ipi") || cArg.EndsWith(".ipe") 
						|| cArg.EndsWith(".ipo") || cArg.EndsWith(".ipc")
                        || cArg.EndsWith(".ipp"))
					{
						fName = cArg;
                        // Kept apart from fName because chaining overwrites fName; looping reruns
                        // this one.
                        LoopProfile = cArg;
                    }
					else if (cArg.StartsWith("-rl"))
					{
                        // The delay and stop hour are read from the same settings as the defaults,
                        // so this switch only turns looping on.
                        runLoop = true;
                        delaySecs = Convert.ToInt32(ConfigurationManager.AppSettings["RunLoopDelaySecs"]);
                        stopHours = Convert.ToInt32(ConfigurationManager.AppSettings["RunLoopStopHours"]);
                        
                    }
                    else if (cArg.StartsWith("-nl"))
                    {
                        Logging.EnableEventLogging(false);
						
					}
					else if (cArg.StartsWith("-df="))
					{
						Logging.setDebugLogFile(cArg.Substring(4));
					}
					else if (cArg.StartsWith("-s") || cArg.StartsWith("-n") 
						|| cArg.StartsWith("-b"))
					{
						// The form is -<type><name>:<value>; e.g. "-nRate:2.5" gives colonPos 6,
						// name "Rate" and value 2.5.
						colonPos = cArg.IndexOf(':');
						if (colonPos == -1)
						{
							throw new MVException(MVErrors.IP_BADPARAMS, new string[] { cArg });
						}
						argLetter = cArg.Substring(2, colonPos-2);
						argData = cArg.Substring(colonPos+1);
						if (cArg.StartsWith("-s"))
							gVarList.Add(new GlobalVar(argLetter, (int) LDataTypes.stringType, argData));
						else if (cArg.StartsWith("-n"))
							gVarList.Add(new GlobalVar(argLetter, (int) LDataTypes.numType, System.Convert.ToDouble(argData)));
						else if (cArg.StartsWith("-b"))
							gVarList.Add(new GlobalVar(argLetter, (int) LDataTypes.boolType, System.Convert.ToBoolean(argData)));
					}
				}
                // Each argument is prefixed by a space; the string is used only in the debug log.
                string cmdLine = "";
                for (int i2 = 0; i2 < args.Length; i2++)
                {
                    cmdLine += " " + args[i2];
                }
				// No profile argument means interactive mode, and only then may the exception
				// handlers show dialogs.
				if (String.IsNullOrEmpty(fName))
				{
                    hasGUI = true;
					UE_Handler.UI_Allowed = true;
					TH_Handler.UI_Allowed = true;
				}
				if (dlog.IsDebugEnabled || dlog.IsInfoEnabled)
				{
                    dlog.Debug(Logging.BuildLogStartMsgNoIPConfig("debug", true));
					dlog.Debug("Command line:  " + cmdLine + "   HaveGUI = " + hasGUI.ToString() + " Environment.UserInteractive: " +
                        Environment.UserInteractive.ToString());
				}
				// Load the Config Data, then load the tables inside and spin off the Always processes
				configData = null;
				// Load failures are only logged here; the null checks below decide what happens
				// next.
				try
				{
					if (dlog.IsDebugEnabled)
						dlog.Debug("Main: about to load IPConfigData");
					configData = IPConfigData.getIPConfigData();
					if (dlog.IsDebugEnabled)
						dlog.Debug("Main: back from load IPConfigData");
				}
				catch (MVException me)
				{
					dlog.Fatal("***** Exception trying to load IPConfigData file");
					dlog.Fatal(Logging.BuildExceptionMsg(me));
				}
				catch (Exception e) {
					dlog.Fatal("***** Exception trying to load IPConfigData file");
					dlog.Fatal(Logging.BuildExceptionMsg(e));
				}
				// In GUI mode the user can point to a configuration file, and loading is tried
				// once more; if the dialog is cancelled, configData stays null.
				if (configData == null && hasGUI)
				{
					MessageBox.Show("Inaport was unable to load the Configuration file.\nIt may not exist, or may be corrupted\n", "Inaport Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					ConfigFileLocator cfl = new ConfigFileLocator();
					if (cfl.ShowDialog() == DialogResult.OK)
						configData = IPConfigData.getIPConfigData();
				}
				// Without a configuration both modes stop here, and the outer catch sets
				// RETCODE_BAD_STOPPED.
				if (configData == null)
				{
					throw new MVException(MVErrors.CONF_NOTLOADED);
				}
                // Recover the Tables object, and set the globalVars in it

                cfgTables = configData.getTables();
				// Global variables from the command line are put into the loaded tables, so every
				// profile run in this process sees them.
				gVarIter = gVarList.GetEnumerator();
				while (gVarIter.MoveNext())
				{
					gVar = (GlobalVar) gVarIter.Current;
					cfgTables.getGloVars().put(gVar);
				}

                if (dlog.IsDebugEnabled)
                    dlog.Debug("Main: loaded glovars");

                IPExtensionManager ipem = IPExtensionManager.GetIPExtensionManager();

				if (hasGUI)
				{
					if (dlog.IsDebugEnabled)
						dlog.Debug("Main: about to create new instance of InaportGUIJS");
					InaportGUIJS runGUI = InaportGUIJS.getHandle();

					if (dlog.IsDebugEnabled)
						dlog.Debug("Main: about to run main window");
					// Blocks until the main window closes; retCode stays RETCODE_GOOD unless an
					// exception escapes.
					Application.Run(runGUI);
				}
				else
				{

					retCode = RETCODE_GOOD;
					// Each pass runs fName once; the loop goes on while chaining or looping asks
					// for another pass.
					do
					{
						// Process loop run
						runAnother = false;
                        dlog.Info("\nMain: checking file  " + fName);
                        // Only a .ipp file is loaded and run here; for other extensions retStr
                        // keeps its value and the result mapping still runs.
                        if (Path.GetExtension(fName).Equals(".ipp"))
                        {
                            IUserPromptable iup = new InaportNoGui();

                            if (dlog.IsDebugEnabled)
                                dlog.Debug("Main: Loading profile: " + fName);
                            m_userLog.Info(NL+NL + "Main: Loading profile file: " + fName + NL);
                            // The file's contents decide which runner is used: a standard profile
                            // or an org chart profile.
                            object Whoami = ConfigManager.load(fName, typeof(IPProfileData));
                            if (Whoami is IPProfileData)
                            {
                                IPProfileData ipp = (IPProfileData)Whoami;
                                // Read only from standard profiles; after an org chart pass the
                                // value from an earlier pass stays in effect.
                                noChainOnError = ipp.getNoChainOnError();
                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: Profile Loaded  noChainOnError = " + noChainOnError.ToString());


                                IPRun_Profile prunner = new IPRun_Profile();
                                // Set the profile data and go run it
                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: Setting Profile Data");
                                ipp.setRunCount(0);
                                prunner.setProfileData(ipp, fName);
                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: Running profile: " + fName);
                                try
                                {
                                    var task = prunner.doIt(iup);
                                    // GetResult throws the run's own exception (3005 below), not an AggregateException
                                    retStr = task.GetAwaiter().GetResult();
                                }
                                catch (MVException mve2)
                                {
                                    // Error 3005 is absorbed here only when
                                    // ChainIgnoreNoSrcFile is set; otherwise it is rethrown.
                                    // When absorbed, retStr keeps its previous value.
                                    if (mve2.getErrNo() == MVErrors.SRCF_NOFILESFOUND)
                                    {
                                        if (ipp.getChainIgnoreNoSrcFile())
                                        {
                                            if (dlog.IsDebugEnabled)
                                                dlog.Debug("Main: no source file error, being ignored");
                                        }
                                        else
                                            throw mve2;
                                    }
                                    else
                                        throw mve2;
                                }
                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: Completed profile: " + fName + " Return string: " + retStr);
                                // The configuration is saved after each profile, before the next
                                // one in a chain or loop starts.
                                IPConfigData.getIPConfigData().persistIPConfigData();

                                runAnother = ipp.getRunAnotherTransform();
                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: Checked for another Profile: runAnother = " + runAnother.ToString());
                                // "No file" is the name shown in the user log when nothing
                                // follows; looping replaces any chained name with the first
                                // profile.
                                fName = "No file";
                                if (runAnother) fName = ipp.getNextTransform();
                                if (runLoop) fName = LoopProfile;

                            }
                            else if (Whoami is OrgChartProfile)
                            {
                                OrgChartProfile ocp = (OrgChartProfile)Whoami;

                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: org Chart Profile Loaded");


                                OrgChart_Run ocrunner = new OrgChart_Run();
                                // Set the profile data and go run it
                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: Setting Profile Data");
                                ocrunner.setProfileData(ocp, fName);
                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: Running profile: " + fName);

                                // Wait wraps a failure in AggregateException, so a no-source-file
                                // error here is not absorbed and goes to the general catch.
                                var task = ocrunner.doIt(iup);
                                task.Wait();
                                retStr = task.Result;

                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: Completed profile: " + fName + " Return string: " + retStr);

                                IPConfigData.getIPConfigData().persistIPConfigData();

                                runAnother = ocp.getRunAnotherTransform();
                                if (dlog.IsDebugEnabled)
                                    dlog.Debug("Main: Checked for another Profile: runAnother = " + runAnother.ToString());
                                // Looping overrides chaining here too: the next pass always
                                // reruns the original profile.
                                fName = "No file";
                                if (runAnother) fName = ocp.getNextTransform();
                                if (runLoop) fName = LoopProfile;

                            }
                        }
                        // For example, "Completed - with errors" gives 2. A string that matches
                        // none of these leaves retCode as it was after the previous pass.
                        if (retStr.Equals(RETSTR_GOOD))
                            retCode = RETCODE_GOOD;
                        else if (retStr.Equals(RETSTR_GOOD_EXC))
                            retCode = RETCODE_GOOD_WITHEX;
                        else if (retStr.Equals(RETSTR_GOOD_ERRORS))
                            retCode = RETCODE_GOOD_ERRORS;
                        else if (retStr.Equals(RETSTR_BAD_STOPPED) || retStr.Equals(RETSTR_USER_STOPPED))
                            retCode = RETCODE_BAD_STOPPED;
                        // Only a stopped result breaks a chain, and only when the profile asks for
                        // it; "with errors" still chains.
                        if ((runAnother && retCode == RETCODE_BAD_STOPPED) && noChainOnError)
                        {
                            runAnother = false;
                        }
                        if (runLoop)
                        {
                            // With a stop hour of 18, a pass ending at 17:59 sleeps and runs
                            // again, while one ending at 18:00 ends looping; a pending chain still
                            // continues.
                            if (DateTime.Now.Hour >= stopHours)
                                runLoop = false;
                            else
                            {
                                dlog.DebugFormat("main: sleeping for {0} seconds  ----------------------", (delaySecs*1000));
                                // Thread.Sleep takes milliseconds, hence the multiplication.
                                Thread.Sleep(delaySecs * 1000);
                            }
                        }
                        m_userLog.Info(NL + NL + "Main: Profile completed with result: " + retStr + NL +
                            "No chain on error is : " + noChainOnError.ToString() + NL +
                            "Run another is : " + runAnother.ToString() + NL +
                            "RunLoop is " + runLoop.ToString() + NL +
                            "Next profile name is : " + fName);
                    }
                    while (runAnother || runLoop);

					shutdownSys();
					dlog.Info("\nInaport: run completed");
				}
			}
			catch (MVException mve)
			{
				// The profile name is appended when known, and the message goes to the debug log,
				// the event log and, in GUI mode, a dialog.
				String buf = Logging.BuildExceptionMsg(mve);
				if (!String.IsNullOrEmpty(fName))
					buf += Environment.NewLine + "Profile: " + fName;
				dlog.Fatal(buf);
				Logging.WriteEventLogError(buf);
				
                if (hasGUI)	
				{
					MessageBox.Show(buf, "Inaport Unhandled Exception",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				retCode = RETCODE_BAD_STOPPED;
			}
			catch (Exception e)
			{
				String buf = Logging.BuildExceptionMsg(e);
				if (!String.IsNullOrEmpty(fName))
					buf += Environment.NewLine + "Profile: " + fName;
				dlog.Fatal(buf);
				Logging.WriteEventLogError(buf);
				if (hasGUI)		
				{
					MessageBox.Show(buf, "Inaport Unhandled Exception",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				retCode = RETCODE_BAD_STOPPED;
			}
			finally
			{
				// Runs on every exit path, including after the catch blocks have set retCode.
				GM.UnloadBDE();
                // Both are set, and Exit ends the process with retCode even if other foreground
                // threads are still running.
                Environment.ExitCode = retCode;
                Process proc = Process.GetCurrentProcess();
                // The process's threads are written to the debug log before exit.
                foreach (ProcessThread t in proc.Threads)
                {
                    // Mono lists the threads without their details (null entries)
                    if (t != null)
                    dlog.DebugFormat("ProcessThread id: {0}  State: {1}  BasePri: {2}  CurrentPri: {3}", 
                        t.Id, t.ThreadState, t.BasePriority, t.CurrentPriority);
                }
                Environment.Exit(retCode);
            }
		}
	}
}
