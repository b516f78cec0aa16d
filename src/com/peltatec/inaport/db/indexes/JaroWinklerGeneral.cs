using com.peltatec.inaport.db.indexes;
using System;
using System.Collections;
using System.Text;

namespace com.peltatec.inaport.db.indexes
{
	/// <summary>
	/// Same scoring as JaroWinkler, but similar-pair credit comes from spTable, keyed by
	/// two-character strings.
	/// </summary>
	public class JaroWinklerGeneral : IFuzzyCompare
	{
		// JaroWinkler Algorithm.  The higher the value(0-1) The more accurate the result, for instance
		// 0 means the two string are different totally, 1 means they are exactly same. This algorithm
		// is better for details matching. It recongnizes approximate transpositions of characters. 
		//
		// Comparison is case-insensitive.
		
		public JaroWinklerGeneral()
		{
			
		}

		/// <summary>
		/// True for any character that is not an ASCII digit 0-9.
		/// </summary>
		static private bool NOTNUM(char c) 
		{
			if (
				!(
				c <= '9' &&
				c >= '0'
				)
				)
			{
				return true;
			}
			return false;
		}

		// Resets the table of two-character comparison values. The table holds no pairs,
		// so all pairs compare as 0.
		private static void createSP()
		{
			spTable.Clear();
		}

		// the comparision method for IFuzzyCompare interface. The result can be 1 (the strings are completely
		// the same), 0 (totally different) and values in between (degree of similarity).
		public double Compare(string stringOne,string stringTwo)
		{
			
			// Null input is not accepted, since Trim on null throws. Empty or whitespace-only
			// input gives 0, even when both strings are empty.
			if (stringOne.Trim()=="" || stringTwo.Trim() == "")
			{
				return 0;
			}
			int i = 0, j = 0, l = 0;

			// sp is a hash table to store sp values. Here if it is empty, we know we have never
			// created it. Create it.
			if (spTable.Count == 0)
			{
				// createSP only clears the table, so it stays empty and this runs on every call.
				createSP();
			}

			// Make upper case and turn into a char array.
			char[] s1 = stringOne.Trim().ToUpper().ToCharArray();
			char[] s2 = stringTwo.Trim().ToUpper().ToCharArray();
			
			int sLen1 = s1.Length;
			int sLen2 = s2.Length;

			// c1 and c2 have the same length of string1 and string2. These two
			// are used to determine if certain char in string is in another string.
			char[] c1 = new char[s1.Length];
			char[] c2 = new char[s2.Length];
			int m,n;

			// Determine which string is longer. s1 or s2? We'll iterate through the 
			// longer string.
			if(sLen1>sLen2)
			{
				m = sLen1;
				n = sLen2;
			}
			else
				{
				m = sLen2;
				n = sLen1;
			}

            // The maximum string length to process for finding matching letters.
            m = m / 2 - 1;
            // Window: half the longer length minus one, at least 0. A longer length of 10 gives a
            // window of +/-4.
            if (m < 0)
            {
                m = 0;
            }

            int cm = 0, p, rr = sLen2 - 1;	
				
			for(i=0;i<sLen1;i++)
			{
                int q = i >= m ? i - m : 0;
                p = (i + m) <= rr ? (i + m) : rr;
				for(j=q;j<=p;j++)
				{
					
					// Each s2 character is claimed once. '1' marks a match and '\0' means
					// unmatched.
					if((c2[j]!='1')&&(s2[j]==s1[i]))
					{
						c2[j]='1';
						c1[i]='1';
						cm += 1;
						break;
					}
				}
				
			}
		
			// nothing matched
			if(cm==0)
			{	
				return(0.0);
			}
			else
			{
				int t =0;
				j = 0;
				l = 0;
				// Pairs the k-th matched characters of both strings. The mismatched pairs counted
				// here are halved with integer division.
				for(i=0;i<sLen1;i++)
				{
					if(c1[i]=='1')
					{
						for(j=l;j<sLen2;j++)
						{
							if(c2[j]=='1')
							{
								l=j+1;  
								break;
							}
						}

						if(s1[i]!=s2[j])
						{
							t+=1;
						}
					}
				}
				t = t / 2;
				
				// Check for "adjusting letters."
				// "Adjusting letters" are character pairs stored in spTable, in either order.
				// Each pair found adjusts by its value divided by 10.
				double ccAdjust = 0;
				if (n>cm)
				{
					for(i=0;i<sLen1;i++)
					{
						if(c1[i] == 0)
						{
							for(j=0;j<sLen2;j++)
							{
								// Both orders are built, so a pair stored as "AE" also matches E
								// against A. Setting Length to 0 reuses the builder for the second
								// key.
								StringBuilder x = new StringBuilder();
								x.Append(s1[i]);
								x.Append(s2[j]);
								string xString = x.ToString();
								x.Length = 0;
								x.Append(s2[j]);
								x.Append(s1[i]);
								string yString = x.ToString();
								// Marking c2 with '2' keeps one s2 character from being credited
								// twice.
								if((c2[j] == 0)&&(spTable.ContainsKey(xString)))
								{	
									ccAdjust += (int)spTable[xString];
									c2[j]='2';
									break;
								}
								else if ((c2[j] == 0)&&(spTable.ContainsKey(yString)))
								{	
									ccAdjust += (int)spTable[yString];
									c2[j]='2';
									break;
								}
							}
						}
					}
				}
				// Each table value is scaled by 1/10. While the table is empty, this is just cm.
				ccAdjust = (double)(ccAdjust/10.0) + (double)cm;
				
				// jaro distance
				double jaroScore = (double)((ccAdjust/sLen1)+(ccAdjust/sLen2)+((double)(cm-t)/cm))/3.0;
                
                //jaro-winkler distance
                if(jaroScore > 0.7)
				{
					// Prefix bonus of up to 4 leading non-digit characters, the same as in
					// JaroWinkler.
					j = 4 ;
					if(n<4)
					{
						j = n;
					}

					for(i=0;(i<j)&&(s1[i]==s2[i])&&(NOTNUM(s1[i]));i++)
						;
					if(i!=0)
					{
						jaroScore += i*0.1*(1.0-jaroScore);
					}
					if(
						(n>4) &&
						(cm>i+1) &&
						(2*cm>(n+i)) &&
						(NOTNUM(s1[0]))
						)
					{
						jaroScore+=((1.0-jaroScore)*((double)(cm-i-1)/(double)(sLen1+sLen2-i*2+2)));
					}
				}
				return jaroScore;
			}			
		}

		// table of two-character comparison values
		private static Hashtable spTable = new Hashtable(38);
	}
}
