/*
 * Runs an org chart profile from start to finish and returns a result string. setProfileData must
 * come first, because doIt dereferences m_profile. doIt sets up optional user and event logging,
 * gets the license manager and fails fast on expiry. priv_doIt then resolves connectors, asks the
 * license manager which one is licensed and checks the license. runLicensed reads source records
 * into an in-memory OrgChart and writes it through the target's GMPhysDB. Errors from any stage
 * are caught in doIt, logged and turned into a stopped result.
 */
using System;
using System.IO;
using System.Threading;
using Thread = System.Threading.Thread;

using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.goldmine;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.parser;
using com.peltatec.inaport.ui;
using com.peltatec.inaport.license;

using com.peltatec.inaport.config;

using System.Windows.Forms;

using com.peltatec.utils;


using log4net;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.orgchart {
	/// <summary>
	/// Runs an org chart profile.
	/// </summary>
	public class OrgChart_Run : IOrgChartRunner {
		private static log4net.ILog dlog = LogManager.GetLogger("debug." + typeof(OrgChart_Run).FullName); 
		private static log4net.ILog userLog	= LogManager.GetLogger("user");

		private DateTime m_logStart;
		/// <summary>
		/// True only when the profile enables logging, its operation is not LOGOP_NONE and the file
		/// name is non-empty; it also guards the elapsed-time entries in runLicensed.
		/// </summary>
		private bool m_userLoggingEnabled = false;

		private DateTime m_start;
		private DateTime m_stop;

		/// <summary>
		/// The return values of its updateStatus and updateCallback are read as stop requests.
		/// </summary>
		private IUpdateOrgChartRun m_caller ;

		// you need these to evaluate records in both directions.
		private PhysDB m_targPhysDB;
		/// <summary>
		/// Kept in fields so that runLicensed's finally block can close both databases.
		/// </summary>
		private PhysDB m_srcPhysDB;

		/// <summary>
		/// The first and second entries of findLicensedCon's result.
		/// </summary>
		private com.peltatec.inaport.db.connectors.ConnectorBase m_licensedCon;
		private com.peltatec.inaport.db.connectors.ConnectorBase m_unLicCon;
		private bool m_isLicPro = false;

		private OrgChartProfile m_profile;
		private string m_profileFileName;
		private string m_logFileName;


		/// <summary>
		/// Set in doIt before priv_doIt runs, and priv_doIt depends on it.
		/// </summary>
		private IPLicenseMgr m_licMgr;


		public OrgChart_Run(){
		}


		public void setProfileData(OrgChartProfile orgChart, string fileName){
			m_profile = orgChart;
			m_profileFileName = fileName;
		}

		public async System.Threading.Tasks.Task<string> doIt(IUpdateOrgChartRun caller){
			m_caller = caller; 
			string retMsg = "";

			m_start = DateTime.Now;
			if (dlog.IsDebugEnabled) 
				dlog.Debug("doIT: started at " + m_start.ToString() + "  m_caller: " + m_caller.GetType().FullName);

			// Set the name of the thread assigned by the new(ish thread pool thread allocation in 1.1 Framework)
			// This will help when tracking down faults.
			Thread t = System.Threading.Thread.CurrentThread;
			// A thread's name can be set only once, so if it is already named the
			// InvalidOperationException is ignored.
			if (t != null) {
				try{
					t.Name = "IP_Run"; 
				}
				catch (System.InvalidOperationException){
				}
			}

			try{

				// For example, logging switched on but with LOGOP_NONE, or with an empty file
				// name, leaves user logging off.
				m_userLoggingEnabled = m_profile.isLoggingEnabled() && m_profile.getLogFileOp() != IPProfileData.LOGOP_NONE && !m_profile.getLogFileName().Equals("");
				if (m_userLoggingEnabled ){
					string fileExp = m_profile.getLogFileName();
					// The log name is an expression that ParserUtils resolves using the profile
					// file name.
					m_logFileName = ParserUtils.parseFileNameExpr(fileExp, m_profileFileName);
					Logging.setUserLogFile(m_logFileName, m_profile.appendToLog());

					// The banner is written only for the three run-level log operations; other
					// non-NONE operations get the log file without it.
					if (m_profile.getLogFileOp() == IPProfileData.LOGOP_RUN 
						|| m_profile.getLogFileOp() == IPProfileData.LOGOP_RUNDATA 
						|| m_profile.getLogFileOp() == IPProfileData.LOGOP_RUN_ALLDATA ){
						//save the start time for this logging session
						m_logStart = DateTime.Now;
						userLog.Info("============================================================================================");
						userLog.Info("");
						userLog.Info("Date:                 " + m_logStart.ToString("yyyy-MM-dd HH:mm:ss.fff zz"));
						userLog.Info("Profile:              " + m_profileFileName);
						userLog.Info("Connector:            " + m_profile.SrcConnectorName);
						userLog.Info("");
						userLog.Info("--------------------------------------------------------------------------------------------");

					}
				}



				if (m_profile.isEventLoggingEnabled())
					Logging.WriteEventLogInfo("Profile started at " + m_start.ToString("s") + Environment.NewLine + "File name: " + m_profileFileName);



				// First of all, check the license
				caller.updateStatus("Checking the license");
				// null makes getLicenseMgr use the configured file and reuse the cached manager
				// while that name is unchanged.
				m_licMgr = IPLicenseMgr.getLicenseMgr(null);
				// Only expiry is checked here; the full checks, including the connector, run in
				// priv_doIt.
				if (m_licMgr.isExpired())
					throw new MVException(33502);
				
				retMsg = await priv_doIt(caller); 

				if (m_profile.isEventLoggingEnabled())
					Logging.WriteEventLogInfo(
						"Profile completed at " + DateTime.Now.ToString("s")
						+ Environment.NewLine + "File name: " + m_profileFileName
						+ Environment.NewLine + "Result: " + retMsg);		

				if (dlog.IsDebugEnabled){
					String dMsg = "Profile completed at " + DateTime.Now.ToString("s");
					dMsg += Environment.NewLine + "File name: " + m_profileFileName;
					dMsg += Environment.NewLine + "Result: " + retMsg;		
					dlog.Debug("IPRun_Profile.doIt() : " + dMsg);
				}

			}

			catch(MVException mve) {
				// Both catch blocks do the same thing: event log, debug log, user log, a message
				// box only when the caller is a RunDialog, and RETSTR_BAD_STOPPED as the result,
				// so errors raised in the try never leave doIt.
				String eventLog_Msg = Logging.BuildExceptionMsg(mve);
				Logging.WriteEventLogError(eventLog_Msg);
				dlog.Fatal("doIt: fatal exception: " + eventLog_Msg);

				userLog.Fatal("");
				userLog.Fatal("\r\nOperation stopped with an error.\r\n\r\nError message:\r\n");
				userLog.Fatal(eventLog_Msg);
				userLog.Fatal("");
				userLog.Fatal("=======================================================");

				if ( m_caller is RunDialog) {
					MessageBox.Show(eventLog_Msg, "Inaport Unhandled Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				retMsg = InaPort.RETSTR_BAD_STOPPED;
			}
			catch(Exception e) {
				String eventLog_Msg = Logging.BuildExceptionMsg(e);
				Logging.WriteEventLogError(eventLog_Msg);
				dlog.Fatal("doIt: fatal exception: " + eventLog_Msg);

				userLog.Fatal("");
				userLog.Fatal("\r\nOperation stopped with an error.\r\n\r\nError message:\r\n");
				userLog.Fatal(eventLog_Msg);
				userLog.Fatal("");
				userLog.Fatal("=======================================================");

				if ( m_caller is RunDialog) {
					MessageBox.Show(eventLog_Msg, "Inaport Unhandled Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				retMsg = InaPort.RETSTR_BAD_STOPPED;
			}
			finally {
				// Runs after success or failure, including runs where no user log file was set.
				Logging.removeUserLogFile();

			}

			

			m_stop = DateTime.Now;
			if (dlog.IsDebugEnabled) 
				dlog.Debug("doIT: stopped at " + m_stop.ToString("s") + "   returning: " + retMsg);
			return retMsg;
		} // end: doIT

		/// <summary>
		/// Resolves connectors and runs the license checks that depend on them, then passes the
		/// allowed record count on to runLicensed.
		/// </summary>
		private async System.Threading.Tasks.Task<string> priv_doIt(IUpdateOrgChartRun caller){
			if (dlog.IsDebugEnabled) dlog.Debug("privDoIt:");


			int allowedRecCnt;

			ConnectorLibrary conLib = IPConfigData.getIPConfigData().getConnectorLibrary();

			caller.updateStatus("Opening source data");


			ConnectorBase srcCon = conLib.getConnector(m_profile.SrcConnectorName);
			// A missing source connector stops the run before any session is started.
			if (srcCon == null) {
				dlog.Fatal("*************************  srcCon is null");
				throw new MVException(MVErrors.DB_NOSOURECCONNECTOR);
			}

			ConnectorBase targCon = conLib.getConnector(m_profile.SrcConnectorName);

			if (dlog.IsDebugEnabled) {
				dlog.Debug("priv_doIt:  Source Connector  Name: " + srcCon.getName() + "   Type: " + srcCon.getTypeName());
				dlog.Debug("priv_doIt:  Target Connector  Name: " + targCon.getName() + "   Type: " + targCon.getTypeName());

			}

			// get these done first because the call to the license manager needs the connectors
			Funcs.startSession(srcCon, targCon, false, null);

			// check the license =================================

			caller.updateStatus("Checking the license against connectors");
			if (dlog.IsDebugEnabled) dlog.Debug("priv_doIt:  License checking  starting  -----------------------------------------------");

			// conns[0] is whichever connector the license covers and conns[1] the other; both are
			// null when neither qualifies.
			ConnectorBase[] conns = m_licMgr.findLicensedCon(srcCon, targCon);
			m_licensedCon = conns[0];
			m_unLicCon = conns[1];
			if (m_licensedCon == null)
				throw new MVException(86028);

			if (m_licensedCon == null)
				throw new MVException(86028);
			// Throws if the product, expiry, record allowance or the connector's key check fails.
			m_licMgr.checkLicense(m_licensedCon);

			// now check to see if the current license has a record count of zero - this can occur
			// if a user continues to carry on using an expired license
			allowedRecCnt = m_licMgr.getMaxRecCount(); // allows an eval license to behave
			// Zero means no records may be processed; -1 means no limit and is passed on as is.
			if (allowedRecCnt == 0)
				throw new MVException(33508);
			m_isLicPro = m_licMgr.isLicPro();
			if (dlog.IsDebugEnabled) dlog.Debug("priv_doIt:  License checking  completed  -----------------------------------------------");


			return await runLicensed(caller, srcCon, targCon, allowedRecCnt);
		} // end privDoit

		/// <summary>
		/// Everything after the licence check: the source is read into the chart, which is written
		/// to the GoldMine system of the target.
		/// </summary>
		internal async System.Threading.Tasks.Task<string> runLicensed(IUpdateOrgChartRun caller, ConnectorBase srcCon, ConnectorBase targCon, int allowedRecCnt){
			ITRecordSchema srcSchema;
			int readRetCode;
			int filCnt = 0;
			int readCnt = 0;
			int writeCnt = 0;
			// Once a caller return sets this to true, the remaining stages are skipped and the
			// result is RETSTR_USER_STOPPED.
			bool stopFlg = false;

			if (dlog.IsDebugEnabled) {
				dlog.Debug("priv_doIt:  Source intialisation  starting  =============================================================================");
			}
			
			// Prepares the source connector for a read with no UI before its physical database is
			// taken.
			srcCon.setInUI(false);
			srcCon.initConForRead();

			m_srcPhysDB = srcCon.getPhysDB();
			// Only connectors that support SQL are opened with the profile's SQL; the others go
			// straight to reading the schema.
			if (srcCon.supportsSQLInterface()){
				dlog.Debug("Source:  sql: " + m_profile.SQL);
				await m_srcPhysDB.openSource(m_profile.SQL, true);
			}
			srcSchema = await m_srcPhysDB.getSourceRecSchema();


			if (dlog.IsDebugEnabled) {
				dlog.Debug("priv_doIt:  Source intialisation  completed  =============================================================================");
			}

			//================ inits all the databases that are going to be used here. 
			caller.updateStatus("Initialising target database.");
			if (dlog.IsDebugEnabled) {
				dlog.Debug("priv_doIt:  Target intialisation  starting  =============================================================================");
			}
			m_targPhysDB = targCon.getPhysDB();
			if (dlog.IsDebugEnabled) {
				dlog.Debug("priv_doIt:  Target intialisation  completed  =============================================================================");
			}

			if (dlog.IsDebugEnabled) {
				dlog.Debug("priv_doIt:  Starting main run  =============================================================================");
			}

			// do the run
			caller.updateStatus("Running ...");

			ITRecord srcRec;

			try {

				// A stop requested here skips reading and writing, unless TreeOp is 2, where the
				// later status call replaces this value.
				stopFlg = caller.updateStatus("Opening source");
								
				// create the PTree datastructure
				OrgChart orgChart = new OrgChart(m_profile); 
				// initPTree must run before the existing chart or any source record is added.
				orgChart.initPTree();

				// if the profile says to delete the org charts, DO IT!
				// we have to zap the chart before any records are added to it.
				if ( (m_profile.TreeOp == 3) ||  (m_profile.TreeOp == 1)  ) {
					// TreeOp 1 and 3 clear the target's existing charts before anything is added;
					// the cast requires the target physical database to be a GMPhysDB.
					if (m_userLoggingEnabled) Logging.startElapsedLog(OrgChart_Run.userLog, "Delete existing org charts");

					((GMPhysDB)m_targPhysDB).clearTree(orgChart, caller);
					if (m_userLoggingEnabled) Logging.stopElapsedlog(OrgChart_Run.userLog);
				}

				// TreeOp 2 loads the existing chart into memory so that source records are added
				// to it; other values neither clear nor read.
				if (m_profile.TreeOp == 2) {
					stopFlg = caller.updateStatus("Reading existing Org Chart");
					if (dlog.IsDebugEnabled) dlog.Debug("privDoIt: reading existing org chart into memory	---------------------------");

					if (m_userLoggingEnabled) Logging.startElapsedLog(OrgChart_Run.userLog, "Read existing org chart");
					((GMPhysDB)(m_targPhysDB)).buildPTree(orgChart, caller);
					if (m_userLoggingEnabled) Logging.stopElapsedlog(OrgChart_Run.userLog);

					if (dlog.IsDebugEnabled) dlog.Debug("privDoIt: completed reading existing org chart		---------------------------");
				}

				if (!stopFlg) {
					caller.updateStatus("Reading source data and building Org Chart in memory ...");
					// ========================  now do the loop over the records
					// create a record according to the source schema
					srcRec = new ITRecord(srcSchema);
					readRetCode = await m_srcPhysDB.getFirstRec(srcRec);

					if (m_userLoggingEnabled) Logging.startElapsedLog(OrgChart_Run.userLog, "Read source records and add to PTree");
					// Ends at end of data (-1), when the allowance is reached, or on a stop
					// request. For example, an allowance of 10 stops after the tenth record, while
					// -1 reads until the data ends.
					while (readRetCode != -1 && (allowedRecCnt == -1 || readCnt < allowedRecCnt) && !stopFlg) {
						readCnt++;
						// A record the chart declines still counts as read; filCnt counts only the
						// declined ones.
						if (!orgChart.addRecord(srcRec))
							filCnt++; // record not taken into the chart

						readRetCode = await m_srcPhysDB.getNextRec(srcRec);
						// Progress is reported after each record, and its return value can end the
						// loop.
						stopFlg = caller.updateCallback(readCnt, writeCnt, filCnt);
					} // end outer while	reading loop

					if (m_userLoggingEnabled) Logging.stopElapsedlog(OrgChart_Run.userLog);
				} // end if checking if user wants to terminate

				if (!stopFlg) {
					// A stop requested during reading skips writing, and any clearing done earlier
					// is not undone.
					stopFlg = caller.updateStatus("Writing Org Chart to database ...");
					if (m_userLoggingEnabled) Logging.startElapsedLog(OrgChart_Run.userLog, "Write PTree to GoldMine");

					// write the org chart to the DB now
					((GMPhysDB)(m_targPhysDB)).writeOrgChart(orgChart, true, caller, readCnt, writeCnt, filCnt);
					if (m_userLoggingEnabled) Logging.stopElapsedlog(OrgChart_Run.userLog);
				}

			}
			catch (Exception e) {
				String msg = Logging.BuildExceptionMsg(e);
				dlog.Fatal(msg);
				// A bare throw keeps the original stack, and doIt turns the error into a stopped
				// result.
				throw;
			}

			finally {
				// Both databases are closed on every exit from the try, including user stops and
				// errors.
				m_srcPhysDB.close();
				m_targPhysDB.close();
			}



			// A stop request gives RETSTR_USER_STOPPED even if some stages already ran.
			if (!stopFlg)
				return InaPort.RETSTR_GOOD;
			else
				return InaPort.RETSTR_USER_STOPPED;
		} // end runLicensed


 

	} // end of run class
}
