using System;
using System.Collections;
using System.Globalization;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.parser
{
	/// <summary>
	/// The body of a function: it pops its own argument count and arguments off the stack.
	/// </summary>
	public delegate object FuncBody(Stack stack, string myName);

	/// <summary>
	/// A named expression function. The parser pushes it after its argument count; the
	/// evaluator calls exec, which leaves the arguments to the body. The pop helpers evaluate
	/// the sub-expression on top of the stack (arguments come off last first) and convert it.
	/// </summary>
	public class Func
	{
		public string name;
		public string[] categories;
		public string syntax;
		public string desc;
		private FuncBody m_body;

		public Func(string name, string[] cats, string syntax, string desc, FuncBody body)
		{
			this.name = name;
			categories = cats;
			this.syntax = syntax;
			this.desc = desc;
			m_body = body;
		}

		public string getName()
		{
			return name;
		}

		public object exec(Stack stack)
		{
			return m_body(stack, name);
		}

		public override string ToString()
		{
			return name;
		}

		public static object popObj(Stack stack)
		{
			return MathEvaluator.evalTop(stack);
		}

		public static string popStr(Stack stack)
		{
			return toStr(popObj(stack));
		}

		public static double popDouble(Stack stack)
		{
			return toDouble(popObj(stack));
		}

		public static int popInt(Stack stack)
		{
			// argument counts are pushed as boxed ints by the parser
			if (stack.Peek() is int)
				return (int) stack.Pop();
			return toInt(popObj(stack));
		}

		public static decimal popDecimal(Stack stack)
		{
			return toDecimal(popObj(stack));
		}

		public static bool popBool(Stack stack, string myName)
		{
			return toBool(popObj(stack), myName);
		}

		public static DateTime popDate(Stack stack)
		{
			return toDate(popObj(stack));
		}

		public static string toStr(object o)
		{
			if (o is DateTime)
				return ((DateTime) o).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			if (o is bool)
				return ((bool) o) ? "true" : "false";
			return Convert.ToString(o, CultureInfo.InvariantCulture);
		}

		public static double toDouble(object o)
		{
			if (o is double)
				return (double) o;
			if (o is decimal || o is int)
				return Convert.ToDouble(o);
			double d;
			if (o is string && Double.TryParse(((string) o).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return d;
			throw new MVException(MVErrors.F_PARSENUM, new object[] {toStr(o)});
		}

		public static int toInt(object o)
		{
			if (o is string)
			{
				int i;
				if (!Int32.TryParse(((string) o).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
					throw new MVException(MVErrors.F_PARSE_INT, new object[] {o});
				return i;
			}
			return (int) Math.Round(toDouble(o));
		}

		public static decimal toDecimal(object o)
		{
			if (o is decimal)
				return (decimal) o;
			decimal d;
			if (o is string && Decimal.TryParse(((string) o).Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out d))
				return d;
			return Convert.ToDecimal(toDouble(o));
		}

		public static bool toBool(object o, string myName)
		{
			if (o is bool)
				return (bool) o;
			bool b;
			if (o is string && Boolean.TryParse((string) o, out b))
				return b;
			throw new MVException(MVErrors.F_BADARGTYPE, new object[] {myName, "Boolean"});
		}

		public static DateTime toDate(object o)
		{
			if (o is DateTime)
				return (DateTime) o;
			DateTime dt;
			if (o is string && DateTime.TryParse((string) o, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
				return dt;
			throw new MVException(MVErrors.F_PARSEDATE, new object[] {toStr(o), CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern});
		}
	}
}
