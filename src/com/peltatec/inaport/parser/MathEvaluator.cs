using System;
using System.Collections;
using System.Globalization;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.IPExtension;
using com.peltatec.utils;

namespace com.peltatec.inaport.parser
{
	/// <summary>
	/// Evaluates a postfix stack built by Parser against one record. The caller's stack is cached
	/// and reused, so a copy is consumed. Values are string, double, decimal, bool and DateTime;
	/// a null value travels as the string "NULL_VALUE". Functions pop their own arguments through
	/// Func.popX, which comes back here through evalTop with the record of the running evaluate.
	/// </summary>
	public class MathEvaluator
	{
		public const string NULL_VALUE = "NULL_VALUE";

		[ThreadStatic] private static ITRecord t_rec;
		[ThreadStatic] private static string[] t_fldVals;
		[ThreadStatic] private static IPStrToInt t_map;

		public MathEvaluator()
		{
		}

		public object evaluate(Stack stack, ITRecord rec)
		{
			return evaluate(stack, rec, null, null);
		}

		public object evaluate(Stack stack, string[] fldVals, IPStrToInt mapNamesToIndex)
		{
			return evaluate(stack, null, fldVals, mapNamesToIndex);
		}

		private object evaluate(Stack stack, ITRecord rec, string[] fldVals, IPStrToInt map)
		{
			ITRecord oldRec = t_rec;
			string[] oldVals = t_fldVals;
			IPStrToInt oldMap = t_map;
			t_rec = rec;
			t_fldVals = fldVals;
			t_map = map;
			try
			{
				return evalTop((Stack) stack.Clone());
			}
			finally
			{
				t_rec = oldRec;
				t_fldVals = oldVals;
				t_map = oldMap;
			}
		}

		/// <summary>
		/// Pops and evaluates the expression on top of the stack.
		/// </summary>
		internal static object evalTop(Stack stack)
		{
			object o = stack.Pop();
			if (o is RecFieldToken)
				return getFieldVal(((RecFieldToken) o).FieldName);
			if (o is Func)
				return norm(((Func) o).exec(stack));
			if (o is IPFunctionBase)
			{
				int n = Func.popInt(stack);
				Stack[] argExprs = new Stack[n];
				for (int i = n - 1; i >= 0; i--)
					argExprs[i] = popExpr(stack);
				object[] args = new object[n];
				for (int i = 0; i < n; i++)
					args[i] = evalTop(argExprs[i]);
				return norm(((IPFunctionBase) o).Evaluate(args));
			}
			if (o is MathOperator)
			{
				MathOperator op = (MathOperator) o;
				if (op.getType() == MathOperator.NOT)
					return !toBool(evalTop(stack));
				// left to right, as written
				Stack rightExpr = popExpr(stack);
				object left = evalTop(stack);
				return apply(op.getType(), left, evalTop(rightExpr));
			}
			return norm(o);
		}

		private static object getFieldVal(string fieldName)
		{
			object val;
			if (t_fldVals != null)
			{
				int idx;
				try
				{
					idx = t_map.getInt(fieldName);
				}
				catch (NullReferenceException)
				{
					throw new MVException(MVErrors.F_FIELDNAMENOTEXIST, new object[] {fieldName});
				}
				val = t_fldVals[idx];
			}
			else
			{
				ITField fld = t_rec == null ? null : t_rec.getField(fieldName);
				if (fld == null)
					throw new MVException(MVErrors.F_FIELDNAMENOTEXIST, new object[] {fieldName});
				val = fld.getVal();
			}
			return norm(val);
		}

		/// <summary>
		/// TRUE if the record being evaluated has the field.
		/// </summary>
		internal static bool hasField(string fieldName)
		{
			if (t_fldVals != null)
			{
				IDictionaryEnumerator e = t_map.enumStr();
				while (e.MoveNext())
				{
					if (fieldName.Equals((string) e.Key, StringComparison.OrdinalIgnoreCase))
						return true;
				}
				return false;
			}
			return t_rec != null && t_rec.getField(fieldName) != null;
		}

		/// <summary>
		/// Brings a value to one of the evaluator's types: null to NULL_VALUE, any other number
		/// than decimal to double.
		/// </summary>
		internal static object norm(object val)
		{
			if (val == null || val is DBNull)
				return NULL_VALUE;
			if (val is string || val is double || val is bool || val is DateTime || val is decimal)
				return val;
			if (val is int || val is long || val is short || val is float || val is byte || val is uint || val is ulong || val is ushort || val is sbyte)
				return Convert.ToDouble(val, CultureInfo.InvariantCulture);
			return val;
		}

		private static bool toBool(object o)
		{
			if (o is bool)
				return (bool) o;
			throw new MVException(MVErrors.F_BADBOOLPARMS);
		}

		private static bool isNum(object o)
		{
			return o is double || o is decimal;
		}

		private static string typeName(object o)
		{
			if (isNum(o)) return "number";
			if (o is DateTime) return "date";
			if (o is bool) return "boolean";
			return "string";
		}

		private static object apply(int type, object left, object right)
		{
			switch (type)
			{
				case MathOperator.ADD:
					if (left is decimal && right is decimal)
						return (decimal) left + (decimal) right;
					if (isNum(left) && isNum(right))
						return Convert.ToDouble(left) + Convert.ToDouble(right);
					if (left is DateTime && isNum(right))
						return ((DateTime) left).AddDays(Convert.ToDouble(right));
					if (isNum(left) && right is DateTime)
						return ((DateTime) right).AddDays(Convert.ToDouble(left));
					if (left is string && right is string)
						return (string) left + (string) right;
					throw new MVException(MVErrors.F_BADOPERANDADDARGS, new object[] {typeName(left), left, typeName(right), right});
				case MathOperator.SUB:
					if (left is decimal && right is decimal)
						return (decimal) left - (decimal) right;
					if (isNum(left) && isNum(right))
						return Convert.ToDouble(left) - Convert.ToDouble(right);
					if (left is DateTime && isNum(right))
						return ((DateTime) left).AddDays(-Convert.ToDouble(right));
					throw new MVException(MVErrors.F_BADOPERANDSUBARGS, new object[] {typeName(left), left, typeName(right), right});
				case MathOperator.MULTIPLY:
				case MathOperator.DIVIDE:
				case MathOperator.REMAINDER:
				case MathOperator.EXPONENT:
					if (!isNum(left) || !isNum(right))
						throw new MVException(2564, new object[] {typeName(left), left, typeName(right), right});
					double l = Convert.ToDouble(left), r = Convert.ToDouble(right);
					switch (type)
					{
						case MathOperator.MULTIPLY: return l * r;
						case MathOperator.DIVIDE: return l / r;
						case MathOperator.REMAINDER: return l % r;
						default: return Math.Pow(l, r);
					}
				case MathOperator.STRCAT:
					return Func.toStr(left) + Func.toStr(right);
				case MathOperator.AND:
					return toBool(left) & toBool(right);
				case MathOperator.OR:
					return toBool(left) | toBool(right);
			}
			// comparisons: both sides must be of one type
			if (isNum(left) && isNum(right))
			{
				left = Convert.ToDouble(left);
				right = Convert.ToDouble(right);
			}
			else if (left.GetType() != right.GetType())
			{
				throw new MVException(MVErrors.F_BADBOOLPARMS);
			}
			int cmp;
			if (left is string)
			{
				string ls = (string) left, rs = (string) right;
				if (type == MathOperator.STRCONTAIN)
					return rs.IndexOf(ls, StringComparison.Ordinal) >= 0;
				// xBase style: "=" is true when the right string starts with the left one
				if (type == MathOperator.EQ)
					return rs.StartsWith(ls, StringComparison.Ordinal);
				cmp = String.CompareOrdinal(ls, rs);
			}
			else
			{
				if (type == MathOperator.STRCONTAIN)
					throw new MVException(MVErrors.F_BADBOOLPARMS);
				cmp = ((IComparable) left).CompareTo(right);
			}
			switch (type)
			{
				case MathOperator.EQ:
				case MathOperator.EEQ: return cmp == 0;
				case MathOperator.NOTEQ: return cmp != 0;
				case MathOperator.LT: return cmp < 0;
				case MathOperator.LTEQ: return cmp <= 0;
				case MathOperator.GT: return cmp > 0;
				default: return cmp >= 0;
			}
		}

		/// <summary>
		/// Takes the whole expression on top of the stack off it, unevaluated, and returns it as a
		/// stack of its own: operators take one (NOT) or two operands, functions their count of
		/// arguments, and an iif its three parts with their markers.
		/// </summary>
		internal static Stack popExpr(Stack stack)
		{
			ArrayList items = new ArrayList();
			takeExpr(stack, items);
			Stack result = new Stack(items.Count);
			for (int i = items.Count - 1; i >= 0; i--)
				result.Push(items[i]);
			return result;
		}

		private static void takeExpr(Stack stack, ArrayList items)
		{
			object o = stack.Pop();
			items.Add(o);
			if (o is MathOperator)
			{
				takeExpr(stack, items);
				if (((MathOperator) o).getType() != MathOperator.NOT)
					takeExpr(stack, items);
			}
			else if (o is Func || o is IPFunctionBase)
			{
				int n = (int) stack.Pop();
				items.Add(n);
				bool isIif = o is Func && ((Func) o).getName() == "iif";
				for (int i = 0; i < n; i++)
				{
					takeExpr(stack, items);
					if (isIif)
						items.Add(stack.Pop());	// IIF_TRUE, IIF_BOOL, IIF_END
				}
			}
		}
	}
}
