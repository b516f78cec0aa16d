/*
 * Parses an index expression once and keeps the distinct field names it refers to, compared with
 * case. The expression is then evaluated for each row, either from a positional array of field
 * values plus a name-to-position map, or from a record. An expression whose parse leaves a single
 * token that names a field skips the evaluator and reads that field directly. Both paths return
 * the string result, return "NULL_VALUE" when evaluation throws MVException or yields null, and
 * throw INDEX_MATCHEXPRNOTSTRING, listing the row's values, for any other result type.
 */
using System;
using System.Collections;
using System.Text;
using log4net;
using com.peltatec.inaport.parser;
using com.peltatec.inaport.IPExtension;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.indexes
{
	public class IndexExpr
	{

		private static ILog dlog = LogManager.GetLogger( "debug." + typeof(IndexExpr).FullName);

		private string exp;

		private ArrayList m_fldNames;
		/// <summary>
		/// Position of the single field in fldVals, -1 until the first array evaluation; it is
		/// fixed from then on, so later maps must give that field the same position.
		/// </summary>
		private int m_fldIndex = -1;

		private Parser parser;
		private MathEvaluator evaluator;
		private Stack stack;
		internal bool m_singleFld;
		internal string m_fldName;

		public IndexExpr(string exp)
		{
			this.exp = exp;
			m_fldNames = new ArrayList();
			parser = Parser.getParser();
				
			try
			{
				this.stack = parser.parse(exp);
			}
			catch(ParseException)
			{
				throw new MVException(MVErrors.F_PARSEERROR_EXPR, new string[]{exp});
			}

			// A copy is popped so the parsed stack stays whole for later evaluation.
			Stack tmpStack = (Stack)stack.Clone();
			while(tmpStack.Count != 0){
				object obj = tmpStack.Pop();
				if(obj is RecFieldToken){
					string fieldName = ((RecFieldToken)obj).FieldName;
					bool inList = false;
					IEnumerator enumer = m_fldNames.GetEnumerator();
					while (enumer.MoveNext() && !inList)	{
						inList = ((string)enumer.Current).Equals(fieldName);
					}
					if(!inList)	{
						m_fldNames.Add(fieldName);
					}
				}
			}
			m_fldNames.Reverse();
			// E.g. "NAME" parses to one field token and takes the direct path, while "NAME + CODE"
			// does not; the evaluator is created only for the second kind.
			if ((this.stack.Count == 1) && (m_fldNames.Count > 0))
			{
				this.m_singleFld = true;
				this.m_fldName = (string)this.m_fldNames[0];
			}
			else
			{
				this.evaluator = new MathEvaluator();
			}
		}
		public override string ToString()
		{
			return this.exp;
		}
		public string getExpr()
		{
			return this.exp;
		}

		public ArrayList getFldNames()
		{
			return m_fldNames;
		}
		public bool isSingleField()
		{
			return this.m_singleFld;
		}

		public string getSingleFldName()
		{
			if (this.m_singleFld)
				return this.m_fldName;
			return null;
		}

		public string doIndexExpr(string[] fldVals, IPStrToInt mapNamesToIndex)
		{
			Object eval;
			if(this.m_singleFld)
			{
				if(this.m_fldIndex == -1)
				{
					this.m_fldIndex = mapNamesToIndex.getInt(this.m_fldName);
				}
				eval = fldVals[this.m_fldIndex];
			}
			else
			{
				try{
					eval = this.evaluator.evaluate(stack,fldVals,mapNamesToIndex);
				}
				catch(MVException e)
				{
					if (dlog.IsDebugEnabled) {
						dlog.Debug("doIndexExpr: Exception caught when evaluating" +
								" index expression (" + this.exp +
								") : " + e.getErrMsgStr() + " and the Exception No is : " +	e.getErrNo());
					}
					// Evaluation errors are swallowed and reported as "NULL_VALUE" below.
					eval = null;
				}
			}
			if (eval is String) 
			{
				return ((String) eval);
			}
			if (eval == null) 
			{
				return "NULL_VALUE";
			}
            // The message lists every field in the map with its value, to show which row gave a
            // non-string result.
            StringBuilder msg = new StringBuilder("Record values: ");
			IDictionaryEnumerator enumer = mapNamesToIndex.enumStr();
            while ( enumer.MoveNext() ) 
			{
				string fldName = (string)enumer.Key;
                msg.Append(fldName + " = " + fldVals[mapNamesToIndex.getInt(fldName)] + " ;  ");
			}
			throw new MVException(MVErrors.INDEX_MATCHEXPRNOTSTRING, new String[]{exp, msg.ToString()});
		}
		public string doIndexExpr(ITRecord rec)
		{
			Object eval;
			try {
				if (m_singleFld) {
					// The record path looks the field up by name on each call and does not use the
					// cached position.
					eval = rec.getFieldValAsStr(m_fldName);
				}
				else {
					eval = this.evaluator.evaluate(stack, rec);
				}
			}
			catch(MVException e) {
				if (dlog.IsDebugEnabled) {
					dlog.Debug("doIndexExpr: Exception caught when parsing" +
								" expression (" + this.exp +
								") : " + e.getErrMsgStr() + " and the Exception No is : " +	e.getErrNo());
				}
				eval = null;
			}
			catch(Exception)
			{
				throw new MVException(MVErrors.INDEX_EXPREVAL, new String[]{exp});
			}
			if (eval is String) {
				return ((String) eval);
			}
			if (eval == null) {
				return "NULL_VALUE";
			}
			System.Text.StringBuilder msg = new System.Text.StringBuilder("Record values: ");
			IEnumerator enumer = rec.GetEnumerator();
			while ( enumer.MoveNext() ) {
				ITField fld = (ITField)enumer.Current;
				msg.Append(fld.getFieldSchema().getProgFieldName() + " = " + fld.getValAsStr() + " ;  ");
			}
			throw new MVException(MVErrors.INDEX_MATCHEXPRNOTSTRING, new String[]{exp, msg.ToString()});
		}
	}
}
