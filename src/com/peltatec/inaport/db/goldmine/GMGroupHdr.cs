/*
 * Holds one group header: name, code, account number, record id, user id, and a cleared flag. The
 * account number carries a member count in its tail. The increment, decrement, clear and set
 * methods rewrite acntNo in place and return the new value, so later calls see the updated acntNo.
 */
using System;
using System.Text;
using com.peltatec.utils;

namespace com.peltatec.inaport.db.goldmine
{
	public class GMGroupHdr
	{
		/// <summary>
		/// The logger name is "debug." plus this type's full name. Messages are only built when
		/// debug logging is enabled.
		/// </summary>
		static log4net.ILog dlog = log4net.LogManager.GetLogger("debug."+System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName);

		internal string acntNo;
		internal string code;
		internal string groupName;
		internal string userId;
		internal string recId;
		
		private bool grpCleared = false;

		private GMGroupHdr(string groupName, string code)
		{
			if(dlog.IsDebugEnabled)
			{
				dlog.Debug("GMGroupHdr.ctor: groupName = " + groupName + "  code = " + code);
			}
			   
			this.groupName = groupName;
			this.code = code;
		}

		public GMGroupHdr(string groupName, string code, string acntNo, string recId, string userId)
		{
			if(dlog.IsDebugEnabled)
			{
				dlog.Debug("GMGroupHdr.ctor: groupName = " + groupName + "  acntNo = " + acntNo + "  code = " + code + "  recId = " + recId + "  userId = " + userId); 
			}
			
			
			this.groupName = groupName;
			this.code = code;
			this.acntNo = acntNo;
			this.recId = recId;
			this.userId = userId;
		}

		public override string ToString()
		{
			return groupName;
		}

		public bool isCleared()
		{
			return grpCleared;
		}

		public void setCleared(bool cleared)
		{
			grpCleared = cleared;
		}

		/// <summary>
		/// Returns true only when acntNo has at least three characters and the third is 'S'. A null
		/// acntNo throws.
		/// </summary>
		public bool getSyncFlag()
		{
			if (acntNo.Length >= 3)
			{
				if (acntNo.Substring(2,1).Equals("S"))
					return true;

			}
			
			return false;

		}

		/// <summary>
		/// Parses acntNo from index 15 after trimming, adds one, and rebuilds acntNo as its first 8
		/// characters plus the count padded to 12 by Utils.lftPadStr. For example, 41 becomes 42.
		/// Text that is not a number throws FormatException.
		/// </summary>
		public string incrementMemNo()
		{
			int memNo = System.Convert.ToInt32(acntNo.Substring(15).Trim()); 

			memNo++;

			acntNo = acntNo.Substring(0,8) + Utils.lftPadStr(memNo.ToString(),12);

			return acntNo;
		}

		/// <summary>
		/// Same rebuild as incrementMemNo, but a count of 0 stays 0 instead of going negative.
		/// </summary>
		public string decrementMemNo()
		{
			int memNo = System.Convert.ToInt32(acntNo.Substring(15).Trim()); 

			if (memNo != 0)
				memNo--;

			acntNo = acntNo.Substring(0,8) + Utils.lftPadStr(memNo.ToString(),12);

			return acntNo;
		}

		public StringBuilder clearMemNo()
		{  
			acntNo = acntNo.Substring(0,8) + Utils.lftPadStr((0).ToString(),12);
			return new StringBuilder(acntNo);
		}

		public StringBuilder setMemNo(int newVal)
		{

			acntNo = acntNo.Substring(0,8) + Utils.lftPadStr(newVal.ToString(),12);
			return new StringBuilder(acntNo);
		}

		public int getMemNo()
		{
			// Parses acntNo from index 9 to the end after trimming. Text that is not a number
			// throws FormatException.
			return System.Convert.ToInt32(acntNo.Substring(9).Trim());
		}

		public string getGroupName()
		{
			return groupName;
		}


	}
}
