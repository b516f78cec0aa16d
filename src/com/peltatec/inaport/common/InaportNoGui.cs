/*
 * Keeps the latest read, written and filtered counts reported by either updateCallback overload,
 * so a caller can read them back through the getters; init zeroes them first. Each report also
 * goes to the debug log when that level is enabled.
 */
using System;

using com.peltatec.inaport.profile;
using com.peltatec.utils;

using log4net;

namespace com.peltatec.inaport.common
{
	/// <summary>
	/// The user of an unattended run: progress and status go to the debug log, no window is
	/// shown, and the run is never asked to stop.
	/// </summary>
	public class InaportNoGui : IUserPromptable
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(InaportNoGui).FullName);

		/// <summary>
		/// Counts as last reported, not summed: each callback overwrites them.
		/// </summary>
		private int m_readCnt;
		private int m_writeCnt;
		private int m_filCnt;

		public InaportNoGui()
		{
		}

		public void init(ITRecordSchema recSchema)
		{
			m_readCnt = 0;
			m_writeCnt = 0;
			m_filCnt = 0;
		}

		public bool updateCallback(int recNo, int readCnt, int writeCnt, int skippedCnt,
			int filteredCnt, int dataErrCnt, int noMatchCnt, int multMatchCnt,
			string reason, ITRecord srcRec)
		{
			m_readCnt = readCnt;
			m_writeCnt = writeCnt;
			m_filCnt = filteredCnt;
			// The logged record number is recNo plus one, so a recNo of 0 shows as record 1;
			// skipped, data error, no-match and multiple-match counts only go to the log and are
			// not kept.
			if (dlog.IsDebugEnabled)
				dlog.Debug("record " + (recNo + 1) + ": " + reason + "   read: " + readCnt + "  written: " + writeCnt
					+ "  skipped: " + skippedCnt + "  filtered: " + filteredCnt + "  data errors: " + dataErrCnt
					+ "  no match: " + noMatchCnt + "  multiple matches: " + multMatchCnt);
			return false;
		}

		public bool updateCallback(int readCnt, int writeCnt, int filCnt)
		{
			m_readCnt = readCnt;
			m_writeCnt = writeCnt;
			m_filCnt = filCnt;
			if (dlog.IsDebugEnabled)
				dlog.Debug("read: " + readCnt + "  written: " + writeCnt + "  filtered: " + filCnt);
			return false;
		}

		public bool updateStatus(String status)
		{
			if (dlog.IsInfoEnabled)
				dlog.Info(status);
			return false;
		}

		public int getReadCnt()
		{
			return m_readCnt;
		}

		public int getFilCnt()
		{
			return m_filCnt;
		}

		public int getWriteCnt()
		{
			return m_writeCnt;
		}
	}
}
