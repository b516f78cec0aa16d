using System;
using System.Collections;
using System.Threading.Tasks;
using Thread = System.Threading.Thread;

using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.license;
using com.peltatec.inaport.parser;
using com.peltatec.utils;

using log4net;

namespace com.peltatec.inaport.profile
{
	/// <summary>
	/// Runs an import profile: reads the source records, adds the new fields, filters and
	/// transforms them, and passes each one down the table tree of the target, whose logical
	/// tables map, match and write it. The result is one of InaPort's RETSTR_ strings.
	/// </summary>
	public class IPRun_Profile : IRunProfile
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(IPRun_Profile).FullName);
		private static ILog userLog = LogManager.GetLogger("user");

		private const string RETSTR_BAD_STOPPED = InaPort.RETSTR_BAD_STOPPED;
		private const string RETSTR_USER_STOPPED = InaPort.RETSTR_USER_STOPPED;
		private const string RETSTR_GOOD = InaPort.RETSTR_GOOD;
		private const string RETSTR_GOOD_EXC = InaPort.RETSTR_GOOD_EXC;
		private const string RETSTR_GOOD_ERRORS = InaPort.RETSTR_GOOD_ERRORS;

		private static IndexCacheManager m_indexCacheMgr;
		/// <summary>Set by a field map that gave recSplit: the record goes through the tables again.</summary>
		internal static bool RecSplitAgain;

		private IPProfileData m_profile;
		private string m_profileFileName;
		private IUpdateCallback m_caller;
		private bool m_uiActive;

		private IPLicenseMgr m_licMgr;
		private bool m_isLicPro = false;

		private ConnectorBase m_srcCon;
		private ConnectorBase m_targCon;
		private PhysDB m_srcPhysDB;
		private PhysDB m_targPhysDB;
		private bool m_inTrans = false;

		private bool m_userLoggingEnabled = false;
		private string m_logFileName;
		private MathEvaluator m_evaluator;
		private ArrayList m_filters;		// parsed filter expressions (Stack), in profile order
		private ArrayList m_filterExprs;	// their text
		private ITableLogical m_tableLog;	// table the records are logged to, if the profile asks

		private DateTime m_start;
		private int m_readCnt, m_writeCnt, m_skippedCnt, m_filteredCnt, m_dataErrCnt, m_noMatchCnt, m_multMatchCnt;

		// what happened to the current record on its way down the tree
		private bool m_recWritten, m_recSkipped, m_recNoMatch, m_recMultMatch, m_recDataErr;
		private string m_recReason;
		private DBRowException m_rowErr;	// the current source row could not be read

		public IPRun_Profile()
		{
		}

		public void setProfileData(IPProfileData profileData, string fileName)
		{
			m_profile = profileData;
			m_profileFileName = fileName;
		}

		public IPProfileData getProfileData()
		{
			return m_profile;
		}

		/// <summary>
		/// The index cache of the current run; the physical tables build their index managers
		/// through it (TableIndexManager) when the run initialises them.
		/// </summary>
		public static IndexCacheManager getIndexCacheManager()
		{
			return m_indexCacheMgr;
		}

		/// <summary>
		/// Runs the profile to its end before returning. Error 3005 (no source files) is the one
		/// error left to the caller, which decides whether a chain goes on; it is thrown here, not
		/// inside the returned task, so that the caller catches it as an MVException.
		/// </summary>
		public Task<string> doIt(IUpdateCallback caller)
		{
			string retMsg = run(caller).GetAwaiter().GetResult();
			return Task.FromResult(retMsg);
		}

		private async Task<string> run(IUpdateCallback caller)
		{
			m_caller = caller;
			m_uiActive = caller is System.Windows.Forms.Form;	// the run dialog
			string retMsg = "";
			m_start = DateTime.Now;
			if (dlog.IsDebugEnabled)
				dlog.Debug("doIt: started at " + m_start.ToString() + "  caller: " + caller.GetType().FullName);

			Thread t = Thread.CurrentThread;
			if (t != null && t.Name == null)
				t.Name = "IP_Run";

			try
			{
				m_userLoggingEnabled = m_profile.isLoggingEnabled() && m_profile.getLogFileOp() != IPProfileData.LOGOP_NONE
					&& !m_profile.getLogFileName().Equals("");
				if (m_userLoggingEnabled)
				{
					m_logFileName = ParserUtils.parseFileNameExpr(m_profile.getLogFileName(), m_profileFileName);
					Logging.setUserLogFile(m_logFileName, m_profile.appendToLog());
					if (logsRun())
					{
						userLog.Info("============================================================================================");
						userLog.Info("");
						userLog.Info("Date:                 " + m_start.ToString("yyyy-MM-dd HH:mm:ss.fff zz"));
						userLog.Info("Profile:              " + m_profileFileName);
						userLog.Info("Source connector:     " + m_profile.getSrcConnectorName());
						userLog.Info("Target connector:     " + m_profile.getTargConnectorName());
						userLog.Info("");
						userLog.Info("--------------------------------------------------------------------------------------------");
					}
				}

				if (m_profile.isEventLoggingEnabled())
					Logging.WriteEventLogInfo("Profile started at " + m_start.ToString("s") + Environment.NewLine + "File name: " + m_profileFileName);

				// First of all, check the license
				caller.updateStatus("Checking the license");
				m_licMgr = IPLicenseMgr.getLicenseMgr(null);
				if (m_licMgr.isExpired())
					throw new MVException(33502, m_licMgr.getLicenseNumber());

				retMsg = await priv_doIt(caller);

				if (m_profile.isEventLoggingEnabled())
					Logging.WriteEventLogInfo("Profile completed at " + DateTime.Now.ToString("s")
						+ Environment.NewLine + "File name: " + m_profileFileName
						+ Environment.NewLine + "Result: " + retMsg);
				if (dlog.IsDebugEnabled)
					dlog.Debug("doIt: profile " + m_profileFileName + " completed: " + retMsg);
			}
			catch (MVException mve)
			{
				if (mve.getErrNo() == MVErrors.SRCF_NOFILESFOUND)
					throw;
				retMsg = stoppedWithError(Logging.BuildExceptionMsg(mve));
			}
			catch (Exception e)
			{
				retMsg = stoppedWithError(Logging.BuildExceptionMsg(e));
			}
			finally
			{
				Logging.removeUserLogFile();
			}

			sendLogEmail(retMsg);

			if (dlog.IsDebugEnabled)
				dlog.Debug("doIt: stopped at " + DateTime.Now.ToString("s") + "   returning: " + retMsg);
			return retMsg;
		}

		private string stoppedWithError(string msg)
		{
			Logging.WriteEventLogError(msg);
			dlog.Fatal("doIt: fatal exception: " + msg);

			userLog.Fatal("");
			userLog.Fatal("\r\nOperation stopped with an error.\r\n\r\nError message:\r\n");
			userLog.Fatal(msg);
			userLog.Fatal("");
			userLog.Fatal("=======================================================");

			if (m_uiActive)
				System.Windows.Forms.MessageBox.Show(msg, "Inaport Unhandled Exception",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			return RETSTR_BAD_STOPPED;
		}

		/// <summary>
		/// The connectors, and the license checked against them.
		/// </summary>
		private async Task<string> priv_doIt(IUpdateCallback caller)
		{
			ConnectorLibrary conLib = IPConfigData.getIPConfigData().getConnectorLibrary();

			ConnectorBase srcCon = conLib.getConnector(m_profile.getSrcConnectorName());
			if (srcCon == null)
				throw new MVException(MVErrors.DB_NOSOURECCONNECTOR);
			ConnectorBase targCon = conLib.getConnector(m_profile.getTargConnectorName());
			if (targCon == null)
				throw new MVException(MVErrors.DB_NOTARGETCONNECTOR);
			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("priv_doIt:  Source Connector  Name: " + srcCon.getName() + "   Type: " + srcCon.getTypeName());
				dlog.Debug("priv_doIt:  Target Connector  Name: " + targCon.getName() + "   Type: " + targCon.getTypeName());
			}

			caller.updateStatus("Checking the license against connectors");
			ConnectorBase[] conns = m_licMgr.findLicensedCon(srcCon, targCon);
			if (conns[0] == null)
				throw new MVException(86028);
			m_licMgr.checkLicense(conns[0]);
			// a record count of zero can occur if a user carries on using an expired license
			int allowedRecCnt = m_licMgr.getMaxRecCount();
			if (allowedRecCnt == 0)
				throw new MVException(33508);
			m_isLicPro = m_licMgr.isLicPro();

			Funcs.startSession(srcCon, targCon, m_uiActive, this);
			try
			{
				return await runLicensed(caller, srcCon, targCon, allowedRecCnt);
			}
			finally
			{
				Funcs.endSession(m_uiActive);
			}
		}

		/// <summary>
		/// The run proper, once the license allows it: at most allowedRecCnt records are read
		/// (-1: no limit).
		/// </summary>
		internal async Task<string> runLicensed(IUpdateCallback caller, ConnectorBase srcCon, ConnectorBase targCon, int allowedRecCnt)
		{
			m_caller = caller;
			m_srcCon = srcCon;
			m_targCon = targCon;
			m_evaluator = new MathEvaluator();
			m_readCnt = m_writeCnt = m_skippedCnt = m_filteredCnt = m_dataErrCnt = m_noMatchCnt = m_multMatchCnt = 0;
			bool stopFlg = false;

			IPTableNode root = m_profile.getRootNode();
			if (root == null)
				throw new MVException(MVErrors.DB_NOSELECTEDTARGTABLES);

			evaluate(m_profile.PreOpenExecExprStack, null);

			try
			{
				// opening source ===============================
				caller.updateStatus("Opening source data");
				srcCon.setInUI(m_uiActive);
				srcCon.initConForRead();
				m_srcPhysDB = srcCon.getPhysDB();
				if (srcCon.supportsSQLInterface())
					await m_srcPhysDB.openSource(m_profile.getSrcSQLString());
				else
					await m_srcPhysDB.openSource(m_profile.getSourceTableName());
				ITRecordSchema srcSchema = await m_srcPhysDB.getSourceRecSchema();
				Globals.SourcePhysDB = m_srcPhysDB;

				// the records carry the new fields, and the log fields if they are logged to a table
				ITRecordSchema runSchema = new ITRecordSchema();
				int fldId = 0;
				foreach (ITFieldSchema fs in srcSchema)
				{
					runSchema.addFieldSchema(fs);
					fldId = Math.Max(fldId, fs.getFieldId());
				}
				foreach (IPAddField af in m_profile.getNewFields())
				{
					fldId++;
					runSchema.addFieldSchema(new ITFieldSchema(fldId, fldId, af.getName(), af.getName(), DBEnums.DataType.VARCHAR, 0));
				}
				if (m_profile.getLogToTable())
					IPProfileData.addLogVfFields(runSchema);
				caller.init(runSchema);

				m_filters = new ArrayList();
				m_filterExprs = new ArrayList();
				foreach (IPFieldFilter filter in m_profile.getFilters())
				{
					if (String.IsNullOrEmpty(filter.getExpr()))
						continue;
					m_filters.Add(Parser.getParser().parse(filter.getExpr()));
					m_filterExprs.Add(filter.getExpr());
				}

				// opening target ===============================
				caller.updateStatus("Initialising target database.");
				m_targPhysDB = targCon.getPhysDB();
				await m_targPhysDB.init();
				m_indexCacheMgr = new IndexCacheManager();
				TableNodeCache.Cache.ClearCache();
				initNode(root, caller);
				caller.updateStatus("Building indexes");
				await m_indexCacheMgr.buildIndexes(caller);
				if (m_profile.getLogToTable())
					initTableLog(caller);

				evaluate(m_profile.PreRunExecExprStack, null);
				beginTrans();

				// the run =======================================
				caller.updateStatus("Running ...");
				ITRecord srcRec = new ITRecord(runSchema);
				int readRetCode;
				if (m_isLicPro && m_profile.getStartAt() > 1)
					readRetCode = await readRec(() => m_srcPhysDB.getRecord(m_profile.getStartAt() - 1, srcRec));
				else
					readRetCode = await readRec(() => m_srcPhysDB.getFirstRec(srcRec));
				int runCount = m_profile.getRunCount();

				while (readRetCode != -1 && (allowedRecCnt == -1 || m_readCnt < allowedRecCnt)
					&& (runCount <= 0 || m_readCnt < runCount) && !stopFlg)
				{
					int recNo = m_readCnt;
					m_readCnt++;
					int logCode = m_rowErr == null ? doRecord(srcRec, root) : rowError(srcRec);
					logRecord(srcRec, recNo, logCode);
					if (m_inTrans && m_readCnt % Math.Max(1, m_profile.getCommitRows()) == 0)
					{
						m_targPhysDB.commitTransaction();
						m_targPhysDB.beginTransaction();
					}
					stopFlg = caller.updateCallback(recNo, m_readCnt, m_writeCnt, m_skippedCnt, m_filteredCnt,
						m_dataErrCnt, m_noMatchCnt, m_multMatchCnt, m_recReason, srcRec);
					if (!stopFlg)
						readRetCode = await readRec(() => m_srcPhysDB.getNextRec(srcRec));
				}
				if (m_inTrans)
				{
					m_targPhysDB.commitTransaction();
					m_inTrans = false;
				}
				evaluate(m_profile.PostRunExecExprStack, null);
			}
			catch (RunStopException rse)
			{
				if (m_inTrans && rse.m_rollback)
					m_targPhysDB.rollbackTransaction();
				else if (m_inTrans)
					m_targPhysDB.commitTransaction();
				m_inTrans = false;
				throw rse.m_cause;
			}
			catch (Exception)
			{
				if (m_inTrans)
					m_targPhysDB.rollbackTransaction();
				m_inTrans = false;
				throw;
			}
			finally
			{
				closeAll(root);
			}
			evaluate(m_profile.PostCloseExecExprStack, null);

			logSummary(root);

			if (stopFlg)
				return RETSTR_USER_STOPPED;
			if (m_dataErrCnt > 0)
				return RETSTR_GOOD_ERRORS;
			if (m_filteredCnt + m_skippedCnt + m_noMatchCnt + m_multMatchCnt > 0)
				return RETSTR_GOOD_EXC;
			return RETSTR_GOOD;
		}

		/// <summary>
		/// Builds the logical table of the node and of every node below it.
		/// </summary>
		private void initNode(IPTableNode node, IUpdateCallback caller)
		{
			node.resetStats();
			TableNodeCache.Cache.AddNode(node);
			ITableLogical logTable = m_targCon.getTableFactory().getLogicalTable(node, m_targCon);
			logTable.init(caller);	// makes the table's index manager in the run's index cache
			IEnumerator kids = node.getKids();
			while (kids.MoveNext())
				initNode((IPTableNode)kids.Current, caller);
		}

		private void beginTrans()
		{
			if (m_profile.isTransactionsEnabled() && m_targCon.supportsTransactions())
			{
				m_targPhysDB.beginTransaction();
				m_inTrans = true;
			}
		}

		/// <summary>
		/// Reads a source record. A row that doesn't fit the source's fields (SRCF_INCORRECT_NUM_FLDS)
		/// is that record's error, kept in m_rowErr; the source has moved past it and the run reads on.
		/// </summary>
		private async Task<int> readRec(Func<Task<int>> read)
		{
			m_rowErr = null;
			try
			{
				return await read();
			}
			catch (DBRowException dre) when (dre.getErrNo() == MVErrors.SRCF_INCORRECT_NUM_FLDS)
			{
				m_rowErr = dre;
				return 0;
			}
		}

		/// <summary>
		/// A source row that could not be read is a data error of its record, whose fields are blank.
		/// </summary>
		private int rowError(ITRecord srcRec)
		{
			foreach (ITField fld in srcRec)
				fld.setVal("");
			m_recReason = m_rowErr.Message;
			m_dataErrCnt++;
			evaluate(m_profile.OnDataErrorExecExprStack, srcRec);
			return IPProfileData.LE_ERR_DATA;
		}

		/// <summary>
		/// One source record: new fields, filters, transforms, then the table tree. Returns the
		/// IPProfileData.LE_ code the record is logged with.
		/// </summary>
		private int doRecord(ITRecord srcRec, IPTableNode root)
		{
			Funcs.startRecord();
			Funcs.resetRecSplit();
			m_recWritten = m_recSkipped = m_recNoMatch = m_recMultMatch = m_recDataErr = false;
			m_recReason = "OK";

			foreach (IPAddField af in m_profile.getNewFields())
				setFld(srcRec, af.getName(), evaluate(af.getParseStack(), srcRec));

			// a record has to meet every filter
			for (int i = 0; i < m_filters.Count; i++)
			{
				if (!isTrue(evaluate((Stack)m_filters[i], srcRec)))
				{
					m_filteredCnt++;
					m_recReason = "Filtered: " + m_filterExprs[i];
					return IPProfileData.LE_ERR_FILTER;
				}
			}

			foreach (IPFieldTransform ft in m_profile.getTransforms())
			{
				if (String.IsNullOrEmpty(ft.getChkExpr()) || isTrue(evaluate(ft.getCheckStack(), srcRec)))
					setFld(srcRec, ft.getTargFldName(), evaluate(ft.getExprStack(), srcRec));
			}

			try
			{
				do
				{
					RecSplitAgain = false;
					processNode(root, srcRec, null);
					Funcs.incRecSplit();
				} while (RecSplitAgain);
			}
			catch (RowStopException)
			{
			}

			if (m_recWritten) m_writeCnt++;
			if (m_recDataErr)
			{
				m_dataErrCnt++;
				evaluate(m_profile.OnDataErrorExecExprStack, srcRec);
				return IPProfileData.LE_ERR_DATA;
			}
			if (m_recNoMatch)
			{
				m_noMatchCnt++;
				return IPProfileData.LE_ERR_NOMATCH;
			}
			if (m_recMultMatch)
			{
				m_multMatchCnt++;
				return IPProfileData.LE_ERR_MULTMATCH;
			}
			if (m_recSkipped)
			{
				m_skippedCnt++;
				return IPProfileData.LE_SKIPPED;
			}
			return IPProfileData.LE_NO_ERROR;
		}

		/// <summary>
		/// Runs the node's operation on the record, then its children once for each key the
		/// operation returned, with that key as their parent key.
		/// </summary>
		private void processNode(IPTableNode node, ITRecord srcRec, TablePrimaryKey parentPK)
		{
			Stack skipStack = node.getSkipNodeExprStack();
			if (skipStack != null && isTrue(evaluate(skipStack, srcRec)))
			{
				node.incNodeSkips();
				m_recSkipped = true;
				if (m_recReason.Equals("OK"))
					m_recReason = "Skipped: " + node.getTableName();
				evaluate(node.OnSkippedExecExprStack, srcRec);
				if (node.LogSkippedRecs && m_userLoggingEnabled)
					userLog.Info("Record " + m_readCnt + " skipped on table " + node.getTableName());
				return;
			}

			TableNodeCache.Cache.CurrentNode = node;
			node.ParentPK = parentPK;
			node.MatchResult = DBEnums.MatchResult.Undefined;
			node.TableOpResult = DBEnums.TableOpResult.NotModified;
			TablePrimaryKey[] pks = null;
			try
			{
				pks = node.getLogTable().doOp(srcRec, parentPK, node.CurrentPK);
			}
			catch (MVException dre)
			{
				// no match and several matches are raised by the node's error action; any other
				// error of the operation is a data error of this record
				int errKind, colAct;
				if (dre.getErrNo() == MVErrors.DBROW_NOMATCH)
				{
					errKind = DBEnums.ERR_NOMATCH; colAct = 2;
					m_recNoMatch = true;
				}
				else if (dre.getErrNo() == MVErrors.DBROW_MULTMATCH)
				{
					errKind = DBEnums.ERR_MULTMATCH; colAct = 3;
					m_recMultMatch = true;
				}
				else
				{
					errKind = DBEnums.ERR_DATAERR; colAct = 1;
					m_recDataErr = true;
					node.incDataErrors();
				}
				if (m_recReason.Equals("OK"))
					m_recReason = dre.Message;
				if (dlog.IsDebugEnabled)
					dlog.Debug("processNode: record " + m_readCnt + " table " + node.getTableName() + ": " + dre.Message);

				int action = getErrAction(node, errKind, colAct);
				if (action == DBEnums.ERRACT_STOPTRANS || action == DBEnums.ERRACT_STOPTRANS_ROLLBACK)
					throw new RunStopException(dre, action == DBEnums.ERRACT_STOPTRANS_ROLLBACK);
				if (action == DBEnums.ERRACT_STOPROW_ROLLBACK && m_inTrans)
				{
					m_targPhysDB.rollbackTransaction();
					m_targPhysDB.beginTransaction();
				}
				if (action != DBEnums.ERRACT_CONTINUE)
					throw new RowStopException();
			}

			// a node that wrote its row has not excluded the record, whatever its match found
			if (node.TableOpResult == DBEnums.TableOpResult.Inserted || node.TableOpResult == DBEnums.TableOpResult.Updated
				|| node.TableOpResult == DBEnums.TableOpResult.Deleted)
				m_recWritten = true;
			else if (node.MatchResult == DBEnums.MatchResult.NoMatch)
				m_recNoMatch = true;
			else if (node.MatchResult == DBEnums.MatchResult.MultipleMatch)
				m_recMultMatch = true;

			if (pks == null)
				return;
			foreach (TablePrimaryKey pk in pks)
			{
				node.CurrentPK = pk;
				IEnumerator kids = node.getKids();
				while (kids.MoveNext())
					processNode((IPTableNode)kids.Current, srcRec, pk);
			}
		}

		/// <summary>
		/// The node's action for an error, or the default for its operation (DBEnums.TABLEOP_ERRORDEF,
		/// whose columns are the operation, then data error, no match and multiple match).
		/// </summary>
		private static int getErrAction(IPTableNode node, int errKind, int colAct)
		{
			int action;
			if (errKind == DBEnums.ERR_NOMATCH)
				action = node.getErrAct_NoMatch();
			else if (errKind == DBEnums.ERR_MULTMATCH)
				action = node.getErrAct_MultMatch();
			else
				action = node.getErrAct_DataErr();
			if (action != -1)
				return action;
			foreach (int[] def in DBEnums.TABLEOP_ERRORDEF)
			{
				if (def[0] == node.getOp())
					return def[colAct];
			}
			return DBEnums.ERRACT_STOPROW;
		}

		/// <summary>
		/// Writes the record to the user log and to the log table, as the profile asks.
		/// </summary>
		private void logRecord(ITRecord srcRec, int recNo, int logCode)
		{
			int op = m_profile.getLogFileOp();
			if (m_userLoggingEnabled && (op == IPProfileData.LOGOP_RUN_ALLDATA
				|| ((op == IPProfileData.LOGOP_DATA || op == IPProfileData.LOGOP_RUNDATA) && logCode != IPProfileData.LE_NO_ERROR)))
			{
				userLog.Info("Record " + (recNo + 1) + ": " + m_recReason + "\t" + srcRec.toFlxString(1, true));
			}

			if (m_tableLog == null || !logToTable(logCode))
				return;
			setFld(srcRec, IPProfileData.LE_FLD_RECNO, recNo + 1);
			setFld(srcRec, IPProfileData.LE_FLD_CODE, logCode);
			setFld(srcRec, IPProfileData.LE_FLD_MSG, m_recReason);
			m_tableLog.doOp(srcRec, null, null);
		}

		private bool logToTable(int logCode)
		{
			switch (m_profile.getLE_Op())
			{
				case IPProfileData.LE_OP_ANYFAIL:
					return logCode == IPProfileData.LE_ERR_DATA || logCode == IPProfileData.LE_ERR_NOMATCH || logCode == IPProfileData.LE_ERR_MULTMATCH;
				case IPProfileData.LE_OP_DATAERR:
					return logCode == IPProfileData.LE_ERR_DATA;
				case IPProfileData.LE_OP_MATCHERR:
					return logCode == IPProfileData.LE_ERR_NOMATCH || logCode == IPProfileData.LE_ERR_MULTMATCH;
				case IPProfileData.LE_OP_NOMATCH:
					return logCode == IPProfileData.LE_ERR_NOMATCH;
				case IPProfileData.LE_OP_MULTMATCH:
					return logCode == IPProfileData.LE_ERR_MULTMATCH;
				case IPProfileData.LE_OP_SKIPPED:
					return logCode == IPProfileData.LE_SKIPPED;
				case IPProfileData.LE_OP_ALL:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The log table is a one-node tree of its own, inserting through the profile's log map
		/// into the table on the source, target or another connector.
		/// </summary>
		private void initTableLog(IUpdateCallback caller)
		{
			ConnectorBase con = m_targCon;
			if (m_profile.getTableLogConType() == IPProfileData.LE_CON_SRC)
				con = m_srcCon;
			IPTableNode logNode = new IPTableNode(m_profile.getTableLog_Name(), null);
			logNode.setOp(DBEnums.ROW_INSERT);
			logNode.setInsertMap(m_profile.getTableLogMap());
			logNode.setIsPKFldSQLIdentType(m_profile.getTableLogPKIsIdentity());
			logNode.getIndexSetup().setPKExpr(m_profile.getTableLogPK());
			if (m_profile.getTableLogActionClear())
				con.getPhysDB().update("DELETE FROM " + con.formatTableName(m_profile.getTableLog_Name()));
			m_tableLog = con.getTableFactory().getLogicalTable(logNode, con);
			m_tableLog.init(caller);
		}

		private void closeAll(IPTableNode root)
		{
			try
			{
				if (m_tableLog != null)
					m_tableLog.close();
				closeNode(root);
			}
			catch (Exception e)
			{
				dlog.Error("closeAll: " + Logging.BuildExceptionMsg(e));
			}
			if (m_srcPhysDB != null)
				m_srcPhysDB.close();
			if (m_targPhysDB != null)
				m_targPhysDB.close();
		}

		private void closeNode(IPTableNode node)
		{
			if (node.getLogTable() != null)
				node.getLogTable().close();
			IEnumerator kids = node.getKids();
			while (kids.MoveNext())
				closeNode((IPTableNode)kids.Current);
		}

		private void logSummary(IPTableNode root)
		{
			if (!m_userLoggingEnabled || !logsRun())
				return;
			userLog.Info("");
			userLog.Info("Records read:           " + m_readCnt);
			userLog.Info("Records written:        " + m_writeCnt);
			userLog.Info("Records filtered:       " + m_filteredCnt);
			userLog.Info("Records skipped:        " + m_skippedCnt);
			userLog.Info("Records with no match:  " + m_noMatchCnt);
			userLog.Info("Records with multiple matches: " + m_multMatchCnt);
			userLog.Info("Records with data errors: " + m_dataErrCnt);
			userLog.Info("Elapsed:                " + (DateTime.Now - m_start).ToString());
			logNodeStats(root, "");
			userLog.Info("============================================================================================");
		}

		private void logNodeStats(IPTableNode node, string indent)
		{
			userLog.Info(indent + "Table " + node.getTableName() + ":  inserts " + node.getInserts() + "  updates " + node.getUpdates()
				+ "  deletes " + node.getDeletes() + "  no match " + node.getNoMatch() + "  single match " + node.getSingleMatch()
				+ "  multiple matches " + node.getMultMatch() + "  data errors " + node.getDataErrors() + "  skips " + node.getNodeSkips());
			IEnumerator kids = node.getKids();
			while (kids.MoveNext())
				logNodeStats((IPTableNode)kids.Current, indent + "    ");
		}

		/// <summary>
		/// E-mails the result, with the user log attached if asked, when the profile's condition holds.
		/// </summary>
		private void sendLogEmail(string retMsg)
		{
			if (!m_profile.isLogEmailEnabled())
				return;
			int op = m_profile.getLogEmailOp();
			bool send = op == IPProfileData.LOGOP_EMAIL_ALWAYS
				|| (op == IPProfileData.LOGOP_EMAIL_DATAERR && (m_dataErrCnt > 0 || retMsg.Equals(RETSTR_BAD_STOPPED)))
				|| (op == IPProfileData.LOGOP_EMAIL_DATA_MATCH && (m_dataErrCnt + m_noMatchCnt + m_multMatchCnt > 0 || retMsg.Equals(RETSTR_BAD_STOPPED)));
			if (!send)
				return;
			try
			{
				string[] attachments = null;
				if (m_profile.getLogEmailAttachFile() && m_userLoggingEnabled)
					attachments = new string[] { m_logFileName };
				string msg = "Profile: " + m_profileFileName + Environment.NewLine + "Result: " + retMsg + Environment.NewLine
					+ "Records read: " + m_readCnt + "  written: " + m_writeCnt + "  filtered: " + m_filteredCnt
					+ "  skipped: " + m_skippedCnt + "  no match: " + m_noMatchCnt + "  multiple matches: " + m_multMatchCnt
					+ "  data errors: " + m_dataErrCnt;
				IPConfigData.getIPConfigData().getEmailConfig().sendMsg(m_profile.getLogEmailTo(), m_profile.getLogEmailFrom(),
					m_profile.getLogEmailCC(), ParserUtils.parseFileNameExpr(m_profile.getLogEmailSubject(), m_profileFileName),
					msg, attachments);
			}
			catch (Exception e)
			{
				string s = Logging.BuildExceptionMsg(e);
				dlog.Error("sendLogEmail: " + s);
				Logging.WriteEventLogError(s);
			}
		}

		private bool logsRun()
		{
			int op = m_profile.getLogFileOp();
			return op == IPProfileData.LOGOP_RUN || op == IPProfileData.LOGOP_RUNDATA || op == IPProfileData.LOGOP_RUN_ALLDATA;
		}

		private object evaluate(Stack postfix, ITRecord rec)
		{
			if (postfix == null)
				return null;
			return m_evaluator.evaluate(postfix, rec);
		}

		private static bool isTrue(object val)
		{
			return val is bool && (bool)val;
		}

		private static void setFld(ITRecord rec, string fldName, object val)
		{
			ITField fld = rec.getField(fldName);
			if (fld == null)
				rec.addField(fldName, val);
			else
				fld.setVal(val);
		}

		/// <summary>
		/// An error action that ends the current record.
		/// </summary>
		private class RowStopException : Exception
		{
		}

		/// <summary>
		/// An error action that ends the run, with or without rolling back.
		/// </summary>
		private class RunStopException : Exception
		{
			internal MVException m_cause;
			internal bool m_rollback;

			internal RunStopException(MVException cause, bool rollback)
			{
				m_cause = cause;
				m_rollback = rollback;
			}
		}
	}
}
