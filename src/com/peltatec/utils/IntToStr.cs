/*
 * Pairs an integer code with a display string and offers linear lookups across an array of such
 * pairs, in either direction, along with a builder that joins the whole array into one delimited
 * string.
 */
using System;
using System.Text;

namespace com.peltatec.utils
{
	public class IntToStr
	{
		public int intNo;
		public string intStr;

		public IntToStr(int no, string s)
		{
			intNo = no;
			intStr = s;
		}

		public override string ToString()
		{
			return intStr;
		}

		/// <summary>
		/// Returns the text of the first pair whose number matches. An empty string means no match,
		/// so a pair whose text is itself empty cannot be told apart from a miss.
		/// </summary>
		public static string findStr(int val, IntToStr[] arr)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i].intNo == val)
				{
					return arr[i].intStr;
				}
			}
			return "";
		}

		/// <summary>
		/// Exact, case-sensitive match that returns the first matching pair's number, or -1 when
		/// none matches.
		/// </summary>
		public static int findInt(string val, IntToStr[] arr)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i].intStr.Equals(val))
				{
					return arr[i].intNo;
				}
			}
			return -1;
		}

		public static int findIntIgnoreCase(string val, IntToStr[] arr)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i].intStr.Equals(val, StringComparison.OrdinalIgnoreCase))
				{
					return arr[i].intNo;
				}
			}
			return -1;
		}
		
		
		/// <summary>
		/// Returns the array position rather than the stored number, and -1 when nothing matches.
		/// </summary>
		public static int findIndex(int val, IntToStr[] arr)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i].intNo == val)
				{
					return i;
				}
			}
			return -1;
		}


		public static int findIndex(string val, IntToStr[] arr)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i].intStr.Equals(val))
				{
					return i;
				}
			}
			return -1;
		}

		public static string makeFlxComboStr(IntToStr[] arr)
		{
			StringBuilder aBuf = new StringBuilder();
			for (int i = 0; i < arr.Length; i++)
			{
				aBuf.Append("#"+ arr[i].intNo.ToString() + ";" + arr[i].intStr + "|");
			}
			// Drops the trailing '|'. For example, pairs (1,"A") and (2,"B") give "#1;A|#2;B". An
			// empty array reaches here with Length 0, and setting it to -1 throws
			// ArgumentOutOfRangeException.
			aBuf.Length = aBuf.Length - 1;
			return aBuf.ToString();
		}
	}
}
